/*
 * A dial turned by a finger: a touch that begins on its collider grabs it, and as the finger moves
 * around the dial's centre the dial turns with it. The value is the angle turned so far in degrees,
 * clockwise positive, measured from the vertical as GetPointAngle does; each change raises
 * OnInputChange with the new value.
 */
using UnityEngine;

public class RotaryInput : MonoBehaviour {
	public delegate void InputChangeHandler(float value);
	public event InputChangeHandler OnInputChange;

	private float value = 0f;
	private float fingerAngle;
	private int grabbedFinger = -1;

	private void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerMove += OnFingerMove;
		FingerGestures.OnFingerUp += OnFingerUp;
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerMove -= OnFingerMove;
		FingerGestures.OnFingerUp -= OnFingerUp;
		grabbedFinger = -1;
	}

	private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (grabbedFinger == -1 && gameObject.IsTouchTarget(fingerPos, Camera.main)) {
			grabbedFinger = fingerIndex;
			fingerAngle = GetFingerAngle(fingerPos);
		}
	}

	private void OnFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		if (fingerIndex != grabbedFinger) {
			return;
		}

		float newAngle = GetFingerAngle(fingerPos);
		float change = Mathf.DeltaAngle(fingerAngle, newAngle);
		fingerAngle = newAngle;

		value += change;
		transform.Rotate(0f, 0f, -change);

		if (OnInputChange != null) {
			OnInputChange(value);
		}
	}

	private void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (fingerIndex == grabbedFinger) {
			grabbedFinger = -1;
		}
	}

	private float GetFingerAngle(Vector2 fingerPos)
	{
		Vector3 centre = Camera.main.WorldToScreenPoint(transform.position);
		return Mathf.Atan2(fingerPos.x - centre.x, fingerPos.y - centre.y) * Mathf.Rad2Deg;
	}
}
