/*
 * Stands in for Unity's PlayerPrefs by storing keys in the shared-logic PlayerPrefsModule. Reads
 * go to an instance resolved lazily from the DI container. Writes and deletes are issued through
 * SharedLogicCommand.PlayerPrefsModule, and a setter issues nothing when the key already holds an
 * equal value. Unity PlayerPrefs is mirrored only while DebugEmulateLegacySaves is true, so
 * DeleteAll and Save do nothing otherwise.
 */
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;
using DraviBex.SharedLogicClient;
using UnityDI;
using UnityEngine;

namespace UnityEngine
{
    public sealed class PlayerPrefsProxy
    {
        /// <summary>
        /// Resolved on first read and then cached, so the container must be ready before any getter
        /// or HasKey is called.
        /// </summary>
        static PlayerPrefsModule PlayerPrefsModule
        {
            get
            {
                if (_playerPrefsModule == null)
                {
                    _playerPrefsModule = ContainerHolder.Container.Resolve<PlayerPrefsModule>();
                }

                return _playerPrefsModule; 
            }
        }

        public static void SetInt(string key, int value)
        {
            if (!PlayerPrefsProxy.HasKey(key)
                || PlayerPrefsProxy.GetInt(key) != value)
            {
                SharedLogicCommand.PlayerPrefsModule.SetInt(key, value);
            }

            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.SetInt(key, value);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefsModule.GetInt(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            // Floats are compared with Mathf.Approximately, so a tiny difference from the stored
            // value issues no write.
            if (!PlayerPrefsProxy.HasKey(key)
                || !Mathf.Approximately(PlayerPrefsProxy.GetFloat(key), value))
            {
                SharedLogicCommand.PlayerPrefsModule.SetFloat(key, value);
            }

            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.SetFloat(key, value);
            }
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return PlayerPrefsModule.GetFloat(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            if (!PlayerPrefsProxy.HasKey(key)
                || PlayerPrefsProxy.GetString(key) != value)
            {
                SharedLogicCommand.PlayerPrefsModule.SetString(key, value);
            }

            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.SetString(key, value);
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefsModule.GetString(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefsModule.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            SharedLogicCommand.PlayerPrefsModule.DeleteKey(key);

            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.DeleteKey(key);
            }
        }

        public static void DeleteAll()
        {
            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
            }
        }

        public static void Save()
        {
            if (DebugEmulateLegacySaves)
            {
                PlayerPrefs.Save();
            }
        }

        private static bool DebugEmulateLegacySaves = false;
        private static PlayerPrefsModule _playerPrefsModule;
    }
}
