/*
 * Homing missile that flies a Bezier curve from its launch point to a target whose position is
 * read again each frame, while its graphics child spirals around the path. It explodes, releasing
 * its particle systems and destroying itself, when the base HealthEffector raises onEffect or when
 * the target is gone and no RocketTarget lies within 10 units. Launch starts the flight, and a
 * retarget calls Launch again from the current position.
 */
using UnityEngine;
using System.Collections;

public class Rocket : HealthEffector {
    public AnimationCurve StrayStrenth;
    public AnimationCurve SpiralSpeed;
    public AnimationCurve FlySpeed;
    public AnimationCurve DurationCurve;
    public float SpiralSpeedMod;
    public float MaxStrayDistance;

    public Transform RocketGfx;
    public ParticleSystem explosionParticles;
    public ParticleSystem trailParticles;

    public LayerMask TargetLayers;

    private void Start() {
        
    }

    public float SeekTime = 2.0f;

    public void Launch(Transform target) {
        StopAllCoroutines();
        StartCoroutine(SeekRoutine(target));
        // Removed first, so a relaunch never adds the handler a second time.
        onEffect -= OnEffectHealth;
        onEffect += OnEffectHealth;
    }

    private bool exploded;

    private void Explode() {
        // Two targets touched in one step would explode it twice before the deferred destroy.
        if (exploded) return;
        exploded = true;
        onEffect -= OnEffectHealth;
        XParticleSystem.Release(trailParticles, true);
        XParticleSystem.Release(explosionParticles, true);
        Destroy(gameObject);
    }

    private void OnEffectHealth(HasHealth hasHealth) {
        Explode();
    }

    private IEnumerator SeekRoutine(Transform target) {
        Vector3 p1 = transform.position;
        // The start handle comes from the launch facing, eight units forward and one up; the end
        // handle is a fixed 10-unit lift.
        Vector3 h1 = transform.forward * 8 + Vector3.up;
        Vector3 p2 = target.position;
        Vector3 h2 = new Vector3(0, 10, 0);
        
        Bezier bez = new Bezier(p1, h1, h2, p2);
        float time = 0;
        // DurationCurve maps the launch distance to flight seconds, so a later move of the target
        // shifts the end point but not the duration.
        float duration = DurationCurve.Evaluate(Vector3.Distance(p1, p2));
        Vector3 prevPos = p1;
        // A random starting phase, so rockets launched together do not spiral in step.
        float spiralTime = Random.Range(0, 6.3f);
        while (time != duration) {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            float t = time / duration;
            if (!target) {
                bool gotTarget = GetNewTarget();
                if (!gotTarget) {
                    Explode();
                }

                // This routine ends either way. When a new target was found, Launch has already
                // started a fresh flight from here.
                yield break;
            }
            bez.p3 = target.position;
            // FlySpeed reshapes linear progress into a curve position, and the end point follows
            // the target so the rocket arrives wherever it has moved.
            Vector3 point = bez.GetPointAtTime(FlySpeed.Evaluate(t));
            transform.position = point;

            spiralTime += Time.deltaTime * SpiralSpeed.Evaluate(t);
            Vector3 spiralOffset = new Vector3(Mathf.Cos(spiralTime * SpiralSpeedMod), Mathf.Sin(spiralTime * SpiralSpeedMod), 0) * MaxStrayDistance * StrayStrenth.Evaluate(t);
            RocketGfx.localPosition = spiralOffset;
            
            // Facing comes from the graphics' world movement since the last frame, spiral
            // included, plus a 90-degree turn about Y.
            Vector3 dir = RocketGfx.position - prevPos;
            prevPos = RocketGfx.position;
            RocketGfx.rotation = Quaternion.LookRotation(dir) * Quaternion.Euler(0, 90, 0);
            yield return null;
        }
    }

    public bool GetNewTarget() {
        Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
        // The search is centred at ground height under the rocket, and the first collider carrying
        // a RocketTarget wins, in whatever order OverlapSphere returns them.
        Collider[] cols = Physics.OverlapSphere(pos, 10, TargetLayers);
        if (cols.Length == 0) {
            return false;
        }

        for (int i = 0; i < cols.Length; i++) {
            RocketTarget target = cols[i].GetComponent<RocketTarget>();
            if (target) {
                Launch(target.transform);
                return true;
            }
        }

        return false;
    }
}
