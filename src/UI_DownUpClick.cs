/*
 * Turns the controller's trigger or axis button into Unity UI press, click and release events on
 * each call. With nothing pressed, a held button sends pointer-down through the raycast hits in
 * order, and the first object that handles it becomes pointerPress. Once something is pressed,
 * letting go fires a click and then pointer-up. Staying held but moving off the pressed object
 * sends pointer-up with no click.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;

public class UI_DownUpClick : VRPointer.IWatcher
{
    public void Process(PointerEventData pointerData, List<RaycastResult> raycastResults)
    {
        pointerData.eligibleForClick = (ShowLine.isTriggerPressed || ShowLine.isAxisPressed);
        if (pointerData.pointerPress == null)//没有处于按下的状态
        {
            if (pointerData.eligibleForClick)//是否是（按下/抬起）状态
            {
                // rawPointerPress is the front hit even when no object in the hits handles
                // pointer-down.
                pointerData.rawPointerPress = raycastResults.Count == 0 ? null : raycastResults[0].gameObject;
                foreach (var target in raycastResults)
                {
                    var newPointPressTarget = ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.pointerDownHandler);
                    if (newPointPressTarget != null)
                    {
                        pointerData.pointerPressRaycast = target;
                        pointerData.pointerPress = newPointPressTarget;
                        pointerData.pressPosition = pointerData.position;
                        break;
                    }
                }
            }
        }
        else//处于按下状态
        {
            if (pointerData.eligibleForClick == false)//抬起
            {
               
                // The click goes before pointer-up, which also runs below because eligibleForClick
                // is already false.
                ExecuteEvents.ExecuteHierarchy(pointerData.pointerPress, pointerData, ExecuteEvents.pointerClickHandler);
            }
            else
            {
                // While the button is still held, the press survives only if some hovered object
                // lies under the pressed one.
                pointerData.eligibleForClick = false;
                foreach (var target in pointerData.hovered)
                {
                   
                    if (target.transform.BeToHi(pointerData.pointerPress.transform))
                    {
                        pointerData.eligibleForClick = true;
                    }
                }
            }

            if (pointerData.eligibleForClick == false)
            {
                ExecuteEvents.ExecuteHierarchy(pointerData.pointerPress, pointerData, ExecuteEvents.pointerUpHandler);
                pointerData.pointerPress = null;
                pointerData.rawPointerPress = null;
                pointerData.rawPointerPress = null;
            }
        }
    }
}
