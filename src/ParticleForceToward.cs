/*
 * Pulls each particle handed to Apply toward a target transform, as one of the forces a
 * ParticleForces component runs over its particle buffer each fixed step. Start squares the
 * destroy and radius thresholds once, so Apply compares squared distances without a square root.
 * Start also caches the target position unless movingTarget asks Apply to refresh it for every
 * particle. Particles that come inside destroyDistance have their lifetime cut to destroyLifetime
 * and are reported through onParticleDestroy.
 */
using System;
using UnityEngine;

public class ParticleForceToward : ParticleForces.ParticleForce {

	public Transform target;
	public float maxVelocityDelta = 1;
	public float force = 1;
	public float damping = 1;
	public float destroyDistance;
	public float destroyLifetime;
	public bool movingTarget = true;
	public bool local;
	public bool invertDistanceExponent = true;
	public float distanceExponent = 0.5f;
	public float onlyWithinLifetime = Mathf.Infinity;
	public float onlyWithinRadius;
	public Action<ParticleSystem.Particle> onParticleDestroy;
	public float filterByRandom;
	private Vector3 targetPosition;
	private float destroyDistanceSqr;
	private float onlyWithinRadiusSqr;

	private void Start() {
		if (!movingTarget) UpdateTargetPosition();
		destroyDistanceSqr = Mathf.Pow(destroyDistance, 2);
		onlyWithinRadiusSqr = Mathf.Pow(onlyWithinRadius, 2);
	}

	public override void Apply(ref ParticleSystem.Particle particle, float time) {
		// randomSeed is a uint, so filterByRandom is the share of the seed range to skip: 0.25
		// skips seeds below a quarter of 0xFFFFFFFF, and 0 lets every particle through.
		if(particle.randomSeed < filterByRandom * 0xFFFFFFFF) return;
		if (movingTarget) UpdateTargetPosition();
		float distSqr = (particle.position - targetPosition).SqrMagnitude();
		bool outsideRadius = onlyWithinRadiusSqr > 0 && distSqr > onlyWithinRadiusSqr;
		// A radius of 0 or less turns the radius test off, and onlyWithinLifetime defaults to
		// infinity. Particles whose lifetime value is above onlyWithinLifetime are left alone.
		if (outsideRadius || particle.lifetime > onlyWithinLifetime) return;
		if (distSqr < destroyDistanceSqr) {
			// Min keeps a particle that is already nearer expiry from gaining time. The particle
			// is still damped and pulled below, because Apply does not return here.
			particle.lifetime = Mathf.Min(destroyLifetime, particle.lifetime);
			if (onParticleDestroy != null) onParticleDestroy(particle);
		}
		// Damping scales with the step: damping 1 with time 0.02 removes 2% of the velocity.
		particle.velocity -= particle.velocity * (damping * time);
		Vector3 delta = particle.position - targetPosition;
		Vector3 acceleration;
		// distSqr is the squared distance, so exponent 0.5 divides delta by its length: delta length 4 gives
		// 16^0.5 = 4, a pull of force * time whatever the range.
		if (invertDistanceExponent) acceleration = -delta * (1 / Mathf.Pow(distSqr, distanceExponent)) * force * time;
		else acceleration = -delta * (Mathf.Pow(distSqr, distanceExponent)) * force * time;
		// Bounds the velocity change per call to maxVelocityDelta, however strong the distance
		// term makes the pull near the target.
		acceleration = Vector3.ClampMagnitude(acceleration, maxVelocityDelta);
		particle.velocity += acceleration;
	}

	private void UpdateTargetPosition() {
		// With local set, the target is expressed in this object's space so it can be compared
		// with particle positions held in that space.
		if (local) targetPosition = transform.InverseTransformPoint(target.position);
		else targetPosition = target.position;
	}
}
