/*
 * Jitters this object's local position around an anchor with Perlin noise. randomMotion scales the
 * offset and randomMotionFranticness sets its speed. Shake tweens both values over a duration, and
 * ShakeUp and ShakeDown ramp the motion up from zero or down to zero. The anchor is taken from the
 * local position in Start, so after moving the object call SetAnchor or ResetAnchor, or the shake
 * pulls it back.
 */
using UnityEngine;
using SCTween;
using System;

public class Shaker : MonoBehaviour {

	public bool shakeX = true;
	public bool shakeY = true;
	public bool shakeZ = false;
	public float randomMotion = 1;
	public float randomMotionFranticness = 1;
	public float perlinOffset;
	private Vector3 anchor;
	private Tween shakeTween;

	private void Start() {
		ResetAnchor();
	}

	private void Update() {
		if (randomMotion > 0 && randomMotionFranticness > 0) UpdatePosition();
	}

	private void UpdatePosition() {
		float time = (Time.time + perlinOffset) * randomMotionFranticness;
		// Each axis samples the noise at a shifted time, so the axes do not move together.
		float offsetTime1 = time - 0.5f;
		float offsetTime2 = time - 1.0f;
		Vector3 position = anchor;
		// Taking 0.5 from the noise, which lies roughly in 0..1, centres the offset: randomMotion
		// 2 moves about ±1.
		if (shakeX) position.x += (-0.5f + Mathf.PerlinNoise(time, time)) * randomMotion;
		if (shakeY) position.y += (-0.5f + Mathf.PerlinNoise(offsetTime1, offsetTime1)) * randomMotion;
		if (shakeZ) position.z += (-0.5f + Mathf.PerlinNoise(offsetTime2, offsetTime2)) * randomMotion;
		transform.localPosition = position;
	}

	public void SetRandomMotion(float randomMotion) {
		this.randomMotion = randomMotion;
		// The position is written at once. With motion 0 this puts the object back on the anchor,
		// and Update then stops writing.
		UpdatePosition();
	}

	public void ShakeUp(float duration, float motion, Ease ease = null, Action onComplete = null) {
		Shake(duration, 0, motion, randomMotionFranticness, randomMotionFranticness, ease, onComplete);
	}

	public void ShakeDown(float duration, float motion, Ease ease = null, Action onComplete = null) {
		Shake(duration, motion, 0, randomMotionFranticness, randomMotionFranticness, ease, onComplete);
	}

	public void Shake(float duration, float fromMotion, float toMotion, float fromFranticness, float toFranticness, Ease ease = null, Action onComplete = null) {
		if (shakeTween != null) {
			// A running shake stronger than both ends of the new one wins: calling ShakeUp(1, 0.5)
			// during a shake at 2 is ignored.
			if (shakeTween.isRunning && randomMotion > fromMotion && randomMotion > toMotion) return;
			shakeTween.Stop(false);
		}
		// A new noise offset makes each shake follow a different path.
		perlinOffset = UnityEngine.Random.value * 1000;
		randomMotion = fromMotion;
		shakeTween = new Tween(new FloatValueUpdater(0, 1, (newAmount) => {
			randomMotion = Mathf.Lerp(fromMotion, toMotion, newAmount);
			randomMotionFranticness = Mathf.Lerp(fromFranticness, toFranticness, newAmount);
		}), duration, ease);
		// onComplete runs from a separate Delay of the same duration rather than from the tween. A
		// shake ignored above never schedules it.
		if (onComplete != null) new Delay(duration, onComplete);
	}

	public void Finish() {
		if (!enabled) return;
		if (shakeTween != null && shakeTween.isRunning) shakeTween.Finish();
	}

	public void SetAnchor(Vector3 localPosition) {
		anchor = localPosition;
	}

	public void ResetAnchor() {
		SetAnchor(transform.localPosition);
	}
}
