using UnityEngine;

public static class XLayerMask {

	public static bool IncludesLayer(this LayerMask mask, GameObject gameObject) {
		return (mask.value & 1 << gameObject.layer) != 0;
	}
}
