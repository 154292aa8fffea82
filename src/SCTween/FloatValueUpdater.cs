using System;

namespace SCTween
{

/// <summary>
/// Hands the value between from and to at the given percent to its action.
/// </summary>
public class FloatValueUpdater : ValueUpdater {

	private float from;
	private float to;
	private Action<float> onUpdate;

	public FloatValueUpdater(Action<float> onUpdate) {
		this.onUpdate = onUpdate;
	}

	public FloatValueUpdater(float from, float to, Action<float> onUpdate) : this(onUpdate) {
		setFromToValues(from, to);
	}

	public void setFromToValues(float from, float to) {
		this.from = from;
		this.to = to;
	}

	public void updateValue(float percent) {
		onUpdate(from + (to - from) * percent);
	}
}

}
