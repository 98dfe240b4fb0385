/*
 * Sets up a chemistry lab scene, then runs a simple time-based reaction in three test tubes. Start
 * matches the five assigned GameObjects against Lab3D.labObjs, keeps their LabObjectChem views,
 * fills them with starting substances, hides menu entries and applies language-dependent settings.
 * Update calls JingShui on the three tubes about every 0.1 seconds. Each call moves a tube through
 * a small state kept in isZhenDang and turns water into precipitate at rates set by that state.
 * CXSY resets the shared Lab3D state and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class chm_gao_025_S : MonoBehaviour
{
    public GameObject gmeShiGuan_1, gmeShiGuan_2, gmeShiGuan_3, gmeGuangKouPing, gmeXiKouPing;
    /// <summary>
    /// Filled in Start by comparing each lab object's gmeObj with the public fields. All five must
    /// match, or the AddYP calls after the loop hit a null reference.
    /// </summary>
    LabObjectChem labShiGuan_1, labShiGuan_2, labShiGuan_3, labGuangKouPing, labXiKouPing;

    public GameObject buttonCXSY;

    /// <summary>
    /// Runs before Start, so the language dictionary used for the button text is already loaded.
    /// </summary>
    void Awake() {
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);

    }
    void Start()
    {
        Lab3D.titleNamePY = "JIN0XIN1SHUI3ZHA1ZHUANG1";
        Lab3D.currentSceneName = "chm_gao_025_S";
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan_1)
            {
                labShiGuan_1 = (LabObjectChem)item;
            }
            else if (item.gmeObj == gmeShiGuan_2)
            {
                labShiGuan_2 = (LabObjectChem)item;
                // Tube 2 gets its water here and its NaOH after the loop, so all three tubes end
                // with 0.6 NaOH and 0.015 water.
                labShiGuan_2.chemContainer.AddYP("H2O(l)", 0.015f);

            }
            else if (item.gmeObj == gmeShiGuan_3)
            {
                labShiGuan_3 = (LabObjectChem)item;
            }
            else if (item.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = (LabObjectChem)item;
            }
            else if (item.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = (LabObjectChem)item;
            }

            //实验室仪器设置自由放置不可以在桌子上放置物品
            for (int i = 0; i < item.labMenu.iCount; i++)
            {
                if (null != item.labMenu.gmeItem[i])
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
            }
            for (int i = 0; i < 2; i++)
            {
                if (null != item.labMenu.gmeItem[i])
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
            }

        }
        labShiGuan_1.chemContainer.AddYP("NaOH", 0.6f);
        labShiGuan_1.chemContainer.AddYP("H2O(l)", 0.015f);

        labShiGuan_2.chemContainer.AddYP("NaOH", 0.6f);

        labShiGuan_3.chemContainer.AddYP("NaOH", 0.6f);
        labShiGuan_3.chemContainer.AddYP("H2O(l)", 0.015f);

        labXiKouPing.chemContainer.AddYP("JL2GUAN3SHUI3", 0.04f);

        labGuangKouPing.chemContainer.AddYP("CuSO4", 0.072f);

        labXiKouPing.chemContainer.AddYP("NaOH", 1.5f);

        labGuangKouPing.isMenuEnable = false;



        Lab3D.mouseState = MouseState.None;//实验室仪器恢复悬停检测模式为正常；
        // Defaults for the restart button; the language switch below may replace the text.
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["0"];
    #region texts
        //语言版本
        switch (Lab3D.languageClass)
        {
            case 7://韩文
            case 6://日文
                Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.21f, -0.53f);
                Lab3D.labScene.initfieldOfView1 = 60;
                Lab3D.labScene.backGroundColor1 = new Color(0.31372549f, 0.31372549f, 0.31372549f);
                goto case 2;
            case 2://日文版
                buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
                goto case 1;
            case 1://泰文,阿拉伯语

                Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.19f, 0);
                goto case 0;
            case 0://中文版，
                buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["103"];
                break;
            case 3://英语(English)
                Lab3D.titleNamePY = "JINXISHUIZHAZHUANG";
                break;
            default:
                break;
        }
        Lab3D.currentSceneTitleName = "玻璃仪器气密性检查";
        Lab3D.currentSceneNotesName = "氮气氛围中，烧杯中水先变蓝后褪色";
#endregion
        // Non-VR runs skip the VR eye camera setup.
        if (Lab3D.nonVR)
            return;

        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera (eye)").GetComponent<Camera>(), 1);

    }

    void Update()
    {
        // Once the accumulated time passes 0.1 s it resets, and each tube is updated with its own
        // isZhenDang slot, passed by ref so the state persists.
        time_ZhenDang += Time.deltaTime;
        if (time_ZhenDang > 0.1f)
        {
            time_ZhenDang = 0;
            JingShui(labShiGuan_1, ref isZhenDang[0]);
            JingShui(labShiGuan_2, ref isZhenDang[1]);
            JingShui(labShiGuan_3, ref isZhenDang[2]);
        }
    }
    /// <summary>
    /// State 0 becomes 1 once there is solid volume or JL2GUAN3SHUI3 is present, and becomes 2
    /// while the container reports shaking. The state is never lowered. Tubes without water are
    /// skipped.
    /// </summary>
    void JingShui(LabObjectChem labObj, ref int zhenDang)
    {
        int i1 = labObj.chemContainer.GetYPIndex("H2O(l)");
        if (i1 == -1)
            return;

        //是否是反应之前的状态
        if (labObj.labRongQi.solidV > 0.0f || labObj.chemContainer.GetYPIndex("JL2GUAN3SHUI3") != -1)
        {
            if (zhenDang == 0)
                zhenDang = 1;
            if (labObj.labRongQi.isZhenDang)
                zhenDang = 2;
        }

        if (zhenDang == 2)
        {
            if (labObj.labRongQi.solidV > 0.0f)
            {
                // Rates are per second multiplied by the current frame's deltaTime. For example, a
                // deltaTime of 0.02 removes 0.0004 water, adds 0.00008 precipitate and removes
                // 0.00003 CuSO4.
                labObj.chemContainer.yp_mol[i1] -= Time.deltaTime * 0.02f;
                // Precipitate grows only while water is positive; water itself is not clamped at
                // zero.
                if (labObj.chemContainer.yp_mol[i1] > 0.0f)
                    labObj.chemContainer.chendian_mol_add[i1] += Time.deltaTime * 0.004f;
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CuSO4")] -= Time.deltaTime * 0.0015f;
            }

            int jjj = labObj.chemContainer.GetYPIndex("JL2GUAN3SHUI3");
            if (jjj != -1 && labObj.chemContainer.yp_mol[jjj] > 0.0f)
            {
                labObj.chemContainer.yp_mol[i1] -= Time.deltaTime * 0.01f;
                if (labObj.chemContainer.yp_mol[i1] > 0.0f)
                    labObj.chemContainer.chendian_mol_add[i1] += Time.deltaTime * 0.0015f;
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("JL2GUAN3SHUI3")] -= Time.deltaTime * 0.001f;
            }
        }
        else if (zhenDang == 1)
        {
            // The unshaken state follows the same pattern at slower rates, for example 0.004 water
            // per second instead of 0.01.
            int jjj = labObj.chemContainer.GetYPIndex("JL2GUAN3SHUI3");
            if (jjj != -1 && labObj.chemContainer.yp_mol[jjj] > 0.0f)
            {
                labObj.chemContainer.yp_mol[i1] -= Time.deltaTime * 0.004f;
                if (labObj.chemContainer.yp_mol[i1] > 0.0f)
                    labObj.chemContainer.chendian_mol_add[i1] += Time.deltaTime * 0.000060f;
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("JL2GUAN3SHUI3")] -= Time.deltaTime * 0.00004f;
            }

            if (labObj.labRongQi.solidV > 0.0f)
            {
                labObj.chemContainer.yp_mol[i1] -= Time.deltaTime * 0.002f;
                if (labObj.chemContainer.yp_mol[i1] > 0.0f)
                    labObj.chemContainer.chendian_mol_add[i1] += Time.deltaTime * 0.000080f;
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("CuSO4")] -= Time.deltaTime * 0.00005f;
            }
        }
    }


    public void CXSY()
    {
        // Resets Lab3D before reloading the scene named in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    float time_ZhenDang = 0, preTime_ZhenDang;
    int[] isZhenDang = { 0, 0, 0, 0, 0 };
}
