/*
 * Base of the components that own a set of Sounds: Initialise starts the list and AddSound keeps
 * each Sound the manager creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	protected List<Sound> sounds;

	public virtual void Initialise()
	{
		sounds = new List<Sound>();
	}

	protected void AddSound(Sound sound)
	{
		sounds.Add(sound);
	}
}
