/*
 * Plays the Up and Down clips of the 2D Toolkit sprite on the same object; Start must run before
 * either is called.
 */
using UnityEngine;

public class ElevatorView : MonoBehaviour {

	private tk2dAnimatedSprite elevatorView;

	// Use this for initialization
	void Start () {
		elevatorView = GetComponent<tk2dAnimatedSprite>();
	}
	
	public void Up() {
		elevatorView.Play("Up");
	}

	public void Down() {
		elevatorView.Play("Down");
	}
}
