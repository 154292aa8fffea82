/*
 * Raycasts along this object's right axis, or the axis captured in Awake, into a hit buffer sized
 * by maxHits. Every Check casts again with no caching and returns how many hits were written.
 */
using UnityEngine;

public class RayCheck2d : MonoBehaviour {

	public LayerMask layerMask;
	public float distance = 1;
	public int maxHits = 10;
	public bool keepStartDirection;
	protected RaycastHit2D[] hitInfo;
	private Vector3 startDirection;

	/// <summary>
	/// Reads slot 0 of the field buffer. After a Check with no hits, that slot still holds whatever
	/// was written there before.
	/// </summary>
	public RaycastHit2D firstHit { get { return hitInfo[0]; } }
	public Vector2 end { get { return (Vector2)transform.position + direction * distance; } }
	private Vector2 direction {
		get {
			if (keepStartDirection) return startDirection;
			return transform.right;
		}
	}

	private void Awake() {
		if (keepStartDirection) startDirection = transform.right;
		hitInfo = new RaycastHit2D[maxHits];
	}

	/// <summary>
	/// The number of hits is limited by the array passed in; the overload with no arguments reuses
	/// the field buffer.
	/// </summary>
	public int Check (RaycastHit2D[] hitInfo) {
		return Physics2D.RaycastNonAlloc(transform.position, direction, hitInfo, distance, layerMask);
	}

	public int Check () {
		return Check(hitInfo);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Vector3 point = transform.position;
		Gizmos.DrawRay(point, direction * distance);
	}
}
