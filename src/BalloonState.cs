using UnityEngine;

/// <summary>
/// The player hangs from a balloon and floats up: the balloon (Items/Balloon) is made over his head
/// and its handle is joined to him. He has no control while he floats; a tap on the balloon or a
/// hit pops it (see Balloon), which ends the state.
/// </summary>
public class BalloonState : BasePlayerState {

	private Balloon balloon;
	private ConfigurableJoint joint;

	protected override void OnEnter() {
		base.OnEnter();
		isStateControllable = false;
		path.RemoveAllNodes();

		GameObject balloonObject = Object.Instantiate(Resources.Load("Items/Balloon"), transform.position + Vector3.up * 2f, Quaternion.identity) as GameObject;
		balloon = balloonObject.GetComponent<Balloon>();
		balloon.playerData = data;

		joint = gameObject.AddComponent<ConfigurableJoint>();
		joint.xMotion = ConfigurableJointMotion.Locked;
		joint.yMotion = ConfigurableJointMotion.Locked;
		joint.zMotion = ConfigurableJointMotion.Locked;
		joint.connectedBody = balloon.handle;
	}

	protected override void OnExit() {
		joint.connectedBody = null;
		Destroy(joint);
		Destroy(balloon.gameObject);
		base.OnExit();
	}
}
