/*
 * Holds three inspector lists that line up by index, pairing a player state with a clip and a loop
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class LANROTOSoundEffectsDictionaryData : MonoBehaviour {
	public List<PlayerState> stateName;
	public List<AudioClip> audioClips;
	public List<bool> loops;
}
