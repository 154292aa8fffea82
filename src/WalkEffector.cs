/*
 * Applies its health effect to any HasHealth object that enters its trigger, then gives that
 * object's rigidbody, if it has one, an explosion impulse from this position.
 */
using UnityEngine;


public class WalkEffector : HealthEffector
{
    
    public float ExplosionRadius;
    public float ExplosionForce;

    protected void OnTriggerEnter(Collider collider)
    {

        HasHealth hasHealth = collider.GetComponent<HasHealth>();

        if (hasHealth)
        {
            Effect(hasHealth);

            Rigidbody rb = collider.GetComponent<Rigidbody>();

            if (rb)
            {
                // The upwards modifier of 2 tilts the push so that targets are lifted.
                rb.AddExplosionForce(ExplosionForce, transform.position, ExplosionRadius, 2f, ForceMode.Impulse);
            }
        }
        
    }
}
