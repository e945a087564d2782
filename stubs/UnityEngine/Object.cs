// Stand-in for UnityEngine.Object: identity, the engine's null check for destroyed objects, Destroy, Instantiate and the Find helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSave = 52
    }

    public class Object
    {
        private static int _nextInstanceId;

        internal int _instanceId = ++_nextInstanceId;
        private string _name = "";
        internal bool _destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value;
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextInstanceId;
            copy._name = _name + "(Clone)";
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Unlike Unity's Destroy, which waits until the end of the current frame, this stub hands
        /// the object and delay to Engine.ScheduleDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity leaves a non-root object in place with a warning. This stub moves the root of
            // its hierarchy to the persistent scene instead, taking every other child of that root
            // along.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject._scene = Engine.DontDestroyScene;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, null, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : class
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type, false).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.FindObjects(type, false).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }
}
