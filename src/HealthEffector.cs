using System;
using UnityEngine;

/// <summary>
/// Deals HealthEffect to the HasHealth it touches; a negative effect is damage. Subclasses with their own
/// OnTriggerEnter replace this one.
/// </summary>
public class HealthEffector : MonoBehaviour {
    public int HealthEffect;
    public GameObject source;
    public event Action<HasHealth> onEffect;
    public static event Action<int, HealthEffector, HasHealth> onAnyEffect;

    private void OnTriggerEnter(Collider collider) {
        HasHealth hasHealth = collider.GetComponent<HasHealth>();
        if (hasHealth) {
            Effect(hasHealth);
        }
    }

    protected void Effect(HasHealth hasHealth) {
        hasHealth.EffectHealth(HealthEffect, this);
        if (onEffect != null) onEffect(hasHealth);
    }

    /// <summary>
    /// Called by HasHealth for every change made for this effector.
    /// </summary>
    public void AnnounceEffect(int healthChange, HasHealth hasHealth) {
        if (onAnyEffect != null) onAnyEffect(healthChange, this, hasHealth);
    }
}
