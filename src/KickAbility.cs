/*
 * A kick with no targeting phase. Triggering activates it at once: the robot's kick plays, and
 * after DelayDuration the KickAbilityEffector is enabled for KickDuration seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KickAbility : RoboAbility {
    [Header("Kick Properties")]
    public PlayerRobot robot;
    public KickAbilityEffector Effector;
    public float DelayDuration = .37f;
    public float KickDuration = .4f;


    #region Overrides of RoboAbility
    protected override void OnTriggered() {
        Activate();
    }

    protected override void OnActivated() {
        // A repeat kick restarts the timing rather than running two sequences that both toggle the
        // effector.
        StopAllCoroutines();
        StartCoroutine(KickRoutine());
    }

    private IEnumerator KickRoutine() {
        robot.Kick();
        yield return new WaitForSeconds(DelayDuration);
        Effector.gameObject.SetActive(true);
        yield return new WaitForSeconds(KickDuration);
        Effector.gameObject.SetActive(false);
    }

    #endregion
}
