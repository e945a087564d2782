// Stand-in for the Unity player loop: objects and scenes, lifecycle messages called by name, coroutines, Invoke,
// deferred Destroy, Instantiate, the filling of serialized fields, and the host's hooks (frames, input, scene table).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class SceneData
        {
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Repeat;
        }

        internal static readonly SceneData DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<SceneData> _loadedScenes = new List<SceneData>();
        private static readonly List<KeyValuePair<string, Action>> _sceneTable = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> _pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        private static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]>();
        private static readonly HashSet<string> _keptEmpty = new HashSet<string>();
        private static SceneData _building;
        private static int _buildingAsset;

        internal static SceneData ActiveScene;
        internal static float LevelLoadTime;

        public static bool QuitRequested { get; private set; }

        /// <summary>The folder that holds the game's Resources files (src/Resources, copied beside the program).</summary>
        public static string ResourcesPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static SceneData CurrentScene
        {
            get { return _building ?? ActiveScene; }
        }

        // ---- host hooks ----

        /// <summary>Drops every object, scene, prefab and timer, and points the data folder at dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var go in _objects)
            {
                go._destroyed = true;
                go._components.ForEach(c => c._destroyed = true);
            }
            _objects.Clear();
            _loadedScenes.Clear();
            _sceneTable.Clear();
            _prefabBuilders.Clear();
            _keptEmpty.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _pendingDestroy.Clear();
            _pendingLoads.Clear();
            _building = null;
            _buildingAsset = 0;
            ActiveScene = new SceneData { Name = "Untitled", BuildIndex = -1, Loaded = true };
            _loadedScenes.Add(ActiveScene);
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
            PlayerPrefs.Reload();
            I2.Loc.LocalizationManager.Reset();
            PhotonNetwork.Reset();
            Social.SignOut();
        }

        /// <summary>Adds a scene to the table; build indices follow the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _sceneTable.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Registers the prefab that Resources.Load gives for path; it is built once, as an asset.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabBuilders[path] = build;
        }

        /// <summary>Leaves the named serialized fields of component empty, as a scene's author leaves a field unset.</summary>
        public static void KeepEmpty(Component component, params string[] fields)
        {
            foreach (var field in fields)
            {
                _keptEmpty.Add(component.GetInstanceID() + ":" + field);
            }
        }

        internal static string SceneNameAt(int index)
        {
            return index >= 0 && index < _sceneTable.Count ? _sceneTable[index].Key : null;
        }

        internal static GameObject BuildPrefab(string path)
        {
            Func<GameObject> build;
            _buildingAsset++;
            try
            {
                return _prefabBuilders.TryGetValue(path, out build) ? build() : new GameObject(path);
            }
            finally
            {
                _buildingAsset--;
            }
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            LoadNow(name, LoadSceneMode.Single);
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, Destroy, scene loads.</summary>
        public static void Frame()
        {
            if (QuitRequested)
            {
                return;
            }
            Time.Advance();
            Input.BeginFrame();
            PhotonNetwork.Service();
            RunStarts();
            // FixedUpdate runs exactly once per frame, just before Update; Unity runs it zero or
            // more times a frame on its own fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it once per GUI event, so at least
            // for layout and for repaint in every frame.
            Broadcast("OnGUI");
            RunCoroutines(true);
            RunDestroys();
            RunLoads();
            Input.EndFrame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void Touch(float x, float y)
        {
            Input.TouchAt(new Vector2(x, y));
        }

        public static void ReleaseTouch()
        {
            Input.Release();
        }

        internal static void Quit()
        {
            if (!QuitRequested)
            {
                // Only OnApplicationQuit is sent before frames stop; Unity then destroys every
                // object, but no OnDisable or OnDestroy follows here.
                foreach (var c in LiveComponents())
                {
                    Call(c, "OnApplicationQuit");
                }
                PlayerPrefs.Save();
                QuitRequested = true;
            }
        }

        /// <summary>Tells every live component that the application was paused or resumed.</summary>
        public static void Pause(bool paused)
        {
            foreach (var c in LiveComponents())
            {
                Call(c, "OnApplicationPause", paused);
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            if (_buildingAsset > 0)
            {
                go._isAsset = true;
                return;
            }
            go._scene = CurrentScene;
            _objects.Add(go);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.Where(g => !g._destroyed).ToList();
        }

        public static IEnumerable<GameObject> Roots()
        {
            return LiveObjects().Where(g => g.transform.parent == null);
        }

        internal static int RootIndex(Transform t)
        {
            return Roots().Where(g => g._scene == t.gameObject._scene).Select(g => g.transform).ToList().IndexOf(t);
        }

        private static IEnumerable<Component> LiveComponents()
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g._components.ToList()).ToList();
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform._children.ToList())
            {
                foreach (var go in Hierarchy(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        internal static void CollectInChildren<T>(GameObject root, Type type, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !root.ActiveChain)
            {
                return;
            }
            result.AddRange(root._components.Where(c => type.IsInstanceOfType(c) && !c._destroyed).Cast<T>());
            foreach (var child in root.transform._children.ToList())
            {
                CollectInChildren(child.gameObject, type, includeInactive, result);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            var objects = LiveObjects().Where(g => !g._isAsset && (includeInactive || g.activeInHierarchy));
            if (type == typeof(GameObject))
            {
                return objects.Cast<Object>().ToList();
            }
            return objects.SelectMany(g => g._components).Where(c => type.IsInstanceOfType(c) && !c._destroyed).Cast<Object>().ToList();
        }

        private static bool Deferred(GameObject go)
        {
            return go._isAsset || (_building != null && go.transform.root.gameObject._scene == _building);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1 }.Where(t => t != null && go.GetComponent(t) == null))
                {
                    AddComponent(go, required);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = go;
            if (component is RectTransform rect)
            {
                ReplaceTransform(go, rect);
                return rect;
            }
            go._components.Add(component);
            if (!Deferred(go))
            {
                Fill(component);
                if (go.activeInHierarchy)
                {
                    Activate(component);
                }
            }
            return component;
        }

        private static void ReplaceTransform(GameObject go, RectTransform rect)
        {
            var old = go._transform;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect._parent = old._parent;
            rect._children.AddRange(old._children);
            old._children.ForEach(c => c._parent = rect);
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rect;
            }
            go._components[go._components.IndexOf(old)] = rect;
            go._transform = rect;
            old._destroyed = true;
        }

        // ---- lifecycle ----

        private static bool IsEnabled(Component c)
        {
            return !(c is Behaviour b) || b.enabled;
        }

        private static void Activate(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Call(c, "Awake");
                if (c._destroyed || !c.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (!c._enabledCalled && IsEnabled(c))
            {
                c._enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            if (c._enabledCalled)
            {
                c._enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b._gameObject == null || !b._awoken || !b.gameObject.activeInHierarchy || Deferred(b.gameObject))
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        internal static void OnActiveChanged(GameObject root, bool nowActive)
        {
            if (Deferred(root))
            {
                return;
            }
            Walk(root, root, nowActive);
        }

        private static void Walk(GameObject root, GameObject go, bool nowActive)
        {
            if (go != root && !go._activeSelf)
            {
                return;
            }
            foreach (var c in go._components.ToList())
            {
                if (nowActive)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c);
                    StopCoroutines(c as MonoBehaviour, co => true);
                }
            }
            foreach (var child in go.transform._children.ToList())
            {
                Walk(root, child.gameObject, nowActive);
            }
        }

        private static void RunStarts()
        {
            foreach (var c in LiveComponents())
            {
                if (c._enabledCalled && !c._started && !c._destroyed)
                {
                    c._started = true;
                    var routine = Call(c, "Start") as IEnumerator;
                    if (routine != null && c is MonoBehaviour mb)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var c in LiveComponents())
            {
                if (c._enabledCalled && c._started && !c._destroyed)
                {
                    Call(c, message);
                }
            }
        }

        // ---- messages ----

        private static MethodInfo[] Methods(Type type, string name)
        {
            var key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] found;
            if (!_methods.TryGetValue(key, out found))
            {
                found = new MethodInfo[0];
                for (var t = type; t != null && t != typeof(object) && found.Length == 0; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        .ToArray();
                }
                _methods[key] = found;
            }
            return found;
        }

        private static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            return methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? methods.FirstOrDefault();
        }

        internal static bool HasMethod(object target, string name)
        {
            return Methods(target.GetType(), name).Length > 0;
        }

        /// <summary>Calls the method named name on target as the engine does: an exception is logged, not thrown.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var method = Pick(Methods(target.GetType(), name), args.Length > 0 ? args[0] : null);
            if (method == null)
            {
                return null;
            }
            var parameters = method.GetParameters();
            object[] values = parameters.Length == 0 ? new object[0] : new[] { args.Length > 0 ? args[0] : (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
            try
            {
                return method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            var receivers = go._components.Where(c => !c._destroyed && HasMethod(c, name)).ToList();
            if (receivers.Count == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
            foreach (var c in receivers)
            {
                if (value == null)
                {
                    Call(c, name);
                }
                else
                {
                    Call(c, name, value);
                }
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, methodName);
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in _coroutines.Where(c => c._owner == (object)owner && match(c)).ToList())
            {
                c._done = true;
                _coroutines.Remove(c);
            }
        }

        private static void Step(Coroutine co)
        {
            co._lastFrame = Time.frameCount;
            while (true)
            {
                if (co._stack.Count == 0 || co._done)
                {
                    co._done = true;
                    _coroutines.Remove(co);
                    return;
                }
                var top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co._done = true;
                    _coroutines.Remove(co);
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._waitFor = current;
                if (current is WaitForSeconds seconds)
                {
                    co._resumeAt = Time.time + seconds.m_Seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            var wait = co._waitFor;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || co._lastFrame >= Time.frameCount)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= co._resumeAt;
            }
            if (wait is Coroutine other)
            {
                return other._done;
            }
            if (wait is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co._done)
                {
                    continue;
                }
                if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy)
                {
                    co._done = true;
                    _coroutines.Remove(co);
                }
                else if (Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (var entry in _invokes.ToList())
            {
                if (entry.Owner._destroyed)
                {
                    _invokes.Remove(entry);
                    continue;
                }
                if (Time.time < entry.At || !_invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.Repeat < 0f)
                {
                    _invokes.Remove(entry);
                }
                else
                {
                    entry.At += Mathf.Max(entry.Repeat, FrameTime);
                }
                Call(entry.Owner, entry.Method);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var pending in _pendingDestroy.ToList())
            {
                if (pending.Value <= Time.time)
                {
                    _pendingDestroy.Remove(pending);
                    if (pending.Key)
                    {
                        DestroyNow(pending.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // An object already destroyed by an earlier OnDestroy in the same pass (a scene unloaded from it).
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                if (go.activeInHierarchy && !Deferred(go))
                {
                    foreach (var c in all.SelectMany(g => g._components).ToList())
                    {
                        Deactivate(c);
                    }
                }
                foreach (var c in all.SelectMany(g => g._components).ToList())
                {
                    DestroyComponent(c);
                }
                foreach (var g in all)
                {
                    g._destroyed = true;
                    _objects.Remove(g);
                }
                if (go.transform._parent != null)
                {
                    go.transform._parent._children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                Deactivate(component);
                DestroyComponent(component);
                component.gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c._awoken)
            {
                Call(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
            }
            c._destroyed = true;
        }

        // ---- scenes ----

        internal static IEnumerable<SceneData> LoadedScenes()
        {
            return _loadedScenes.ToList();
        }

        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            _pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        private static void RunLoads()
        {
            // A scene asked for while these load (e.g. from an Awake) loads next frame, as in the engine.
            var loads = _pendingLoads.ToList();
            _pendingLoads.Clear();
            foreach (var load in loads)
            {
                LoadNow(load.Key, load.Value);
            }
        }

        internal static SceneData LoadNow(string name, LoadSceneMode mode)
        {
            var index = _sceneTable.FindIndex(e => e.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var previous = ActiveScene;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Roots().Where(g => g._scene != DontDestroyScene).ToList())
                {
                    DestroyNow(root);
                }
                _loadedScenes.Clear();
                _pendingDestroy.RemoveAll(p => !p.Key);
            }
            var scene = new SceneData { Name = name, BuildIndex = index };
            _loadedScenes.Add(scene);
            var outer = _building;
            _building = scene;
            try
            {
                _sceneTable[index].Value();
                var filled = new HashSet<Component>();
                bool any;
                do
                {
                    any = false;
                    foreach (var c in InScene(scene).SelectMany(g => g._components).ToList())
                    {
                        if (filled.Add(c))
                        {
                            Fill(c);
                            any = true;
                        }
                    }
                }
                while (any);
            }
            finally
            {
                _building = outer;
            }
            scene.Loaded = true;
            if (mode == LoadSceneMode.Single)
            {
                ActiveScene = scene;
                LevelLoadTime = Time.time;
            }
            foreach (var root in InScene(scene).Where(g => g.transform.parent == null).ToList())
            {
                if (root.activeInHierarchy)
                {
                    Walk(root, root, true);
                }
            }
            SceneManager.RaiseLoaded(new Scene(scene), mode);
            if (mode == LoadSceneMode.Single)
            {
                SceneManager.RaiseActiveChanged(new Scene(previous), new Scene(scene));
                foreach (var c in LiveComponents())
                {
                    if (c._awoken)
                    {
                        Call(c, "OnLevelWasLoaded", index);
                    }
                }
            }
            return scene;
        }

        private static List<GameObject> InScene(SceneData scene)
        {
            return LiveObjects().Where(g => g.transform.root.gameObject._scene == scene).ToList();
        }

        internal static void Unload(SceneData scene)
        {
            foreach (var root in InScene(scene).Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(root);
            }
            scene.Loaded = false;
            _loadedScenes.Remove(scene);
        }

        // ---- Instantiate ----

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        private static bool IsStub(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        private static IEnumerable<FieldInfo> Fields(Type type, bool serializedOnly)
        {
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serializedOnly || IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && (t.IsSerializable || t.Namespace == "UnityEngine.Events")
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            var sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                return original.CloneAsset();
            }
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(sourceObject, map);
            copy.name = sourceObject.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component source)
                {
                    CopyFields(source, (Component)pair.Value, map);
                    KeepEmptyAsSource(source, (Component)pair.Value);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (!Deferred(copy))
            {
                foreach (var c in Hierarchy(copy).SelectMany(g => g._components).ToList())
                {
                    Fill(c);
                }
                if (copy.activeInHierarchy)
                {
                    Walk(copy, copy, true);
                }
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            if (source.transform is RectTransform)
            {
                ReplaceTransform(copy, new RectTransform { _gameObject = copy });
            }
            copy._activeSelf = source._activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone._gameObject = copy;
                copy._components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform._children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform._parent = copy.transform;
                copy.transform._children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            var stub = IsStub(source.GetType());
            foreach (var f in Fields(source.GetType(), !stub))
            {
                if (f.Name == "_parent" || f.Name == "_children" || f.DeclaringType == typeof(Object))
                {
                    continue;
                }
                f.SetValue(target, Remap(f.GetValue(source), map));
            }
        }

        // A field that the original leaves unset stays unset in its copy.
        private static void KeepEmptyAsSource(Component source, Component copy)
        {
            foreach (var f in Fields(source.GetType(), true))
            {
                if (_keptEmpty.Contains(source.GetInstanceID() + ":" + f.Name))
                {
                    _keptEmpty.Add(copy.GetInstanceID() + ":" + f.Name);
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            // A listener that the original's author set on a method of its own parts calls the copy's, as a persistent call does.
            if (value is Delegate call && call.Target is Object callTarget && map.TryGetValue(callTarget, out var copyTarget))
            {
                return Delegate.CreateDelegate(call.GetType(), copyTarget, call.Method);
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Dictionaries are copied with remapped values, though Unity does not serialize them,
            // so in Unity the clone keeps whatever the field's initializer gives.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    dictionary[entry.Key] = Remap(entry.Value, map);
                }
                return dictionary;
            }
            if (IsSerializableClass(type))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (var f in Fields(type, false))
                {
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                }
                return copy;
            }
            // An object of a class that is not serializable ends up here, so the copy shares the
            // original's instance; Unity copies no such field, and its clone keeps the
            // initializer's value.
            return value;
        }

        // ---- serialized fields ----

        /// <summary>Gives each null serialized field what a freshly set-up scene would.</summary>
        private static void Fill(Component c)
        {
            if (!IsStub(c.GetType()) && !c._destroyed)
            {
                FillObject(c, c, 0);
            }
        }

        private static void FillObject(object target, Component owner, int depth)
        {
            foreach (var f in Fields(target.GetType(), true))
            {
                var value = f.GetValue(target);
                if (target is Component component && _keptEmpty.Contains(component.GetInstanceID() + ":" + f.Name))
                {
                    continue;
                }
                if (ReferenceEquals(value, null))
                {
                    var placeholder = Placeholder(f.FieldType, f.Name, owner, depth);
                    if (placeholder != null)
                    {
                        f.SetValue(target, placeholder);
                    }
                }
                else if (depth < 3 && IsSerializableClass(value.GetType()))
                {
                    FillObject(value, owner, depth + 1);
                }
                else if (depth < 3 && value is IList list && !(value is Object))
                {
                    foreach (var item in list)
                    {
                        if (item != null && IsSerializableClass(item.GetType()))
                        {
                            FillObject(item, owner, depth + 1);
                        }
                    }
                }
            }
        }

        private static object Placeholder(Type type, string name, Component owner, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            // Unity leaves an unassigned object reference null. Here a null GameObject or
            // Transform field gets a new child named after the field. A Component field gets an
            // existing component of that type from any live non-asset object, or else a new child
            // holding one. Other object types get a fresh instance. Only KeepEmpty keeps a field
            // null, as Unity would.
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type == typeof(GameObject))
                {
                    return owner == null ? null : Child(owner, name, false).gameObject;
                }
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    return owner == null ? null : Child(owner, name, type == typeof(RectTransform));
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    var existing = FindObjects(type, true).FirstOrDefault(o => !((Component)o).gameObject._isAsset);
                    if (existing != null || owner == null || type.IsAbstract)
                    {
                        return existing;
                    }
                    return Child(owner, name, false).gameObject.AddComponent(type);
                }
                if (type.IsAbstract || type == typeof(Object))
                {
                    return null;
                }
                var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            // Nested serializable classes are built only three levels deep here; Unity's
            // serializer goes down ten levels.
            if (depth < 3 && IsSerializableClass(type))
            {
                var instance = Activator.CreateInstance(type, true);
                FillObject(instance, owner, depth + 1);
                return instance;
            }
            return null;
        }

        private static Transform Child(Component owner, string name, bool rect)
        {
            var child = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }
    }
}
