/*
 * Plays prop sounds while enabled. It listens to state changes from an IStateHandler component on
 * the same GameObject and to the static EntityData action event, and passes each int to the base
 * handlers with the inspector's clip lists. Unlike the player version, the action event is hooked
 * even when no state source is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropSoundController : BaseEntitySoundController 
{
		
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------	
	public IStateHandler stateSource = null;
	public List<PropStateSound> entityStateClips = null;
	public List<BaseEntityActionSound> entityActionClips = null;
			
	// -----------------------------------------------------------------------------------------------
	// Constructor
	// -----------------------------------------------------------------------------------------------	
	public PropSoundController() : base()
	{
		
	}
	
	// -----------------------------------------------------------------------------------------------
	// External Interface
	// -----------------------------------------------------------------------------------------------	
	public void OnEnable()
	{
		if(stateSource == null)
			stateSource = gameObject.GetComponent(typeof(IStateHandler)) as IStateHandler;
		
		if(stateSource != null)
			stateSource.StateChange += HandleEntityStateChangeMine;

		// This subscription does not depend on stateSource, so OnDisable removes it
		// unconditionally as well; the two lines must stay paired.
		EntityData.ActionNotification += HandleActionNotificationMine;
	}
	
	public override void OnDisable()
	{
		if(stateSource != null)
			stateSource.StateChange -= HandleEntityStateChangeMine;

		EntityData.ActionNotification -= HandleActionNotificationMine;
	}

	// -----------------------------------------------------------------------------------------------
	// Internal Interface
	// -----------------------------------------------------------------------------------------------
	protected void HandleActionNotificationMine(int action)
	{
		HandleActionNotification<BaseEntityActionSound>(action, entityActionClips);
	}

	protected void HandleEntityStateChangeMine(int state)
	{
		HandleEntityStateChange<PropStateSound>(state, entityStateClips);
	}
}
