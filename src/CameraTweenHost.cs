using UnityEngine;

/// <summary>
/// An empty component that CannonState adds to host its camera zoom coroutine, so the zoom can be
/// stopped and destroyed on its own; a bare MonoBehaviour cannot be added.
/// </summary>
public class CameraTweenHost : MonoBehaviour
{
}
