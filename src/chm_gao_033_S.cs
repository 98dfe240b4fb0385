/*
 * Runs one chemistry lab scene with a tube, a compressed bottle and a water trough. Start sets up
 * the camera and texts, finds the three lab objects, puts 45 ml of YL_CO2 in the tube and
 * schedules TianChongYP one second later. Each frame, Update checks whether the inverted tube's
 * mouth is inside a box in trough space. While it is and nothing links to the tube, the state
 * field moves from 0 to 2, and gas is added until the pressure reaches 101325, when state becomes
 * 3. LateUpdate then tints the gas by state and keeps the tube above the trough floor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_033_S : MonoBehaviour
{
    /// <summary>
    /// These three objects are matched by reference against the GameObjects held by Lab3D.labObjs
    /// in Start.
    /// </summary>
    public GameObject gmeYaSuoQiPing;
    public GameObject gmeShiGuanNO2;
    public GameObject gmeShuiCao;

    private LabObjectChem labYaSuoQiPing;
    private LabObjectChem labShiGuanNO2;
    private LabObject labShuiCao;
    /// <summary>
    /// Found in Awake, which runs before Start, so Update can read its world position from the
    /// first frame.
    /// </summary>
    private GameObject shiGuanKou;
    private Material materialGas;
    /// <summary>
    /// Values used here are 0 at start, 2 while gas is being added under water, and 3 once the
    /// pressure has reached 101325; only a scene reload puts it back to 0.
    /// </summary>
    public int state = 0;
    public GameObject buttonCXSY;

    /// <summary>
    /// These cached texts are shown again on every frame in state 3.
    /// </summary>
    private string strStep2;
    private string strBuZhou2;


    private bool showTiShi = false;


    void Awake()
    {
        Scene scene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(scene.name);
        shiGuanKou = Lab3D.GetChildGameObjectByName(gmeShiGuanNO2, "ShiGuanKou");
    }

    // Start is called before the first frame update
    void Start()
    {
        //镜头复原
        Lab3D.labScene.initfieldOfView1 = Lab3D.labScene.initFieldOfView1Value;
        //设置背景颜色
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        //设置镜头复原位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.28f, -0.69f);
        //设置镜头复原角度
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.2f, 0f);
        //初始化相机
        Lab3D.labScene.initCamrea(GameObject.Find("MainCameraTransform").GetComponent<Camera>(), 1);
        //设置当前场景名
        Lab3D.currentSceneName = "chemistry/chm_gao_033_S";
        //设置场景标题名
        Lab3D.currentSceneTitleName = "chm_gao_033_S";
        //设置实验报告名
        Lab3D.currentSceneNotesName = "chm_gao_033_S";
        //设置标题左边序号名
        Lab3D.titleNamePY = "033";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeYaSuoQiPing)
            {
                labYaSuoQiPing = (obj as LabObjectChem);
                labYaSuoQiPing.isMenuEnable = false;
            }
            if (obj.gmeObj == gmeShiGuanNO2)
            {
                labShiGuanNO2 = (obj as LabObjectChem);
                labShiGuanNO2.chemContainer.AddYP_By_ml("YL_CO2", 45);
                // The material of the tube's "Gas" child; LateUpdate changes its colour.
                materialGas = Lab3D.GetChildGameObjectByName(gmeShiGuanNO2, "Gas").GetComponent<MeshRenderer>().material;
                labShiGuanNO2.chemContainer.fanYingSpeed = 0.1f;
                continue;
            }
            if (obj.gmeObj == gmeShuiCao)
            {
                labShuiCao = obj;
            }
        }

        // The one-second delay runs TianChongYP after the scene has started.
        Invoke("TianChongYP", 1);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["cxsy"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["step2"], Lab3D.languagesDic["buZhou2"]);
        strBuZhou2 = Lab3D.languagesDic["buZhou2"];
        strStep2 = Lab3D.languagesDic["step2"];
        //设置鼠标状态
        Lab3D.mouseState = MouseState.None;
    }

    void LateUpdate()
    {
        if (state == 0)
        {
            // GetYPIndex gives -1 when the ingredient is absent, so it is checked before indexing
            // yp_tiji.
            if (labShiGuanNO2.chemContainer.GetYPIndex("YL_CO2") != -1)
            {
                if (labShiGuanNO2.chemContainer.yp_tiji[labShiGuanNO2.chemContainer.GetYPIndex("YL_CO2")] > 0.001f)
                {
                    // The alpha is 0.51 here and 0.235 in state 3, so the gas shows fainter once
                    // the pressure has been reached.
                    materialGas.color = new Color(0.5058824f, 0.34509805f, 0.11764706f, 0.50980395f);
                }
            }
        }
        if (state == 3)
        {
            if (labShiGuanNO2.chemContainer.GetYPIndex("YL_CO2") != -1)
            {
                if (labShiGuanNO2.chemContainer.yp_tiji[labShiGuanNO2.chemContainer.GetYPIndex("YL_CO2")] > 0.001f)
                {
                    materialGas.color = new Color(0.5058824f, 0.34509805f, 0.11764706f, 0.23529412f);
                }
            }
        }
        // LateUpdate runs after Update, so the clamp acts on this frame's final position.
        LimitShiGuanPos(labShiGuanNO2);
    }

    // Update is called once per frame
    void Update()
    {
        if (labShiGuanNO2.labRongQi.isDaoZhi)
        {
            // Working in trough-local space keeps the box bounds below valid wherever the trough
            // is placed.
            Vector3 shiGuanKouPosInWaterLocal = labShuiCao.gmeObj.transform.InverseTransformPoint(shiGuanKou.transform.position);
            // The box is 0.184 wide in x and 0.126 deep in z, centred on the trough, with its top
            // at local y 0.056.
            if (shiGuanKouPosInWaterLocal.y < 0.056f && shiGuanKouPosInWaterLocal.x > -0.092f && shiGuanKouPosInWaterLocal.x < 0.092f
                && shiGuanKouPosInWaterLocal.z > -0.063f && shiGuanKouPosInWaterLocal.z < 0.063f)
            {
                labShiGuanNO2.labRongQi.isDaoZhiAndInWater = true;
                // Gas is only changed while no other object is linked to the tube.
                if (labShiGuanNO2.linkedBys.Count == 0)
                {
                    if (state == 0)
                    {
                        state = 2;
                    }
                    if (labShiGuanNO2.chemContainer.fPa < 101325)
                    {
                        if (state == 2)
                        {
                            // Gas is added at 5 ml per second, so at 60 fps each frame adds about
                            // 0.083 ml.
                            labShiGuanNO2.chemContainer.AddYP_By_ml("YL_CO2", 5 * Time.deltaTime);
                        }
                    }
                    else
                    {
                        // This branch also runs in state 0, which was moved to 2 just above.
                        state = 3;
                    }
                    if (labShiGuanNO2.chemContainer.GetYPIndex("YL_N2O4") != -1)
                    {
                        if (state == 3 && labShiGuanNO2.chemContainer.fPa < 101325)
                        {
                            // In state 3 a slower 2 ml per second is added, but only while YL_N2O4
                            // is present and the pressure is below 101325.
                            labShiGuanNO2.chemContainer.AddYP_By_ml("YL_CO2", 2 * Time.deltaTime);
                        }
                    }
                }
            }
            else
            {
                labShiGuanNO2.labRongQi.isDaoZhiAndInWater = false;
                if (labShiGuanNO2.linkedBys.Count == 0)
                {
                    // Lifting the mouth out of the box empties the tube, and ToStandardAPGasDX is
                    // then called on the empty container.
                    labShiGuanNO2.chemContainer.ClearYP();
                    LabRongQi.ToStandardAPGasDX(labShiGuanNO2.chemContainer);
                }
            }
        }
        if (state == 3)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
    }

    public void CSXY()
    {
        // Linked objects and Lab3D are reset before the same scene path is loaded again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chemistry/chm_gao_033_S");
    }

    /// <summary>
    /// 添加原料,仅用于避免开场化学反应导致气体膨胀。
    /// </summary>
    void TianChongYP()
    {
        // AddYP adds one unit, not millilitres, after the bottle's contents are cleared.
        labYaSuoQiPing.chemContainer.ClearYP();
        labYaSuoQiPing.chemContainer.AddYP("YL_N2O4", 1);
    }

    /// <summary>
    /// 试管位置极限位置。
    /// </summary>
    /// <param name="labShiGuan"></param>
    void LimitShiGuanPos(LabObjectChem labShiGuan)
    {
        if (labShiGuan.labRongQi.isDaoZhi == true)
        {
            // The band is 0.096 either side of the trough in x, a little wider than the 0.092 used
            // by the water box.
            if (labShiGuan.gmeObj.transform.position.x < (gmeShuiCao.transform.position.x + 0.096f))
            {
                if (labShiGuan.gmeObj.transform.position.x > (gmeShuiCao.transform.position.x - 0.096f))
                {
                    if (labShiGuan.gmeObj.transform.position.y < 0.167f)
                    {
                        // Only y is raised to 0.167; x and z stay where they are.
                        labShiGuan.gmeObj.transform.position = new Vector3(labShiGuan.gmeObj.transform.position.x, 0.167f, labShiGuan.gmeObj.transform.position.z);
                    }
                }
            }
        }
    }
}
