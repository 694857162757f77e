/*
 * Forces world rotation to fixed Euler angles every frame, after Update.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
    public Vector3 rotation;

    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(rotation);
    }
}
