/*
 * Copies a particle system's live particles into a preallocated buffer each fixed step. Each
 * enabled ParticleForce then edits every particle in place through ref, and the buffer is written
 * back with the same count.
 */
using UnityEngine;

public class ParticleForces : MonoBehaviour {

	public int bufferSize = 1000;
	public float randomIgnoreAmount;
	public ParticleForce[] forces;
	private ParticleSystem.Particle[] particleBuffer;
	private ParticleSystem particles;

	private void Start() {
		// bufferSize caps how many particles are processed, because GetParticles fills at most the
		// buffer's length.
		particleBuffer = new ParticleSystem.Particle[bufferSize];
		particles = GetComponent<ParticleSystem>();
	}

	private void FixedUpdate() {
		int numParticles = particles.GetParticles(particleBuffer);
		for (int i = 0; i < numParticles; i++) {
			// randomIgnoreAmount 0.3 leaves about 30% of the particles untouched by any force in
			// that step.
			if (Random.value <= randomIgnoreAmount) continue;
			foreach (ParticleForce force in forces) {
				// Time.deltaTime read inside FixedUpdate gives the fixed timestep.
				if (force.enabled) force.Apply(ref particleBuffer[i], Time.deltaTime);
			}
		}
		particles.SetParticles(particleBuffer, numParticles);
	}

	public abstract class ParticleForce : MonoBehaviour {

		public abstract void Apply(ref ParticleSystem.Particle particle, float time);
	}
}
