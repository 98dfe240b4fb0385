/*
 * Sets up a spoon-like lab object and runs it every frame. In Awake it names the GameObject, finds
 * its child meshes and steam particle system, and registers a LabObjectChem record. That record
 * holds the reset transform, the position, rotation and velocity limits, and a five-entry menu.
 * Start fills the container's profile tables, builds the initial mesh, restores the recorded
 * transform and runs one Update by hand. Each Update drives the container drawing and steam,
 * recomputes mass from the contents and from linked objects, tames the rigidbody while the object
 * is dragged, and syncs link positions. Awake must run before Start, because Start reads
 * everything Awake stored in labObj.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class _RanShaoChi_S : MonoBehaviour {

    private LabObjectChem labObj;
    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;
    private float initMeshScale = 1f;

    private ParticleSystem psParticleSteam;

    private void Awake()
    {
        int i;

        // The shared counter is read and then incremented, so the name gets the current number and
        // the next instance gets the next one. For example, if ObjNameNO is 3, the name ends in 3
        // and the counter becomes 4.
        this.gameObject.name = "swatI0010_RanShaoChi_S" + Lab3D.ObjNameNO++;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Mesh");

        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Gas");

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Solid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Solid1");
        // The ten lookups use the names Solid0 to Solid9. Index 1 uses the same string as
        // gmeSolidMeshFenMo, so both refer to whatever that lookup returns.
        gmeSolidMeshKeLi = new GameObject[10];
        for (i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Solid" + i);
        }

        // The steam system is stopped in Start, and after that only DrawZhengQi drives it.
        psParticleSteam = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SteamParticle").GetComponent<ParticleSystem>();

        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;

        labObj.name = this.gameObject.name;
        labObj.showName = "燃烧匙" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "swatI0010_RanShaoChi_S";

        ///////////////////////////////////////////////////////////////////////////
        labObj.position0 = this.transform.position;//初始世界坐标，用于复位
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        ///////////////////////////////////////////////////////////////////////////
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;//是否开启运动学，一个更严格的刚体属性
        labObj.mass = 0.01f;

        ///////////////////////////////////////////////////////////////////////////
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//1使用有限值<>，2使用===
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed box is the desktop bounds pulled in by 0.08 on x and 0.04 on z, with y left
        // as is. For example, a desktopMin.x of -1 gives a limit of -0.92.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        // Rotation about X and Y uses the fixed type, with limitMinEulerAngles of zero, while
        // rotation about Z is left unlimited.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;//1设置X使用有限值否？0不使用有限值
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;//1设置Y使用有限值否？0不使用有限值
        labObj.limitEZType = ConstLimit.LIMIT_NONE;//1设置Z使用有限值否？0不使用有限值
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // Every velocity axis uses the fixed type, with a minimum velocity of zero.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        ///////////////////////////////////////////////////////////////////////////

        Lab3D.AddTCBoxA(labObj, "mesh_SetMaterial");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
        // iCount must match the length of both arrays below, which is five.
        labObj.labMenu.iCount = 5;//菜单大小
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.strMenu[0] = "拨打410";//第1行显示
        labObj.labMenu.iMenuState[0] = 2;//普通按钮
        labObj.labMenu.strMenu[1] = "移动传送";//第2行显示
        labObj.labMenu.iMenuState[1] = 2;//普通按钮
        labObj.labMenu.strMenu[2] = "旋转归位";//第3行显示
        labObj.labMenu.iMenuState[2] = 2;//普通按钮
        labObj.labMenu.strMenu[3] = "位移复位";//第4行显示
        labObj.labMenu.iMenuState[3] = 2;//普通按钮
        labObj.labMenu.strMenu[4] = "属性设置";//第5行显示
        labObj.labMenu.iMenuState[4] = 2;//普通按钮

        labObj.settingDialogName = "";

        // The object is added to the global list, where FindLabObjectByGuid in other objects'
        // Update code can reach it.
        Lab3D.labObjs.Add(labObj);

    }

    private void Start()
    {
        int i;

        psParticleSteam.Stop();

        ////////////////////////////////////////////////////////////////
        labObj.labRongQi.SQXb2 = 0.85f;//水平部分管道直线系数

        // HRStep gets one row of two values per step. Rows 0 to 9 come from the explicit cases and
        // row 10 from the default case. Both columns rise steadily: the first from 0.000371 to
        // 0.0083 and the second from 0.001398 to 0.010331.
        labObj.labRongQi.HRCount = 11;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            switch (i)
            {
                case 0:
                    // initMeshScale is initialised to 1, so these products keep the listed profile
                    // values unless some other code sets the field.
                    labObj.labRongQi.HRStep[i, 0] = 0.000371f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.001398f * initMeshScale;
                    break;
                case 1:
                    labObj.labRongQi.HRStep[i, 0] = 0.000644f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.002769f * initMeshScale;
                    break;
                case 2:
                    labObj.labRongQi.HRStep[i, 0] = 0.001084f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.00407f * initMeshScale;
                    break;
                case 3:
                    labObj.labRongQi.HRStep[i, 0] = 0.001708f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.00531f * initMeshScale;
                    break;
                case 4:
                    labObj.labRongQi.HRStep[i, 0] = 0.002464f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.006469f * initMeshScale;
                    break;
                case 5:
                    labObj.labRongQi.HRStep[i, 0] = 0.003396f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.007535f * initMeshScale;
                    break;
                case 6:
                    labObj.labRongQi.HRStep[i, 0] = 0.004421f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.008434f * initMeshScale;
                    break;
                case 7:
                    labObj.labRongQi.HRStep[i, 0] = 0.005596f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.009215f * initMeshScale;
                    break;
                case 8:
                    labObj.labRongQi.HRStep[i, 0] = 0.00683f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.009836f * initMeshScale;
                    break;
                case 9:
                    labObj.labRongQi.HRStep[i, 0] = 0.008173f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.010273f * initMeshScale;
                    break;
                default:
                    labObj.labRongQi.HRStep[i, 0] = 0.0083f * initMeshScale;
                    labObj.labRongQi.HRStep[i, 1] = 0.010331f * initMeshScale;
                    break;
            }
        }

        // This is called once HRCount, degStep and HRStep are filled. The remaining tables are
        // assigned only after it.
        labObj.labRongQi.CreatInitMesh(true, true, true);//2023年10月13日，奇怪物体重影问题

        //2024年1月2日------------虹吸----------▼
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.010331f * initMeshScale, 0.008378f * initMeshScale, 0.0f);

        // The three rows are symmetric: angles -90, 0 and 90, paired with offsets +0.001, 0 and
        // -0.001.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.QDSolidStep[i, 0] = -90f;
                    labObj.labRongQi.QDSolidStep[i, 1] = 0.001f * initMeshScale;
                    break;
                case 1:
                    labObj.labRongQi.QDSolidStep[i, 0] = 0f;
                    labObj.labRongQi.QDSolidStep[i, 1] = 0f;
                    break;
                default:
                    labObj.labRongQi.QDSolidStep[i, 0] = 90f;
                    labObj.labRongQi.QDSolidStep[i, 1] = -0.001f * initMeshScale;
                    break;
            }
        }

        // These values reuse the HRStep profile. yBottomQD and daoGuanAxisMin.y equal HRStep[0,0],
        // daoGuanAxisMax.y equals HRStep[9,0], and daoGuanAxisR equals HRStep[10,1]. maxHeightQD
        // sits 0.05 above the bottom, which gives 0.050371.
        labObj.labRongQi.yBottomQD = 0.000371f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.000371f * initMeshScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.000371f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.008173f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.010331f * initMeshScale;

        // The four rows pair rising first values (0.000371, 0.0043, 0.0083, 0.08) with rising
        // second values (0, 0.5, 1, 10). The last row reaches past the top profile value of
        // 0.0083.
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.HVStep[i, 0] = 0.000371f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0f;
                    break;
                case 1:
                    labObj.labRongQi.HVStep[i, 0] = 0.0043f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 0.5f;
                    break;
                case 2:
                    labObj.labRongQi.HVStep[i, 0] = 0.0083f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 1.0f;
                    break;
                default:
                    labObj.labRongQi.HVStep[i, 0] = 0.08f * initMeshScale;
                    labObj.labRongQi.HVStep[i, 1] = 10.0f;
                    break;
            }
        }

        labObj.labRongQi.QDCount = 5;//气柱个数
        // Across the five rows of three values, the first column falls from 12 to 3, the second
        // rises from 0 to 1, and the third is always zero.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            switch (i)
            {
                case 0:
                    labObj.labRongQi.QDStep[i, 0] = 12.0f;
                    labObj.labRongQi.QDStep[i, 1] = 0.0f;
                    labObj.labRongQi.QDStep[i, 2] = 0.0f;
                    break;
                case 1:
                    labObj.labRongQi.QDStep[i, 0] = 9.0f;
                    labObj.labRongQi.QDStep[i, 1] = 0.2f;
                    labObj.labRongQi.QDStep[i, 2] = 0.0f;
                    break;
                case 2:
                    labObj.labRongQi.QDStep[i, 0] = 6.0f;
                    labObj.labRongQi.QDStep[i, 1] = 0.4f;
                    labObj.labRongQi.QDStep[i, 2] = 0.0f;
                    break;
                case 3:
                    labObj.labRongQi.QDStep[i, 0] = 4.5f;
                    labObj.labRongQi.QDStep[i, 1] = 0.6f;
                    labObj.labRongQi.QDStep[i, 2] = 0.0f;
                    break;
                default:
                    labObj.labRongQi.QDStep[i, 0] = 3.0f;
                    labObj.labRongQi.QDStep[i, 1] = 1.0f;
                    labObj.labRongQi.QDStep[i, 2] = 0.0f;
                    break;
            }
        }

        labObj.chemContainer.fMaxV = 0.000001f;
        labObj.chemContainer.fMaxSolidV = 0.0000014f;
        // Both volume limits are set before initGasDX receives the container.
        LabRongQi.initGasDX(labObj.chemContainer);

        ////////////////////////////////////////////////////////////////
        labObj.gmeObj.transform.position = labObj.position0;//刚体不复位会有问题
        // Rotation is reset to identity first because Transform.Rotate is relative to the current
        // rotation. Without the reset, the stored angles would stack onto whatever rotation the
        // object already had.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Awake sets isRigidbody to false, so this block runs only if other code changes that
        // flag.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // The position is clamped to the desktop box right after it is restored.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly means the mesh, mass and link positions already exist before the
        // engine's first frame.
        Update();

    }


    private void Update()
    {

        #region 进行需要联动的物体刷新（菜单也要轮训）
        labObj.chemContainer.isMiFeng = false;

        labObj.labRongQi.DealYiChu(labObj);//倒完之后自己恢复正常

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0.0f);

        ///////////////////////////////////////////////////////////////////////////////
        //计算mass
        labObj.mass = 0.01f;
        // Mass is a base of 0.01, plus all_zhi_liang scaled by 0.001, minus all_fuli. For example,
        // values of 5 and 0.002 give 0.01 + 0.005 - 0.002 = 0.013.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject oTemp = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object in the UI layer is left out of the total while the mouse is down, so
            // its mass does not count while it is being dragged.
            if (Lab3D.mouseState == MouseState.MouseDown && oTemp.gmeObj.layer == LayerMask.NameToLayer("UI"))
            {
                continue;
            }
            labObj.mass += oTemp.mass;
        }

        ///////////////////////////////////////////////////////////////////////////////
        ///修复正在被拖动的刚体无规则运动问题
        if (this.gameObject.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
        }
        ///////////////////////////////////////////////////////////////////////////////

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        #endregion
    }

    /// <summary>
    /// This method is empty, but Start and Update still call it in their sequence.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        ///以下没有需要更新的属性
    }
    public void UpdateLinkToPropertys()
    {
        foreach(Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()//确保被连接者，坐标与联系者一致
    {
        // The method does nothing while this object is being dragged, so the drag is not
        // overridden by link positions.
        if (this.gameObject.layer == LayerMask.NameToLayer("UI") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            GameObject gmeTemp;
            // A RanShao link copies only the z coordinate from the linked object and keeps x and
            // y. It is skipped when the object is outside the UI layer and has more than one
            // linkedTo entry.
            if (linkedTo.linkType == "RanShao")
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("UI") && labObj.linkedTos.Count != 1)
                {
                    continue;
                }
                gmeTemp = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTemp.transform.position.z);
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }

}
