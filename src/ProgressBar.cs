/*
 * Shows a progress value by scaling an Image along x, y or both, and tinting it from a gradient of
 * colors. progress is clamped to 0..1. Each Update moves smoothedProgress toward progress, passes
 * it through the selected ease, and uses the eased value for both the scale and the color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

	public Image progressPanel;
	public bool x = true;
	public bool y;
	public EaseSelection easing;
	public Color[] colors;
	public float smoothRate;
	public float startProgress;
	private float _progress;
	private float smoothedProgress;

	private float easedProgress { get { return EaseFunctions.getEaseForSelection(easing)(smoothedProgress); } }

	private Color progressColor {
		get {
			// With three colors and an eased value of 0.75, floatIndex is 1.5, so colors[1] and
			// colors[2] blend half and half. At an exact index, floor and ceil are equal and that
			// color is used as it is.
			float floatIndex = Mathf.Lerp(0, colors.Length - 1, easedProgress);
			int floorIndex = Mathf.FloorToInt(floatIndex);
			int ceilIndex = Mathf.CeilToInt(floatIndex);
			float subIndex = Mathf.InverseLerp(floorIndex, ceilIndex, floatIndex);
			return Color.Lerp(colors[floorIndex], colors[ceilIndex], subIndex);
		}
	}

	public float progress {
		get { return _progress; }
		set { _progress = Mathf.Clamp01(value); }
	}

	private void Awake() {
		progress = startProgress;
		smoothedProgress = startProgress;
	}

	private void Update() {
		// Each frame covers a deltaTime*smoothRate share of the remaining gap, because Mathf.Lerp
		// clamps its factor to 1. A rate of 0 or less snaps straight to the target.
		if (smoothRate > 0) smoothedProgress = Mathf.Lerp(smoothedProgress, progress, Time.deltaTime * smoothRate);
		else smoothedProgress = progress;
		Vector3 scale = progressPanel.transform.localScale;
		if (x) scale.x = easedProgress;
		if (y) scale.y = easedProgress;
		progressPanel.transform.localScale = scale;
		progressPanel.color = progressColor;
	}
}
