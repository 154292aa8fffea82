using UnityEngine;

[RequireComponent(typeof(Animation))]
public class PlayerRobot : MonoBehaviour {

    /// <summary>
    /// Plays the kick animation, the robot's Animation.
    /// </summary>
    public void Kick() {
        GetComponent<Animation>().Play();
    }
}
