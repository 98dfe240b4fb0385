/*
 * Builds and runs one lab-scene stand object with three optional parts (the Shape_TieJia,
 * Shape_TieQuanS and Shape_TieQuanB children), registered in the shared Lab3D lists. Awake finds
 * the children by name prefix, adds one translate control for the root and one per part to
 * Lab3D.tranCtrls, and builds a LabObject that holds position limits, four link slots, a two-entry
 * menu, per-part visibility flags (intDates) and per-part local positions (vector3Dates). Start
 * writes that stored state back onto the transforms. Each frame Update turns flag changes into
 * showing or hiding parts and rebuilding every object's links, then moves the stand to follow its
 * links. LateUpdate locks the stand's z to a linked "LinkPole" object and copies the live part
 * state back into labObj.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class _TieJiaTaiV_S : MonoBehaviour
{
    /// <summary>
    /// The three part objects hold the same positional index (0, 1, 2) in intDates and
    /// vector3Dates, and Start, Update and LateUpdate all read and write them by those indices.
    /// </summary>
    private GameObject gmeShapeTieJia;
    private GameObject gmeShapeTieQuanSmall;
    private GameObject gmeShapeTieQuanBig;
    private GameObject gmeJiaZi;

    /// <summary>
    /// Companion cubes that LateUpdate moves each frame to follow the root's x and z and the
    /// matching part's height.
    /// </summary>
    private GameObject gmeCubeTieJia;
    private GameObject gmeCubeS;
    private GameObject gmeCubeB;

    /// <summary>
    /// Anchor objects whose world positions UpdateLinkByPropertys copies into link slots 3, 0, 1
    /// and 2. linkByCenter and linkByTieJiaTaiQuanS/B are found with the same prefixes as the part
    /// fields, so they refer to the same children.
    /// </summary>
    private GameObject tieJiaLinkByCenter;
    private GameObject linkByCenter;
    private GameObject linkByTieJiaTaiQuanS;
    private GameObject linkByTieJiaTaiQuanB;

    /// <summary>
    /// The shared record for this instance, created in Awake and read by every other method here.
    /// </summary>
    private LabObject labObj;

    void Awake()
    {
        // Gives the instance a unique name from a global counter that is incremented after use.
        // For example, a counter of 3 gives "_TieJiaTaiV_S3" and leaves 4 for the next object.
        // This must run before labObj.name copies the name.
        gameObject.name = "_TieJiaTaiV_S" + Lab3D.ObjNameNO++;

        // Each lookup takes a child whose name starts with the given prefix, so the prefab's child
        // names have to keep these prefixes.
        linkByTieJiaTaiQuanS = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieQuanS");
        linkByTieJiaTaiQuanB = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieQuanB");
        tieJiaLinkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByCenter");

        gmeCubeTieJia = Lab3D.GetChildGameObjectStartsWith(gameObject, "CubeTieJia");
        gmeJiaZi = Lab3D.GetChildGameObjectStartsWith(gameObject, "JiaZi");
        gmeCubeS = Lab3D.GetChildGameObjectStartsWith(gameObject, "CubeS");
        gmeCubeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "CubeB");

        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieJia");

        //設定可互換平台運動（初始設為基本物件）
        Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();
        // Root translate entry. Update later switches its rotate between (90,0,0) when linked to a
        // pole and zero when not.
        tranCtrl.gameObject = gameObject;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.position = Vector3.zero;
        tranCtrl.rotate = new Vector3(90, 0, 0);
        //添加
        Lab3D.tranCtrls.Add(tranCtrl);

        gmeShapeTieJia = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieJia");

        // One type-3 translate entry per part, each bound to that part's GameObject rather than
        // the root.
        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = gmeShapeTieJia;
        tranCtrl.type = 3;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.rotate = new Vector3(90, 0, 0);
        tranCtrl.position = new Vector3(0, 0, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.03f, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.58f, 0);
        //添加
        Lab3D.tranCtrls.Add(tranCtrl);

        gmeShapeTieQuanSmall = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieQuanS");

        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = gmeShapeTieQuanSmall;
        tranCtrl.type = 3;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.rotate = new Vector3(90, 0, 0);
        tranCtrl.position = new Vector3(0, 0, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.03f, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.58f, 0);
        //添加
        Lab3D.tranCtrls.Add(tranCtrl);

        gmeShapeTieQuanBig = Lab3D.GetChildGameObjectStartsWith(gameObject, "Shape_TieQuanB");

        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = gmeShapeTieQuanBig;
        tranCtrl.type = 3;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.rotate = new Vector3(90, 0, 0);
        tranCtrl.position = new Vector3(0, 0, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.03f, 0);
        tranCtrl.lineBegin = new Vector3(0, 0.58f, 0);
        //添加
        Lab3D.tranCtrls.Add(tranCtrl);

        // labObj is filled in completely before it is added to Lab3D.labObjs.
        labObj = new LabObject();

        labObj.gmeObj = gameObject;
        labObj.name = name;
        labObj.parentName = "";
        labObj.prefabName = "_TieJiaTaiV_S";
        labObj.type = "TieJiaTai";

        // Snapshot of the root transform taken at Awake. Start restores the root from these three
        // values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // The root may move in x and z within an interval, while y is held fixed at the desktop's
        // minimum height.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Bounds are inset from the desktop edges: 0.058 on both x sides, 0.055 at the near z edge
        // and 0.115 at the far z edge. For a desktop spanning x -0.5..0.5, x is limited to
        // -0.442..0.442. LateUpdate rewrites only the minimum z later.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMax.z - 0.115f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //添加对象（类型，物件）
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        // Slot 0 accepts up to five links around the Shape_TieJia anchor, within ±0.055 in x and z
        // and -0.02..0.03 in y. The add order of the four slots fixes the indices that
        // UpdateLinkByPropertys writes.
        linkByProperty.linkType = "HolderTieJiaTai";
        linkByProperty.linkNameSW = "Shape_TieJia";
        linkByProperty.maxLinkCount = 5;
        linkByProperty.rangeMin.x = -0.055f;
        linkByProperty.rangeMax.x = 0.055f;
        linkByProperty.rangeMin.y = -0.02f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.055f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Slot 1: a single link around the small part's anchor, within ±0.0375 horizontally.
        // Update enables or disables it through its linkNameSW as intDates[1] changes.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "HolderTieJiaTai";
        linkByProperty.linkNameSW = "Shape_TieQuanS";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.0375f;
        linkByProperty.rangeMax.x = 0.0375f;
        linkByProperty.rangeMin.y = -0.02f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.0375f;
        linkByProperty.rangeMax.z = 0.0375f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Slot 2: a single link around the big part's anchor, within ±0.045 horizontally. It is
        // toggled with intDates[2].
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "HolderTieJiaTai";
        linkByProperty.linkNameSW = "Shape_TieQuanB";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.045f;
        linkByProperty.rangeMax.x = 0.045f;
        linkByProperty.rangeMin.y = -0.02f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.045f;
        linkByProperty.rangeMax.z = 0.045f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Slot 3: a single link at the LinkByCenter child, with zero y tolerance. Update toggles
        // it with intDates[0], the Shape_TieJia flag, not with slot 0.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "HolderTieJiaTai";
        linkByProperty.linkNameSW = "LinkByCenter";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMax.y = 0f;
        linkByProperty.rangeMin.z = -0.03f;
        linkByProperty.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.AddTCBoxA(labObj, "TieJiaTai");

        // Initial flags [1, 0, 1] show Shape_TieJia and the big part and hide the small part. The
        // vector3Dates entries that follow store local positions in the same part order.
        labObj.intDates.Add(1);
        labObj.intDates.Add(0);
        labObj.intDates.Add(1);
        labObj.vector3Dates.Add(gmeShapeTieJia.transform.localPosition);
        labObj.vector3Dates.Add(gmeShapeTieQuanSmall.transform.localPosition);
        labObj.vector3Dates.Add(gmeShapeTieQuanBig.transform.localPosition);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);

        // iCount, strMenu and iMenuState are all sized to two, so they stay parallel by index.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "TieJiaTai\n拉伸";
        labObj.labMenu.strMenu[1] = "TieJiaTai\n隐藏";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.iMenuState[1] = 0;

        labObj.settingDialogName = "DialogTieJiaTaiSetting";

        // Registering the object makes it visible to the loops over Lab3D.labObjs that Update runs
        // on every part toggle.
        Lab3D.labObjs.Add(labObj);

        //更新LinkByHolder參數值
        UpdateLinkByPropertys();
        // Fills in slot and link-to positions right away, so they are set before the first Update
        // reads them.
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Reapplies the stored transform, part visibility and part positions, then refreshes the link
    /// positions from the restored state.
    /// </summary>
    void Start()
    {
        //位置恢复
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting the rotation before Rotate gives exactly eulerAngles0, instead of adding it to
        // whatever rotation is already there.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Flag 0 also shows or hides gmeCubeTieJia. The two smaller parts have no cube toggled
        // here.
        if (labObj.intDates[0] == 1)
        {
            gmeShapeTieJia.SetActive(true);
            gmeCubeTieJia.SetActive(true);
        }
        else
        {
            gmeShapeTieJia.SetActive(false);
            gmeCubeTieJia.SetActive(false);
        }

        if (labObj.intDates[1] == 1)
            gmeShapeTieQuanSmall.SetActive(true);
        else
            gmeShapeTieQuanSmall.SetActive(false);

        if (labObj.intDates[2] == 1)
            gmeShapeTieQuanBig.SetActive(true);
        else
            gmeShapeTieQuanBig.SetActive(false);

        // Part positions are local, so they stay relative to the root that was restored above.
        gmeShapeTieJia.transform.localPosition = labObj.vector3Dates[0];
        gmeShapeTieQuanSmall.transform.localPosition = labObj.vector3Dates[1];
        gmeShapeTieQuanBig.transform.localPosition = labObj.vector3Dates[2];

        //重力物理系统恢复
        if (labObj.isRigidbody)
        {
            // GetComponent is used without a null check, so this relies on a Rigidbody existing
            // whenever isRigidbody is true. Awake sets isRigidbody to false.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //更新LinkByHolder參數值
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
	}

    /// <summary>
    /// Runs after every Update in the frame. The two branches differ only in the gravity value they
    /// apply.
    /// </summary>
    void LateUpdate()
    {
        // This branch covers the case where the stand is on the Grabbable layer and the mouse is
        // down, which is treated as being dragged.
        if (gameObject.layer == LayerMask.NameToLayer("Grabbable") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // When linked to a pole, z is locked to the pole's z. For example, a pole at z=0.2
            // with the stand at z=0.35 moves the stand to z=0.2 and keeps x and y. The lookup
            // result is checked because the pole's record may be gone.
            Lab3D.LinkedTo linkTo = Lab3D.FindLinkedToByType(labObj, "LinkPole");
            if (linkTo != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;

                // As in the branch below, the pole may have been removed while the link record
                // remains, so the lookup result is checked before use.
                if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
                {
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj.transform.position.z);

                    gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                        gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj.transform.position.z);
                }
            }
            else
            {
                // With no pole link, z goes back to the desktop interval. Only the minimum is
                // restored, because the maximum is never changed.
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }

            // While dragged, gravity is switched off and velocity is cleared, so the body does not
            // fall or drift from the pointer.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                Debug.LogError("TieJiaTai");
            }
        }
        else
        {
            // Same pole lock as the dragged branch, applied when the stand is not being dragged.
            Lab3D.LinkedTo linkTo = Lab3D.FindLinkedToByType(labObj, "LinkPole");
            if (linkTo != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;

                if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
                {
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj.transform.position.z);

                    gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                        gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj.transform.position.z);
                }
            }
            else
            {
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }

            // When not dragged, gravity is restored from the stored flag and velocity is still
            // cleared.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                Debug.LogError("TieJiaTai");
            }
        }

        // Each cube takes the root's x, the root's z plus 0.0844, and its part's world y. With the
        // root at (0.1, 0.8, 0.2) and Shape_TieJia at y=0.95, the cube goes to (0.1, 0.95,
        // 0.2844).
        gmeCubeTieJia.transform.position = new Vector3(gameObject.transform.position.x,
            gmeShapeTieJia.transform.position.y,
            gameObject.transform.position.z + 0.0844f);

        gmeCubeS.transform.position = new Vector3(gameObject.transform.position.x,
            gmeShapeTieQuanSmall.transform.position.y,
            gameObject.transform.position.z + 0.0844f);

        gmeCubeB.transform.position = new Vector3(gameObject.transform.position.x,
            gmeShapeTieQuanBig.transform.position.y,
            gameObject.transform.position.z + 0.0844f);

        // Copies activeSelf back into the flags. A flag changed by other code takes effect only if
        // this object's Update sees it before this point overwrites it.
        if (gmeShapeTieJia.activeSelf)
            labObj.intDates[0] = 1;
        else
            labObj.intDates[0] = 0;

        if (gmeShapeTieQuanSmall.activeSelf)
            labObj.intDates[1] = 1;
        else
            labObj.intDates[1] = 0;

        if (gmeShapeTieQuanBig.activeSelf)
            labObj.intDates[2] = 1;
        else
            labObj.intDates[2] = 0;

        // Saves the current local part positions, which Start reapplies.
        labObj.vector3Dates[0] = gmeShapeTieJia.transform.localPosition;
        labObj.vector3Dates[1] = gmeShapeTieQuanSmall.transform.localPosition;
        labObj.vector3Dates[2] = gmeShapeTieQuanBig.transform.localPosition;
    }

    /// <summary>
    /// Applies the part flags, refreshes links and position, and sets shadows for each part.
    /// </summary>
    void Update()
    {
        // Nothing runs while Lab3D.isLoading is set, so the registries and flags are left
        // untouched during loading.
        if (Lab3D.isLoading)
        {
            return;
        }

        // Only the root's translate entry has gameObject equal to this object. The per-part
        // entries are bound to the children and are left alone.
        if (Lab3D.FindLinkedToByType(labObj, "LinkPole") != null)
        {
            foreach (Lab3D.TranslateControl tranCtrl in Lab3D.tranCtrls)
            {
                if (tranCtrl.gameObject == gameObject)
                {
                    tranCtrl.rotate = new Vector3(90, 0, 0);
                }
            }
        }
        else
        {
            foreach (Lab3D.TranslateControl tranCtrl in Lab3D.tranCtrls)
            {
                if (tranCtrl.gameObject == gameObject)
                {
                    tranCtrl.rotate = new Vector3(0, 0, 0);
                }
            }
        }

        // The costly work (player control refresh, slot toggle, clearing and rebuilding every
        // object's links) happens only on a change of visibility, not every frame.
        if (labObj.intDates[0] == 1)
        {
            if (!gmeShapeTieJia.activeSelf)
            {
                gmeShapeTieJia.SetActive(true);
                gmeShapeTieJia.transform.localScale = new Vector3(1f, 1f, 1f);

                Lab3D.UpdatePlayerAndPlayerControl();
                // The returned slot is dereferenced directly, so a slot with linkNameSW
                // "LinkByCenter" has to exist on labObj.
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "LinkByCenter").isEnable = true;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }
        else
        {
            // While the flag is 0, the scale is forced to 0.0001 every frame, even after the part
            // is already inactive.
            gmeShapeTieJia.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

            if (gmeShapeTieJia.activeSelf)
            {
                gmeShapeTieJia.SetActive(false);

                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "LinkByCenter").isEnable = false;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }

        // Same toggle pattern for the small part, paired with slot 1.
        if (labObj.intDates[1] == 1)
        {
            if (!gmeShapeTieQuanSmall.activeSelf)
            {
                gmeShapeTieQuanSmall.SetActive(true);
                gmeShapeTieQuanSmall.transform.localScale = new Vector3(1f, 1f, 1f);

                Lab3D.UpdatePlayerAndPlayerControl();
                // Rebuilding after the slot's isEnable changes lets other objects stop or start
                // linking to this part.
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "Shape_TieQuanS").isEnable = true;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }
        else
        {
            gmeShapeTieQuanSmall.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

            if (gmeShapeTieQuanSmall.activeSelf)
            {
                gmeShapeTieQuanSmall.SetActive(false);

                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "Shape_TieQuanS").isEnable = false;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }

        // Same toggle pattern for the big part, paired with slot 2.
        if (labObj.intDates[2] == 1)
        {
            if (!gmeShapeTieQuanBig.activeSelf)
            {
                gmeShapeTieQuanBig.SetActive(true);
                gmeShapeTieQuanBig.transform.localScale = new Vector3(1f, 1f, 1f);

                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "Shape_TieQuanB").isEnable = true;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }
        else
        {
            gmeShapeTieQuanBig.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

            if (gmeShapeTieQuanBig.activeSelf)
            {
                gmeShapeTieQuanBig.SetActive(false);

                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "Shape_TieQuanB").isEnable = false;

                Lab3D.RemoveAllLinkeds();
                foreach (LabObject e in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(e);
                }
            }
        }

        //更新LinkByHolder參數值
        UpdateLinkByPropertys();
        // Anchor positions are refreshed before the links are recomputed, so UpdateLinkTos sees
        // this frame's positions.
        UpdateLinkToPropertys();

        // Recomputes this object's links, then moves the root to match them.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        // These run after the link move, so they see the position the links produced.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //更新LinkByHolder參數值
        UpdateLinkByPropertys();
        // Runs again because the root may have moved since the first refresh, leaving the anchors
        // stale.
        UpdateLinkToPropertys();

        // Shadows are cast only while the part is on the Grabbable layer or the global flag is
        // set. Only the part's direct children are checked for a MeshRenderer.
        if (gmeShapeTieJia.layer == LayerMask.NameToLayer("Grabbable") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform e in gmeShapeTieJia.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform e in gmeShapeTieJia.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }

        if (gmeShapeTieQuanSmall.layer == LayerMask.NameToLayer("Grabbable") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform e in gmeShapeTieQuanSmall.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform e in gmeShapeTieQuanSmall.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }

        if (gmeShapeTieQuanBig.layer == LayerMask.NameToLayer("Grabbable") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform e in gmeShapeTieQuanBig.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform e in gmeShapeTieQuanBig.transform)
            {
                MeshRenderer meshRenderer = e.gameObject.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
    }

    /// <summary>
    /// Slot order must match Awake: 0 is Shape_TieJia, 1 is Shape_TieQuanS, 2 is Shape_TieQuanB and
    /// 3 is LinkByCenter. Any fewer than four slots would throw here.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
        labObj.linkByPropertys[1].position = linkByTieJiaTaiQuanS.transform.position;
        labObj.linkByPropertys[2].position = linkByTieJiaTaiQuanB.transform.position;
        labObj.linkByPropertys[3].position = tieJiaLinkByCenter.transform.position;
    }

    /// <summary>
    /// Every link-to property of this object is placed at the root's world position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty e in labObj.linkToPropertys)
        {
            e.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Moves the root to follow its links, and does nothing while the stand is being dragged.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("Grabbable") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        // This enumerates labObj.linkedTos directly, so the list must not change during the loop.
        List<Lab3D.LinkedTo> linkeds = labObj.linkedTos;
        foreach (Lab3D.LinkedTo e in linkeds)
        {
            // For a non-pole link, the root is placed at the slot position plus the stored offset.
            // A slot at (0.1, 0.9, 0.3) with offset (0, -0.05, 0) gives (0.1, 0.85, 0.3). If
            // several such links exist, the last one wins.
            if (e.linkType != "LinkPole")
            {
                labObj.gmeObj.transform.position = e.linkByProperty.position + e.relativePosition;
                continue;
            }

            // Pole alignment applies only when the stand is on the Grabbable layer or the pole is
            // its only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Grabbable") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            // Skips a pole whose LabObject record can no longer be found.
            if (Lab3D.FindLabObjectByGuid(e.guid) == null)
            {
                continue;
            }

            // Only z is copied from the pole, so x and y stay as they were.
            GameObject linkObj = Lab3D.FindLabObjectByGuid(e.guid).gmeObj;

            //位置對列
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                labObj.gmeObj.transform.position.y, linkObj.transform.position.z);
        }
    }
}
