/*
 * Removes all live particles when this object is disabled.
 */
using UnityEngine;

public class ParticleClearOnDisable : MonoBehaviour
{
    void OnDisable()
    {
        GetComponent<ParticleSystem>().Clear();
    }
}
