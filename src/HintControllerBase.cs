/*
 * Holds the hint text, its display time and the shared label that the hint controllers fill.
 * StateChange is raised when a hint turns on or off.
 */
using UnityEngine;

public class HintControllerBase : MonoBehaviour {
	
	public string hint;
	public float hintDuration = 5.0f;
	
	protected UILabel hintLabel;

	public enum State {
		Enabled,
		Disabled
	}
	
	public delegate void StateChangeHandler(State state);
	public event StateChangeHandler StateChange;
	
	protected void OnStateChange(State state) {
		if (StateChange != null) {
			StateChange(state);
		}
	}
}
