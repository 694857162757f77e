using UnityEngine;

/// <summary>
/// The player stands still as a statue in the camouflage material; the animation controller picks
/// the statue pose, and PlayerBlinkController leaves the material alone meanwhile. A tap walks him
/// out of it as from idle, in his own material again.
/// </summary>
public class CamouflageState : BasePlayerState {

	protected override void OnEnter() {
		isStateControllable = true;
		base.OnEnter();
		autoRotate = false;

		path.RemoveAllNodes();
		rigidbody.velocity *= 0f;
		data.root.renderer.material = data.camoMaterial;
	}

	protected override void OnExit() {
		data.root.renderer.material = data.rimMaterial;
		base.OnExit();
	}
}
