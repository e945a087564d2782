// Stand-in for UnityEngine.Rect, Bounds and Ray: plain 2D rectangles, axis-aligned boxes and rays.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;

        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        // Minimum edges inclusive, maximum edges exclusive.
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size
        {
            get => extents * 2f;
            set => extents = value * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public bool IntersectRay(Ray ray)
        {
            return IntersectRay(ray, out _);
        }

        // Slab test. distance is along the ray to where it enters the box, 0 when it starts inside.
        public bool IntersectRay(Ray ray, out float distance)
        {
            double tMin = double.NegativeInfinity;
            double tMax = double.PositiveInfinity;
            Vector3 lo = min;
            Vector3 hi = max;
            for (int axis = 0; axis < 3; axis++)
            {
                double origin = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                double dir = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                double a = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
                double b = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
                if (Math.Abs(dir) < 1e-12)
                {
                    if (origin < a || origin > b)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                double t1 = (a - origin) / dir;
                double t2 = (b - origin) / dir;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMax < Math.Max(tMin, 0.0))
            {
                distance = 0f;
                return false;
            }
            distance = (float)Math.Max(tMin, 0.0);
            return true;
        }
    }

    public struct Ray
    {
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get => _direction;
            set => _direction = value.normalized;
        }
    }
}
