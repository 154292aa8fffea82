/*
 * Forwards the trigger enter, exit and stay messages this object receives to callbacks that other
 * code can assign. A callback that has not been assigned is skipped.
 */
using UnityEngine;
using System;

public class TriggerEventProvider : MonoBehaviour {

	public Action<Collider> onTriggerEnter;
	public Action<Collider> onTriggerExit;
	public Action<Collider> onTriggerStay;

	private void OnTriggerEnter(Collider collider) {
		if (onTriggerEnter != null) onTriggerEnter(collider);
	}

	private void OnTriggerExit(Collider collider) {
		if (onTriggerExit != null) onTriggerExit(collider);
	}

	private void OnTriggerStay(Collider collider) {
		if (onTriggerStay != null) onTriggerStay(collider);
	}
}
