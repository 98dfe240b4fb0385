/*
 * Sets up and runs one beaker of 50 to 500 ml in the 3D chemistry lab. Awake reads the capacity
 * from the object's name and finds the named child objects. It then builds a LabObjectChem with
 * movement limits, six link properties and a context menu, and adds it to Lab3D.labObjs. Start
 * fills the container tables that map tilt to surface size, height to volume and pour angle to
 * millilitres, scales them from the body mesh, and stops every particle system. Each frame, Update
 * handles inversion, menu state, drawing, pouring, mass, physics and linking, and LateUpdate hands
 * the four particle systems to LabRongQi.PSXiuZheng.
 */
using UnityEngine;

/// <summary>
/// 产生，展示器皿实验对象的脚本
/// </summary>
public class chm_gao_052_ShaoBei_S : MonoBehaviour
{
    //加载物体
    private GameObject gmeObjMain;            //器皿主物体
    /// <summary>
    /// Child whose local x scale sets both scale factors below and whose Renderer has its shadow
    /// mode switched every frame.
    /// </summary>
    private GameObject gmeBody;               //器皿body物体
    /// <summary>
    /// Child whose world position is copied into labMenu.screen2DCenterPosition twice per frame.
    /// </summary>
    private GameObject gmeScreen2DCenter;     //屏幕中心物体
    /// <summary>
    /// Followed to the screen position of gmePointText while it exists, and destroyed while the
    /// beaker is dragged, poured or inverted unless Lab3D.isMouseCtrlButton is set.
    /// </summary>
    private GameObject gmeTextNoraml;         //Normal文本  
    private GameObject gmePointText;          //小数点固定坐标文本
    /// <summary>
    /// Body x scale divided by 0.3. A body scale of 0.6 gives 2, which doubles every mesh-sized
    /// constant in Start.
    /// </summary>
    private float initMeshScale;             //初始化时Mesh的缩放比例
    /// <summary>
    /// Body x scale divided by 0.513. A body scale of 0.513 gives 1, so the pour point, axis and
    /// solid offsets in Start stay at their listed values.
    /// </summary>
    private float initOtherScale;            //初始化时其它物件的缩放比例
    private GameObject gmeTalmeRelPoint;       //排液管口位置参考物体

    /// <summary>
    /// Passed by ref to DrawAll together with the gas, powder and granule objects.
    /// </summary>
    private GameObject gmeLiquidMesh;         //液体Mesh物体
    private GameObject gmeGasMesh;            //气体Mesh物体
    private GameObject gmeSolidMesh;          //固体Mesh物体
    private GameObject gmeSolidMeshFenMo;     //固体Mesh粉末物体
    /// <summary>
    /// Ten slots, filled in Awake from children whose names end in the digits 0 to 9.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];    //固体Mesh颗粒物体

    /// <summary>
    /// Its ParticleSystem, emission and shape modules are stored on labRongQi in Start, and it is
    /// stopped there.
    /// </summary>
    private GameObject gmePSQiPaoTypeA;       //【固态+液态】气泡粒子系统A
    private GameObject gmePSQiPaoTypeB;       //【液态】气泡粒子系统B
    /// <summary>
    /// Public, so it is set on the component rather than looked up by child name. Start stops it,
    /// and Update only passes it to DrawZhengQi while the container is not sealed.
    /// </summary>
    public ParticleSystem psParticleSteam;    //蒸气粒子系统

    private GameObject gmePSChenDianTypeA;    //【液体】沉淀粒子系统A物体
    private GameObject gmePSChenDianTypeB;    //【气体】沉淀粒子系统B物体

    //控制用变量
    private LabObjectChem labObj;
    /// <summary>
    /// Capacity as text such as "100". It stays null when the object name matches none of the six
    /// prefixes.
    /// </summary>
    private string mlType;                  //ml属性
    /// <summary>
    /// Margin taken off each side of the desktop's x and z bounds, so the beaker's centre stays
    /// that far inside the edge. It stays 0 for an unknown capacity.
    /// </summary>
    private float halfR;                        //半径

