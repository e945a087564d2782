// Stand-in for UnityEngine.Application and Screen: an Android phone with a fixed 1280x720 screen; Quit ends the host.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "data";

        /// <summary>
        /// Returns persistentDataPath, unlike Unity, where dataPath is the game's own data folder.
        /// </summary>
        public static string dataPath
        {
            get { return persistentDataPath; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Always English here; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static bool runInBackground { get; set; }

        [Obsolete("Use SceneManager.GetActiveScene")]
        public static string loadedLevelName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        /// <summary>
        /// Only logs the URL; Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // The hosting web page runs the script or the function (stubs/WebPortal).
        public static void ExternalEval(string script)
        {
            WebPortal.Portal.Eval(script);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            WebPortal.Portal.Call(functionName, args);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static float dpi
        {
            get { return 320f; }
        }

        public static bool lockCursor { get; set; }
    }
}
