/*
 * Tap-driven elevator that travels between its start position and endY, taking moveDuration
 * seconds per trip. Start builds a chain of ground nodes from the nodes transforms and registers
 * it with NodeGraphData, and Update moves those nodes to the transform positions every frame. A
 * FingerGestures tap on its selector starts a move, ElevatorView plays Down at the start and Up at
 * the end, and colliding entities are tagged with this elevator as their moving platform; the
 * player standing on it is told when the ride begins and completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANROTO.PathFinding;

public class Elevator : MonoBehaviour {

	public bool isEnabled = false;

	public float endY;
	public Transform[] nodes;

	protected int numberSwitched = 0;
	protected NodeGraphData nodeGraphData;
	protected GameObject selector;
	protected Platform platform;

	public float moveDuration = 2.0f;
	protected bool moving = false;
	protected Vector3 positionA, positionB, destination;

	protected ElevatorView elevatorView;
	protected PlayerController rider;
	
	public void SetEnabled(bool val) {
		isEnabled = val;
		// Disabling also switches off this object's own collider.
		collider.enabled = val;
	}

	public void Start() {

		selector = gameObject.FindSelector();

		// compute position controller destination points
		positionA = transform.position;
		// Only y changes; x and z stay at the start position.
		positionB = new Vector3(positionA.x, endY, positionA.z);

		elevatorView = GetComponentInChildren<ElevatorView>();

		nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		if(nodeGraphData != null) {
			// Without a NodeGraphData in the scene, platform stays null and UpdatePlatform returns
			// at once.
			platform = BuildPlatform(nodes);
			if(platform != null) nodeGraphData.AddPlatform(platform);
		}
	}

	public void OnEnable() {
		AddEventListeners();
	}
	
	public void OnDisable() {
		RemoveEventListeners();
	}


	public void Update() {
		UpdatePlatform();
	}

	private void AddEventListeners() {
		FingerGestures.OnFingerTap += new FingerGestures.FingerTapEventHandler(OnFingerTap);
	}
	
	private void RemoveEventListeners() {
		// Removing a freshly created delegate works because delegate equality compares target and
		// method.
		FingerGestures.OnFingerTap -= new FingerGestures.FingerTapEventHandler(OnFingerTap);
	}
	
	
	private void OnFingerTap(int fingerIndex, Vector2 position) {

		// Taps are ignored while disabled or mid-move; the hit test uses the active side-scrolling
		// camera.
		if(isEnabled && !moving && selector.IsTouchTarget(position, SideScrollingCamera.GetActiveCamera().camera)) {
			BeginMove();
		}
		
	}
	
	private void UpdatePlatform() {
		if(platform == null)
			return;

		// move the nodes to the new position
		for(int i = 0; i < platform.nodes.Count; ++i) { 
			Node node = platform.nodes[i];
			// Pairs node i with nodes[i], which holds because BuildPlatform makes one node per
			// transform in the same order.
			Transform n = nodes[i];
			// The graph's spatial hash is keyed by position, so the node is reinserted where it is now.
			nodeGraphData.nodeGraph.SpatialHash.RemoveObjectForPoint(node.position3.x, node.position3.y, node);
			node.position3 = n.position;
			nodeGraphData.nodeGraph.SpatialHash.InsertObjectForPoint(node.position3.x, node.position3.y, node);
		}
	
	}
	
	private Platform BuildPlatform(Transform[] transforms) {
		
		if(transforms.Length == 0)
			return null;
		
		Platform result = new Platform();
		List<Node> list = new List<Node>();
		
		Node last = null;
		Node node = null;
		// Each node is linked both ways to the one before it, giving a chain: for A, B, C the
		// links are A to B and B to C only.
		foreach(Transform t in transforms) {
			last = node;
			node = new GroundNode ();
			node.type = Node.Type.Ground;
			node.position3 = t.position;
			node.clearance = 100000f;
			list.Add (node);
			
			if(last != null) {
				node.linkedNodes.Add (last);
				last.linkedNodes.Add (node);
			}
		}
		
		result.nodes = list;
		
		// add colliders
		var collider = gameObject.GetComponentInChildren<Collider>();
		if(collider != null) {
			result.colliders = new List<Collider>();
			result.colliders.Add (collider);
		}
		
		return result;
	}

	private void OnCollisionEnter(Collision collision) {

		// if we have collided with an entity, set their movingPlatform property
		var entityData = collision.gameObject.GetComponentInChildren<EntityData>();

		if(entityData != null) {
			// EntityData is looked up anywhere under the colliding object, not only on the
			// collider itself.
			entityData.movingPlatform = gameObject;
			// The player standing on the elevator is told when a ride begins and ends.
			if(entityData is PlayerData) rider = entityData.GetComponent<PlayerController>();
		}
	}

	private void OnCollisionExit(Collision collision) {

		var entityData = collision.gameObject.GetComponentInChildren<EntityData>();
		
		if(entityData != null) {
			// Clears movingPlatform whatever it holds at that moment.
			entityData.movingPlatform = null;
			if(entityData is PlayerData) rider = null;
		}
	}

	private void BeginMove() {
		moving = true;
		// Unity's Vector3 == is approximate; an elevator at A heads to B, and from anywhere else
		// it heads to A.
		destination = transform.position == positionA? positionB : positionA;
		transform.positionTo(moveDuration, destination);
		// The coroutine waits the same time as the tween, then EndMove ends the move.
		StartCoroutine(WaitAndComplete(moveDuration));
		elevatorView.Down();
		if(rider != null) rider.OnElevatorBegin(gameObject);
	}

	private IEnumerator WaitAndComplete(float duration) {
		yield return new WaitForSeconds(duration);
		EndMove();
	}

	public void EndMove() {
		moving = false;
		// Snapping removes any float drift left by the tween.
		transform.position = destination;
		elevatorView.Up();
		if(rider != null) rider.OnElevatorComplete();
	}

}
