/*
 * Drives one chemistry lab scene: it finds its apparatus among the shared Lab3D objects, preloads
 * the reagent containers, and shows step messages as the experiment advances. Awake loads the
 * scene's language table, and Start then reads strings from it, so the table must be loaded first.
 * Each frame, Update caps both test tubes' temperature and watches for "蔗糖" with "铝粉" in a tube
 * sitting in a parent liquid hotter than 90. That condition turns on the gmeTime object once.
 * After gmeTime has been shown and is inactive again, a tube holding "硫酸铜" and "铝粉" moves the
 * scene to its second step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


#pragma warning disable
public class chm_gao_057_S : MonoBehaviour
{
    //试剂瓶1盐酸
    public GameObject gmeShaobei, gmeShiGuan, gmeShiGuan2, gmeLiangTong, gmeShiJiPingHCl, gmeShiJiPingDiGuanHCl, gmeShiJiPingNaOH, gmeShiJiPingDiGuanNaOH, gmeShiJiPingZheTang, gmeShiJiPingDiGuanZheTang, gmeShiJiPingCuO2H2, gmeShiJiPingDiGuanCuO2H2, gmePHTesT, gmeBiSeKa, gmeTieJiaTai, gmeLiangTong2;
    LabObjectChem labShaoBei, labShiGuan, labShiGuan2, labLiangTong, labShiJiPingHCl, labShiJiPingNaOH, labShiJiPingDiGuanHCl, labShiJiPingDiGuanNaOH, labShiJiPingZheTang, labShiJiPingDiGuanZheTang,
        labShiJiPingCuO2H2, labShiJiPingDiGuanCuO2H2, labPHTest;
    LabObject labBiSeKa, labTieJiaTai;
    LabObjectChem labLiangTong2;
    /// <summary>
    /// Step flag: 0 until the second-step message has been shown in Update, then 1. Nothing in this
    /// class sets it back; a fresh instance after CXSY reloads the scene starts at 0 again.
    /// </summary>
    int state = 0;

    //计时器
    public GameObject gmeTime;
    /// <summary>
    /// Latches true the first time CheckShiGuan turns on gmeTime, and stays true for the rest of
    /// the scene. Update needs it to tell "timer finished" apart from "timer never started".
    /// </summary>
    bool showTime = false;

    /// <summary>
    /// Clears Lab3D.environmentQiTi and loads the strings for the active scene by its name. Unity
    /// runs Awake before Start, so languagesDic is filled before Start reads it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    void Awake()
    {
        Lab3D.environmentQiTi = "";
        Scene scene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(scene.name);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    
    void Start()
    {
        // These "1" camera settings are filled in before initCamrea is called with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.28f, -0.61f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.23f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "";
        Lab3D.currentSceneTitleName = "";
        Lab3D.currentSceneNotesName = "";
        Lab3D.titleNamePY = "";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each shared lab object is matched by its GameObject against the public fields. Because
        // of the else-if chain, an object binds to the first field it equals and to no other. Any
        // field that matches no object keeps its reference unset.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaobei)
            {
                // Every menu entry of gmeShaobei is hidden, and its container starts with 100 ml.
                for (int c = 0; c < labObj.labMenu.iCount; c++)
                {
                    labObj.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
                }
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml("", 100);
            }
            else if (labObj.gmeObj == gmeShiGuan)
            {
                // The loop starts at 2, so menu entries 0 and 1 keep whatever state they had. The
                // same pattern is used for gmeShiGuan2, gmeLiangTong and gmeLiangTong2.
                for (int d = 2; d < labObj.labMenu.iCount; d++)
                {
                    labObj.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
                }
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                for (int f = 2; f < labObj.labMenu.iCount; f++)
                {
                    labObj.labMenu.iMenuState[f] = (int)EnumMenuState.Hide;
                }
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0.1f;
            }
            else if (labObj.gmeObj == gmeLiangTong)
            {
                for (int g = 2; g < labObj.labMenu.iCount; g++)
                {
                    labObj.labMenu.iMenuState[g] = (int)EnumMenuState.Hide;
                }
                labLiangTong = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPingHCl)
            {
                for (int h = 0; h < labObj.labMenu.iCount; h++)
                {
                    labObj.labMenu.iMenuState[h] = (int)EnumMenuState.Hide;
                }
                labShiJiPingHCl = labObj as LabObjectChem;
                // A solid amount of "铝粉" is added first, then 50 ml of liquid, and speedXiShuQD is
                // set to 2.
                labShiJiPingHCl.chemContainer.AddYP("铝粉", 0.02f);
                labShiJiPingHCl.chemContainer.AddYP_By_ml("", 50);
                labShiJiPingHCl.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingNaOH)
            {
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiJiPingNaOH = labObj as LabObjectChem;
                labShiJiPingNaOH.chemContainer.AddYP("", 0.1f);
                labShiJiPingNaOH.chemContainer.AddYP_By_ml("", 50);
                labShiJiPingNaOH.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanHCl)
            {
                // The dropper objects keep their menus as they are and get only small charges: 2
                // ml of liquid with a smaller solid amount than their bottles.
                labShiJiPingDiGuanHCl = labObj as LabObjectChem;
                labShiJiPingDiGuanHCl.chemContainer.AddYP("铝粉", 0.01f);
                labShiJiPingDiGuanHCl.chemContainer.AddYP_By_ml("", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanNaOH)
            {
                labShiJiPingDiGuanNaOH = labObj as LabObjectChem;
                labShiJiPingDiGuanNaOH.chemContainer.AddYP("", 0.04f);
                labShiJiPingDiGuanNaOH.chemContainer.AddYP_By_ml("", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPingZheTang)
            {
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShiJiPingZheTang = labObj as LabObjectChem;
                labShiJiPingZheTang.chemContainer.AddYP("蔗糖", 0.05f);
                labShiJiPingZheTang.chemContainer.AddYP_By_ml("", 50);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanZheTang)
            {
                labShiJiPingDiGuanZheTang = labObj as LabObjectChem;
                labShiJiPingDiGuanZheTang.chemContainer.AddYP("蔗糖", 0.002f);
                labShiJiPingDiGuanZheTang.chemContainer.AddYP_By_ml("", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPingCuO2H2)
            {
                for (int l = 0; l < labObj.labMenu.iCount; l++)
                {
                    labObj.labMenu.iMenuState[l] = (int)EnumMenuState.Hide;
                }
                labShiJiPingCuO2H2 = labObj as LabObjectChem;
                labShiJiPingCuO2H2.chemContainer.AddYP("", 0.1f);
                labShiJiPingCuO2H2.chemContainer.AddYP_By_ml("", 50);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuanCuO2H2)
            {
                labShiJiPingDiGuanCuO2H2 = labObj as LabObjectChem;
                labShiJiPingDiGuanCuO2H2.chemContainer.AddYP("", 0.01f);
                labShiJiPingDiGuanCuO2H2.chemContainer.AddYP_By_ml("", 2);
            }
            else if (labObj.gmeObj == gmePHTesT)
            {
                // Menu interaction is turned off for gmePHTesT, gmeBiSeKa and gmeTieJiaTai;
                // gmeTieJiaTai also has its first intDates slot set to 0.
                labPHTest = labObj as LabObjectChem;
                labPHTest.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeBiSeKa)
            {
                labBiSeKa = labObj;
                labBiSeKa.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                for (int m = 2; m < labObj.labMenu.iCount; m++)
                {
                    labObj.labMenu.iMenuState[m] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = labObj;
                labTieJiaTai.isMenuEnable = false;
                labTieJiaTai.intDates[0] = 0;
            }
        }

        // Labels the reset button, shows the opening message, and caches the second-step strings
        // that Update shows later.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["Reset"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[""], Lab3D.languagesDic[""]);
        strBuZhou2 = Lab3D.languagesDic[""];
        strStep2 = Lab3D.languagesDic[""];
        Lab3D.mouseState = MouseState.None;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    void Update()
    {
        if (state == 0)
        {
            // GetYPIndex returns -1 when a substance is absent, so either tube holding both
            // substances passes this check.
            if ((labShiGuan.chemContainer.GetYPIndex("硫酸铜") != -1 && labShiGuan.chemContainer.GetYPIndex("铝粉") != -1)
                || (labShiGuan2.chemContainer.GetYPIndex("硫酸铜") != -1 && labShiGuan2.chemContainer.GetYPIndex("铝粉") != -1))
            {
                // Requires gmeTime to have been turned on by CheckShiGuan (showTime) and to be
                // inactive again. A tube that meets the substance test before the timer has run
                // does not advance the step.
                if (!gmeTime.activeSelf && showTime)
                {
                    state = 1;
                    _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                }
            }
        }
        // Both tubes are checked every frame, whatever the value of state.
        CheckShiGuan(labShiGuan);
        CheckShiGuan(labShiGuan2);
    }

    /// <summary>
    /// The parameter hides the field of the same name, so the checks apply to whichever tube is
    /// passed in.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    void CheckShiGuan(LabObjectChem labShiGuan)
    {
        // Caps the temperature at 101; for example, 105 becomes 101, while 101 or less is left
        // unchanged.
        if (labShiGuan.chemContainer.wendu > 101)
        {
            labShiGuan.chemContainer.wendu = 101;
        }

        // Once showTime is set, this whole check is skipped for both tubes, so gmeTime is turned
        // on at most once per scene load.
        if (!showTime)
        {
            if (labShiGuan.chemContainer.GetYPIndex("蔗糖") != -1 && labShiGuan.chemContainer.GetYPIndex("铝粉") != -1 && labShiGuan.chemContainer.isInParentLiquid)
            {
                if (labShiGuan.chemContainer.parentLabObj != null)
                {
                    // The comparison is strict, so a parent container at exactly 90 does not start
                    // the timer. The tube must also be in the parent's liquid and hold both "蔗糖"
                    // and "铝粉".
                    if (labShiGuan.chemContainer.parentLabObj.chemContainer.wendu > 90 && !gmeTime.activeSelf)
                    {
                        gmeTime.SetActive(true);
                        showTime = true;
                    }
                }
            }
        }
    }

    string strStep2, strBuZhou2;

    //重新实验
    public GameObject buttonCXSY;
    /// <summary>
    /// Restarts the experiment. Links between objects are removed and Lab3D is reinitialised, then
    /// the scene whose name Start stored in currentSceneName is reloaded, which runs Awake and
    /// Start again.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
