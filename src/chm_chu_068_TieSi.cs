/*
 * Registers a burnable iron-wire reagent as a movable desktop lab object and redraws the wire each
 * frame to match how much reagent is left. Awake builds the LabObjectChem, its movement limits and
 * its three-item menu, and records the starting transform. Start reapplies that transform and
 * fills the container with 0.01 of "试剂_铁丝". Update shortens the wire mesh, finds which container
 * the gmeIn point sits in, flags a reaction update when that changes, then runs the link updates
 * around Lab3D's position and velocity clamping.
 */
using UnityEngine;

public partial class chm_chu_068_TieSi : MonoBehaviour
{
    private Mesh mesh;
    /// <summary>
    /// Copied once from the mesh; Update edits this same array and writes it back, so collapsed
    /// vertices stay collapsed across frames.
    /// </summary>
    private Vector3[] vertices;
    public GameObject gmeIn;
    public GameObject gmeShapeTieSi;

    LabObjectChem labObj;

    LabObjectChem parentLabObj = null;

    bool istrue = true;
    void Awake()
    {
        // 初始化LabObject
        mesh = gmeShapeTieSi.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        // ObjNameNO is read before it increments, so showName uses ObjNameNO - 1 to get the same
        // number: at 5 the name is "TieSi5" and the show name ends in 5.
        gameObject.name = "TieSi" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;

        labObj.showName = "新药品" + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        labObj.prefabName = "";
        labObj.isFreeObject = true;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;

        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Keeps the object inside the desktop box, with the lowest allowed height 0.005 above the
        // desktop minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
        //标签箱子设置
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // The fixed rotation limit is the rotation the object had when created.
        labObj.limitMinEulerAngles = this.transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "试剂铁丝");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();

        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
        // iCount must match the length of both menu arrays; all three entries start in state 2.
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;

        labObj.labMenu.strMenu[0] = "取出/放回";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "Duplicate";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "Delete";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.settingDialogName = "";

        labObj.chemContainer.isShowWDAndQY = false;

        Lab3D.labObjs.Add(labObj);

    }

    void Start()
    {
        // Rotation is reset before Rotate because Rotate adds to the current orientation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.fMaxV = 1;

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // 初始化化学容器
        labObj.chemContainer.ClearYP();

        labObj.mass = 0.01f;

        labObj.chemContainer.AddYP("试剂_铁丝", 0.01f);
        // The index lookup only finds the reagent after AddYP has added it.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("试剂_铁丝")] = 1;
    }

    void Update()
    {
        float fLiuLi = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("试剂_铁丝")];
        // fLiuLi / 0.01 is the fraction of wire left; at 0.005 it is 0.5, so the offset is 0.04 -
        // 0.02 = 0.02, the shape moves to local (0, -0.02, 0) and its x scale becomes 0.5.
        Vector3 vScale = new Vector3(0.0f, 0.04f - 0.04f * (fLiuLi / 0.01f), 0.0f);
        gmeShapeTieSi.transform.position = transform.TransformPoint(vScale * -1);
        gmeShapeTieSi.transform.localScale = new Vector3(fLiuLi / 0.01f, 1.0f, 1.0f);

        int i = 0;
        // Every vertex whose z lies below the offset is pulled to (0, 0, offset), collapsing the
        // burnt part of the wire.
        while (i < mesh.vertexCount)
        {
            if (vertices[i].z < vScale.y)
            {
                vertices[i].x = 0.0f;
                vertices[i].y = 0.0f;
                vertices[i].z = vScale.y;
            }
            i++;
        }
        mesh.vertices = vertices;

        string strOldParentName = labObj.parentName;
        float out_f = 0f;
        // out_f > 0 is treated as lying in the container but above its liquid.
        LabObjectChem liquidContainingObject = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out out_f);
        bool bAgain = false;
        if (liquidContainingObject != null)
        {
            labObj.parentName = liquidContainingObject.name;
            labObj.chemContainer.parentLabObj = liquidContainingObject;
            // The container receives this object's qi_pao_molA value each frame while the wire is
            // inside it.
            liquidContainingObject.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA;
            if (out_f > 0)
                labObj.chemContainer.isInParentLiquid = false;
            else
            {
                // bAgain is set only on the frame the wire enters the liquid, not while it stays
                // there.
                if (labObj.chemContainer.isInParentLiquid == false)
                    bAgain = true;
                labObj.chemContainer.isInParentLiquid = true;

            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            liquidContainingObject = null;
        }

        // The reaction is recalculated only when the container changes or the wire has just
        // entered the liquid.
        if (strOldParentName != labObj.parentName || bAgain)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        //更新联动
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // 根据属性更新连接属性LinkedTos
    public void UpdateLinkByPropertys()
    {
    }
    // 根据属性更新被连接属性LinkToPropertys
    public void UpdateLinkToPropertys()
    {
        // 全体连接
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Each link-to entry follows this object's world position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    // 根据属性更新位置和动画 linkedTos
    public void UpdateTransFormForLink()
    {
        // While the object is on the Surface layer and the mouse is down, link positioning is
        // skipped.
        if (gameObject.layer == LayerMask.NameToLayer("Surface") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            GameObject gmeObjTemp;
            if (linkedTo.linkType != "Dock")
            {
                // A non-Dock link makes the body kinematic and places it at the linking property's
                // position plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Surface") || labObj.linkedTos.Count == 1)
            {
                // A Dock link only copies the docked object's z, and only on the Surface layer or
                // when it is the single link.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    gmeObjTemp = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjTemp.transform.position.z);
                }
            }
        }
    }


}
