// Stand-in for Unity physics: box and sphere colliders as axis-aligned volumes, ray and overlap queries, trigger enter events.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;
        internal Collider m_Collider;
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public class Collider : Component
    {
        bool m_ColliderEnabled = true;
        public bool enabled { get { return m_ColliderEnabled; } set { m_ColliderEnabled = value; } }
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody r = t.m_GameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal bool Active { get { return m_ColliderEnabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }

        // Whether this collider touches a sphere or a box (an axis-aligned query volume).
        internal virtual bool Touches(Vector3 c, float r) { Vector3 p = bounds.ClosestPoint(c); return (p - c).sqrMagnitude <= r * r; }
        internal bool Touches(Bounds b)
        {
            SphereCollider s = this as SphereCollider;
            if (s == null) return bounds.Intersects(b);
            Vector3 c = s.WorldCenter, p = b.ClosestPoint(c);
            return (p - c).sqrMagnitude <= s.WorldRadius * s.WorldRadius;
        }
        internal bool Touches(Collider o)
        {
            SphereCollider s = o as SphereCollider;
            return s != null ? Touches(s.WorldCenter, s.WorldRadius) : Touches(o.bounds);
        }

        // Distance along the ray to the entry point; a ray starting inside does not hit.
        internal virtual bool RayHit(Ray ray, out float dist)
        {
            dist = 0;
            Bounds b = bounds;
            if (b.Contains(ray.origin)) return false;
            float tmin = 0, tmax = float.MaxValue;
            Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hi2 = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(di) < 1e-8f) { if (oi < li || oi > hi2) return false; continue; }
                float t1 = (li - oi) / di, t2 = (hi2 - oi) / di;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world box around the eight transformed corners.
        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            // For a rotated box, these corners span a world box larger than the box itself. Rays,
            // overlaps and trigger contacts can therefore register where Unity, which tests the
            // rotated box, finds none.
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = t.TransformPoint(corner);
                lo = Vector3.Min(lo, w);
                hi = Vector3.Max(hi, w);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Bounds WorldBounds() { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); }
        internal override bool Touches(Vector3 c, float r) { float d = WorldRadius + r; return (WorldCenter - c).sqrMagnitude <= d * d; }
        internal override bool RayHit(Ray ray, out float dist)
        {
            dist = 0;
            Vector3 m = ray.origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - r * r;
            if (c <= 0) return false;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            dist = -b - (float)Math.Sqrt(disc);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity and gravity are only stored here, and nothing in this stub moves a body. Unity
        /// applies them every fixed step.
        /// </summary>
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (maxDistance <= 0) return hits;
            foreach (Collider c in Engine.s_Colliders.ToArray())
            {
                float d;
                if (!c.Active || (layerMask & (1 << c.m_GameObject.layer)) == 0 || !c.RayHit(ray, out d) || d > maxDistance) continue;
                RaycastHit h = new RaycastHit();
                h.m_Point = ray.GetPoint(d);
                h.m_Distance = d;
                h.m_Collider = c;
                hits.Add(h);
            }
            // Hits are sorted nearest first, so RaycastAll returns them in that order. Unity gives
            // RaycastAll results in no set order.
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, maxDistance, DefaultRaycastLayers).ToArray(); }

        static Collider[] Overlap(Func<Collider, bool> touches, int layerMask)
        {
            List<Collider> l = new List<Collider>();
            foreach (Collider c in Engine.s_Colliders.ToArray())
                if (c.Active && (layerMask & (1 << c.m_GameObject.layer)) != 0 && touches(c)) l.Add(c);
            return l.ToArray();
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            Bounds b = new Bounds(center, halfExtents * 2f);
            return Overlap(c => c.Touches(b), AllLayers);
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return Overlap(c => c.Touches(position, radius), AllLayers); }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return Overlap(c => c.Touches(position, radius), layerMask).Length > 0; }

        // After each fixed step: OnTriggerEnter to both sides of every trigger pair with a rigidbody that starts to touch.
        static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();
        internal static void ResetPairs() { s_Pairs.Clear(); }
        /// <summary>
        /// Only OnTriggerEnter is sent. Unity also sends OnTriggerStay, OnTriggerExit and the
        /// OnCollision messages for contacts between non-trigger colliders, and this stub never
        /// sends any of these.
        /// </summary>
        internal static void Step()
        {
            List<Collider> act = Engine.s_Colliders.FindAll(c => c.Active);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in act)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (Collider b in act)
                {
                    if (b == a || (!a.isTrigger && !b.isTrigger) || b.attachedRigidbody == ra || !a.Touches(b)) continue;
                    now.Add(a.m_Id < b.m_Id ? (a, b) : (b, a));
                }
            }
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) p in now) if (!s_Pairs.Contains(p)) entered.Add(p);
            s_Pairs = now;
            foreach ((Collider a, Collider b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }
        static void SendTrigger(Collider self, Collider other)
        {
            Engine.SendToObject(self.m_GameObject, "OnTriggerEnter", other);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.m_GameObject != self.m_GameObject) Engine.SendToObject(r.m_GameObject, "OnTriggerEnter", other);
        }
    }
}
