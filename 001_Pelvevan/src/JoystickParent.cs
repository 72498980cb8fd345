/*
 * The on-screen joystick: pressed and dragged, it raises onPressing every frame with the drag's
 * direction from where it was pressed (its length at most 1 at radius), until it is let go.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickParent : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public static Action<Vector2, JoyType> onPressing;

    public JoyType joyType = JoyType.LEFT;
    public float radius = 100f;
    public RectTransform handle;

    bool isPressing;
    Vector2 pressPos;
    Vector2 dir;

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;
        pressPos = eventData.position;
        dir = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        var offset = eventData.position - pressPos;
        if (offset.magnitude > radius)
        {
            offset = offset.normalized * radius;
        }
        dir = offset / radius;
        if (handle != null)
        {
            handle.anchoredPosition = offset;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
        dir = Vector2.zero;
        if (handle != null)
        {
            handle.anchoredPosition = Vector2.zero;
        }
    }

    void Update()
    {
        if (isPressing && onPressing != null)
        {
            onPressing(dir, joyType);
        }
    }
}
