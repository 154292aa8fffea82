/*
 * Makes a particle system advance in steps at FPS frames per second. The system is played and then
 * paused at once, and Update calls Simulate with the elapsed interval each time a frame period
 * runs out.
 */
using UnityEngine;

public class ParticleStopMotion : MonoBehaviour {
	public float FPS = 10.0f;
	private float timeTillFrame = 0.0f;
	private float timePerFrame = 0.0f;

	private void Start () {
		timePerFrame = 1.0f/FPS;
		Play();
	}

	private void Update () {
		timeTillFrame -= Time.deltaTime;
		if (timeTillFrame <= 0) {
			ParticleSystem particleSystem = GetComponent<ParticleSystem>();
			// timeTillFrame is zero or negative here, so the overshoot is added to the jump: at 10
			// FPS, -0.03 gives a jump of 0.13 seconds.
			float timeToJump = timePerFrame - timeTillFrame;
			particleSystem.Simulate (timeToJump);
			timeTillFrame = timePerFrame;
		}
	}

	private void Play () {
		timeTillFrame = 0;
		GetComponent<ParticleSystem>().Play();
		GetComponent<ParticleSystem>().Pause();
	}
}
