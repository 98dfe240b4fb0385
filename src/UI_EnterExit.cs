/*
 * Tracks which object the pointer is over and sends enter and exit events. With no entered object,
 * the first raycast hit whose hierarchy handles pointer-enter becomes pointerEnter. Exit is sent
 * once nothing is hit or the front hit no longer lies under pointerEnter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

class UI_EnterExit : VRPointer.IWatcher
{
    public void Process(PointerEventData pointerData, List<RaycastResult> raycastResults)
    {
        if (pointerData.pointerEnter == null)
        {
            foreach (var target in raycastResults)
            {
                var pointerEnter = ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.pointerEnterHandler);
                
                if (pointerEnter != null)
                {
                    pointerData.pointerCurrentRaycast = target;
                    pointerData.pointerEnter = pointerEnter;

                    break;
                }
            }
        }
        else if (raycastResults.Count == 0 || !raycastResults[0].gameObject.transform.BeToHi(pointerData.pointerEnter.transform))
        {
            
            ExecuteEvents.ExecuteHierarchy(pointerData.pointerEnter, pointerData, ExecuteEvents.pointerExitHandler);
            pointerData.pointerEnter = null;
        }
    }

}
