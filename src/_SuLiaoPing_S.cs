/*
 * Builds and runs one container object in a Unity lab scene. Awake finds named child objects and
 * fills a LabObjectChem record with the starting pose, position limits, one link-by point, one
 * link-to point and a five-entry menu, then adds the record to Lab3D.labObjs. Start fills the
 * record's container tables and particle-system handles and re-applies the recorded pose. Each
 * frame, Update recomputes the sealed flag, redraws the contents, sums the mass, sets physics and
 * shadow state and moves the object to follow its links, and LateUpdate then corrects the particle
 * systems. Start and every later method rely on the labObj and child references that Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;
using static Lab3D;
using static LabObject;
using System.Runtime.CompilerServices;

public class _SuLiaoPing_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeLinkByCenter;
    GameObject gmeLinkToCenter;
    GameObject gmeTextNoraml;   //普通状态下文字提示
    GameObject gmePointText;    //文字指针(空物体)    
    GameObject gmeLiquidMesh;//容器内液体形状物体
    GameObject gmeGasMesh;//容器内气体形状物体
    GameObject gmeSolidMesh;//容器内容器固体（未磨）形状物体
    /// <summary>
    /// Scale factor multiplied into every container dimension and into the menu offset; Awake sets
    /// it to 1, so the numbers below are used as written.
    /// </summary>
    float initMeshScale;
    GameObject gmeSolidMeshFenMo;//容器内固体（粉末）形状物体
    /// <summary>
    /// Ten granule meshes, filled in Awake from children whose names end in the digits 0 to 9, and
    /// passed together to DrawAll each frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;//容器内固体（颗粒）形状物体
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;//沉淀的粒子系统
    GameObject gmePSChenDianTypeB;//沉淀的粒子系统
    /// <summary>
    /// Shared record for this object: Awake and Start fill it, Update and the link methods read and
    /// change it, and Lab3D.labObjs holds this same instance.
    /// </summary>
    LabObjectChem labObj;

    GameObject gmeFireCloud;
    GameObject gmeFireBall;
    GameObject gmeFireSmoke;

    /// <summary>
    /// Handles for the three fire effects; Start adds them to Lab3D.psWorlds and OnDestroy removes
    /// them.
    /// </summary>
    ParticleSystem psFireCloud;
    ParticleSystem psFireBall;
    ParticleSystem psFireSmoke;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {

        //本体
        gmeObjMain = gameObject;

        gmeBody = GetChildGameObjectStartsWith(gmeObjMain, "body");
        gmeLinkByCenter = GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");
        gmeLinkToCenter = GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter");
        gmePSQiPaoTypeA = GetChildGameObjectStartsWith(gameObject, "ParticleSystemQiPaoA");
        gmePSQiPaoTypeB = GetChildGameObjectStartsWith(gameObject, "ParticleSystemQiPao");
        gmePSChenDianTypeA = GetChildGameObjectStartsWith(gameObject, "ParticleSystemChenDianA");
        gmePSChenDianTypeB = GetChildGameObjectStartsWith(gameObject, "ParticleSystemChenDian");

        gmeFireCloud = GetChildGameObjectStartsWith(gameObject, "ParticleSystemFireCloud");
        gmeFireBall = GetChildGameObjectStartsWith(gameObject, "ParticleSystemFireBall");
        gmeFireSmoke = GetChildGameObjectStartsWith(gameObject, "ParticleSystemFireSmoke");

        // Only the fire cloud is stopped at load; the ball and smoke keep whatever play state
        // their components start with.
        psFireSmoke = gmeFireSmoke.GetComponent<ParticleSystem>();
        psFireBall = gmeFireBall.GetComponent<ParticleSystem>();
        psFireCloud = gmeFireCloud.GetComponent<ParticleSystem>();
        psFireCloud.Stop();

        gmePointText = GetChildGameObjectStartsWith(gmeObjMain, "PointText");

        // Post-increment: with ObjNameNO at 3, the object is renamed SuLiaoPing_3 and the counter
        // becomes 4, so showName below, which uses ObjNameNO - 1, gets the same 3.
        gmeObjMain.name = "SuLiaoPing_" + Lab3D.ObjNameNO++;

        gmeLiquidMesh = GetChildGameObjectStartsWith(gmeObjMain, "meshLiquid");
        gmeGasMesh = GetChildGameObjectStartsWith(gmeObjMain, "meshGas");

        initMeshScale = 1f;

        gmeSolidMesh = GetChildGameObjectStartsWith(gmeObjMain, "meshSolid");
        gmeSolidMeshFenMo = GetChildGameObjectStartsWith(gmeObjMain, "meshSolidFenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
            gmeSolidMeshKeLi[i] = GetChildGameObjectStartsWith(gmeObjMain, "meshSolidKeLi" + i);

        labObj = new LabObjectChem();

        //基本属性
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "塑料瓶" + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        // Records the pose the object was placed with; Start writes it back onto the transform
        // before the Rigidbody flags are applied.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;//在场景中显示投影
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // This is only a starting value: Update overwrites labObj.mass every frame with the body,
        // the contents and the linked objects combined.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        //物体位置范围
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The lower bound sits 0.022 above the desktop minimum in y, while x and z use the desktop
        // bounds unchanged; with the interval types above, all three axes are held between these
        // two vectors.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x,
            Lab3D.labScene.desktopMin.y + 0.022f,
            Lab3D.labScene.desktopMin.z);
            
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z);

        // Rotation about x and y is fixed and z is unlimited; the minimum Euler angles set below
        // are all zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        //可被连接
        LinkByProperty linkByPropTA = new LinkByProperty();
        linkByPropTA.linkType = "线性";
        linkByPropTA.linkNameSW = "LinkByCenter";
        linkByPropTA.maxLinkCount = 1;
        // Half-widths of 0.03 in x and z and 0.05 in y around the link point.
        linkByPropTA.rangeMin.x = -0.03f;
        linkByPropTA.rangeMax.x = 0.03f;
        linkByPropTA.rangeMin.y = -0.05f;
        linkByPropTA.rangeMax.y = 0.05f;
        linkByPropTA.rangeMin.z = -0.03f;
        linkByPropTA.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByPropTA);

        //************************************
        //连接到目标物体，并成为目标物体链接对象
        LinkToProperty linkToPropTA = new LinkToProperty();

        linkToPropTA.linkType = "线性";

        linkToPropTA.linkNameSW = "LinkToCenter";

        linkToPropTA.position = new Vector3(0, 0, 0);

        linkToPropTA.xRevType = Lab3D.RevType.DingDian;

        linkToPropTA.rangeMin.x = 0.0f;

        linkToPropTA.yRevType = Lab3D.RevType.DingDian;  //连接瓶子瓶口朝上

        linkToPropTA.rangeMin.y = -0.029f;       //指定最低高度，避免被碰撞隔空错误吸附

        linkToPropTA.zRevType = Lab3D.RevType.DingDian;

        linkToPropTA.rangeMin.z = 0.0f;

        labObj.linkToPropertys.Add(linkToPropTA);

        Lab3D.AddTCBoxA(labObj, "TCBox_2_20_");

        //菜单属性===========================
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu(); //初始化菜单
        // With initMeshScale at 1, this is (30, 30, 0).
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        // iCount, strMenu and iMenuState are all size 5 and matched by index, so adding an entry
        // means growing all three together.
        labObj.labMenu.iCount = 5;

        //************************************
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.strMenu[0] = "重量器";
        labObj.labMenu.strMenu[1] = "重量格";
        labObj.labMenu.strMenu[2] = "铅笔";
        labObj.labMenu.strMenu[3] = "名称";
        labObj.labMenu.strMenu[4] = "属性";

        labObj.labMenu.iMenuState = new int[5];
        //cZhongLiangQi
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        //cZhongLiangGe
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        //cQianBi
        labObj.labMenu.iMenuState[2] = 0;
        //cShowName
        labObj.labMenu.iMenuState[3] = LabMenu.MENU_STATE_ENABLE;
        //cPropertyShowDialog
        labObj.labMenu.iMenuState[4] = LabMenu.MENU_STATE_ENABLE;

        labObj.settingDialogName = "SuLiaoPingDialog";

        // Registered last, after every field above is set.
        Lab3D.labObjs.Add(labObj);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        // Cloud and smoke are detached into world space and no longer move with this transform;
        // Update places them each frame at a fixed local offset instead, while the fire ball stays
        // a child.
        gmeFireCloud.transform.SetParent(null);
        gmeFireSmoke.transform.SetParent(null);

        // Added here and removed in OnDestroy, so the list holds these handles only while this
        // object exists.
        Lab3D.psWorlds.Add(psFireCloud);
        Lab3D.psWorlds.Add(psFireSmoke);
        Lab3D.psWorlds.Add(psFireBall);

        //初始化容器技术参数，限制条件
        labObj.labRongQi.HRCount = 7;

        labObj.labRongQi.degStep = 6;

        // Seven (height, radius) rows: heights rise from 0.0020 to 0.0299 while radii shrink from
        // 0.006 to 0.0019, a profile that narrows toward the top. The array is sized from HRCount,
        // so the count and the rows change together.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];//横向参数,高度，半径

        labObj.labRongQi.HRStep[0, 0] = 0.0020f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.0221f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.0241f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.0254f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.0263f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0269f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0299f * initMeshScale;

        labObj.labRongQi.HRStep[0, 1] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0056f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0034f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0021f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0019f * initMeshScale;

        // Runs once the HRStep table is complete and before the vertical and angle tables below
        // are set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        //纵向参数
        labObj.labRongQi.HVCount = 3;
        // Three (height, value) rows that reuse the heights of HRStep rows 0, 1 and 6: 0.0020 maps
        // to 0, 0.0221 to 10 and 0.0299 to 12.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        labObj.labRongQi.HVStep[0, 0] = 0.0020f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0221f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 10;
        // The last row's value, 12, is what Start turns into fMaxV: 12 × 1e-6 = 1.2e-5.
        labObj.labRongQi.HVStep[2, 0] = 0.0299f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 12;

        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];

        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;

        labObj.labRongQi.QDStep[1, 0] = 28;
        labObj.labRongQi.QDStep[1, 1] = 70;
        labObj.labRongQi.QDStep[1, 2] = 0;

        labObj.labRongQi.QDSolidCount = 3;
        // Three (angle, offset) rows symmetric about zero: -90 pairs with 0.018, 0 with 0, and 90
        // with -0.018.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];

        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * initMeshScale;

        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;

        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * initMeshScale;

        //最大容积
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        //初始化气体备液
        LabRongQi.initGasDX(labObj.chemContainer);
        //*********************************************

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        // The precipitate emitter sits at 0.050, ten times higher than the two bubble emitters at
        // 0.005.
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.050f, 0);

        // Emission and shape modules are cached alongside each system, and each system starts
        // stopped, so the container shows no bubbles or precipitate until something restarts them.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();//初始情况下，无气泡

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();//初始情况下，无气泡

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();//初始情况下，无沉淀

        // Re-applies the pose from Awake: rotation is reset to identity before rotating by the
        // stored Euler angles, so it does not stack on any rotation set in between.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            //加载时不受重力影响，以避免摆动掉落
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //超出范围修正
        Lab3D.FixPosition(labObj);

        //速度恢复，以免受到其它物体碰撞的瞬间获得较大速度！
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one frame's work right away, so contents, mass and link positions are set before
        // the first rendered frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Runs after every Update, so the three in-container systems are corrected against the
        // pose that link handling has just settled; the last argument is 0 for both bubble systems
        // and 1 for the precipitate.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        // The three fire effects get a separate correction call each.
        LabRongQi.PSXiuZheng_RS_Smoke(psFireCloud);
        LabRongQi.PSXiuZheng_RS_Smoke(psFireBall);
        LabRongQi.PSXiuZheng_RS_Smoke(psFireSmoke);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Keeps the detached cloud and smoke at local offset (-0.0275, -0.0124, 0), converted to
        // world space, so they follow the object though they are no longer children.
        gmeFireCloud.transform.position = gameObject.transform.TransformPoint(new Vector3(-0.0275f, -0.0124f, 0));
        gmeFireSmoke.transform.position = gameObject.transform.TransformPoint(new Vector3(-0.0275f, -0.0124f, 0));

        // Reset every frame, then set again only if a linked-by object's name starts with
        // _PingSai; the loop stops at the first match, so one such object is enough.
        labObj.chemContainer.isMiFeng = false;
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid).name.StartsWith("_PingSai"))
            {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        // Runs before the physics block below, which reads labRongQi.isTalmeRel.
        labObj.labRongQi.DealTalmeRel(labObj, 0.0f);
        labObj.labRongQi.DealYiChu(labObj);

        //计算质量 kg
        labObj.mass = 0;
        // Total = body mass + all_zhi_liang × 0.001 − all_fuli + linked masses; for example, a
        // 0.02 body with all_zhi_liang 50, all_fuli 0 and nothing linked gives 0.02 + 0.05 = 0.07.
        // Without a Rigidbody, the body term is 0.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObjLinkedBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object on the Invisible layer while the mouse is down is left out, so its
            // mass drops from the total for that time.
            if (Lab3D.mouseState == MouseState.MouseDown && labObjLinkedBy.gmeObj.layer == LayerMask.NameToLayer("Invisible"))
                continue;
            labObj.mass += labObjLinkedBy.mass;
        }

        if (gmeTextNoraml != null)
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);

        // While this object is on the Invisible layer with the mouse down, or isTalmeRel is set,
        // the body is frozen: no gravity, non-kinematic, put to sleep and given zero velocity.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Invisible") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
                Destroy(gmeTextNoraml);
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Otherwise the stored flags are restored and only vertical velocity is kept, so
                // any sideways speed is dropped each frame.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        //显示全部阴影
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            // Without the global setting, the body casts a shadow only while on the Invisible
            // layer.
            if (gmeObjMain.layer == LayerMask.NameToLayer("Invisible"))
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        // Order matters: the link points are refreshed, Lab3D updates the links,
        // UpdateTransFormForLink may move the object, position and velocity are clamped, and the
        // link points are refreshed again so they match the moved transform.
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
    void OnDestroy()
    {
        // Removes the three handles added in Start, then destroys the ParticleSystem components
        // themselves with DestroyImmediate.
        Lab3D.psWorlds.Remove(psFireCloud);
        Lab3D.psWorlds.Remove(psFireBall);
        Lab3D.psWorlds.Remove(psFireSmoke);

        DestroyImmediate(psFireCloud);
        DestroyImmediate(psFireBall);
        DestroyImmediate(psFireSmoke);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Writes only entry 0, the single link-by point added in Awake, from the LinkByCenter
        // child's world position.
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Every link-to entry gets the same LinkToCenter world position; Awake adds one entry.
        foreach (Lab3D.LinkToProperty linkToPropTA in labObj.linkToPropertys)
            linkToPropTA.position = gmeLinkToCenter.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {

        //在选中状态下，由鼠标拖动决定位置，以免变得不受控制
        if (gmeObjMain.layer == LayerMask.NameToLayer("Invisible") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Returns before any link can move the object or make it kinematic.
            return;
        }


        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For this link type only z is copied from the target, and only when the object is on
            // the Invisible layer or has exactly one linkedTo; x and y stay as they are.
            if (linkedTo.linkType == "支持物体且Z轴对齐")
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("Invisible") && labObj.linkedTos.Count != 1) continue;

                // A link whose target guid no longer resolves is skipped.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

                //目标物体
                GameObject gmeObjTarget = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                                labObj.gmeObj.transform.position.y,                                
                                                                gmeObjTarget.transform.position.z);                
            }
            else
            {
                // Any other link type makes the object kinematic and snaps it to the link point
                // plus its stored offset. This runs after Update's physics block, so it overrides
                // that frame's isKinematic value, and with several links the last one in linkedTos
                // decides the position.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }
}
