/*
 * Player state for a teleport remote. A tap pulls a teleportable into the remote, puts the held
 * one down at a valid spot, or swaps the held one with the one tapped. OnFingerDown finds which
 * teleportable the tap ray hit and ProcessTeleport decides the action. Collect and Use start
 * tweens whose completion handlers, Deactivate and Activate, re-enable input. canUse and
 * isSwapping block further taps until those tweens end. Destroyed teleportables are removed from
 * the shared list each time it is walked, and the state returns to idle once nothing is held.
 */
using UnityEngine;
using System.Collections;

public class TeleportState : BasePlayerState
{
	private PlayerAnimationController animationController;
	private TeleportRemoteData teleportData;
	/// <summary>
	/// True while a swap is in progress, until the collect tween finishes. Together with canUse it
	/// blocks new taps.
	/// </summary>
	private bool isSwapping = false;
	private SideScrollingCamera ssc;
	private ParticleEmitter[] emitters;

	/// <summary>
	/// Cleared when a teleport starts. Set again by Deactivate, by Activate while an item is still
	/// held, or by a failed tap while holding one.
	/// </summary>
	private bool canUse = true;
	/// <summary>
	/// Horizontal facing that Update turns the player toward. It is set from movement on entry and
	/// from each tap.
	/// </summary>
	private Vector3 direction = Vector3.zero;

