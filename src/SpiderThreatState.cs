/*
 * Keeps the spider off screen until the player stands on ground at a known node. Entry parks it at
 * (0, 100, 0) facing the player, with senses and gravity off. Each update eases the rotation and
 * takes the player's current path node, falling back to the nearest ground node. It then places
 * the spider at the top of the screen above that node, stores the node for the enter state and
 * switches to Enter. If no node is found, it keeps waiting.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderThreatState : EnemySpiderState {
	private GameObject target;
	private Node targetNode;
	private Node enterNodeCheck;

	protected override void OnEnter ()
	{
		base.OnEnter ();
		spiderData.spiderSenses.Disable ();
		rigidbody.useGravity = false;
		transform.position = new Vector3 (0, 100, 0);
		transform.LookAt (spiderData.spiderTarget.transform);
		movement.direction = transform.forward;
	}

	public override void Update ()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0.1f, 0, -0.8f)), Time.deltaTime * movement.rotationSmoothing);

		// playerData.CurrentPath must be set, because it is read every frame.
		enterNodeCheck = playerData.CurrentPath.CurrentNode;
		if (enterNodeCheck == null) {
			enterNodeCheck = playerPathFinder.FindNearestNode (spiderData.spiderTarget.transform.position, Node.Type.Ground);
		}

		if (enterNodeCheck == null) {
			//the player is not found on nodes or off path. 
			return;
		}
		if (enterNodeCheck !=null&&playerData.Movement.isGrounded) {
			///entering
			Camera camera = SideScrollingCamera.GetActiveCamera().camera;
			// A screen y 20 pixels below the top edge places the spider just inside view, at the
			// node's x.
			Vector3 cameraPosition = camera.ScreenToWorldPoint(new Vector2(0,Screen.height-20));
			transform.position = new Vector3(enterNodeCheck.position3.x,cameraPosition.y,0);
			spiderData.EnterNode = enterNodeCheck;
			data.State = (int)EnemyState.Enter;
		}
		base.Update ();
	}
}
