// Stand-in for the Unity engine: a particle system that keeps its particles as a list, emits at its rate
// while playing, and ages and moves them each frame. No emission modules, no rendering.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ParticleSystemSimulationSpace { Local, World }

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public Vector3 velocity;
			public Vector3 axisOfRotation;
			public float rotation;
			public float angularVelocity;
			public float lifetime;
			public float startLifetime;
			public float size;
			public Color color;
			public uint randomSeed;
		}

		public float emissionRate;
		public float startLifetime = 5;
		public ParticleSystemSimulationSpace simulationSpace;
		private List<Particle> particles = new List<Particle>();
		private bool playing;
		private bool paused;
		private float toEmit;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play() {
			playing = true;
			paused = false;
		}

		/// <summary>
		/// Stops emitting; the live particles play out.
		/// </summary>
		public void Stop() { playing = false; }

		public void Pause() { paused = true; }
		public void Clear() { particles.Clear(); }
		public void Emit(Particle particle) { particles.Add(particle); }

		public int GetParticles(Particle[] buffer) {
			int count = System.Math.Min(particles.Count, buffer.Length);
			particles.CopyTo(0, buffer, 0, count);
			return count;
		}

		public void SetParticles(Particle[] buffer, int size) {
			particles.Clear();
			for (int i = 0; i < size; i++) particles.Add(buffer[i]);
		}

		internal void FrameUpdate(float deltaTime) {
			if (!paused && (playing || particles.Count > 0)) Simulate(deltaTime);
		}

		/// <summary>
		/// Ages and moves the particles by the given time, drops the dead and emits at the rate while playing.
		/// </summary>
		public void Simulate(float t) {
			for (int i = particles.Count - 1; i >= 0; i--) {
				Particle p = particles[i];
				p.lifetime -= t;
				p.position += p.velocity * t;
				if (p.lifetime <= 0) particles.RemoveAt(i);
				else particles[i] = p;
			}
			if (!playing) return;
			for (toEmit += emissionRate * t; toEmit >= 1; toEmit--) {
				Particle p = new Particle();
				p.position = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
				p.lifetime = p.startLifetime = startLifetime;
				p.size = 1;
				p.color = Color.white;
				p.randomSeed = (uint)Random.Range(0, int.MaxValue);
				particles.Add(p);
			}
		}
	}
}
