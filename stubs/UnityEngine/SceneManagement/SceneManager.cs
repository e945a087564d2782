// Stand-in for UnityEngine.SceneManagement: scenes come from the host's scene table (Engine.RegisterScene).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly Engine.SceneData _data;

        internal Scene(Engine.SceneData data)
        {
            _data = data;
        }

        public string name
        {
            get { return _data?.Name; }
        }

        public bool isLoaded
        {
            get { return _data != null && _data.Loaded; }
        }

        /// <summary>
        /// There is no loaded check, so any scene gets the roots whose scene field is its data.
        /// Unity throws an ArgumentException for a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var data = _data;
            return Engine.Roots().Where(g => g._scene == data).ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a._data == b._data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a._data != b._data;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s == this;
        }

        public override int GetHashCode()
        {
            return _data == null ? 0 : _data.GetHashCode();
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            sceneLoaded = null;
            activeSceneChanged = null;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void RaiseActiveChanged(Scene previous, Scene current)
        {
            activeSceneChanged?.Invoke(previous, current);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.RequestLoad(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.RequestLoad(Engine.SceneNameAt(sceneBuildIndex), mode);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.LoadedScenes().FirstOrDefault(s => s.Name == name));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene._data != null)
            {
                Engine.Unload(scene._data);
            }
            return new AsyncOperation();
        }
    }
}
