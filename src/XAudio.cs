using System;
using UnityEngine;
using SCTween;

public static class XAudio {

	/// <summary>
	/// Plays the source and calls onComplete once its clip has played.
	/// </summary>
	public static void Play(AudioSource audioSource, Action onComplete) {
		audioSource.Play();
		new Delay(audioSource.clip.length, onComplete);
	}
}
