/*
 * Decides whether this entity may use a pathfinding node and how costly that node is. The limits
 * on fall height, climb height, clearance and jumping are exposed as fields, and the checks are
 * virtual so subclasses can adjust them. Start looks up the scene's NodeGraphData and this
 * object's EntityData and PlayerJump.
 */
using System;
using LANROTO.PathFinding;
using UnityEngine;
using Random = UnityEngine.Random;


public class EntityPathFinder : MonoBehaviour
{
	#region Public

	protected NodeGraphData nodeGraphData;
	protected SideScrollingCamera ssc;
	protected Vector3 targetPosition;
	#endregion
	#region Private
	protected EntityData data;
	protected PlayerJump jump;
	protected Path path;
	protected Node fromNode;
	protected Node toNode;

	public float maxFallHeight 				= 1000.0f;
	public float minClearance 				= 2.0f;
	public float maxClimbHeight 			= 2.0f;

	public bool canJump						= true;


	protected virtual bool ValidatePathNode(Node node, Collider ignoredObstruction)
	{
		if (node == null)
		{
			return false;
		}
		
		if (node.active == false)
		{
			return false;
		}
		
		// An obstructed node passes only when its obstruction is exactly the collider the caller
		// asked to ignore.
		if (node.obstruction != null)
		{
			if (ignoredObstruction == null || node.obstruction != ignoredObstruction)
			{
				return false;
			}
		}
		
		if (node.clearance < minClearance)
		{
			return false;
		}
		
		switch (node.type)
		{
		case Node.Type.Fall:
			return ValidateFallNode(node as FallNode);
		case Node.Type.Climb:
			return ValidateClimbNode(node as ClimbNode);
		case Node.Type.Jump:
			return ValidateJumpNode(node as JumpNode);
		}
		
		// Node types without a specific check pass once the general checks succeed.
		return true;
	}
	
	protected virtual bool ValidateFallNode(FallNode node)
	{
		return (node.fallHeight <= maxFallHeight);
	}
	
	protected virtual bool ValidateClimbNode(ClimbNode node)
	{
		return (node.climbHeight <= maxClimbHeight);
	}
	
	protected virtual bool ValidateJumpNode(JumpNode node)
	{
		// A jump node is tied to one actor, so a jump built for another entity is rejected.
		return (canJump == true && node.actor.gameObject == gameObject);
	}
	
	protected virtual float ValuatePathNode(Node node)
	{
		float 					weighting = 1.0f;
		
		switch (node.type)
		{
		case Node.Type.Jump:
			weighting 			= ValuateJumpNode(node as JumpNode);
			break;
		}
		
		return weighting;
	}
	
	protected virtual float ValuateJumpNode(JumpNode node)
	{
		// Cost grows with trajectory length: a trajectory of 8 points gives 2.0, against 1.0 for
		// ordinary nodes.
		return node.trajectory.Count / 4.0f;
	}
	#endregion
	
	#region Init
	
	void Start()
	{
		nodeGraphData 			= FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		data					= gameObject.GetComponent<EntityData>();
		jump					= gameObject.GetComponent<PlayerJump>();
	}
	#endregion
}
