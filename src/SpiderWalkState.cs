using UnityEngine;
using LANROTO.PathFinding;

/// <summary>
/// Walks a spider toward the path's current node and hands off once a ground node is reached or the
/// chase runs too long.
/// </summary>
public class SpiderWalkState : BasePlayerState
{
	protected float targetSpeed;
    protected float maxVelocityChange;
	protected Node targetNode;
		
	protected Vector3 targetVelocity = Vector3.zero;

	// The spider is no player: its data and controller are its own entity's, not the player types.
	private new EntityData data { get { return gameObject.GetComponent<EntityData>(); } }
	private new EntityController controller { get { return gameObject.GetComponent<EntityController>(); } }
	
	protected override void OnEnter ()
    {
		// An empty or missing path leaves nothing to walk to, so the spider falls back to idle
		// before any node is read.
		if(path == null || path.Nodes == null || path.Nodes.Count == 0){
			data.State = (int)EnemyState.Idle;
			return;
		}

        movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;
		
		targetSpeed = movement.runSpeed;
        maxVelocityChange = movement.maxVelocityChange;
		targetNode = path.CurrentNode;
		// Already within 0.4 units of the first node, so the state switches at once instead of
		// walking for a frame.
		if(ReachedNode(targetNode, 0.4f)){
			ChangeState();
			return;
		}
	}
	
	protected override void OnExit ()
    {
	}

	public override void Update ()
    {
        SpiderData spiderData = data as SpiderData;
        // Once the time since entry passes chaseTime plus 5 seconds, the spider gives up and
        // retreats up its web; with chaseTime 10 that is after 15 seconds.
        if (Time.timeSinceLevelLoad - spiderData.EnterTime > (spiderData.chaseTime + 5))
        {
            data.State = (int)EnemyState.AnticipateRetreat;
            return;
        }
		if(path == null){
			data.State = (int)EnemyState.Idle;
			return;
		}

		targetNode = path.CurrentNode;
		if(targetNode == null){
			data.State = (int)EnemyState.Idle;
			return;
		}
        
		if(!controller.ValidatePath(path)){
			data.State = (int)EnemyState.Idle;
			return;
		}
		
		// Only ground nodes end the walk; other node types keep the spider moving past them.
		if(targetNode.type == Node.Type.Ground && ReachedNode(targetNode, 0.4f))
        {
			ChangeState();
			return;
		}

        movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;

		base.Update();
	}
	
	public override void FixedUpdate ()
    {
		// Movement is applied in the physics step with the speed and velocity cap captured on
		// entry.
		Move(targetSpeed, maxVelocityChange);
	}

}
