/*
 * Sets the static flag Lab3D.isMouseCtrlButton to true whenever a pointer is pressed on this UI
 * object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class _JDUIButtonDown : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Lab3D.isMouseCtrlButton = true;
    }
}
