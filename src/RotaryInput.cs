using UnityEngine;

public class RotaryInput : MonoBehaviour {
	public delegate void InputChangeHandler(float value);
	public event InputChangeHandler OnInputChange;
}
