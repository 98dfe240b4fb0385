/*
 * Sets up a lab scene object whose role is chosen by the prefix of its GameObject name, and keeps
 * it attached and sized while the scene runs. Awake renames the object, finds its attach-point
 * children, fills a LabObject with prefab path, type, start transform, desktop limits and link
 * entries, then adds it to Lab3D.labObjs. Start applies the saved transform and the first position
 * and velocity fixes. Each frame Update resizes it to match the target it is linked to, sums the
 * mass of what it carries, handles the Rigidbody during mouse drags, and refreshes link positions
 * around the alignment step. Awake must run first, because labObj, mlType and the attach-point
 * fields are set only there.
 */
using UnityEngine;

public class chm_gao_032_XiangPiSai_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject linkByCenter1;
    private GameObject linkByCenter2;
    private GameObject linkByCenter3;
    private GameObject gmeShape;
    private MeshRenderer meshRenderShapeXiangPiSai;

    string mlType;
    LabObject labObj;

    // Use this for initialization
    void Awake()
    {
        // 2019.12.03，创建交互角色对象
        gmeObjMain = gameObject;

        // The mesh renderer of this body child is kept so that Update can switch its shadows on
        // and off each frame.
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.XiangPiBody);
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();

        linkByCenter1 = null;
        linkByCenter2 = null;
        linkByCenter3 = null;

        // The four branches are tested in order and the first matching prefix wins. If none match,
        // mlType stays null, no prefab path or type is set, no attach points are registered, and
        // UpdateLinkByPropertys does nothing.
        if (gmeObjMain.name.StartsWith(Prefix.target))
        {
            // The post-increment uses the counter's current value and then advances it, so a
            // counter of 7 gives the suffix 7 and leaves 8 for the next object.
            gmeObjMain.name = Prefix.linkTo + Lab3D.ObjNameNO++;

            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter1);

            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter2);

            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter3);

            // mlType records which branch ran, so later code knows which attach-point children
            // exist.
            mlType = Prefix.linkToPartObj;
        }
        else if (gmeObjMain.name.StartsWith(Prefix.lupan))
        {
            // This role has no linkByCenter1 child, so only two attach points are registered.
            gmeObjMain.name = Prefix.linkByCenterObj + Lab3D.ObjNameNO++;

            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter2);

            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter3);

            mlType = Prefix.linkByCenterObjPartObj;
        }
        else if (gmeObjMain.name.StartsWith(Prefix.piSai))
        {
            gmeObjMain.name = Prefix.linkByCenterObjPart + Lab3D.ObjNameNO++;

            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter1);

            mlType = Prefix.linkByCenterObjPart;
        }
        else if (gmeObjMain.name.StartsWith(Prefix.xiangPi))
        {
            gmeObjMain.name = Prefix.linkByCenterObjPart + Lab3D.ObjNameNO++;

            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Prefix.linkByCenter1);

            mlType = Prefix.linkByCenterObjPartHead;
        }

        labObj = new LabObject();

        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        string type = mlType;

        if (type == Prefix.linkToPartObj)
        {
            labObj.prefabName = Lab3D.prefixObjPath + Lab3D.sep + "gongGeTXPiSai.prefab";
            labObj.type = Lab3D.typeGongGeTXPiSai;
        }
        else if (type == Prefix.linkByCenterObjPartObj)
        {
            labObj.prefabName = Lab3D.prefixObjPath + Lab3D.sep + "gongGeTXPiSai.prefab";
            labObj.type = Lab3D.typeGongGeTXPiSai;
        }
        else if (type == Prefix.linkByCenterObjPart)
        {
            labObj.prefabName = Lab3D.prefixObjPath + Lab3D.sep + "gongGeTXPiSai.prefab";
            labObj.type = Lab3D.typeGongGeTXPiSai;
        }
        else if (type == Prefix.linkByCenterObjPartHead)
        {
            labObj.prefabName = Lab3D.prefixObjPath + Lab3D.sep + "gongGeTXPiSai.prefab";
            labObj.type = Lab3D.typeGongGeTXPiSai;
        }

        // These values are a snapshot of the transform as it was when Awake ran. Start writes it
        // back.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;

        // The base mass is 0.02. Update resets to this value every frame before adding the mass of
        // the objects linked to this one.
        labObj.mass = 0.02f;

        labObj.limitPXType = Lab3D.limitTypeLarger;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        labObj.limitPYType = Lab3D.limitTypeLarger;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        labObj.limitPZType = Lab3D.limitTypeLarger;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        // The x and z limits are pulled in 0.04 from each desktop edge. The minimum y rises with
        // the object's own y scale: a scale of 0.5 gives 0.0065 above desktopMin.y. The maximum y
        // is not pulled in at all.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.013f * gameObject.transform.localScale.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = Lab3D.limitTypeEqual;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        labObj.limitEYType = Lab3D.limitTypeEqual;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        labObj.limitEZType = Lab3D.limitTypeLarger;   // 1表示相同，2表示只大，3表示只小，10表示不控制
        // Together with the Equal types on x and y, this range keeps the object from tipping on x
        // and y. Only z may turn, between 0 and 180.
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);

        // linkByCenter
        Lab3D.LinkByProperty linkByProperty;

        // Each attach child that was found adds one link point. Each point accepts 0.005 of slack
        // in x and z, none in y, and at most one linked object. Its position is left empty here
        // and filled in by UpdateLinkByPropertys.
        if (linkByCenter1 != null)
        {
            linkByProperty = new Lab3D.LinkByProperty();
            linkByProperty.rangeMin = new Vector3(-0.005f, 0, -0.005f);
            linkByProperty.rangeMax = new Vector3(0.005f, 0, 0.005f);
            linkByProperty.linkType = Lab3D.linkTypeTCBox;
            linkByProperty.linkNameSW = "fullLink";
            linkByProperty.maxLinkCount = 1;
            labObj.linkByPropertys.Add(linkByProperty);
        }

        if (linkByCenter2 != null)
        {
            linkByProperty = new Lab3D.LinkByProperty();
            linkByProperty.rangeMin = new Vector3(-0.005f, 0, -0.005f);
            linkByProperty.rangeMax = new Vector3(0.005f, 0, 0.005f);
            linkByProperty.linkType = Lab3D.linkTypeTCBox;
            linkByProperty.linkNameSW = "fullLink";
            linkByProperty.maxLinkCount = 1;
            labObj.linkByPropertys.Add(linkByProperty);
        }

        if (linkByCenter3 != null)
        {
            linkByProperty = new Lab3D.LinkByProperty();
            linkByProperty.rangeMin = new Vector3(-0.005f, 0, -0.005f);
            linkByProperty.rangeMax = new Vector3(0.005f, 0, 0.005f);
            linkByProperty.linkType = Lab3D.linkTypeTCBox;
            linkByProperty.linkNameSW = "fullLink";
            linkByProperty.maxLinkCount = 1;
            labObj.linkByPropertys.Add(linkByProperty);
        }

        // linkTo
        Lab3D.LinkToProperty linkToProperty;

        // The link-to entries start at the object's own position. UpdateLinkToPropertys moves them
        // to the current position every frame.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.position = gmeObjMain.transform.position;
        linkToProperty.linkType = Lab3D.linkTypeTCBox;
        linkToProperty.linkNameSW = Lab3D.linkTypeTCBox;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        linkToProperty.position = gmeObjMain.transform.position;
        linkToProperty.linkType = Lab3D.linkTypeTCBox;
        linkToProperty.linkNameSW = Lab3D.linkTypeTCBox;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // This call gets labObj only after both link lists have been filled.
        Lab3D.AddTCBoxA(labObj, Lab3D.linkTypeTCBox);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();

        labObj.labMenu.menuPosition = new Vector3(20f, 14f, 0f);

        // The object is added to the shared list only once it is fully built.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;

        // Starting from the identity rotation and rotating by the saved Euler angles gives the
        // orientation that was captured in Awake.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this runs only if something else sets the flag. It
        // also expects a Rigidbody component to be present.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // 生效设置
        Lab3D.FixPosition(labObj);

        // 生效设置
        Lab3D.FixVelocity(labObj);

        // 注意，初始化通常只要一个角色，linkByProperty需要找到多个角色
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    void Update()
    {
        int i;
        string linkedName;

        // Targets whose guid no longer resolves are skipped. The first target whose name matches
        // one of the codes sets the scales, and the break means later targets are ignored. If
        // nothing matches, the scale from the previous frame stays. For example, a target named
        // grab2Link plus "17" gives a root scale of 0.65 and a body scale of 0.148125 by 0.148125
        // by 0.2664.
        for (i = 0; i < labObj.linkedTos.Count; i++)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null)
                continue;

            linkedName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;

            if (linkedName.StartsWith(Prefix.grab2Link + "09") || linkedName.StartsWith(Prefix.grab2Link + "15") || linkedName.StartsWith(Prefix.grab2Link + "16"))
            {
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "17") || linkedName.StartsWith(Prefix.grab2Link + "18") || linkedName.StartsWith(Prefix.grab2Link + "19"))
            {
                transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "10") || linkedName.StartsWith(Prefix.grab2Link + "11") || linkedName.StartsWith(Prefix.grab2Link + "20"))
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "04") || linkedName.StartsWith(Prefix.grab2Link + "05") || linkedName.StartsWith(Prefix.grab2Link + "21"))
            {
                transform.localScale = new Vector3(1.03f, 1.03f, 1.03f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "12"))
            {
                transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "22"))
            {
                transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "01"))
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "02"))
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                // This code and the ones below it change the body's x and y scale as well as the
                // root scale. The body's z scale stays at 0.2664 in every case.
                gmeShape.transform.localScale = new Vector3(0.195f, 0.195f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "03"))
            {
                transform.localScale = new Vector3(1f, 0.8f, 1f);
                gmeShape.transform.localScale = new Vector3(0.13f, 0.13f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "14"))
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                gmeShape.transform.localScale = new Vector3(0.17f, 0.17f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "13"))
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                gmeShape.transform.localScale = new Vector3(0.21f, 0.21f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "30"))
            {
                transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                gmeShape.transform.localScale = new Vector3(0.175f, 0.175f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "06"))
            {
                transform.localScale = new Vector3(0.58f, 0.58f, 0.58f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "07"))
            {
                transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
            else if (linkedName.StartsWith(Prefix.grab2Link + "08"))
            {
                transform.localScale = new Vector3(0.42f, 0.42f, 0.42f);
                gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.266400f);
                break;
            }
        }

        // Mass is rebuilt from the base each frame, so it cannot build up across frames. For
        // example, linked objects of 0.05 and 0.1 give 0.17. While the mouse is down, any linked
        // object on the ignoreRaycast layer is left out, which would give 0.07 if that object is
        // the 0.1 one.
        labObj.mass = 0.02f;

        foreach (var linkedBy in labObj.linkedBys)
        {
            LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

            if (Lab3D.mouseState == MouseState.MouseDown && linkedByObj.gmeObj.layer == LayerMask.NameToLayer(Prefix.ignoreRaycast))
                continue;

            labObj.mass += linkedByObj.mass;
        }

        // While this object is on the ignoreRaycast layer and the mouse is down, its Rigidbody is
        // frozen: gravity off, put to sleep, and velocity set to zero. At all other times gravity
        // follows labObj.isUseGravity, and only the vertical part of the velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer(Prefix.ignoreRaycast) && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;

                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp(); //唤醒刚体就可以施加力了

            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on when the global flag is set or while the object is on the ignoreRaycast
        // layer. Otherwise they are off.
        if (Lab3D.isAlwaysShowShadow)
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else if (gmeObjMain.layer == LayerMask.NameToLayer(Prefix.ignoreRaycast))
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        else
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        // Link points are refreshed before Lab3D.UpdateLinkTos so that it sees this frame's
        // positions.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        // 如果link到别的目标角色上，那么位置信息也要调整
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        // Alignment and the Fix calls can move the object. Refreshing again leaves the stored link
        // positions matching the transform at the end of the frame.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        // The menu's anchor follows the object's world position every frame.
        labObj.labMenu.screen2DCenterPosition = gmeObjMain.transform.position;
    }

    public void UpdateLinkByPropertys()
    {
        string type = mlType;

        if (type == Prefix.linkToPartObj)
        {
            // These indexes depend on the order of the Add calls in Awake. linkToPartObj registers
            // three attach points, linkByCenterObjPartObj registers two, and linkByCenterObjPart
            // and linkByCenterObjPartHead register one.
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
            labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
            labObj.linkByPropertys[2].position = linkByCenter3.transform.position;
        }
        else if (type == Prefix.linkByCenterObjPartObj)
        {
            // In this role index 0 holds linkByCenter2, not linkByCenter1, because linkByCenter1
            // was never found.
            labObj.linkByPropertys[0].position = linkByCenter2.transform.position;
            labObj.linkByPropertys[1].position = linkByCenter3.transform.position;
        }
        else if (type == Prefix.linkByCenterObjPart || type == Prefix.linkByCenterObjPartHead)
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        }
    }

    public void UpdateLinkToPropertys()
    {
        Lab3D.LinkToProperty element;
        int i;

        for (i = 0; i < labObj.linkToPropertys.Count; i++)
        {
            element = labObj.linkToPropertys[i];

            // Every link-to entry gets the same current position of the object.
            element.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // 当拖动对象时，不应该执行对齐操作，否则会闪烁
        if (gmeObjMain.layer == LayerMask.NameToLayer(Prefix.ignoreRaycast) && Lab3D.mouseState == MouseState.MouseDown)
            return;

        Lab3D.LinkedTo element;

        foreach (var item in labObj.linkedTos)
        {
            element = item;

            // In a non-free link, the object is placed at the target's link point plus the saved
            // offset. When there are several such links, the last one in the list decides the
            // position.
            if (element.linkType != Lab3D.linkTypeFree)
            {
                Vector3 euler0;

                labObj.gmeObj.transform.position = element.linkByProperty.position + element.relativePosition;

                euler0 = Lab3D.FindLabObjectByGuid(element.guid).gmeObj.transform.eulerAngles;

                // The target's rotation is copied only when the z angles differ by more than 1
                // degree. For a target at 90, a z of 89.5 is left alone and a z of 85 is replaced.
                if (Mathf.Abs(euler0.z - transform.eulerAngles.z) > 1f)
                    labObj.gmeObj.transform.eulerAngles = euler0;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(Prefix.ignoreRaycast) || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(element.guid) == null) continue;

                GameObject gme = Lab3D.FindLabObjectByGuid(element.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
            }
        }
    }
}
