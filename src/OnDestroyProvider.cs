/*
 * Raises onDestroy when this object is destroyed, if anything has subscribed.
 */
using UnityEngine;
using System;

public class OnDestroyProvider : MonoBehaviour
{
    public event System.Action onDestroy;
    public void OnDestroy()
    {
        if(onDestroy != null)
            onDestroy();
    }
}
