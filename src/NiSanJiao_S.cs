/*
 * Registers one lab object with the shared Lab3D system and keeps its physics, shadow and link
 * points in step every frame. Awake names the object with a shared counter and finds its shape and
 * "center" children. It then fills a LabObject with the starting pose, physics defaults,
 * desktop-bounded position limits and one link-by and one link-to rule, and adds it to
 * Lab3D.labObjs. Start restores that pose and the rigidbody flags. Update switches between a held
 * state and a free state, then refreshes the link points, applies links, and clamps position and
 * velocity. The held state is when the object is on the "object" layer and the mouse is down.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class NiSanJiao_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeShape;
    GameObject linkByCenter;

    LabObject labObj;

    //---------------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        //对象唯一编号
        gmeObjMain = gameObject;
        // ObjNameNO is shared and post-incremented, so successive instances get names such as
        // NiSanJiao_0 and then NiSanJiao_1.
        gmeObjMain.name = "NiSanJiao_" + Lab3D.ObjNameNO++;

        // Both lookups go by name prefix. Update reads gmeShape's MeshRenderer and linkByCenter's
        // position every frame, so both children must exist.
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ANYHX_");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "center");

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.type = Lab3D.typeObj;

        //位姿数据
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        //设置默认属性
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // Needs a Rigidbody on the root. Without one this line throws before the object is added
        // to Lab3D.labObjs.
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        //区域限制
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0.05f,
            Lab3D.labScene.desktopMin.y + 0.006f,
            Lab3D.labScene.desktopMin.z + 0.05f);
        // The box is the desktop inset by 0.05 on each side in x and z. In y it runs from 0.006
        // above desktopMin.y to 3 above desktopMax.y. For a desktop from x -1 to 1, the allowed x
        // is -0.95 to 0.95.
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0.05f,
            Lab3D.labScene.desktopMax.y + 3f,
            Lab3D.labScene.desktopMax.z - 0.05f);

        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //-----------------------------------------------------------------
        Lab3D.LinkByProperty iLinkByProperty = new Lab3D.LinkByProperty();
        // Link-by rule for partners that attach to this object: at most one typeObj object matched
        // by "center", with range ±0.059 on x and z and -0.02 to 0.03 on y. Its position is set
        // each frame by UpdateLinkByPropertys.
        iLinkByProperty.linkType = Lab3D.typeObj;
        iLinkByProperty.linkNameSW = "center";
        iLinkByProperty.maxLinkCount = 1;
        iLinkByProperty.rangeMin.x = -0.059f;
        iLinkByProperty.rangeMax.x = 0.059f;
        iLinkByProperty.rangeMin.y = -0.02f;
        iLinkByProperty.rangeMax.y = 0.03f;
        iLinkByProperty.rangeMin.z = -0.059f;
        iLinkByProperty.rangeMax.z = 0.059f;
        labObj.linkByPropertys.Add(iLinkByProperty);

        Lab3D.LinkToProperty iLinkToProperty = new Lab3D.LinkToProperty();
        // Link-to rule for this object attaching to a typeTG target matched by "lwcr", with all
        // three axes DingDian at 0. The zero position is replaced every frame by
        // UpdateLinkToPropertys.
        iLinkToProperty.linkType = Lab3D.typeTG;
        iLinkToProperty.linkNameSW = "lwcr";
        iLinkToProperty.position = new Vector3(0, 0, 0);
        iLinkToProperty.xRevType = Lab3D.RevType.DingDian;
        iLinkToProperty.rangeMin.x = 0.0f;
        iLinkToProperty.yRevType = Lab3D.RevType.DingDian;
        iLinkToProperty.rangeMin.y = 0.0f;
        iLinkToProperty.zRevType = Lab3D.RevType.DingDian;
        iLinkToProperty.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(iLinkToProperty);

        Lab3D.AddTCBoxA(labObj, Lab3D.typeObj);
        Lab3D.labObjs.Add(labObj);
    }
    //---------------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;

        // Rotation is reset to identity before Rotate, so the saved Euler angles are applied once
        // and not added to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so the flags are copied to the body unless something
        // changes it before Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Sets both link positions from the restored pose before the first Update runs.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    //---------------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Held state: gravity off, body asleep and velocity zero, so it neither falls nor keeps
        // momentum while the mouse is down.
        if (gmeObjMain.layer == LayerMask.NameToLayer("object") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                // Free state: gravity comes back from labObj and the body wakes. Horizontal
                // velocity is dropped and vertical velocity kept, so (0.3, -1.2, 0.1) becomes (0,
                // -1.2, 0) and the object falls straight down.
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity =
                    labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Shadows are cast while the object is on the "object" layer, or always when
        // Lab3D.isAlwaysShowShadow is set.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("object"))
        {
            ((MeshRenderer)gmeShape.GetComponent("MeshRenderer")).shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            ((MeshRenderer)gmeShape.GetComponent("MeshRenderer")).shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Link points are refreshed, Lab3D applies the links, and UpdateTransFormForLink may then
        // move the object. FixPosition clamps that result, and the second refresh makes the stored
        // link points match the final, clamped transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    //---------------------------------------------

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Relies on the single link-by entry added in Awake; index 0 follows the center child's
        // world position.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }
    //--------------------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Every link-to entry follows the root's world position, not a child's.
        foreach (Lab3D.LinkToProperty tempLinkTo in labObj.linkToPropertys)
        {
            tempLinkTo.position = labObj.gmeObj.transform.position;
        }
    }
    //---------------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        //在操作状态，每次退出
        if (gmeObjMain.layer == LayerMask.NameToLayer("object") && Lab3D.mouseState == MouseState.MouseDown) return;

        GameObject tGameObject;
        foreach (Lab3D.LinkedTo tLinkedTo in labObj.linkedTos)
        {
            // A link of any type other than typeJD snaps the object. It becomes kinematic and
            // moves to the partner's link point plus the stored offset, so point (1, 0.8, 0) with
            // offset (0, 0.02, 0) gives (1, 0.82, 0).
            if (tLinkedTo.linkType != Lab3D.typeJD)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position =
                    tLinkedTo.linkByProperty.position +
                    tLinkedTo.relativePosition;
                continue;
            }


            // For typeJD links only z is copied from the partner, leaving x and y to physics. This
            // applies on the "object" layer or when there is exactly one link; the held case has
            // already returned above.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("object") || labObj.linkedTos.Count == 1)
            {
                tGameObject = Lab3D.FindLabObjectByGuid(tLinkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                                labObj.gmeObj.transform.position.y,
                                                                tGameObject.transform.position.z);
            }

        }
    }
}
