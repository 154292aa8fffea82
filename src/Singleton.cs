using UnityEngine;

/// <summary>
/// The object whose Awake ran last is the static instance of T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T> {

	public static T instance;

	protected virtual void Awake() {
		instance = (T)this;
	}
}
