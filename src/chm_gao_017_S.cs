/*
 * Runs a chemistry experiment in which a test tube is filled with reagents and its liquid reacts
 * over time. Awake loads the scene's language table, and Start then reads the step texts from it,
 * sets up the camera, binds each lab object to its GameObject field and stocks its container.
 * Update moves the step state forward based on the match-stick script and the tube's contents.
 * While a reagent and water are both in the tube, Update also adds products every frame.
 * LateUpdate watches the tube for added KoH and, on a two-second timer, drains H2O2, fades the
 * liquid colour and removes the KoH.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_017_S : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static chm_gao_017_S _instance;

    public GameObject gmeShiGuan, gmeShiJiPingH2O, gmeShiJiPingDiGuanH2O, gmeShiJiPingFenTai, gmeShiJiPingDiGuanFenTai;
    public GameObject gmeMuTiao;

    //实验对象
    LabObjectChem labShiGuan;

    LabObjectChem labShiJiPingH2O, labShiJiPingDiGuanH2O, labShiJiPingFenTai;
    LabObjectChem labShiJiPingDiGuanFenTai;
    LabObjectChem labMuTiao;

    /// <summary>
    /// Latched true once the tube holds any H2O and never cleared in this class.
    /// </summary>
    bool creatO2;


    /// <summary>
    /// Experiment step: 0 means waiting, 1 means the stick's flame is out, and 2 means the reaction
    /// is running. This class writes only 1 and 2, and a value of 3 blocks the reaction in Update.
    /// </summary>
    public int iState;

    Material materialLiq;
    //按钮
    public GameObject buttonCXSY;

    //文件读取
    string strHint, strStep2, strStep3, strStep4;
    string strBuZhou2, strBuZhou3, strBuZhou4;

    /// <summary>
    /// Cached container indices, where -1 means not yet found, so LateUpdate looks them up again
    /// each frame until the chemical exists.
    /// </summary>
    int index_FenTai = -1, index_H2O2 = -1;
    /// <summary>
    /// currentFenTai is the largest KoH amount seen since the last removal, and timer counts down
    /// from 2 seconds after each increase.
    /// </summary>
    float timer, currentFenTai;

    /// <summary>
    /// Only waits 0.1 seconds and changes no state.
    /// </summary>
    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }


    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // Must run before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start()
    {
        ///汉字初始化
        //提示读取
        strHint = Lab3D.languagesDic["as1"];

        //步骤读取
        strStep2 = Lab3D.languagesDic["as2"];
        strStep3 = Lab3D.languagesDic["as3"];
        strStep4 = Lab3D.languagesDic["as4"];

        //控制说明文字读取
        strBuZhou2 = Lab3D.languagesDic["as5"];
        strBuZhou3 = Lab3D.languagesDic["as6"];
        strBuZhou4 = Lab3D.languagesDic["as7"];
        ///


        Lab3D.labScene.initCameraPosition1 = new Vector3(0.07f, 0.26f, -0.54f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.07f, 0.22f, 0.00f);
        Lab3D.labScene.initfieldOfView1 = 60;

        //初始化场景背景
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);

        Lab3D.labScene.initCamrea(GameObject.Find("Camera_Lab").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "gao_017_制取氧气(氯酸钾)";
        Lab3D.currentSceneTitleName = "SceneTitle";
        Lab3D.currentSceneNotesName = "SceneNotes";
        Lab3D.titleNamePY = "TitlePY";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        Lab3D.mouseState = MouseState.None; //第一人称

        ///初始化
        int count = 0, count1 = 0;
        // Objects are matched by GameObject identity, so a field whose object is absent from
        // Lab3D.labObjs stays null.
        foreach (LabObject item in Lab3D.labObjs)  //只对labobj附加的实验对象
        {
            if (item.gmeObj == gmeShiGuan)
            {
                // Hides every menu entry of the test tube.
                for (count = 0; count < item.labMenu.iCount; count++)
                {
                    item.labMenu.iMenuState[count] = (int)EnumMenuState.Hide;
                }
                labShiGuan = item as LabObjectChem;
                labShiGuan.chemContainer.AddYP("ShiJi", 0.05f);
            }
            else if (item.gmeObj == gmeShiJiPingH2O)
            {
                // Starts at 2, so the water bottle's first two menu entries keep their state.
                for (count1 = 2; count1 < item.labMenu.iCount; count1++)
                {
                    item.labMenu.iMenuState[count1] = (int)EnumMenuState.Hide;
                }
                labShiJiPingH2O = item as LabObjectChem;
                labShiJiPingH2O.chemContainer.AddYP("H2O", 2f);
            }

            else if (item.gmeObj == gmeShiJiPingDiGuanFenTai)
            {
                labShiJiPingDiGuanFenTai = item as LabObjectChem;
                labShiJiPingDiGuanFenTai.chemContainer.AddYP_By_ml("H2O", 1f);
                labShiJiPingDiGuanFenTai.chemContainer.AddYP("KoH", 0.01f);
            }
            else if (item.gmeObj == gmeShiJiPingDiGuanH2O)
            {
                labShiJiPingDiGuanH2O = item as LabObjectChem;
                labShiJiPingDiGuanH2O.chemContainer.AddYP_By_ml("H2O", 2.9f);
            }

            else if (item.gmeObj == gmeShiJiPingFenTai)
            {
                labShiJiPingFenTai = item as LabObjectChem;

                #region 加物品

                labShiJiPingFenTai.chemContainer.AddYP("H2O", 2f);
                labShiJiPingFenTai.chemContainer.AddYP("KoH", 2f);
                labShiJiPingFenTai.isMenuEnable = false;
                #endregion
            }
            else if (item.gmeObj == gmeMuTiao)
            {
                labMuTiao = item as LabObjectChem;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["buttonreset"];
        ///显示提示
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["as8"], Lab3D.languagesDic["as9"]);

        // Reading .material gives the renderer its own material instance, so colour changes affect
        // only this tube's liquid.
        materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan, "YeTi").GetComponent<MeshRenderer>().material;
    }

    //更新药品加载
    void LateUpdate()
    {
        if (index_FenTai == -1)
        {
            index_FenTai = labShiGuan.chemContainer.GetYPIndex("KoH");
        }
        if (index_H2O2 == -1)
        {
            index_H2O2 = labShiGuan.chemContainer.GetYPIndex("H2O2");
        }

        // Nothing happens until the tube holds O2 and the KoH index has been found.
        if (labShiGuan.chemContainer.GetYPIndex("O2") == -1 || index_FenTai == -1)
        {
            return;
        }

        // Any new KoH restarts the two-second timer and skips the frame. For example, adding 0.01
        // sets currentFenTai to 0.01 and timer to 2.
        if (labShiGuan.chemContainer.yp_mol[index_FenTai] > currentFenTai)
        {
            currentFenTai = labShiGuan.chemContainer.yp_mol[index_FenTai];
            timer = 2f;
            return;
        }

        if (index_H2O2 == -1)
        {
            return;
        }

        //开启反应
        if (labShiGuan.chemContainer.yp_mol[index_H2O2] > 0)
        {
            timer -= Time.deltaTime;
            // For the first second the liquid keeps the full colour. In the second, H2O2 drains at
            // 0.001 per second, and Color.Lerp, which clamps its factor, fades from the full
            // colour at timer 1 to the pale colour at timer 0.
            if (timer <= 1f)
            {
                labShiGuan.chemContainer.AddYP("H2O2", -0.001f * Time.deltaTime);
                materialLiq.color = Color.Lerp(new Color(184f / 255f, 198f / 255f, 204f / 255f, 50f / 255f), new Color(150f / 255f, 0f / 255f, 115f / 255f, 144f / 255f), timer);
                // At timer 0 the recorded KoH is removed and currentFenTai is reset, so a later
                // addition starts a new cycle.
                if (timer <= 0f && currentFenTai > 0)
                {
                    labShiGuan.chemContainer.AddYP("KoH", -currentFenTai);
                    currentFenTai = 0f;
                }
            }
            else
            {
                materialLiq.color = new Color(150f / 255f, 0f / 255f, 115f / 255f, 144f / 255f);
            }
        }
        else
        {
            // With no H2O2 left, the colour still follows the timer, which no longer counts down
            // here.
            materialLiq.color = Color.Lerp(new Color(184f / 255f, 198f / 255f, 204f / 255f, 50f / 255f), new Color(150f / 255f, 0f / 255f, 115f / 255f, 144f / 255f), timer);
        }
    }




    // Update is called once per frame
    private void Update()
    {
        // The message for the current step is shown again every frame.
        if (iState == 1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
        else if (iState == 2)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
        }
        else if (iState == 3)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
        }

        ///等待状态
        if (gmeMuTiao.GetComponent<chm_gao_017_MuTiao_S>().iDianRanState == 2
            && gmeMuTiao.GetComponent<chm_gao_017_MuTiao_S>().gmeFire.GetComponent<ParticleSystem>().startSize == 0
            && iState == 0)
        {
            // Reached only from step 0, once the stick reports state 2 and its flame particles
            // have zero start size.
            iState = 1;
        }

        // Scans every entry, so H2O anywhere in the container latches creatO2.
        for (int count = 0; count < labShiGuan.chemContainer.yp.Count; count++)
        {
            if (labShiGuan.chemContainer.yp[count].symbol == "H2O")
            {
                creatO2 = true;
            }
        }

        for (int count = 0; count < labShiGuan.chemContainer.yp.Count; count++)
        {
            // Applies once per matching entry. Amounts scale with Time.deltaTime, so O2 grows by
            // 10 per second of play.
            if (labShiGuan.chemContainer.yp[count].symbol == "ShiJi"
                && labShiGuan.chemContainer.yp_mol[count] > 0
                && creatO2
                && iState != 3)
            {
                iState = 2;
                WaringMessage._instance.ShowWarningMesssage(strHint, 0, 1000f);
                //更新药品
                labShiGuan.chemContainer.AddYP("KX2O2", 0.001f * Time.deltaTime);
                labShiGuan.chemContainer.AddYP("H2O2", 0.001f * Time.deltaTime);
                labShiGuan.chemContainer.AddYP("O2", 10f * Time.deltaTime);
            }
        }
    }


    public void CXSY()
    {
        // Clears links and resets Lab3D before reloading this scene by name, which runs Awake and
        // Start again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene("gao_017_制取氧气(氯酸钾)");
    }
}
