/*
 * Spins the object about its local axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public Vector3 axis = Vector3.up;
    public float speed = 20f;

    void Update ()
    {
        Quaternion rot = Quaternion.AngleAxis(speed * Time.deltaTime, axis);
		transform.localRotation = transform.localRotation * rot;
    }
}
