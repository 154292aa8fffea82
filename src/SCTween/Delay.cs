using System;

namespace SCTween
{

/// <summary>
/// Calls the action once, after the duration.
/// </summary>
public class Delay : Steppable {

	private float timeLeft;
	private Action action;
	private bool complete;

	public Delay(float duration, Action action) {
		timeLeft = duration;
		this.action = action;
		Stepper.Add(this);
	}

	public void Step(float time) {
		timeLeft -= time;
		if (timeLeft > 0) return;
		complete = true;
		action();
	}

	public bool IsComplete() {
		return complete;
	}
}

}
