// Unity engine stand-in: first declarations of physics (to be completed).
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static void Step(float dt) { }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { throw new NotImplementedException(); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { throw new NotImplementedException(); }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { throw new NotImplementedException(); }
    }
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }
    public class Rigidbody : Component { }
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Bounds bounds { get { throw new NotImplementedException(); } }
        public Rigidbody attachedRigidbody { get { throw new NotImplementedException(); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { throw new NotImplementedException(); }
    }
    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { throw new NotImplementedException(); }
    }
}
