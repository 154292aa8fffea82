/*
 * Plays named sound effects through a pool of AudioSources, as a Singleton. Awake indexes the
 * inspector sounds by name and hooks every scene load to the pool's ReleaseAll. Each play takes a
 * source from the pool, places it at the position and optionally under a parent, and picks the
 * clip, volume and pitch at random within the effect's ranges. It then hands the source to
 * XAudio.Play together with a callback that moves it back and returns it to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundEffects : Singleton<SoundEffects> {

	public SoundEffect[] sounds;
	public AudioSourcePool audioSourcePool;
	private Dictionary<string, SoundEffect> soundsMap;

	protected override void Awake() {
		base.Awake();
		soundsMap = new Dictionary<string, SoundEffect>();
		// Dictionary.Add throws on a repeated name, so every effect name must be unique.
		foreach (SoundEffect sound in sounds) soundsMap.Add(sound.name, sound);
		App.onSceneLoad += audioSourcePool.ReleaseAll;
	}

	public void PlaySound(string sound, Vector3 position, Transform parent = null) {
		// Names not in the map are ignored.
		if(soundsMap.ContainsKey(sound)) PlaySound(soundsMap[sound], position, parent);
	}

	public void PlaySound(SoundEffect sound, Vector3 position, Transform parent = null) {
		AudioSource audioSource = audioSourcePool.Take(true);
		audioSource.transform.position = position;
		if (parent != null) audioSource.transform.parent = parent;
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be picked.
		audioSource.clip = sound.clips[UnityEngine.Random.Range(0, sound.clips.Length)];
		// The float overload of Range includes both ends: volume 0.9 with randomness 0.1 gives a
		// value from 0.8 to 1.0.
		audioSource.volume = UnityEngine.Random.Range(sound.minVolume, sound.maxVolume);
		audioSource.pitch = UnityEngine.Random.Range(sound.minPitch, sound.maxPitch);
		XAudio.Play(audioSource, () => {
			// Only a source that was given a parent is moved back under the pool's transform
			// before it is released.
			if (parent != null) audioSource.transform.parent = audioSourcePool.transform;
			audioSourcePool.Release(audioSource);
		});
	}

	[Serializable]
	public class SoundEffect {
		public string name;
		public AudioClip[] clips;
		public float volume = 0.9f;
		public float pitch = 1;
		public float minVolume { get { return volume - volumeRandomness; } }
		public float maxVolume { get { return volume + volumeRandomness; } }
		public float minPitch { get { return pitch - pitchRandomness; } }
		public float maxPitch { get { return pitch + pitchRandomness; } }
		public float volumeRandomness = 0.1f;
		public float pitchRandomness = 0.1f;
	}
}
