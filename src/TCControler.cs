/*
 * Copies this object's inspector settings into a Lab3D.TranslateControl entry in the shared
 * Lab3D.tranCtrls list. Awake adds the entry, Refresh rewrites it after inspector edits, and
 * RemoveTC takes it out. Separately, objects tagged "channelDoor" have their local position pinned
 * except while they are on the "dynamic_mj" layer.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TCControler : MonoBehaviour
{
    public int tcType;
    public bool isLocal;
    public bool isCheckMinMax;
    public Vector3 min, max, lineBegin, lineEnd;
    public Vector3 tcPosition, tcRotate;
    Vector3 localPosition;

    private void Awake()
    {
        // This runs in Awake, so for objects present at scene load the entry is already in
        // Lab3D.tranCtrls before any Start method runs.
        Lab3D.TranslateControl translateControl = new Lab3D.TranslateControl();
        translateControl.gameObject = gameObject;
        translateControl.type = tcType;
        translateControl.isCheckMinMax = isCheckMinMax;
        translateControl.min = min;
        translateControl.max = max;
        translateControl.max.z = max.z;
        translateControl.isLocal = isLocal;
        translateControl.lineBegin = lineBegin;
        translateControl.lineEnd = lineEnd;
        translateControl.position = tcPosition;
        translateControl.rotate = tcRotate;
        translateControl.max.y = max.y;
        Lab3D.tranCtrls.Add(translateControl);
    }

    void Start()
    {
        localPosition = this.gameObject.transform.localPosition;
    }

    void Update()
    {
        if (this.gameObject.tag != "channelDoor")
        {
            return;
        }

        // While the object is on "dynamic_mj", its current local position is recorded each frame.
        // On any other layer that value is written back, so the door stays where it was last left,
        // or at its Start position if it was never on that layer.
        if (this.gameObject.layer == LayerMask.NameToLayer("dynamic_mj"))
        {
            localPosition = this.gameObject.transform.localPosition;
        }
        else
        {
            this.gameObject.transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// 同步物体Inspection面板修改数值到结构体
    /// </summary>
    public void Refresh()
    {
        Lab3D.TranslateControl trans = Lab3D.FindTCByGameObject(this.gameObject);
        // If no entry is registered, for example after RemoveTC, nothing is updated.
        if (trans == null)
        {
            return;
        }

        trans.type = tcType;
        trans.isCheckMinMax = isCheckMinMax;
        trans.isLocal = isLocal;
        trans.min = min;
        trans.max = max;
        trans.max.z = max.z;
        trans.max.y = max.y;
        trans.lineBegin = lineBegin;
        trans.lineEnd = lineEnd;
        trans.position = tcPosition;
        trans.rotate = tcRotate;
    }

    /// <summary>
    /// 删除结构体
    /// </summary>
    public void RemoveTC()
    {
        for (int i = 0; i < Lab3D.tranCtrls.Count; i++)
        {
            // Matching is by object, so only the entry registered for this object is removed.
            if (Lab3D.tranCtrls[i].gameObject == gameObject)
            {
                // Returning straight after the removal avoids stepping over the element that
                // shifts into index i.
                Lab3D.tranCtrls.Remove(Lab3D.tranCtrls[i]);
                return;
            }
        }
    }
}
