/*
 * Sets the local scale once, using one random factor shared by all three axes between minScale and
 * maxScale.
 */
using UnityEngine;

public class RandomScale : MonoBehaviour {
	public Vector3 minScale;
	public Vector3 maxScale;

	private void Start () {
		transform.localScale = Vector3.Lerp(minScale, maxScale, Random.value);
	}
}
