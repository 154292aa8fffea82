/*
 * Advances each particle's rotation by angular velocity times time, so 90 per second over 0.5 adds
 * 45.
 */
using UnityEngine;

public class ParticleForceSpin : ParticleForces.ParticleForce
{
    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        particle.rotation += particle.angularVelocity * time;
    }
}
