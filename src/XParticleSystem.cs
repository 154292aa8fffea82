using UnityEngine;
using SCTween;

public static class XParticleSystem {

	/// <summary>
	/// Detaches the system from its object and plays it, so that it outlives the object. With destroyWhenDone
	/// it stops emitting after one startLifetime and is destroyed once its last particle has died.
	/// </summary>
	public static void Release(ParticleSystem particleSystem, bool destroyWhenDone) {
		particleSystem.transform.SetParent(null);
		particleSystem.Play();
		if (!destroyWhenDone) return;
		new Delay(particleSystem.startLifetime, particleSystem.Stop);
		Object.Destroy(particleSystem.gameObject, particleSystem.startLifetime * 2);
	}
}
