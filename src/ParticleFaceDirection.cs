/*
 * Rotates each particle to match its direction of travel in the XY plane.
 */
using UnityEngine;

public class ParticleFaceDirection : ParticleForces.ParticleForce
{
    public float offset;

    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        // want the angle formed from velocity
        float angle = Mathf.Atan2(particle.velocity.x, particle.velocity.y) * Mathf.Rad2Deg;
        // Atan2(x, y) measures from +Y toward +X, so velocity (1, 0) gives 90 degrees before
        // offset is added.
        particle.rotation = angle + offset;
    }
}
