/*
 * Marks an object as a rocket target and gives it a sorting priority.
 */
using UnityEngine;

public class RocketTarget : MonoBehaviour
{
    [Range(1f, 5f)]
    [Tooltip("1=highest 5=lowest")]
    public int Priority;
}
