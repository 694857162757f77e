using UnityEngine;
using System;

/// <summary>
/// Base enemy controller: death handling and mapping path nodes to states.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class EnemyController : EntityController 
{
    public EnemyController() : base() {
    }
	
	public override void Start() {
		base.Start();
	}
	
	public void RespawnAfterTeleport() {
		Debug.Log("Respawn");
		data.State = (int)EnemyState.Idle;
	}
	
	protected override void OnSpawn() {
	}
	
	protected override void AddEventHandlers() {
		base.AddEventHandlers();
	}

	protected override void RemoveEventHandlers() {
		base.RemoveEventHandlers();
	}
	
    /// <summary>
    /// Subclasses pick the state before calling this; this leaves the old state and enters the
    /// current one. With no current state yet there is nothing to leave or enter.
    /// </summary>
    protected override void OnSetState(int state)
    {
        if(currentState != null)
        {
            currentState.Exit();
            currentState.Enter(data);
        }
    }
    
    /// <summary>
    /// Plays the puff effect if there is one, which also destroys the object; otherwise destroys it
    /// straight away.
    /// </summary>
    public override void OnDeathTriggerEnter(Collider trigger) {
		var puffExplosion = GetComponent<PuffExplosion>();
		if (puffExplosion != null) {
			puffExplosion.ExplodeImmediately();
		}
		else {
			Destroy(gameObject);
		}
	}
    
    protected void OnInventoryChange(PlayerInventory inventory) {
    }
    
    /// <summary>
    /// Ground nodes mean walk; null or any other node type gives idle.
    /// </summary>
    public override int GetStateFromNode(LANROTO.PathFinding.Node node, LANROTO.PathFinding.Node prev = null) {
        int state = (int)EnemyState.Idle;

        if (node != null) {
            switch (node.type) {
                case LANROTO.PathFinding.Node.Type.Ground:
                    state = (int)EnemyState.Walk;
                    break;
            }
        }
        
        return state;
    }
}
