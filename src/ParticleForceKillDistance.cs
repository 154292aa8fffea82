/*
 * Shortens the lifetime of particles whose position lies at least destroyDistance from the origin.
 * It reports them through a static event shared by every instance.
 */
using UnityEngine;
using System;

public class ParticleForceKillDistance : ParticleForces.ParticleForce
{
    public static event System.Action<ParticleForceKillDistance, ParticleSystem.Particle> onParticleDestroy;

    public float destroyDistance;
    public float destroyLifetime;
    private float destroyDistanceSqr;

    void Awake()
    {
        SetDestroyDistance(destroyDistance);
    }

    public override void Apply(ref ParticleSystem.Particle particle,  float time)
    {
        float disSquared = Vector3.SqrMagnitude(particle.position);
        if(disSquared >= destroyDistanceSqr)
        {
            // Min only ever shortens lifetime; the event fires on every call while the particle
            // stays that far out.
            particle.lifetime = Mathf.Min(destroyLifetime, particle.lifetime);
            if(onParticleDestroy != null)
                onParticleDestroy(this, particle);
        }
    }

    /// <summary>
    /// Keeps the squared threshold in step with destroyDistance; after Awake, change the distance
    /// through this method.
    /// </summary>
    public void SetDestroyDistance(float destroyDistance)
    {
        this.destroyDistance = destroyDistance;
        this.destroyDistanceSqr = destroyDistance * destroyDistance;
    }
}
