/*
 * Runs horizontally toward the path's current node in the direction fixed on entry. Update watches
 * the horizontal gap, and within 0.1 it zeroes horizontal velocity, advances the path and switches
 * to jump. FixedUpdate nudges velocity toward direction times run speed.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class RunOffState : BasePlayerState {

    #region Vars

    protected float targetSpeed;

    protected Vector3 targetVelocity = Vector3.zero;

    protected float maxVelocityChange;

    #endregion
    
    public RunOffState() {

        maxVelocityChange = 10;
    }
    

    protected override void OnEnter() {

        if(path == null || path.Nodes == null || path.Nodes.Count == 0) {
            
            data.State = PlayerData.IDLE;
            return;
        }

        targetSpeed = movement.runSpeed;

        // Set once here; FixedUpdate never changes it.
        movement.direction = path.CurrentNode.position3.x > transform.position.x ? Vector3.right : Vector3.left;
    }

    protected override void OnExit() 
	{
        base.OnExit();
    }


    public override void Update () 
	{
        // Node at x 4.95 with the player at x 5.0 gives a gap of 0.05, which is under 0.1, so the
        // jump starts.
        if(Mathf.Abs(transform.position.x - path.CurrentNode.position3.x) < 0.1f) {

            targetVelocity = rigidbody.velocity;
            targetVelocity.x = 0;
            rigidbody.velocity = targetVelocity;
            path.Increment();
            data.State = PlayerData.JUMP;
            return;

        }
        
        base.Update();
    }

    
	public override void FixedUpdate () 
	{

        targetVelocity.x = movement.direction.x;
        targetVelocity.y = movement.direction.y;
        targetVelocity.z = movement.direction.z;


        targetVelocity *= targetSpeed;

        Vector3 velocity = rigidbody.velocity;

        Vector3 accel = targetVelocity - velocity;
        // Target 6 and current 0 give 6, inside the limit of ±10, so it is applied whole as a
        // velocity change; y is left to gravity.
        accel.x = Mathf.Clamp(accel.x, -maxVelocityChange, maxVelocityChange);
        accel.z = Mathf.Clamp(accel.z, -maxVelocityChange, maxVelocityChange);
        accel.y = 0;

        rigidbody.AddForce(accel, ForceMode.VelocityChange);

        movement.velocity = rigidbody.velocity;
	}
}
