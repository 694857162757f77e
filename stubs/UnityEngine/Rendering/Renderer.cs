// Unity engine stand-in: Renderer, MeshRenderer, MeshFilter and LineRenderer. Nothing is drawn; they keep their
// state (materials, meshes, line points) and work out bounds and visibility from the cameras.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material shared = new Material { name = "Default-Diffuse" };
        // The copy that `material` made for this renderer alone (not carried into Instantiate copies).
        [NonSerialized] Material instance;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        public Material sharedMaterial { get { return shared; } set { shared = value; } }

        // The first read copies the shared material into an instance of this renderer's own, as Unity does.
        public Material material
        {
            get
            {
                if (shared != null && !ReferenceEquals(shared, instance))
                {
                    instance = new Material(shared);
                    instance.name = shared.name + " (Instance)";
                    shared = instance;
                }
                return shared;
            }
            set { shared = value; }
        }

        // World box of what is drawn; a renderer with nothing to measure is a point at its position.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Seen by some enabled camera whose culling mask holds this object's layer.
        public bool isVisible
        {
            get
            {
                if (!enabledFlag || gameObject == null || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                foreach (Camera c in Camera.allCameras) if (c.Sees(b, gameObject.layer)) return true;
                return false;
            }
        }

        internal static Bounds TransformBounds(Bounds local, Matrix4x4 m)
        {
            Vector3 lo = local.min, hi = local.max;
            Bounds result = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
                result.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
            return result;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;

        public Mesh sharedMesh { get { return shared; } set { shared = value; } }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null) return base.bounds;
                return TransformBounds(filter.sharedMesh.bounds, transform.localToWorldMatrix);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        internal float startWidth = 1f, endWidth = 1f;

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        // Nothing draws the line here, so its colours change nothing.
        public void SetColors(Color start, Color end) { }

        // What is drawn, in world space (the positions are world points), for the host and tests.
        internal Vector3[] WorldPositions { get { return (Vector3[])positions.Clone(); } }

        public override Bounds bounds
        {
            get
            {
                Vector3[] points = WorldPositions;
                if (points.Length == 0) return base.bounds;
                Bounds b = new Bounds(points[0], Vector3.zero);
                foreach (Vector3 p in points) b.Encapsulate(p);
                b.Expand(Mathf.Max(startWidth, endWidth));
                return b;
            }
        }
    }
}
