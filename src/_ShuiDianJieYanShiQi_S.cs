/*
 * Sets up and runs one lab container object. Awake builds its LabObjectChem record, finds the
 * child meshes and particle systems, sets movement limits and a six-entry menu, and registers the
 * record in Lab3D.labObjs. Start fills the labRongQi profile tables, sizes the chemical container,
 * caches and stops the two bubble particle systems, restores the stored transform and runs one
 * Update at once. Each frame Update redraws contents, recomputes mass, switches the rigidbody
 * between held and free physics, sets shadows and resolves links; LateUpdate then corrects both
 * particle systems. Every method works on the single labObj built in Awake.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;
using static Lab3D;
public class _ShuiDianJieYanShiQi_S : MonoBehaviour
{
    #region Member Variables
    private GameObject gmeObjMain;
    private GameObject gmeBody,gmeFanYingGuanZheng,gmeFanYingGuanFu;
    private GameObject gmeTextNoraml;
    private float initMeshScale;
    private float initOtherScale;
    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh,gmeGasMesh,gmeSolidMesh,gmeSolidMeshFenMo;
    private GameObject[] gmeSolidMeshKeLi;
    private GameObject gmePSQiPaoTypeA,gmePSQiPaoTypeB;
    /// <summary>
    /// Shared record for this object; every other member reads or writes it, so it must exist
    /// before Start, LateUpdate or Update run.
    /// </summary>
    private LabObjectChem labObj;
    #endregion

    #region Unity Lifecycle
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = this.gameObject;
        // ObjNameNO is post-incremented, so with a counter of 3 the name ends in 3, the counter
        // becomes 4, and showName below uses ObjNameNO - 1, which is again 3.
        gmeObjMain.name = $"{_ShuiDianJieYanShiQi.NAME}{ ObjNameNO++}";
        gmeBody = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_BODY);
        gmeFanYingGuanZheng = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_FANYINGGUANZHENG);
        gmeFanYingGuanFu = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_FANYINGGUANFU);
        gmeLiquidMesh = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_LIQUID);   
        gmeGasMesh = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_GAS);   
        gmeSolidMesh = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_SOLID);   
        gmeSolidMeshFenMo = gmeObjMain.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.MESH_SOLIDFENMO);   

        // Ten granule meshes are fetched by appending 0 to 9 to MESH_SOLIDKELI; Update passes the
        // whole array to DrawAll.
        gmeSolidMeshKeLi = new GameObject[10];
        for(int i=0;i<10;i++)
            gmeSolidMeshKeLi[i] = gmeObjMain.GetChildGameObjectStartsWith( $"{_ShuiDianJieYanShiQi.MESH_SOLIDKELI}{i}");

        // initOtherScale is assigned here alongside initMeshScale, so the pour point, guide tube
        // maximum and radius in Start use unit scale.
        initMeshScale = 1.0f;
        initOtherScale = 1.0f;
        gmePSQiPaoTypeA = gameObject.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.PARTICLESYSTEM_TYPEA);
        gmePSQiPaoTypeB = gameObject.GetChildGameObjectStartsWith(_ShuiDianJieYanShiQi.PARTICLESYSTEM_TYPEB);

        labObj = new LabObjectChem();

    
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = $"{_ShuiDianJieYanShiQi.SHOW_NAME}{ObjNameNO - 1}";
        labObj.parentName = "";

        // Both sub-objects get a back reference to the same record, so code working on the
        // container or on labRongQi can reach the owning labObj.
        labObj.chemContainer.labObj = labObj;
        labObj.labRongQi.labObj = labObj;

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Physics settings are copied from the rigidbody if one exists; without one the record
        // gets mass 1, gravity off and not kinematic. Start and Update write the stored gravity
        // and kinematic values back to the rigidbody.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
         if (rb != null)
        {
            labObj.isRigidbody = true;
            labObj.mass = rb.mass;
            labObj.isKinematic = rb.isKinematic;
            labObj.isUseGravity = rb.useGravity;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.mass = 1.0f;
            labObj.isKinematic = false;
            labObj.isUseGravity = false;
        }

        // Position is limited to an interval on all three axes, bounded by the desktop box of
        // labScene.
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(labScene.desktopMin.x, labScene.desktopMin.y, labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(labScene.desktopMax.x, labScene.desktopMax.y, labScene.desktopMax.z);

        // Only rotation about Z is left free; X and Y rotation are fixed, with zero as the minimum
        // angle.
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles =new Vector3(0,0,0);

        // Velocity on X and Z is fixed while Y may range from -10 to 0, so the object can fall but
        // not rise or slide; the free-body branch of Update also zeroes X and Z velocity.
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = new Vector3(0,-10,0);
        labObj.limitMaxVelocity = new Vector3(0,0,0);

        Lab3D.AddTCBoxA(labObj, _ShuiDianJieYanShiQi.NAME);

        labObj.isMenuEnable = false;

        LabMenu labMenu = new LabMenu();
        labObj.labMenu = labMenu;

        // With initMeshScale at 1 the menu sits at (30, 30, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        labObj.labMenu.iCount = 6;
        labObj.labMenu.strMenu = new string[6]; 
        labObj.labMenu.iMenuState = new int[6];
        labObj.labMenu.strMenu[0] = _ShuiDianJieYanShiQi.MENU_SET;
        labObj.labMenu.strMenu[1] = _ShuiDianJieYanShiQi.MENU_LINK;
        labObj.labMenu.strMenu[2] = _ShuiDianJieYanShiQi.MENU_SHOW;
        labObj.labMenu.strMenu[3] = _ShuiDianJieYanShiQi.MENU_DAOZHI;
        labObj.labMenu.strMenu[4] = _ShuiDianJieYanShiQi.MENU_EMPTY;
        labObj.labMenu.strMenu[5] = _ShuiDianJieYanShiQi.MENU_COPY;

        // Entry 0 starts at +1 and the other five at +2; Update only rewrites entries 0 and 1 and
        // leaves any entry that is set to Hide.
        labObj.labMenu.iMenuState[0] = +1;
        labObj.labMenu.iMenuState[1] = +2;
        labObj.labMenu.iMenuState[2] = +2;
        labObj.labMenu.iMenuState[3] = +2;
        labObj.labMenu.iMenuState[4] = +2;
        labObj.labMenu.iMenuState[5] = +2;

        labObj.settingDialogName =_ShuiDianJieYanShiQi.NAME;

        // Registration comes last, after every field of the record has been filled in.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        //关键顶点的位置数据
        labObj.labRongQi.HRCount = 7;
        labObj.labRongQi.degStep = 3f;
        // Seven height/radius pairs run from height 0 to 0.2 with a constant radius of 0.0035,
        // both scaled by initMeshScale. HRCount, degStep and HRStep are all set before
        // CreatInitMesh is called.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        float[] stepHeights = { 0f, 0.033f, 0.066f, 0.099f, 0.132f, 0.165f, 0.2f };
        for (int i=0; i < labObj.labRongQi.HRCount; i++)
        {
            labObj.labRongQi.HRStep[i, 0] = stepHeights[i] * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 0.0035f * initMeshScale;
        }

        //绘制网格
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 7;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            labObj.labRongQi.HVStep[i, 0] = stepHeights[i];
            // Each height is paired with 20 times its index, so i = 3 gives height 0.099 and value
            // 60, and the last pair is 0.2 and 120.
            labObj.labRongQi.HVStep[i, 1] = 20f * i;
        }

        // Scaled by initOtherScale rather than initMeshScale, like the guide tube maximum and
        // radius below.
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0f);

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Three angle/offset pairs: -90 maps to 0.04, 0 to 0 and 90 to -0.04.
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f;

        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.2503f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        float[] qdAngles = { 90f, 70f, 60f, 50f, 40f, 30f, 20f };
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            // Seven rows pair the angles 90 down to 20 with 20 times the row index, and the third
            // column is zero; row 2 is angle 60 with value 40.
            labObj.labRongQi.QDStep[i, 0] = qdAngles[i];
            labObj.labRongQi.QDStep[i, 1] = 20f * i;
            labObj.labRongQi.QDStep[i, 2] = 0;
        }

        // Taken from the last HVStep value: 120 * 0.000001 = 0.00012.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1]*0.000001f;

        //气体初始参数
        LabRongQi.initGasDX(labObj.chemContainer);

        //获取关键点粒子信息
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0f, 0.05f, 0f);

        // The emission and shape modules are cached next to each particle system, and both systems
        // are stopped so that no bubbles play when the scene starts.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        // Rotation is reset to identity before Rotate, so the result is exactly eulerAngles0 and
        // not added to any earlier rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        //物体的物理参数应用到物体上
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Position and velocity are clamped to the limits from Awake before link properties are
        // updated, so linkToPropertys receive the clamped position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs the frame logic once from Start, so contents, mass and links are in place before
        // the first regular Update.
        Update();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Runs after Update, so the correction uses the particle systems as they are after
        // DrawQiPao has run for this frame.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        labObj.chemContainer.isMiFeng = false;

        //如果被选中了，自动显示行为窗口
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 is reset to +1 and dropped to 0 if the container is sealed, isTalmeRel or
            // isDaoZhi is set, or anything is linked to it; an entry set to Hide is left
            // untouched.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = +1;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[0] = 0;
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                // Entry 1 becomes +1 only when isDaoZhi or isTalmeRel is set, otherwise 0.
                labObj.labMenu.iMenuState[1] = +1;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from zero every frame so that nothing adds up across frames. Example:
        // rigidbody mass 0.5, all_zhi_liang 200 and all_fuli 0.05 give 0.5 + 0.2 - 0.05 = 0.65,
        // plus the mass of each linked object.
        labObj.mass = 0;
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {//基本体
            labObj.mass += labObj.gmeObj.GetComponent<Rigidbody>().mass;

        }

        //本体化学容器重量变化
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;


        foreach (LinkedBy p in labObj.linkedBys)
        {
            LabObject item = Lab3D.FindLabObjectByGuid(p.linkByGuid);
            // While the mouse is down, a linked object on the Direct layer is left out of the sum.
            if (mouseState == MouseState.MouseDown && item.gmeObj.layer == LayerMask.NameToLayer("Direct"))
                continue;

            labObj.mass += item.mass;
        }

        bool isDirect = gmeObjMain.layer == LayerMask.NameToLayer("Direct");
        // While this object is held (Direct layer, mouse down) or isTalmeRel is set, gravity is
        // off, the body sleeps and velocity is zeroed so it does not drift.
        if ((isDirect && mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise the stored gravity and kinematic flags return, and only the Y velocity is
            // kept, which matches the velocity limits set in Awake.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;

            //强行立刻激活，确保激活后，显示刚体物理运动数据
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on when Lab3D.isAlwaysShowShadow is set or the object is on the Direct
        // layer, and off in every other case.
        if (Lab3D.isAlwaysShowShadow) {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        } else if(gmeObjMain.layer == LayerMask.NameToLayer("Direct")) {

            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;

        } else { 
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
 
        }       

        // Link data is refreshed, links are applied and the position adjusted, then position and
        // velocity are clamped and link properties refreshed again, so linkToPropertys end the
        // frame with the final clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 按照物体的给定的数据 将物体的相关属性 创建或更新
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {

        // Copies this object's world position into every entry of linkToPropertys; with an empty
        // list nothing changes.
        for (int iLoop = 0; iLoop < labObj.linkToPropertys.Count; iLoop++)
        {
            labObj.linkToPropertys[iLoop].position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 当设备存在被吸引关系的时候 连接点高度和被连接点高度需要一致 
    /// 通过调整物体之间的关系实现这种高度的微调
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Nothing is adjusted while this object is being held.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Direct") && mouseState == MouseState.MouseDown) return;


        foreach (LinkedTo q in labObj.linkedTos) {
            GameObject c;
            // Any link type other than DIRECT makes the body kinematic and places it at the linked
            // property's position plus relativePosition, then moves on to the next link.
            if (q.linkType != "DIRECT") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = q.linkByProperty.position + q.relativePosition;
                continue;
            }
            // A DIRECT link is applied only when this object is on the Direct layer or has exactly
            // one link; links whose target cannot be found are skipped.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Direct") && labObj.linkedTos.Count != 1) {
                continue;
            }
            LabObject target = Lab3D.FindLabObjectByGuid(q.guid);
            if (target == null) {
                continue;
            }
            c = target.gmeObj;
            // Only Z is taken from the target; X and Y stay where they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, c.transform.position.z);
        }
    }


    #endregion
}
