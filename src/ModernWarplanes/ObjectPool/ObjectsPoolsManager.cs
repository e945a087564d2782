/*
 * Holds the game's shared object pools in one singleton that survives scene loads.
 */
using UnityEngine;

namespace ModernWarplanes.ObjectPool
{
    public class ObjectsPoolsManager : MonoBehaviour
    {
        public Pool<WeapBullet> bullets = new Pool<WeapBullet>();
        public Pool<GameObject> effects = new Pool<GameObject>();
        public Pool<GameObject> other = new Pool<GameObject>();
        public static ObjectsPoolsManager instance { get; private set; }

        private void Awake()
        {
            // Later copies destroy their own GameObject, so the first instance stays the only one.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// After each scene load, drops destroyed objects from the bullet and effect pools.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            bullets.ClearNullRefs();
            effects.ClearNullRefs();
        }
    }
}
