/*
 * Damps linear and angular velocity in proportion to elapsed time.
 */
using UnityEngine;

public class ParticleForceDrag : ParticleForces.ParticleForce
{
    public float drag;
    public float angularDrag;

    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        // Drag 2 over time 0.1 scales velocity by 0.8.
        particle.velocity -= particle.velocity * (drag * time);
        particle.angularVelocity -= particle.angularVelocity * (angularDrag * time);
    }
}
