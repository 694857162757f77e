/*
 * Stage background audio. On Start it creates two looping Sounds, one for ambience and one for a
 * randomly chosen music track that differs from the last one recorded in GameData, and starts them
 * after configurable delays. Volumes follow the GameData music setting both at start and whenever
 * its change event fires. Music fades run as Job objects kept in currentJobs so that OnDestroy can
 * kill any still running; each job removes itself from the list when it completes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class StageMusicManager : SoundManager
{		
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------
	public int tempo;
	public float musicVolumeStart = 1.0f;
	public float ambienceVolumeStart = 1.0f;
	
	public AudioClip ambience;
	public float ambienceDelay;
	public List<AudioClip> music;
	public float musicDelay;

	private float musicVolume;
	private float ambienceVolume;
	
	public AudioClip[] extraLayers;
			
	/// <summary>
	/// The value is stored even before the Sound exists and is forwarded once musicSound is
	/// created; the fades below change volume only through this property.
	/// </summary>
	public float MusicVolume {	get { return musicVolume; } set { musicVolume = value; if(musicSound != null) musicSound.Volume = value; } }
	public float AmbienceVolume {	get { return ambienceVolume; } set { ambienceVolume = value; if(ambienceSound != null) ambienceSound.Volume = value; } }
	
	// -----------------------------------------------------------------------------------------------
	// Internal Properties
	// -----------------------------------------------------------------------------------------------
	private Sound ambienceSound;
	private Sound musicSound;
	
	public List<Job> currentJobs;
	
	// -----------------------------------------------------------------------------------------------
	// External Interface
	// -----------------------------------------------------------------------------------------------	
	public override void Initialise()
	{
		base.Initialise();
		
		currentJobs = new List<Job>();
		
		StartCoroutine(PlayMusicSequence());
	}
	
	// -----------------------------------------------------------------------------------------------
	// Internal Interface
	// -----------------------------------------------------------------------------------------------	
	public IEnumerator PlayMusicSequence()
	{
		// Both Sounds are created before any delay, so the volume setters just below already reach
		// them; AddSound registers them with the base manager.
		AddSound(ambienceSound = new Sound(this));
		AddSound(musicSound = new Sound(this));

		// Disable Music
		if (!GameData.Instance.IsMusicOn)
		{
			// With music switched off, both channels still play at zero volume, so switching music
			// on later through HandleGameDataMusicStateChange makes them audible without
			// restarting them.
			MusicVolume = 0.0f;
			AmbienceVolume = 0.0f;	
		}
		else
		{
			MusicVolume = musicVolumeStart;
			AmbienceVolume = ambienceVolumeStart;
		}
		
		int musicTrackIndex = GetRandomMusicTrackIndex();
		// The chosen index is stored right away, so a later call to GetRandomMusicTrackIndex
		// rerolls away from it.
		GameData.Instance.CurrentMusicTrack = musicTrackIndex;
		
		// Multiplying by Time.timeScale cancels the scaling in WaitForSeconds, so the delay is in
		// real seconds: a delay of 2 at timeScale 0.5 waits 1 scaled second, which takes 2 real
		// seconds.
		yield return new WaitForSeconds(ambienceDelay * Time.timeScale);
		
		ambienceSound.Play(ambience, true);
		
		yield return new WaitForSeconds(musicDelay * Time.timeScale);
		
		// With an empty music list no music plays; the index from Random.Range(0, 0) is 0 and goes
		// unused.
		if ( music.Count > 0 )
		{
			musicSound.Play(music[musicTrackIndex], true);
		}
	}

	/// <summary>
	/// Yields once and ends. It is the body of each fade's parent Job, and the fade coroutine
	/// itself is attached as a child job.
	/// </summary>
	public IEnumerator ParentJob()
	{
		yield return null;
	}

	public void FadeIn(float duration, Action onComplete = null)
	{
		Job fadeInJob = Job.Make(ParentJob());
		
		currentJobs.Add(fadeInJob);
		
		// FadeIn always fades toward musicVolumeStart and leaves the ambience volume untouched.
		fadeInJob.createAndAddChildJob(FadeMusicIn(musicVolumeStart, duration));
		
		// The handler removes the job from currentJobs and then calls onComplete; it receives
		// wasKilled but calls onComplete either way.
		fadeInJob.jobComplete += delegate(bool wasKilled) {
			
			currentJobs.Remove(fadeInJob);
			
			if(onComplete != null)
			{
				onComplete();
			}	
		};
		
		fadeInJob.start();
	}	
	
	public void FadeOut(float to, float duration, Action onComplete = null)
	{
		Job fadeOutJob = Job.Make(ParentJob());
		
		currentJobs.Add(fadeOutJob);
		
		// Same structure as FadeIn, except the fade goes to the caller's target volume.
		fadeOutJob.createAndAddChildJob(FadeMusicOut(to, duration));
		
		fadeOutJob.jobComplete += delegate(bool wasKilled) {
			
			currentJobs.Remove(fadeOutJob);

			if(onComplete != null)
			{
				onComplete();
			}	
		};

		fadeOutJob.start();
	}

	public IEnumerator FadeMusicOut(float to, float duration)
	{
		float startingVolume = MusicVolume;
		
		while(MusicVolume > to)
		{
			// Each frame removes startingVolume × deltaTime / duration, a linear ramp: fading from
			// 1.0 over 2 s at 60 fps is about 0.0083 per frame. The loop stops once the volume is
			// at or below to, so it can pass the target by up to one step.
			MusicVolume -= ((Time.deltaTime * startingVolume) / duration);
			yield return null;
		}
	}

	public IEnumerator FadeMusicIn(float to, float duration)
	{
		while(MusicVolume < to)
		{ 
			// The step scales with the target, not with the starting volume, so a full ramp from 0
			// to to takes duration, and a fade starting halfway up takes about half of it.
			MusicVolume += ((Time.deltaTime * to) / duration);
			yield return null;
		}
	}
	
	public void Start()
	{
		Initialise();
	}

	private int GetRandomMusicTrackIndex()
	{
		// work out the track index randomly
		int index = UnityEngine.Random.Range(0, music.Count);
		
		// if no music or only 1 track
		if (music.Count < 2)
			return index;
		
		// reroll if the index is the same as the last track played
		while (index == GameData.Instance.CurrentMusicTrack)
			index = UnityEngine.Random.Range(0, music.Count);
		
		return index;
	}

	public void OnEnable()
	{
		GameData.MusicStateChange += HandleGameDataMusicStateChange;
	}

	public void OnDisable()
	{
		GameData.MusicStateChange -= HandleGameDataMusicStateChange;
	}

	public void HandleGameDataMusicStateChange(bool state)
	{
		// Switching music on restores the start volumes, not any faded level from before.
		MusicVolume = state ? musicVolumeStart : 0.0f;
		AmbienceVolume = state ? ambienceVolumeStart : 0.0f;
	}

	/// <summary>
	/// Kills running fades over a copy of the list, whose completion handlers then remove
	/// themselves from the emptied list.
	/// </summary>
	public void OnDestroy()
	{
		if(currentJobs == null)
			return;
		
		foreach(Job j in currentJobs.ToArray())
		{
			j.kill();
		}
		
		currentJobs.Clear();
	}
}
