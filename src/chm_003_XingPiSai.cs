/*
 * Configures one lab object from its GameObject's name prefix (Pos, Neg or Cover) and then keeps
 * its scale, shadows and pose in line with what it is linked to. Awake finds the child parts and
 * picks the variant. It builds a LabObject with movement limits and link points, renames the
 * GameObject with a global counter, and registers the LabObject in Lab3D.labObjs. Start applies
 * the Rigidbody settings and resets the transform to the captured pose. Update recomputes scale
 * and gravity every frame from the renamed prefix, the layer, the mouse state and the first linked
 * object that can be found. UpdateTransFormForLink snaps the object onto its link while it is not
 * on the Default layer and the mouse is not down.
 */
using UnityEngine;
using DG.Tweening;

public class chm_003_XingPiSai : MonoBehaviour
{
    //对象
    GameObject gmeObjMain;
    //绑定点
    GameObject linkByCenter1;
    GameObject linkByCenter2;
    GameObject linkByCenter3;

    //形对象
    GameObject gmeShape;
    /// <summary>
    /// Renderer of the child whose name starts with "S_XingPiSai". Update switches it on and
    /// changes its shadow casting, so that child must carry a MeshRenderer or Awake fails at
    /// GetComponent.
    /// </summary>
    MeshRenderer meshRenderShapeXiangPiSai;

    //静电类型
    string mlType;

    //labObj
    LabObject labObj;

    /// <summary>
    /// Child found by exact name "Cylinder1". Update sets its x/z scale from the number of current
    /// links, so it must exist for any linked object.
    /// </summary>
    GameObject gmeCylinder1;

    /// <summary>
    /// Runs before Start and before any Update, so labObj and mlType are set by the time those read
    /// them. The name checks here must run before the rename further down, because the rename
    /// removes the "XingPiSai_Pos/Neg/Cover" prefixes they test.
    /// </summary>
    private void Awake()
    {
        gmeObjMain = this.gameObject;
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "S_XingPiSai");

        linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter1");
        linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter2");
        linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter3");

        gmeCylinder1 = Lab3D.GetChildGameObjectByName(gmeObjMain, "Cylinder1");

        // Throws if no child matched "S_XingPiSai", because gmeShape is then null.
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();

        //静电类型
        if (gmeObjMain.name.StartsWith("XingPiSai_Pos"))
        {
            // The mapping is crossed as written: a name starting "XingPiSai_Pos" gives mlType
            // "Neg", and "XingPiSai_Neg" gives "Pos". If the name matches none of the three
            // prefixes, mlType stays null and every later mlType check falls through.
            mlType = "Neg";
        }
        else
        if (gmeObjMain.name.StartsWith("XingPiSai_Neg"))
        {
            mlType = "Pos";
        }
        else
        if (gmeObjMain.name.StartsWith("XingPiSai_Cover"))
        {
            mlType = "Cover";
        }

        //LabObject
        labObj = new LabObject();

        // prefabName and type follow mlType, not the original name. So "XingPiSai_Pos…" ends up
        // with prefabName "XingPiSai_Neg". A null mlType lands in the Cover branch here and at the
        // type choice below.
        if (mlType == "Pos")
        {
            labObj.prefabName = "XingPiSai_Pos";
        }
        else
        if (mlType == "Neg")
        {
            labObj.prefabName = "XingPiSai_Neg";
        }
        else
        {
            labObj.prefabName = "XingPiSai_Cover";
        }
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        if (mlType == "Pos")
        {
            labObj.type = "ZhengJiShenChuangSheng";
        }
        else
        if (mlType == "Neg")
        {
            labObj.type = "FuJiShenChuangSheng";
        }
        else
        {
            labObj.type = "ZhengJiDianRongQi";
        }
        // Sets the menu position and marks the object as a non-kinematic Rigidbody of mass 0.02
        // with gravity off. Start applies the gravity and kinematic values, and Update switches
        // gravity on and off again each frame.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(20, 14, 0);
        labObj.isMenuEnable = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Captures the scene pose as placed. Start writes these three values back onto the
        // transform, so any change made before Start is overwritten.
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        labObj.mass = 0.02f;
        // Renames to SJ_, FJ_ or DR_ plus Lab3D.ObjNameNO, then increments the counter. For
        // example, with the counter at 7 a "XingPiSai_Cover" object becomes "DR_XingPiSai_7" and
        // the counter becomes 8. labObj.name already holds the old name from above. Update keys
        // its scale on these new prefixes.
        if (gmeObjMain.name.StartsWith("XingPiSai_Pos"))
        {
            gmeObjMain.name = "SJ_XingPiSai_" + Lab3D.ObjNameNO++;
        }
        else
        if (gmeObjMain.name.StartsWith("XingPiSai_Neg"))
        {
            gmeObjMain.name = "FJ_XingPiSai_" + Lab3D.ObjNameNO++;
        }
        else
        if (gmeObjMain.name.StartsWith("XingPiSai_Cover"))
        {
            gmeObjMain.name = "DR_XingPiSai_" + Lab3D.ObjNameNO++;
        }

