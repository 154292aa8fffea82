/*
 * Adds accelerationY times time to each particle's vertical velocity.
 */
using UnityEngine;

public class ParticleForceGravity : ParticleForces.ParticleForce
{
    public float accelerationY;

    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        // Velocity is copied, changed and written back because the property returns a struct
        // value.
        Vector3 velocity = particle.velocity;
        velocity.y += accelerationY * time;
        particle.velocity = velocity;
    }
}
