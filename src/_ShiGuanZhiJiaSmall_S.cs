/*
 * Describes one movable desk object to the shared Lab3D system and keeps that description in step
 * with its GameObject every frame. Awake registers a translate control and a LabObject with Lab3D,
 * with six identical link slots whose positions follow six anchor objects, and stores the starting
 * transform, which Start restores before running one Update pass. Each Update refreshes the slot
 * positions, lets Lab3D update links, snaps the object to what it is linked to, applies Lab3D's
 * position and velocity fixes, then refreshes the slots again. LateUpdate handles dragging on the
 * "catDesktopH" layer, pinning z to a linked "RShiGuanZhiJiaSmall" object and stopping motion
 * while the mouse is down.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Valve.VR;

public class _ShiGuanZhiJiaSmall_S : MonoBehaviour
{
    /// <summary>
    /// Set to this component's own gameObject in Awake, so it and labObj.gmeObj refer to the same
    /// object.
    /// </summary>
    private GameObject gmeObjMain;

    /// <summary>
    /// The six anchors are copied, in order, into link slots 0 to 5 by UpdateLinkByPropertys; all
    /// six must be assigned in the Inspector or that method throws on its first call in Awake.
    /// </summary>
    public GameObject gmeLinkByCenter1;
    public GameObject gmeLinkByCenter2;
    public GameObject gmeLinkByCenter3;
    public GameObject gmeLinkByCenter4;
    public GameObject gmeLinkByCenter5;
    public GameObject gmeLinkByCenter6;

    /// <summary>
    /// Record shared with Lab3D through Lab3D.labObjs; every method here reads or writes it, so it
    /// must exist before Start and Update run.
    /// </summary>
    LabObject labObj;
    #region Unity消息
    void Awake()
    {
        #region *初始化控制平移2
        // Registered with Lab3D.tranCtrls at zero position and rotation, type 1, with min/max
        // checking off.
        Lab3D.TranslateControl oTranslateControl = new Lab3D.TranslateControl();
        oTranslateControl.gameObject = gameObject;
        oTranslateControl.position = Vector3.zero;
        oTranslateControl.rotate = new Vector3(0, 0, 0);
        oTranslateControl.type = 1;
        oTranslateControl.isCheckMinMax = false;
        Lab3D.tranCtrls.Add(oTranslateControl);
        #endregion
        gmeObjMain = gameObject;
        #region  *初始化 物体
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        // ObjNameNO is post-incremented, so a counter of 3 names this object "ShiGuanZhiJia3" and
        // leaves 4 for the next one.
        gmeObjMain.name = "ShiGuanZhiJia" + Lab3D.ObjNameNO++;
        labObj.name = gmeObjMain.name;
        labObj.prefabName = "ShiGuanZhiJiaSmall_S";

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        labObj.parentName = "";
        labObj.type = "SShiGuanZhiJiaSmall";
        // Allowed box is the desktop inset 0.15 in x and 0.04 in z, with y at desktop min; a
        // desktop spanning x -1 to 1 allows x from -0.85 to 0.85.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Rotation is free only about Y; position is held to the interval in x and z and fixed in
        // y.
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitPYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        #region LinkByPropertys
        Lab3D.LinkByProperty tarLinkByProperty;
        // Each slot has type "TShiGuanZhiJiaSmall", a range box of ±0.02 in x and z and -0.1 to
        // 0.0765 in y, and accepts one link; list order matters because index n follows anchor
        // n+1.
        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);


        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);


        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);


        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);


        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);


        tarLinkByProperty = new Lab3D.LinkByProperty();
        tarLinkByProperty.linkType = "TShiGuanZhiJiaSmall"; //接口类型
        tarLinkByProperty.linkNameSW = "small";
        tarLinkByProperty.rangeMin.x = -0.02f;
        tarLinkByProperty.rangeMin.y = -0.1f;
        tarLinkByProperty.rangeMin.z = -0.02f;
        tarLinkByProperty.rangeMax.x = 0.02f;
        tarLinkByProperty.rangeMax.y = 0.0765f;
        tarLinkByProperty.rangeMax.z = 0.02f;
        tarLinkByProperty.maxLinkCount = 1;
        labObj.linkByPropertys.Add(tarLinkByProperty);
        #endregion

        #region TC
        Lab3D.AddTCBoxA(labObj, "TC1");
        #endregion
        // Added to Lab3D's list before the starting transform is recorded.
        Lab3D.labObjs.Add(labObj);
        #region  *记录初始变换
        // Start restores these stored values, undoing any change made between Awake and Start.
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        #endregion
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        #endregion
    }
    void Start()
    {
        // Rotation is rebuilt by resetting to identity and then rotating by the stored Euler
        // angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // With isRigidbody false as set in Awake, this branch does not run.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calls Update directly so link snapping and fixes apply before the first rendered frame.
        Update();
    }
    void LateUpdate()
    {
        if (gameObject.layer == LayerMask.NameToLayer("catDesktopH"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                // With no such link, or when its target is no longer found in Lab3D, z may move
                // within the interval; otherwise z is fixed to the target's z and the object is
                // moved there.
                Lab3D.LinkedTo oLinkedTo = Lab3D.FindLinkedToByType(labObj, "RShiGuanZhiJiaSmall");
                if (oLinkedTo == null || Lab3D.FindLabObjectByGuid(oLinkedTo.guid) == null)
                {
                    labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
                }
                else
                {
                    labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(oLinkedTo.guid).gmeObj.transform.position.z);
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(oLinkedTo.guid).gmeObj.transform.position.z);
                }
                // While dragging, gravity is off and velocity is zeroed; the return skips the
                // release branch below.
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                    labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                }
                return;
            }
        } //鼠标按下

        // Outside dragging, gravity follows isUseGravity and only vertical velocity is kept, so
        // (0.3, -1, 0.2) becomes (0, -1, 0).
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }
    }


    void Update()
    {
        // Slots are refreshed before Lab3D.UpdateLinkTos so links use current anchor positions,
        // and again at the end so they match the pose after snapping and fixing.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    #endregion

    #region 通用方法
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = gmeLinkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = gmeLinkByCenter2.transform.position;
        labObj.linkByPropertys[2].position = gmeLinkByCenter3.transform.position;
        labObj.linkByPropertys[3].position = gmeLinkByCenter4.transform.position;
        labObj.linkByPropertys[4].position = gmeLinkByCenter5.transform.position;
        labObj.linkByPropertys[5].position = gmeLinkByCenter6.transform.position;

    }
    public void UpdateLinkToPropertys()
    {
        // Every link-to entry takes the object's origin as its position.
        foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
        {
            item.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // While the mouse is down on the drag layer no snapping happens, leaving z handling to
        // LateUpdate.
        if (gmeObjMain.layer == LayerMask.NameToLayer("catDesktopH"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        } //鼠标按下

        foreach (Lab3D.LinkedTo oLinkedTo in labObj.linkedTos)
        {
            // For links of any other type, the object becomes kinematic and is placed at the
            // partner slot's position plus the stored relative offset.
            if (oLinkedTo.linkType != "RShiGuanZhiJiaSmall")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = (oLinkedTo.linkByProperty.position + oLinkedTo.relativePosition);
                continue;
            }

            // Off the drag layer, an "RShiGuanZhiJiaSmall" link is applied only when it is the
            // object's sole link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("catDesktopH"))
            {
                if (labObj.linkedTos.Count != 1) { continue; }
            }

            // Links whose target is no longer found in Lab3D are skipped.
            if (Lab3D.FindLabObjectByGuid(oLinkedTo.guid) == null)
            { continue; }

            GameObject tarGME = Lab3D.FindLabObjectByGuid(oLinkedTo.guid).gmeObj;
            // Only z is copied from the target; own (0.2, 0.8, 0.1) with target z 0.35 becomes
            // (0.2, 0.8, 0.35).
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tarGME.transform.position.z);
        }
    }
    #endregion
}