        //限位
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position limits follow the desktop bounds. The maximum is pulled in by 0.04 on x and z,
        // and y uses the full range.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Euler x and y are fixed. Only z may vary, from 0 to 180.
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);

        //LinkProperty
        if (mlType == "Neg")
        {
            // Pos and Neg use identical setups. There is one incoming link point at LinkByCenter1
            // that accepts both link-type constants joined with +, holds at most one link, and has
            // a capture box of 0.16 in x, 0.08 upward in y and 0.06 in z around it. There is also
            // one strong outgoing link of type JIN_YAO located at the object's own origin.
            Lab3D.LinkByProperty linkByPropertyNeg = new Lab3D.LinkByProperty();
            linkByPropertyNeg.linkNameSW = Lab3D.sw.DEG;
            linkByPropertyNeg.linkType = Lab3D.sw.ZHENG_JI_SHEN_CHUAN_SHENG + Lab3D.sw.FU_JI_SHEN_CHUAN_SHENG;
            linkByPropertyNeg.maxLinkCount = 1;
            linkByPropertyNeg.rangeMin = new Vector3(-0.08f, 0.0f, -0.03f);
            linkByPropertyNeg.rangeMax = new Vector3(0.08f, 0.08f, 0.03f);
            linkByPropertyNeg.position = linkByCenter1.transform.position;
            labObj.linkByPropertys.Add(linkByPropertyNeg);

            Lab3D.LinkToProperty linkToPropertyNeg = new Lab3D.LinkToProperty();
            linkToPropertyNeg.linkNameSW = Lab3D.sw.DEG;
            linkToPropertyNeg.linkType = Lab3D.sw.JIN_YAO;
            linkToPropertyNeg.xRevType = Lab3D.RevType.DingDian;
            linkToPropertyNeg.yRevType = Lab3D.RevType.DingDian;
            linkToPropertyNeg.zRevType = Lab3D.RevType.DingDian;
            linkToPropertyNeg.rangeMin = new Vector3(0.0f, 0.0f, 0.0f);
            linkToPropertyNeg.rangeMax = new Vector3(0, 0, 0);
            linkToPropertyNeg.position = gmeObjMain.transform.position;
            linkToPropertyNeg.isStrong = true;
            labObj.linkToPropertys.Add(linkToPropertyNeg);
        }
        else
        if (mlType == "Pos")
        {
            Lab3D.LinkByProperty linkByPropertyPos = new Lab3D.LinkByProperty();
            linkByPropertyPos.linkNameSW = Lab3D.sw.DEG;
            linkByPropertyPos.linkType = Lab3D.sw.ZHENG_JI_SHEN_CHUAN_SHENG + Lab3D.sw.FU_JI_SHEN_CHUAN_SHENG;
            linkByPropertyPos.maxLinkCount = 1;
            linkByPropertyPos.rangeMin = new Vector3(-0.08f, 0.0f, -0.03f);
            linkByPropertyPos.rangeMax = new Vector3(0.08f, 0.08f, 0.03f);
            linkByPropertyPos.position = linkByCenter1.transform.position;
            labObj.linkByPropertys.Add(linkByPropertyPos);

            Lab3D.LinkToProperty linkToPropertyPos = new Lab3D.LinkToProperty();
            linkToPropertyPos.linkNameSW = Lab3D.sw.DEG;
            linkToPropertyPos.linkType = Lab3D.sw.JIN_YAO;
            linkToPropertyPos.xRevType = Lab3D.RevType.DingDian;
            linkToPropertyPos.yRevType = Lab3D.RevType.DingDian;
            linkToPropertyPos.zRevType = Lab3D.RevType.DingDian;
            linkToPropertyPos.rangeMin = new Vector3(0.0f, 0.0f, 0.0f);
            linkToPropertyPos.rangeMax = new Vector3(0, 0, 0);
            linkToPropertyPos.position = gmeObjMain.transform.position;
            linkToPropertyPos.isStrong = true;
            labObj.linkToPropertys.Add(linkToPropertyPos);
        }
        else if (mlType == "Cover")
        {
            // Cover gets two incoming points, each taking one link type with a maximum of one
            // link. Here they sit at LinkByCenter1 and LinkByCenter2, but UpdateLinkByPropertys,
            // which Start calls, moves them to LinkByCenter2 and LinkByCenter3.
            Lab3D.LinkByProperty linkByPropertyCover1 = new Lab3D.LinkByProperty();
            linkByPropertyCover1.linkNameSW = Lab3D.sw.DEG;
            linkByPropertyCover1.linkType = Lab3D.sw.ZHENG_JI_SHEN_CHUAN_SHENG;
            linkByPropertyCover1.maxLinkCount = 1;
            linkByPropertyCover1.rangeMin = new Vector3(-0.08f, 0.0f, -0.03f);
            linkByPropertyCover1.rangeMax = new Vector3(0.08f, 0.08f, 0.03f);
            linkByPropertyCover1.position = linkByCenter1.transform.position;
            labObj.linkByPropertys.Add(linkByPropertyCover1);

            Lab3D.LinkByProperty linkByPropertyCover2 = new Lab3D.LinkByProperty();
            linkByPropertyCover2.linkNameSW = Lab3D.sw.DEG;
            linkByPropertyCover2.linkType = Lab3D.sw.FU_JI_SHEN_CHUAN_SHENG;
            linkByPropertyCover2.maxLinkCount = 1;
            linkByPropertyCover2.rangeMin = new Vector3(-0.08f, 0.0f, -0.03f);
            linkByPropertyCover2.rangeMax = new Vector3(0.08f, 0.08f, 0.03f);
            linkByPropertyCover2.position = linkByCenter2.transform.position;
            labObj.linkByPropertys.Add(linkByPropertyCover2);

            // Unlike the Pos/Neg branches, this outgoing link sets only yRevType and leaves
            // isStrong at its default.
            Lab3D.LinkToProperty linkToPropertyCover = new Lab3D.LinkToProperty();
            linkToPropertyCover.linkNameSW = Lab3D.sw.DEG;
            linkToPropertyCover.linkType = Lab3D.sw.FU_JI_SHEN_CHUAN_SHENG + Lab3D.sw.ZHENG_JI_SHEN_CHUAN_SHENG;
            linkToPropertyCover.yRevType = Lab3D.RevType.DingDian;
            linkToPropertyCover.rangeMin = new Vector3(0.0f, 0.0f, 0.0f);
            linkToPropertyCover.rangeMax = new Vector3(0, 0, 0);
            linkToPropertyCover.position = gmeObjMain.transform.position;
            labObj.linkToPropertys.Add(linkToPropertyCover);
        }

        // Registration happens at the end of Awake, after every field and link list is filled, so
        // code that scans Lab3D.labObjs sees a complete object.
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        // isRigidbody is set true in Awake, so this block runs for every instance.
        // GetComponent<Rigidbody>() is assumed to be present here and in Update.
        if (labObj.isRigidbody)
        {
            //fixPosition
            Lab3D.FixPosition(labObj);
            //fixVelocity
            Lab3D.FixVelocity(labObj);
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        //Position
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Resetting to identity and then calling Rotate with the stored angles gives the same
        // rotation as the captured eulerAngles0.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        // The link points are refreshed after the transform reset, so they match the restored pose
        // and not the pose before Start.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame runs in stages, and later assignments overwrite earlier ones. Stage one sets
        // scale by name prefix. Stage two overrides it by layer and mouse state. Stage three sets
        // gravity and link-based shadow and rotation. Stage four lets the first linked object that
        // can be resolved override the scale again. `name` is this GameObject's name, so these
        // checks see the prefix set in Awake.
        int i;
        string linkName;
        LabObject labObjTo;

        //size
        if (name.StartsWith("XingPiSai_"))
        {
            // "XingPiSai_" only matches objects whose name was not replaced in Awake. Every
            // renamed object falls to the SJ_, FJ_ or DR_ branches.
            transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
            //mass
            labObj.mass = 0.02f;
        }
        else if (name.StartsWith("SJ_XingPiSai_"))
        {
            transform.localScale = new Vector3(1, 1, 1);
            if (mlType == "Pos")
            {
                meshRenderShapeXiangPiSai.enabled = true;
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

                //mass
                labObj.mass = 0.02f;
            }
        }
        else
        if (name.StartsWith("FJ_XingPiSai_"))
        {
            transform.localScale = new Vector3(1.03f, 1.03f, 1.03f);

            //mass
            labObj.mass = 0.02f;
        }
        else
        if (name.StartsWith("DR_XingPiSai_"))
        {
            transform.localScale = new Vector3(1, 1, 1);
            if (mlType == "Cover")
            {
                meshRenderShapeXiangPiSai.enabled = true;
                gmeShape.transform.localScale = new Vector3(0.195f, 0.195f, 0.2664f);
                meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

                //mass
                labObj.mass = 0.02f;
            }
        }

        //localScale description
        if (gmeObjMain.layer == LayerMask.NameToLayer("Default"))
        {
            // On the Default layer the scale depends on whether the mouse is down. On any other
            // layer the else branch at the bottom applies. Each case also resets the shape child's
            // scale, so the base sizes set above last only until this block.
            if (Lab3D.mouseState != MouseState.MouseDown)
            {
                if (name.StartsWith("XingPiSai_"))
                {
                    transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else
                if (name.StartsWith("SJ_XingPiSai_"))
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.13f, 0.13f, 0.2664f);
                }
                else if (name.StartsWith("FJ_XingPiSai_"))
                {
                    transform.localScale = new Vector3(1.5f, 1.5f, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (name.StartsWith("DR_XingPiSai_"))
                {
                    transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    gmeShape.transform.localScale = new Vector3(0.175f, 0.175f, 0.2664f);
                }
            }
            else
            {
                if (name.StartsWith("XingPiSai_"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    gmeShape.transform.localScale = new Vector3(0.21f, 0.21f, 0.2664f);
                }
                else
                if (name.StartsWith("SJ_XingPiSai_"))
                {
                    transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    gmeShape.transform.localScale = new Vector3(0.17f, 0.17f, 0.2664f);
                }
                else if (name.StartsWith("FJ_XingPiSai_"))
                {
                    transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (name.StartsWith("DR_XingPiSai_"))
                {
                    transform.localScale = new Vector3(1, 0.8f, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
            }
        }
        else
        {
            // On a non-Default layer each prefix gets 0.8 on most axes. The exception is SJ_,
            // which gets (1, 0.8, 1).
            if (name.StartsWith("XingPiSai_"))
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
            }
            else
            if (name.StartsWith("SJ_XingPiSai_"))
            {
                transform.localScale = new Vector3(1f, 0.8f, 1f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
            }
            else
            if (name.StartsWith("FJ_XingPiSai_"))
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
            }
            else if (name.StartsWith("DR_XingPiSai_"))
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
            }
        }

        //force
        labObj.gmeObj.GetComponent<Rigidbody>().AddForce(Vector3.zero);
        // Gravity is cleared every frame and turned back on below only when nothing is linked, so
        // a linked object never falls. WakeUp keeps the body from sleeping after the transform was
        // moved directly.
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;

        //WakeUp after move
        labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

        if (labObj.linkedTos.Count == 0)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = true;
        }
        else //连接着东西
        {
            // With one link the cylinder is 0.007 wide in x and z. With two or more it is 0.014,
            // and its height stays 0.0121.
            if (labObj.linkedTos.Count == 1)
            {
                gmeCylinder1.transform.localScale = new Vector3(0.007f, 0.0121f, 0.007f);
            }
            else
            {
                gmeCylinder1.transform.localScale = new Vector3(0.014f, 0.0121f, 0.014f);
            }

            // Only the first entry of linkedTos decides this branch. For the other link types the
            // rotation is forced to zero and horizontal velocity is removed, keeping only y, so
            // the object can only move vertically while held.
            if (labObj.linkedTos[0].linkType == Lab3D.sw.FU_JI_SHEN_CHUAN_SHENG)
            {
                if (Lab3D.isAlwaysShowShadow)
                {
                    meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
            else //linkType正极连入
            {
                gmeObjMain.transform.eulerAngles = Vector3.zero;
                meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }

            // Runs only while at least one link exists, after the local scale and velocity changes
            // of this frame.
            Lab3D.UpdateLinkTos(labObj);
        }


        // Walks linkedTos until it finds a linked object that can be resolved by guid. Both layer
        // branches below end in break, so that first resolvable link alone sets the final scale.
        // Links whose object is gone are skipped.
        i = 0;

        while (i < labObj.linkedTos.Count)
        {

            labObjTo = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid);
            if (labObjTo != null)
            {
                // Repeats the guid lookup that produced labObjTo.
                linkName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;
                // Three chains run one after another on the same name, and each later match
                // overwrites the earlier scale. For example, linked to "TC_PingXingBan…" on a
                // non-Default layer: this chain sets 0.5, the next sets 1, and the layer branch
                // sets 0.8, so 0.8 is what remains. "CF_GanDiaoXiang" does not start with
                // "CF_GanDian", so the two are told apart.
                if (linkName.StartsWith("CF_GanDian"))
                {
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
                else if (linkName.StartsWith("TC_PingXingBan"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (linkName.StartsWith("TC_SanJiaoJia"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (linkName.StartsWith("Rp"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (linkName.StartsWith("GDQ_EDI"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (linkName.StartsWith("GDQ_Desk"))
                {
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (linkName.StartsWith("XL_80cm") || linkName.StartsWith("XL_XiangLianHuaDongPianYi"))
                {
                    //localScale
                    transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                }
                // Overrides the scale from the chain above for the same set of prefixes. "XL_"
                // names are not in this chain or in the ones below, so the 1.5 x/y scale set for
                // them above is what remains.
                if (linkName.StartsWith("CF_GanDiaoXiang") || linkName.StartsWith("CF_GanDian"))
                {
                    //localScale
                    transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (linkName.StartsWith("TC_PingXingBan"))
                {
                    //localScale
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (linkName.StartsWith("TC_SanJiaoJia"))
                {
                    //localScale
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (linkName.StartsWith("Rp"))
                {
                    //localScale
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (linkName.StartsWith("GDQ_EDI"))
                {
                    //localScale
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                else if (linkName.StartsWith("GDQ_Desk"))
                {
                    //localScale
                    transform.localScale = new Vector3(1, 1, 1);
                    gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                }
                // This is the final word on scale for the listed prefixes. It depends on the
                // Default layer and on whether the mouse is down.
                if (gmeObjMain.layer == LayerMask.NameToLayer("Default"))
                {
                    if (Lab3D.mouseState != MouseState.MouseDown)
                    {
                        if (linkName.StartsWith("CF_GanDiaoXiang"))
                        {
                            //localScale
                            transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("CF_GanDian"))
                        {
                            //localScale
                            transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("TC_PingXingBan"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("TC_SanJiaoJia"))
                        {

                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("Rp"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("GDQ_EDI"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("GDQ_Desk"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                    }
                    else
                    {
                        if (linkName.StartsWith("CF_GanDiaoXiang"))
                        {
                            //localScale
                            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                            gmeShape.transform.localScale = new Vector3(0.195f, 0.195f, 0.2664f);
                        }
                        else if (linkName.StartsWith("CF_GanDian"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("TC_PingXingBan"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("TC_SanJiaoJia"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("Rp"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("GDQ_EDI"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                        else if (linkName.StartsWith("GDQ_Desk"))
                        {
                            //localScale
                            transform.localScale = new Vector3(1f, 1f, 1f);
                            gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                        }
                    }
                    // Leaves the loop after the first resolvable link, whatever its name. Any
                    // other links are not checked this frame.
                    break;
                }
                else
                {
                    // On other layers most listed prefixes end at 0.8. The exception is
                    // "CF_GanDian", which ends at 0.5.
                    if (linkName.StartsWith("CF_GanDiaoXiang"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("CF_GanDian"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("TC_PingXingBan"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("TC_SanJiaoJia"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("Rp"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("GDQ_EDI"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    else if (linkName.StartsWith("GDQ_Desk"))
                    {
                        //localScale
                        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
                    }
                    break;
                }
            }
            // Only reached when the guid lookup failed, so missing objects are stepped past.
            i++;
        }
    }

    /// <summary>
    /// Copies the current world positions of the link anchor children into labObj.linkByPropertys.
    /// It expects the lists built in Awake: one entry for Pos and Neg, two for Cover. It does
    /// nothing when mlType is null.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (mlType == "Pos")
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        }
        else if (mlType == "Neg")
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        }
        else if (mlType == "Cover")
        {
            // Cover's two points track LinkByCenter2 and LinkByCenter3, not LinkByCenter1 and
            // LinkByCenter2 as set in Awake.
            labObj.linkByPropertys[0].position = linkByCenter2.transform.position;
            labObj.linkByPropertys[1].position = linkByCenter3.transform.position;
        }
    }

    //更新LinkToPropertys
    public void UpdateLinkToPropertys()
    {
        // Every outgoing link point is placed at the object's own origin, matching how Awake
        // created them.
        foreach (Lab3D.LinkToProperty labObjLinkToProperty in labObj.linkToPropertys)
        {
            labObjLinkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Snaps this object onto what it is linked to. It does nothing while the object is on the
    /// Default layer or while the mouse is down.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        GameObject tmpGameObj;
        //mouseState

        if (gmeObjMain.layer == LayerMask.NameToLayer("Default") || Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo labObjLinkedTo in labObj.linkedTos)
        {
            if (Lab3D.FindLabObjectByGuid(labObjLinkedTo.guid) != null)
            {
                // Position is only rebuilt from the link point plus the stored offset when there
                // is exactly one link. With several links, only z and rotation are taken from each
                // linked object in turn, so the last resolvable one wins.
                if (labObj.linkedTos.Count == 1)
                {
                    labObj.gmeObj.transform.position = labObjLinkedTo.linkByProperty.position + labObjLinkedTo.relativePosition;
                }

                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default"))
                {
                    continue;
                }
                tmpGameObj = Lab3D.FindLabObjectByGuid(labObjLinkedTo.guid).gmeObj;

                // Keeps x and y, and copies z from the linked object's position.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpGameObj.transform.position.z);
                Vector3 angles = Lab3D.FindLabObjectByGuid(labObjLinkedTo.guid).gmeObj.transform.eulerAngles;
                // The rotation is copied only when the z angles differ by more than 0.1. Both
                // values come from eulerAngles in the range 0 to 360, so for example 359.95 and
                // 0.02 count as different and trigger a copy.
                if (Mathf.Abs(angles.z - transform.eulerAngles.z) > 0.1f)
                {
                    labObj.gmeObj.transform.eulerAngles = angles;
                }
            }
        }
    }
}
