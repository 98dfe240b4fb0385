/*
 * Runs one heating experiment scene. Start sets the camera and scene text, binds the four lab
 * objects from Lab3D.labObjs, fills gmeGuangKouPing and gmeShaoBei, and finds or creates the hint
 * Text. Each frame, Update sets testState from what labShiGuan holds and then moves its wendu
 * toward 100 or 20. LateUpdate then shows or hides the hint from that state and temperature.
 * QiTitiji, CO2Gas, Height and fpersent are gas-measure helpers that this script does not call.
 */
using UnityEngine;
using ChmNames;

public class chm_chu_044_S : MonoBehaviour
{

    public GameObject gmeShiGuan;
    public GameObject gmeJiaoTouDiGuan;
    public GameObject gmeGuangKouPing;
    public GameObject gmeShaoBei;


    LabObjectChem labShiGuan;
    LabObjectChem labJiaoTouDiGuan;
    LabObjectChem labGuangKouPing;
    LabObjectChem labShaoBei;

    /// <summary>
    /// Holds 0 after Start until StateControl finds both substances in labShiGuan. It is 2 while
    /// both remain and 3 once either falls below 1e-7 mol.
    /// </summary>
    int testState;

    GameObject Tishi = null;
    public GameObject Canvas = null;
    float fTextContinueTime = 0;
    bool bStartCount = true;

    //初始化
    void Start()
    {
        /* 相机初始设置 */
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find(Strings.cameraName).GetComponent<Camera>(), 1);

        /* 场景切换名字（状态栏里实验步骤） */
        Lab3D.currentSceneName = "chm_chu_044";

        /* 实验简介和仪器设置窗口的 */
        Lab3D.currentSceneTitleName = Strings.sdeShiYanJianJie;
        Lab3D.currentSceneNotesName = Strings.sceneNotesName;

        /* 主实验界面介绍标题和说明 */
        Lab3D.titleNamePY = Strings.strTestName_V;

