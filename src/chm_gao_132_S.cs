/*
 * Sets up a chemistry lab scene and watches for its goal. Start sets the camera and scene text
 * through Lab3D, then binds each Inspector-assigned GameObject to its LabObjectChem in
 * Lab3D.labObjs and fills the bottles with their starting contents. Update runs a small state
 * machine. In state 0 it waits until all four tubes hold liquid and each of the four target
 * substances has been seen in some tube. In state 1 it waits for gas in any tube, and state 2
 * stops the checks. CXSY restarts by reloading the scene, which brings back a new instance with
 * every flag and the state at their defaults.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_132_S : MonoBehaviour
{
    public GameObject gmeGuangKouPing1;
    public GameObject gmeGuangKouPing2;
    public GameObject gmeGuangKouPing3;
    public GameObject gmeGuangKouPing4;

    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPing3;

    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan4;


    private LabObjectChem labGuangKouPing1;
    private LabObjectChem labGuangKouPing2;
    private LabObjectChem labGuangKouPing3;
    private LabObjectChem labGuangKouPing4;
    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShiGuan3;
    private LabObjectChem labShiGuan4;


    /// <summary>
    /// Each flag turns true once CheckShiGuan finds its substance in any tube, and nothing sets it
    /// back to false, so the substances may turn up in different tubes and frames.
    /// </summary>
    private bool isHaveNaCl;
    private bool isHaveBaCl2;
    private bool isHaveNa2CO3;
    private bool isHaveCuSO4;
    /// <summary>
    /// 0 means waiting for filled tubes, 1 means waiting for gas, and 2 means finished. Update only
    /// ever raises the value.
    /// </summary>
    private int state=0;

    void Awake()
    //  备注：用来加载中英文
    {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }


    void Start()
        //  备注：实验的初始化，对实验物体进行赋值，实验的开始介绍
    {
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);

        Lab3D.labScene.initCameraPosition1 = new Vector3(0.0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.0f, 0.10f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;

        // The path must match the scene hierarchy exactly, since GameObject.Find returns null when
        // no object has that path.
        Lab3D.labScene.initCamrea(GameObject.Find("CameraParent/CameraViewport/Main Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_132_S";
        Lab3D.currentSceneTitleName = @"试管方法/盐酸铁矿石";
        Lab3D.currentSceneNotesName = @"通常状况下，在铁的氧化物中，跟盐酸反应最快的是碱性氧化物FeO，反应最慢的是Fe2O3，而Fe3O4的反应快慢介于两者之间。经过实验可以证明，三种氧化物与盐酸反应后生成FeCl2或FeCl3。";
        Lab3D.titleNamePY = @"试管方法/盐酸铁矿石";

        Lab3D.mouseState = MouseState.None;
        //调用初始化函数
        Lab3D.Init1();
        // Each entry is compared by reference with every assigned field, so one pass binds all
        // eleven objects. An entry that matches none is skipped.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeGuangKouPing1)
            {
                labGuangKouPing1 = labObj as LabObjectChem;
                labGuangKouPing1.isMenuEnable = false; //关闭菜单
                labGuangKouPing1.chemContainer.AddYP("FeO3", 0.8f);
            }
            if (labObj.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2 = labObj as LabObjectChem;
                labGuangKouPing2.chemContainer.AddYP("Fe3O4", 0.4f);
            }
            if (labObj.gmeObj == gmeGuangKouPing3)
            {
                labGuangKouPing3 = labObj as LabObjectChem;
                labGuangKouPing3.chemContainer.AddYP("OCaF", 0.5f);
            }
            if (labObj.gmeObj == gmeGuangKouPing4)
            {
                labGuangKouPing4 = labObj as LabObjectChem;
                labGuangKouPing4.chemContainer.AddYP("Fee8", 0.5f);
            }


            if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("盐酸", 50);
                labShiJiPing1.labRongQi.speedXiShuQD = 1f; //让容器中液滴下降的更快一些
            }
            if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("盐酸", 50);
                labShiJiPing2.chemContainer.AddYP("REAGENT_B", 0.05f);
                labShiJiPing2.labRongQi.speedXiShuQD = 1f; //让容器中液滴下降的更快一些
            }
            if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("盐酸", 50);
                labShiJiPing3.chemContainer.AddYP("REAGENT_C", 0.05f);
                labShiJiPing3.labRongQi.speedXiShuQD = 1f; //让容器中液滴下降的更快一些
            }

            if (labObj.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = labObj as LabObjectChem;
                labShiGuan1.isMenuEnable = false; //关闭菜单
                labShiGuan1.chemContainer.isDissolving = true;
            }
            if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.isMenuEnable = false; //关闭菜单
                labShiGuan2.chemContainer.isDissolving = true;
            }
            if (labObj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.isMenuEnable = false; //关闭菜单
                labShiGuan3.chemContainer.isDissolving = true;
            }
            if (labObj.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = labObj as LabObjectChem;
                labShiGuan4.isMenuEnable = false; //关闭菜单
                labShiGuan4.chemContainer.isDissolving = true;
            }
        }

        _MessageTiShi_S._instance.ShowMessage(@"用铁矿石也能获得铁和氯气。", @"Iron Ore May Be Used To Obtain Iron and Chlorine As Well");
    }


    void Update()
    //  备注：实验的判定，先检验各试管是否都有液体并调取了目标物质，之后检验是否有试管产生气泡
    {
        if (state == 0)
        {
            // && stops at the first false: if tube 1 has no liquid, CheckShiGuan is not called for
            // tubes 2 to 4 in that frame, so their substance flags wait for a later frame. The
            // flags are tested after all four tube calls, so substances found during this same
            // frame already count.
            if (CheckShiGuan(labShiGuan1) && CheckShiGuan(labShiGuan2) && CheckShiGuan(labShiGuan3) && CheckShiGuan(labShiGuan4)
                && isHaveBaCl2 && isHaveCuSO4 && isHaveNa2CO3 && isHaveNaCl)
            {
                state = 1;
                _MessageTiShi_S._instance.ShowMessage(@"提示信息一", @"Message One");
            }
        }
        else if (state == 1)
        {
            // Gas in any single tube is enough. The state then moves to 2, so this message shows
            // only once.
            if (labShiGuan1.chemContainer.qi_pao_molB > 0 || labShiGuan2.chemContainer.qi_pao_molB > 0
                || labShiGuan3.chemContainer.qi_pao_molB > 0 || labShiGuan4.chemContainer.qi_pao_molB > 0)
            {
                state = 2;
                _MessageTiShi_S._instance.ShowMessage(@"提示信息二", @"Message Two");
            }
        }
    }

    /// <summary>
    /// Records, as a side effect, which of the four substances this tube holds, with -1 from
    /// GetYPIndex treated as absent. It then reports whether the tube holds any liquid.
    /// </summary>
    bool CheckShiGuan(LabObjectChem labObjectChem)
    //  备注：检验试管是否调取了目标物质
    {
        if (labObjectChem.chemContainer.GetYPIndex("FeO3") != -1)
        {
            isHaveNaCl = true;
        }

        if (labObjectChem.chemContainer.GetYPIndex("Fe3O4") != -1)
        {
            isHaveBaCl2 = true;
        }

        if (labObjectChem.chemContainer.GetYPIndex("OCaF") != -1)
        {
            isHaveNa2CO3 = true;
        }

        if (labObjectChem.chemContainer.GetYPIndex("Fee8") != -1)
        {
            isHaveCuSO4 = true;
        }

        // A tube that holds a substance but has liquidV of 0 returns false, which keeps the state
        // at 0 even though its flag was set.
        return labObjectChem.labRongQi.liquidV > 0;

    }

    public void CXSY()
    //  备注：实验重新进行
    {
        // Lab3D is used through static members, which outlive a scene load, so its links are
        // cleared and Init1 rerun before the scene is loaded again.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
