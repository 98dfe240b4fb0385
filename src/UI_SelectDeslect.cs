/*
 * Handles UI selection on each call while the trigger flag is set. It reads and writes the current
 * selection through delegates, so the selection state is held by whoever builds this watcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

class UI_SelectDeslect : VRPointer.IWatcher
{
    private Func<GameObject> m_onGetSelectObject;
    private Action<GameObject> m_onSetSelectObject;

    public UI_SelectDeslect(Func<GameObject> onGetSelectObject,
        Action<GameObject> onSetSelectObject
        )
    {
        m_onGetSelectObject = onGetSelectObject;
        m_onSetSelectObject = onSetSelectObject;
    }

    public void Process(PointerEventData pointerData, List<RaycastResult> raycastResults)
    {
        if (ShowLine.isTriggerPressed)
        {
            GameObject select = null;
            // The first hit whose hierarchy handles select becomes the new selection.
            foreach (var target in raycastResults)
            {
                select = ExecuteEvents.ExecuteHierarchy(target.gameObject, pointerData, ExecuteEvents.selectHandler);
                if (select != null)
                {
                    break;
                }
            }

            // Only a press that selects nothing sends deselect to the previous object; picking a
            // new object sends the old one no deselect.
            if (select == null)
            {
                var lastSelectObject = m_onGetSelectObject();
                if (lastSelectObject != null)
                {
                    ExecuteEvents.ExecuteHierarchy(lastSelectObject, pointerData, ExecuteEvents.deselectHandler);
                }
            }

            // This is stored even when null, so pressing on empty space clears the selection.
            m_onSetSelectObject(select);
        }
    }
}
