// Unity engine stand-in: first declarations of camera, rendering, animation and audio (to be completed).
using System;

namespace UnityEngine
{
    public class Renderer : Component { public bool enabled = true; }
    public class Animation : Behaviour { }
    public class Camera : Behaviour
    {
        public static Camera main { get { throw new NotImplementedException(); } }
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public Ray ScreenPointToRay(Vector3 position) { throw new NotImplementedException(); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { throw new NotImplementedException(); }
        public Vector3 WorldToScreenPoint(Vector3 position) { throw new NotImplementedException(); }
    }
    public class AudioSource : Behaviour { }
    public class ParticleEmitter : Component { }
    public class ParticleSystem : Component { }
    public class Light : Behaviour { }
}
