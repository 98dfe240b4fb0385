/*
 * Drives Unity UI drag events from the controller; a drag counts only while the trigger or axis
 * button is held and the pointer delta is nonzero. With no drag target, each raycast hit in turn
 * gets initialize-potential-drag, begin-drag and drag until one handles drag, and that object
 * becomes pointerDrag. An active drag keeps going while a hovered object lies under pointerDrag.
 * Otherwise it ends with end-drag and a drop sent to every raycast hit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_Drag : VRPointer.IWatcher
{
    public void Process(PointerEventData pointerData, List<RaycastResult> raycastResults)
    {
        // A held button with zero delta counts as not dragging, so holding still ends an active
        // drag.
        pointerData.dragging = (ShowLine.isTriggerPressed || ShowLine.isAxisPressed) && pointerData.delta != Vector2.zero;
        if (pointerData.pointerDrag == null)
        {
            if (pointerData.dragging)
            {
                foreach (var target in raycastResults)
                {
                    // This is set before each candidate's handlers run, so it ends as the accepted
                    // hit, or the last hit if none accepts.
                    pointerData.pointerPressRaycast = target;
                    ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.initializePotentialDrag);
                    ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.beginDragHandler);
                    var pointerDrag = ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.dragHandler);
                    if (pointerDrag != null)
                    {
                        pointerData.pointerDrag = pointerDrag;
                        break;
                    }
                }
            }
        }
        else
        {
            if (pointerData.dragging)
            {
                pointerData.dragging = false;
                foreach (var target in pointerData.hovered)
                {
                    if (target.transform.BeToHi(pointerData.pointerDrag.transform))
                    {
                        pointerData.dragging = true;
                    }
                }
            }

            if (pointerData.dragging == false)
            {
                ExecuteEvents.ExecuteHierarchy(pointerData.pointerDrag, pointerData, ExecuteEvents.endDragHandler);
                foreach (var target in raycastResults)
                {
                    ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.dropHandler);
                }
                pointerData.pointerDrag = null;

            }
            else
            {
                ExecuteEvents.ExecuteHierarchy(pointerData.pointerDrag, pointerData, ExecuteEvents.dragHandler);
            }
        }
    }
}
