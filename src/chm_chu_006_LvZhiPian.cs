/*
 * Sets up and runs one "LvZhiPian" item in the Lab3D scene. Awake finds the item's child meshes
 * and particle objects. It then builds a LabObjectChem with movement limits, link points and a
 * seven-item menu, and registers it in Lab3D.labObjs. Start fills the object's LabRongQi with
 * geometry and volume tables, stops the particle systems and restores the saved transform. Each
 * frame, Update redraws the contents, recomputes mass, switches physics between dragged and free
 * states, follows links and clamps motion; LateUpdate then adjusts the four particle systems.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_006_LvZhiPian : MonoBehaviour {

    /// <summary>
    /// Set to 1 in Awake and multiplied into every size in Start and into the menu offset, so Awake
    /// must run first for those values to be right.
    /// </summary>
    float initMeshScale;

    GameObject gmeTalmeRelPoint;

    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Filled in Awake with the children whose names start with "LvZhiPian_MeshSolidKeLi0" through
    /// "...KeLi9". The whole array is passed by ref to DrawAll each frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    LabObjectChem labObj;

    /// <summary>
    /// Prefix for child lookups, the object name, the prefab and type fields, and the registration
    /// name for the box passed to AddTCBoxA.
    /// </summary>
    string mlType = "LvZhiPian";

    /// <summary>
    /// Inset used for the desktop position limits in x and z only.
    /// </summary>
    float halfR;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_PSQiPaoTypeA");
        gmePSQiPaoTypeB= Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_PSQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_PSChenDianTypeB");


        // Post-increment: if Lab3D.ObjNameNO is 5, the name becomes "LvZhiPian5" and the shared
        // counter moves on to 6.
        gameObject.name = mlType + (Lab3D.ObjNameNO++);

        initMeshScale = 1f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_MeshLiquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_MeshGas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_MeshSolid");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_MeshSolidFenMo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, mlType + "_MeshSolidKeLi" + i);
        }


        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Subtracts 1 because the counter was already advanced above. In the example, showName is
        // also "LvZhiPian5", matching the object name.
        labObj.showName = mlType + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
        labObj.prefabName = mlType;
        labObj.type = mlType;

        halfR = 0.05f;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Snapshots the Rigidbody settings into labObj. Start and Update later restore gravity and
        // kinematic state from these stored copies; without a Rigidbody, mass defaults to 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rb.useGravity;
            labObj.isKinematic = rb.isKinematic;
            labObj.mass = rb.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        //初始状态下，限定位置在桌面内部，
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR,
                                              Lab3D.labScene.desktopMin.y,
                                              Lab3D.labScene.desktopMin.z + halfR);
        // With halfR 0.05, x may range from desktopMin.x + 0.05 to desktopMax.x - 0.05, and
        // likewise for z. The y bounds are the desktop's own.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR,
                                              Lab3D.labScene.desktopMax.y,
                                              Lab3D.labScene.desktopMax.z - halfR);

        // X and y rotation are pinned to limitMinEulerAngles (zero), while z rotation is left
        // free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Horizontal velocity is pinned to zero. Vertical velocity is clamped between -10 and 0,
        // so the object can fall but never move upward under physics.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0); //速度

        labObj.limitMaxVelocity = new Vector3(0, 0, 0);


        /////驱动队列
        Lab3D.LinkByProperty liqungQDModelScreenByProperty = null;

        // The only LinkByProperty added, so it is the entry at index 0 that UpdateLinkByPropertys
        // moves. It accepts up to two "zx21046" links inside the box from (-0.09, -0.05, -0.02) to
        // (0.09, 0.03, 0.02).
        liqungQDModelScreenByProperty = new Lab3D.LinkByProperty();
        liqungQDModelScreenByProperty.linkType = "zx21046";
        liqungQDModelScreenByProperty.linkNameSW = "all";
        liqungQDModelScreenByProperty.maxLinkCount = 2;
        liqungQDModelScreenByProperty.rangeMin = new Vector3(-0.090f, -0.05f, -0.020f);
        liqungQDModelScreenByProperty.rangeMax = new Vector3(0.090f, 0.030f, 0.020f);
        labObj.linkByPropertys.Add(liqungQDModelScreenByProperty);


        ///被连接队列
        Lab3D.LinkToProperty liqungXFQModelScreenToProperty = null;


        // The first of two points by which this object can be attached to others, here for
        // "zx21046" links, with all three axes set to DingDian.
        liqungXFQModelScreenToProperty = new Lab3D.LinkToProperty();
        liqungXFQModelScreenToProperty.linkType = "zx21046";
        liqungXFQModelScreenToProperty.linkNameSW = "all";
        liqungXFQModelScreenToProperty.position = new Vector3(0, 0, 0);
        liqungXFQModelScreenToProperty.xRevType = Lab3D.RevType.DingDian;
        liqungXFQModelScreenToProperty.yRevType = Lab3D.RevType.DingDian;
        liqungXFQModelScreenToProperty.zRevType = Lab3D.RevType.DingDian;
        liqungXFQModelScreenToProperty.rangeMin = new Vector3(0.0f, 0.0f, 0.0f);
        labObj.linkToPropertys.Add(liqungXFQModelScreenToProperty);

        // Second attach point, for "tranq" links. Only its y axis type and y range are set here.
        liqungXFQModelScreenToProperty = new Lab3D.LinkToProperty();
        liqungXFQModelScreenToProperty.linkType = "tranq";
        liqungXFQModelScreenToProperty.linkNameSW = "all";
        liqungXFQModelScreenToProperty.position = new Vector3(0, 0, 0);
        liqungXFQModelScreenToProperty.yRevType = Lab3D.RevType.DingDian;
        liqungXFQModelScreenToProperty.rangeMin.y = 0.0f;
        labObj.linkToPropertys.Add(liqungXFQModelScreenToProperty);


        Lab3D.AddTCBoxA(labObj, labObj.type);

        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();

        // With initMeshScale 1, this puts the menu 30 units right and 30 up.
        labObj.labMenu.menuPosition = new Vector3(30.0f * initMeshScale, 30.0f * initMeshScale, 0);

        // The count must match both array lengths. Items 0 and 1 use MENU_STATE_ENABLE, and items
        // 2 to 6 use the raw state 2.
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "MenuItem0";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "MenuItem1";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "MenuItem2";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "MenuItem3";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "MenuItem4";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "MenuItem5";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "MenuItem6";
        labObj.labMenu.iMenuState[6] = 2;

        labObj.settingDialogName = "LvZhiPianSetting";

        // Registering last means the object is listed only after every field above is filled in.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        LabRongQi lr = labObj.labRongQi;

        int j = 0;

        lr.HRCount = 3;
        lr.degStep = 3.0f; //度，用于生成体积到液滴形可容器生成参照。
        // Three rows of two columns. Column 1 is 0.04 for every row, and column 0 rises from
        // 0.00005 to 0.00007.
        lr.HRStep = new float[lr.HRCount, 2];
        for (j = 0; j < lr.HRCount; j++)
        {
            lr.HRStep[j, 1] = 0.04f * initMeshScale;
        }
        lr.HRStep[0, 0] = 0.00005f * initMeshScale;
        lr.HRStep[1, 0] = 0.00006f * initMeshScale;
        lr.HRStep[2, 0] = 0.00007f * initMeshScale;  //7微米打印再*initMeshScale

        // The mesh is created after HRCount, degStep and HRStep are set, since these are the only
        // shape values assigned before this call.
        lr.CreatInitMesh(true, true, true);

        lr.talmeRelPoint = new Vector3(-0.04f * initMeshScale, 0.00005f * initMeshScale, 0);

        lr.QDSolidCount = 3;
        lr.QDSolidStep=new float[lr.QDSolidCount,2];
        // Loop gives rows (-30, 0.02), (0, 0) and (30, -0.02): the first column steps by 30 and
        // the second falls by 0.02 for each row.
        for (j = 0; j < lr.QDSolidCount; j++)
        {
            lr.QDSolidStep[j, 0] = (j - 1) * 30f;
            lr.QDSolidStep[j, 1] = (1 - j) * 0.02f * initMeshScale;
        }

        lr.yBottomQD = 0.00105f * initMeshScale;
        // 0.00105 + 0.05 = 0.05105 at scale 1. The offset 0.05 is not scaled.
        lr.maxHeightQD = 0.00105f * initMeshScale + 0.05f;

        lr.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        lr.daoGuanAxisMax = new Vector3(0, 0.007185f * initMeshScale, 0);
        lr.daoGuanAxisR = 0.04f * initMeshScale;

        // Eight ascending pairs: column 0 goes from 0.00105 to 0.05, with the matching column 1
        // value from 0 to 200. Row 6 (0.007185) uses the same value as daoGuanAxisMax.
        lr.HVCount = 8;
        lr.HVStep = new float[lr.HVCount, 2];
        lr.HVStep[0, 0] = 0.00105f * initMeshScale;
        lr.HVStep[1, 0] = 0.002f * initMeshScale;
        lr.HVStep[2, 0] = 0.003f * initMeshScale;
        lr.HVStep[3, 0] = 0.004f * initMeshScale;
        lr.HVStep[4, 0] = 0.005f * initMeshScale;
        lr.HVStep[5, 0] = 0.006f * initMeshScale;
        lr.HVStep[6, 0] = 0.007185f * initMeshScale;
        lr.HVStep[7, 0] = 0.05f * initMeshScale;

        lr.HVStep[0, 1] = 0f;
        lr.HVStep[1, 1] = 1f;
        lr.HVStep[2, 1] = 2f;
        lr.HVStep[3, 1] = 5f;
        lr.HVStep[4, 1] = 8f;
        lr.HVStep[5, 1] = 10f;
        lr.HVStep[6, 1] = 15.05f;
        lr.HVStep[7, 1] = 200f;

        // Loop gives rows (30, 0.02, 0), (24, 0.04, 0), (18, 0.06, 0), (12, 0.08, 0), (6, 0.1, 0).
        lr.QDCount = 5;
        lr.QDStep = new float[lr.QDCount, 3];
        for (var i = 0; i < lr.QDCount; i++)
        {
            lr.QDStep[i, 0] = (lr.QDCount - i) * 6;
            lr.QDStep[i, 1] = (i + 1) * 0.02f;
            lr.QDStep[i, 2] = 0;
        }

        // fMaxV and fMaxSolidV are set before initGasDX, so that call sees these two values.
        labObj.chemContainer.fMaxV = 1e-07f;
        labObj.chemContainer.fMaxSolidV = 0.00005f;

        LabRongQi.initGasDX(labObj.chemContainer); //先调用1次，设置好部分上限、下限

        lr.psSolidQiPaoPosition = new Vector3(0, 0.004f, 0);
        lr.psLiquidQiPaoPosition = new Vector3(0, 0.004f, 0);
        lr.psChenDianTypeAPosition = new Vector3(0, 0.005f, 0);
        lr.psChenDianTypeBPosition = new Vector3(0, 0.005f, 0);

        // Caches each system's emission and shape modules and stops it. GetComponent needs the
        // child found in Awake; if it was not found, this line throws.
        lr.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        lr.emSolidQiPao = lr.psSolidQiPao.emission;
        lr.shapeSolidQiPao = lr.psSolidQiPao.shape;
        lr.psSolidQiPao.Stop();

        lr.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        lr.emLiquidQiPao = lr.psLiquidQiPao.emission;
        lr.shapeLiquidQiPao= lr.psLiquidQiPao.shape;
        lr.psLiquidQiPao.Stop();

        lr.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        lr.emChenDianTypeA = lr.psChenDianTypeA.emission;
        lr.shapeChenDianTypeA = lr.psChenDianTypeA.shape;
        lr.psChenDianTypeA.Stop();

        lr.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        lr.emChenDianTypeB = lr.psChenDianTypeB.emission;
        lr.shapeChenDianTypeB = lr.psChenDianTypeB.shape;
        lr.psChenDianTypeB.Stop();

        // Restores the transform captured in Awake: rotation is reset to identity and then rotated
        // by the saved Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored position and velocity to the limits set in Awake before the link
        // points are first placed.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update directly draws the contents, sets mass and resolves links once before the
        // first frame.
        Update();//先更新一次
    }

    //lateUpdate代码是在update后面执行的。
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        LabRongQi lr = labObj.labRongQi;
        // The last argument is 0 for both bubble systems, 1 for precipitate A and 2 for
        // precipitate B. Each call passes the local position of the child the system lives on.
        LabRongQi.PSXiuZheng(lr.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(lr.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(lr.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(lr.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }




    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        LabRongQi lr = labObj.labRongQi;

        // Cleared every frame before drawing.
        labObj.chemContainer.isMiFeng = false;

        // Order: contents, bubbles, precipitate, then DealTalmeRel, whose result lr.isTalmeRel
        // feeds the physics branch below, then DealYiChu.
        lr.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        lr.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        lr.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        lr.DealTalmeRel(labObj, 0f);
        lr.DealYiChu(labObj);

        // Mass is rebuilt from zero each frame, so it does not build up. Without a Rigidbody it
        // starts at 0.
        labObj.mass = 0f;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        // Example: Rigidbody mass 1, all_zhi_liang 20 and all_fuli 0.005 give 1 + 0.02 - 0.005 =
        // 1.015.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        // Adds the mass of each object linked onto this one, except an object on the UI layer
        // while the mouse is down, i.e. one being dragged away. FindLabObjectByGuid must not
        // return null here.
        foreach (var lb in labObj.linkedBys)
        {
            LabObject lo2 = Lab3D.FindLabObjectByGuid(lb.linkByGuid);
            if (Lab3D.mouseState != MouseState.MouseDown || lo2.gmeObj.layer != LayerMask.NameToLayer(Lab3D.UILayerName))
            {
                labObj.mass += lo2.mass;
            }
        }

        // Dragging means this object is on the UI layer while the mouse is down; the same test is
        // repeated in UpdateTransFormForLink.
        bool isDragged = gameObject.layer == LayerMask.NameToLayer(Lab3D.UILayerName) && Lab3D.mouseState == MouseState.MouseDown;
        if (isDragged || lr.isTalmeRel)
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
            // When free, the stored gravity and kinematic flags return, and horizontal velocity is
            // zeroed while vertical velocity is kept.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // The link pass comes after the physics block, so a non-shaft link in
        // UpdateTransFormForLink can set the body kinematic again in the same frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        // Clamping happens after the link moves. The link properties are then refreshed again so
        // they match the clamped position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }


    //用于刷新LinkToPropertys属性。
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Every attach point simply takes the object's current world position.
        foreach (var ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While this object is being dragged, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.UILayerName) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var ltp in labObj.linkedTos)
        {
            // Any link type other than "shaft" snaps the object to the linked-by position plus
            // relativePosition and makes it kinematic. This assumes a Rigidbody is present.
            if (ltp.linkType != "shaft")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = ltp.linkByProperty.position + ltp.relativePosition;
                continue;
            }

            // Shaft links are followed only when this object is on the UI layer or has exactly one
            // linkedTo entry.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(Lab3D.UILayerName) && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            LabObject lo2 = Lab3D.FindLabObjectByGuid(ltp.guid);
            if (lo2 != null)
            {
                GameObject go2 = lo2.gmeObj;
                // Only z is copied from the other object; x and y stay as they are.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, go2.transform.position.z);
            }
        }
    }


    //用于刷新LinkByPropertys属性；
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // The link area sits 0.0038 above the object's origin. This relies on the single
        // LinkByProperty added in Awake.
        labObj.linkByPropertys[0].position = transform.position + new Vector3(0, 0.0038f, 0);
    }
}
