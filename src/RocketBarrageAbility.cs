/*
 * Fires a timed volley of rockets at nearby targets when the ability is triggered. Triggering
 * activates the ability. Activation cancels any running volley and gathers targets from an overlap
 * sphere. With no targets it calls Ready; otherwise it starts a coroutine that waits ArmDuration,
 * alternates spawn points, aims rockets through the priority-sorted target list, then waits
 * DisarmDuration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RocketBarrageAbility : RoboAbility
{
    [Header("Rocket Properties")]
    public Transform SpawnPointL;
    [Header("Rocket Properties")]
    public Transform SpawnPointR;
    public int NumRockets = 8;
    public float TimeBetweenRockets;
    public float Range;
    public float ArmDuration;
    public float DisarmDuration;

    public Rocket RocketPrefab;

    public LayerMask TargetLayers;

    public bool Log;
    public GameObject player;


    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }
    protected override void OnTriggered()
    {
        Activate();
    }

    protected override void OnActivated()
    {
        // Stops a volley still in progress so two barrages never overlap.
        StopAllCoroutines();

        List<RocketTarget> targets = GetTargets();

        if (targets.Count == 0)
        {
            Ready();
        }
        else
        {
            StartCoroutine(BarrageRoutine(targets));
        }
    }

    IEnumerator BarrageRoutine(List<RocketTarget> targets)
    {
        if (Log)
        {
            Debug.Log("begin barrage");
        }

        yield return new WaitForSeconds(ArmDuration);

        for (int r = 0; r < NumRockets; r++)
        {
            // Even-numbered rockets spawn on the left and odd ones on the right, so rocket 3 comes
            // from SpawnPointR.
            Transform spawnTransform = r%2 ==0 ? SpawnPointL : SpawnPointR;

            Rocket newRocket = Instantiate(RocketPrefab, spawnTransform.position, spawnTransform.rotation) as Rocket;
            // Sets the player found in Awake as the rocket's effect source, so the prefab needs a
            // HealthEffector.
            newRocket.GetComponent<HealthEffector>().source = player;

            // Targets repeat in turn when there are more rockets than targets: with 8 rockets and
            // 3 targets, rocket 4 gets targets[1].
            RocketTarget target = targets[r % targets.Count];
            
            // A target destroyed since the scan tests false, and that rocket is left unlaunched.
            if (target)
                newRocket.Launch(target.transform);

            yield return new WaitForSeconds(TimeBetweenRockets);
        }

        yield return new WaitForSeconds(DisarmDuration);
    }

    public List<RocketTarget> GetTargets()
    {
        // Centres the search at ground height (y = 0) below the owner.
        Vector3 targetCenter = new Vector3(transform.position.x,0f,transform.position.z);


        Collider[] hits = Physics.OverlapSphere(targetCenter, Range, TargetLayers);

        List<RocketTarget> targets = new List<RocketTarget>();

        if (hits.Length == 0)
            return targets;

        for (int h = 0; h < hits.Length; h++)
        {
            RocketTarget target = hits[h].GetComponent<RocketTarget>();

            if (target)
            {
                targets.Add(target);
            }
        }

        // Sorts ascending, so priority-1 targets get the first rockets.
        targets = targets.OrderBy(t => t.Priority).ToList();

        if (Log)
            Debug.Log("targets found = " + targets.Count);

        return targets;
    }
}
