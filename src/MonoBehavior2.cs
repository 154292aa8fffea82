/*
 * Lets subclasses react to disable and destroy only outside application shutdown.
 * OnApplicationQuit sets isQuitting, after which OnDisable and OnDestroy skip the NotQuit hooks.
 */
using UnityEngine;

public class MonoBehavior2 : MonoBehaviour
{
    protected bool isQuitting = false;

    protected virtual void OnApplicationQuit()
    {
        isQuitting = true;
    }

    protected virtual void OnDisable()
    {
        if(!isQuitting)
        {
            OnDisableNotQuit();
        }
    }

    protected virtual void OnDestroy()
    {
        if(!isQuitting)
        {
            OnDestroyNotQuit();
        }
    }

    protected virtual void OnDestroyNotQuit()
    {
        //override me
    }

    protected virtual void OnDisableNotQuit()
    {
        //override me
    }
}
