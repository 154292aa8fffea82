using System;
using UnityEngine;

/// <summary>
/// Keeps the singletons object across level loads and announces each load.
/// </summary>
public class App : MonoBehaviour {

	public static event Action onSceneLoad;

	private void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	private void OnLevelWasLoaded(int level) {
		if (onSceneLoad != null) onSceneLoad();
	}
}
