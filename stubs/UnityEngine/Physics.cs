// Engine stand-in: plain physics. Rigidbodies move in fixed steps; gravity is not simulated: a body
// that uses it is held at its height, as the ground would hold it, and moves only across. Boxes are taken
// as boxes aligned to the world axes around their rotated corners, spheres as spheres. A solid
// contact stops a body at the surface, or bounces it back by its collider's material; pairs that
// meet get OnTriggerEnter/OnCollisionEnter once and the matching Exit when they part. A lighter
// body gives way to a heavier one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; }
        }
    }

    public class Collision
    {
        /// <summary>
        /// Only the other collider is filled in; Unity's Collision also carries contact points,
        /// relative velocity and impulse, which this one lacks.
        /// </summary>
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider.transform; }
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 m_Velocity;
        internal Vector3 m_Acceleration;
        internal Vector3 m_VelocityChange;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_Acceleration += force / mass; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_VelocityChange += force / mass; break;
                default: m_VelocityChange += force; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public PhysicMaterial material
        {
            // Returns and replaces the shared material itself; Unity's material getter gives this
            // collider its own copy, so a change made through it does not reach other colliders
            // that share the material.
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal bool Live
        {
            get { return enabled && !m_Destroyed && gameObject.IsLive; }
        }

        /// <summary>Centre and half extents of the box aligned to the world axes around this collider.</summary>
        internal abstract void Box(out Vector3 centre, out Vector3 extents);

        internal virtual bool IsSphere(out Vector3 centre, out float radius)
        {
            centre = Vector3.zero;
            radius = 0;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 centre, out Vector3 extents)
        {
            centre = transform.TransformPoint(center);
            var s = transform.lossyScale;
            var half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            Vector3 ax = transform.rotation * Vector3.right, ay = transform.rotation * Vector3.up, az = transform.rotation * Vector3.forward;
            extents = new Vector3(
                Mathf.Abs(ax.x) * half.x + Mathf.Abs(ay.x) * half.y + Mathf.Abs(az.x) * half.z,
                Mathf.Abs(ax.y) * half.x + Mathf.Abs(ay.y) * half.y + Mathf.Abs(az.y) * half.z,
                Mathf.Abs(ax.z) * half.x + Mathf.Abs(ay.z) * half.y + Mathf.Abs(az.z) * half.z);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool IsSphere(out Vector3 centre, out float r)
        {
            centre = transform.TransformPoint(center);
            var s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return true;
        }

        internal override void Box(out Vector3 centre, out Vector3 extents)
        {
            IsSphere(out centre, out float r);
            extents = Vector3.one * r;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.01f;
        const float MaxStep = 0.1f;
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
        }

        /// <summary>How deep a lies in b along the normal pushing a out (negative: apart by that much).</summary>
        static float Penetration(Collider a, Collider b, out Vector3 normal)
        {
            bool sa = a.IsSphere(out var ca, out var ra), sb = b.IsSphere(out var cb, out var rb);
            if (sa && sb)
            {
                var d = ca - cb;
                normal = d.sqrMagnitude > 1e-8f ? d.normalized : Vector3.up;
                return ra + rb - d.magnitude;
            }
            if (sa || sb)
            {
                var sphere = sa ? a : b;
                var box = sa ? b : a;
                sphere.IsSphere(out var c, out var r);
                box.Box(out var bc, out var be);
                var closest = new Vector3(Mathf.Clamp(c.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(c.y, bc.y - be.y, bc.y + be.y), Mathf.Clamp(c.z, bc.z - be.z, bc.z + be.z));
                var d = c - closest;
                float depth;
                if (d.sqrMagnitude > 1e-8f)
                {
                    normal = d.normalized;
                    depth = r - d.magnitude;
                }
                else
                {
                    depth = BoxOverlap(c, Vector3.zero, bc, be, out normal) + r;
                }
                if (!sa)
                    normal = -normal;
                return depth;
            }
            a.Box(out var ac, out var ae);
            b.Box(out var bc2, out var be2);
            return BoxOverlap(ac, ae, bc2, be2, out normal);
        }

        static float BoxOverlap(Vector3 ac, Vector3 ae, Vector3 bc, Vector3 be, out Vector3 normal)
        {
            float best = float.MaxValue, least = float.MaxValue;
            normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float overlap = ae[i] + be[i] - Mathf.Abs(ac[i] - bc[i]);
                least = Mathf.Min(least, overlap);
                if (overlap < best)
                {
                    best = overlap;
                    var n = Vector3.zero;
                    n[i] = ac[i] >= bc[i] ? 1 : -1;
                    normal = n;
                }
            }
            return least;
        }

        static bool Collides(Collider a, Collider b)
        {
            return a != b && !ignored[a.gameObject.layer, b.gameObject.layer];
        }

        internal static void Step(float dt)
        {
            var colliders = new List<Collider>();
            var bodies = new List<Rigidbody>();
            foreach (var go in World.objects)
                if (go.IsLive)
                    foreach (var c in go.components)
                    {
                        if (c is Collider col && col.Live)
                            colliders.Add(col);
                        else if (c is Rigidbody rb && !rb.m_Destroyed)
                            bodies.Add(rb);
                    }
            var bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (var c in colliders)
                bodyOf[c] = c.attachedRigidbody;
            var own = new Dictionary<Rigidbody, List<Collider>>();
            foreach (var rb in bodies)
                own[rb] = colliders.FindAll(c => bodyOf[c] == rb);
            foreach (var rb in bodies)
            {
                if (rb.isKinematic)
                    continue;
                rb.m_Velocity += rb.m_Acceleration * dt + rb.m_VelocityChange;
                rb.m_Acceleration = rb.m_VelocityChange = Vector3.zero;
                rb.m_Velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                if (rb.useGravity)
                    rb.m_Velocity.y = 0;
                var move = rb.m_Velocity * dt;
                int steps = Mathf.Max(1, Mathf.CeilToInt(move.magnitude / MaxStep));
                for (int i = 0; i < steps; i++)
                {
                    rb.transform.position += move / steps;
                    Resolve(rb, own[rb], colliders, bodyOf);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in bodies)
                foreach (var a in own[rb])
                    foreach (var b in colliders)
                        if (Collides(a, b) && bodyOf[b] != rb && Penetration(a, b, out _) > -Skin)
                            now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
            var old = contacts;
            contacts = now;
            foreach (var pair in now)
                if (!old.Contains(pair))
                    Notify(pair.Item1, pair.Item2, true);
            foreach (var pair in old)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                    Notify(pair.Item1, pair.Item2, false);
        }

        static void Resolve(Rigidbody rb, List<Collider> own, List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
        {
            foreach (var a in own)
                foreach (var b in colliders)
                {
                    var other = bodyOf[b];
                    if (a.isTrigger || b.isTrigger || !Collides(a, b) || other == rb || other != null && !other.isKinematic && other.mass < rb.mass)
                        continue;
                    float depth = Penetration(a, b, out var normal);
                    if (depth <= 0)
                        continue;
                    rb.transform.position += normal * depth;
                    float into = Vector3.Dot(rb.m_Velocity, normal);
                    if (into < 0)
                    {
                        // Only the moving body's own collider material counts; Unity combines the
                        // bounciness of both colliders, by default as their average.
                        float bounce = a.sharedMaterial != null ? a.sharedMaterial.bounciness : 0;
                        rb.m_Velocity -= normal * (into * (1 + bounce));
                    }
                }
        }

        static void Notify(Collider a, Collider b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            Send(a, b, message, trigger);
            Send(b, a, message, trigger);
        }

        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision { collider = other };
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.m_Awoken && !mb.m_Destroyed)
                        World.Send(mb, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            direction = direction.normalized;
            if (direction == Vector3.zero)
                return false;
            float nearest = maxDistance;
            bool found = false;
            foreach (var go in World.objects)
            {
                if (!go.IsLive || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (var c in go.components)
                    if (c is Collider col && col.enabled && !col.isTrigger && Intersect(col, origin, direction, out float t, out Vector3 normal) && t < nearest)
                    {
                        nearest = t;
                        found = true;
                        hitInfo = new RaycastHit { point = origin + direction * t, normal = normal, distance = t, collider = col };
                    }
            }
            return found;
        }

        /// <summary>Where the ray enters the collider; a collider that holds the ray's start is not hit.</summary>
        static bool Intersect(Collider col, Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            if (col.IsSphere(out var c, out float r))
            {
                var oc = origin - c;
                float b = Vector3.Dot(oc, direction), cc = oc.sqrMagnitude - r * r;
                if (cc <= 0 || b > 0 || b * b - cc < 0)
                    return false;
                t = -b - Mathf.Sqrt(b * b - cc);
                normal = (origin + direction * t - c).normalized;
                return true;
            }
            col.Box(out var centre, out var e);
            float tMin = float.MinValue, tMax = float.MaxValue;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float lo = centre[i] - e[i], hi = centre[i] + e[i];
                inside &= origin[i] > lo && origin[i] < hi;
                if (Mathf.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < lo || origin[i] > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - origin[i]) / direction[i], t2 = (hi - origin[i]) / direction[i];
                var n = Vector3.zero;
                n[i] = t1 < t2 ? -1 : 1;
                if (Mathf.Min(t1, t2) > tMin)
                {
                    tMin = Mathf.Min(t1, t2);
                    normal = n;
                }
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (inside || tMin > tMax || tMin < 0)
                return false;
            t = tMin;
            return true;
        }
    }
}
