/*
 * Whenever the scroll delta is nonzero, sends a scroll event up the hierarchy of every raycast
 * hit, so several overlapping objects can each scroll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class UI_Scroll : VRPointer.IWatcher
{
    public void Process(PointerEventData pointerData, List<RaycastResult> raycastResults)
    {
        foreach (var target in raycastResults)
        {
            if (pointerData.scrollDelta != Vector2.zero)
            {
                ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.scrollHandler);
            }
        }
    }
}
