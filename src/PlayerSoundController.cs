/*
 * Plays player sounds while enabled. It listens to the PlayerData state-change event and the
 * static EntityData action event, and passes each raised int to the base class handlers along with
 * the matching inspector clip list. If playerData is not assigned it is looked up in the scene; if
 * none is found, neither event is hooked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSoundController : BaseEntitySoundController 
{
	
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------	
	public PlayerData playerData = null;
	public List<PlayerStateSound> entityStateClips = null;
	public List<BaseEntityActionSound> entityActionClips = null;
	
	// -----------------------------------------------------------------------------------------------
	// Constructor
	// -----------------------------------------------------------------------------------------------	
	public PlayerSoundController() : base()
	{
	}
	
	// -----------------------------------------------------------------------------------------------
	// External Interface
	// -----------------------------------------------------------------------------------------------	
	public void OnEnable()
	{
		// FindObjectOfType runs only when the inspector left playerData empty, and it returns the
		// first active PlayerData it finds.
		if(playerData == null)
			playerData = (PlayerData)FindObjectOfType(typeof(PlayerData));
		
		if(playerData != null)
		{
			playerData.StateChange += HandleEntityStateChangeMine;
			// ActionNotification is static, so subscribing needs no instance; this handler must be
			// removed in OnDisable, or the disabled controller would keep being called.
			EntityData.ActionNotification += HandleActionNotificationMine;
		}
	}
	
	public override void OnDisable()
	{
		if(playerData != null)
		{
			playerData.StateChange -= HandleEntityStateChangeMine;
			// Both removals sit behind the same null check as the additions, so they undo exactly
			// what OnEnable subscribed.
			EntityData.ActionNotification -= HandleActionNotificationMine;			
		}
	}
	
	// -----------------------------------------------------------------------------------------------
	// Internal Interface
	// -----------------------------------------------------------------------------------------------	
	
	protected void HandleEntityStateChangeMine(int state)
	{
		HandleEntityStateChange<PlayerStateSound>(state, entityStateClips);
	}

	protected void HandleActionNotificationMine(int action)
	{
		HandleActionNotification<BaseEntityActionSound>(action, entityActionClips);
	}
}
