/*
 * Pins particles to a plane by fixing one coordinate and zeroing velocity along that axis.
 */
using UnityEngine;

public class ParticleForceLimitAxis : ParticleForces.ParticleForce
{
    public enum Axis
    {
        /// <summary>
        /// Z is first, so a newly added component defaults to flattening the Z axis.
        /// </summary>
        Z,
        Y,
        X
    }

    public Axis axis;
    public bool local;

    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        Vector3 pos = particle.position;
        Vector3 velocity = particle.velocity;

        if(axis == Axis.Z)
        {
            // Local mode sets the coordinate to 0; otherwise it takes the particle system
            // transform's world coordinate on that axis.
            if(local)
            {
                pos.z = 0;
            }
            else
            {
                pos.z = GetComponent<ParticleSystem>().transform.position.z;
            }
            // Zeroing this velocity component keeps the particle from drifting off the plane
            // before the next call.
            velocity.z = 0;
        }
        else if(axis == Axis.Y)
        {
            if(local)
            {
                pos.y = 0;
            }
            else
            {
                pos.y = GetComponent<ParticleSystem>().transform.position.y;
            }
            velocity.y = 0;
        }
        else
        {
            if(local)
            {
                pos.x = 0;
            }
            else
            {
                pos.x = GetComponent<ParticleSystem>().transform.position.x;
            }
            velocity.x = 0;
        }

        particle.position = pos;
        particle.velocity = velocity;
    }
}
