/*
 * Runs a belt whose scrolling texture and force volume are both driven by one signed speed. The
 * sign of the speed picks the push direction and the material. Optional power and reverse switches
 * are subscribed only while the component is enabled. Power toggles the belt relative to startOn,
 * and each reverse event negates the speed.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour {

	public Material leftMaterial;
	public Material rightMaterial;

	public TextureScroller textureScroller;
	public ConstantForceVolume forceVolume;

	public Switch powerSwitch;
	public Switch reverseSwitch;

	public bool startOn = true;
	public float speed = 1f;

	private bool isActive = true;

	// Use this for initialization
	void Start () {

		if(forceVolume != null) {
			var volume = forceVolume.collider as BoxCollider;
			// Shrinks the force box width by 0.25 world units in total; dividing by lossyScale.x
			// turns that into local size, e.g. a scale of 2 removes 0.125 local units.
			volume.size -= Vector3.right * 0.25f / volume.transform.lossyScale.x;
		}

		if(!startOn) {
			SetActive(false);
		}

		// Runs even when the belt starts off, so the scroller, volume and material already match
		// the inspector speed.
		SetSpeed(speed);
	}

	private void OnEnable() {
		if(powerSwitch != null)
			powerSwitch.StateChange += PowerSwitchStateChange;

		if(reverseSwitch != null)
			reverseSwitch.StateChange += ReverseSwitchStateChange;
	}

	private void OnDisable() {
		if(powerSwitch != null)
			powerSwitch.StateChange -= PowerSwitchStateChange;

		if(reverseSwitch != null)
			reverseSwitch.StateChange -= ReverseSwitchStateChange;
	}

	private void SetActive(bool val) {
		isActive = val;

		if(textureScroller != null)
			textureScroller.enabled = val;
		if(forceVolume != null)
			forceVolume.enabled = val;
	}

	private void SetSpeed(float speed) {
		this.speed = speed;

		if(textureScroller != null) {
			// The texture scrolls against the sign of speed at 92% of its size, e.g. speed 2 gives
			// a scroll x of -1.84.
			textureScroller.speed.x = -speed * 0.92f;
		}

		if(forceVolume != null) {
			forceVolume.speed = speed;
			// Direction stays at +1, so the push direction comes only from the sign of speed.
			forceVolume.direction.x = 1f;
		}

		// set correct materials
		if(textureScroller != null) {
			if(speed < 0)
				textureScroller.material = leftMaterial;
			else
				textureScroller.material = rightMaterial;
		}
	}

	private void PowerSwitchStateChange(Switch _switch, Switch.State state) {
		switch(state) {
			case Switch.State.One: {
				// State One moves the belt away from its starting state, and Zero restores it.
				SetActive(!startOn);
				break;
			} 

			case Switch.State.Zero: {
				SetActive(startOn);
				break;
			}
		}
	}

	private void ReverseSwitchStateChange(Switch _switch, Switch.State state) {
		// Any state change negates the speed whatever the new state is, so every toggle reverses
		// the belt.
		SetSpeed(speed * -1);
	}


}
