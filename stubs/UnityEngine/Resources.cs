// Stand-in for UnityEngine.Resources: a ScriptableObject reads <ResourcesPath>/<path>.json (fields by name; a component
// named by a path is that prefab's), a TextAsset holds the text of <path>.json, .txt or .xml, a GameObject is the prefab
// the host registered under the path, any other asset a blank one named after the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            _loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (!_loaded.TryGetValue(key, out asset) || !asset)
            {
                asset = Create(path, systemTypeInstance);
                _loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Unity frees assets that nothing references; this stub unloads nothing, and _loaded keeps
        /// holding every asset it has built.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        private static Object Create(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return Engine.BuildPrefab(path);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = Path.Combine(Engine.ResourcesPath, path + ".json");
                // Unity's Load returns null when no asset is at the path; here a missing file
                // still yields a new instance, and a TextAsset without any of its files yields
                // empty text rather than null.
                if (!File.Exists(file))
                {
                    return ScriptableObject.CreateInstance(type);
                }
                var instance = (ScriptableObject)Activator.CreateInstance(type, true);
                instance.name = Path.GetFileName(path);
                using (var document = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    Populate(instance, document.RootElement);
                }
                Engine.Call(instance, "Awake");
                Engine.Call(instance, "OnEnable");
                return instance;
            }
            if (type == typeof(TextAsset))
            {
                var textAsset = new TextAsset { name = Path.GetFileName(path) };
                foreach (var extension in new[] { ".json", ".txt", ".xml" })
                {
                    var file = Path.Combine(Engine.ResourcesPath, path + extension);
                    if (File.Exists(file))
                    {
                        textAsset.text = File.ReadAllText(file);
                        break;
                    }
                }
                return textAsset;
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>Sets the fields of target from the JSON object's members of the same name, as JsonUtility does.</summary>
        internal static void Populate(object target, JsonElement json)
        {
            foreach (var f in Fields(target.GetType()))
            {
                JsonElement value;
                if (json.TryGetProperty(f.Name, out value))
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                }
            }
        }

        private static object Convert(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (type == typeof(string))
            {
                return json.GetString();
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(json.GetDouble(), type);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A reference to a prefab's component: the prefab at that path, which carries it.
                var prefab = (GameObject)Load(json.GetString(), typeof(GameObject));
                return prefab.GetComponent(type) ?? prefab.AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Load(json.GetString(), type);
            }
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(e => Convert(e, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in json.EnumerateArray())
                {
                    list.Add(Convert(e, type.GetGenericArguments()[0]));
                }
                return list;
            }
            var instance = Activator.CreateInstance(type, true);
            Populate(instance, json);
            return instance;
        }
    }
}