	public override void Update()
	{
		base.Update();
	
		// Eases the player toward the facing direction each frame, at a rate scaled by
		// movement.rotationSmoothing.
		Quaternion lookToward = Quaternion.LookRotation(direction, Vector3.up);
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(new Vector3(transform.rotation.x, lookToward.eulerAngles.y, transform.rotation.z)), Time.deltaTime * movement.rotationSmoothing);			
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
	}
	
	protected override void OnEnter()
	{
		canUse = true;
		isSwapping = false;
		isStateControllable = true;
		
		ssc = SideScrollingCamera.GetActiveCamera();
		data.OnInventoryShow(false);
		direction = movement.direction;
		
		gameObject.animation.CrossFade("idle", 0.25f, PlayMode.StopSameLayer);
		
		// The TeleportRemoteData component is looked up on first entry and kept for later entries.
		if(teleportData == null) { teleportData = gameObject.GetComponent<TeleportRemoteData>(); }
		if(teleportData.debugMarker != null) { teleportData.debugMarker.SetActive(false); }
		
		ShowAlertTeleportables();
		
		base.OnEnter();
		// Set after base.OnEnter, so this state's value is the one left in place.
		autoRotate = false;
	}

	protected override void OnExit()
	{
		data.OnInventoryShow(true);
		
		HideAlertTeleportables();
		
		base.OnExit();
	}
	
	/// <summary>
	/// Turns on each live teleportable's alert. Null or destroyed entries are collected and removed
	/// from the list after the loop, not while it is being iterated. The null test uses Unity's
	/// equality, so destroyed objects also match.
	/// </summary>
	public void ShowAlertTeleportables()
	{
		ArrayList nullObjects = new ArrayList();
		
		foreach(Teleportable teleportable in teleportData.Teleportables)
		{
			if(teleportable == null || teleportable.gameObject == null)
			{
				nullObjects.Add(teleportable);
				continue;
			}
			
			teleportable.AlertOn();
		}
		
		if(nullObjects.Count > 0)
		{
			for(int i = 0; i < nullObjects.Count; i++)
			{
				Teleportable t = nullObjects[i] as Teleportable;
				teleportData.Teleportables.Remove(t);
			}
		}
	}
	
	/// <summary>
	/// Mirrors ShowAlertTeleportables: it turns alerts off and removes dead entries the same way.
	/// </summary>
	public void HideAlertTeleportables()
	{
		ArrayList nullObjects = new ArrayList();
		
		foreach(Teleportable teleportable in teleportData.Teleportables)
		{
			if(teleportable == null || teleportable.gameObject == null)
			{
				nullObjects.Add(teleportable);
				continue;
			}
			
			teleportable.AlertOff();
		}
		
		if(nullObjects.Count > 0)
		{
			for(int i = 0; i < nullObjects.Count; i++)
			{
				Teleportable t = nullObjects[i] as Teleportable;
				teleportData.Teleportables.Remove(t);
			}
		}
	}
	
	protected override void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
	}
	
	protected override void OnDragEnd(Vector2 fingerPos)
	{
	}
	
	protected override void OnDragMove(Vector2 fingerPos, Vector2 dragDelta)
	{
	}
	
	protected override void OnFingerTap(int fingerIndex, Vector2 position)
	{
	}
	
	protected override void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeld)
	{
	}

	protected override void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// Ignores taps while an earlier teleport has not yet finished.
		if(!canUse || isSwapping) 
		{ 
			Debug.LogWarning("CanUse not reset!!");
			return; 
		}
		
		ArrayList nullObjects = new ArrayList();
		Teleportable teleportableIn = null;
		
		foreach(Teleportable teleportableOut in teleportData.Teleportables)
		{
			if(teleportableOut == null || teleportableOut.gameObject == null)
			{
				nullObjects.Add(teleportableOut);
				continue;
			}
			
			// Facing keeps only the x part of the unit vector toward the tap. A tap offset of (3,
			// 4) gives (0.6, 0, 0).
			direction = (ssc.camera.ScreenToWorldPoint(fingerPos) - transform.position).normalized;
			direction = new Vector3(direction.x, 0, 0);
			
			Ray ray = ssc.camera.ScreenPointToRay(fingerPos);
			// A non-trigger hit counts if it is the teleportable itself or one of its direct
			// children. Children of teleportables whose ObjectType is EnemyController do not
			// count. When several teleportables match, the last one in list order is kept.
			RaycastHit[] hits = Physics.RaycastAll(ray);
		    
		    foreach(RaycastHit hit in hits)
			{
				if(hit.collider.isTrigger) { continue; }
			    
				if(teleportableOut.gameObject == hit.collider.gameObject) 
				{
			    	teleportableIn = teleportableOut;
			    	break;
				}
				
				// Line up with child of teleportable
				foreach(Transform childTransform in teleportableOut.transform)
				{
					if(childTransform.gameObject == hit.collider.gameObject)
					{	
						//this is a hack, but right now enemies are childed to teleportables so we need to test for enemy controller explicitly
						if(teleportableOut.ObjectType == typeof(EnemyController)) { continue; }
						
						teleportableIn = teleportableOut;
						break;
					}
				}
			}
		}
		
		if(nullObjects.Count > 0)
		{
			for(int i = 0; i < nullObjects.Count; i++)
			{
				Teleportable t = nullObjects[i] as Teleportable;
				teleportData.Teleportables.Remove(t);
			}
		}
		
		// teleportableIn is null when the tap hit no teleportable.
		ProcessTeleport(fingerPos, teleportableIn);
	}
	
	/// <summary>
	/// Handles three cases. Holding an item and tapping a teleportable swaps them if the held item
	/// fits just above the tapped one. Holding an item and tapping elsewhere places it at the tap
	/// if the spot is valid. Holding nothing and tapping a teleportable collects it. Every other
	/// case falls through to the shrug.
	/// </summary>
	protected void ProcessTeleport(Vector2 screenPosition, Teleportable teleportableIn)
	{
		// Input stays locked from here until a tween completes or the fall-through at the end
		// resets it.
		canUse = false;
		isSwapping = true;
		
		if(teleportData.CurrentTeleportable != null)
		{
			Teleportable teleportableOut = null;
			
			if(teleportableIn != null)
			{
				// Put held teleportable back out where hit, if valid placement.
				Vector3 screenPoint = ssc.camera.WorldToScreenPoint(new Vector3(teleportableIn.transform.position.x, teleportableIn.transform.position.y + 1.1f, teleportableIn.transform.position.z));
				
				int hitLayer = teleportableIn.gameObject.layer;
				// The tapped object is moved off its own layer while the drop spot is tested, then
				// its layer is restored.
				teleportableIn.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
				Vector3 outPoistion = GetTeleportOutLocation(screenPoint, teleportData.CurrentTeleportable);
				teleportableIn.gameObject.layer = hitLayer;
				
				// Vector3.zero is what GetTeleportOutLocation returns for no valid spot, so a spot
				// exactly at the world origin is also treated as invalid.
				if(outPoistion != Vector3.zero) // Valid drop spot
				{
					teleportableOut = teleportData.CurrentTeleportable;
					// Cleared before Collect, because Collect returns without doing anything while
					// an item is held.
					teleportData.CurrentTeleportable = null;
					Use(teleportableOut, outPoistion);
					Collect(teleportableIn);
					// Stays true until the collect tween ends and Deactivate clears it.
					isSwapping = true;
					return;
				}
			}
			else 
			{		
				isSwapping = false;
				
				// Put held teleportable back out at touch, if valid placement. 			
				Vector3 outPoistion = GetTeleportOutLocation(screenPosition, teleportData.CurrentTeleportable);
				if(outPoistion != Vector3.zero) // Valid drop spot
				{
					Use(teleportData.CurrentTeleportable, outPoistion);
					teleportData.CurrentTeleportable = null;
					return;
				}
			}
		}
		else if(teleportableIn != null) // Not holding anything, pull item in.
		{
			isSwapping = false;	
			Collect(teleportableIn);
			return;
		}
		
		// If still nothing to do, play animation.
		
		isSwapping = false;				
		// Nothing could be done: the shrug plays, and with empty hands the state returns to idle
		// instead of waiting for another tap.
		gameObject.SendMessage("Shrug", SendMessageOptions.DontRequireReceiver);
				
		// With empty hands the state returns to idle and the remote is hidden. While an item is
		// still held, taps are allowed again.
		if(teleportData.CurrentTeleportable == null) { data.State = PlayerData.IDLE; teleportData.HideVisuals(); }
		else { canUse = true; }		
	}
	
	/// <summary>
	/// Does nothing if an item is already held. Otherwise it plays the take-out animation, makes
	/// the item current, starts the suck-in tween and spawns the hide effect.
	/// </summary>
	protected void Collect(Teleportable teleportable)
	{
		if(teleportData.CurrentTeleportable != null) { return; }
		
		gameObject.animation.Stop();
		gameObject.animation.CrossFade("remote-take-out", 0.25f, PlayMode.StopSameLayer);
		teleportData.ShowVisuals();
		teleportData.visuals.animation.Stop();
		teleportData.visuals.animation.Play();
					
		teleportData.CurrentTeleportable = teleportable;
		SuckIn(teleportable);
		
		GameObject effect = (GameObject)GameObject.Instantiate(teleportData.hideEffectRef, teleportable.gameObject.transform.position, Quaternion.identity);
		Vector3 p = effect.transform.position;
		// The effect is placed at z = -1 whatever the item's depth.
		p.z = -1f;
		effect.transform.position = p;
		
		ParticleEmitter[] emitters = effect.GetComponentsInChildren<ParticleEmitter>();
		
		foreach(ParticleEmitter emitter in emitters)
		{
			emitter.enabled = true;
			emitter.emit = true;
		}
	}
	
	/// <summary>
	/// Starts the grow-in tween and then moves the item to the chosen position in the same frame.
	/// </summary>
	private void Use(Teleportable teleportable, Vector3 position)
	{
		SuckOut(teleportable);
		teleportData.LastTeleportable = teleportable;
		teleportData.CurrentTeleportable = null;
		
		teleportable.transform.position = position;
		
		gameObject.animation.Stop();
		gameObject.animation.CrossFade("remote-take-out", 0.25f, PlayMode.StopSameLayer);
		teleportData.ShowVisuals();
		teleportData.visuals.animation.Stop();
		teleportData.visuals.animation.Play();
	}
	
	/// <summary>
	/// Physics is switched off so the tween alone drives the item. After teleportDelay, the item
	/// shrinks to zero scale while moving to remoteUsePoint over 0.15 s, and then Deactivate hides
	/// it and reopens input.
	/// </summary>
	protected void SuckIn(Teleportable teleportable)
	{
		teleportData.ItemCollected(teleportable);
		
		teleportable.gameObject.collider.enabled = false;
		teleportable.gameObject.rigidbody.useGravity = false;
		teleportable.gameObject.rigidbody.isKinematic = true;
		
		TweenChain chain = new TweenChain();
		
		chain.setOnCompleteHandler( (c) => 
		{
			Deactivate(teleportable);
		});
		
		Tween suckInTween = Go.to(teleportable.gameObject.transform, 0.15f, new TweenConfig().scale(new Vector3(0,0,0)).position(teleportData.remoteUsePoint.position));
		
		chain.appendDelay(teleportData.teleportDelay);
		chain.append(suckInTween);
		chain.play();
		
		teleportable.CollectItem();
	}
	
	protected void SuckOut(Teleportable teleportable)
	{
		teleportData.ItemUsed(teleportable);
		
		teleportable.gameObject.SetActive(true);
		// The cached scale is restored first, so that Go.from grows the item from zero back to
		// this scale. The tween's completion calls Activate.
		teleportable.transform.localScale = teleportable.CachedScale;
		
		TweenChain chain = new TweenChain();
		
		chain.setOnCompleteHandler( (c) => 
		{
			Activate(teleportable);
		});
		
		Tween suckOutTween = Go.from(teleportable.gameObject.transform, 0.15f, new TweenConfig().scale(new Vector3(0,0,0)));
		
		chain.append(suckOutTween);
		chain.play();
		
		GameObject effect = (GameObject)GameObject.Instantiate(teleportData.showEffectRef, teleportable.gameObject.transform.position, Quaternion.identity);
		Vector3 p = effect.transform.position;
		p.z = -1f;
		effect.transform.position = p;
		ParticleEmitter[] emitters = effect.GetComponentsInChildren<ParticleEmitter>();
		
		foreach(ParticleEmitter emitter in emitters)
		{
			emitter.enabled = true;
			emitter.emit = true;
		}
	}
	
	protected void Deactivate(Teleportable teleportable)
	{
		canUse = true;
		isSwapping = false;
		teleportable.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns physics back on. If nothing is held, the state leaves after a one-second wait. If an
	/// item is held, taps stay enabled.
	/// </summary>
	protected void Activate(Teleportable teleportable)
	{
		teleportable.gameObject.collider.enabled = true;
		teleportable.gameObject.rigidbody.useGravity = true;
		teleportable.gameObject.rigidbody.isKinematic = false;
		
		teleportable.UseItem();
		
		if(teleportData.CurrentTeleportable == null)
		{
			// Stopping the controller's coroutines first means an earlier WaitAndLeave cannot also
			// run.
			controller.StopAllCoroutines();
			controller.StartCoroutine(WaitAndLeave());
			// Taps stay blocked during the wait before leaving.
			canUse = false;
		}
		else
		{
			canUse = true;
		}
	}

	IEnumerator WaitAndLeave() 
	{
	    yield return new WaitForSeconds(1.0f);
		teleportData.HideVisuals();
		data.State = PlayerData.IDLE;		
	}

	/// <summary>
	/// Returns Vector3.zero when no valid spot exists. If a ground node is found near the tap, the
	/// node's position is tested and the node's x is used. Otherwise the tapped world point itself
	/// is tested.
	/// </summary>
	private Vector3 GetTeleportOutLocation(Vector3 position, Teleportable teleportable)
	{
		if(teleportable == null) { return Vector3.zero; }
		if(teleportData.WillCollideWithEnvironment(position)) { return Vector3.zero; }
		
		Vector3 retVal = Vector3.zero;
		
		float clearance = 0;
		Vector3 worldPoint = ssc.camera.ScreenToWorldPoint(position);
		// z is zeroed, so a spot without a node also lies at z 0, as node-based spots do.
		worldPoint.z = 0;
		
		LANROTO.PathFinding.Node node = pathFinder.FindNearestGroundNodeToScreenPoint(position, null);
		
		// The bounds come from the held item, not from the parameter.
		Bounds size = teleportData.CurrentTeleportable.CachedBounds;
		
		if(node != null)
		{
			
			float useY = node.position3.y + size.extents.y;      //point at which teleporter would want to place
			Vector3 testPoint = node.position3;      //point at which teleporter would want to place
			
			if(TestDrop(testPoint, size.size))
			{
				clearance = GetObjectClearance(node.position3);
				// If the tap is below the ceiling clearance over the node, the tapped height is
				// used instead, so an object can be dropped in mid-air under a roof; never lower
				// than resting on the node.
				useY = worldPoint.y - node.position3.y < clearance ? Mathf.Max(worldPoint.y, useY) : useY;

				// Example: node y = 2 and extents.y = 0.5 give useY = 2.5. A tap at y = 3 with
				// clearance 4 gives 1 < 4, so useY = 3. A tap at y = 7 gives 5 ≥ 4, so useY stays
				// 2.5.
				retVal = new Vector3(node.position3.x, useY, 0);
			}
		}
		else
		{	
			if(TestDrop(worldPoint, size.size))
			{
				retVal = worldPoint;
			}			
		}
				
		return retVal;
	}

	/// <summary>
	/// Returns the distance straight up from position to the first Environment collider.
	/// </summary>
	private float GetObjectClearance(Vector3 position)
	{
		RaycastHit resultHit;
		float clearance = 100;
		
		// With no hit, clearance stays 100.
		if (Physics.Raycast(position, Vector3.up, out resultHit, Mathf.Infinity, 1 << CollisionLayer.Environment))
		{
    	    clearance = resultHit.distance;
		}	
		
		return clearance;
	}

	/// <summary>
	/// Returns true only if no Environment or mask-256 collider lies within 0.9 of the item's
	/// height above the point, or within 0.3 units to its left or right.
	/// </summary>
	private bool TestDrop(Vector3 position, Vector3 size)
	{
		float sideReach = 0.3f;
		
		//if hits something above
		if (Physics.Raycast(position, Vector3.up, size.y * 0.9f, 1 << CollisionLayer.Environment)) 
		{
			Debug.Log("Test up");
			return false;		
		}
		
		//if hits stuff in soft environment
		if (Physics.Raycast(position, Vector3.up, size.y * 0.9f, 256)) 
		{
			return false;		
		}
		
		//if hits something on left
		if (Physics.Raycast(position, Vector3.left, sideReach, 1 << CollisionLayer.Environment)) 
		{
			return false;		
		}
		
		//if hits stuff in soft environment
		if (Physics.Raycast(position, Vector3.left, sideReach, 256)) 
		{
			return false;		
		}
		
		//if hits something on right
		if (Physics.Raycast(position, Vector3.right, sideReach, 1 << CollisionLayer.Environment)) 
		{
			return false;		
		}
		
		//if hits stuff in soft environment
		if (Physics.Raycast(position, Vector3.right, sideReach, 256)) 
		{
			return false;		
		}

		return true;
	}
}
