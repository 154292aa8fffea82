/*
 * Damage zone switched on when a jump lands. Each HasHealth collider that enters the trigger gets
 * the base Effect, an extra distance-scaled amount and a played explosion, and, if it has a
 * Rigidbody, an impulse from a point two units below the centre.
 */
using UnityEngine;
using System.Collections;

public class JumpAbilityEffector : HealthEffector {
    public float ExplosionRadius;
    public float ExplosionForce;
    public ParticleSystem explosionParticles;
    public float ProximityHealthEffect;
    private float rSq;

    private void Awake() {
        // Computed once here, so a later change to ExplosionRadius does not reach the falloff.
        rSq = ExplosionRadius * ExplosionRadius;
    }

    protected void OnTriggerEnter(Collider collider) {
        HasHealth h = collider.GetComponent<HasHealth>();
        if (h) {
            Effect(h);
            // The full ProximityHealthEffect at the centre, falling to none at the radius. It is
            // applied on top of the Effect call above.
            var health = (rSq - (h.transform.position - transform.position).sqrMagnitude)/rSq * ProximityHealthEffect;
            // Example: radius 4, target 2 away and ProximityHealthEffect 10 give (16 - 4) / 16 ×
            // 10 = 7.5, which rounds to 8.
            h.EffectHealth(Mathf.RoundToInt(health), this);
            explosionParticles.Play();
            Rigidbody r = collider.GetComponent<Rigidbody>();
            if (r) {
                r.AddExplosionForce(ExplosionForce, new Vector3(transform.position.x, transform.position.y - 2, transform.position.z), ExplosionRadius, 3f, ForceMode.Impulse);
            }
        }
    }

    public void Explode() { }

    private IEnumerator ExplodeRoutine() {
        yield break;
    }
}
