using System;
using System.Collections;
using UnityEngine;

public static class AudioSourceExtensions {
	public static IEnumerator FadeIn(this AudioSource audioSource, float duration, Action onComplete) { throw new System.NotImplementedException("pending"); }
	public static IEnumerator FadeOut(this AudioSource audioSource, float duration, Action onComplete) { throw new System.NotImplementedException("pending"); }
}
