using System;
using UnityEngine;

public class Killable : MonoBehaviour {
    public event Action<Killable> onKilled;
    private bool killed;

    /// <summary>
    /// Raises onKilled once, then destroys the object.
    /// </summary>
    public void Kill() {
        if (killed) return;
        killed = true;
        if (onKilled != null) onKilled(this);
        Destroy(gameObject);
    }
}
