using UnityEngine;

/// <summary>
/// Health that effects are added to; at zero the object's Killable is killed.
/// </summary>
public class HasHealth : MonoBehaviour {
    public int health = 100;

    public void EffectHealth(int change, HealthEffector effector) {
        health += change;
        effector.AnnounceEffect(change, this);
        if (health <= 0) {
            Killable killable = GetComponent<Killable>();
            if (killable) killable.Kill();
        }
    }
}