    void Awake()
    {
        //查找出<<器皿_主物体>>
        gmeObjMain = base.gameObject;
        //查找出<<器皿_主物体>>的<<器皿_Body物体>>的Mesh信息
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_Body物体");
        //查找出<<器皿_主物体>>的<<器皿_Screen2D物体>>的Mesh信息
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_Screen2D物体");
        //查找出<<器皿_主物体>>的<<器皿_气泡粒子系统A>>
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "器皿_气泡粒子系统A");
        //查找出<<器皿_主物体>>的<<器皿_气泡粒子系统B>>
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "器皿_气泡粒子系统B");
        //查找出<<器皿_主物体>>的<<器皿_沉淀粒子系统A>>
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "器皿_沉淀粒子系统A");
        //查找出<<器皿_主物体>>的<<器皿_沉淀粒子系统B>>
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "器皿_沉淀粒子系统B");
        //查找出<<器皿_主物体>>的<<器皿_文字物体>>的Mesh信息
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_文字物体");

        //根据器皿名称确定ml属性，并设置<<实验物体对象>>的<<名称>>
        if (gmeObjMain.name.StartsWith("器皿_烧杯50ml"))
        {
            // The prefixes include "ml", so a "器皿_烧杯500ml" name fails this test and falls through
            // to the 500 ml branch.
            mlType = "50";
            // Post-increment: with Lab3D.ObjNameNO at 3, the name becomes "50ml烧杯3" and the
            // counter becomes 4.
            gmeObjMain.name = "50ml烧杯" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("器皿_烧杯100ml"))
        {
            mlType = "100";
            gmeObjMain.name = "100ml烧杯" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("器皿_烧杯150ml"))
        {
            mlType = "150";
            gmeObjMain.name = "150ml烧杯" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("器皿_烧杯200ml"))
        {
            mlType = "200";
            gmeObjMain.name = "200ml烧杯" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("器皿_烧杯250ml"))
        {
            mlType = "250";
            gmeObjMain.name = "250ml烧杯" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("器皿_烧杯500ml"))
        {
            mlType = "500";
            gmeObjMain.name = "500ml烧杯" + Lab3D.ObjNameNO++;
        }

        //初始化三维烧杯mesh大小
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        //初始化其它物件的缩放比例
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        //查找出<<器皿_主物体>>的<<液态Mesh物体>>的Mesh信息
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_液态Mesh物体");
        //查找出<<器皿_主物体>>的<<气态Mesh物体>>的Mesh信息
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_气态Mesh物体");
        //查找出<<器皿_主物体>>的<<固态Mesh物体>>的Mesh信息
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_固态Mesh物体");
        //查找出<<器皿_主物体>>的<<固态Mesh粉末物体>>的Mesh信息
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_固态Mesh粉末物体");
        //查找出<<器皿_主物体>>的<<固态Mesh颗粒物体>>的Mesh信息
        for (int i = 0; i < 10; i++)
        {
            // A child that is not found is still stored in its slot as whatever the lookup
            // returns.
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "器皿_固态Mesh颗粒物体" + i);
        }

        //开始构造<<实验物体属性>>
        labObj = new LabObjectChem();

        //实验对象类型
        labObj.gmeObj = gmeObjMain;

        //实验对象名称
        labObj.name = gmeObjMain.name;

        //显示名称
        labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);

        //父物体名称
        labObj.parentName = "";

        //化学容器所属的实验对象
        labObj.chemContainer.labObj = labObj;

        //根据ml属性准备<<加载预制件名称>>、实验物体对象分类和半径
        switch (mlType)
        {
            // The radius chosen here feeds limitMinPosition and limitMaxPosition just below, and
            // the same limits again in every Update.
            case "50":
                labObj.prefabName = "chm_gao_052_ShaoBei_50_Pre";
                labObj.type = "烧杯_50ml";
                halfR = 0.02f;
                break;
            case "100":
                labObj.prefabName = "chm_gao_052_ShaoBei_100_Pre";
                labObj.type = "烧杯_100ml";
                halfR = 0.025f;
                break;
            case "150":
                labObj.prefabName = "chm_gao_052_ShaoBei_150_Pre";
                labObj.type = "烧杯_150ml";
                halfR = 0.03f;
                break;
            case "200":
                labObj.prefabName = "chm_gao_052_ShaoBei_200_Pre";
                labObj.type = "烧杯_200ml";
                halfR = 0.0325f;
                break;
            case "250":
                labObj.prefabName = "chm_gao_052_ShaoBei_250_Pre";
                labObj.type = "烧杯_250ml";
                halfR = 0.035f;
                break;
            case "500":
                labObj.prefabName = "chm_gao_052_ShaoBei_500_Pre";
                labObj.type = "烧杯_500ml";
                halfR = 0.0425f;
                break;
            default:
                Debug.LogError("烧杯规格未定义");
                break;
        }

        //获得参考点位置和大小
        labObj.position0 = base.transform.position;
        // These three values are the reference pose that Start writes back onto the transform.
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;

        //投射阴影
        labObj.isCastShadows = true;

        //z轴不能转动
        labObj.isSeparateXZ = true;

        //是否有刚体组件
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        // The Rigidbody's gravity and kinematic flags are saved here, because Update overwrites
        // them while the beaker is dragged or poured and later restores them from these fields.
        if (rigidbody != null)
        {
            // Only with this flag set does Start put the saved gravity and kinematic flags back
            // onto the Rigidbody.
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbody.useGravity;
            labObj.isKinematic = rigidbody.isKinematic;
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            // Without a Rigidbody the base mass is 1 here, but Update recomputes mass each frame
            // starting from 0.
            labObj.mass = 1f;
        }

        //初始化X轴平移方式，0自由 1固定 2限制  
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        //初始化Y轴平移方式，0自由 1固定 2限制  
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        //初始化Z轴平移方式，0自由 1固定 2限制 
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        //初始化最小世界坐标
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        //初始化最大世界坐标
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        //初始化X轴旋转方式，0自由 1固定 2限制  
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        //初始化Y轴旋转方式，0自由 1固定 2限制  
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        //初始化Z轴旋转方式，0自由 1固定 2限制 
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        //初始化最小世界欧拉角度
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        //初始化X轴线速度方式，0自由 1固定 2限制  
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        //初始化Y轴线速度方式，0自由 1固定 2限制  
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        //初始化Z轴线速度方式，0自由 1固定 2限制 
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        //初始化最小速度
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        //初始化最大速度
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        //开始构造<<物体连结属性>>
        Lab3D.LinkToProperty linkTo;

        //地理物体
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "地理物体";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体x坐标的旋转方式
        linkTo.xRevType = Lab3D.RevType.DingDian;
        //x轴相对范围
        linkTo.rangeMin.x = 0;
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //该物体z坐标的旋转方式
        linkTo.zRevType = Lab3D.RevType.DingDian;
        //z轴相对范围
        linkTo.rangeMin.z = 0;
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //器皿可塑性体显示层
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "器皿可塑性体显示层";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y角度的旋转方式
        linkTo.ryRevType = 1;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //y轴角度与该物体的差
        if (mlType == "100")
        {
            // Only this link type carries an ry value, and it is also the one link that Update
            // keeps enabled while the beaker is inverted.
            linkTo.ry = 0.02f;
        }
        else
        {
            linkTo.ry = 0.01f;
        }
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //颗粒类
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "颗粒类";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //第四类连结
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "连结类型4";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体x坐标的旋转方式
        linkTo.xRevType = Lab3D.RevType.DingDian;
        //x轴相对范围
        linkTo.rangeMin.x = 0;
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //该物体z坐标的旋转方式
        linkTo.zRevType = Lab3D.RevType.DingDian;
        //z轴相对范围
        linkTo.rangeMin.z = 0;
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //第五类连结
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "连结类型5";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体x坐标的旋转方式
        linkTo.xRevType = Lab3D.RevType.DingDian;
        //x轴相对范围
        linkTo.rangeMin.x = 0;
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //该物体z坐标的旋转方式
        linkTo.zRevType = Lab3D.RevType.DingDian;
        //z轴相对范围
        linkTo.rangeMin.z = 0;
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //第六类连结
        linkTo = new Lab3D.LinkToProperty();
        //与其连结的物体的类型
        linkTo.linkType = "连结类型6";
        //若与其连结的物体包含父子类，表示父子类的key字段内容
        linkTo.linkNameSW = "器皿_Body物体";
        //坐标与该物体的差（平移）
        linkTo.position = new Vector3(0, 0, 0);
        //该物体y坐标的旋转方式
        linkTo.yRevType = Lab3D.RevType.DingDian;
        //y轴相对范围
        linkTo.rangeMin.y = 0;
        //将连结对象添加到实验对象的物体连结队列中
        labObj.linkToPropertys.Add(linkTo);

        //添加TC烧杯A
        Lab3D.AddTCBoxA(labObj, "器皿_Body物体");

        //是否开启<<鼠标交互菜单>>
        labObj.isMenuEnable = true;

        //这里必须新分配一个LabMenu，否则虽然值以后改变了，但在保存时取值，仍是NULL
        labObj.labMenu = new LabMenu();
        //菜单遮盖位置
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);

        //设置<<鼠标交互菜单>>的菜单项目的总数量
        labObj.labMenu.iCount = 7;
        // Both arrays are sized by the item count above, so strMenu and iMenuState always share
        // their indices.
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];

        //菜单标题与最初的开启状态
        labObj.labMenu.strMenu[0] = "  属性(&E)";
        // Items 0 and 1 start enabled, and Update recomputes their state each frame when
        // isMenuAutoControl is on. Items 2 to 5 start hidden, which Update leaves unchanged.
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "  参考点转换(&R)";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "  关闭动力学(&S)";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = "  关闭父子关系(&F)";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "  关闭提示文字(&D)";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[5] = "！制作实验方案(&M)";
        labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;

        //准备<<加载实验对话框名称>>
        labObj.settingDialogName = "chm_gao_XXX_ShaoBei_C";

        //添加到实验物体队列
        Lab3D.labObjs.Add(labObj);
    }


    /// <summary>
    /// Runs after Awake has built labObj, so it can fill labObj.labRongQi and labObj.chemContainer,
    /// which Awake leaves alone.
    /// </summary>
    void Start()
    {
        //蒸气粒子系统先停止
        psParticleSteam.Stop();

        //倾倒角度对应的液面半径和高度
        labObj.labRongQi.HRCount = 9;
        // Nine rows in HRStep, each holding a radius in column 0 and a height in column 1, both
        // multiplied by initMeshScale.
        labObj.labRongQi.degStep = 3f;
        // Nine raw radii and heights in parallel arrays. With initMeshScale 2, row 0 becomes
        // radius 0.004 and height 0.0318.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        float[] hrRadius = { 0.002f, 0.003f, 0.004f, 0.006f, 0.008f, 0.01f, 0.056f, 0.064f, 0.0688f };
        float[] hrHeight = { 0.0159f, 0.0195f, 0.0213f, 0.0229f, 0.0236f, 0.024f, 0.0249f, 0.026f, 0.0267f };
        for (int i = 0; i < labObj.labRongQi.HRCount; i++)
        {
            //半径
            labObj.labRongQi.HRStep[i, 0] = hrRadius[i] * initMeshScale;
            //高度
            labObj.labRongQi.HRStep[i, 1] = hrHeight[i] * initMeshScale;
        }

        // Called only after HRStep has been filled, and given the same initMeshScale that scaled
        // the table.
        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        //倾倒点
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.0600f * initOtherScale, 0.11752f * initOtherScale, 0);

        //固体倾倒的角度和偏移
        labObj.labRongQi.QDSolidCount = 3;
        // Three rows of angle and offset, where the offset has the opposite sign to the angle. At
        // -90 degrees it is +0.04 times initOtherScale, at 0 it is 0, and at 90 it is -0.04 times
        // initOtherScale.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        //倾倒时的底部和最大高度
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        // The pour height uses initOtherScale plus a fixed 0.05 that is not scaled. With a scale
        // of 1 it is 0.1672.
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;

        //三维烧杯的排液管轴
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        // The axis runs from the same scaled bottom as yBottomQD up to 0.123 times initOtherScale,
        // with radius 0.04 times initOtherScale.
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, (0.123f) * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        //液面高度与体积（毫升）的对应
        string b = mlType;
        // Each capacity branch builds rows of height and volume in ml, with both columns rising.
        // Row 0 is the scaled bottom at 0 ml, and the last row holds more than the rated capacity.
        if (b == "500")
        {
            // The 500 ml table has seven rows with 100 ml steps, while the other sizes use four
            // rows.
            labObj.labRongQi.HVCount = 7;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0262f;
            labObj.labRongQi.HVStep[1, 1] = 100;
            labObj.labRongQi.HVStep[2, 0] = 0.04419f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.0622f;
            labObj.labRongQi.HVStep[3, 1] = 300;
            labObj.labRongQi.HVStep[4, 0] = 0.0802f;
            labObj.labRongQi.HVStep[4, 1] = 400;
            labObj.labRongQi.HVStep[5, 0] = 0.0982f;
            labObj.labRongQi.HVStep[5, 1] = 500;
            labObj.labRongQi.HVStep[6, 0] = 0.1172f;
            labObj.labRongQi.HVStep[6, 1] = 650;
        }
        else if (b == "250")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0216f;
            labObj.labRongQi.HVStep[1, 1] = 50;
            labObj.labRongQi.HVStep[2, 0] = 0.0789f;
            labObj.labRongQi.HVStep[2, 1] = 250;
            // This expression equals initOtherScale. The first row uses initMeshScale, and the
            // middle rows are not scaled at all.
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 310;
        }
        else if (b == "200")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01937f;
            labObj.labRongQi.HVStep[1, 1] = 40;
            labObj.labRongQi.HVStep[2, 0] = 0.0724f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 250;
        }
        else if (b == "150")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01882f;
            labObj.labRongQi.HVStep[1, 1] = 30;
            labObj.labRongQi.HVStep[2, 0] = 0.06692f;
            labObj.labRongQi.HVStep[2, 1] = 150;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 185;
        }
        else if (b == "100")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01475f;
            labObj.labRongQi.HVStep[1, 1] = 20;
            labObj.labRongQi.HVStep[2, 0] = 0.05693f;
            labObj.labRongQi.HVStep[2, 1] = 100;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 125;
        }
        else if (b == "50")
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0126f;
            labObj.labRongQi.HVStep[1, 1] = 10;
            labObj.labRongQi.HVStep[2, 0] = 0.04881f;
            labObj.labRongQi.HVStep[2, 1] = 50;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f * gmeBody.transform.localScale.x / 0.513f;
            labObj.labRongQi.HVStep[3, 1] = 70;
        }
        else
        {
            // With no table built, the HVStep read after the pour table sees no rows from this
            // capacity.
            Debug.LogError("烧杯液面数据未定义");
        }

        //液体倾倒角度与倾倒量（毫升）
        labObj.labRongQi.QDCount = 8;
        // Eight rows of pour angle and amount, with column 2 set to 0.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        // Smaller angles go with larger amounts. The amounts are listed for 500 ml and scaled
        // below in proportion to capacity.
        float[] qdDeg = { 90f, 70f, 60f, 50f, 40f, 30f, 20f, 15f };
        float[] qdMl = { 0f, 20f, 100f, 250f, 350f, 400f, 500f, 650f };
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            labObj.labRongQi.QDStep[i, 0] = qdDeg[i];
            //毫升
            labObj.labRongQi.QDStep[i, 1] = qdMl[i] * float.Parse(mlType) / 500f;
            labObj.labRongQi.QDStep[i, 2] = 0;
        }

        //最大容积
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        //气体构造
        LabRongQi.initGasDX(labObj.chemContainer);

        //粒子系统构造
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        // The four particle positions are fixed local offsets and are not scaled by initMeshScale.
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        // The emission and shape modules are stored once here, so later code can adjust them
        // without fetching them again.
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        // Stopped at start. Whether it runs later is left to DrawQiPao and LateUpdate.
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        //恢复位置、角度和大小
        labObj.gmeObj.transform.position = labObj.position0;
        // The rotation is set to identity and then Rotate applies the saved Euler angles, which
        // gives back the pose recorded in Awake.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        //恢复动力学值
        if (labObj.isRigidbody)
        {
            // Puts back the flags saved in Awake, which the physics branch in Update may have
            // changed.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored pose to the limits set in Awake before the first link update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update directly runs one full frame of state right away, before the engine's
        // first Update call.
        Update();
    }

    /// <summary>
    /// Update为每一帧执行一次
    /// </summary>
    void Update()
    {
        //对物体坐标范围的修正
        if (labObj.labRongQi.isDaoZhi)
        {
            // While inverted, the lower y bound is raised by 0.06, so the upside-down beaker
            // cannot sink below that height above the desk.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.06f, Lab3D.labScene.desktopMin.z + halfR);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        }

        //菜单
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Hidden items are not touched here. A visible item is reset to enabled and then set
            // to 0 by any blocking condition.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                // Item 0 is set to 0 when sealed, when pouring, when inverted or when any object
                // is linked to it. One such condition is enough.
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Item 1 stays enabled only while the beaker is inverted or pouring.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        //倒置且不在倾倒时，绕排液口转到倾倒角度
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi)
        {
            // A forced angle of 180 is applied only while inverted and not pouring.
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180f;
            //参考点计算
            Vector3 localRefPoint = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
            // The pivot is turned into world space once, before any rotation, so all three steps
            // turn about the same world point.
            Vector3 refPosition = base.gameObject.transform.TransformPoint(localRefPoint);
            // Turning back by the current z angle about the pivot undoes the tilt and its position
            // shift. Resetting to identity then drops x and y rotation, and the last step turns
            // 180 degrees about the pivot.
            labObj.gmeObj.transform.RotateAround(refPosition, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(refPosition, Vector3.forward, labObj.labRongQi.forceDeg);
        }

        if (labObj.labRongQi.isDaoZhi)
        {
            //倒置时清空流出的试剂
            for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
            {
                // yp, yp_zhiliang, yp_tiji, yp_mol, iType and the chendian arrays are indexed in
                // parallel by the same i.
                string wutai = labObj.chemContainer.yp[i].wutai;
                // Entries whose wutai starts with "4" are always cleared. Those starting with "1",
                // "2", "3" or "5" are cleared only when the container is not sealed and
                // isDaoZhiAndInWater is false.
                if (wutai.StartsWith("4")
                    || (!labObj.chemContainer.isMiFeng && !labObj.labRongQi.isDaoZhiAndInWater
                        && (wutai.StartsWith("1") || wutai.StartsWith("2") || wutai.StartsWith("3") || wutai.StartsWith("5"))))
                {
                    //试剂质量
                    labObj.chemContainer.yp_zhiliang[i] = 0f;
                    //试剂体积
                    labObj.chemContainer.yp_tiji[i] = 0f;
                    //试剂的微粒数
                    labObj.chemContainer.yp_mol[i] = 0f;
                    // The text fields are set to empty strings alongside the numbers being zeroed.
                    labObj.chemContainer.yp_zhiliang_bl[i] = "";
                    labObj.chemContainer.yp_mol_bl[i] = "";
                    //试剂状态
                    labObj.chemContainer.iType[i] = 0;
                    //已有沉淀
                    labObj.chemContainer.chendian_mol[i] = 0f;
                    labObj.chemContainer.chendian_mol_add[i] = 0f;
                    labObj.chemContainer.chendian_mol_reduce[i] = 0f;
                }
            }

            //倒置时只保留可塑器皿显示层的连结
            foreach (var linkTo in labObj.linkToPropertys)
            {
                // All links except the display-layer link are turned off while inverted. The else
                // branch below turns every link back on as soon as the beaker is upright.
                if (linkTo.linkType != "器皿可塑性体显示层")
                {
                    linkTo.isEnable = false;
                }
            }
        }
        else
        {
            foreach (var linkTo in labObj.linkToPropertys)
            {
                linkTo.isEnable = true;
            }
        }

        //调整显示
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // Drawing runs after the inversion clearing, so a cleared reagent is not drawn in the same
        // frame.
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        //沉淀粒子系统
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        //蒸气动画效果
        if (!labObj.chemContainer.isMiFeng)
        {
            // Steam is drawn only when the container is not sealed. Since isMiFeng is reset at the
            // end of Update, this depends on it having been set again this frame.
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        //倾倒和溢出处理
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        // Pouring is handled before overflow, each with the current labObj.
        labObj.labRongQi.DealYiChu(labObj);

        //质量计算
        labObj.mass = 0f;
        // Mass starts from the Rigidbody mass, or from 0 when there is none.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        // Contents add all_zhi_liang × 0.001 and subtract all_fuli. With a Rigidbody mass of 0.1
        // and all_zhi_liang of 50, the result is 0.15 - all_fuli.
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        //被吸住物体的质量添加
        foreach (var linkBy in labObj.linkedBys)
        {
            LabObject aLab = Lab3D.FindLabObjectByGuid(linkBy.linkByGuid);
            // An object that is linked to this one but is being dragged (on InvisibleLayer while
            // the mouse is down) adds no mass this frame.
            if (Lab3D.mouseState == MouseState.MouseDown && aLab.gmeObj.layer == LayerMask.NameToLayer("InvisibleLayer"))
            {
                continue;
            }
            labObj.mass += aLab.mass;
        }

        //文本跟随
        if (gmeTextNoraml != null)
        {
            // The text child's world position is projected to screen coordinates through the main
            // camera.
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        //拖动、倾倒或倒置时关闭动力学
        if ((gmeObjMain.layer == LayerMask.NameToLayer("InvisibleLayer") && Lab3D.mouseState == MouseState.MouseDown)
            || labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi)
        {
            // While dragged, pouring or inverted, gravity is turned off, the body is made
            // non-kinematic, put to sleep and given zero velocity, so the physics engine does not
            // move it.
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
            //恢复动力学值
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            // The saved flags come back once the beaker is free again, and WakeUp lets the body
            // react to gravity again.
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            //线速度控制
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        //阴影投射
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("InvisibleLayer"))
        {
            // Shadows are drawn while the beaker is being dragged or when always-on shadows are
            // set, and are off otherwise.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        //连结处理
        UpdateLinkByPropertys();
        // The link properties are refreshed, Lab3D.UpdateLinkTos runs, this object is moved by its
        // links, and the result is clamped. The properties are then refreshed again, so they hold
        // the final clamped position.
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // This second refresh is needed because FixPosition may have moved the object after the
        // first one.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //控制小数点位置
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;

        //密封标志复位
        labObj.chemContainer.isMiFeng = false;
    }

    //进入下一帧前执行
    void LateUpdate()
    {
        // The two bubble systems use mode 0, and the precipitate systems use 1 and 2. Each is
        // passed with its object's local position.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj,gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj,gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 连结属性的位置跟随物体
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Every link property's position is overwritten with the beaker's current world position,
        // replacing the zero offsets set in Awake.
        foreach (var linkTo in labObj.linkToPropertys)
        {
            linkTo.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 根据连结更改物体位置
    /// </summary>
    public void UpdateTransFormForLink()
    {
        //拖动中的隐藏物体不做连结处理
        if (gmeObjMain.layer == LayerMask.NameToLayer("InvisibleLayer") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // While dragged, the mouse decides the position and links are ignored.
            return;
        }

        //连结处理
        foreach (var linkTo in labObj.linkedTos)
        {
            // For links of any other type, the beaker becomes kinematic and takes the linked
            // property's position plus the stored relative offset.
            if (linkTo.linkType != "可塑器皿显示层")
            {
                //关闭动力学，跟随所连结的物体
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                continue;
            }

            // For this link type, the code goes on only while the beaker is on InvisibleLayer or
            // when it is the only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("InvisibleLayer") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            // Links whose guid no longer resolves to a lab object are skipped before the object is
            // used.
            if (Lab3D.FindLabObjectByGuid(linkTo.guid) == null)
            {
                continue;
            }

            //Z方向与所连结的物体一致
            GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
            // Only z is copied from the linked object, and x and y stay as they were.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
        }

        //控制小数点位置
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
