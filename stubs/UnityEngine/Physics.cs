// Part of the Unity engine stand-in: 3D bodies and colliders kept plain (Rigidbody, BoxCollider, Physics.Raycast); no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Impulse = 1 }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    // never raised: there is no collision simulation
    public partial class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public partial class Collider : Component
    {
        internal static readonly List<Collider> s_all = new List<Collider>();

        public bool enabled { get; set; } = true;

        internal override void OnAdded() => s_all.Add(this);
        internal override void OnRemoved() => s_all.Remove(this);
        internal bool Active => !m_destroyed && enabled && m_gameObject.IsLive && m_gameObject.activeInHierarchy;

        // the box the collider covers, in its own space
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        internal bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            // Any distance above 100000, infinity included, is cut to 100000 here, so a collider
            // farther along the ray is missed, unlike Unity, where an infinite maxDistance reaches
            // any distance.
            float max = float.IsInfinity(maxDistance) || maxDistance > 1e5f ? 1e5f : maxDistance;
            Vector3 a = transform.InverseTransformPoint(ray.origin), b = transform.InverseTransformPoint(ray.GetPoint(max));
            Vector3 d = b - a;
            float len = d.magnitude;
            if (len < 1e-9f || !LocalBox.IntersectRay(new Ray(a, d), out float t) || t > len) return false;
            float dist = t / len * max;
            hitInfo = new RaycastHit { collider = this, distance = dist };
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    // Forces are only noted: the body counts as asleep a short engine time after the last one.
    public partial class Rigidbody : Component
    {
        internal const float SettleTime = 1.5f;
        double m_lastForce = double.NegativeInfinity;

        public bool useGravity { get; set; } = true;

        public void AddForce(float x, float y, float z) => m_lastForce = Time.s_time;
        public void AddTorque(Vector3 torque, ForceMode mode) => m_lastForce = Time.s_time;
        /// <summary>
        /// For example, a force at engine time 10 keeps the body awake until 11.5, however it would
        /// move; in Unity a body sleeps once its kinetic energy falls below its sleep threshold.
        /// </summary>
        public bool IsSleeping() => Time.s_time >= m_lastForce + SettleTime;
    }

    public static partial class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        // the nearest enabled collider the ray meets within maxDistance
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Collider.s_all.ToArray())
            {
                if (!c.Active || (DefaultRaycastLayers & (1 << c.m_gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            }
            return found;
        }

        internal static void ResetState() => Collider.s_all.Clear();
    }
}
