// Stand-in for UnityEngine's colliders and Physics queries: rays are tested against the world bounds of enabled colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    // A plain Collider has no shape of its own and counts as a unit box around its transform.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal virtual Bounds WorldBounds()
        {
            return BoxBounds(Vector3.zero, Vector3.one);
        }

        // The axis-aligned box around a local box of the given centre and size, turned and scaled by the transform.
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Vector3 scale = transform.lossyScale;
            Quaternion rotation = transform.rotation;
            Vector3 x = rotation * new Vector3(size.x * scale.x * 0.5f, 0f, 0f);
            Vector3 y = rotation * new Vector3(0f, size.y * scale.y * 0.5f, 0f);
            Vector3 z = rotation * new Vector3(0f, 0f, size.z * scale.z * 0.5f);
            Vector3 extents = new Vector3(
                Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
                Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y),
                Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
            // Rays are tested against this axis-aligned box. A turned box therefore also counts as
            // hit in the empty corners around it, where Unity tests the turned box itself.
            return new Bounds(transform.TransformPoint(center), extents * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return BoxBounds(center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            // Rays are tested against this cube around the sphere, not against the sphere as in
            // Unity. A ray that passes through a corner of the cube but misses the sphere hits
            // here.
            return new Bounds(transform.TransformPoint(center), Vector3.one * (worldRadius * 2f));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Internal here, while Unity's RaycastHit has a public distance.
        /// </summary>
        internal float Distance { get; set; }
    }

    public static class Physics
    {
        // Every layer but 2, "Ignore Raycast".
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return Hits(origin, direction, Mathf.Infinity, DefaultRaycastLayers).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Hits(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Hits(origin, direction, maxDistance, DefaultRaycastLayers).ToArray();
        }

        // Hits nearest first. As in the engine, a collider that holds the ray's origin is not hit.
        private static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            Ray ray = new Ray(origin, direction);
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy
                    || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds box = collider.bounds;
                if (box.Contains(origin) || !box.IntersectRay(ray, out float distance) || distance > maxDistance)
                {
                    continue;
                }
                hits.Add(new RaycastHit
                {
                    point = ray.origin + ray.direction * distance,
                    collider = collider,
                    Distance = distance,
                });
            }
            hits.Sort((a, b) => a.Distance.CompareTo(b.Distance));
            return hits;
        }
    }
}
