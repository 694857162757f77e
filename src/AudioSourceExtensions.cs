/*
 * Volume fades for an AudioSource, run as coroutines: FadeIn raises the volume to full and FadeOut
 * lowers it to silence over the duration, then onComplete is called.
 */
using System;
using System.Collections;
using UnityEngine;

public static class AudioSourceExtensions {
	public static IEnumerator FadeIn(this AudioSource audioSource, float duration, Action onComplete)
	{
		while(audioSource.volume < 1.0f)
		{
			audioSource.volume += (Time.deltaTime / duration);
			yield return null;
		}

		if(onComplete != null)
			onComplete();
	}

	public static IEnumerator FadeOut(this AudioSource audioSource, float duration, Action onComplete)
	{
		float startingVolume = audioSource.volume;

		while(audioSource.volume > 0.0f)
		{
			audioSource.volume -= ((Time.deltaTime * startingVolume) / duration);
			yield return null;
		}

		if(onComplete != null)
			onComplete();
	}
}
