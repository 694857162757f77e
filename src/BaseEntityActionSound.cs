using UnityEngine;

/// <summary>
/// One inspector entry: the clip played when the action notification is sent.
/// </summary>
[System.Serializable]
public class BaseEntityActionSound {
	public EntityAction action;
	public AudioClip clip;
}
