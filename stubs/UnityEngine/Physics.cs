// Stand-in for UnityEngine's Physics and RaycastHit: rays against the world boxes of active, enabled colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        /// <summary>Where the hit lies on the collider's box, as x and y from 0 to 1 across its world bounds.</summary>
        public Vector2 textureCoord
        {
            get
            {
                if (m_Collider == null) return Vector2.zero;
                Bounds b = m_Collider.bounds;
                Vector3 s = b.size;
                // Every collider type gets a value here, taken from the x and y of its world box.
                // Unity gives Vector2.zero unless the collider hit is a MeshCollider.
                return new Vector2(s.x > 0f ? (m_Point.x - b.min.x) / s.x : 0.5f, s.y > 0f ? (m_Point.y - b.min.y) / s.y : 0.5f);
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        static List<RaycastHit> All(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in EngineLoop.FindLive(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (!c.m_Enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.TestRay(ray, maxDistance, out RaycastHit h)) hits.Add(h);
            }
            // Hits come back sorted nearest first, so RaycastAll is ordered here. Unity's
            // RaycastAll gives its results in no defined order.
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = All(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return All(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return All(ray, maxDistance, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return All(ray, maxDistance, layerMask).ToArray();
        }
    }
}
