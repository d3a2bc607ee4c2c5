// Stand-in for UnityEngine's Collider family (Collider, BoxCollider, CapsuleCollider, MeshCollider):
// each one is a world axis-aligned box that Physics.Raycast and Collider.Raycast test.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The collider's box in its own local space (center, size).</summary>
        internal virtual Bounds LocalBox
        {
            get { return new Bounds(Vector3.zero, Vector3.one); }
        }

        /// <summary>The world axis-aligned box around the local box.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Transform t = transform;
                Vector3 c = local.center;
                Vector3 e = local.extents;
                Bounds world = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3(
                        c.x + ((i & 1) == 0 ? -e.x : e.x),
                        c.y + ((i & 2) == 0 ? -e.y : e.y),
                        c.z + ((i & 4) == 0 ? -e.z : e.z));
                    world.Encapsulate(t.TransformPoint(corner));
                }
                return world;
            }
        }

        /// <summary>
        /// Every collider is hit as the world axis-aligned box from bounds. A rotated box, a
        /// capsule or a mesh is therefore hit wherever its box is, while Unity tests the collider's
        /// own shape.
        /// </summary>
        internal bool TestRay(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hit.m_Collider = this;
            hit.m_Distance = d;
            hit.m_Point = ray.GetPoint(d);
            return true;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return TestRay(ray, maxDistance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox
        {
            get { return new Bounds(center, size); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds LocalBox
        {
            get
            {
                Vector3 s = Vector3.one * (radius * 2f);
                s[Math.Max(0, Math.Min(2, direction))] = Math.Max(height, radius * 2f);
                return new Bounds(center, s);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBox
        {
            // With no mesh this gives a unit box that rays can hit. In Unity, a MeshCollider
            // without a mesh has no shape.
            get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); }
        }
    }
}
