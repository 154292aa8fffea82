using UnityEngine;
using System;

public class OnDestroyProvider : MonoBehaviour
{
    public event System.Action onDestroy;
    /// <summary>
    /// Raises onDestroy only when called explicitly; nothing here hooks it to Unity's OnDestroy.
    /// </summary>
    public void Destroy()
    {
        if(onDestroy != null)
            onDestroy();
    }
}
