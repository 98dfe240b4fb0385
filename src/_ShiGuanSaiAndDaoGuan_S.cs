/*
 * Drives a lab-scene stopper object that carries a movable tube child. Awake registers it with
 * Lab3D as a LabObjectChem with position limits, one link-by point on the tube child and one
 * strong link-to toward "_ShiGuanPingZuo_S_" objects, and adds a translate control for the tube
 * child. Start re-applies the captured transform and clamps it. Each frame, Update re-derives
 * limits, tube height, scale from link partners, physics, visibility and shadows, then lets Lab3D
 * resolve links. labObj.intDates[0] is shared state: it holds the z rotation, copied from a link
 * partner and fed into limitMinEulerAngles.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;


public class _ShiGuanSaiAndDaoGuan_S : MonoBehaviour
{
    /// <summary>
    /// Its world position is published as the link-by point, and its local y sets the z scale of
    /// gmeShapeH.
    /// </summary>
    GameObject linkByCenterDaoGuanLink1;
    GameObject gmeShape;
    GameObject gmeShapeH;
    MeshRenderer meshRenderShapeXiangPiSai;
    GameObject cylinder1, sphere1;
    LabObjectChem labObj;
    /// <summary>
    /// Recomputed only while the tube child is dragged, then reused whenever a link partner resets
    /// the scales.
    /// </summary>
    float shapeHZ;



    //---------------------------------------------------------
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake ()
    {


        linkByCenterDaoGuanLink1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByCenterDaoGuanLink1");
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape");
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();
        gmeShapeH = Lab3D.GetChildGameObjectStartsWith(gameObject, "ShapeH");
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "Cylinder1");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "Sphere1");

        // The post-increment gives each instance a distinct name, and labObj.name copies it below,
        // so the rename must come first.
        gameObject.name = "_ShiGuanSai_" + Lab3D.ObjNameNO++.ToString();

//----------------------



        Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();
        // The control targets the tube child rather than the root, with a line along y from 0.03
        // to 1.
        tranCtrl.gameObject = linkByCenterDaoGuanLink1;
        tranCtrl.type = 3;
        tranCtrl.position = new Vector3(0, 0.0416f, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.03f, 0);
        tranCtrl.lineEnd = new Vector3(0, 1, 0);
        tranCtrl.rotate = new Vector3(90, 0, 0);
        tranCtrl.isCheckMinMax = false;
        Lab3D.tranCtrls.Add(tranCtrl);


//----------------------

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;
        labObj.prefabName = "_ShiGuanSaiS_";
        labObj.parentName = "";
        labObj.type = "_ShiGuanPingZuo_S_";
        // The initial transform captured here is re-applied in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isKinematic = false;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.strMenu[0] = "界面1";
        labObj.labMenu.iCount = 1;
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.menuPosition = new Vector3(10, 10, 0);


//limit

        labObj.limitType = 1;
        // Keeps the object 0.04 inside the desktop edges in x and z and 0.01 above the desktop
        // minimum y; for example, a desktopMin.x of -1 gives a limit of -0.96.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f,
            Lab3D.labScene.desktopMin.y + 0.01f,
            Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f,
            Lab3D.labScene.desktopMax.y - 0.0f,
            Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Only y rotation is fixed here; Update later fixes x as well.
        labObj.limitEXType = ConstLimit.LIMIT_NONE; 
        labObj.limitEYType = ConstLimit.LIMIT_FIXED; 
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        // Slot 0 holds the z rotation in degrees, starting at 0.
        labObj.intDates.Add(0);


	//linkBy


        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkNameSW = "LinkByCenterDaoGuanLink1";
        linkByProperty.linkType = "LinkByCenterDaoGuanLink1";
		// The range spans 0.02 in x and y but only 0.0002 in z.
		linkByProperty.rangeMin = new Vector3 (-0.01f, -0.01f, -0.0001f);
		linkByProperty.rangeMax = new Vector3 (0.01f, 0.01f, 0.0001f);
		linkByProperty.maxLinkCount = 1;
		// UpdateLinkByPropertys writes index 0 only, so this must stay the first link-by property.
		labObj.linkByPropertys.Add (linkByProperty);


	//linkTo


        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkNameSW = "_ShiGuanPingZuo_S_";
		linkToProperty.linkType = "WaiWueShiGuanShiGuanPingZuo";
		// Initial value only; UpdateLinkToPropertys overwrites it with the root's world position.
		linkToProperty.position = gameObject.transform.position;
		linkToProperty.rangeMin = new Vector3 (0f, 0f, 0f); 
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.isStrong = true;
		labObj.linkToPropertys.Add(linkToProperty);

//约束箱

        Lab3D.AddTCBoxA(labObj, "_ShiGuanPingZuo_S_");

		Lab3D.labObjs.Add (labObj);
	}
	//---------------------------------------------------------
	void Start ()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity before Rotate applies the stored Euler angles from scratch instead
        // of on top of the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Skipped for this object, since Awake sets isRigidbody to false.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        labObj.limitMinEulerAngles = new Vector3(0, 0, labObj.intDates[0]);
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
	//---------------------------------------------------------
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update ()
	{
        // Rewritten every frame because UpdateTransFormForLink can copy a new intDates[0] from a
        // link partner.
        labObj.limitMinEulerAngles = new Vector3(0, 0, labObj.intDates[0]);

        // Runs once: switching limitEXType to FIXED makes the condition false afterwards, and the
        // minimum y margin rises from 0.01 to 0.02.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && gameObject.layer == LayerMask.NameToLayer("LabObject"))
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f,
            Lab3D.labScene.desktopMin.y + 0.02f,
            Lab3D.labScene.desktopMin.z + 0.04f);
        }

        if (linkByCenterDaoGuanLink1.layer == LayerMask.NameToLayer("LabObject") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // For a local y of 0.04, shapeHZ = 0.47 + 0.04 × 25.309975 ≈ 1.482.
            shapeHZ = 0.47f + linkByCenterDaoGuanLink1.transform.localPosition.y * 25.309975f;
            gmeShapeH.transform.localScale = new Vector3(5, 5, shapeHZ);
        }

        // The first partner whose name has a known prefix sets the scales and stops the loop;
        // unresolved guids and other names leave the scales unchanged. Child factors are
        // reciprocals of the root's x/z factor, e.g. 1 / 0.78 = 1.2820513 for cylinder1 and 5 /
        // 0.78 = 6.410256 for gmeShapeH, so their products with the root factor stay 1 and 5.
        for (int n = 0; n < labObj.linkedTos.Count; n++)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[n].guid) != null)
            {
                string name = Lab3D.FindLabObjectByGuid(labObj.linkedTos[n].guid).name;

                if (name.StartsWith("RongYe_") == true)
                {
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                    gmeShapeH.transform.localScale = new Vector3(5, 5, shapeHZ);

                    cylinder1.transform.localScale = new Vector3(1, 1, 1);
                    break;
                }
                if (name.StartsWith("ZhiMuPianZiHuanLin_") == true)
                {
                    gameObject.transform.localScale = new Vector3(0.78f, 1, 0.78f);
                    gmeShapeH.transform.localScale = new Vector3(6.410256f, 6.410256f, shapeHZ);

                    cylinder1.transform.localScale = new Vector3(1.2820513f, 1, 1.2820513f);
                    break;
                }
                if (name.StartsWith("ChangeSai_") == true)
                {
                    gameObject.transform.localScale = new Vector3(0.72f, 1, 0.72f);
                    gmeShapeH.transform.localScale = new Vector3(6.944444f, 6.944444f, shapeHZ);

                    cylinder1.transform.localScale = new Vector3(1.3888888f, 1, 1.3888888f);
                    break;
                }
                if (name.StartsWith("ChangeDaoGuan_") == true)
                {
                    gameObject.transform.localScale = new Vector3(0.6f, 1, 0.6f);
                    gmeShapeH.transform.localScale = new Vector3(8, 8, shapeHZ);

                    cylinder1.transform.localScale = new Vector3(1.6666666f, 1, 1.6666666f);
                    break;
                }
            }
        }

        // While dragged, the body has gravity off and zero velocity; otherwise gravity follows
        // isUseGravity and horizontal velocity is cleared every frame. Both branches do nothing
        // without a Rigidbody.
        if (gameObject.layer == LayerMask.NameToLayer("LabObject") && Lab3D.mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The cylinder is drawn only while something is linked at the "LinkByCenterDaoGuanLink1"
        // point.
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkByCenterDaoGuanLink1") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
        }

        if (Lab3D.isAlwaysShowShadow == true || gameObject.layer == LayerMask.NameToLayer("LabObject"))
        {
            meshRenderShapeXiangPiSai.shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            meshRenderShapeXiangPiSai.shadowCastingMode = ShadowCastingMode.Off;
        }

        // Property positions are refreshed before Lab3D.UpdateLinkTos reads them, then again after
        // links and clamping move the object, so they match the final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

////////////////


        Lab3D.UpdateLinkTos(labObj);


////////////////

        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys ();
        UpdateLinkToPropertys();
        labObj.labMenu.screen2DCenterPosition = gameObject.transform.position;
	}
    //---------------------------------------------------------
    public void UpdateLinkByPropertys()
    {
        // Tracks the tube child's world position, not the root's.
        labObj.linkByPropertys[0].position = linkByCenterDaoGuanLink1.transform.position;

    }
    //---------------------------------------------------------
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Every link-to property sits at the root's world position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    //---------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// No link-driven movement while the object is dragged, so the drag position is not
		// overwritten.
		if (gameObject.layer == LayerMask.NameToLayer("LabObject") && Lab3D.mouseState == MouseState.MouseDown) return;


        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            GameObject gmeByLinkTo;
            // For the tube link only z comes from the partner, and only when this object is on the
            // "LabObject" layer or has that single link; x and y stay as they are.
            if (linkedTo.linkType == "LinkByCenterDaoGuanLink1")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("LabObject") || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                    {
                        gmeByLinkTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeByLinkTo.transform.position.z);
                    }
                }
            }
            else
            {
                // Any other link snaps the root to the partner's link point plus the stored
                // offset; with several links, the last one processed decides the position.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                // A link whose partner no longer resolves to a lab object keeps the current rotation.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;
                // The partner's intDates[0] becomes this object's z rotation, applied from
                // identity so any x and y rotation is cleared.
                labObj.intDates[0] = Lab3D.FindLabObjectByGuid(linkedTo.guid).intDates[0];
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.Rotate(0, 0, labObj.intDates[0]);
            }
        }
    }
}
