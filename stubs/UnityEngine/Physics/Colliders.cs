// Unity engine stand-in: colliders (box, sphere, capsule, mesh), each seen by the physics as its world axis-aligned box.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

        // The shape as a box in local space; the world box holds that box's 8 corners.
        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }
        internal virtual Bounds WorldBox() { return Physics.CornersBox(transform.localToWorldMatrix, LocalBox()); }

        public Bounds bounds { get { return WorldBox(); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual bool HasShape { get { return true; } }
        internal bool IsLive { get { return enabled && HasShape && !isDestroyed && owner != null && owner.activeInHierarchy; } }

        /// <summary>
        /// Tests the collider's world axis-aligned box rather than its true shape, as Unity's
        /// Collider.Raycast does, so a ray through the empty corner of a sphere's or capsule's box
        /// still hits here.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return IsLive && Physics.RaycastBox(this, bounds, ray, distance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * (2f * radius)); }
        // A sphere stays round: its radius grows with the largest scale axis, whatever the rotation.
        internal override Bounds WorldBox()
        {
            Vector3 s = transform.lossyScale;
            float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Bounds LocalBox()
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, 2f * radius);
            return new Bounds(center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override bool HasShape { get { return sharedMesh != null; } }
        internal override Bounds LocalBox() { return sharedMesh == null ? new Bounds(Vector3.zero, Vector3.zero) : sharedMesh.bounds; }
    }
}
