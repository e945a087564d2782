// Stand-in for UnityEngine.PlayerPrefs: int, float and string values kept in playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store = new Store();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        internal static void Reload()
        {
            _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_store));
        }

        private static void Remove(string key)
        {
            _store.Ints.Remove(key);
            _store.Floats.Remove(key);
            _store.Strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            _store.Ints[key] = value;
            // The file is written on every set or delete. Unity keeps changes in memory until Save
            // or quitting.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            _store.Floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            _store.Strings[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return _store.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return _store.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return _store.Ints.ContainsKey(key) || _store.Floats.ContainsKey(key) || _store.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            _store = new Store();
            Save();
        }
    }
}
