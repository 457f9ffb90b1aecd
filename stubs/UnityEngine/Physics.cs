// Stand-ins for UnityEngine.Physics, Collider, BoxCollider and Rigidbody (Unity is not on this machine):
// boxes in world space, rays that skip triggers and the collider holding their origin, and trigger
// contacts reported when two colliders begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Half => Vector3.Scale(size, transform.lossyScale) * 0.5f;

        /// <summary>Distance along the ray to the box, or -1 on a miss or when the origin is inside.</summary>
        internal float Intersect(Vector3 origin, Vector3 dir)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.TransformPoint(center)), d = inv * dir, h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i])
                        return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }

        /// <summary>World-space bounds (min, max) of the box.</summary>
        internal (Vector3, Vector3) Bounds()
        {
            Vector3 c = transform.TransformPoint(center), h = Half;
            Vector3 ex = transform.rotation * new Vector3(h.x, 0, 0), ey = transform.rotation * new Vector3(0, h.y, 0), ez = transform.rotation * new Vector3(0, 0, h.z);
            var e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            return (c - e, c + e);
        }
    }

    /// <summary>
    /// This stub has no members and adds no physics: bodies never fall or move on their own, and
    /// trigger contacts below do not need one.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        /// <summary>The nearest solid collider on the ray within maxDistance on a layer of layerMask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            // Only BoxColliders are considered here. Unity tests every collider shape.
            foreach (BoxCollider c in World.Active<BoxCollider>())
            {
                // Triggers are always skipped here. In Unity, rays hit triggers by default, as
                // Physics.queriesHitTriggers starts true.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float d = c.Intersect(origin, dir);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter to both objects of each pair that began to overlap, one of them a trigger.</summary>
        internal static void Step()
        {
            List<BoxCollider> all = World.Active<BoxCollider>();
            var now = new HashSet<(Collider, Collider)>();
            var began = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider a = all[i], b = all[j];
                    // Unlike Unity, a pair needs no Rigidbody on either side to report a contact.
                    // Colliders where one sits under the other's transform never touch.
                    if (!a.isTrigger && !b.isTrigger || Within(a.transform, b.transform) || Within(b.transform, a.transform))
                        continue;
                    var (amin, amax) = a.Bounds();
                    var (bmin, bmax) = b.Bounds();
                    // The world-space boxes enclosing each collider are compared, so rotated boxes
                    // can touch here where Unity, which tests the real shapes, finds no contact.
                    // Only OnTriggerEnter is ever sent, never OnTriggerStay or OnTriggerExit.
                    if (amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z)
                    {
                        now.Add((a, b));
                        if (!contacts.Contains((a, b)))
                            began.Add((a, b));
                    }
                }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in began)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        static bool Within(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
                if (t == ancestor)
                    return true;
            return false;
        }

        static void Notify(Collider self, Collider other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy)
                return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled)
                    World.Send(mb, "OnTriggerEnter", other);
        }
    }
}
