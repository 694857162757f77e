/*
 * Plays a clip through a new Sound and returns that Sound. It returns null when the clip is null
 * or the game's sound setting is off.
 */
using UnityEngine;

public class LANROTOSoundTools : MonoBehaviour {

	public static Sound PlaySound(AudioClip clip)
	{
		return PlaySound(clip,false,null);
	}
	public static Sound PlaySound(AudioClip clip, bool loop)
	{
		return PlaySound(clip,loop,null);
	}
	/// <summary>
	/// Both shorter overloads end up here, passing no parent and, if no flag is given, no looping.
	/// </summary>
	public static Sound PlaySound(AudioClip clip, bool loop, MonoBehaviour parent)
	{
		if (clip != null &&  GameData.Instance.IsSoundOn)
		{
			Sound sound = new Sound(parent);
			sound.Play(clip, loop);
			return sound;
		}
		return null;
	}
	
}
