// Stand-in for Unity's physics (Unity engine, not rebuilt): Rigidbody, Collider, BoxCollider, SphereCollider,
// CapsuleCollider, PhysicMaterial, Collision, ContactPoint and Physics. A plain simulation on world
// axis-aligned bounds: bodies fall under gravity with drag and spin from torque; a body moving into a solid
// collider stops (or bounces with the materials' bounciness) and both sides get OnCollisionEnter on the first
// frame of contact; a collider starting to overlap a trigger sends OnTriggerEnter to both sides.
// No rotation response to hits, no friction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        /// <summary>
        /// Only bounciness is modelled and there is no friction. Two materials' bounciness is
        /// always averaged, which matches Unity's default Average combine but none of its other
        /// combine modes.
        /// </summary>
        public float bounciness { get; set; }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    /// <summary>
    /// Carries only the other object, the relative velocity and the contacts; Unity's Collision
    /// also gives the collider, rigidbody, transform and impulse.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Rigidbody : Component
    {
        Vector3 _velocity;
        bool _kinematic;
        [NonSerialized] internal bool sleeping;
        [NonSerialized] internal Vector3 torque;

        /// <summary>
        /// These are internal fields here, while in Unity mass, angularDrag, useGravity and
        /// angularVelocity are public properties that scripts can set. Here mass only scales
        /// torque; it has no part in collisions between bodies.
        /// </summary>
        internal float mass = 1f, angularDrag = 0.05f;
        internal bool useGravity = true;
        internal Vector3 angularVelocity;
        public float drag { get; set; }
        public Vector3 velocity
        {
            get => _velocity;
            set { _velocity = value; if (value != Vector3.zero) sleeping = false; }
        }
        public bool isKinematic
        {
            get => _kinematic;
            set { if (_kinematic && !value) sleeping = false; _kinematic = value; }
        }

        /// <summary>
        /// Only this overload exists, and it applies the torque as a force for one step; Unity also
        /// takes a Vector3 and a ForceMode.
        /// </summary>
        public void AddTorque(float x, float y, float z)
        {
            torque += new Vector3(x, y, z);
            sleeping = false;
        }
        /// <summary>Stops the body (its velocities are zeroed) until WakeUp, as PhysX does.</summary>
        public void Sleep()
        {
            sleeping = true;
            _velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
            torque = Vector3.zero;
        }
        public void WakeUp() { sleeping = false; }
    }

    public class Collider : Component
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody r = t.go.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }

        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));
        internal static void Grow(ref Vector3 min, ref Vector3 max, Vector3 p)
        {
            min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
            max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            transform.World(out Vector3 pos, out Quaternion rot, out Vector3 scale);
            // The box is centred on the transform, with no center offset such as Unity's
            // BoxCollider has. It collides as this world axis-aligned box around the rotated box,
            // not as the rotated box itself.
            Vector3 c = pos, e = Vector3.Scale(scale, size) * 0.5f;
            Vector3 ax = rot * new Vector3(e.x, 0, 0), ay = rot * new Vector3(0, e.y, 0), az = rot * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - ext;
            max = c + ext;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            transform.World(out Vector3 c, out Quaternion rot, out Vector3 s);
            float r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>Axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            transform.World(out Vector3 pos, out Quaternion rot, out Vector3 s);
            float half = Math.Max(0f, height * 0.5f - radius);
            Vector3 axis = direction == 0 ? new Vector3(half, 0, 0) : direction == 2 ? new Vector3(0, 0, half) : new Vector3(0, half, 0);
            float r = radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z));
            Vector3 a = pos + rot * Vector3.Scale(s, axis), b = pos - rot * Vector3.Scale(s, axis);
            min = max = a;
            Grow(ref min, ref max, b);
            min -= new Vector3(r, r, r);
            max += new Vector3(r, r, r);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// This is an internal field here, where Unity exposes Physics.gravity as a public property
        /// that scripts can read and set.
        /// </summary>
        internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float BounceThreshold = 2f, Skin = 1e-4f, MaxSpin = 7f, ContactOffset = 0.05f;
        static readonly bool[,] ignored = new bool[32, 32];
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>(), overlapping = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            colliders.Clear();
            rigidbodies.Clear();
            touching.Clear();
            overlapping.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        class Shape
        {
            public Collider col;
            public Rigidbody body;
            public Vector3 min, max;
            public void Refresh() => col.Bounds(out min, out max);
            public GameObject Owner => body != null ? body.gameObject : col.gameObject;
        }

        static bool IgnoresAll(int layer)
        {
            for (int i = 0; i < 32; i++) if (!ignored[layer & 31, i]) return false;
            return true;
        }

        static bool Ignored(Shape a, Shape b) =>
            ignored[a.col.gameObject.layer & 31, b.col.gameObject.layer & 31] || (a.body != null && a.body == b.body);

        static bool Overlap(Shape a, Shape b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        static (int, int) Key(Shape a, Shape b) => a.col.id < b.col.id ? (a.col.id, b.col.id) : (b.col.id, a.col.id);

        static float Get(Vector3 v, int k) => k == 0 ? v.x : k == 1 ? v.y : v.z;
        static Vector3 Set(Vector3 v, int k, float f) { if (k == 0) v.x = f; else if (k == 1) v.y = f; else v.z = f; return v; }

        internal static void Track(Component c, bool add)
        {
            if (c is Collider col) { if (add) colliders.Add(col); else colliders.Remove(col); }
            else if (c is Rigidbody rb) { if (add) rigidbodies.Add(rb); else rigidbodies.Remove(rb); }
        }

        internal static void Simulate(float dt)
        {
            var shapes = new List<Shape>();
            foreach (Collider col in colliders)
            {
                GameObject g = col.gameObject;
                if (!col.enabled || !g.inScene || IgnoresAll(g.layer) || !g.activeInHierarchy) continue;
                var s = new Shape { col = col, body = col.attachedRigidbody };
                s.Refresh();
                shapes.Add(s);
            }
            var events = new List<(GameObject, string, object)>();
            var touchingNow = new HashSet<(int, int)>();

            foreach (Rigidbody rb in rigidbodies.ToArray())
            {
                if (rb.isKinematic || rb.sleeping || !rb.gameObject.inScene || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity *= 1f / (1f + rb.drag * dt);
                // inertia of a unit cube (mass / 6); spin capped at Unity's default 7 rad/s
                Vector3 w = (rb.angularVelocity + rb.torque * (dt * 6f / Math.Max(rb.mass, 1e-4f))) * (1f / (1f + rb.angularDrag * dt));
                rb.angularVelocity = w.magnitude > MaxSpin ? w.normalized * MaxSpin : w;
                rb.torque = Vector3.zero;
                w = rb.angularVelocity;
                if (w != Vector3.zero)
                    rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;

                var mine = shapes.FindAll(s => s.body == rb && !s.col.isTrigger);
                foreach (Shape s in mine) s.Refresh();
                Vector3 step = rb.velocity * dt;
                for (int pass = 0; pass < 3 && mine.Count > 0; pass++)
                {
                    float tHit = float.MaxValue;
                    int axis = -1;
                    Shape hitMine = null, hitOther = null;
                    foreach (Shape a in mine)
                        foreach (Shape b in shapes)
                        {
                            if (b.col.isTrigger || b.body == rb || Ignored(a, b)) continue;
                            if (pass == 0 && Overlap(a, b)) { Depenetrate(rb, a, b, mine, step); touchingNow.Add(Key(a, b)); AddCollision(a, b, rb); continue; }
                            if (Sweep(a, b, step, out float t, out int k) && t < tHit) { tHit = t; axis = k; hitMine = a; hitOther = b; }
                        }
                    if (hitMine == null) { Move(rb, mine, step); break; }
                    float len = step.magnitude;
                    Move(rb, mine, step * Math.Max(0f, tHit - Skin / Math.Max(len, 1e-6f)));
                    touchingNow.Add(Key(hitMine, hitOther));
                    AddCollision(hitMine, hitOther, rb);
                    rb.angularVelocity = Vector3.zero;  // stands in for friction: a body stops spinning when it hits
                    float bounce = ((hitMine.col.material?.bounciness ?? 0f) + (hitOther.col.material?.bounciness ?? 0f)) * 0.5f;
                    float vk = Get(rb.velocity, axis);
                    rb.velocity = Set(rb.velocity, axis, Math.Abs(vk) >= BounceThreshold ? -vk * bounce : 0f);
                    step = Set(step * (1f - tHit), axis, 0f);
                    if (step == Vector3.zero) break;
                }
            }

            // a contact lasts while the two stay within ContactOffset of each other
            foreach (Shape s in shapes) s.Refresh();
            var byId = new Dictionary<int, Shape>();
            foreach (Shape s in shapes) byId[s.col.id] = s;
            foreach (var key in touching)
                if (!touchingNow.Contains(key) && byId.TryGetValue(key.Item1, out Shape a) && byId.TryGetValue(key.Item2, out Shape b) && Gap(a, b) < ContactOffset)
                    touchingNow.Add(key);

            // collision messages only on the first frame of contact
            var sent = new HashSet<(int, int)>();
            // Only OnCollisionEnter is ever queued; Unity also sends OnCollisionStay on each frame
            // of contact and OnCollisionExit when the contact ends.
            foreach (var e in pendingCollisions)
                if (!touching.Contains(e.key) && sent.Add(e.key)) events.AddRange(e.messages);
            pendingCollisions.Clear();
            touching = touchingNow;

            // triggers
            var overlappingNow = new HashSet<(int, int)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (!(a.col.isTrigger || b.col.isTrigger) || (a.body == null && b.body == null) || Ignored(a, b) || !Overlap(a, b)) continue;
                    var key = Key(a, b);
                    overlappingNow.Add(key);
                    // Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay while the
                    // overlap lasts and OnTriggerExit when it ends.
                    if (overlapping.Contains(key)) continue;
                    AddTo(events, a, "OnTriggerEnter", b.col);
                    AddTo(events, b, "OnTriggerEnter", a.col);
                }
            overlapping = overlappingNow;

            foreach (var (target, message, arg) in events)
                if (!target.destroyed) EngineHost.SendMessage(target, message, true, arg, SendMessageOptions.DontRequireReceiver);
        }

        static readonly List<((int, int) key, List<(GameObject, string, object)> messages)> pendingCollisions =
            new List<((int, int), List<(GameObject, string, object)>)>();

        // a: the moving body's collider; b: what it ran into.
        static void AddCollision(Shape a, Shape b, Rigidbody rb)
        {
            Vector3 vb = b.body != null && !b.body.isKinematic ? b.body.velocity : Vector3.zero;
            Vector3 rel = rb.velocity - vb;
            a.Refresh();
            var point = new Vector3(Mid(a.min.x, a.max.x, b.min.x, b.max.x), Mid(a.min.y, a.max.y, b.min.y, b.max.y), Mid(a.min.z, a.max.z, b.min.z, b.max.z));
            // This gives a single contact point, at the middle of the two bounding boxes' shared
            // range. Unity reports points on the real shapes and can report several.
            var contacts = new[] { new ContactPoint { point = point } };
            var list = new List<(GameObject, string, object)>();
            var toA = new Collision { gameObject = b.Owner, relativeVelocity = rel, contacts = contacts };
            var toB = new Collision { gameObject = a.Owner, relativeVelocity = rel, contacts = contacts };
            AddTo(list, a, "OnCollisionEnter", toA);
            AddTo(list, b, "OnCollisionEnter", toB);
            pendingCollisions.Add((Key(a, b), list));
        }

        // Distance between two boxes (negative when they overlap), largest over the axes.
        static float Gap(Shape a, Shape b) => Math.Max(Math.Max(Math.Max(a.min.x - b.max.x, b.min.x - a.max.x),
            Math.Max(a.min.y - b.max.y, b.min.y - a.max.y)), Math.Max(a.min.z - b.max.z, b.min.z - a.max.z));

        // Middle of the shared range of two intervals (of the nearer ends when they only touch).
        static float Mid(float amin, float amax, float bmin, float bmax)
        {
            float lo = Math.Max(amin, bmin), hi = Math.Min(amax, bmax);
            return (lo + hi) * 0.5f;
        }

        // A message goes to the collider's object and, when different, its body's object.
        static void AddTo(List<(GameObject, string, object)> events, Shape s, string message, object arg)
        {
            events.Add((s.col.gameObject, message, arg));
            if (s.body != null && s.body.gameObject != s.col.gameObject) events.Add((s.body.gameObject, message, arg));
        }

        static void Move(Rigidbody rb, List<Shape> mine, Vector3 delta)
        {
            if (delta == Vector3.zero) return;
            rb.transform.position += delta;
            foreach (Shape s in mine) { s.min += delta; s.max += delta; }
        }

        // Pushes a body out of a collider it overlaps along the axis of least penetration.
        static void Depenetrate(Rigidbody rb, Shape a, Shape b, List<Shape> mine, Vector3 step)
        {
            rb.angularVelocity = Vector3.zero;
            int axis = 0;
            float best = float.MaxValue, push = 0f;
            for (int k = 0; k < 3; k++)
            {
                float up = Get(b.max, k) - Get(a.min, k), down = Get(a.max, k) - Get(b.min, k);
                float d = up < down ? up : -down;
                if (Math.Abs(d) < best) { best = Math.Abs(d); axis = k; push = d; }
            }
            Move(rb, mine, Set(Vector3.zero, axis, push));
            float v = Get(rb.velocity, axis);
            if (v * push < 0f) rb.velocity = Set(rb.velocity, axis, 0f);
        }

        // Time (0..1 of the step) at which a, moved by step, starts to overlap b.
        static bool Sweep(Shape a, Shape b, Vector3 step, out float tEnter, out int axis)
        {
            tEnter = float.NegativeInfinity;
            axis = -1;
            float tExit = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float d = Get(step, k), amin = Get(a.min, k), amax = Get(a.max, k), bmin = Get(b.min, k), bmax = Get(b.max, k);
                float t0, t1;
                if (d > 0f) { t0 = (bmin - amax) / d; t1 = (bmax - amin) / d; }
                else if (d < 0f) { t0 = (bmax - amin) / d; t1 = (bmin - amax) / d; }
                else
                {
                    if (amax <= bmin || amin >= bmax) return false;
                    continue;
                }
                if (t0 > tEnter) { tEnter = t0; axis = k; }
                tExit = Math.Min(tExit, t1);
            }
            return axis >= 0 && tEnter >= 0f && tEnter <= 1f && tEnter < tExit;
        }
    }
}
