/*
 * Sets up a chemistry lab scene and watches two test tubes as the experiment runs. Start matches
 * the scene's lab objects to six assigned GameObjects, fills their containers with set reagent
 * amounts, adds fcs entries to the tubes and shows the step 1 message. Each frame, Update looks up
 * one substance index per tube. Once that substance's mol amount reaches zero, it adds three more
 * fcs entries to that tube, and a flag stops this from happening twice. After tube 1 has its
 * entries and its "Al^3+" amount is present and at or below zero, the step 2 message shows once.
 * CXSY reloads the scene to restart.
 */
using static Lab3D;
using UnityEngine;
using UnityEngine.UI;
public class chm_gao_128_S : MonoBehaviour
{
    //实验场景用到的物体
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labShiJiPing2;
    LabObjectChem labShiJiPingDiGuan2;
    LabObjectChem labShiGuan1;
    LabObjectChem labShiGuan2;
    int index_NaOH = -1;
    int index_AlCl3 = -1;
    bool isAddFCS_ShiGuan1 = false;
    bool isAddFCS_ShiGuan2 = false;
    int state;
    public GameObject buttonCXSY;
    string strStep2;
    string strBuZhou2;
    void Awake()
    {
        // Awake runs before Start, so the language table is filled before Start reads the "CXSY"
        // and step keys from languagesDic.
        Lab3D.environmentQiTi = EnvironmentQiTi.Full;
        //切换语言
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);//得到文件名
    }
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.21f, -0.53f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new UnityEngine.Color(80f / 255f, 80f / 255f, 80f / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Main_UI").GetComponent<Camera>(), 1);

        // CXSY reloads this path, so it must match the scene's build path.
        Lab3D.currentSceneName = "Scenes/h_sy_11_sy";
        Lab3D.currentSceneTitleName = "Settings11/BiaoTi11";
        Lab3D.currentSceneNotesName = "Notes/Notes11";
        Lab3D.titleNamePY = "TitleNamePY";

        // Each lab object is compared by reference with the six public fields, and objects that
        // match none are left unchanged. Update reads labShiGuan1 and labShiGuan2 without null
        // checks, so both tubes must be matched here.
        foreach (LabObject item in Lab3D.labObjs)
        {
            //试剂瓶
            if (item.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = item as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("NH3·H2O", 50f);
                labShiJiPing1.chemContainer.AddYP("Al(OH)3", 0.15f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5f;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = item as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("NH3·H2O", 2);
                labShiJiPingDiGuan1.chemContainer.AddYP("Al(OH)3", 0.006f);
            }
            else if (item.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = item as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("NH3·H2O", 50f);
                labShiJiPing2.chemContainer.AddYP("NH4^+", 25e-3f);
                labShiJiPing2.labRongQi.speedXiShuQD = 2;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = item as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP("NH4^+", 1e-3f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("NH3·H2O", 2);
            }
            //试管
            else if (item.gmeObj == gmeShiGuan1)
            {
                // Unlike the other containers, the tubes get automatic reaction switched off and
                // start with one fcs entry, and Update adds more entries later.
                labShiGuan1 = item as LabObjectChem;
                labShiGuan1.chemContainer.AddYP("NH4^+", 1e-3f);
                labShiGuan1.chemContainer.AddYP_By_ml("NH3·H2O", 2);
                //成分-显示
                labShiGuan1.isMenuEnable = false;
                //禁止自动反应
                labShiGuan1.chemContainer.isAutoFanYing = false;
                //沉淀物
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物1")]);
            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = item as LabObjectChem;
                labShiGuan2.chemContainer.AddYP("Al(OH)3", 1e-3f);
                labShiGuan2.chemContainer.AddYP_By_ml("NH3·H2O", 2);
                //成分-显示
                labShiGuan2.isMenuEnable = false;
                //禁止自动反应
                labShiGuan2.chemContainer.isAutoFanYing = false;
                //沉淀物
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物3")]);
            }
        }
        //界面文本
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["CXSY"];
        //提示步骤1
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["B8S-Step1"], Lab3D.languagesDic["B8S-BuZhou1"]);
        //提示步骤2
        strBuZhou2 = Lab3D.languagesDic["B8S-BuZhou2"];
        // These texts are read once here and shown later by Update when tube 1 reaches the step 2
        // condition.
        strStep2 = Lab3D.languagesDic["B8S-Step2"];
        //相机控制
        Lab3D.mouseState = Lab3D.MouseState.Off;
    }
    void Update()
    {
        //获取所需物质的指针
        if (index_NaOH == -1)
        {
            // Despite its name, index_NaOH holds the index of "Al(OH)3" in tube 2. While the
            // lookup returns -1 it is retried every frame, and the else branch waits for a real
            // index.
            index_NaOH = labShiGuan2.chemContainer.GetYPIndex("Al(OH)3");
        }
        else if (!isAddFCS_ShiGuan2 && labShiGuan2.chemContainer.yp_mol[index_NaOH] <= 0)
        {
            // The flag is set before the three adds, so the entries are appended only on the first
            // frame the amount is at or below zero.
            isAddFCS_ShiGuan2 = true;
            labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物2")]);
            labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物1")]);
            labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物4")]);
        }
        if (index_AlCl3 == -1)
        {
            // index_AlCl3 holds the index of "NH4^+" in tube 1 and follows the same retry pattern
            // as tube 2.
            index_AlCl3 = labShiGuan1.chemContainer.GetYPIndex("NH4^+");
        }
        else if (!isAddFCS_ShiGuan1 && labShiGuan1.chemContainer.yp_mol[index_AlCl3] <= 0)
        {
            isAddFCS_ShiGuan1 = true;
            labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物4")]);
            labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物3")]);
            labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("B8S硝酸铵与碱反应，与铝盐反应沉淀物2")]);
        }
        // state starts at 0 and only moves to 1, so the step 2 message appears at most once per
        // scene load.
        if (state == 0 && isAddFCS_ShiGuan1)
        {
            //-结果
            if (labShiGuan1.chemContainer.GetYPIndex("Al^3+") != -1 && labShiGuan1.chemContainer.yp_mol[labShiGuan1.chemContainer.GetYPIndex("Al^3+")] <= 0)
            {
                //提示步骤2
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                state = 1;
            }
        }
    }
    public void CXSY()
    {
        // Assets are unloaded and links cleared before Lab3D is reset and the scene reloads, so
        // the restarted run begins from the state Start sets up.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);//刷新场景
    }
}
