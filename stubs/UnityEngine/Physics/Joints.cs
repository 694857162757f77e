// Unity engine stand-in: Joint and ConfigurableJoint. They keep their settings; the physics step holds the
// locked linear axes of a ConfigurableJoint (limited motion is treated as free).
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked = 0, Free = 2 }

    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        Rigidbody connected;
        internal Vector3 restOffset;
        internal bool bound;
        public Vector3 axis = Vector3.right;

        // As in Unity, connecting takes the bodies' current placement as the joint's rest placement.
        public Rigidbody connectedBody
        {
            get { return connected; }
            set { connected = value; Bind(); }
        }
        internal void Bind() { bound = true; restOffset = ConnectedPosition() - OwnPosition(); }
        internal Vector3 OwnPosition() { return transform.position; }
        internal Vector3 ConnectedPosition() { return connected != null ? connected.transform.position : Vector3.zero; }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
    }
}
