/*
 * Casts a ray from this object along its right axis, or a sphere when radius is positive, and
 * caches the hit. keepStartDirection keeps the right axis captured in Awake. The public Check
 * reuses the cached result within a frame, so several callers in one frame share a single physics
 * query.
 */
using UnityEngine;

public class RayCheck : MonoBehaviour {

	public LayerMask layerMask;
	public float distance = 1;
	public bool keepStartDirection;
	public float radius;
	private int previousFrameChecked;
	protected RaycastHit _hitInfo;
	private Vector3 startDirection;

	public RaycastHit hitInfo { get { return _hitInfo; } }
	public Vector3 end { get { return transform.position + direction * distance;  } }
	private Vector3 direction {
		get {
			if (keepStartDirection) return startDirection;
			return transform.right;
		}
	}

	private void Awake() {
		// Capturing the axis once keeps casts along the starting direction even after the object
		// rotates.
		if (keepStartDirection) startDirection = transform.right;
	}

	private bool Check (out RaycastHit hitInfo) {
		previousFrameChecked = Time.frameCount;
		if (radius > 0) return Physics.SphereCast(transform.position, radius, direction, out hitInfo, distance, layerMask);
		return Physics.Raycast(transform.position, direction, out hitInfo, distance, layerMask);
	}

	public bool Check () {
		// A cached hit with no collider means that frame's cast missed.
		if (previousFrameChecked >= Time.frameCount) return _hitInfo.collider != null;
		return Check(out _hitInfo);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Vector3 point = transform.position;
		Gizmos.DrawRay(point, direction * distance);
	}
}
