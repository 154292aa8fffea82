/*
 * Holds a boolean that flips on request and reports the new value to onToggle listeners. Nothing
 * flips while enabled is false, and silent calls skip the listeners.
 */
using System;

public class Toggler {

	private bool _toggled;
	public bool enabled = true;
	public event Action<bool> onToggle;

	public Toggler(Action<bool> onToggle = null, bool startState = true) {
		_toggled = startState;
		if (onToggle != null) this.onToggle += onToggle;
	}

	public bool toggled { get { return _toggled; } }

	public bool Toggle(bool silently = false) {
		if (!enabled) return false;
		_toggled = !_toggled;
		if (onToggle != null && !silently) onToggle(_toggled);
		return true;
	}

	public bool SetToggled(bool toggled, bool silently = false) {
		// Returns true only when the state actually changed. A matching state, or a disabled
		// toggler, gives false.
		if (toggled != _toggled) return Toggle(silently);
		return false;
	}

	public void AddToggleListener(Action<bool> onToggle) {
		this.onToggle += onToggle;
	}
}
