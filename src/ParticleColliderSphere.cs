/*
 * Particle force that treats target as a sphere at target.position plus offset. It kills particles
 * that enter the sphere and reports each hit through onParticleCollision.
 */
using System;
using UnityEngine;

public class ParticleColliderSphere : ParticleForces.ParticleForce
{
    public event Action<ParticleColliderSphere, ParticleSystem.Particle> onParticleCollision;

    public Transform target;
    public Vector3 offset;
    public bool destroyOnCollision = true;

    private float destroyDistanceSqr = 1;

    void Update()
    {
        // The radius comes from the x scale: scale 2 gives a squared threshold of 4, so particles
        // within 2 units collide.
        destroyDistanceSqr = target.localScale.x * target.localScale.x;
    }

    public override void Apply(ref ParticleSystem.Particle particle, float time)
    {
        if(!target.gameObject.activeInHierarchy)
        {
            return;
        }

        float distanceToTargetSqr = Vector3.SqrMagnitude(particle.position - (target.position + offset));

        if(distanceToTargetSqr <= destroyDistanceSqr)
        {
            OnParticleForceCollision(ref particle);
        }
    }

    protected virtual void OnParticleForceCollision(ref ParticleSystem.Particle particle)
    {
        if (destroyOnCollision)
            particle.lifetime = 0;

        // Subscribers receive a copy of the particle, whose lifetime is already 0 when
        // destroyOnCollision is set.
        if (onParticleCollision != null)
            onParticleCollision(this, particle);
    }
}
