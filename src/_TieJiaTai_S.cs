/*
 * Builds a lab-scene object with three optional child shapes that can each be shown, hidden and
 * slid within bounds, and keeps a shared LabObject record in step with the live scene. Awake finds
 * the named children, registers translate controls for the root and each shape, and fills a
 * LabObject with position limits, four link-by points, per-shape state lists and a two-entry menu
 * before adding it to Lab3D.labObjs. Start restores the transform and each shape's visibility and
 * local position from that record. LateUpdate writes the live visibility and positions back into
 * it. Update turns changed visibility flags into link-point enabling and a rebuild of every
 * object's links, then snaps, clamps and sets shadows. intDates and vector3Dates hold one entry
 * per shape in the order gmeShapeTieJia, gmeShapeTieQuanSmall, gmeShapeTieQuanBig.
 */
using UnityEngine;

public class _TieJiaTai_S : MonoBehaviour
{
    /// <summary>
    /// Child shapes that Update shows or hides from labObj.intDates; each has its own translate
    /// control registered in Awake.
    /// </summary>
    GameObject gmeShapeTieJia, gmeShapeTieQuanSmall, gmeShapeTieQuanBig, gmeJiaZi;
    /// <summary>
    /// Cubes that LateUpdate keeps under the root's x and z, each at the world height of its
    /// matching shape.
    /// </summary>
    GameObject gmeCubeTieJia, gmeCubeS, gmeCubeB;
    /// <summary>
    /// Anchor children whose world positions UpdateLinkByPropertys copies into the four link-by
    /// points.
    /// </summary>
    GameObject tieJiaLinkByCenter, linkByCenter, linkByTieJiaTaiQuanS, linkByTieJiaTaiQuanB;

    /// <summary>
    /// Record shared with Lab3D; Awake creates and registers it, and every other method here reads
    /// or writes it, so Awake must run first.
    /// </summary>
    LabObject labObj;

