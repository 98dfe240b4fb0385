/*
 * Drives Unity UI events from a VR controller ray. Each Process call seeds a pointer event with
 * the ray held in ShowLine and runs the EventSystem's raycasters. It passes the results to a fixed
 * chain of watchers for enter/exit, selection, press/click, drag and scroll, then writes the hit
 * point, hit object and UI flag back into ShowLine's static fields. Nothing happens while
 * ShowLine.UseObj is set or Droping is true, and the EventSystem must sit on the same GameObject.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VRPointer : MonoBehaviour
{
    EventSystem m_eventSystem { get { return GetComponent<EventSystem>(); } }

    PointerEventData m_pointerData;

    public void Process()
    {
        if (ShowLine.UseObj != null)
            return;

        if (ShowLine.Droping == true)
            return;

        // Finds the hit marker lazily by searching every object in the active scene, inactive ones
        // included; if several are named UI_Point, the last one visited wins.
        if (ShowLine.IsShowUIPoint == true && ShowLine.UIHit_Sign == null)
        {
            // 场景内物体判定
            GameObject[] rootObjs = SceneManager.GetActiveScene().GetRootGameObjects();
            for (int root_count = 0; root_count < rootObjs.Length; root_count++)
            {
                Transform[] rootobjChild = rootObjs[root_count].GetComponentsInChildren<Transform>(true);
                for (int son_count = 0; son_count < rootobjChild.Length; son_count++)
                {
                    if (rootobjChild[son_count].name == "UI_Point")
                    {
                        ShowLine.UIHit_Sign = rootobjChild[son_count].gameObject;
                    }
                }
            }
        }

        // Reused across calls, so fields the watchers set persist from one call to the next.
        if (m_pointerData == null)
        {
            m_pointerData = new PointerEventData(m_eventSystem);
        }

        List<RaycastResult> raycastResults = RaycastAll(ref m_pointerData);

        foreach (var watcher in m_watchers)
        {
            watcher.Process(m_pointerData, raycastResults);
        }

        if (raycastResults.Count != 0)
        {
            if (ShowLine.UseObj == null)
                ShowLine.IsVRUI = true;

            // When a WorldCanvasRaycast produced the hit, it has already replaced the seeded ray
            // origin with the nearest hit point.
            ShowLine.UIPoint = m_pointerData.pointerCurrentRaycast.worldPosition;
            RaycastResult castResult = m_pointerData.pointerCurrentRaycast;
            ShowLine.UIHitObj = castResult.gameObject;

            if (ShowLine.IsShowUIPoint == true)
            {
                if (ShowLine.UIHit_Sign == null)
                    return;

                // A ray lying along a graphic's plane can give a NaN distance in the plane test,
                // and that NaN flows into this point, so the marker is hidden instead.
                if (float.IsNaN(ShowLine.UIPoint.x))
                {
                    ShowLine.UIHit_Sign.SetActive(false);
                    return;
                }

                ShowLine.UIHit_Sign.SetActive(true);

                ShowLine.UIHit_Sign.transform.position = ShowLine.UIPoint;
            }
            else if (ShowLine.UIHit_Sign != null && ShowLine.UIHit_Sign.activeSelf)
            {
                ShowLine.UIHit_Sign.SetActive(false);
            }
        }
        else
        {
            if (ShowLine.UseObj == null)
                ShowLine.IsVRUI = false;

            if (ShowLine.UIHit_Sign != null)
                ShowLine.UIHit_Sign.SetActive(false);
        }
    }

    List<RaycastResult> RaycastAll(ref PointerEventData pointData)
    {
        // Origin and direction travel in worldPosition and worldNormal, which
        // WorldCanvasRaycast.Raycast reads back to build its ray.
        pointData.pointerCurrentRaycast = new RaycastResult()
        {
            worldPosition = ShowLine.RayOrigin.transform.position,
            worldNormal = ShowLine.VRcontroller_dir,
        };

        List<RaycastResult> castResult = new List<RaycastResult>();
        m_eventSystem.RaycastAll(pointData, castResult);

        return castResult;
    }



    GameObject GetSelectedObject() { return m_eventSystem.currentSelectedGameObject; }
    void NewObjectSelected(GameObject obj) { m_eventSystem.SetSelectedGameObject(obj); }


    IWatcher[] __watchers;
    IWatcher[] m_watchers
    {
        get
        {
            // Built on first use and kept; the order of this array is the order the watchers run
            // on each call.
            return __watchers ?? (__watchers = new IWatcher[]
            {
                new UI_EnterExit(),
                new UI_SelectDeslect(GetSelectedObject, NewObjectSelected),
                new UI_DownUpClick(),
                new UI_Drag(),
                new UI_Scroll(),
            });
        }
    }

    public interface IWatcher
    {
        void Process(PointerEventData pointData, List<RaycastResult> raycastResults);
    }
}
