using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clip listed for a state change or an action notification, through LANROTOSoundTools
/// with this entity as the parent of the sound.
/// </summary>
public class BaseEntitySoundController : MonoBehaviour {
	public virtual void OnDisable()
	{
	}

	protected void HandleEntityStateChange<T>(int state, List<T> clips) where T : BaseEntityStateSound
	{
		if(clips == null)
			return;

		foreach(T stateSound in clips)
		{
			if(stateSound.PlaysFor(state))
			{
				LANROTOSoundTools.PlaySound(stateSound.clip, false, this);
				return;
			}
		}
	}

	protected void HandleActionNotification<T>(int action, List<T> clips) where T : BaseEntityActionSound
	{
		if(clips == null)
			return;

		foreach(T actionSound in clips)
		{
			if((int)actionSound.action == action)
			{
				LANROTOSoundTools.PlaySound(actionSound.clip, false, this);
				return;
			}
		}
	}
}
