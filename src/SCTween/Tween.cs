using System;

namespace SCTween
{

/// <summary>
/// Runs from the moment it is made: each frame the updater gets the eased fraction of the duration that has
/// passed, and at the end 1, then onComplete.
/// </summary>
public class Tween : Steppable {

	private ValueUpdater updater;
	private float duration;
	private Ease ease;
	private Action onComplete;
	private float time;
	private bool running = true;

	/// <summary>
	/// With updateNow the updater gets the start value at once, not on the next step.
	/// </summary>
	public Tween(ValueUpdater updater, float duration, Ease ease = null, Action onComplete = null, bool updateNow = false) {
		this.updater = updater;
		this.duration = duration;
		this.ease = ease;
		this.onComplete = onComplete;
		if (updateNow) updater.updateValue(Eased(0));
		Stepper.Add(this);
	}

	public bool isRunning {
		get { return running; }
	}

	private float Eased(float percent) {
		return ease == null ? percent : ease(percent);
	}

	public void Step(float deltaTime) {
		time += deltaTime;
		if (time >= duration) Finish();
		else updater.updateValue(Eased(time / duration));
	}

	public bool IsComplete() {
		return !running;
	}

	/// <summary>
	/// Jumps to the end at once.
	/// </summary>
	public void Finish() {
		running = false;
		updater.updateValue(1);
		if (onComplete != null) onComplete();
	}

	/// <summary>
	/// Stops where it is; callOnComplete calls onComplete too.
	/// </summary>
	public void Stop(bool callOnComplete) {
		running = false;
		if (callOnComplete && onComplete != null) onComplete();
	}
}

}
