// Unity engine stand-in: physics (colliders, rigidbodies, raycasts, trigger and collision messages) and
// the NavMeshAgent, the plainest that lets hits happen (see DESIGN.md). A collider is a sphere or an
// axis-aligned box around the rotated collider; Physics.Simulate runs once per frame right after
// FixedUpdate: it moves rigidbodies, stops solid bodies on Ground colliders (friction slows them there),
// walks agents straight to their destinations, then sends OnTriggerEnter / OnCollisionEnter /
// OnCollisionExit for the pairs whose contact began or ended. Trigger pairs are tested along the path
// moved in the step (bullets are fast).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    // A collider's place in the world: a sphere when radius > 0, else a box with these half sizes.
    internal struct Shape
    {
        public Vector3 center, extents;
        public float radius;

        public static Shape Sphere(Vector3 center, float radius) { return new Shape { center = center, extents = new Vector3(radius, radius, radius), radius = radius }; }

        // The axis-aligned box around a box of the given local center and size under the transform.
        public static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale, half = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Shape { center = t.TransformPoint(center), extents = e };
        }
    }

    public class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;
        bool enabledFlag = true;
        public bool isTrigger;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        internal virtual Shape WorldShape() { return Shape.Sphere(transform.position, 0f); }

        internal bool Usable { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; } }

        // The rigidbody this collider moves with: on its own object or the nearest parent.
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Shape WorldShape() { return Shape.Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape.Sphere(transform.TransformPoint(center), radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    // Taken as the box around the capsule.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Shape WorldShape()
        {
            float d = 2f * radius, h = Math.Max(height, d);
            Vector3 size = direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
            return Shape.Box(transform, center, size);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        internal Vector3 pendingChange;

        // Forces wait for the next step, as velocity changes of that step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0f ? mass : 1f, dt = Engine.FrameTime;
            switch (mode)
            {
                case ForceMode.Force: pendingChange += force * (dt / m); break;
                case ForceMode.Acceleration: pendingChange += force * dt; break;
                case ForceMode.Impulse: pendingChange += force * (1f / m); break;
                default: pendingChange += force; break;
            }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        internal bool Dynamic { get { return !isKinematic && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class Collision
    {
        readonly Collider other;

        internal Collision(Collider other) { this.other = other; }

        public Collider collider { get { return other; } }
        public GameObject gameObject { get { return other.gameObject; } }
        public Transform transform { get { return other.transform; } }
        public Rigidbody rigidbody { get { return other.Body; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.Body; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.01f, MaxSweep = 50f, Friction = 0.6f;
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static Dictionary<Collider, Vector3> lastCenters = new Dictionary<Collider, Vector3>();
        // Pairs in contact, by collider ids (a destroyed Object equals null, so ids keep pairs apart).
        static Dictionary<(int, int, bool), (Collider, Collider, bool)> touching = new Dictionary<(int, int, bool), (Collider, Collider, bool)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

        // The nearest usable collider on the ray (triggers too, as Unity 4 does by default); a collider the
        // ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float length = Math.Min(distance, 100000f);
            if (dir == Vector3.zero || length <= 0f) return false;
            Vector3 path = dir * length;
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.LiveComponents().OfType<Collider>())
            {
                if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Shape s = c.WorldShape();
                if (Inside(origin, s)) continue;
                float t = s.radius > 0f ? SegmentSphere(origin, path, s.center, s.radius) : SegmentBox(origin, path, s.center, s.extents);
                if (t < 0f || t * length >= best) continue;
                best = t * length;
                hitInfo = new RaycastHit { point = origin + path * t, collider = c };
            }
            return hitInfo.collider != null;
        }

        internal static void Simulate()
        {
            float dt = Engine.FrameTime;
            Component[] all = Engine.LiveComponents().ToArray();
            int groundLayer = LayerMask.NameToLayer("Ground");
            List<Collider> colliders = all.OfType<Collider>().Where(c => c.Usable).ToList();
            List<Collider> grounds = colliders.Where(c => !c.isTrigger && c.gameObject.layer == groundLayer).ToList();

            Dictionary<Rigidbody, Vector3> moves = new Dictionary<Rigidbody, Vector3>();
            foreach (Rigidbody rb in all.OfType<Rigidbody>())
            {
                Vector3 change = rb.pendingChange;
                rb.pendingChange = Vector3.zero;
                if (!rb.Dynamic) continue;
                rb.velocity = rb.velocity + change + (rb.useGravity ? gravity * dt : Vector3.zero);
                moves[rb] = rb.velocity * dt;
                rb.transform.position = rb.transform.position + moves[rb];
                Collider solid = colliders.FirstOrDefault(c => !c.isTrigger && c.gameObject == rb.gameObject);
                if (solid != null) Land(rb, solid, grounds, moves[rb].y);
            }
            foreach (NavMeshAgent agent in all.OfType<NavMeshAgent>())
                if (agent.enabled && agent.gameObject.activeInHierarchy) agent.Step(dt);

            // Each collider's shape now and the path it moved in this step: a dynamic body's own move, else
            // the change since the last step (none after a jump too long to be a move).
            int n = colliders.Count;
            Shape[] shapes = new Shape[n];
            Vector3[] paths = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = colliders[i].WorldShape();
                bodies[i] = colliders[i].Body;
                if (bodies[i] != null && moves.TryGetValue(bodies[i], out Vector3 move)) paths[i] = move;
                else if (lastCenters.TryGetValue(colliders[i], out Vector3 last) && (shapes[i].center - last).magnitude <= MaxSweep)
                    paths[i] = shapes[i].center - last;
            }

            var now = new Dictionary<(int, int, bool), (Collider, Collider, bool)>();
            List<KeyValuePair<float, (Collider, Collider, bool)>> begun = new List<KeyValuePair<float, (Collider, Collider, bool)>>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    float t;
                    if (trigger) t = Touch(shapes[i], paths[i] - paths[j], shapes[j], 0f);
                    else if ((bodies[i] != null && bodies[i].Dynamic) || (bodies[j] != null && bodies[j].Dynamic))
                        t = Touch(shapes[i], Vector3.zero, shapes[j], Skin);
                    else continue;
                    if (t < 0f) continue;
                    var pair = a.id < b.id ? (a, b, trigger) : (b, a, trigger);
                    now[(pair.Item1.id, pair.Item2.id, trigger)] = pair;
                    if (!touching.ContainsKey((pair.Item1.id, pair.Item2.id, trigger))) begun.Add(new KeyValuePair<float, (Collider, Collider, bool)>(t, pair));
                }

            foreach (var (a, b, trigger) in touching.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList())
                if (!trigger)
                {
                    Send(a, "OnCollisionExit", new Collision(b));
                    Send(b, "OnCollisionExit", new Collision(a));
                }
            // Earliest contact first; a pair is dropped when a message before it turned one side off
            // (a bullet recycled on its first hit). On a trigger pair the side that is not the trigger hears
            // first, so it reads the projectile before the projectile resets itself.
            foreach (var (a, b, trigger) in begun.OrderBy(p => p.Key).Select(p => p.Value))
            {
                if (!a.Usable || !b.Usable) { now.Remove((a.id, b.id, trigger)); continue; }
                if (!trigger)
                {
                    Send(a, "OnCollisionEnter", new Collision(b));
                    Send(b, "OnCollisionEnter", new Collision(a));
                }
                else if (a.isTrigger && !b.isTrigger) { Send(b, "OnTriggerEnter", a); Send(a, "OnTriggerEnter", b); }
                else { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
            }
            touching = now;

            lastCenters = new Dictionary<Collider, Vector3>();
            foreach (Collider c in colliders) if (c.Usable) lastCenters[c] = c.WorldShape().center;
        }

        // A solid body that came down into a Ground collider stands on its top, and friction slows it.
        static void Land(Rigidbody rb, Collider self, List<Collider> grounds, float fall)
        {
            Shape s = self.WorldShape();
            float bottom = s.center.y - s.extents.y, top = float.NegativeInfinity;
            foreach (Collider g in grounds)
            {
                if (g.Body == rb) continue;
                Shape gs = g.WorldShape();
                if (Math.Abs(s.center.x - gs.center.x) > s.extents.x + gs.extents.x || Math.Abs(s.center.z - gs.center.z) > s.extents.z + gs.extents.z) continue;
                float gTop = gs.center.y + gs.extents.y;
                if (bottom < gTop && (bottom - fall >= gTop - Skin || s.center.y >= gTop)) top = Math.Max(top, gTop);
            }
            if (float.IsNegativeInfinity(top)) return;
            rb.transform.position = rb.transform.position + new Vector3(0f, top - bottom, 0f);
            if (rb.velocity.y < 0f) rb.velocity.y = 0f;
            // Friction: the ground slows the body's sliding by Friction * g each second, down to a stop.
            Vector3 slide = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            float speed = slide.magnitude;
            if (speed > 0f) rb.velocity = rb.velocity - slide * (Math.Min(speed, -Friction * gravity.y * Engine.FrameTime) / speed);
        }

        // To every script on the collider's object, enabled or not, while the object is live.
        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && to.gameObject.activeInHierarchy) mb.Call(message, arg);
        }

        // Where along its path d (0..1) shape a, having ended at its center, first touched b; -1 if never.
        static float Touch(Shape a, Vector3 d, Shape b, float skin)
        {
            Vector3 start = a.center - d;
            if (a.radius > 0f && b.radius > 0f) return SegmentSphere(start, d, b.center, a.radius + b.radius + skin);
            Vector3 e = a.extents + b.extents + new Vector3(skin, skin, skin);
            return SegmentBox(start, d, b.center, e);
        }

        static bool Inside(Vector3 p, Shape s)
        {
            if (s.radius > 0f) return (p - s.center).sqrMagnitude <= s.radius * s.radius;
            Vector3 q = p - s.center;
            return Math.Abs(q.x) <= s.extents.x && Math.Abs(q.y) <= s.extents.y && Math.Abs(q.z) <= s.extents.z;
        }

        // Entry of the segment p + t*d (t in 0..1) into the sphere: 0 when p is inside, -1 when it misses.
        static float SegmentSphere(Vector3 p, Vector3 d, Vector3 c, float r)
        {
            Vector3 f = p - c;
            float cc = Vector3.Dot(f, f) - r * r;
            if (cc <= 0f) return 0f;
            float a = Vector3.Dot(d, d), b = Vector3.Dot(f, d), disc = b * b - a * cc;
            if (a < 1e-12f || b >= 0f || disc < 0f) return -1f;
            float t = (-b - (float)Math.Sqrt(disc)) / a;
            return t <= 1f ? t : -1f;
        }

        // The same for a box of half sizes e (the slab test).
        static float SegmentBox(Vector3 p, Vector3 d, Vector3 c, Vector3 e)
        {
            float tMin = 0f, tMax = 1f;
            for (int axis = 0; axis < 3; axis++)
            {
                float pi = Get(p, axis) - Get(c, axis), di = Get(d, axis), ei = Get(e, axis);
                if (Math.Abs(di) < 1e-9f)
                {
                    if (Math.Abs(pi) > ei) return -1f;
                    continue;
                }
                float t1 = (-ei - pi) / di, t2 = (ei - pi) / di;
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    }

    public enum ObstacleAvoidanceType { LowQualityObstacleAvoidance = 1, HighQualityObstacleAvoidance = 4 }

    public struct OffMeshLinkData
    {
        public Vector3 startPos, endPos;
    }

    // Walks straight to its destination over the XZ plane at its speed, once per frame; no mesh, no links.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f, angularSpeed = 120f;
        public bool updateRotation = true;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        Vector3 destination;
        bool hasDestination, stopped;

        public Vector3 velocity { get; private set; }
        public bool hasPath { get { return hasDestination; } }
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }

        public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }

        // As in Unity, a stopped agent stays stopped (a new destination too) until Resume.
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Resume() { stopped = false; }
        public void CompleteOffMeshLink() { }

        internal void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasDestination || stopped) return;
            Vector3 to = destination - transform.position;
            to.y = 0f;
            float left = to.magnitude;
            if (left <= 0.01f) { hasDestination = false; return; }
            Vector3 move = to.normalized * Math.Min(speed * dt, left);
            transform.position = transform.position + move;
            velocity = move * (1f / dt);
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
