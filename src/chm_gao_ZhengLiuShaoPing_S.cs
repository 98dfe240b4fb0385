/*
 * Sets up and runs one distillation-flask object in the lab scene. Awake finds the child objects,
 * reads the capacity from the object's name and renames it with a counter. It then builds a
 * LabObjectChem with position and velocity limits, link points and a side menu, and adds it to
 * Lab3D.labObjs. Start needs the labObj, scale factors and mlType that Awake sets. It fills the
 * container's profile and volume tables, caches the particle systems and restores the starting
 * pose. Update runs every frame: it clamps the object, works out whether the mouth is sealed, sets
 * menu states, draws the contents, recomputes mass and switches the rigidbody. It finishes by
 * refreshing the link points and moving the flask to follow anything it is linked to.
 */
using System;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class chm_gao_ZhengLiuShaoPing_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    /// <summary>
    /// Child whose name starts with "minxingbo". Its world position is copied into the first three
    /// linkToPropertys each frame. UpdateTransFormForLink subtracts its localPosition when a
    /// ChangFangKuaiHe link places the flask.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Child starting with "lianjie". It supplies linkByPropertys[0].position. In Update it is also
    /// the point a linked stopper must sit within 0.001 of to count toward the sealed state.
    /// </summary>
    private GameObject linkByCenter;

    private GameObject gmeShadowCylinder;

    private GameObject gmeBody;

    /// <summary>
    /// Nothing shown assigns this. Update only positions it or destroys it when it is non-null.
    /// </summary>
    private GameObject gmeTextNoraml;
    private GameObject gmePointText;

    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Body X scale divided by 0.92. A body scaled to 0.92 gives 1, and then the profile and menu
    /// numbers below are used unscaled.
    /// </summary>
    private float initMeshScale;
    /// <summary>
    /// Body X scale divided by 2. A body X scale of 2 gives 1. It scales most of the length values
    /// in Start except the ones multiplied by initMeshScale.
    /// </summary>
    private float initOtherScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;    //粉末部分
    /// <summary>
    /// Ten slots filled in Awake from children named with the prefixes "solidMesh0" to
    /// "solidMesh9". Slot 1 uses the same prefix as gmeSolidMeshFenMo.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;   //颗粒部分

    private GameObject gmePSQiPaoTypeA;  //塞子气泡
    private GameObject gmePSQiPaoTypeB;  //液体气泡
    /// <summary>
    /// Assigned from outside this script. It is stopped in Start, stopped on every frame the flask
    /// is sealed, and otherwise handed to DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;   //水蒸气
    private GameObject gmePSChenDianTypeA;   //塞子沉淀
    private GameObject gmePSChenDianTypeB;   //液体沉淀

    private LabObjectChem labObj = null;
    /// <summary>
    /// One of "50", "100", "250", "500" or "1000", taken from the object's name. If no prefix
    /// matches it stays null and the default branch below logs an error. Start's float.Parse calls
    /// need one of the five values.
    /// </summary>
    private string mlType;        //区分不同容量的烧瓶

    //代码中需要的值
    float halfR;
    /// <summary>
    /// Child starting with "daodang". It supplies linkByPropertys[1].position and is the parent
    /// searched for cylinder1 and sphere1.
    /// </summary>
    private GameObject linkByCenterDaoGuanLink1;
    /// <summary>
    /// Its renderer is switched on only while something is linked through the "daodang" link.
    /// </summary>
    private GameObject cylinder1;
    private GameObject sphere1;

    #region 初始化
    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Every later lookup searches under this object, so the prefab's child names must keep
        // these prefixes.
        gmeObjMain = this.gameObject;

        // The body's X scale drives both scale factors, and Update changes its renderer's shadow
        // mode.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder21");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psQiPaoTypeB");
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "psChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "minxingbo");      //仪器的连接点
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "lianjie"); //仪器的连接点
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "pointText"); //文字位置
        linkByCenterDaoGuanLink1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "daodang");      //管口
        // These two are searched under daodang, so that lookup must succeed first.
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "Cylinder");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenterDaoGuanLink1, "Sphere");

        //根据名称区分烧瓶的容量
        if (gmeObjMain.name.StartsWith("chm-gao-ZhengLiuShaoPing-50ml"))
        {
            // The "ml" right after the number keeps these checks apart: "-500ml" does not start
            // with "-50ml" and "-1000ml" does not start with "-100ml". The counter is
            // post-incremented. With ObjNameNO at 3 the name becomes
            // "chm-gao-ZhengLiuShaoPing-50ml-3" and the counter becomes 4.
            mlType = "50";
            gmeObjMain.name = "chm-gao-ZhengLiuShaoPing-50ml-" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm-gao-ZhengLiuShaoPing-100ml"))
        {
            mlType = "100";
            gmeObjMain.name = "chm-gao-ZhengLiuShaoPing-100ml-" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm-gao-ZhengLiuShaoPing-250ml"))
        {
            mlType = "250";
            gmeObjMain.name = "chm-gao-ZhengLiuShaoPing-250ml-" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm-gao-ZhengLiuShaoPing-500ml"))
        {
            mlType = "500";
            gmeObjMain.name = "chm-gao-ZhengLiuShaoPing-500ml-" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("chm-gao-ZhengLiuShaoPing-1000ml"))
        {
            mlType = "1000";
            gmeObjMain.name = "chm-gao-ZhengLiuShaoPing-1000ml-" + Lab3D.ObjNameNO++;
        }

        // Both meshes are later passed by ref to DrawAll in Update.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gasMesh");
        initMeshScale = gmeBody.transform.localScale.x / 0.92f;
        initOtherScale = gmeBody.transform.localScale.x / 2f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshAll");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMesh1");    //粉末部分
        // The array is always ten long. Any slot whose child is not found holds whatever the
        // lookup returns.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMesh" + i);
        }

        //设置labObj属性
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO - 1 is the number just appended to the name, for example 3 in "...-50ml-3". If
        // no prefix matched, the counter was not incremented and this number belongs to the
        // previous object.
        labObj.showName = "蒸馏烧瓶" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Each capacity sets the prefab name, the type path and halfR. The default branch leaves
        // all three unset, with halfR at 0.
        switch (mlType)
        {
            case "50":
                labObj.prefabName = "chm-gao-ZhengLiuShaoPing-50ml";
                labObj.type = "Chemistry/Gao-ZhengLiuShaoPing-50ml";
                // halfR moves the allowed X and Z range inward from the desktop edges by this
                // amount on each side.
                halfR = 0.0215f;
                break;
            case "100":
                labObj.prefabName = "chm-gao-ZhengLiuShaoPing-100ml";
                labObj.type = "Chemistry/Gao-ZhengLiuShaoPing-100ml";
                halfR = 0.028f;
                break;
            case "250":
                labObj.prefabName = "chm-gao-ZhengLiuShaoPing-250ml";
                labObj.type = "Chemistry/Gao-ZhengLiuShaoPing-250ml";
                halfR = 0.039f;
                break;
            case "500":
                labObj.prefabName = "chm-gao-ZhengLiuShaoPing-500ml";
                labObj.type = "Chemistry/Gao-ZhengLiuShaoPing-500ml";
                halfR = 0.05f;
                break;
            case "1000":
                labObj.prefabName = "chm-gao-ZhengLiuShaoPing-1000ml";
                labObj.type = "Chemistry/Gao-ZhengLiuShaoPing-1000ml";
                halfR = 0.063f;
                break;
            default:
                Debug.LogError("Unknown flask volume type");
                break;
        }

        // This starting pose is taken before anything moves the object. Start puts the object back
        // to exactly these values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // The rigidbody's settings are stored so Update can restore them after each drag.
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
            // This mass is only a starting value, because Update recomputes labObj.mass from zero
            // every frame.
            labObj.mass = 1.0f;
        }

        //位置、角度、速度的限制
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Only X and Z are inset, and Y uses the raw desktop range. With desktopMin.x = -0.5 and
        // the 250 ml halfR of 0.039, the minimum X is -0.461.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // X and Y rotation are set to LIMIT_FIXED against the zero limitMinEulerAngles. Z rotation
        // is set to LIMIT_NONE.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // X and Z velocity are set to LIMIT_FIXED. Y velocity gets the interval -10 to 0 from the
        // two vectors below.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10f, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        //设置LinkByProperty属性
        Lab3D.LinkByProperty lbp1 = new Lab3D.LinkByProperty();
        // This entry must stay at index 0, because UpdateLinkByPropertys writes linkByPropertys[0]
        // from linkByCenter.
        lbp1.linkType = "lianjieCenter";
        lbp1.linkNameSW = "lianjie";
        lbp1.maxLinkCount = 1;
        // The two smaller capacities get a box of ±0.02 in X and Z and ±0.03 in Y. All others,
        // including an unknown mlType, get ±0.03 in X and Z and ±0.05 in Y.
        if (mlType == "50" || mlType == "100")
        {
            lbp1.rangeMin = new Vector3(-0.02f, -0.03f, -0.02f);
            lbp1.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        }
        else
        {
            lbp1.rangeMin = new Vector3(-0.03f, -0.05f, -0.03f);
            lbp1.rangeMax = new Vector3(0.03f, 0.05f, 0.03f);
        }
        labObj.linkByPropertys.Add(lbp1);

        //管口
        Lab3D.LinkByProperty lbp2 = new Lab3D.LinkByProperty();
        // This entry sits at index 1 and is updated from the "daodang" child. Its Z range is only
        // ±0.0001, much thinner than X and Y.
        lbp2.linkType = "guankou";
        lbp2.linkNameSW = "daodang";
        lbp2.maxLinkCount = 1;
        lbp2.rangeMin = new Vector3(-0.01f, -0.01f, -0.0001f);
        lbp2.rangeMax = new Vector3(0.01f, 0.01f, +0.0001f);
        labObj.linkByPropertys.Add(lbp2);

        //设置LinkToProperty属性
        Lab3D.LinkToProperty ltp1 = new Lab3D.LinkToProperty();
        // This is the first link-to entry. UpdateLinkToPropertys moves it to the "minxingbo"
        // point, so the zero position set here is replaced in Start.
        ltp1.linkType = "xiaobo";
        ltp1.linkNameSW = "ZhengLiuShaoPing";
        ltp1.position = new Vector3(0, 0, 0);
        ltp1.xRevType = Lab3D.RevType.DingDian;
        ltp1.rangeMin.x = 0.0f;
        ltp1.yRevType = Lab3D.RevType.DingDian;
        ltp1.rangeMin.y = 0.0f;
        ltp1.zRevType = Lab3D.RevType.DingDian;
        ltp1.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(ltp1);

        Lab3D.LinkToProperty ltp2 = new Lab3D.LinkToProperty();
        ltp2.linkType = "ChangFangKuaiHeYou";
        ltp2.linkNameSW = "minxingbo";
        // Taken once here. UpdateLinkToPropertys keeps it in step with linkToCenter afterwards.
        ltp2.position = linkToCenter.transform.position;
        ltp2.yRevType = Lab3D.RevType.HuaDong;
        // The sliding Y range grows with capacity. rangeMin/rangeMax and _rangeMin/_rangeMax get
        // the same values except for 500, where _rangeMax.y is 0.05 and rangeMax.y is 0.045. An
        // unknown mlType leaves both pairs at their defaults.
        if (mlType == "50")
        {
            ltp2.rangeMin.y = -0.03f;
            ltp2.rangeMax.y = 0.02f;
            ltp2._rangeMin.y = -0.03f;
            ltp2._rangeMax.y = 0.02f;
        }
        else if (mlType == "100")
        {
            ltp2.rangeMin.y = -0.035f;
            ltp2.rangeMax.y = 0.026f;
            ltp2._rangeMin.y = -0.035f;
            ltp2._rangeMax.y = 0.026f;
        }
        else if (mlType == "250")
        {
            ltp2.rangeMin.y = -0.04f;
            ltp2.rangeMax.y = 0.035f;
            ltp2._rangeMin.y = -0.04f;
            ltp2._rangeMax.y = 0.035f;
        }
        else if (mlType == "500")
        {
            ltp2.rangeMin.y = -0.055f;
            ltp2.rangeMax.y = 0.045f;
            ltp2._rangeMin.y = -0.055f;
            ltp2._rangeMax.y = 0.05f;
        }
        else if (mlType == "1000")
        {
            ltp2.rangeMin.y = -0.06f;
            ltp2.rangeMax.y = 0.06f;
            ltp2._rangeMin.y = -0.06f;
            ltp2._rangeMax.y = 0.06f;
        }
        ltp2.ryRevType = 1;
        ltp2.ry = 0;
        labObj.linkToPropertys.Add(ltp2);

        // Same values as ltp2 for the other ChangFangKuaiHe link type. As the third entry added,
        // it also follows the "minxingbo" point.
        Lab3D.LinkToProperty ltp3 = new Lab3D.LinkToProperty();
        ltp3.linkType = "ChangFangKuaiHeZuo";
        ltp3.linkNameSW = "minxingbo";
        ltp3.position = linkToCenter.transform.position;
        ltp3.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "50")
        {
            ltp3.rangeMin.y = -0.03f;
            ltp3.rangeMax.y = 0.02f;
            ltp3._rangeMin.y = -0.03f;
            ltp3._rangeMax.y = 0.02f;
        }
        else if (mlType == "100")
        {
            ltp3.rangeMin.y = -0.035f;
            ltp3.rangeMax.y = 0.026f;
            ltp3._rangeMin.y = -0.035f;
            ltp3._rangeMax.y = 0.026f;
        }
        else if (mlType == "250")
        {
            ltp3.rangeMin.y = -0.04f;
            ltp3.rangeMax.y = 0.035f;
            ltp3._rangeMin.y = -0.04f;
            ltp3._rangeMax.y = 0.035f;
        }
        else if (mlType == "500")
        {
            ltp3.rangeMin.y = -0.055f;
            ltp3.rangeMax.y = 0.045f;
            ltp3._rangeMin.y = -0.055f;
            ltp3._rangeMax.y = 0.05f;
        }
        else if (mlType == "1000")
        {
            ltp3.rangeMin.y = -0.06f;
            ltp3.rangeMax.y = 0.06f;
            ltp3._rangeMin.y = -0.06f;
            ltp3._rangeMax.y = 0.06f;
        }
        ltp3.ryRevType = 1;
        ltp3.ry = 0;
        labObj.linkToPropertys.Add(ltp3);

        // This is the fourth entry, so it follows the flask's origin. Its ry is 0.02 only for 100
        // ml and 0.01 for every other capacity.
        Lab3D.LinkToProperty ltp4 = new Lab3D.LinkToProperty();
        ltp4.linkType = "tiejiajia";
        ltp4.linkNameSW = "ZhengLiuShaoPing";
        ltp4.position = new Vector3(0, 0, 0);
        ltp4.yRevType = Lab3D.RevType.DingDian;
        ltp4.ryRevType = 1;
        ltp4.rangeMin.y = 0.0f;
        if (mlType == "100")
            ltp4.ry = 0.02f;
        else
            ltp4.ry = 0.01f;
        labObj.linkToPropertys.Add(ltp4);

        // Fifth entry. Apart from the link type it matches ltp6: a DingDian Y rule at the origin.
        Lab3D.LinkToProperty ltp5 = new Lab3D.LinkToProperty();
        ltp5.linkType = "diantai";
        ltp5.linkNameSW = "ZhengLiuShaoPing";
        ltp5.position = new Vector3(0, 0, 0);
        ltp5.yRevType = Lab3D.RevType.DingDian;
        ltp5.rangeMin.y = 0.0f;
        labObj.linkToPropertys.Add(ltp5);

        Lab3D.LinkToProperty ltp6 = new Lab3D.LinkToProperty();
        ltp6.linkType = "shimianwang";
        ltp6.linkNameSW = "ZhengLiuShaoPing";
        ltp6.position = new Vector3(0, 0, 0);
        ltp6.yRevType = Lab3D.RevType.DingDian;
        ltp6.rangeMin.y = 0.0f;
        labObj.linkToPropertys.Add(ltp6);

        Lab3D.AddTCBoxA(labObj, "ZhengLiuShaoPing");

        //增加左侧菜单
        labObj.isMenuEnable = true;
        {
            // Seven entries are created. Only entries 0 and 1 start enabled, and the rest start at
            // state 2. Update only ever rewrites entries 0 and 1.
            LabMenu labMenu1 = new LabMenu();
            // With initMeshScale at 1 the menu sits at (30, 30, 0), and it scales with the body.
            labMenu1.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
            labMenu1.iCount = 7;
            labMenu1.iMenuState = new int[labMenu1.iCount];
            labMenu1.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;   
            labMenu1.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
            labMenu1.iMenuState[2] = 2;
            labMenu1.iMenuState[3] = 2;
            labMenu1.iMenuState[4] = 2;
            labMenu1.iMenuState[5] = 2;
            labMenu1.iMenuState[6] = 2;

            labMenu1.strMenu = new string[labMenu1.iCount];
            labMenu1.strMenu[0] = "提供气泡、水流效果";
            labMenu1.strMenu[1] = "提供液滴下落";
            labMenu1.strMenu[2] = "桌面清零重置";
            labMenu1.strMenu[3] = "宏观电子视角";
            labMenu1.strMenu[4] = "提供正气测量";
            labMenu1.strMenu[5] = "提供污渍擦除";
            labMenu1.strMenu[6] = "打开仪器设置";     //仪器设置

            labObj.labMenu = labMenu1;
        }
        labObj.settingDialogName = "SettingZhengLiuShaoPing";

        // The object is registered only after every field above is filled.
        Lab3D.labObjs.Add(labObj);
    }


    // Start is called before the first frame update
    void Start()
    {
        psParticleSteam.Stop();

        // 30 rows: rows 0 to 26 come from the loop and rows 27 to 29 are set by hand.
        labObj.labRongQi.HRCount = 30;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        {
            float f = 0;
            // With initMeshScale 1, a is 0.023. Row 0 is (0.0014, 0). Row 1 uses f = 0.1047,
            // giving about (0.00153, 0.00240). Row 26 uses f ≈ 2.7227, giving about (0.0454,
            // 0.00936). That carries on to the hand-set row 27 at (0.048, 0.007).
            for (int c = 0; c < 27; c++)
            {
                float a = 0.023f * initMeshScale;
                labObj.labRongQi.HRStep[c, 0] = a - a * Mathf.Cos(f) + 0.0014f * initMeshScale;
                labObj.labRongQi.HRStep[c, 1] = a * Mathf.Sin(f);//小圆旋转的圆心的y坐标
                f += 0.104719765f;
            }
        }

        // The three fixed rows finish the profile. CreatInitMesh is called only after all 30 rows
        // are filled.
        labObj.labRongQi.HRStep[27, 0] = 0.048f * initMeshScale;  labObj.labRongQi.HRStep[27, 1] = 0.007f * initMeshScale;
        labObj.labRongQi.HRStep[28, 0] = 0.0509f * initMeshScale; labObj.labRongQi.HRStep[28, 1] = 0.0056f * initMeshScale;
        labObj.labRongQi.HRStep[29, 0] = 0.0934f * initMeshScale; labObj.labRongQi.HRStep[29, 1] = 0.0056f * initMeshScale;

        labObj.labRongQi.CreatInitMesh(true, true, true);

        {
            // Column 1 grows with capacity as value × mlType / 500. For 250 ml, row 1 is 100 × 250
            // / 500 = 50 and row 7 is 300. Row 0's length uses initMeshScale and the other rows
            // use initOtherScale.
            labObj.labRongQi.HVCount = 8;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            int a = 0;
            labObj.labRongQi.HVStep[a, 0] = 0.0014f * initMeshScale;  labObj.labRongQi.HVStep[a, 1] = 0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.0253f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 100 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.0435f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 200 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.0535f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 250 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.0635f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 300 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.0839f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 400 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.1041f * initOtherScale; labObj.labRongQi.HVStep[a, 1] = 500 * float.Parse(mlType) / 500.0f; a++;
            labObj.labRongQi.HVStep[a, 0] = 0.203f * initOtherScale;  labObj.labRongQi.HVStep[a, 1] = 600 * float.Parse(mlType) / 500.0f; a++;
        }

        //气体卸气口
        {
            // Seven rows. Column 0 falls from 105 to 30, column 1 uses the same capacity scaling
            // as HVStep, and column 2 is always 0.
            labObj.labRongQi.QDCount = 7;
            labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
            int a = 0;
            labObj.labRongQi.QDStep[a, 0] = 105f; labObj.labRongQi.QDStep[a, 1] = 0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 98f; labObj.labRongQi.QDStep[a, 1] = 100 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 90f; labObj.labRongQi.QDStep[a, 1] = 200 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 83f; labObj.labRongQi.QDStep[a, 1] = 300 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 78f; labObj.labRongQi.QDStep[a, 1] = 400 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 73f; labObj.labRongQi.QDStep[a, 1] = 500 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
            labObj.labRongQi.QDStep[a, 0] = 30f; labObj.labRongQi.QDStep[a, 1] = 600 * float.Parse(mlType) / 500.0f; labObj.labRongQi.QDStep[a, 2] = 0f; a++;
        }

        //液体卸气口
        {
            // Three rows in the order -105, 0, 105. The second value is zero in every row; -0 is
            // the same float as 0.
            labObj.labRongQi.QDSolidCount = 3;
            labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
            int a = 0;
            labObj.labRongQi.QDSolidStep[a, 0] = -105f; labObj.labRongQi.QDSolidStep[a, 1] = 0; a++;     //角度初值，角速度
            labObj.labRongQi.QDSolidStep[a, 0] = 0f; labObj.labRongQi.QDSolidStep[a, 1] = 0; a++;    //角度初值，角速度
            labObj.labRongQi.QDSolidStep[a, 0] = 105f; labObj.labRongQi.QDSolidStep[a, 1] = -0; a++;     //角度初值，角速度
        }

        {
            // 0.203 × initOtherScale is also the last HVStep length and daoGuanAxisMax.y. With
            // initOtherScale at 1, maxHeightQD works out to 0.253.
            labObj.labRongQi.talmeRelPoint = new Vector3(-0.0115f * initOtherScale, 0.203f * initOtherScale, 0);
            labObj.labRongQi.yBottomQD = 0.002f;
            labObj.labRongQi.maxHeightQD = 0.203f * initOtherScale + 0.05f;

            labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
            labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.203f * initOtherScale, 0);
            labObj.labRongQi.daoGuanAxisR = 0.009f * initOtherScale; //突起的圆柱件的半径

            // The last HVStep row sets the maximum, which must be filled before initGasDX runs.
            // For 500 ml, 600 × 500 / 500 = 600 becomes 0.0006.
            labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
            LabRongQi.initGasDX(labObj.chemContainer);

            labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);   //Solid也就是塞子上的控制气泡的坐标
            labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0); //液体气泡的坐标
            labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);  //粉末的坐标

            // For each of the four systems the component is fetched, its emission and shape
            // modules are cached, and it is stopped. Each child therefore needs a ParticleSystem
            // for the Draw calls in Update.
            labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
            labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
            labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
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
        }

        //恢复初始位姿
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotating from identity by the stored Euler angles reproduces the rotation recorded in
        // Awake.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Restores the gravity and kinematic flags stored in Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // The object is clamped and its link points refreshed before Update is called directly.
        // The first frame's state is therefore computed here, and Unity's own Update call runs it
        // again that frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    //每帧执行，注意如果有删除语句时，需要增加判断
    void Update()
    {
        // Clamping happens first, so everything below works with a position and velocity inside
        // the limits.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //根据管口上连接的物体判断是否密封
        labObj.chemContainer.isMiFeng = false;
        // The sealed flag starts each frame as false. Only a linked object within 0.001 of the
        // mouth counts. A rubber stopper seals at once. A one-, two- or three-hole stopper seals
        // only when it has at least 1, 2 or 3 objects linked to it. The loop stops at the first
        // recognised stopper even if that stopper does not seal.
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject lt = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (Vector3.Distance(lt.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
            {
                if (lt.name.StartsWith("chm-XiangPiSai"))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lt.name.StartsWith("chm-DanKongSai"))
                {
                    if (lt.linkedBys.Count > 0)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lt.name.StartsWith("chm-ShuangKongSai"))
                {
                    if (lt.linkedBys.Count > 1)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lt.name.StartsWith("chm-SanKongSai"))
                {
                    if (lt.linkedBys.Count > 2)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
            }
        }

        //菜单状态
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entries that are hidden are left alone. Entry 0 is reset to enabled and then set to
            // 0 if the flask is sealed, isTalmeRel or isDaoZhi is set, or anything is linked to
            // it. Entry 1 stays enabled only when isDaoZhi or isTalmeRel is set.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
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
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        //计算气液固如何分布在模型网格上
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // Bubbles and sediment are drawn after DrawAll has placed the liquid, gas and solid meshes
        // for this frame.
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is forced off on every sealed frame, so DrawZhengQi only handles the open case.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        //处理清倒
        labObj.labRongQi.DealTalmeRel(labObj, 0f);

        //厚度影响最大气压
        labObj.labRongQi.DealYiChu(labObj);

        //质量 = 自身质量 + 内容物质量 + 连接物体的质量
        labObj.mass = 0f;
        // Mass is rigidbody mass plus all_zhi_liang × 0.001, minus all_fuli, plus the mass of each
        // linked object. For example, 0.2 + 150 × 0.001 - 0.01 = 0.34 before linked objects. A
        // linked object is skipped while the mouse is down and that object is on the Default
        // layer.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy tt in labObj.linkedBys)
        {
            LabObject lt = Lab3D.FindLabObjectByGuid(tt.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && lt.gmeObj.layer == LayerMask.NameToLayer("Default"))
                continue;
            labObj.mass += lt.mass;
        }

        //如果有文字，更新文字位置
        if (gmeTextNoraml != null)
        {
            // The label follows the pointText child, converted to screen coordinates.
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While the flask is dragged on the Default layer with the mouse down, or while isTalmeRel
        // is set, physics is paused. Gravity goes off, the body is not kinematic, it is put to
        // sleep and its velocity is zeroed. The label is destroyed unless the Ctrl flag is set.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            // When physics resumes only the vertical velocity is kept, in line with the fixed X
            // and Z velocity limits set in Awake.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        //管口没有连接物体时，关闭管口圆柱体
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "daodang") == null)
        {
            // The mouth's cylinder is visible only while an object is linked through "daodang".
            cylinder1.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }

        //阴影
        if (Lab3D.isAlwaysShowShadow)
        {
            // Shadows are on when Lab3D.isAlwaysShowShadow is set or the flask is on the Default
            // layer, and off otherwise.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("Default"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The link points are refreshed before links are processed and moved, then clamped and
        // refreshed again. The stored points then match where the flask ends up this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void LateUpdate()
    {
        //处理和鼠标位置变化有关的
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

    #endregion

    #region 连接方法GetLinkByProperty、获取连接GetLinkTos、处理连接UpdateLinkTos等
    //修改labObj.linkByPropertys信息，使labObj.linkByPropertys实时更新，使一个仪器连接多个物体成为可能；
    //注意： 如果有删除语句时，需要增加判断
    public void UpdateLinkByPropertys() //更新特定的lbp，这些lbp需要随着自身的位姿变化而变化，比如仪器的连接点等。
    {
        // Works by index, so it depends on the order in Awake: 0 is the "lianjie" entry and 1 is
        // the "daodang" entry.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;

        labObj.linkByPropertys[1].position = linkByCenterDaoGuanLink1.transform.position;
    }
    
    
    //修改labObj.linkToPropertys信息，使labObj.linkToPropertys实时更新；
    //注意： 如果有删除语句时，需要增加判断
    public void UpdateLinkToPropertys()
    {
        // Entries are counted in list order. Adding an entry before ltp4 would change which
        // entries follow the "minxingbo" point.
        int iCount = 0;
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            // The first three entries in the order they were added, "xiaobo",
            // "ChangFangKuaiHeYou" and "ChangFangKuaiHeZuo", follow the "minxingbo" point. All the
            // later entries follow the flask's own origin.
            if (iCount < 3)
            {
                ltp.position = linkToCenter.transform.position;
            }
            else
            {
                ltp.position = gameObject.transform.position;
            }
            iCount++;
        }
    }
       
    
    //根据相对位置的要求，实时更新被连接物体的坐标，使其最大程度的感觉到要连接物体已经和被连接的物体连接在了一起，这是相对运动
    //注意： 如果有删除语句时，需要增加判断
    public void UpdateTransFormForLink()
    {
        
        // While the flask itself is dragged on the Default layer, links do not move it, so the
        // mouse position takes priority.
        if (Lab3D.mouseState == MouseState.MouseDown && gmeObjMain.layer == LayerMask.NameToLayer("Default"))
        {
            return;
        }

        foreach (Lab3D.LinkedTo tt in labObj.linkedTos)
        {
            // For every link except the horizontal one, the flask becomes kinematic and is placed
            // at the target point plus relativePosition. Each link overwrites the position, so the
            // last one in the list decides it.
            if (tt.linkType != "lianjieShuiPing")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                if (tt.linkToProperty.linkType == "ChangFangKuaiHeYou" || tt.linkToProperty.linkType == "ChangFangKuaiHeZuo")
                {
                    // The "minxingbo" offset is subtracted so that point, not the origin, lands on
                    // the target. A localPosition of (0, 0.05, 0) puts the origin 0.05 below.
                    labObj.gmeObj.transform.position = tt.linkByProperty.position + tt.relativePosition - linkToCenter.transform.localPosition;
                    continue;
                }
                labObj.gmeObj.transform.position = tt.linkByProperty.position + tt.relativePosition;
                continue;
            }

            //水平连接时，与被连接物体保持相同的z坐标
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinked = Lab3D.FindLabObjectByGuid(tt.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
            }
        }
    }
    #endregion
}
