// Stand-in for Unity's physics: colliders, Rigidbody, CharacterController, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal abstract Vector3 WorldCenter { get; }
        // The shape is a core (a box, a segment or a point) grown by this radius.
        internal virtual float CoreRadius { get { return 0; } }
        internal abstract Vector3 ClosestCorePoint(Vector3 p);
        internal abstract float Extent(Vector3 dir);
        internal abstract bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        Vector3 HalfAxis(int i)
        {
            Vector3 local = i == 0 ? new Vector3(size.x / 2, 0, 0) : i == 1 ? new Vector3(0, size.y / 2, 0) : new Vector3(0, 0, size.z / 2);
            return transform.TransformPoint(center + local) - WorldCenter;
        }

        internal override Vector3 ClosestCorePoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p), h = size / 2;
            return transform.TransformPoint(new Vector3(
                Math.Clamp(l.x, center.x - Math.Abs(h.x), center.x + Math.Abs(h.x)),
                Math.Clamp(l.y, center.y - Math.Abs(h.y), center.y + Math.Abs(h.y)),
                Math.Clamp(l.z, center.z - Math.Abs(h.z), center.z + Math.Abs(h.z))));
        }

        internal override float Extent(Vector3 dir)
        {
            return Math.Abs(Vector3.Dot(dir, HalfAxis(0))) + Math.Abs(Vector3.Dot(dir, HalfAxis(1))) + Math.Abs(Vector3.Dot(dir, HalfAxis(2)));
        }

        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter, e = new Vector3(0, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = HalfAxis(i);
                e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            min = c - e;
            max = c + e;
        }

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = new Vector3(0, 0, 0);
            Vector3 lo = transform.InverseTransformPoint(origin), ld = transform.InverseTransformPoint(origin + dir) - lo;
            float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z };
            float[] c = { center.x, center.y, center.z }, h = { Math.Abs(size.x / 2), Math.Abs(size.y / 2), Math.Abs(size.z / 2) };
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - h[i], max = c[i] + h[i];
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tEnter) { tEnter = t1; axis = i; }
                if (t2 < tExit) tExit = t2;
            }
            // A ray that starts inside (tEnter < 0) does not hit.
            if (axis < 0 || tEnter < 0 || tEnter > tExit) return false;
            distance = tEnter;
            normal = HalfAxis(axis).normalized;
            if (Vector3.Dot(normal, dir) > 0) normal = -normal;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float CoreRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Vector3 ClosestCorePoint(Vector3 p) { return WorldCenter; }
        internal override float Extent(Vector3 dir) { return CoreRadius; }
        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            normal = new Vector3(0, 0, 0);
            Vector3 c = WorldCenter;
            bool hit = Physics.RaySphere(origin, dir, c, CoreRadius, out distance);
            if (hit) normal = (origin + dir * distance - c).normalized;
            return hit;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        /// <summary>
        /// The controller jumps straight to the new position here, passing through colliders and
        /// sending no collision messages; Unity's Move sweeps the capsule, stops or slides at
        /// colliders and returns collision flags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (enabled) transform.position = transform.position + motion;
        }

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float CoreRadius { get { return Physics.CapsuleRadius(this, radius); } }
        internal override Vector3 ClosestCorePoint(Vector3 p) { return Physics.CapsuleClosest(this, radius, height, p); }
        internal override float Extent(Vector3 dir) { return Physics.CapsuleExtent(this, radius, height, dir); }
        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            return Physics.RayCapsule(this, radius, height, origin, dir, out distance, out normal);
        }
    }

    public class Rigidbody : Component
    {
        [NonSerialized] public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        /// <summary>
        /// The velocity changes at once, assuming a fixed 0.02 s step whatever dt Step later uses;
        /// Unity applies the force at the next physics step over its fixed timestep.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public class Collision
    {
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }

        internal Collision(Collider collider) { this.collider = collider; rigidbody = collider.attachedRigidbody; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        sealed class PairComparer : IEqualityComparer<(Object, Object)>
        {
            public bool Equals((Object, Object) a, (Object, Object) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
            public int GetHashCode((Object, Object) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }

        static HashSet<(Object, Object)> contacts = new HashSet<(Object, Object)>(new PairComparer());
        static HashSet<(Object, Object)> triggerPairs = new HashSet<(Object, Object)>(new PairComparer());

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            contacts.Clear();
            triggerPairs.Clear();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Cast(Engine.All<Collider>().Where(c => c.enabled && c.gameObject.layer != 2), origin, direction, maxDistance, out hitInfo);
        }

        static bool Cast(IEnumerable<Collider> colliders, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude == 0) return false;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in colliders)
            {
                if (c.Intersect(origin, dir, out float t, out Vector3 n) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t, normal = n, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            List<Collider> colliders = Engine.All<Collider>().Where(c => c.enabled).ToList();
            StepBodies(dt, colliders);
            foreach (var agent in Engine.All<AI.NavMeshAgent>().ToList())
                if (agent.enabled) agent.Step(dt);
            StepTriggers(colliders);
        }

        static void StepBodies(float dt, List<Collider> colliders)
        {
            var now = new HashSet<(Object, Object)>(new PairComparer());
            var swept = new HashSet<Object>();
            foreach (Rigidbody body in Engine.All<Rigidbody>().ToList())
            {
                if (body.isKinematic) continue;
                // A body at rest on something still there sleeps, as in Unity.
                if (body.velocity.sqrMagnitude == 0 && contacts.Any(c => ReferenceEquals(c.Item1, body) && c.Item2 as Collider != null && ((Collider)c.Item2).enabled)) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                Vector3 motion = body.velocity * dt;
                if (motion.sqrMagnitude == 0) continue;
                swept.Add(body);
                // Only one non-trigger collider per body is swept, and only its centre is cast as
                // a ray, so an obstacle the ray misses but the shape would touch is passed
                // through; Unity sweeps the full shapes.
                Collider own = colliders.FirstOrDefault(c => !c.isTrigger && ReferenceEquals(c.attachedRigidbody, body));
                RaycastHit hit = default(RaycastHit);
                float travel = 0;
                if (own != null)
                {
                    Vector3 dir = motion.normalized;
                    var others = colliders.Where(c => !c.isTrigger && c.enabled && !InTree(c.transform, body.transform));
                    if (Cast(others, own.WorldCenter, dir, float.PositiveInfinity, out hit))
                    {
                        // The centre stops where the collider's extent along the hit normal touches the surface.
                        float facing = Math.Abs(Vector3.Dot(dir, hit.normal));
                        travel = facing < 1e-4f ? float.PositiveInfinity : hit.distance - own.Extent(hit.normal) / facing;
                        if (travel >= motion.magnitude) hit = default(RaycastHit);
                    }
                }
                if (hit.collider == null)
                {
                    body.transform.position = body.transform.position + motion;
                    continue;
                }
                body.transform.position = body.transform.position + motion.normalized * Math.Max(0, travel);
                // A hit stops the body dead and bodies never rotate; Unity resolves contacts with
                // friction and bounciness, so a body could slide, bounce or tip over.
                body.velocity = new Vector3(0, 0, 0);
                now.Add((body, hit.collider));
                // Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay while
                // touching and OnCollisionExit when the contact ends.
                if (!contacts.Contains((body, hit.collider)))
                {
                    Message(own, "OnCollisionEnter", new Collision(hit.collider));
                    Message(hit.collider, "OnCollisionEnter", new Collision(own));
                }
            }
            // A body that did not move this step keeps its contacts.
            foreach (var c in contacts)
                if (!swept.Contains(c.Item1) && c.Item1 as Rigidbody != null) now.Add(c);
            contacts = now;
        }

        static void StepTriggers(List<Collider> colliders)
        {
            var now = new List<(Object, Object)>();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            // Each collider's world bounds, to pass over the pairs that are far apart.
            Vector3[] centres = colliders.Select(c => c.WorldCenter).ToArray();
            Vector3[] extents = colliders.Select(c => new Vector3(c.Extent(Vector3.right), c.Extent(Vector3.up), c.Extent(Vector3.forward))).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
                    Vector3 gap = centres[j] - centres[i], reach = extents[i] + extents[j];
                    if (Math.Abs(gap.x) > reach.x || Math.Abs(gap.y) > reach.y || Math.Abs(gap.z) > reach.z) continue;
                    if (Depth(a, b) > 1e-3f) now.Add((a, b));
                }
            var current = new HashSet<(Object, Object)>(now, new PairComparer());
            var alive = new HashSet<Collider>(colliders);
            // Exits first, so that leaving one area and entering another in the same step ends inside the new one.
            foreach (var pair in triggerPairs)
            {
                if (current.Contains(pair)) continue;
                Collider a = (Collider)pair.Item1, b = (Collider)pair.Item2;
                if (a == null || b == null || !a.enabled || !b.enabled || !alive.Contains(a) || !alive.Contains(b)) continue;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Message(a, "OnTriggerExit", b);
                Message(b, "OnTriggerExit", a);
            }
            foreach (var pair in now)
            {
                Collider a = (Collider)pair.Item1, b = (Collider)pair.Item2;
                if (a == null || b == null || !a.enabled || !b.enabled) continue;
                string message = triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Message(a, message, b);
                Message(b, message, a);
            }
            triggerPairs = current;
        }

        static void Message(Collider c, string message, object arg)
        {
            Engine.Send(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.Send(rb.gameObject, message, arg);
        }

        static bool InTree(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        static float Depth(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                ba.WorldBounds(out Vector3 minA, out Vector3 maxA);
                bb.WorldBounds(out Vector3 minB, out Vector3 maxB);
                return Math.Min(Math.Min(maxA.x, maxB.x) - Math.Max(minA.x, minB.x),
                    Math.Min(Math.Min(maxA.y, maxB.y) - Math.Max(minA.y, minB.y), Math.Min(maxA.z, maxB.z) - Math.Max(minA.z, minB.z)));
            }
            // Closest points of the two cores by alternating projection (both are convex).
            Vector3 p = a.WorldCenter, q = p;
            for (int i = 0; i < 10; i++)
            {
                q = b.ClosestCorePoint(p);
                p = a.ClosestCorePoint(q);
            }
            q = b.ClosestCorePoint(p);
            return a.CoreRadius + b.CoreRadius - (p - q).magnitude;
        }

        internal static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, float r, out float distance)
        {
            distance = 0;
            Vector3 oc = origin - c;
            float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0) return false;
            float h = b * b - cc;
            if (h < 0) return false;
            distance = -b - MathF.Sqrt(h);
            return distance >= 0;
        }

        internal static float CapsuleRadius(Collider c, float radius)
        {
            Vector3 s = c.transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
        }

        static void Segment(Collider c, float radius, float height, out Vector3 a, out Vector3 b)
        {
            // The capsule follows the transform's up axis here; a Unity CharacterController stays
            // upright along world up whatever its rotation.
            Vector3 center = c.WorldCenter, up = c.transform.up;
            float half = Math.Max(0, height * Math.Abs(c.transform.lossyScale.y) / 2 - CapsuleRadius(c, radius));
            a = center - up * half;
            b = center + up * half;
        }

        static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            return len == 0 ? a : a + ab * Math.Clamp(Vector3.Dot(p - a, ab) / len, 0, 1);
        }

        internal static Vector3 CapsuleClosest(Collider c, float radius, float height, Vector3 p)
        {
            Segment(c, radius, height, out Vector3 a, out Vector3 b);
            return OnSegment(a, b, p);
        }

        internal static float CapsuleExtent(Collider c, float radius, float height, Vector3 dir)
        {
            Segment(c, radius, height, out Vector3 a, out Vector3 b);
            return CapsuleRadius(c, radius) + Math.Abs(Vector3.Dot(dir, b - a)) / 2;
        }

        internal static bool RayCapsule(Collider c, float radius, float height, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Segment(c, radius, height, out Vector3 pa, out Vector3 pb);
            float r = CapsuleRadius(c, radius);
            distance = float.PositiveInfinity;
            normal = new Vector3(0, 0, 0);
            if ((origin - OnSegment(pa, pb, origin)).sqrMagnitude <= r * r) return false;
            if (RaySphere(origin, dir, pa, r, out float t)) distance = t;
            if (RaySphere(origin, dir, pb, r, out t) && t < distance) distance = t;
            Vector3 ba = pb - pa, oa = origin - pa;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, dir), baoa = Vector3.Dot(ba, oa);
            float qa = baba - bard * bard, qb = baba * Vector3.Dot(dir, oa) - baoa * bard, qc = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
            float h = qb * qb - qa * qc;
            if (qa > 1e-9f && h >= 0)
            {
                t = (-qb - MathF.Sqrt(h)) / qa;
                float y = baoa + t * bard;
                if (t >= 0 && y > 0 && y < baba && t < distance) distance = t;
            }
            if (float.IsPositiveInfinity(distance)) return false;
            Vector3 point = origin + dir * distance;
            normal = (point - OnSegment(pa, pb, point)).normalized;
            return true;
        }
    }
}
