using System.Collections.Generic;
using UnityEngine;

namespace SCTween
{

/// <summary>
/// Steps every running Steppable each frame. It makes itself when first needed and lives across level loads.
/// </summary>
public class Stepper : MonoBehaviour {

	private static Stepper instance;
	private List<Steppable> steppables = new List<Steppable>();

	public static void Add(Steppable steppable) {
		if (!instance) {
			instance = new GameObject("SCTween").AddComponent<Stepper>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.steppables.Add(steppable);
	}

	private void Update() {
		foreach (Steppable steppable in steppables.ToArray()) {
			if (!steppable.IsComplete()) steppable.Step(Time.deltaTime);
		}
		steppables.RemoveAll(steppable => steppable.IsComplete());
	}
}

}
