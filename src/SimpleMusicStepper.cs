using UnityEngine;

public class SimpleMusicStepper : MonoBehaviour {
}
