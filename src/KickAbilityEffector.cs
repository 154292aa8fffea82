/*
 * Hit zone for the kick. Each HasHealth collider entering the trigger gets the base Effect and, if
 * it has a Rigidbody, an explosion impulse from this object's centre. The two walk effectors are
 * switched off while this object is active and back on when it is disabled.
 */
using UnityEngine;

public class KickAbilityEffector : HealthEffector {
    public float ExplosionRadius;
    public float ExplosionForce;
    public HealthEffector WalkEffector1;
    public HealthEffector WalkEffector2;

    private void OnEnable() {
        WalkEffector1.gameObject.SetActive(false);
        WalkEffector2.gameObject.SetActive(false);
    }

    private void OnDisable() {
        WalkEffector1.gameObject.SetActive(true);
        WalkEffector2.gameObject.SetActive(true);
    }

    protected void OnTriggerEnter(Collider collider) {
        var health = collider.GetComponent<HasHealth>();
        if (health) {
            Effect(health);
            Rigidbody r = collider.GetComponent<Rigidbody>();
            if (r) {
                r.AddExplosionForce(ExplosionForce, transform.position, ExplosionRadius, 2f, ForceMode.Impulse);
            }
        }
    }
}
