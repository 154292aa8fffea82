/*
 * Timed explosive shot that blows up after countdown seconds or on touching an object on
 * triggerOnLayerMask. The blast reaches every collider within explosionRadius on any layer. It
 * applies the base Effect to those with HasHealth and an upward-biased impulse to those with a
 * Rigidbody, then releases its particle systems and destroys itself.
 */
using System;
using Object = UnityEngine.Object;

namespace UnityEngine {
    public class Slug : HealthEffector {
        public float countdown = 2f; // time before explosion
        public float explosionRadius;
        public float explosionForce;
        public LayerMask triggerOnLayerMask;
        public ParticleSystem explosionParticles;
        public ParticleSystem trailParticles;

        private void Update() {
            // The countdown keeps running after the blast until the deferred destroy; the exploded
            // flag stops a repeat.
            countdown -= Time.deltaTime;
            if (countdown <= 0) {
                Explode();
            }
        }

        private bool exploded;

        public void Explode() {
            // Two colliders touched in one step would explode it twice before the deferred destroy.
            if (exploded) return;
            exploded = true;
            Collider[] cols = Physics.OverlapSphere(transform.position, explosionRadius);

            for (int i = 0; i < cols.Length; i++) {
                HasHealth h = cols[i].GetComponent<HasHealth>();
                if (h != null) {
                    Effect(h);
                }

                Rigidbody r = cols[i].GetComponent<Rigidbody>();
                if (r != null) {
                    r.AddExplosionForce(explosionForce, transform.position, explosionRadius, 3f, ForceMode.Impulse);
                }
            }
            
            XParticleSystem.Release(trailParticles, true);
            XParticleSystem.Release(explosionParticles, true);
            
            Destroy(gameObject);
        }

        protected void OnTriggerEnter(Collider collider) {
            if (triggerOnLayerMask.IncludesLayer(collider.gameObject)) {
                Explode();
            }
        }

        protected void OnCollisionEnter(Collision collision) {
            // Solid collisions go through the same layer check as trigger contacts.
            OnTriggerEnter(collision.collider);
        }
    }
}
