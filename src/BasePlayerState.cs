using System;
using UnityEngine;
using LANROTO.PathFinding;

/// <summary>
/// Base of the player's states.
/// </summary>
public abstract class BasePlayerState : BaseEntityState {

	protected new PlayerData data;
	protected new PlayerController controller;
	protected EntityPathPainter pathFinder;
	protected ScrollingCameraTargetAttributes cy;
	protected bool isStateControllable;

	protected bool ReachedNode(Node node, float tolerance) { throw new System.NotImplementedException("pending"); }
	protected void Move(float targetSpeed, float maxVelocityChange) { throw new System.NotImplementedException("pending"); }
	protected void SetPath(Path path) { throw new System.NotImplementedException("pending"); }
	protected virtual void OnSetPath() { throw new System.NotImplementedException("pending"); }
	protected virtual void OnFingerRelease(int fingerIndex, Vector2 fingerPos) { throw new System.NotImplementedException("pending"); }
	protected InteractiveSelector FindInteractiveSelector(Vector2 fingerPos) { throw new System.NotImplementedException("pending"); }
	protected GameObject FindSelectorAtPoint(Vector2 fingerPos) { throw new System.NotImplementedException("pending"); }
	protected bool IsContextObject(out InteractiveNode objectNode) { throw new System.NotImplementedException("pending"); }
	protected void HandleFall() { throw new System.NotImplementedException("pending"); }
	protected void Shrug() { throw new System.NotImplementedException("pending"); }
	protected static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
	protected static UnityEngine.Object FindObjectOfType(Type type) { return UnityEngine.Object.FindObjectOfType(type); }
}
