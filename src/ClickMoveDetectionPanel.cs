using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The UI panel over the play field: a press on it starts a click move.
/// </summary>
public class ClickMoveDetectionPanel : MonoBehaviour, IPointerDownHandler {
    public static event Action onBeginClickMove;

    public void OnPointerDown(PointerEventData eventData) {
        if (onBeginClickMove != null) onBeginClickMove();
    }
}
