// Stand-in for the engine's physics queries and bodies (Physics, Ray, RaycastHit, LayerMask, CharacterController, Rigidbody): rays test the colliders' shapes; the frame's physics step sends the trigger messages, no forces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }
        // the direction's length does not limit the ray
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (dir.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.Raycast(origin, dir, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d });
            }
            return hits.ToArray();
        }

        // ---- the physics step: triggers ----
        // A trigger collider overlapping another collider, one of the two on a body (a Rigidbody on it or a parent, or a
        // CharacterController), sends OnTriggerEnter(other) to both objects' scripts on the first step they touch,
        // OnTriggerStay while they do, OnTriggerExit when they part; colliders of one body never trigger each other.
        static List<KeyValuePair<Collider, Collider>> s_Touching = new List<KeyValuePair<Collider, Collider>>();

        internal static void StepTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) all.Add(c);
            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    GameObject ba = Body(a), bb = Body(b);
                    if ((!a.isTrigger && !b.isTrigger) || (ba == null && bb == null) || ba == bb) continue;
                    Vector3 amin, amax, bmin, bmax;
                    a.WorldBox(out amin, out amax);
                    b.WorldBox(out bmin, out bmax);
                    // Overlap is tested on the two world-space bounding boxes in this stub, so
                    // colliders whose boxes meet count as touching even where the shapes
                    // themselves do not; Unity tests the real collider shapes.
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (KeyValuePair<Collider, Collider> p in now)
                Touch(p, s_Touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in s_Touching)
                if (!now.Contains(p) && p.Key && p.Value) Touch(p, "OnTriggerExit");
            s_Touching = now;
        }

        static GameObject Body(Collider c)
        {
            if (c is CharacterController) return c.gameObject;
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return t.gameObject;
            return null;
        }

        static void Touch(KeyValuePair<Collider, Collider> p, string message)
        {
            if (p.Key && p.Value) p.Key.gameObject.SendMessage(message, p.Value, SendMessageOptions.DontRequireReceiver);
            if (p.Key && p.Value) p.Value.gameObject.SendMessage(message, p.Key, SendMessageOptions.DontRequireReceiver);
        }

        // ---- shapes (world space) ----
        internal static bool RaySphere(Vector3 o, Vector3 dir, Vector3 center, float radius, out float dist)
        {
            Vector3 m = o - center;
            float b = Vector3.Dot(m, dir), c = m.sqrMagnitude - radius * radius;
            dist = 0f;
            // A ray that starts inside the sphere hits at distance 0 in this stub; Unity's
            // raycasts do not report a collider the ray starts inside.
            if (c <= 0f) return true; // starts inside
            if (b > 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            dist = -b - (float)Math.Sqrt(disc);
            return true;
        }

        internal static bool RayBox(Vector3 o, Vector3 dir, Transform t, Vector3 center, Vector3 size, out float dist)
        {
            // into the box's local space, where it is axis-aligned
            Vector3 lo = t.InverseTransformPoint(o) - center;
            Vector3 ld = t.InverseTransformPoint(o + dir) - center - lo;
            Vector3 half = size * 0.5f;
            // Starting tmin at 0 makes a ray from inside the box hit at distance 0 in this stub,
            // which Unity's raycasts do not report.
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1E-9f)
                {
                    if (lo[i] < -half[i] || lo[i] > half[i]) { dist = 0f; return false; }
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { dist = 0f; return false; }
            }
            // back to world distance along the unit direction
            dist = (t.TransformPoint(lo + center + ld * tmin) - o).magnitude;
            return true;
        }

        internal static bool RayCapsule(Vector3 o, Vector3 dir, Vector3 a, Vector3 b, float r, out float dist)
        {
            float best = float.PositiveInfinity, d;
            if (RaySphere(o, dir, a, r, out d)) best = Math.Min(best, d);
            if (RaySphere(o, dir, b, r, out d)) best = Math.Min(best, d);
            // the side of the cylinder between a and b
            Vector3 axis = b - a;
            float len = axis.magnitude;
            if (len > 1E-6f)
            {
                Vector3 n = axis / len;
                Vector3 m = o - a;
                Vector3 dp = dir - n * Vector3.Dot(dir, n), mp = m - n * Vector3.Dot(m, n);
                float A = dp.sqrMagnitude, B = 2f * Vector3.Dot(dp, mp), C = mp.sqrMagnitude - r * r;
                if (A > 1E-9f)
                {
                    float disc = B * B - 4f * A * C;
                    if (disc >= 0f)
                    {
                        float s = (-B - (float)Math.Sqrt(disc)) / (2f * A);
                        // Here too a ray starting inside the capsule's side hits at distance 0,
                        // unlike Unity.
                        if (s < 0f && C <= 0f) s = 0f;
                        if (s >= 0f)
                        {
                            float along = Vector3.Dot(m + dir * s, n);
                            if (along >= 0f && along <= len) best = Math.Min(best, s);
                        }
                    }
                }
            }
            dist = best;
            return !float.IsPositiveInfinity(best);
        }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // the engine's built-in layers keep their numbers; the project's own layer names get 8, 9, ... in the order first asked
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Names.IndexOf(layerName);
            if (i >= 0) return i;
            // Unity returns -1 for a name not set up as a layer in the project; this stub instead
            // gives an unknown name the next free number, up to 32 layers.
            if (s_Names.Count >= 32) return -1;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }

    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float dist)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float h = Math.Max(height * Math.Abs(s.y), 2f * r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 up = transform.up * (h * 0.5f - r);
            return Physics.RayCapsule(origin, dir, c - up, c + up, r, out dist);
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max) { BoxAround(center, new Vector3(radius, Math.Max(height * 0.5f, radius), radius), out min, out max); }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }
}
