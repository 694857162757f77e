// Unity engine stand-in: Physics queries (Raycast, RaycastAll, Linecast), RaycastHit and LayerMask.
// Every collider is its world axis-aligned box; rays hit triggers too and skip colliders they start inside.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Carries only point, distance and collider; Unity's RaycastHit also gives normal, rigidbody,
    /// transform and more, so code that reads those will not compile against this stub.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity also names layer 5 UI; here NameToLayer gives -1 for that name unless the layers
        /// settings file registers it.
        /// </summary>
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water" };
        static readonly string[] names = new string[32];
        static LayerMask() { ResetNames(); }

        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.m_Mask = mask; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++) if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }

        internal static void Register(int index, string name) { names[index] = name; }
        internal static void ResetNames()
        {
            Array.Clear(names, 0, names.Length);
            Array.Copy(builtIn, names, builtIn.Length);
        }
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity = defaultGravity;

        static readonly int[] ignoredLayers = new int[32];

        // Back to a new scene's settings (called by the host's Reset).
        internal static void Reset()
        {
            gravity = defaultGravity;
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            pairs.Clear();
            LayerMask.ResetNames();
            // The project's layer names and the layer pairs that don't collide, as its settings give them.
            string settings = System.IO.Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (!System.IO.File.Exists(settings)) return;
            foreach (string line in System.IO.File.ReadAllLines(settings))
            {
                string[] words = line.Split(new[] { ' ' }, 3);
                if (words[0] == "layer") LayerMask.Register(int.Parse(words[1]), words[2]);
                else if (words[0] == "ignore") IgnoreLayerCollision(int.Parse(words[1]), int.Parse(words[2]));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(ray, distance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }
        /// <summary>
        /// Hits come sorted nearest first here, while Unity returns RaycastAll hits in no
        /// guaranteed order, so code that relies on the order can pass here and fail in Unity.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, distance, layerMask).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
        }

        /// <summary>
        /// Internal here, so scripts cannot call it, while Unity's Physics.IgnoreLayerCollision is
        /// public.
        /// </summary>
        internal static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
            else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
        }

        static long PairKey(Collider a, Collider b)
        {
            int i = a.GetInstanceID(), j = b.GetInstanceID();
            return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
        }

        // Every hit along the ray, nearest first (ties in creation order).
        static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    RaycastHit hit;
                    if (!ReferenceEquals(col, null) && col.IsLive && RaycastBox(col, col.bounds, ray, distance, out hit)) hits.Add(hit);
                }
            }
            SortHits(hits);
            return hits;
        }

        static void SortHits(List<RaycastHit> hits)
        {
            hits.Sort((a, b) => a.distance != b.distance ? a.distance.CompareTo(b.distance) : a.collider.GetInstanceID().CompareTo(b.collider.GetInstanceID()));
        }

        // Slab test of a ray against a box: the hit point lies on the entry face; a ray starting inside hits nothing.
        internal static bool RaycastBox(Collider collider, Bounds box, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            int axis;
            double t = EntryDistance(box, ray.origin, ray.direction, out axis);
            if (axis < 0 || t < 0.0 || t > maxDistance) return false;
            Vector3 point = ray.GetPoint((float)t);
            bool forward = ray.direction[axis] > 0f;
            point[axis] = forward ? box.min[axis] : box.max[axis];
            hit.point = point;
            hit.distance = (float)t;
            hit.collider = collider;
            return true;
        }

        // Where a ray enters a box (negative when it starts inside); axis is -1 when it misses.
        static double EntryDistance(Bounds box, Vector3 o, Vector3 d, out int axis)
        {
            Vector3 lo = box.min, hi = box.max;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { axis = -1; return 0.0; }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / (double)d[i], t2 = (hi[i] - o[i]) / (double)d[i];
                if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmax < tmin || tmax < 0.0) { axis = -1; return 0.0; }
            return tmin;
        }

        // The world box around the 8 corners of a local box: the centre moves, each extent sums the absolute matrix terms.
        internal static Bounds CornersBox(Matrix4x4 m, Bounds local)
        {
            Vector3 e = local.extents;
            Vector3 extents = new Vector3(
                Math.Abs(m.m00) * e.x + Math.Abs(m.m01) * e.y + Math.Abs(m.m02) * e.z,
                Math.Abs(m.m10) * e.x + Math.Abs(m.m11) * e.y + Math.Abs(m.m12) * e.z,
                Math.Abs(m.m20) * e.x + Math.Abs(m.m21) * e.y + Math.Abs(m.m22) * e.z);
            return new Bounds(m.MultiplyPoint3x4(local.center), extents * 2f);
        }

        // Casts the body's solid colliders along a direction; every collider met (or already touched) once, nearest first.
        internal static RaycastHit[] SweepAll(Rigidbody body, Vector3 direction, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits.ToArray();
            List<Shape> shapes = Shapes();
            List<Shape> own = shapes.FindAll(s => s.body == body && !s.collider.isTrigger);
            foreach (Shape other in shapes)
            {
                if (other.body == body || (DefaultRaycastLayers & (1 << other.collider.gameObject.layer)) == 0) continue;
                bool found = false;
                RaycastHit best = new RaycastHit();
                foreach (Shape s in own)
                {
                    // The moving box meets the other where its centre's ray enters the other box grown by its size.
                    Bounds grown = new Bounds(other.box.center, other.box.size + s.box.size);
                    int axis;
                    double t = EntryDistance(grown, s.box.center, dir, out axis);
                    if (grown.Contains(s.box.center)) t = 0.0;
                    else if (axis < 0 || t < 0.0 || t > distance) continue;
                    if (found && t >= best.distance) continue;
                    Bounds moved = s.box;
                    moved.center += dir * (float)t;
                    found = true;
                    best = new RaycastHit { point = OverlapCenter(moved, other.box), distance = (float)t, collider = other.collider };
                }
                if (found) hits.Add(best);
            }
            SortHits(hits);
            return hits.ToArray();
        }

        // The middle of the region two touching or overlapping boxes share.
        static Vector3 OverlapCenter(Bounds a, Bounds b)
        {
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            return (lo + hi) * 0.5f;
        }
    }
}
