/*
 * Gathers the particle systems on this object and its children once in Awake, then passes Play,
 * Stop and emission rate changes on to all of them. Systems added after Awake are not included.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystems : MonoBehaviour {

	private List<ParticleSystem> particleSystems;

	private void Awake() {
		particleSystems = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>());
	}

	public void Play() {
		foreach (ParticleSystem system in particleSystems) {
			system.Play ();
		}
	}

	public void Stop() {
		foreach (ParticleSystem system in particleSystems) {
			system.Stop ();
		}
	}

	public void SetRate (float rate) {
		foreach (ParticleSystem system in particleSystems) {
			system.emissionRate = rate;
		}
	}
}
