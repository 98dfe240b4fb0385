/*
 * Raycasts world-space canvas graphics along a 3D ray instead of from a screen point. The ray's
 * origin and direction come from the event's pointerCurrentRaycast, as VRPointer seeds it. A
 * physics hit shortens the allowed distance, and the static helper collects the graphics whose
 * plane the ray crosses within that range. Each of them becomes a RaycastResult, and the nearest
 * one is written back as the current raycast, along with its screen position and movement delta.
 * Update fills in the canvas camera from ShowLine.VR_Head when none is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class WorldCanvasRaycast : BaseRaycaster
{
    private static List<TGraphicRaycastResult> s_SortedGraphices = new List<TGraphicRaycastResult>();
    private List<TGraphicRaycastResult> m_RaycastResults = new List<TGraphicRaycastResult>();
    private Canvas m_canvas { get { return GetComponent<Canvas>(); } }

    private Camera _eventCamera;
    [SerializeField]
    protected LayerMask m_BlockingMask = -1;
    private Vector2 m_lastPosition;

    public override Camera eventCamera
    {
        get
        {
            // Falls back to the VR head camera while the canvas has no world camera; Update later
            // assigns that camera to the canvas.
            if (m_canvas.worldCamera == null)
            {
                return ShowLine.VR_Head.GetComponent<Camera>();
            }
            else {
                return m_canvas.worldCamera;
            }
        }
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (eventCamera == null)
            return;

        float hitDis = eventCamera.farClipPlane;
        Ray ray = new Ray(eventData.pointerCurrentRaycast.worldPosition, eventData.pointerCurrentRaycast.worldNormal);
        RaycastHit hitInfo;
        // A collider hit within 100 units replaces the far-clip limit, so graphics behind that
        // collider are skipped.
        if (Physics.Raycast(ray, out hitInfo, 100.0f, -m_BlockingMask))
        {
            hitDis = hitInfo.distance;
        }

        m_RaycastResults.Clear();

        Raycast(m_canvas, ray, hitDis, eventCamera, m_RaycastResults);

        RaycastResult? mResult = null;
        //排序,取最近点物体

        eventData.hovered.Clear();
        // Each call clears hovered, so it lists only this canvas's hits from this call, in depth
        // order.
        for (int i = 0; i < m_RaycastResults.Count; i++)
        {
            GameObject go = m_RaycastResults[i].graphic.gameObject;
            TGraphicRaycastResult rr = m_RaycastResults[i];
            RaycastResult result = new RaycastResult
            {
                gameObject = go,
                module = this,
                distance = rr.distance,
                screenPosition = rr.pointerPosition,
                worldPosition = rr.position,
                index = resultAppendList.Count,
                depth = rr.graphic.depth,
                sortingLayer = m_canvas.sortingLayerID,
                sortingOrder = m_canvas.sortingOrder
            };
            resultAppendList.Add(result);
            // Results stay in depth order in the list, but the one chosen as current is the
            // closest along the ray.
            if (mResult == null || result.distance < mResult.Value.distance)
                mResult = result;

            eventData.hovered.Add(result.gameObject);
        }



        if (mResult != null)
        {
            eventData.pointerCurrentRaycast = mResult.Value;
            eventData.position = mResult.Value.screenPosition;
            // m_lastPosition is kept per raycaster and starts at zero, so the delta of the first
            // hit equals its screen position.
            eventData.delta = eventData.position - m_lastPosition;
            m_lastPosition = eventData.position;
        }
    }

    private static void Raycast(object canvas, Ray ray, float hitDis, object eventCamera, List<TGraphicRaycastResult> results)
    {
        IList<Graphic> foundGraphics = GraphicRegistry.GetGraphicsForCanvas((Canvas)canvas);
        for (int i = 0; i < foundGraphics.Count; i++)
        {
            Graphic graphic = foundGraphics[i];

            // -1 means it hasn't been processed by the canvas, which means it isn't actually drawn
            if (graphic.depth == -1 || !graphic.raycastTarget)
                continue;
            Transform graTrans = graphic.transform;

            Vector3 normal = graTrans.forward;

            // Ray-plane intersection against the plane the graphic faces: a graphic at z=2 facing
            // +z, hit by a ray from the origin along +z, gives 2/1 = 2.
            float dis = Vector3.Dot(normal, graTrans.position - ray.origin) / Vector3.Dot(normal, ray.direction);
            if (dis < 0 || dis >= hitDis)
                continue;

            Vector3 p = ray.GetPoint(dis);
            Vector2 point = ((Camera)eventCamera).WorldToScreenPoint(p);
            if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, point, (Camera)eventCamera))
                continue;

            if (!graphic.Raycast(point, (Camera)eventCamera))
                continue;

            s_SortedGraphices.Add(new TGraphicRaycastResult() { graphic = graphic, distance = dis, pointerPosition = point, position = p });
        }

        // Highest depth comes first, so the graphic drawn on top leads; the shared static list is
        // cleared afterwards, ready for the next canvas.
        s_SortedGraphices.Sort((g1, g2) => g2.graphic.depth.CompareTo(g1.graphic.depth));

        for (int i = 0; i < s_SortedGraphices.Count; i++)
            results.Add(s_SortedGraphices[i]);

        s_SortedGraphices.Clear();
    }

    void Update()
    {
        if (m_canvas.worldCamera == null)
        {
            if (ShowLine.VR_Head != null)
            {
                if (ShowLine.VR_Head.GetComponent<Camera>() != null)
                {
                    m_canvas.worldCamera = ShowLine.VR_Head.GetComponent<Camera>();
                }
            }
        }




    }
}
