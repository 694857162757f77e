// Unity engine stand-in: first declarations of the physics, camera, rendering, animation and audio components.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static void Step(float dt) { }
    }
    public class Rigidbody : Component { }
    public class Collider : Component { }
    public class Renderer : Component { }
    public class Animation : Behaviour { }
    public class Camera : Behaviour { }
    public class AudioSource : Behaviour { }
    public class ParticleEmitter : Component { }
    public class ParticleSystem : Component { }
    public class Light : Behaviour { }
}
