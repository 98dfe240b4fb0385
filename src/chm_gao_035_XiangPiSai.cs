/*
 * Registers this object with Lab3D when it wakes, then keeps it in step with its links every
 * frame. Awake picks one of four modes from the object's name prefix and renames the object using
 * the shared Lab3D.ObjNameNO counter. It then finds the child anchors and builds a LabObject with
 * prefab, limits, link-by and link-to properties, and adds it to Lab3D.labObjs. Start writes the
 * stored transform back and clamps it. Update rescales the object to fit whatever it is linked to,
 * totals the mass of objects linked by it, switches rigidbody and shadow state, and refreshes link
 * positions around snapping and clamping.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using UnityEngine;

public class chm_gao_035_XiangPiSai : MonoBehaviour
{
    /// <summary>
    /// The GameObject this component is attached to, cached in Awake.
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// Anchor children, left null unless the name prefix branch finds them; each non-null anchor
    /// adds one link-by entry in Awake.
    /// </summary>
    private GameObject linkByCenter1;
    private GameObject linkByCenter2;
    private GameObject linkByCenter3;
    /// <summary>
    /// Child whose name starts with 橡皮塞; Update sets its local scale per link target and its
    /// renderer's shadow mode.
    /// </summary>
    private GameObject gmeShape;
    private MeshRenderer meshRenderShapeXiangPiSai;
    /// <summary>
    /// Set only when the name matches one of the four prefixes; otherwise it stays null, no prefab
    /// or type is assigned, and UpdateLinkByPropertys changes nothing.
    /// </summary>
    private string mlType;
    private LabObject labObj;

    /// <summary>
    /// Awake must run before Start and Update, which both dereference labObj and gmeShape.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = this.gameObject;
        gmeShape= Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "橡皮塞");
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();

        // Reset so that the null checks below alone decide which link-by entries get created.
        linkByCenter1 = null;
        linkByCenter2 = null;
        linkByCenter3 = null;

        // Prefixes are tested in order and the first match wins. The counter is read and then
        // incremented, so with ObjNameNO at 5 the name becomes "ObjectA_5" and the counter becomes
        // 6.
        if (gmeObjMain.name.StartsWith("PrefixA"))
        {
            mlType = "ChongTInsertCardTray";
            gmeObjMain.name = "ObjectA_" + Lab3D.ObjNameNO++;
            // This mode finds all three anchors, so its link-by entries sit at indices 0, 1 and 2
            // in the order Center1, center2, 定位, which is the order UpdateLinkByPropertys reads
            // them.
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Center1");
            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "center2");
            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "定位");
        }
        else if (gmeObjMain.name.StartsWith("PrefixB"))
        {
            mlType = "滑块";
            gmeObjMain.name = "橡皮塞_" + Lab3D.ObjNameNO++;
            // No Center1 lookup here, so center2 and 定位 become link-by indices 0 and 1.
            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "center2");
            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "定位");
        }
        else if (gmeObjMain.name.StartsWith("PrefixC"))
        {
            mlType = "Object";
            gmeObjMain.name = "ObjectC_" + Lab3D.ObjNameNO++;
            // Modes C and D find only Center1, giving a single link-by entry at index 0.
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Center1");
        }
        else if (gmeObjMain.name.StartsWith("PrefixD"))
        {
            mlType = "ModeD";
            gmeObjMain.name = "ObjectD_" + Lab3D.ObjNameNO++;
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Center1");
        }

        labObj = new LabObject();
        labObj.gmeObj = this.gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        // Maps the mode to prefab name and type; an unmatched name leaves both unset.
        if (mlType == "ChongTInsertCardTray")
        {
            labObj.prefabName = "PrefabA";
            labObj.type = "TypeA";
        }
        else if (mlType == "滑块")
        {
            labObj.prefabName = "chm_gao_018_Lvling";
            labObj.type = "MainObject";
        }
        else if (mlType == "Object")
        {
            labObj.prefabName = "PrefabC";
            labObj.type = "TypeC";
        }
        else if (mlType == "ModeD")
        {
            labObj.prefabName = "PrefabD";
            labObj.type = "TypeD";
        }

        // Captured from the prefab placement so Start can restore exactly this transform.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        // With isRigidbody false, Start skips its rigidbody setup. 0.02 is the base mass that
        // Update restores every frame.
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.02f;

        // Position is clamped to the desktop bounds, inset 0.04 on x and z and raised 0.013 at the
        // bottom. For example, a desktopMin.x of -1 gives a minimum x of -0.96; the top y has no
        // inset.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.013f, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0, Lab3D.labScene.desktopMax.z - 0.04f);
        // Rotation is locked on x and y; only z may vary, between 0 and 180.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);

        // Each link-by entry is a "Judge" link accepting one partner within ±0.005 on x and z and
        // exactly 0 on y. Its position is filled in later by UpdateLinkByPropertys, and the order
        // of Add calls fixes its index.
        if (linkByCenter1 != null)
        {
            Lab3D.LinkByProperty lp1 = new Lab3D.LinkByProperty();
            lp1.linkType = "Judge";
            lp1.linkNameSW = "中心";
            lp1.maxLinkCount = 1;
            lp1.rangeMin.x = -0.005f;
            lp1.rangeMax.x = 0.005f;
            lp1.rangeMin.y = 0f;
            lp1.rangeMax.y = 0f;
            lp1.rangeMin.z = -0.005f;
            lp1.rangeMax.z = 0.005f;
            labObj.linkByPropertys.Add(lp1);
        }

        if (linkByCenter2 != null)
        {
            Lab3D.LinkByProperty lp2 = new Lab3D.LinkByProperty();
            lp2.linkType = "Judge";
            lp2.linkNameSW = "橡皮塞";
            lp2.maxLinkCount = 1;
            lp2.rangeMin.x = -0.005f;
            lp2.rangeMax.x = 0.005f;
            lp2.rangeMin.y = 0f;
            lp2.rangeMax.y = 0f;
            lp2.rangeMin.z = -0.005f;
            lp2.rangeMax.z = 0.005f;
            labObj.linkByPropertys.Add(lp2);
        }

        if (linkByCenter3 != null)
        {
            Lab3D.LinkByProperty lp3 = new Lab3D.LinkByProperty();
            lp3.linkType = "Judge";
            lp3.linkNameSW = "孔";
            lp3.maxLinkCount = 1;
            lp3.rangeMin.x = -0.005f;
            lp3.rangeMax.x = 0.005f;
            lp3.rangeMin.y = 0f;
            lp3.rangeMax.y = 0f;
            lp3.rangeMin.z = -0.005f;
            lp3.rangeMax.z = 0.005f;
            labObj.linkByPropertys.Add(lp3);
        }

        // A single strong link-to named 滑块 with DingDian on all three axes; UpdateLinkToPropertys
        // keeps its position equal to the object's.
        Lab3D.LinkToProperty lkf1 = new Lab3D.LinkToProperty();
        lkf1.linkType = "Judge";
        lkf1.linkNameSW = "滑块";
        lkf1.position = gmeObjMain.transform.position;
        lkf1.xRevType = Lab3D.RevType.DingDian;
        lkf1.yRevType = Lab3D.RevType.DingDian;
        lkf1.zRevType = Lab3D.RevType.DingDian;
        lkf1.rangeMin.x = 0;
        lkf1.rangeMin.y = 0;
        lkf1.rangeMin.z = 0;
        lkf1.isStrong = true;
        labObj.linkToPropertys.Add(lkf1);

        // Called once both link lists are filled.
        Lab3D.AddTCBoxA(labObj, "Judge");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(20, 14, 0);

        // Registered last, so Lab3D only ever sees a fully built record.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Rotation is reset to identity first, so Rotate applies the stored angles from scratch rather
    /// than on top of the current rotation.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Skipped while Awake leaves isRigidbody false.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps first, then refreshes link positions so they match the clamped transform.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// Order per frame: rescale for link targets, recompute mass, set rigidbody and shadows,
    /// refresh links, let Lab3D update links, snap to links, clamp, then refresh the link positions
    /// again so they reflect the final transform.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // The first linked target whose name matches a prefix sets both scales, and the break ends
        // the scan. With no match, the scales stay as they were. Checks run in order, so "橡皮堵_05"
        // hits the 0.65 branch before the general "橡皮堵" branch (scale 1, shape 0.21) can.
        if (labObj.linkedTos.Count != 0)
        {
            for (int i = 0; i < labObj.linkedTos.Count; i++)
            {
                // Targets whose guid no longer resolves are skipped.
                if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) != null)
                {
                    string linkedName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;
                    if (linkedName.StartsWith("检验样本_") || linkedName.StartsWith("桌面采血笔_")
                        || linkedName.StartsWith("jingQi20KongXinSai"))
                    {
                        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("橡皮堵_05") || linkedName.StartsWith("LinkTarget01")
                        || linkedName.StartsWith("LinkTarget02"))
                    {
                        transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("LinkTarget03") || linkedName.StartsWith("LinkTarget04")
                        || linkedName.StartsWith("LinkTarget05"))
                    {
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("LinkTarget06") || linkedName.StartsWith("LinkTarget07")
                        || linkedName.StartsWith("LinkTarget08"))
                    {
                        transform.localScale = new Vector3(1.03f, 1.03f, 1.03f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("IndustrialDrill"))
                    {
                        transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("LinkTarget09"))
                    {
                        transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("测试管_2ml_Body"))
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("LinkTarget10"))
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.195f, 0.195f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("拍打瓶体"))
                    {
                        // The only non-uniform object scale, shortening y to 0.8.
                        transform.localScale = new Vector3(1f, 0.8f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.13f, 0.13f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith("测试管_2ml_2s2"))
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.17f, 0.17f, 0.2664f); break;
                    }
                    if (linkedName.StartsWith ("橡皮堵"))
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.21f, 0.21f, 0.2664f);
                        break;
                    }
                    if (linkedName.StartsWith("测试管_2s2_Body"))
                    {
                        // Widens x and y to 1.5 while keeping z at 1.
                        transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                        gmeShape.transform.localScale = new Vector3(0.175f, 0.175f, 0.2664f); break;
                    }
                }
            }
        }

        // Mass is rebuilt from the base every frame, so partners are never counted twice. With two
        // partners of 0.01 and 0.05 it becomes 0.08. While the mouse is down, partners on the
        // Ignore Raycast layer are left out.
        labObj.mass = 0.02f;
        foreach (Lab3D.LinkedBy lkdBy in labObj.linkedBys)
        {
            LabObject linkedItem = Lab3D.FindLabObjectByGuid(lkdBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && linkedItem.gmeObj.layer == LayerMask.NameToLayer("Ignore Raycast"))
                continue;
            labObj.mass += linkedItem.mass;
        }

        // While the mouse is down and this object is on the Ignore Raycast layer, the rigidbody is
        // put to sleep with gravity off and zero velocity. Otherwise gravity comes from
        // isUseGravity, the body is woken, and x and z velocity are zeroed while y is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast") && Lab3D.mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        // Shadows are cast only when the global flag is on or the object is on the Ignore Raycast
        // layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast"))
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The menu anchor follows the object's final world position each frame.
        labObj.labMenu.screen2DCenterPosition = gmeObjMain.transform.position;
    }


    /// <summary>
    /// Copies anchor world positions into link-by entries by index. The index layout per mode must
    /// match the order of Add calls in Awake.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        if (mlType == "ChongTInsertCardTray")
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
            labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
            labObj.linkByPropertys[2].position = linkByCenter3.transform.position;
        }
        else if (mlType == "滑块")
        {
            labObj.linkByPropertys[0].position = linkByCenter2.transform.position;
            labObj.linkByPropertys[1].position = linkByCenter3.transform.position;
        }
        else if (mlType == "Object")
        {           
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;                      
        }
        else if (mlType == "ModeD")
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        }
    }
    /// <summary>
    /// Keeps every link-to position on the object's current position.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lkt in labObj.linkToPropertys)
        {
            lkt.position = labObj.gmeObj.transform.position;
        }
    }
    /// <summary>
    /// Returns early while the mouse is down and the object is on the Ignore Raycast layer, so
    /// links don't move it during that time.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if ((Lab3D.mouseState == MouseState.MouseDown && gmeObjMain.layer == LayerMask.NameToLayer("Ignore Raycast")))
        {
            return;
        }       

        foreach (Lab3D.LinkedTo lkdTo in labObj.linkedTos)
        {
            // For non-Judge links, the object is placed at the partner's link-by position plus the
            // stored offset. The partner's angles are copied only when z differs by more than 1
            // degree: partner z 90 with own z 89.5 leaves rotation alone, while own z 85 copies
            // it.
            if (lkdTo.linkType != "Judge")
            {
                labObj.gmeObj.transform.position = lkdTo.linkByProperty.position + lkdTo.relativePosition;
                Vector3 eulerAngles = Lab3D.FindLabObjectByGuid(lkdTo.guid).gmeObj.transform.eulerAngles;
                if (Mathf.Abs(eulerAngles.z - transform.eulerAngles.z) > 1f)
                {
                    labObj.gmeObj.transform.eulerAngles = eulerAngles;
                }
                continue;
            }
            // A Judge link is applied only when the object is on the Ignore Raycast layer or has
            // exactly one link. It then takes the partner's z and keeps its own x and y.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Ignore Raycast") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(lkdTo.guid) == null)
            {
                continue;
            }            
            GameObject gmeLinked = Lab3D.FindLabObjectByGuid(lkdTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
        }

    }

}