    //初始化
    void Awake()
    {
        // The running counter is read and then incremented, so each instance gets a distinct name;
        // with the counter at 7 this object becomes "_TieJiaTai_S/7" and the next one gets 8.
        gameObject.name = "_TieJiaTai_S/" + Lab3D.ObjNameNO++;

        //内部预制合并对象
        linkByTieJiaTaiQuanS = Lab3D.GetChildGameObjectStartsWith(gameObject, "vLinkByTieJiaTaiQuanS");
        // Children are found by name prefix, so the prefab's child names must begin with these
        // strings.
        linkByTieJiaTaiQuanB = Lab3D.GetChildGameObjectStartsWith(gameObject, "vLinkByTieJiaTaiQuanB");
        tieJiaLinkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "vLinkByTieJiaTaiCenter");
        gmeCubeTieJia = Lab3D.GetChildGameObjectStartsWith(gameObject, "vCubeTieJia");
        gmeJiaZi = Lab3D.GetChildGameObjectStartsWith(gameObject, _LabObj.strs[96]);
        gmeCubeS = Lab3D.GetChildGameObjectStartsWith(gameObject, "vCubeS");
        gmeCubeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "vCubeB");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "vLinkByCenter");

        // Translate control for the root itself, without min/max checking; Update later switches
        // its rotate between (90,0,0) and zero depending on whether a vLinkTo link exists.
        Lab3D.TranslateControl tc = new Lab3D.TranslateControl();
        tc.gameObject = gameObject;
        tc.type = 1;
        tc.isCheckMinMax = false;
        tc.position = new Vector3(0, 0, 0);
        tc.rotate = new Vector3(90, 0, 0);
        Lab3D.tranCtrls.Add(tc);

        gmeShapeTieJia = Lab3D.GetChildGameObjectStartsWith(gameObject, "vShapeTieJia");
        tc = new Lab3D.TranslateControl();
        tc.gameObject = gmeShapeTieJia;
        tc.type = 1;
        tc.isCheckMinMax = true;
        tc.position = new Vector3(0, 0, 0);
        tc.rotate = new Vector3(90, 0, 0);
        // isCheckMinMax is on, so this shape is held to x 0.03..0.168 and y 0.03..0.58, with z
        // pinned at 0.
        tc.min = new Vector3(0.03f, 0.03f, 0);
        tc.max = new Vector3(0.168f, 0.58f, 0);
        Lab3D.tranCtrls.Add(tc);

        gmeShapeTieQuanSmall = Lab3D.GetChildGameObjectStartsWith(gameObject, "vShapeTieQuanS");
        tc = new Lab3D.TranslateControl();
        tc.gameObject = gmeShapeTieQuanSmall;
        tc.type = 1;
        tc.isCheckMinMax = true;
        tc.position = new Vector3(0, 0, 0);
        tc.rotate = new Vector3(90, 0, 0);
        // Same y range as the other shapes but its own x window, -0.04..0.045.
        tc.min = new Vector3(-0.04f, 0.03f, 0);
        tc.max = new Vector3(0.045f, 0.58f, 0);
        Lab3D.tranCtrls.Add(tc);

        gmeShapeTieQuanBig = Lab3D.GetChildGameObjectStartsWith(gameObject, "vShapeTieQuanB");
        tc = new Lab3D.TranslateControl();
        tc.gameObject = gmeShapeTieQuanBig;
        tc.type = 1;
        tc.isCheckMinMax = true;
        tc.position = new Vector3(0, 0, 0);
        tc.rotate = new Vector3(90, 0, 0);
        // The big ring's x window is -0.045..0.03, shifted relative to the small ring's.
        tc.min = new Vector3(-0.045f, 0.03f, 0);
        tc.max = new Vector3(0.03f, 0.58f, 0);
        Lab3D.tranCtrls.Add(tc);

        //赋值给labObj
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.parentName = "";
        labObj.prefabName = _LabObj.strs[97];
        labObj.type = _LabObj.strs[1];
        // Snapshot of the starting transform; Start reapplies these three values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // The root may move in x and z within an interval, while y is held fixed.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Limits are the desktop bounds inset on each side; with desktopMin.x at 0 the lowest x is
        // 0.032, and the highest x is desktopMax.x minus 0.15. Both limits use desktopMin.y, which
        // pins the height to the desk surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.032f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.15f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMax.z - 0.055f);

        // All three rotation axes are fixed.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Link-by points are added in a fixed order, and UpdateLinkByPropertys writes their
        // positions by index 0 to 3, so this order must not change.
        Lab3D.LinkByProperty lbp;
        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = _LabObj.strs[1];
        lbp.linkNameSW = "vLinkByCenter";
        // The centre point accepts up to five links, found within a box spanning ±0.065 in x and
        // ±0.055 in z around it.
        lbp.maxLinkCount = 5;
        lbp.rangeMin = new Vector3(-0.065f, -0.02f, -0.055f);
        lbp.rangeMax = new Vector3(0.065f, 0.03f, 0.055f);
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = _LabObj.strs[95];
        lbp.linkNameSW = "vLinkByTieJiaTaiQuanS";
        // Each ring point takes a single link; the small ring's box is ±0.0375 wide, against
        // ±0.045 for the big ring below.
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.0375f, -0.02f, -0.0375f);
        lbp.rangeMax = new Vector3(0.0375f, 0.03f, 0.0375f);
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        lbp.linkType = _LabObj.strs[4];
        lbp.linkNameSW = "vLinkByTieJiaTaiQuanB";
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.045f, -0.02f, -0.045f);
        lbp.rangeMax = new Vector3(0.045f, 0.03f, 0.045f);
        labObj.linkByPropertys.Add(lbp);

        lbp = new Lab3D.LinkByProperty();
        // This type string is the same one Update looks for in linkedBys when it picks the
        // gmeJiaZi scale; the box has zero height.
        lbp.linkType = "vShapeTieJia";
        lbp.linkNameSW = _LabObj.strs[113];
        lbp.maxLinkCount = 1;
        lbp.rangeMin = new Vector3(-0.03f, 0, -0.03f);
        lbp.rangeMax = new Vector3(0.03f, 0, 0.03f);
        labObj.linkByPropertys.Add(lbp);

        Lab3D.AddTCBoxA(labObj, _LabObj.strs[1]);

        // Initial flags leave the first and third shapes shown and the second hidden; Start,
        // Update and LateUpdate all index these as 0, 1 and 2.
        labObj.intDates.Add(1);
        labObj.intDates.Add(0);
        labObj.intDates.Add(1);
        // Each shape's starting local position, so Start can put it back.
        labObj.vector3Dates.Add(gmeShapeTieJia.transform.localPosition);
        labObj.vector3Dates.Add(gmeShapeTieQuanSmall.transform.localPosition);
        labObj.vector3Dates.Add(gmeShapeTieQuanBig.transform.localPosition);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);
        // iCount must match the length of both menu arrays, two here.
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = _LabObj.strs[117];
        labObj.labMenu.strMenu[1] = _LabObj.strs[90];
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.iMenuState[1] = 0;

        labObj.settingDialogName = _LabObj.strs[107];
        // Registering the record puts it in the list that Update walks when it rebuilds every
        // object's links.
        Lab3D.labObjs.Add(labObj);

        // Fill link positions right away so the points hold real world positions before the first
        // Update.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    void Start()
    {
        //改变物体状态
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before Rotate, so the result equals the stored Euler
        // angles rather than adding to whatever rotation was already there.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Any flag value other than 1 counts as hidden.
        if (labObj.intDates[0] == 1)
        {
            gmeShapeTieJia.SetActive(true);
        }
        else
        {
            gmeShapeTieJia.SetActive(false);
        }
        if (labObj.intDates[1] == 1)
        {
            gmeShapeTieQuanSmall.SetActive(true);
        }
        else
        {
            gmeShapeTieQuanSmall.SetActive(false);
        }
        if (labObj.intDates[2] == 1)
        {
            gmeShapeTieQuanBig.SetActive(true);
        }
        else
        {
            gmeShapeTieQuanBig.SetActive(false);
        }
        // Local positions are restored from the record after visibility is set.
        gmeShapeTieJia.transform.localPosition = labObj.vector3Dates[0];
        gmeShapeTieQuanSmall.transform.localPosition = labObj.vector3Dates[1];
        gmeShapeTieQuanBig.transform.localPosition = labObj.vector3Dates[2];

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Position and velocity are fixed after the transform is restored, so they act on the
        // restored state.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void LateUpdate()
    {
        // One branch runs while the object is on the vNoDesk layer with the mouse held down, the
        // other at all other times.
        if (gameObject.layer == LayerMask.NameToLayer("vNoDesk") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // With a vLinkTo link, z becomes fixed and both the z limit and the object's z take
            // the linked object's z; a linked object at z 0.2 puts this one at z 0.2.
            Lab3D.LinkedTo lt = Lab3D.FindLinkedToByType(labObj, "vLinkTo");
            if (lt != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
                {
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.position.z);
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.position.z);
                }
            }
            else
            {
                // Without a vLinkTo link, z goes back to an interval with its floor at
                // desktopMin.z + 0.055.
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }
            // While held, gravity is off and velocity is zeroed so the body neither falls nor
            // drifts.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            Lab3D.LinkedTo lt = Lab3D.FindLinkedToByType(labObj, "vLinkTo");
            if (lt != null)
            {
                labObj.limitPZType = ConstLimit.LIMIT_FIXED;
                if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
                {
                    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.position.z);
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Lab3D.FindLabObjectByGuid(lt.guid).gmeObj.transform.position.z);
                }
            }
            else
            {
                labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.058f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.055f);
            }
            // Otherwise gravity follows the record and only vertical velocity is kept, which
            // removes sideways drift.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Each cube takes the root's x and z and its shape's world y; with the root at (1, 0, 2)
        // and the shape at y 0.3, the cube goes to (1, 0.3, 2).
        gmeCubeTieJia.transform.position = new Vector3(base.gameObject.transform.position.x, gmeShapeTieJia.transform.position.y, base.gameObject.transform.position.z);
        gmeCubeS.transform.position = new Vector3(base.gameObject.transform.position.x, gmeShapeTieQuanSmall.transform.position.y, base.gameObject.transform.position.z);
        gmeCubeB.transform.position = new Vector3(base.gameObject.transform.position.x, gmeShapeTieQuanBig.transform.position.y, base.gameObject.transform.position.z);

        // Visibility is copied back each frame so intDates match each shape's activeSelf; Start
        // relies on these values to restore state.
        if (gmeShapeTieJia.activeSelf)
        {
            labObj.intDates[0] = 1;
        }
        else
        {
            labObj.intDates[0] = 0;
        }
        if (gmeShapeTieQuanSmall.activeSelf)
        {
            labObj.intDates[1] = 1;
        }
        else
        {
            labObj.intDates[1] = 0;
        }
        if (gmeShapeTieQuanBig.activeSelf)
        {
            labObj.intDates[2] = 1;
        }
        else
        {
            labObj.intDates[2] = 0;
        }

        // Current local positions are saved so the record follows any movement made through the
        // translate controls.
        labObj.vector3Dates[0] = gmeShapeTieJia.transform.localPosition;
        labObj.vector3Dates[1] = gmeShapeTieQuanSmall.transform.localPosition;
        labObj.vector3Dates[2] = gmeShapeTieQuanBig.transform.localPosition;
    }
    void Update()
    {
        // Every translate control whose object is this root gets its rotate set: 90 on x while a
        // vLinkTo link exists, zero otherwise.
        if (Lab3D.FindLinkedToByType(labObj, "vLinkTo") != null)
        {
            foreach (Lab3D.TranslateControl t in Lab3D.tranCtrls)
            {
                if (t.gameObject == gameObject)
                {
                    t.rotate = new Vector3(90, 0, 0);
                }
            }
        }
        else
        {
            foreach (Lab3D.TranslateControl t in Lab3D.tranCtrls)
            {
                if (t.gameObject == gameObject)
                {
                    t.rotate = new Vector3(0, 0, 0);
                }
            }
        }

        // Work happens only when the flag and activeSelf disagree. Showing resets the scale,
        // enables the matching link point, then clears all links and rebuilds them for every
        // registered object.
        if (labObj.intDates[0] == 1)
        {
            if (!gmeShapeTieJia.activeSelf)
            {
                gmeShapeTieJia.SetActive(true);
                gmeShapeTieJia.transform.localScale = new Vector3(1, 1, 1);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, _LabObj.strs[113]).isEnable = true;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }
        else
        {
            // While the flag is off, the scale is shrunk to 0.0001 every frame, but the
            // deactivation and link rebuild happen only once, on the frame the shape is still
            // active.
            gmeShapeTieJia.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            if (gmeShapeTieJia.activeSelf)
            {
                gmeShapeTieJia.SetActive(false);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, _LabObj.strs[113]).isEnable = false;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }

        if (labObj.intDates[1] == 1)
        {
            if (!gmeShapeTieQuanSmall.activeSelf)
            {
                gmeShapeTieQuanSmall.SetActive(true);
                gmeShapeTieQuanSmall.transform.localScale = new Vector3(1, 1, 1);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "vLinkByTieJiaTaiQuanS").isEnable = true;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }
        else
        {
            gmeShapeTieQuanSmall.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            if (gmeShapeTieQuanSmall.activeSelf)
            {
                gmeShapeTieQuanSmall.SetActive(false);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "vLinkByTieJiaTaiQuanS").isEnable = false;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }

        if (labObj.intDates[2] == 1)
        {
            if (!gmeShapeTieQuanBig.activeSelf)
            {
                gmeShapeTieQuanBig.SetActive(true);
                // The big ring comes back at scale 1.2, not 1.
                gmeShapeTieQuanBig.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "vLinkByTieJiaTaiQuanB").isEnable = true;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }
        else
        {
            gmeShapeTieQuanBig.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            if (gmeShapeTieQuanBig.activeSelf)
            {
                gmeShapeTieQuanBig.SetActive(false);
                Lab3D.UpdatePlayerAndPlayerControl();
                Lab3D.FindLinkByPropertyBylinkNameSW(labObj, "vLinkByTieJiaTaiQuanB").isEnable = false;
                Lab3D.RemoveAllLinkeds();
                foreach (LabObject l in Lab3D.labObjs) { Lab3D.UpdateLinkTos(l); }
            }
        }

        // For each link of type vShapeTieJia whose owner still resolves by guid, gmeJiaZi's z
        // scale is picked from the owner's name prefix; a prefix of "vJiaZi" gives 0.85. "vJiaZi"
        // must be tested before "vJia", because every name starting with "vJiaZi" also starts with
        // "vJia". Names with no match leave the scale unchanged.
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            if (labObj.linkedBys[i].linkType == "vShapeTieJia")
            {
                if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid) != null)
                {
                    string pName = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid).name;
                    if (pName.StartsWith("v_TieJiaTai_PX"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.65f);
                    }
                    else if (pName.StartsWith("vParentB"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.75f);
                    }
                    else if (pName.StartsWith("v_TieJiaTai_L"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.95f);
                    }
                    else if (pName.StartsWith("vParentD"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.65f);
                    }
                    else if (pName.StartsWith("vJiaZi"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.85f);
                    }
                    else if (pName.StartsWith("vJia"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 1.08f);
                    }
                    else if (pName.StartsWith("vParentG"))
                    {
                        gmeJiaZi.transform.localScale = new Vector3(1, 1, 0.95f);
                    }
                }
            }
        }

        // Order matters: refresh link points, rebuild this object's links, snap to linked
        // positions, then clamp. The link points are refreshed again afterward so they reflect the
        // final position after snapping and clamping.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Shadows are switched per shape: on while the shape is on the vNoDesk layer or
        // Lab3D.isAlwaysShowShadow is set, off otherwise. Only direct children that have a
        // MeshRenderer are affected, not deeper descendants.
        MeshRenderer _rMesh = null;
        if (gmeShapeTieJia.layer == LayerMask.NameToLayer("vNoDesk") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform child in gmeShapeTieJia.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform child in gmeShapeTieJia.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
        if (gmeShapeTieQuanSmall.layer == LayerMask.NameToLayer("vNoDesk") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform child in gmeShapeTieQuanSmall.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform child in gmeShapeTieQuanSmall.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
        if (gmeShapeTieQuanBig.layer == LayerMask.NameToLayer("vNoDesk") || Lab3D.isAlwaysShowShadow)
        {
            foreach (Transform child in gmeShapeTieQuanBig.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else
        {
            foreach (Transform child in gmeShapeTieQuanBig.transform)
            {
                _rMesh = child.gameObject.GetComponent<MeshRenderer>();
                if (_rMesh != null)
                {
                    _rMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
    }
    /// <summary>
    /// Index 0 is the five-link centre point, 1 the small ring, 2 the big ring, and 3 the point
    /// typed vShapeTieJia, matching the order Awake added them.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
        labObj.linkByPropertys[1].position = linkByTieJiaTaiQuanS.transform.position;
        labObj.linkByPropertys[2].position = linkByTieJiaTaiQuanB.transform.position;
        labObj.linkByPropertys[3].position = tieJiaLinkByCenter.transform.position;
    }
    /// <summary>
    /// Every link-to point sits at the root's world position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty l in labObj.linkToPropertys)
        {
            l.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // Skipped while the object is being dragged, so the drag is not overridden.
        if (gameObject.layer == LayerMask.NameToLayer("vNoDesk") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            if (lt.linkType != "vLinkTo")
            {
                // A non-vLinkTo link makes the body kinematic and places it at the link point plus
                // the stored offset; a point at (0.1, 0.8, 0) with an offset of (0, 0.02, 0) gives
                // (0.1, 0.82, 0).
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("vNoDesk") || labObj.linkedTos.Count == 1)
            {
                // For vLinkTo, only z is aligned with the linked object, and only when on the
                // vNoDesk layer or when this is the sole link; targets whose guid no longer
                // resolves are skipped.
                if (Lab3D.FindLabObjectByGuid(lt.guid) == null)
                    continue;
                GameObject _linkedByGME = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, _linkedByGME.transform.position.z);
            }
        }
    }
}
