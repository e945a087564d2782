/*
 * Keeps reusable objects in lists keyed by string: Add puts an object under a key, Get takes out
 * the oldest one, Contains checks membership and ClearNullRefs purges destroyed Unity objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ModernWarplanes.ObjectPool
{
    public class Pool<T>
    {
        private Dictionary<string, List<T>> _pool = new Dictionary<string, List<T>>();

        /// <summary>
        /// Returns default(T), which is null for reference types, when the key is unknown or its
        /// list is empty, so callers must check; otherwise it removes and returns the first entry,
        /// e.g. after Add(k, a) and Add(k, b) it returns a, then b.
        /// </summary>
        public T Get(string key)
        {
            List<T> objects = null;
            _pool.TryGetValue(key, out objects);
            if (objects == null || objects.Count == 0)
            {
                return default(T);
            }
            var obj = objects[0];
            objects.RemoveAt(0);
            return obj;
        }

        /// <summary>
        /// Creates the key's list on first use and does not skip duplicates, so callers that must
        /// avoid them call Contains first.
        /// </summary>
        public void Add(string key, T pooledObject)
        {
            List<T> objectList = null;
            _pool.TryGetValue(key, out objectList);
            if (objectList == null)
            {
                objectList = new List<T>();
                _pool.Add(key, objectList);
            }

            objectList.Add(pooledObject);
        }

        /// <summary>
        /// Compares with Equals in a linear scan of that key's list only.
        /// </summary>
        public bool Contains(string key, T pooledObject)
        {
            List<T> objectList = null;
            _pool.TryGetValue(key, out objectList);
            if (objectList == null || objectList.Count == 0)
            {
                return false;
            }

            foreach (var o in objectList)
            {
                if (o.Equals(pooledObject))
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearNullRefs()
        {
            foreach (var objectList in _pool.Values)
            {
                if (objectList != null && objectList.Count > 0)
                {
                    // Uses Unity's overloaded null check, so destroyed objects (GameObjects or
                    // components) count as null and only those entries are dropped.
                    objectList.RemoveAll(x => x == null || (x is Object unityObject && unityObject == null));
                }
            }
        }
    }
}
