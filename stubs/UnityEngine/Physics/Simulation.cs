// Unity engine stand-in: the fixed physics step. It integrates rigidbodies, holds joints' locked axes, pushes
// bodies out of the colliders they overlap (friction slows their sliding), and sends OnCollision*/OnTrigger* for the pairs that touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        const float Skin = 0.01f;   // boxes this close count as touching
        const float Slop = 1e-5f;   // overlaps below this are rounding, not penetration
        const int Passes = 8;

        // A live collider, its body (null when static), its world box now (lo..hi) and before this step's motion.
        class Shape
        {
            public Collider collider;
            public GameObject go;
            public Rigidbody body;
            public Bounds box;
            public readonly float[] lo = new float[3], hi = new float[3], prevLo = new float[3], prevHi = new float[3];
            public int id, layer;
            public bool solid, dynamic;

            public Shape(Collider c)
            {
                collider = c; go = c.gameObject; layer = go.layer; id = c.GetInstanceID();
                body = c.attachedRigidbody;
                solid = !c.isTrigger;
                dynamic = !ReferenceEquals(body, null) && body.IsDynamic;
                box = c.bounds;
                Vector3 back = ReferenceEquals(body, null) ? Vector3.zero : body.transform.position - body.stepStart;
                Vector3 min = box.min, max = box.max;
                for (int i = 0; i < 3; i++) { lo[i] = min[i]; hi[i] = max[i]; prevLo[i] = lo[i] - back[i]; prevHi[i] = hi[i] - back[i]; }
            }
            public void Move(Vector3 d)
            {
                box.center += d;
                for (int i = 0; i < 3; i++) { lo[i] += d[i]; hi[i] += d[i]; }
            }
            public float Center(int i) { return (lo[i] + hi[i]) * 0.5f; }
        }

        class Pair
        {
            public Shape a, b;   // a was created first
            public bool trigger;
            public Vector3 normal, point;   // normal points from b towards a
        }

        static readonly SortedDictionary<long, Pair> pairs = new SortedDictionary<long, Pair>();

        static List<Shape> Shapes()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (!ReferenceEquals(col, null) && col.IsLive) shapes.Add(new Shape(col));
                }
            }
            shapes.Sort((x, y) => x.id.CompareTo(y.id));
            return shapes;
        }

        static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T && !c.isDestroyed) list.Add((T)c);
            list.Sort((x, y) => x.GetInstanceID().CompareTo(y.GetInstanceID()));
            return list;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = Live<Rigidbody>();
            foreach (Rigidbody body in bodies) body.Integrate(dt);
            foreach (ConfigurableJoint joint in Live<ConfigurableJoint>()) HoldJoint(joint);
            List<Shape> shapes = Shapes();
            Separate(shapes);
            SendMessages(FindPairs(shapes));
        }

        static bool SameBody(Shape a, Shape b) { return !ReferenceEquals(a.body, null) && ReferenceEquals(a.body, b.body); }

        static bool Interacts(Shape a, Shape b)
        {
            if (ReferenceEquals(a.go, b.go) || SameBody(a, b)) return false;
            return (ignoredLayers[a.layer] & (1 << b.layer)) == 0;
        }

        static float Overlap(Shape a, Shape b, int i) { return Math.Min(a.hi[i], b.hi[i]) - Math.Max(a.lo[i], b.lo[i]); }
        static float PreviousOverlap(Shape a, Shape b, int i) { return Math.Min(a.prevHi[i], b.prevHi[i]) - Math.Max(a.prevLo[i], b.prevLo[i]); }

        static bool Overlaps(Shape a, Shape b, float margin)
        {
            return Overlap(a, b, 0) > margin && Overlap(a, b, 1) > margin && Overlap(a, b, 2) > margin;
        }

        // ---- joints: a ConfigurableJoint keeps the connected body's offset along its locked axes ----
        static void HoldJoint(ConfigurableJoint joint)
        {
            Rigidbody own = joint.GetComponent<Rigidbody>();
            if (own == null) return;
            if (!joint.bound) { joint.Bind(); return; }
            Rigidbody other = joint.connectedBody;
            if (other != null && !other.gameObject.activeInHierarchy) return;
            // The secondary axis is always up in the body's rotated frame, while Unity's
            // ConfigurableJoint lets secondaryAxis be set and only defaults it to up.
            Vector3 x = joint.axis.normalized, y = Vector3.up;
            Vector3 z = Vector3.Cross(x, y).normalized;
            y = Vector3.Cross(z, x);
            Quaternion frame = own.transform.rotation;
            ConfigurableJointMotion[] motions = { joint.xMotion, joint.yMotion, joint.zMotion };
            Vector3[] axes = { frame * x, frame * y, frame * z };
            bool ownMoves = own.IsDynamic, otherMoves = other != null && other.IsDynamic;
            if (!ownMoves && !otherMoves) return;
            for (int i = 0; i < 3; i++)
            {
                if (motions[i] != ConfigurableJointMotion.Locked) continue;
                Vector3 u = axes[i];
                float error = Vector3.Dot(joint.ConnectedPosition() - joint.OwnPosition() - joint.restOffset, u);
                Vector3 vOwn = own.velocity, vOther = other != null ? other.velocity : Vector3.zero;
                float share = !otherMoves ? 1f : !ownMoves ? 0f : other.Mass / (own.Mass + other.Mass);
                float common = !otherMoves ? Vector3.Dot(vOther, u) : !ownMoves ? Vector3.Dot(vOwn, u)
                    : (own.Mass * Vector3.Dot(vOwn, u) + other.Mass * Vector3.Dot(vOther, u)) / (own.Mass + other.Mass);
                if (ownMoves)
                {
                    own.transform.position += u * (error * share);
                    own.velocity = vOwn + u * (common - Vector3.Dot(vOwn, u));
                }
                if (otherMoves)
                {
                    other.transform.position -= u * (error * (1f - share));
                    other.velocity = vOther + u * (common - Vector3.Dot(vOther, u));
                }
            }
        }

        // ---- separation: each moving body leaves the solid colliders it overlaps and loses the velocity into them ----
        static void Separate(List<Shape> shapes)
        {
            List<Shape> solid = shapes.FindAll(s => s.solid);
            List<Shape> moving = solid.FindAll(s => s.dynamic);
            moving.Sort((p, q) => p.body.GetInstanceID() != q.body.GetInstanceID() ? p.body.GetInstanceID().CompareTo(q.body.GetInstanceID()) : p.id.CompareTo(q.id));
            for (int pass = 0; pass < Passes; pass++)
            {
                bool pushed = false;
                foreach (Shape s in moving)
                    foreach (Shape o in solid)
                    {
                        if (SameBody(s, o) || !Overlaps(s, o, Slop) || !Interacts(s, o)) continue;
                        Resolve(s, o, solid);
                        pushed = true;
                    }
                if (!pushed) break;
            }
        }

        /// <summary>
        /// Contacts change only positions and linear velocities and never rotation, unlike Unity,
        /// where an off-centre contact also turns a body.
        /// </summary>
        static void Resolve(Shape s, Shape o, List<Shape> solid)
        {
            int axis;
            float sign;
            float depth = Penetration(s, o, out axis, out sign);
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            Rigidbody a = s.body, b = o.body;
            if (o.dynamic)
            {
                float share = b.Mass / (a.Mass + b.Mass);
                Shift(a, n * (depth * share), solid);
                Shift(b, -n * (depth * (1f - share)), solid);
                Vector3 va = a.velocity, vb = b.velocity;
                float closing = Vector3.Dot(va - vb, n);
                if (closing < 0f)
                {
                    float common = (a.Mass * Vector3.Dot(va, n) + b.Mass * Vector3.Dot(vb, n)) / (a.Mass + b.Mass);
                    a.velocity = va + n * (common - Vector3.Dot(va, n));
                    b.velocity = vb + n * (common - Vector3.Dot(vb, n));
                    Vector3 slip = Friction(a.velocity - b.velocity, n, -closing, s.collider, o.collider);
                    a.velocity -= slip * share;
                    b.velocity += slip * (1f - share);
                }
            }
            else
            {
                Shift(a, n * depth, solid);
                float into = Vector3.Dot(a.velocity, n);
                if (into < 0f)
                {
                    a.velocity -= n * into;
                    a.velocity -= Friction(a.velocity, n, -into, s.collider, o.collider);
                }
            }
        }

        // Dynamic friction: the sliding velocity along the surface loses up to the combined friction
        // times the velocity stopped along the normal (a body resting under gravity slows by
        // friction * g). A collider without a material has Unity's default (0.6, Average).
        static Vector3 Friction(Vector3 relative, Vector3 n, float stopped, Collider a, Collider b)
        {
            Vector3 slide = relative - n * Vector3.Dot(relative, n);
            float speed = slide.magnitude;
            if (speed < 1e-6f) return Vector3.zero;
            float loss = Mathf.Min(speed, stopped * CombinedFriction(a.sharedMaterial, b.sharedMaterial));
            return slide * (loss / speed);
        }

        // Unity's rule: of the two combine modes the later in Average, Minimum, Multiply, Maximum wins.
        static readonly PhysicMaterialCombine[] CombinePriority = { PhysicMaterialCombine.Average, PhysicMaterialCombine.Minimum, PhysicMaterialCombine.Multiply, PhysicMaterialCombine.Maximum };

        static float CombinedFriction(PhysicMaterial a, PhysicMaterial b)
        {
            // Only dynamicFriction is read; Unity uses a material's staticFriction while the
            // surfaces are not sliding, so here a body at rest gives way to sideways pushes that
            // static friction would hold in Unity.
            float fa = a != null ? a.dynamicFriction : 0.6f, fb = b != null ? b.dynamicFriction : 0.6f;
            int ca = Array.IndexOf(CombinePriority, a != null ? a.frictionCombine : PhysicMaterialCombine.Average);
            int cb = Array.IndexOf(CombinePriority, b != null ? b.frictionCombine : PhysicMaterialCombine.Average);
            switch (CombinePriority[Math.Max(ca, cb)])
            {
                case PhysicMaterialCombine.Minimum: return Math.Min(fa, fb);
                case PhysicMaterialCombine.Multiply: return fa * fb;
                case PhysicMaterialCombine.Maximum: return Math.Max(fa, fb);
                default: return (fa + fb) * 0.5f;
            }
        }

        // The push that ends an overlap: along an axis on which the two were apart before this step's motion
        // (the least deep of those), else along the axis of least penetration; away from the other's centre.
        static float Penetration(Shape s, Shape o, out int axis, out float sign)
        {
            axis = -1;
            for (int i = 0; i < 3; i++)
                if (PreviousOverlap(s, o, i) <= Slop && (axis < 0 || Overlap(s, o, i) < Overlap(s, o, axis))) axis = i;
            if (axis >= 0) sign = s.prevLo[axis] + s.prevHi[axis] >= o.prevLo[axis] + o.prevHi[axis] ? 1f : -1f;
            else
            {
                for (int i = 0; i < 3; i++) if (axis < 0 || Overlap(s, o, i) < Overlap(s, o, axis)) axis = i;
                sign = s.Center(axis) >= o.Center(axis) ? 1f : -1f;
            }
            return sign > 0f ? o.hi[axis] - s.lo[axis] : s.hi[axis] - o.lo[axis];
        }

        static void Shift(Rigidbody body, Vector3 delta, List<Shape> solid)
        {
            body.transform.position += delta;
            foreach (Shape s in solid) if (ReferenceEquals(s.body, body)) s.Move(delta);
        }

        // ---- pairs: touching solid pairs with a moving body, overlapping pairs with a trigger and a body ----
        static SortedDictionary<long, Pair> FindPairs(List<Shape> shapes)
        {
            SortedDictionary<long, Pair> found = new SortedDictionary<long, Pair>();
            foreach (Shape a in shapes)
            {
                if (ReferenceEquals(a.body, null)) continue;
                foreach (Shape b in shapes)
                {
                    if (!ReferenceEquals(b.body, null) && b.id <= a.id) continue;   // pairs of two bodies are met once
                    if (!Overlaps(a, b, -Skin) || !Interacts(a, b)) continue;
                    Pair pair = null;
                    if (a.solid && b.solid)
                    {
                        if (a.dynamic || b.dynamic) pair = Contact(a, b);
                    }
                    else if (Overlaps(a, b, 0f)) pair = new Pair { trigger = true };
                    if (pair == null) continue;
                    bool aFirst = a.id < b.id;
                    pair.a = aFirst ? a : b;
                    pair.b = aFirst ? b : a;
                    if (!aFirst) pair.normal = -pair.normal;
                    found[PairKey(a.collider, b.collider)] = pair;
                }
            }
            return found;
        }

        // The contact of two touching boxes: across the axis of least overlap, in the middle of the shared face.
        static Pair Contact(Shape a, Shape b)
        {
            int axis = 0;
            for (int i = 1; i < 3; i++) if (Overlap(a, b, i) < Overlap(a, b, axis)) axis = i;
            Vector3 normal = Vector3.zero;
            normal[axis] = a.Center(axis) >= b.Center(axis) ? 1f : -1f;
            Vector3 point = OverlapCenter(a.box, b.box);
            return new Pair { normal = normal, point = point };
        }

        // Enter or Stay for each pair found now, Exit for each pair gone (or changed between trigger and solid).
        static void SendMessages(SortedDictionary<long, Pair> found)
        {
            List<KeyValuePair<Pair, string>> calls = new List<KeyValuePair<Pair, string>>();
            Pair other;
            foreach (KeyValuePair<long, Pair> kv in found)
            {
                bool stays = pairs.TryGetValue(kv.Key, out other) && other.trigger == kv.Value.trigger;
                calls.Add(new KeyValuePair<Pair, string>(kv.Value, stays ? "Stay" : "Enter"));
            }
            foreach (KeyValuePair<long, Pair> kv in pairs)
                if (!found.TryGetValue(kv.Key, out other) || other.trigger != kv.Value.trigger) calls.Add(new KeyValuePair<Pair, string>(kv.Value, "Exit"));
            pairs.Clear();
            foreach (KeyValuePair<long, Pair> kv in found) pairs[kv.Key] = kv.Value;
            foreach (KeyValuePair<Pair, string> call in calls) Notify(call.Key, call.Value);
        }

        static void Notify(Pair pair, string phase)
        {
            if (pair.trigger)
            {
                Deliver(pair.a, "OnTrigger" + phase, pair.b.collider);
                Deliver(pair.b, "OnTrigger" + phase, pair.a.collider);
                return;
            }
            bool exit = phase == "Exit";
            Deliver(pair.a, "OnCollision" + phase, MakeCollision(pair.a, pair.b, pair.normal, pair.point, exit));
            Deliver(pair.b, "OnCollision" + phase, MakeCollision(pair.b, pair.a, -pair.normal, pair.point, exit));
        }

        static Collision MakeCollision(Shape self, Shape other, Vector3 normal, Vector3 point, bool exit)
        {
            Collision c = new Collision { m_Collider = other.collider, m_Rigidbody = other.body };
            if (!exit)
                c.m_Contacts = new[] { new ContactPoint { m_Point = point, m_Normal = normal } };
            return c;
        }

        // To the collider's object, and to its body's object when the body sits on a parent.
        static void Deliver(Shape receiver, string message, object value)
        {
            GameObject go = receiver.collider.gameObject;
            Engine.Send(go, message, value);
            Rigidbody body = receiver.body;
            if (body != null && !body.isDestroyed && body.gameObject != go) Engine.Send(body.gameObject, message, value);
        }
    }
}
