using UnityEngine;

/// <summary>
/// The sine curves and the power curves (2 quadratic, 3 cubic, 4 quartic), each from 0 to 1.
/// </summary>
public static class EaseFunctions {

	public static Ease getEaseForSelection(EaseSelection selection) {
		switch (selection) {
			case EaseSelection.EaseInSine: return t => 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EaseSelection.EaseOutSine: return t => Mathf.Sin(t * Mathf.PI / 2);
			case EaseSelection.EaseInOutSine: return t => (1 - Mathf.Cos(t * Mathf.PI)) / 2;
			case EaseSelection.EaseIn: return t => In(t, 2);
			case EaseSelection.EaseOut: return t => Out(t, 2);
			case EaseSelection.EaseInOut: return t => InOut(t, 2);
			case EaseSelection.EaseInCubic: return t => In(t, 3);
			case EaseSelection.EaseOutCubic: return t => Out(t, 3);
			case EaseSelection.EaseInOutCubic: return t => InOut(t, 3);
			case EaseSelection.EaseInQuart: return t => In(t, 4);
			case EaseSelection.EaseOutQuart: return t => Out(t, 4);
			case EaseSelection.EaseInOutQuart: return t => InOut(t, 4);
			default: return t => t;
		}
	}

	private static float In(float t, float power) {
		return Mathf.Pow(t, power);
	}

	private static float Out(float t, float power) {
		return 1 - Mathf.Pow(1 - t, power);
	}

	private static float InOut(float t, float power) {
		return t < 0.5f ? In(2 * t, power) / 2 : 1 - In(2 - 2 * t, power) / 2;
	}
}
