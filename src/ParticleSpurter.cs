/*
 * Drives the emission rate from Perlin noise: baseRate plus noise times amount, clamped at zero.
 * With baseRate -5, particles are emitted only when noise*amount tops 5.
 */
using UnityEngine;

public class ParticleSpurter : MonoBehaviour {

	public float baseRate = -5;
	public float amount;
	public float spurtRate = 1;
	public float offset;
	private float time;

	private void Update() {
		if (amount <= 0) return;
		time += Time.deltaTime * spurtRate;
		float noise = Mathf.PerlinNoise(0, time + offset);
		GetComponent<ParticleSystem>().emissionRate = Mathf.Max(0, baseRate + noise*amount);
	}
}