        // Entries are matched by GameObject reference, so a field is left null when no entry
        // matches. Update and LateUpdate read labShiGuan every frame, so gmeShiGuan must match an
        // entry.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.labMenu.iMenuState[2] = (int)EnumMenuState.Hide; /* 试管状态 */
                labShiGuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
            }
            if (labObj.gmeObj == gmeJiaoTouDiGuan)
            {
                labJiaoTouDiGuan = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP(Strings.HChemFormula, 3);
            }
            if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.labMenu.iMenuState[0] = (int)EnumMenuState.Hide; /* 烧杯状态 */
                labShaoBei.labMenu.iMenuState[1] = (int)EnumMenuState.Hide; /* 烧杯状态 */
                labShaoBei.labMenu.iMenuState[2] = (int)EnumMenuState.Hide; /* 烧杯状态 */
                labShaoBei.chemContainer.AddYP_By_ml(Strings.NaClChemFormula, 45);
            }
        }

        testState = 0;

        // The prefab is only instantiated when Canvas has no child whose name starts with
        // tishiName. The new object is parented under the object named tishiParentName.
        Tishi = Lab3D.GetChildGameObjectStartsWith(Canvas, Strings.tishiName);
        if (Tishi == null)
        {
            Tishi = Instantiate(Resources.Load(Strings.tishiPrefabPath), new Vector3(0f, 38.9f, 0f), Quaternion.identity) as GameObject;
            Tishi.name = Strings.tishiName;
            Tishi.transform.parent = GameObject.Find(Strings.tishiParentName).transform;
            Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 38.9f, 0f);

            /* 控制提示语高度 */
            Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0f);
            Tishi.transform.localScale = new Vector3(1f, 1f, 1f);
            Tishi.GetComponent<UnityEngine.UI.Text>().text = "";
        }
    }

    //每个场景里的每项实验状态
    void LateUpdate()
    {
        // LateUpdate runs after Update, so it sees this frame's testState and wendu. At exactly 50
        // degrees neither branch changes the hint.
        if (testState == 2)
        {
            if (labShiGuan.chemContainer.wendu > 50)
            {
                Tishi.SetActive(true);
                Tishi.GetComponent<UnityEngine.UI.Text>().text = Strings.strTestName_I5;
            }
        }
        else
        {
            if (testState == 3)
            {
                if (labShiGuan.chemContainer.wendu < 50)
                {
                    Tishi.GetComponent<UnityEngine.UI.Text>().text = " ";
                    Tishi.SetActive(false);
                }
            }
        }
    }

    //每帧处理
    void Update()
    {
        // The order matters: TemperatureControl acts on the testState that StateControl has just
        // set.
        StateControl();
        TemperatureControl();
    }

    //状态的时间控制
    void StateControl()
    {
        // If either substance is absent, testState keeps its last value. A tube that reached 3 and
        // then lost a substance entirely stays at 3.
        if (labShiGuan.chemContainer.GetYPIndex(Strings.HChemFormula) == -1)
        {
            return;
        }
        if (labShiGuan.chemContainer.GetYPIndex(Strings.NaClChemFormula) == -1)
        {
            return;
        }
        // Amounts under 1e-7 mol count as used up, so float leftovers cannot hold the state at 2.
        if (labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex(Strings.HChemFormula)] < 0.0000001f)
        {
            testState = 3;
            return;
        }
        if (labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex(Strings.NaClChemFormula)] < 0.0000001f)
        {
            testState = 3;
            return;
        }
        testState = 2;
    }

    //温度控制
    void TemperatureControl()
    {
        if (testState == 2)
        {
            if (labShiGuan.chemContainer.wendu < 100)
            {
                // Each frame closes a deltaTime share of the gap to 100. For example, at 20
                // degrees with deltaTime 0.02 the temperature rises by 1.6. With deltaTime under 1
                // it stays below 100, so the clamp only applies from 100 or above.
                labShiGuan.chemContainer.wendu += (100f - labShiGuan.chemContainer.wendu) * Time.deltaTime;
            }
            else
            {
                labShiGuan.chemContainer.wendu = 100;
            }
        }
        else
        {
            if (testState == 3)
            {
                if (labShiGuan.chemContainer.wendu > 20f)
                {
                    // Closes a deltaTime share of the gap to 20 each frame, e.g. at 80 degrees and
                    // deltaTime 0.02 it drops 1.2, at 30 it drops 0.2; the clamp below holds the floor at 20.
                    labShiGuan.chemContainer.wendu -= (labShiGuan.chemContainer.wendu - 20f) * Time.deltaTime;
                }
                else
                {
                    labShiGuan.chemContainer.wendu = 20f;
                }

                // While cooling, all of _naClChemFormula is removed each frame by adding the
                // negative of its current mol amount.
                if (labShiGuan.chemContainer.GetYPIndex(Strings._naClChemFormula) != -1)
                {
                    labShiGuan.chemContainer.AddYP(Strings._naClChemFormula, -labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex(Strings._naClChemFormula)]);
                }
            }
        }
    }

    /* 到下一实验点击过去也实验 */
    public void CXSY()
    {
        // LoadScene finishes loading later, so Lab3D.Init1 runs before the reloaded scene's Start.
        UnityEngine.SceneManagement.SceneManager.LoadScene("chm_chu_044");
        Lab3D.Init1();
    }

    /// <summary>
    /// Returns the share of all_qiti_tiji held by symbol. If several entries match, the last one
    /// wins, and an absent symbol gives 0.
    /// </summary>
    float QiTitiji(ChemContainer ChemContainer, string symbol)
    {
        float tiji = 0;

        for (int i = 0; i < ChemContainer.yp.Count; i++)
        {
            if (ChemContainer.yp[i].symbol == symbol)
            {
                tiji = ChemContainer.yp_tiji[i];
            }
        }

        return tiji / ChemContainer.all_qiti_tiji;
    }

    float CO2Gas(ChemContainer chemContainer)
    {

        // The minimum mol grows with fMaxV and shrinks as the kelvin temperature wenduK rises.
        float minMol = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK) * 0.00031f;
        return minMol;

    }

    /// <summary>
    /// Returns 0 unless gasChemFormula exceeds the CO2Gas minimum. Otherwise it scales the gas's
    /// volume share by HVStep's last row, first column, and adds liquidHeight when that is
    /// positive. For example, liquidHeight 0.02, share 0.5 and an HVStep value of 0.08 give 0.06.
    /// </summary>
    float Height(LabObjectChem Labobject)
    {
        bool bHasGas = false;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == Strings.gasChemFormula)
            {
                if (Labobject.chemContainer.yp_mol[i] > CO2Gas(Labobject.chemContainer))
                {
                    bHasGas = true;
                }
            }
        }

        if (!bHasGas)
        {
            return 0f;
        }

        if (Labobject.labRongQi.liquidHeight > 0)
        {
            return Labobject.labRongQi.liquidHeight + (QiTitiji(Labobject.chemContainer, Strings.gasChemFormula)) * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
        }

        return (QiTitiji(Labobject.chemContainer, Strings.gasChemFormula)) * Labobject.labRongQi.HVStep[Labobject.labRongQi.HVCount - 1, 0];
    }


    /// <summary>
    /// Returns the mole fraction of gasChemFormula among all_qiti_mol. If several entries match,
    /// the last one wins, and an absent gas gives 0.
    /// </summary>
    float fpersent(LabObjectChem Labobject)
    {
        float fg = 0;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++)
        {
            if (Labobject.chemContainer.yp[i].symbol == Strings.gasChemFormula)
            {
                fg = Labobject.chemContainer.yp_mol[i];
            }
        }
        return fg / Labobject.chemContainer.all_qiti_mol;
    }
}
