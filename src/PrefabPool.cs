/*
 * Pools prefab instances on a scene object through a Pool whose provider is NewGameObject. Awake
 * adds any prefabs loaded from the Resources path to the inspector list. Start instantiates
 * preCache instances, parents them here and releases them deactivated. Take and Release switch the
 * instance's game object on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool<T> : MonoBehaviour where T : Behaviour {

	public string path;
	public List<T> prefabs;
	public int preCache;
	private Pool<T> pool;

	public int count { get { return pool.count; } }

	protected virtual T NewGameObject() { return Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Count)]); }

	protected virtual void Awake() {
		pool = new Pool<T>(NewGameObject);

		// Prefabs loaded from Resources are appended, so they share the random pick with the
		// inspector prefabs.
		if (!path.Trim().Equals(string.Empty)) foreach (T prefab in Resources.LoadAll<T>(path)) prefabs.Add(prefab);
	}

	private void Start() {
		for(int i = 0; i < preCache; i++) {
			T go = NewGameObject();
			// Only the precached instances are parented here; instances that the provider makes
			// later inside Take are not.
			go.transform.parent = transform;
			Release(go, true);
		}
	}

	public virtual T Take(bool random = true, bool activate = true) {
		T item = pool.Take(random);
		if (activate) item.gameObject.SetActive(true);
		return item;
	}

	public virtual void Release(T go, bool deactivate = true) {
		if (deactivate) go.gameObject.SetActive(false);
		pool.Release(go);
	}

	public virtual void ReleaseAll() {
		// ReleaseAll reaches only instances that are children of this object. The Contains check
		// skips those already pooled, so none is stored twice.
		foreach (Transform child in transform) {
			T go = child.GetComponent<T>();
			if (!pool.Contains(go)) Release(go);
		}
	}
}
