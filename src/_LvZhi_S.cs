/*
 * Sets up one lab container object and runs it each frame. Awake finds the child meshes, builds a
 * LabObjectChem with desktop movement limits, one link property and a three-item menu, then adds
 * it to the shared Lab3D.labObjs list. Start fills the container's profile tables, derives the
 * maximum volume from the last volume row and puts the object back at the pose captured in Awake.
 * Update redraws the contents, runs one of two content-processing paths, recomputes mass from a
 * base value, the contents and linked objects, and syncs link positions both before and after
 * clamping. Start reads labObj, so it depends on Awake having run first.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using static Lab3D;
using DG.Tweening;
using System;

public class _LvZhi_S : MonoBehaviour {
    private GameObject gmeObjMain;
    private GameObject gmeBody;//容器本体
    private GameObject gmeBoLiBang;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Set back to 1 in Awake and used to multiply the HVStep heights in Start, so at 1 those
    /// heights are used as written.
    /// </summary>
    private float initMeshScale = 1.0f;//存储初始容器的体积
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// The ten slots are filled in Awake from children named "MeshSolidKeLi0" to "MeshSolidKeLi9",
    /// and the whole array is passed by ref to DrawAll every frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    private GameObject gmePSQiPaoTypeA;//调整好大小，模型不放大的情况下做出的设置（小的容器）
    private GameObject gmePSQiPaoTypeB;//大的容器
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;
    private bool isStartDiJia;
    private bool isFirstDiJia;
    private float old_H2OMass;
    private float new_H2OMass;
    private Material objMainMat;
    public bool isHaveBoLiBang = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake() {
        LinkToProperty linkP;
        gmeObjMain = base.gameObject;
        gmeBody = GetChildGameObjectStartsWith(base.gameObject, "Body02");
        // Unity's renderer.material gives this renderer its own material instance, so changes to
        // objMainMat do not touch other objects sharing the asset.
        objMainMat = gmeBody.GetComponent<MeshRenderer>().material;
        //获取液体
        gmeLiquidMesh = GetChildGameObjectStartsWith(gmeObjMain, "LIQUID_MESH_NAME");
        gmeGasMesh = GetChildGameObjectStartsWith(gmeObjMain, "GAS_MESH_NAME");
        initMeshScale = 1.0f;
        gmeSolidMesh = GetChildGameObjectStartsWith(gmeObjMain, "SOLID_MESH_NAME");
        gmeSolidMeshFenMo = GetChildGameObjectStartsWith(gmeObjMain, "SOLID_POWDER_MESH_NAME");
        //进行初始化
        for (int i = 0; i < 10; i++) {
            gmeSolidMeshKeLi[i] = GetChildGameObjectStartsWith(gmeObjMain, "MeshSolidKeLi" + i);
        }
        // The global counter is post-incremented, so each instance gets a different number, and
        // labObj.name is copied after the rename.
        base.gameObject.name = "OBJ_NAME_PREFIX" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.parentName = "";
        labObj.prefabName = "PSLvZhi_S";
        labObj.type = "主体";
        // The pose captured here is what Start puts back on the transform.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        //走实验部分的 初始方位
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        //这里是判断这个物理学性质是什么（如固定轴，固定范围，自由移动等等）
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // x and z are inset by 0.03 from the desktop edges while y uses the desktop bounds
        // directly; for example, desktopMin.x = -0.5 gives a minimum x of -0.47.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);//这些都是设置方位词的
        //限制角度
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);//限制旋转
        // All three velocity axes are fixed at zero, which FixVelocity enforces every frame.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        //连接性质（只有架与架可以连接，需要连接到一起的物体必须是红，黄 1类物体，黄3设备类物体，绿4手动操作物体
        linkP = new LinkToProperty();
        linkP.linkType = "红";
        linkP.linkNameSW = "主体";
        linkP.position = new Vector3(0, 0, 0);
        linkP.xRevType = Lab3D.RevType.DingDian;
        linkP.rangeMin.x = 0;
        linkP.yRevType = Lab3D.RevType.DingDian;
        linkP.rangeMin.y = -0;
        linkP.zRevType = Lab3D.RevType.DingDian;
        linkP.rangeMin.z = 0;//记得负数
        labObj.linkToPropertys.Add(linkP);
        AddTCBoxA(labObj, "主体");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // iCount matches the size of both arrays, and every item starts hidden.
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new String[3];
        labObj.labMenu.iMenuState = new Int32[3];
        labObj.labMenu.strMenu[0] = "↑↓扩大缩小";
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = "MENU_ITEM_1";
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[2] = "重置";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        Lab3D.labObjs.Add(labObj);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
private void Start () {
        //设置器皿的形状，上下开口尺寸
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 6;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int i = 0; i < labObj.labRongQi.HRCount; i++) {
            if (i == 0) {
                labObj.labRongQi.HRStep[i, 0] = 0f;
                labObj.labRongQi.HRStep[i, 1] = 0f;
            } else if (i == 1) {
                labObj.labRongQi.HRStep[i, 0] = 0.0268f;

                labObj.labRongQi.HRStep[i, 1] = 0.0159f;
            } else if (i == 2) {
                labObj.labRongQi.HRStep[i, 0] = 0.0577f;
                labObj.labRongQi.HRStep[i, 1] = 0.0371f;
            }
        }
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // The last HVStep row's first column (0.0577) equals the first column of HRStep's last
        // row, so both tables end at the same value.
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int i = 0; i < labObj.labRongQi.HVCount; i++) {
            if (i == 0) {
                labObj.labRongQi.HVStep[i, 0] = 0f * initMeshScale;
                labObj.labRongQi.HVStep[i, 1] = 0f;
            } else if (i == 1) {
                labObj.labRongQi.HVStep[i, 0] = 0.0169f * initMeshScale;
                labObj.labRongQi.HVStep[i, 1] = 1.77f;
            } else if (i == 2) {
                labObj.labRongQi.HVStep[i, 0] = 0.0502f * initMeshScale;
                labObj.labRongQi.HVStep[i, 1] = 52.0f;
            } else if (i == 3) {
                labObj.labRongQi.HVStep[i, 0] = 0.0577f * initMeshScale;
                labObj.labRongQi.HVStep[i, 1] = 81.3f;
            }
        }

        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int i = 0; i < labObj.labRongQi.QDCount; i++) {
            if (i == 0) {
                labObj.labRongQi.QDStep[i, 0] = 60f;
                labObj.labRongQi.QDStep[i, 1] = 0f;
                labObj.labRongQi.QDStep[i, 2] = 0f;
            } else if (i == 1) {
                labObj.labRongQi.QDStep[i, 0] = 15f;
                labObj.labRongQi.QDStep[i, 1] = 100f;
                labObj.labRongQi.QDStep[i, 2] = 0f;
            }
        }

        // The three rows set column 0 to -90, 0 and 90, with column 1 at zero.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++) {
            if (i == 0) {
                labObj.labRongQi.QDSolidStep[i, 0] = -90f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0f;
            } else if (i == 1) {
                labObj.labRongQi.QDSolidStep[i, 0] = 0f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0f;
            } else if (i == 2) {
                labObj.labRongQi.QDSolidStep[i, 0] = 90f;
                labObj.labRongQi.QDSolidStep[i, 1] = 0f;
            }
        }

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0434f, 0.1458f);
        labObj.labRongQi.isFaMenOpen = true;
        labObj.labRongQi.yBottomQD = 0.083f;
        labObj.labRongQi.yRongQi = 0;
        labObj.labRongQi.maxHeightQD = 0.01f;
        // The second column of the last HVStep row is scaled by 1e-6, so 81.3 gives fMaxV =
        // 8.13e-5.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.0000010f;
        LabRongQi.initGasDX(labObj.chemContainer);

        // Rotation is reset to identity before Rotate, so the result equals the stored Euler
        // angles rather than adding to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Awake sets isRigidbody to false, so this block is skipped unless that flag is changed in
        // between.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        FixPosition(labObj);
        FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Update is called directly here, so drawing, mass and link sync first happen inside
        // Start.
        Update();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
private void Update () {
        // isMiFeng is cleared at the start of every frame.
        labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        if (labObj.labRongQi.isTalmeRel) {
            labObj.labRongQi.DealTalmeRel(labObj, 0f);
        }
        // isTalmeRel is read again after DealTalmeRel, so this branch uses whatever value that
        // call leaves. In this branch every chendian_mol entry is zeroed before DealLvZhiGuoLv
        // runs.
        if (!labObj.labRongQi.isTalmeRel) {
            for (int i = 0; i < labObj.chemContainer.chendian_mol.Length; i++) {
                labObj.chemContainer.chendian_mol[i] = 0.0f;
            }
            labObj.labRongQi.DealLvZhiGuoLv(labObj, 0.005f, 1);
        }
        labObj.labRongQi.DealYiChu(labObj);
        // Mass is rebuilt every frame: 0.05 plus all_zhi_liang times 0.001, minus all_fuli; for
        // example, all_zhi_liang = 20 and all_fuli = 0 give 0.07.
        labObj.mass = 0.05f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f;
        labObj.mass -= labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy tmpLinkedBy in labObj.linkedBys) {
            LabObject tmpLinkByObj = Lab3D.FindLabObjectByGuid(tmpLinkedBy.linkByGuid);//之前的绿指
            //只有设备允许在横向移动时与前后物体连接，这里判断当连接时 别的物体是不是绿指，如果是就不能移动
            if (Lab3D.mouseState == MouseState.MouseDown && tmpLinkByObj.gmeObj.layer == LayerMask.NameToLayer("Temp1")) continue;//这里使进入到新线程后只要鼠标不是松开状态  前后两个器皿不能连接

            labObj.mass += tmpLinkByObj.mass;
        }
        // Link properties are refreshed before UpdateLinkTos and again after FixPosition, so the
        // stored positions match the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        FixPosition(labObj);
        FixVelocity(labObj);//被动设置不能加速减速，因为连接实际
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {//这个是让过滤器皿水平变化时 可以让别的物体跟着他一块变换的函数
        // Both entries get the object's current world position.
        labObj.linkToPropertys[0].position = base.gameObject.transform.position;
        labObj.linkToPropertys[1].position = base.gameObject.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While the mouse is down and this object is on Temp1, no automatic sync runs at all.
        if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == LayerMask.NameToLayer("Temp1")) return;//摸上这个器皿的时候停止自动同步
        foreach (LinkedTo tmpLinkedTo in labObj.linkedTos) {
            if (tmpLinkedTo.linkType == "红")
            {
                GameObject tmpGmeObj;
                // A "红" link is followed only when this object is on Temp1 or has exactly one
                // linkedTo; otherwise that link is skipped.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Temp1") || labObj.linkedTos.Count == 1)
                {
                    tmpGmeObj = Lab3D.FindLabObjectByGuid(tmpLinkedTo.guid).gmeObj;
                }
                else {
                    continue;
                }
                // Only z is taken from the linked object, and x and y stay unchanged.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpGmeObj.transform.position.z);//这里z轴移动的实现转了一圈才到了本器皿   背景：载物台转动
            }
            else
            {
                // Other link types place the object at the linking property's position plus the
                // stored relative offset.
                labObj.gmeObj.transform.position = tmpLinkedTo.linkByProperty.position + tmpLinkedTo.relativePosition;//这里是器皿横向移动时 别的物体一块移动（水平台移动的话）
            }
        }
    }
}
