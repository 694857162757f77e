/*
 * Tracks which player colliders an enemy is touching and reports contacts to the player. Enter
 * always reports a hit. Stay reports only colliders not yet in the list. Exit removes the
 * collider. AddCollision also prunes entries whose collider was destroyed or whose bounds no
 * longer overlap the enemy's, so those contacts can be reported again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BaseEnemyState : BaseEntityState
{
	private List<Collider> collisions = new List<Collider>();
	
	public override void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.root.gameObject.tag == "Player")
		{
			AddCollision(collision);
			OnHitPlayer(collision);
		}

		base.OnCollisionEnter(collision);
	}

	public override void OnCollisionStay(Collision collision)
	{
		if(collision.transform.root.gameObject.tag == "Player" && !collisions.Contains(collision.gameObject.collider))
		{
			AddCollision(collision);
			OnHitPlayer(collision);
		}

		base.OnCollisionStay(collision);
	}
	
	public override void OnCollisionExit(Collision collision)
	{
		if(collision.transform.root.gameObject.tag == "Player")
		{
			RemoveCollision(collision);
		}

		base.OnCollisionExit(collision);
	}

	private void AddCollision(Collision collision)
	{
		bool alreadyInCollision = false;
		
		// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
		for(int i = collisions.Count - 1; i >= 0; i--)
		{
			Collider collider = collisions[i];
			
			if(collider == collision.gameObject.collider)
			{
				alreadyInCollision = true;
			}
			
			if(collider == null) //player respawned
			{
				collisions.RemoveAt(i);
			}
			else if(!collider.bounds.Intersects(gameObject.collider.bounds)) //player became separated
			{
				collisions.RemoveAt(i);
			}
		}
		
		if(!alreadyInCollision)
		{
			collisions.Add(collision.gameObject.collider);
		}
	}

	private void RemoveCollision(Collision collision)
	{
		collisions.Remove(collision.gameObject.collider);
	}
	
	/// <summary>
	/// Only objects with a PlayerController among their children take the hit. This enemy's data is
	/// passed to OnHitByEnemy, and OnHitEnemy runs afterwards.
	/// </summary>
	private void OnHitPlayer(Collision collision)
	{
		PlayerController pc = collision.gameObject.GetComponentInChildren<PlayerController>();
		if(pc != null)
		{
			pc.OnHitByEnemy(data);
			OnHitEnemy(collision.gameObject);
		}
	}
}
