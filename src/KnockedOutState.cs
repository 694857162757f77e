/*
 * A player state whose entry, exit and update do nothing.
 */
using UnityEngine;

public class KnockedOutState : BasePlayerState {

	protected override void OnEnter() {

	}
	
	protected override void OnExit() {

	}

	public override void Update () {

	}
}
