/*
 * Drives an alien enemy by mapping state numbers onto five state objects it owns. On spawn it sets
 * the start direction and begins idle. It also fires pooled clones of a template spine object.
 * Start hides the template and clones it poolSize times, and Fire hands the clones out in
 * rotation, each placed at the template's pose. A death collision explodes the alien through
 * PuffExplosion when one is present, otherwise it destroys the alien.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AlienMovement))]
[RequireComponent(typeof(EntityData))]
public class AlienController : EnemyController {
	// miscellaneous
    public tk2dAnimatedSprite alienSpriteAnimation;
    public GameObject spine;
	//States
	public int poolSize = 4;
	/// <summary>
	/// Next clone to hand out; it wraps to 0 after the last, so with poolSize 4 the order is 0, 1,
	/// 2, 3, 0.
	/// </summary>
	int spinePoolIndex = 0;
	List<GameObject> spinePool = new List<GameObject>();
	
	/// <summary>
	/// Each state object is built once per controller and reused on every switch, so values a state
	/// caches in its fields persist between visits.
	/// </summary>
	private AlienIdleState idleState = new AlienIdleState();
	private AlienTurnState turnState = new AlienTurnState();
	private AlienWalkState walkState = new AlienWalkState();
	
	private AlienAlertState alertState = new AlienAlertState();
	private AlienDashState dashState = new AlienDashState();
	
	#region Unity Events
	public override void Start ()
	{
        base.Start();
		if (this.alienSpriteAnimation == null)
        {
            Debug.LogError("No Animation Controller assigned. Please assigne one.");
        }
        if (this.spine != null)
        {
            // The template stays inactive and only supplies the spawn pose; the clones are what
            // get shown.
            this.spine.SetActive(false);
			for(int i = 0; i < poolSize; i++)
			{
				GameObject spine = Instantiate(this.spine, this.spine.transform.position, this.spine.transform.rotation) as GameObject;
				spine.SetActive(false);
				spinePool.Add(spine);
			}
        }
	}
	
	private GameObject GetSpineFromPool()
	{
		GameObject spine = spinePool[spinePoolIndex];
		spinePoolIndex = spinePoolIndex < spinePool.Count-1 ? spinePoolIndex+1 : 0;
		return spine;
	}
	#endregion
	#region Overrides
	protected override void OnSpawn()
	{
		// Right maps to Vector3.right and every other value to Vector3.left.
		this.data.Movement.direction = DirectionToVector3(((AlienMovement)this.data.Movement).startDirection); 
		this.data.State = (int)EnemyState.Idle;
	}	
	#endregion
	
	#region Event Handlers
	
	protected override void AddEventHandlers ()
	{
		base.AddEventHandlers();
	}
	
	protected override void RemoveEventHandlers ()
	{
		base.RemoveEventHandlers ();
	}
	
	protected override void OnSetState(int state)
	{
		// A state number with no case leaves currentState as it was.
		switch(state)
		{
			case (int)EnemyState.Walk:
				this.currentState = this.walkState;
				break;
			case (int)EnemyState.Idle:
				this.currentState = this.idleState;
				break;
			case (int)EnemyState.Turn:
				this.currentState = this.turnState;
				break;
			case (int)EnemyState.Alert:
				this.currentState = this.alertState;
				break;
			case (int)EnemyState.Dash:
				this.currentState = this.dashState;
				break;
		}
	}
	
	private Vector3 DirectionToVector3(EnemyPathFinder.Direction direction)
	{
		Vector3 vec = Vector3.zero;
		
		if(direction == EnemyPathFinder.Direction.Right)
		{
			vec = Vector3.right;
		}
		else
		{
			vec = Vector3.left;
		}
		
		return vec;
	}
    public void Fire()
    {
        // The pool is only filled when spine is set, so this check also keeps GetSpineFromPool
        // away from an unfilled list.
        if (this.spine != null)
        {
			GameObject spine = GetSpineFromPool();
            spine.transform.position = this.spine.transform.position;
            spine.transform.rotation = this.spine.transform.rotation;
            spine.SetActive(true);
			spine.layer = LayerMask.NameToLayer("Enemy");
            Debug.Log("Fire Spine!");
        }
    }
	public void OnDeathCollisionEnter(Collider trigger)
	{
        PuffExplosion puffExplosion = this.GetComponent<PuffExplosion>();
        if (puffExplosion != null)
        {
            puffExplosion.ExplodeImmediately();
        }
        else
        {
		    Destroy (this.gameObject);
        }
	}
	#endregion
}
