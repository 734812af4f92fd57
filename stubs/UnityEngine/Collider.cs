// Stand-in for the engine's colliders (Collider, BoxCollider, SphereCollider): shapes that Physics rays test against, and whose world boxes the trigger step overlaps.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// A collider that is neither a box nor a sphere is never hit by a ray, and its box is only
        /// its position, whereas Unity also has capsule and mesh colliders that rays hit.
        /// </summary>
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float dist) { dist = 0f; return false; }

        // the shape's world axis-aligned box (the trigger step overlaps these)
        internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }

        internal void BoxAround(Vector3 localCenter, Vector3 localHalf, out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(localCenter);
            Vector3 s = transform.lossyScale;
            Vector3 h = new Vector3(Math.Abs(localHalf.x * s.x), Math.Abs(localHalf.y * s.y), Math.Abs(localHalf.z * s.z));
            Vector3 r = transform.right * h.x, u = transform.up * h.y, f = transform.forward * h.z;
            Vector3 e = new Vector3(Math.Abs(r.x) + Math.Abs(u.x) + Math.Abs(f.x), Math.Abs(r.y) + Math.Abs(u.y) + Math.Abs(f.y), Math.Abs(r.z) + Math.Abs(u.z) + Math.Abs(f.z));
            min = c - e;
            max = c + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float dist)
        {
            return Physics.RayBox(origin, dir, transform, center, size, out dist);
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max) { BoxAround(center, size * 0.5f, out min, out max); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float dist)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return Physics.RaySphere(origin, dir, transform.TransformPoint(center), r, out dist);
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max) { BoxAround(center, Vector3.one * radius, out min, out max); }
    }
}
