// Part of the Unity engine stand-in: 2D colliders, hit tests (Physics2D) and trigger enter/exit, with simple geometry and no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // the built-in layers; any other name is not a layer (-1)
        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
    }

    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public partial class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_all = new List<Collider2D>();

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal override void OnAdded() { s_all.Add(this); FitToSprite(); }
        internal override void OnRemoved() => s_all.Remove(this);
        internal virtual void FitToSprite() { }

        internal Bounds SpriteBounds(out bool found)
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            found = sr != null && sr.sprite != null;
            return found ? sr.sprite.bounds : new Bounds(Vector3.zero, Vector3.one);
        }

        internal bool Active
        {
            get
            {
                if (m_destroyed || !enabled || !m_gameObject.IsLive || !m_gameObject.activeInHierarchy) return false;
                Rigidbody2D body = m_gameObject.GetComponentInParent<Rigidbody2D>();
                return body == null || body.simulated;
            }
        }

        // point in the collider's local space, measured from its offset
        internal Vector2 ToLocal(Vector2 world) => (Vector2)transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z)) - offset;

        internal virtual bool ContainsLocal(Vector2 p) => false;
        internal virtual Vector2[] LocalOutline() => new Vector2[0];

        internal virtual bool ContainsWorld(Vector2 point) => ContainsLocal(ToLocal(point));

        internal virtual Bounds bounds
        {
            get
            {
                Vector2[] outline = LocalOutline();
                if (outline.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector3 first = transform.TransformPoint(outline[0] + offset);
                var b = new Bounds(first, Vector3.zero);
                foreach (Vector2 p in outline) b.Encapsulate(transform.TransformPoint(p + offset));
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                b.size = new Vector3(b.size.x, b.size.y, 0f);
                return b;
            }
        }

        // distance along the segment from origin where it first meets the collider (0 when starting inside)
        internal virtual bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float distance)
        {
            distance = 0f;
            if (ContainsWorld(origin)) return true;
            Vector2[] poly = LocalOutline();
            if (poly.Length < 2 || dir.sqrMagnitude < 1e-12f) return false;
            Vector2 a = ToLocal(origin), b = ToLocal(origin + dir.normalized * maxDistance);
            float best = float.MaxValue;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 c = poly[i], d = poly[(i + 1) % poly.Length];
                if (SegmentHit(a, b, c, d, out float s) && s < best) best = s;
            }
            if (best == float.MaxValue) return false;
            distance = best * maxDistance;
            return true;
        }

        static bool SegmentHit(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float s)
        {
            s = 0f;
            Vector2 r = b - a, q = d - c;
            float den = r.x * q.y - r.y * q.x;
            if (Math.Abs(den) < 1e-12f) return false;
            Vector2 ac = c - a;
            s = (ac.x * q.y - ac.y * q.x) / den;
            float u = (ac.x * r.y - ac.y * r.x) / den;
            return s >= 0f && s <= 1f && u >= 0f && u <= 1f;
        }

        // true when the two colliders touch (circles exactly, other shapes by their bounds)
        internal bool Touches(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
                return ((Vector2)a.WorldCenter - (Vector2)b.WorldCenter).magnitude <= a.WorldRadius + b.WorldRadius;
            if (this is CircleCollider2D c1) return c1.TouchesBox(other.bounds);
            if (other is CircleCollider2D c2) return c2.TouchesBox(bounds);
            Bounds x = bounds, y = other.bounds;
            return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override void FitToSprite()
        {
            Bounds b = SpriteBounds(out bool found);
            if (found) { size = b.size; offset = b.center; }
        }
        internal override bool ContainsLocal(Vector2 p) => Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f;
        internal override Vector2[] LocalOutline()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return new[] { new Vector2(-x, -y), new Vector2(-x, y), new Vector2(x, y), new Vector2(x, -y) };
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void FitToSprite()
        {
            Bounds b = SpriteBounds(out bool found);
            if (found) { radius = Math.Max(b.extents.x, b.extents.y); offset = b.center; }
        }
        internal Vector3 WorldCenter => transform.TransformPoint(offset);
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r * 2f, r * 2f, 0f)); }
        }
        internal bool TouchesBox(Bounds b)
        {
            Vector2 c = WorldCenter;
            float dx = Math.Max(b.min.x - c.x, Math.Max(0f, c.x - b.max.x)), dy = Math.Max(b.min.y - c.y, Math.Max(0f, c.y - b.max.y));
            return dx * dx + dy * dy <= WorldRadius * WorldRadius;
        }
        internal override bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float distance)
        {
            distance = 0f;
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            Vector2 m = origin - c;
            if (m.sqrMagnitude <= r * r) return true;
            if (dir.sqrMagnitude < 1e-12f) return false;
            Vector2 d = dir.normalized;
            float b = Vector2.Dot(m, d), k = m.sqrMagnitude - r * r, disc = b * b - k;
            if (b > 0f || disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            return distance <= maxDistance;
        }
        internal override bool ContainsWorld(Vector2 point) => ((Vector2)WorldCenter - point).magnitude <= WorldRadius;
    }

    public partial class PolygonCollider2D : Collider2D
    {
        Vector2[] m_points;
        public Vector2[] points
        {
            get => m_points ?? (m_points = DefaultPoints());
            set => m_points = value;
        }

        /// <summary>
        /// With no sprite this gives a unit square around the origin, and with one it gives the
        /// sprite's bounding box; Unity instead traces the sprite's physics shape, or uses a
        /// default pentagon when there is no sprite.
        /// </summary>
        Vector2[] DefaultPoints()
        {
            Bounds b = SpriteBounds(out _);
            Vector3 lo = b.min, hi = b.max;
            return new[] { new Vector2(lo.x, lo.y), new Vector2(lo.x, hi.y), new Vector2(hi.x, hi.y), new Vector2(hi.x, lo.y) };
        }
        internal override Vector2[] LocalOutline() => points;
        internal override bool ContainsLocal(Vector2 p)
        {
            Vector2[] poly = points;
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
            return inside;
        }
    }

    // There is no simulation: a force moves nothing. A body that is not simulated hides its colliders from queries and triggers.
    public sealed partial class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;

        public void AddForce(Vector2 force) { }
    }

    public static partial class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        static bool Eligible(Collider2D c, int layerMask) =>
            c.Active && (layerMask & (1 << c.m_gameObject.layer)) != 0;

        // the collider shown on top of the others: nearest the camera, then the latest made
        internal static int TopFirst(Collider2D a, Collider2D b)
        {
            int z = a.transform.position.z.CompareTo(b.transform.position.z);
            return z != 0 ? z : b.GetInstanceID().CompareTo(a.GetInstanceID());
        }

        // topmost first
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            const int layerMask = DefaultRaycastLayers;
            var list = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.s_all.ToArray())
                if (Eligible(c, layerMask) && c.ContainsWorld(point)) list.Add(c);
            list.Sort(TopFirst);
            return list.ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }
        // hits ordered by distance; a zero direction tests the point alone
        static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Ray length is capped at 100000 units here, while Unity casts an infinite distance as
            // unbounded.
            float max = float.IsInfinity(distance) || distance > 1e5f ? 1e5f : Math.Max(0f, distance);
            Vector2 d = direction.normalized;
            var hits = new List<KeyValuePair<float, Collider2D>>();
            foreach (Collider2D c in Collider2D.s_all.ToArray())
                if (Eligible(c, layerMask) && c.Cast(origin, d, max, out float dist) && dist <= max) hits.Add(new KeyValuePair<float, Collider2D>(dist, c));
            hits.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : TopFirst(a.Value, b.Value));
            var result = new RaycastHit2D[hits.Count];
            for (int i = 0; i < hits.Count; i++)
                result[i] = new RaycastHit2D
                {
                    collider = hits[i].Value,
                    distance = hits[i].Key,
                    point = origin + d * hits[i].Key
                };
            return result;
        }

        // ---- trigger enter / exit between overlapping colliders, at least one of them a trigger ----
        static readonly HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Pairs are sent enter and exit only, with no OnTriggerStay2D each step. Neither collider
        /// needs a Rigidbody2D here, while Unity sends trigger messages only when at least one of
        /// the pair has one.
        /// </summary>
        internal static void CheckTriggers()
        {
            var active = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.s_all) if (c.Active) active.Add(c);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.m_gameObject == b.m_gameObject) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (a.Touches(b)) now.Add(key);
                }
            foreach ((Collider2D, Collider2D) p in now)
                if (!s_touching.Contains(p)) { Send(p.Item1, p.Item2, "OnTriggerEnter2D"); }
            foreach ((Collider2D, Collider2D) p in s_touching)
                if (!now.Contains(p)) Send(p.Item1, p.Item2, "OnTriggerExit2D");
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            if (to.m_gameObject.m_destroyed || !to.m_gameObject.activeInHierarchy) return;
            foreach (Component c in to.m_gameObject.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) Messages.Call(mb, message, other);
        }

        internal static void ResetState()
        {
            s_touching.Clear();
            Collider2D.s_all.Clear();
        }
    }

    public static partial class EngineDriver
    {
        static partial void StepTriggers() => Physics2D.CheckTriggers();
        static partial void ResetPhysics() { Physics2D.ResetState(); Physics.ResetState(); }
    }
}
