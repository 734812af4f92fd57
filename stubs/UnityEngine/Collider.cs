// Stand-in for the engine's colliders (Collider, BoxCollider, SphereCollider): shapes that Physics rays test against; there is no simulation step.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float dist) { dist = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float dist)
        {
            return Physics.RayBox(origin, dir, transform, center, size, out dist);
        }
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
    }
}
