/*
 * Stores released items in a list for reuse. Take calls the provider function only when the list
 * is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool<T> {

	protected List<T> objects;
	protected Func<T> provider;

	public Pool(Func<T> provider) {
		if (provider == null) throw new ArgumentNullException("Pool provider function");
		objects = new List<T>();
		this.provider = provider;
	}

	public int count {
		get { return objects.Count; }
	}

	public T Take(bool random = false) {
		T o;
		if (objects.Count > 0) {
			int i = 0;
			// With random set, any stored item can be picked. Otherwise index 0 is taken, so the
			// earliest release comes back first.
			if (random) i = UnityEngine.Random.Range(0, objects.Count);
			o = objects[i];
			objects.RemoveAt(i);			
		}
		else o = provider();
		return o;
	}

	public void Release(T item) {
		objects.Add(item);
	}

	public void Clear() {
		objects.Clear();
	}

	public bool Contains(T item) {
		return objects.Contains(item);
	}
}
