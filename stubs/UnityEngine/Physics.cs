// Engine stand-in: bodies, colliders, raycasts and trigger/collision messages, as the scripts use them.
// Bodies move by their velocity each step; there is no gravity and no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Unlike Unity, which collects forces and applies them at the next physics step, this
        /// changes velocity at once, so velocity read right after the call already includes the
        /// push.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass)
                : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? force / mass : force;
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Torque is divided by mass here, where Unity divides by the body's inertia tensor, so
            // turning rates can differ from Unity's for the same torque.
            angularVelocity += mode == ForceMode.Force ? torque * (Time.fixedDeltaTime / mass)
                : mode == ForceMode.Acceleration ? torque * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? torque / mass : torque;
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Max(0, 1 - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
            angularVelocity *= Mathf.Max(0, 1 - angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 Center(Vector3 localCenter) { return transform.TransformPoint(localCenter); }
        internal virtual float Reach() { return 0; }
        internal virtual Vector3 WorldCenter() { return transform.position; }
        /// <summary>Nearest point of the collider to p (p itself when inside).</summary>
        internal virtual Vector3 Closest(Vector3 p) { return WorldCenter(); }
        internal virtual bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal) { t = 0; normal = Vector3.zero; return false; }
        internal bool Overlaps(Collider other)
        {
            // Alternating nearest points converge on a shared point when two convex shapes overlap.
            Vector3 p = WorldCenter();
            for (int k = 0; k < 16; k++)
            {
                Vector3 q = other.Closest(p);
                p = Closest(q);
                if ((p - q).sqrMagnitude < 1e-6f) return true;
            }
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Half()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }
        internal override Vector3 WorldCenter() { return Center(center); }
        internal override float Reach() { return Half().magnitude; }
        internal override Vector3 Closest(Vector3 p)
        {
            Quaternion r = transform.rotation;
            Vector3 l = Quaternion.Inverse(r) * (p - WorldCenter()), h = Half();
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return WorldCenter() + r * l;
        }
        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Quaternion r = transform.rotation, inv = Quaternion.Inverse(r);
            Vector3 lo = inv * (o - WorldCenter()), ld = inv * d, h = Half();
            float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 0;
            t = 0; normal = Vector3.zero;
            if (Mathf.Abs(lo.x) <= h.x && Mathf.Abs(lo.y) <= h.y && Mathf.Abs(lo.z) <= h.z) return false;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, di = i == 0 ? ld.x : i == 1 ? ld.y : ld.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Mathf.Abs(di) < 1e-9f) { if (oi < -hi || oi > hi) return false; continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di, s = -1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            t = tmin;
            normal = r * new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float R() { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        internal override Vector3 WorldCenter() { return Center(center); }
        internal override float Reach() { return R(); }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - WorldCenter();
            return d.magnitude <= R() ? p : WorldCenter() + d.normalized * R();
        }
        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            return Physics.SphereCast(WorldCenter(), R(), o, d, out t, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            float sa = Mathf.Abs(direction == 0 ? s.x : direction == 1 ? s.y : s.z);
            float sr = direction == 0 ? Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)) : direction == 1 ? Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)) : Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            r = radius * sr;
            float half = Mathf.Max(0, height * sa / 2 - r);
            Vector3 axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            Vector3 c = WorldCenter();
            a = c - axis * half; b = c + axis * half;
        }
        internal override Vector3 WorldCenter() { return Center(center); }
        internal override float Reach() { Segment(out Vector3 a, out Vector3 b, out float r); return (b - a).magnitude / 2 + r; }
        internal override Vector3 Closest(Vector3 p)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 q = Physics.OnSegment(a, b, p), d = p - q;
            return d.magnitude <= r ? p : q + d.normalized * r;
        }
        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            t = 0; normal = Vector3.zero;
            if ((o - Physics.OnSegment(a, b, o)).magnitude < r) return false;
            bool hit = false; float best = float.MaxValue;
            // the two end caps
            foreach (Vector3 c in new[] { a, b })
                if (Physics.SphereCast(c, r, o, d, out float tc, out Vector3 nc) && tc < best) { best = tc; normal = nc; hit = true; }
            // the side
            Vector3 ab = b - a; float len2 = Vector3.Dot(ab, ab);
            if (len2 > 1e-9f)
            {
                Vector3 ao = o - a;
                Vector3 dp = d - ab * (Vector3.Dot(d, ab) / len2), op = ao - ab * (Vector3.Dot(ao, ab) / len2);
                float qa = Vector3.Dot(dp, dp), qb = 2 * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - 4 * qa * qc;
                if (qa > 1e-9f && disc >= 0)
                {
                    float ts = (-qb - Mathf.Sqrt(disc)) / (2 * qa);
                    float along = Vector3.Dot(o + d * ts - a, ab) / len2;
                    if (ts >= 0 && along >= 0 && along <= 1 && ts < best)
                    {
                        best = ts; hit = true;
                        Vector3 p = o + d * ts;
                        normal = (p - Physics.OnSegment(a, b, p)).normalized;
                    }
                }
            }
            t = best;
            return hit;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    /// <summary>
    /// Holds only the other collider, whereas Unity's Collision also carries contact points and
    /// relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a; float len2 = Vector3.Dot(ab, ab);
            if (len2 < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
        }

        internal static bool SphereCast(Vector3 c, float r, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0) return false;
            if (b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            normal = (o + d * t - c).normalized;
            return true;
        }

        static IEnumerable<Collider> Colliders()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabledField && !c.destroyed).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0) return false;
            Vector3 d = direction.normalized;
            float best = maxDistance; bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Cast(origin, d, out float t, out Vector3 n) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                }
            }
            return found;
        }

        /// <summary>One physics step: bodies move, then new overlaps send their enter messages.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                if (!rb.destroyed) rb.Step(dt);

            List<Collider> cols = Colliders().ToList();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var bounds = cols.Select(c => (c.WorldCenter(), c.Reach())).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if ((bounds[i].Item1 - bounds[j].Item1).magnitude > bounds[i].Item2 + bounds[j].Item2) continue;
                    Collider a = cols[i], b = cols[j];
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) enters.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            // Only enter messages come from this loop; unlike Unity, no stay or exit message is
            // ever sent, so a pair that separates and touches again simply enters again.
            foreach (var (a, b) in enters)
            {
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Message(a, "OnTriggerEnter", b);
                    Message(b, "OnTriggerEnter", a);
                }
                else
                {
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool moving = (ra != null && !ra.isKinematic && ra.velocity.sqrMagnitude > 0) || (rb != null && !rb.isKinematic && rb.velocity.sqrMagnitude > 0);
                    if (!moving) continue;
                    Message(a, "OnCollisionEnter", new Collision { collider = b });
                    Message(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }

        static void Message(Collider c, string method, object arg)
        {
            Rigidbody rb = c.attachedRigidbody;
            Engine.Send(c.gameObject, method, arg);
            if (rb != null && rb.gameObject != c.gameObject && !rb.destroyed) Engine.Send(rb.gameObject, method, arg);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
