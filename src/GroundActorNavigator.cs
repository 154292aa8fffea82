using UnityEngine;

/// <summary>
/// Walks its actor over the ground to the point of the last click move, facing the way it goes, unless
/// locked.
/// </summary>
public class GroundActorNavigator : MonoBehaviour {
    public float speed = 4;
    public bool locked;
    private MoveTarget moveTarget;
    private Vector3 destination;

    private void Awake() {
        moveTarget = FindObjectOfType<MoveTarget>();
        destination = transform.position;
    }

    private void OnEnable() {
        ClickMoveDetectionPanel.onBeginClickMove += OnBeginClickMove;
    }

    private void OnDisable() {
        ClickMoveDetectionPanel.onBeginClickMove -= OnBeginClickMove;
    }

    private void OnBeginClickMove() {
        destination = moveTarget.transform.position;
    }

    private void Update() {
        if (locked) return;
        Vector3 direction = destination - transform.position;
        direction.y = 0;
        if (direction.magnitude < 0.01f) return;
        transform.rotation = Quaternion.LookRotation(direction);
        transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
    }
}
