/*
 * Moves the object to the world point under each new touch while keeping its current depth from
 * the main camera; it subscribes in OnEnable and unsubscribes in OnDisable, so disabled objects
 * stay put.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour
{
    private void OnEnable()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
    }

    private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        transform.position = GetWorldPos(fingerPos);
    }

    private Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera c = Camera.main;
        return c.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - c.transform.position.z)));
    }
}
