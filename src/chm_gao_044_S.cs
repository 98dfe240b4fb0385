/*
 * Runs a Unity lab scene where the gmeZn and gmeCu objects react only while they sit in their
 * parent liquid, and swings an ammeter pointer whose direction depends on which object the Cu side
 * is linked to. Start sets up the camera and scene text, then scans Lab3D.labObjs to bind the
 * inspector GameObjects to their lab objects and particle systems. Update runs every frame and
 * sets canShow and isZheng. The button handlers ShowDianZi and ShowDianLiu read those two fields
 * to switch on one of two mutually exclusive sets of spline walkers and point them the right way,
 * and Update hides both sets whenever canShow is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_044_S : MonoBehaviour
{
    /// <summary>
    /// 烧杯模型
    /// </summary>
    public GameObject gmeShaoBei;

    /// <summary>
    /// 铜模型
    /// </summary>
    public GameObject gmeCu;

    /// <summary>
    /// 锌模型
    /// </summary>
    public GameObject gmeZn;
    /// <summary>
    /// 正极
    /// </summary>
    public GameObject gmeZhengJi;
    /// <summary>
    /// 负极
    /// </summary>
    public GameObject gmeFuJi;

    /// <summary>
    /// 烧杯化学物体
    /// </summary>
    LabObjectChem labShaoBei;

    /// <summary>
    /// 铜化学物体
    /// </summary>
    LabObjectChem labCu;

    /// <summary>
    /// 锌化学物体
    /// </summary>
    LabObjectChem labZn;

    /// <summary>
    /// 正极物体
    /// </summary>
    LabObject labZhengji;

    /// <summary>
    /// 负极物体
    /// </summary>
    LabObject labFuJi;

    /// <summary>
    /// 电流表指针
    /// </summary>
    public GameObject ampereMeterPointer;


    /// <summary>
    /// 铜的气泡
    /// </summary>
    ParticleSystem psQiPaoCu;

    /// <summary>
    /// 锌的气泡
    /// </summary>
    ParticleSystem psQiPaoZn;

    /// <summary>
    /// 电路上的网格
    /// </summary>
    GameObject gmeShapeMeiTiao;

    /// <summary>
    /// 按钮
    /// </summary>
    public GameObject buttonCXSY;

    /// <summary>
    /// 显示电子流动按钮
    /// </summary>
    public GameObject gmeButtonShowDianZi;

    /// <summary>
    /// 显示电子流动按钮文字
    /// </summary>
    private Text textDianZi;

    /// <summary>
    /// 现在是否是显示电子流动
    /// </summary>
    private bool isDianZi;

    /// <summary>
    /// 显示电流流动按钮
    /// </summary>
    public GameObject gmeButtonShowDianLiu;

    /// <summary>
    /// 显示电流流动按钮文字
    /// </summary>
    private Text textDianLiu;

    /// <summary>
    /// 现在是否是显示电流流动
    /// </summary>
    private bool isDianLiu;

    /// <summary>
    /// 电流父物体
    /// </summary>
    public GameObject gmeDianLiu;

    /// <summary>
    /// 电子父物体
    /// </summary>
    public GameObject gmeDianZi;

    /// <summary>
    /// 电流箭头父物体
    /// </summary>
    public GameObject gmeDianLiu2;

    /// <summary>
    /// 电子箭头父物体
    /// </summary>
    public GameObject gmeDianZi2;

    /// <summary>
    /// 电流表是否有反应，可以显示流动方向
    /// </summary>
    private bool canShow = false;

    /// <summary>
    /// 电流表是否指向正
    /// </summary>
    bool isZheng;

    /// <summary>
    /// 显示电流或电子时所用的文字
    /// </summary>
    string strShowA;
    /// <summary>
    /// Start fills the A and E pairs from the same two dictionary keys, "show" and "hide", so both
    /// buttons display identical captions.
    /// </summary>
    string strHideA;
    string strShowE;
    string strHideE;

    /// <summary>
    /// Languages load in Awake so that languagesDic is already filled when Start reads the cxsy,
    /// show and hide keys.
    /// </summary>
    private void Awake()
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// The camera values ending in 1 are assigned before initCamrea is called with index 1.
    /// </summary>
    void Start()
    {
        //初始化摄像机位置1
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.18f, -0.47f);

        //初始化观察点位置1
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.17f, 0);

        //初始化视野1
        Lab3D.labScene.initfieldOfView1 = 60f;

        //初始化背景色1
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);

        //初始化场景摄像机
        Lab3D.labScene.initCamrea(GameObject.Find("mainCamera").GetComponent<Camera>(), 1);

        // CXSY reloads the scene by this name, so it must match the scene's build name.
        Lab3D.currentSceneName = "WISDOM-chm-gao-044";

        //设置顶部说明以及细节说明
        Lab3D.currentSceneTitleName = "【实验现象说明】";
        Lab3D.currentSceneNotesName = "实验装置如图，烧杯_1中盛放硫酸铜溶液，烧杯_2中盛放硫酸锌溶液click,鼠标点击实验桌上的按钮1从S断开到接通触发铜片表面有紫红色固体析出，锌片逐渐溶解hand,锌片上有气泡产生click,鼠标点击实验桌上的按钮2电流计指针向左偏转，与锌片相连的电极是原电池的负极，电极反应式为Zn-2e-==Zn2+（锌电极被氧化)，铜片上有紫红色固体析出（溶液颜色变浅），则铜电极上发生反应的电极反应式为Cu2++2e-==Cu（铜电极上发生的反应是SO42-被还原）。";
        Lab3D.titleNamePY = "shiyanxianxiangshuoming";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Objects are matched by reference to the inspector fields. Update reads labZn, labCu,
        // labShaoBei and both particle systems without checks, so gmeShaoBei, gmeZn and gmeCu must
        // appear among labObjs.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                // Adds two entries with amounts 8 and 0.3 to the container, then turns off its
                // menu.
                labShaoBei.chemContainer.AddYP("", 8f);
                labShaoBei.chemContainer.AddYP("", 0.3f);
                labShaoBei.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeCu)
            {
                labCu = labObj as LabObjectChem;
                // GetComponentInChildren returns the first ParticleSystem found on gmeCu or its
                // children.
                psQiPaoCu = gmeCu.GetComponentInChildren<ParticleSystem>();
            }
            else if (labObj.gmeObj == gmeZn)
            {
                labZn = labObj as LabObjectChem;
                psQiPaoZn = gmeZn.GetComponentInChildren<ParticleSystem>();
                // This child is the mesh that ChangeMesh deforms while the Zn object is in liquid.
                gmeShapeMeiTiao = Lab3D.GetChildGameObjectByName(gmeZn, "电路上的网格");
            }
            else if (labObj.gmeObj == gmeZhengJi)
            {
                labZhengji = labObj;
            }
            else if (labObj.gmeObj == gmeFuJi)
            {
                labFuJi = labObj;
            }
        }

        Lab3D.mouseState = MouseState.None;

        textDianZi = gmeButtonShowDianZi.GetComponentInChildren<Text>();

        textDianLiu = gmeButtonShowDianLiu.GetComponentInChildren<Text>();

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["cxsy"];

        //显示电流
        strShowA = Lab3D.languagesDic["show"];

        //隐藏电流
        strHideA = Lab3D.languagesDic["hide"];

        //显示电子
        strShowE = Lab3D.languagesDic["show"];

        //隐藏电子
        strHideE = Lab3D.languagesDic["hide"];
    }

    void Update()
    {
        //锌的反应状态
        if (labZn.chemContainer.parentLabObj != null && labZn.chemContainer.isInParentLiquid)
        {
            //修改作为电源的锌的形状
            ChangeMesh(gmeShapeMeiTiao);
            if (!psQiPaoZn.isPlaying)
            {
                psQiPaoZn.Play();
            }
        }
        else
        {
            psQiPaoZn.Stop();
        }

        //电流表指针的摇晃和指针状态，锌、铜的反应状态
        if (labZn.chemContainer.parentLabObj != null && labCu.chemContainer.parentLabObj != null
            && labZn.chemContainer.isInParentLiquid && labCu.chemContainer.isInParentLiquid
            && labCu.linkedBys.Count == 1 && labZn.linkedBys.Count == 1)
        {
            //铜的反应状态
            if (!psQiPaoCu.isPlaying)
            {
                // Reached only when both objects have a parent, both are in parent liquid, and
                // each has exactly one linkedBys entry.
                psQiPaoCu.Play();
            }
            //锌的反应状态
            if (psQiPaoZn.isPlaying)
            {
                // The emission module is a handle to the live system, so setting rate on this
                // local copy changes the running emission to a random value between 5 and 10.
                ParticleSystem.EmissionModule em = psQiPaoZn.emission;
                em.rate = new ParticleSystem.MinMaxCurve(5, 10);
            }
            else
            {
                psQiPaoZn.Play();
            }
            // Indexing [0] is safe because the condition above requires exactly one link. The
            // object found here decides the pointer direction.
            LabObject labObj = Lab3D.FindLabObjectByGuid(labCu.linkedBys[0].linkByGuid);
            //指针有反应
            canShow = true;
            // The pointer moves only while mouseState is None. canShow is already true either way.
            if (Lab3D.mouseState == MouseState.None)
            {
                if (labObj == labFuJi)
                {
                    //指针转到负的值
                    if (ampereMeterPointer.transform.localEulerAngles.z >= 0 && ampereMeterPointer.transform.localEulerAngles.z <= 20)
                    {
                        ampereMeterPointer.transform.Rotate(new Vector3(0, 0, -30) * Time.deltaTime);
                    }
                    isZheng = false;
                }
                else
                {
                    //指针转到正的值
                    if (ampereMeterPointer.transform.localEulerAngles.z <= 38)
                    {
                        // Turns at 30 degrees per second until z passes 38. From 19 that takes
                        // about 0.63 s.
                        ampereMeterPointer.transform.Rotate(new Vector3(0, 0, 30) * Time.deltaTime);
                    }
                    isZheng = true;
                }
            }
        }
        else
        {
            //关闭反应状态
            if (psQiPaoCu.isPlaying)
            {
                psQiPaoCu.Stop();
            }
            //指针回到零点
            if (ampereMeterPointer.transform.localEulerAngles.z > 19.3f && ampereMeterPointer.transform.localEulerAngles.z <= 40)
            {
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, -30) * Time.deltaTime);
            }
            else if (ampereMeterPointer.transform.localEulerAngles.z < 18.8f || ampereMeterPointer.transform.localEulerAngles.z > 350)
            {
                ampereMeterPointer.transform.Rotate(new Vector3(0, 0, 30) * Time.deltaTime);
            }
            canShow = false;
        }

        // The hide calls run every frame while canShow is false. This also rewrites both captions
        // to their show text.
        if (!canShow)
        {
            HideDianLiu();
            HideDianZi();
        }
    }
    /// <summary>
    /// 重新实验，重置桌面
    /// </summary>
    public void CXSY()
    {
        // Links are cleared and Init1 runs before the reload, so the reloaded scene starts from
        // those reset values.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    /// <summary>
    /// 显示电子的流动
    /// </summary>
    public void ShowDianZi()
    {
        // Works as a toggle. A second click while shown, or any click while canShow is false, goes
        // to the else branch and hides.
        if (canShow && !isDianZi)
        {
            isDianZi = true;
            textDianZi.text = strHideE;
            // The current display is hidden first, so only one of the two displays is active at a
            // time.
            HideDianLiu();
            if (canShow)
            {
                if (!gmeDianZi.activeSelf)
                {
                    gmeDianZi.SetActive(true);
                }
                if (!gmeDianZi2.activeSelf)
                {
                    gmeDianZi2.SetActive(true);
                }
                // isZheng is read once per click. If Update later changes it, the walkers keep
                // their old direction until they are shown again. For each isZheng value, the
                // children of gmeDianZi run opposite to those of gmeDianZi2. Every child needs a
                // SplineWalkerDistance component.
                for (int i = 0; i < gmeDianZi.transform.childCount; i++)
                {
                    if (isZheng)
                    {
                        gmeDianZi.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                    }
                    else
                    {
                        gmeDianZi.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                    }
                }
                for (int i = 0; i < gmeDianZi2.transform.childCount; i++)
                {
                    if (isZheng)
                    {
                        gmeDianZi2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                    }
                    else
                    {
                        gmeDianZi2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                    }
                }
            }
        }
        else
        {
            HideDianZi();
        }
    }
    /// <summary>
    /// 隐藏电子的流动
    /// </summary>
    void HideDianZi()
    {
        // Clears isDianZi and restores the caption, so the next ShowDianZi call shows the display
        // again.
        if (gmeDianZi.activeSelf)
        {
            gmeDianZi.SetActive(false);
        }
        if (gmeDianZi2.activeSelf)
        {
            gmeDianZi2.SetActive(false);
        }
        isDianZi = false;
        textDianZi.text = strShowE;
    }


    /// <summary>
    /// 显示电流的流动
    /// </summary>
    public void ShowDianLiu()
    {
        // Works as the same toggle as ShowDianZi, but for the gmeDianLiu pair.
        if (canShow && !isDianLiu)
        {
            isDianLiu = true;
            textDianLiu.text = strHideA;
            HideDianZi();
            if (canShow)
            {
                if (!gmeDianLiu.activeSelf)
                {
                    gmeDianLiu.SetActive(true);
                }
                if (!gmeDianLiu2.activeSelf)
                {
                    gmeDianLiu2.SetActive(true);
                }
                for (int i = 0; i < gmeDianLiu.transform.childCount; i++)
                {
                    // Each walker needs at least one child. That child is turned 90 or -90 degrees
                    // about x to match the walker's Forward setting. gmeDianLiu2 always gets the
                    // opposite settings to gmeDianLiu.
                    Transform transCylinder = gmeDianLiu.transform.GetChild(i).GetChild(0);
                    if (isZheng)
                    {
                        transCylinder.localEulerAngles = new Vector3(90, 0, 0);
                        gmeDianLiu.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                    }
                    else
                    {
                        transCylinder.localEulerAngles = new Vector3(-90, 0, 0);
                        gmeDianLiu.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                    }
                }
                for (int i = 0; i < gmeDianLiu2.transform.childCount; i++)
                {
                    Transform transCylinder = gmeDianLiu2.transform.GetChild(i).GetChild(0);
                    if (isZheng)
                    {
                        transCylinder.localEulerAngles = new Vector3(-90, 0, 0);
                        gmeDianLiu2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = false;
                    }
                    else
                    {
                        transCylinder.localEulerAngles = new Vector3(90, 0, 0);
                        gmeDianLiu2.transform.GetChild(i).GetComponent<SplineWalkerDistance>().Forward = true;
                    }
                }
            }
        }
        else
        {
            HideDianLiu();
        }
    }
    /// <summary>
    /// 隐藏电流的流动
    /// </summary>
    void HideDianLiu()
    {
        // Also called every frame from Update while canShow is false, so it must cope with objects
        // that are already inactive.
        if (gmeDianLiu.activeSelf)
        {
            gmeDianLiu.SetActive(false);
        }
        if (gmeDianLiu2.activeSelf)
        {
            gmeDianLiu2.SetActive(false);
        }
        isDianLiu = false;
        textDianLiu.text = strShowA;
    }
    /// <summary>
    /// 改变锌的形状
    /// </summary>
    void ChangeMesh(GameObject gmeDianJi)
    {
        // Reading MeshFilter.mesh gives an instance owned by this renderer, so the shared mesh
        // asset is not changed.
        Mesh ms = gmeDianJi.GetComponent<MeshFilter>().mesh;
        Vector3[] vers = ms.vertices;
        int j = 0;
        for (; j < ms.vertexCount; j++)
        {
            // Only vertices whose world y is at or above the container's cutPlanePosition.y are
            // moved. Vertices below it keep their shape.
            if (gmeDianJi.transform.TransformPoint(vers[j]).y >= labShaoBei.labRongQi.cutPlanePosition.y)
            {
                // Each nonzero y and z moves toward 0 by 0.00001 per second, which is about 1.7e-7
                // per frame at 60 fps. x never changes. A value can step past 0 and be pulled back
                // on the next frame, so it ends up jittering around 0.
                if (vers[j].y < 0)
                {
                    vers[j].y += 0.00001f * Time.deltaTime;
                }
                else if (vers[j].y > 0)
                {
                    vers[j].y -= 0.00001f * Time.deltaTime;
                }
                if (vers[j].z < 0)
                {
                    vers[j].z += 0.00001f * Time.deltaTime;
                }
                else if (vers[j].z > 0)
                {
                    vers[j].z -= 0.00001f * Time.deltaTime;
                }
            }
        }
        // ms.vertices returns a copy of the array, so the edited array has to be assigned back for
        // the mesh to change.
        ms.vertices = vers;
    }
}
