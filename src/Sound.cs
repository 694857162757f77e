/*
 * Wraps one AudioSource on a new child GameObject of a MonoBehaviour, and that MonoBehaviour also
 * runs the playback coroutine. The setters push values straight into the AudioSource. Play assigns
 * the clip, sets looping and starts PlayClip on the parent. Once the clip length plus a tenth of a
 * second has passed, the GameObject is destroyed unless looping was requested.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Easing;

public class Sound
{
	//-----------------------------------------------------------------------
	#region member vars
	private AudioSource audioSource;
	private GameObject soundGameObject;
	private Vector2 pitchRange;
	private AudioClip audioClipRef;
	private float dopplerLevel;
	private MonoBehaviour parent;
	
	private float volume = 1.0f;
	
	public bool available = true;
	public bool destroyAfterPlay = true;
	public float pitch = 1.0f;
	#endregion
	
	//-----------------------------------------------------------------------
	#region properties
	public bool Loop { 
		// Looping turns off destroyAfterPlay, so a looping sound outlives PlayClip's wait; setting
		// Loop to false turns it back on.
		set{ audioSource.loop = value; destroyAfterPlay = !value; }
	}
	
	public Vector2 PitchRange { 
		set{ 
			pitchRange = value;  
			// A pitch is drawn once each time this is set, uniformly between x and y; a range of
			// (1, 1) gives exactly 1.
			audioSource.pitch = UnityEngine.Random.Range(pitchRange.x, pitchRange.y);  
		}
	}

	public AudioClip AudioClipRef { 
		set{ 
			audioClipRef = value; 
			audioSource.clip = audioClipRef; 
		} 
	}

	public bool DestroyAfterPlay { 
		set{ destroyAfterPlay = value; } 
	}

	public float Volume { 
		set{ volume = value;  audioSource.volume = volume; } 
	}

	public float DopplerLevel { 
		set{ dopplerLevel = value; audioSource.dopplerLevel = dopplerLevel; } 
	}
	#endregion
	
	//-----------------------------------------------------------------------
	#region constructor/destructor
	public Sound(MonoBehaviour parent)
	{
		soundGameObject = new GameObject();
		
		if(parent != null)
		{
			this.parent = parent;
			soundGameObject.transform.parent = parent.transform;
			// Assigning world position zero after parenting puts the object at the world origin,
			// not at the parent's location.
			soundGameObject.transform.position = Vector3.zero;
		}
		else
		{
			// Without a parent, the object stays at the scene root and the parent field stays
			// null, so Play fails when it reaches StartCoroutine.
			Debug.LogError("No Parent assigned");
		}
		
		//add audio controller
		audioSource = (AudioSource) soundGameObject.AddComponent("AudioSource");
	}

	public void Dispose()
	{
		if(soundGameObject != null)
			MonoBehaviour.Destroy(soundGameObject);
	}		
	#endregion
	
	//-----------------------------------------------------------------------
	#region Interface
	public void Play( AudioClip audioClip )
	{
		Play(audioClip, false);
	}
	
	public void Play(AudioClip audioClip, bool loop)
	{
		AudioClipRef = audioClip;
		soundGameObject.name = audioClip.name;
		
		Loop = loop;
		
		
		if(audioClipRef != null)
		{
			// Sound is not a component and cannot run coroutines itself, so the parent
			// MonoBehaviour runs PlayClip.
			parent.StartCoroutine(PlayClip());
		}
	}
	
	public void Stop()
	{
		if ( audioSource != null )
		{
			audioSource.Stop();
		}
	}
	
	public IEnumerator PlayClip() {
		audioSource.audio.Play();
		audioSource.minDistance = 10;
		
		// The wait is in scaled time: with destroyAfterPlay set, a 2 s clip is disposed about 2.1
		// s after it starts.
		yield return new WaitForSeconds(audioSource.clip.length + .1f);
		
		// destroyAfterPlay is read after the wait, so a Loop or DestroyAfterPlay change made
		// during playback still decides whether the object is destroyed.
		if ( destroyAfterPlay )
			Dispose();
		
	}
	
	public IEnumerator FadeIn( float duration, Action onComplete = null )
	{
		// Delegates to a FadeIn extension on AudioSource and yields what it returns, so a caller
		// running this as a coroutine waits for the fade.
		yield return audioSource.FadeIn(duration, onComplete);
	}
	
	public IEnumerator FadeOut( float duration, Action onComplete = null )
	{
		yield return audioSource.FadeOut(duration, onComplete);
	}

	#endregion
}
