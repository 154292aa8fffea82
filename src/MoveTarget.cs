using UnityEngine;

/// <summary>
/// Follows the mouse's point on the ground plane y = 0.
/// </summary>
public class MoveTarget : MonoBehaviour {

    private void Update() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance;
        if (new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance)) {
            transform.position = ray.GetPoint(distance);
        }
    }
}
