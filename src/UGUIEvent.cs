using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises the pointer click, down and up that reach its object.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public Action<PointerEventData> onPointerClick;
    public Action<PointerEventData> onPointerDown;
    public Action<PointerEventData> onPointerUp;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onPointerClick != null)
            onPointerClick(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
            onPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
            onPointerUp(eventData);
    }
}
