/*
 * Sets up a chemistry lab object on this GameObject and keeps it positioned by its links. Awake
 * builds a LabObjectChem with the spawn transform, desktop position bounds, rotation and velocity
 * limits and one link point, then registers it in Lab3D.labObjs. Start restores the saved
 * transform, refreshes links around Lab3D.UpdateLinkTos and calls Update directly. Each Update
 * then syncs link points and snaps the object to what it is linked to. OnTriggerStay tweens the
 * color once, gated by the shared changeColor flag.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

public class chm_gao_056_JiPi : MonoBehaviour
{
    private LabObjectChem labObj;
    private Material jiPiMaterial;
    /// <summary>
    /// One-shot latch: whichever tint in OnTriggerStay fires first clears it, so no later tint
    /// runs, and nothing in this class sets it back to true.
    /// </summary>
    private bool changeColor = true;
    private string strHint;
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        jiPiMaterial = gameObject.GetComponentInChildren<MeshRenderer>().material;
        gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120932);

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // The display name appends Lab3D.ObjNameNO minus one, so if ObjNameNO is 3 the suffix is
        // 2.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120944) + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";
        // Back-reference so the container can reach the object that owns it.
        labObj.chemContainer.labObj = labObj;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        //获取刚体
        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        // Mass falls back to 1 when the object has no Rigidbody.
        if (rig != null)
            labObj.mass = rig.mass;
        else
            labObj.mass = 1f;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is kept per axis within the desktop box from Lab3D.labScene.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        // X and Y rotation are fixed and Z is free; linear and angular velocity are both fixed at
        // zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;

        // The single link point other objects can attach to; only rangeMin.x is nonzero, at
        // -0.001.
        Lab3D.LinkToProperty link1 = new Lab3D.LinkToProperty();
        link1.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(103488);
        link1.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120932);
        link1.position = new Vector3(0, 0, 0);
        link1.xRevType = Lab3D.RevType.DingDian;
        link1.rangeMin.x = -0.001f;
        link1.yRevType = Lab3D.RevType.DingDian;
        link1.rangeMin.y = 0;
        link1.zRevType = Lab3D.RevType.DingDian;
        link1.rangeMin.z = 0;
        labObj.linkToPropertys.Add(link1);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120932));

        Lab3D.labObjs.Add(labObj);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        strHint = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120952)];
        labObj.chemContainer.fMaxV = 10000;

        // Rotation is reset to identity before applying eulerAngles0, so the result matches the
        // saved angles whatever the current rotation is.
        gameObject.transform.position = labObj.position0;
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Link points are synced to the transform both before and after Lab3D.UpdateLinkTos, so
        // the snap works from current positions.
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
        Lab3D.UpdateLinkTos(labObj);
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Once linked to more than one object with no mouse activity, the box collider becomes a
        // trigger so OnTriggerStay can fire.
        if (Lab3D.mouseState == MouseState.None && labObj.linkedTos.Count > 1)
        {
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }

        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        // While dragged, with the layer matching that name and the mouse down, physics is halted.
        // Otherwise the stored flags are restored and only vertical velocity is kept, so (1, -2,
        // 3) becomes (0, -2, 0).
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rig != null)
            {
                rig.useGravity = false;
                rig.isKinematic = false;
                rig.Sleep();
                rig.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (rig != null)
        {
            rig.useGravity = labObj.isUseGravity;
            rig.isKinematic = labObj.isKinematic;
            rig.WakeUp();
            rig.velocity = new Vector3(0, rig.velocity.y, 0);
        }

        Lab3D.UpdateLinkTos(labObj);
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            // Every link point follows the object's current world position.
            ltp.position = labObj.gmeObj.transform.position;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Snapping is skipped while dragged so it does not fight the user's drag.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (var linkedTo in labObj.linkedTos)
        {
            // For links not of this type, the body turns kinematic and is placed at the parent
            // link point plus relativePosition. For the other type, only z is aligned to the
            // target, and only if the object is on the drag layer or has exactly one link.
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
                    continue;

                // Links whose guid no longer resolves to an object are skipped.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
                    continue;

                GameObject gmeTar = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTar.transform.position.z);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerStay(Collider other)
    {
        // Only a collider with this exact name triggers any reaction.
        if (other.name != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38162))
        {
            return;
        }
        // With at most one link, the object fades to dark gray over 5 seconds and shows the hint
        // text read in Start.
        if (labObj.linkedTos.Count <= 1)
        {
            if (changeColor)
            {
                iTween.ColorTo(gameObject, new Color(0.11764706f, 0.11764706f, 0.11764706f), 5f);
                WaringMessage._instance.ShowWarningMesssage(strHint, 0, 4f);
                changeColor = false;
            }
            return;
        }
        // With more links, it fades to the yellow tone only when GetYPIndex finds the entry,
        // meaning the result is not -1.
        if (labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(120968)) != -1)
        {
            if (changeColor)
            {
                iTween.ColorTo(gameObject, new Color(0.8235294f, 0.7921569f, 0.4117647f), 5f);
                changeColor = false;
            }
        }
    }
}
