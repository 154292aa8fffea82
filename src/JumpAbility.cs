/*
 * Lets the player robot jump to a point picked with the cursor. While the ability is targeting,
 * each frame places the jumpDestination marker at the cursor's ground position, clamped to Range
 * from this object, and a click-move event then activates it. Activation builds a Bezier from here
 * to the marker, and a coroutine moves the player along it over JumpTime seconds with its
 * navigator locked and its rigidbody kinematic. On landing it briefly enables the
 * JumpAbilityEffector collider, and the static IsJumping flag is set for the flight and cleared on
 * landing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpAbility : RoboAbility {
    [Header("Rocket Properties")]
    public float Range;
    public float JumpTime;
    public MoveTarget moveTarget;
    public Transform jumpDestination;
    public GroundActorNavigator PlayerActor;
    public JumpAbilityEffector Effector;
    public static bool IsJumping;

    private void OnEnable() {
        ClickMoveDetectionPanel.onBeginClickMove += OnClick;
    }

    private void OnDisable() {
        ClickMoveDetectionPanel.onBeginClickMove -= OnClick;
    }

    private void Awake() {
        // Detached so the marker is placed in world space and does not follow this object's
        // movement or rotation.
        jumpDestination.transform.SetParent(null);
        moveTarget = FindObjectOfType<MoveTarget>();
        PlayerActor = GameObject.FindGameObjectWithTag("Player").GetComponent<GroundActorNavigator>();
    }

    protected override void OnUpdate() {
        if (State == AbilityState.TARGETING) {
            UpdateTargeting();
        }
    }

    private void UpdateTargeting() {
        var mousepos = moveTarget.transform.position;
        mousepos.y = 0;
        Vector3 dir = mousepos - transform.position;
        dir.y = 0;
        // Clamps the horizontal reach. With Range 5 and the cursor 12 units away, dir keeps its
        // heading but shrinks to length 5, and the destination keeps this object's height because
        // dir.y is zero.
        if (dir.magnitude > Range) {
            dir = dir.normalized * Range;
        }

        var dest = transform.position + dir;
        jumpDestination.position = dest;
    }

    private void OnClick() {
        if (State == AbilityState.TARGETING) {
            Activate();
        }
    }

    #region Overrides of RoboAbility
    protected override void OnTriggered() { }
    protected override void OnBeganTargeting() {
        jumpDestination.gameObject.SetActive(true);
    }

    protected override void OnReady() {
        jumpDestination.gameObject.SetActive(false);
    }

    protected override void OnActivated() {
        jumpDestination.gameObject.SetActive(false);
        // Cancels an earlier jump or landing sequence that is still running before a new one
        // starts.
        StopAllCoroutines();
        Vector3 p1 = transform.position;
        Vector3 p2 = jumpDestination.transform.position;
        Vector3 offset = p2 - p1;
        Vector3 currHandle = offset.normalized + new Vector3(0, 10, 0);
        Vector3 destHandle = -offset.normalized + new Vector3(0, 10, 0);
        Bezier bez = new Bezier(p1, currHandle, destHandle, p2);
        StartCoroutine(JumpRoutine(bez));
    }

    private IEnumerator JumpRoutine(Bezier bez) {
        PlayerActor.locked = true;

        Rigidbody rb = PlayerActor.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;

        IsJumping = true;

        float time = 0;
        float duration = JumpTime;
        // MoveTowards never overshoots, so time lands exactly on duration and the loop ends with t
        // at 1. With JumpTime 0.5 and 0.2-second frames, t runs 0.4, 0.8, 1.
        while (time != duration) {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            float t = time / duration;
            PlayerActor.transform.position = bez.GetPointAtTime(t);
            yield return null;
        }

        PlayerActor.locked = false;
        rb.isKinematic = false;
        Effector.gameObject.SetActive(true);
        // The collider stays on for two physics steps so trigger contacts at the landing spot are
        // reported, and then the effector object stays active one more second before it is hidden.
        Effector.GetComponent<Collider>().enabled = true;
        IsJumping = false;
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        Effector.GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(1);
        Effector.gameObject.SetActive(false);
    }
    #endregion
}
