/*
 * Runs one chemistry lab scene. Awake loads the scene's language table, and Start then sets up the
 * camera, fills each matched lab container with its starting reagents, hides some menu entries and
 * caches localized strings. Each frame, Update sets the second tube's reaction speed from whether
 * it is being shaken and moves a step counter forward to show hint messages, while LateUpdate
 * fades the liquid colour in each tube. CXSY clears links and reloads the scene to restart it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_024_S : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // This must run before Start, because Start reads Lab3D.languagesDic for the button label
        // and all the messages.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.19f, -0.42f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.17f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        // CXSY reloads the scene from this value, so it has to match the scene's build path.
        Lab3D.currentSceneName = "chmGao/chm_gao_024_S";
        Lab3D.currentSceneTitleName = "chmGao/chm_gao_DengXinShiYan";
        Lab3D.currentSceneNotesName = "chmGao/chm_gao_24_TiShi";
        Lab3D.titleNamePY = "----------";
        this.buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        // Each lab object is matched by reference to the GameObjects set in the Inspector. A
        // container that no branch matches keeps its default menu and contents.
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == this.gmeShiGuan1)
            {
                // Starts at index 2, so menu entries 0 and 1 stay visible and every later entry is
                // hidden.
                for (int i = 2; i < labObject.labMenu.iCount; i++)
                {
                    labObject.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                // The `as` cast gives null if the object is not a LabObjectChem. Update and
                // LateUpdate use both tube references without a null check, so both tubes must be
                // matched here.
                this.labShiGuan1 = labObject as LabObjectChem;
                this.liquid1 = Lab3D.GetChildGameObjectByName(this.gmeShiGuan1, "Liquid3D");
            }
            else if (labObject.gmeObj == this.gmeShiGuan2)
            {
                for (int j = 3; j < labObject.labMenu.iCount; j++)
                {
                    labObject.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                this.labShiGuan2 = labObject as LabObjectChem;
                this.labShiGuan2.labRongQi.speedXiShuQD = 3f;
                this.labShiGuan2.chemContainer.AddYP("----------", 0.02f);
                this.labShiGuan2.chemContainer.AddYP_By_ml("7732-18-5", 10f);
                // This is the same resting rate that Update sets whenever the tube is not being
                // shaken.
                this.labShiGuan2.chemContainer.fanYingSpeed = 0.01f;
                this.liquid2 = Lab3D.GetChildGameObjectByName(this.gmeShiGuan2, "Liquid3D");
            }
            else if (labObject.gmeObj == this.gmeGuanKouPing)
            {
                // Sets every menu entry to state value 0, not just the entries after an offset as
                // the tube branches do.
                for (int k = 0; k < labObject.labMenu.iCount; k++)
                {
                    labObject.labMenu.iMenuState[k] = 0;
                }
                this.labGuanKouPing = labObject as LabObjectChem;
                this.labGuanKouPing.chemContainer.AddYP("----------", 3f);
            }
            else if (labObject.gmeObj == this.gmeShiJiPingKSCN)
            {
                for (int l = 0; l < labObject.labMenu.iCount; l++)
                {
                    labObject.labMenu.iMenuState[l] = 0;
                }
                this.labShiJiPingKSCN = labObject as LabObjectChem;
                this.labShiJiPingKSCN.chemContainer.AddYP("----------", 0.1f);
                this.labShiJiPingKSCN.chemContainer.AddYP_By_ml("7732-18-5", 50f);
            }
            else if (labObject.gmeObj == this.gmeShiJiPingDiGuanKSCN)
            {
                this.labShiJiPingDiGuanKSCN = labObject as LabObjectChem;
                this.labShiJiPingDiGuanKSCN.chemContainer.AddYP("----------", 0.004f);
                this.labShiJiPingDiGuanKSCN.chemContainer.AddYP_By_ml("7732-18-5", 2f);
            }
            else if (labObject.gmeObj == this.gmeShiJiPingLvShui)
            {
                for (int m = 0; m < labObject.labMenu.iCount; m++)
                {
                    labObject.labMenu.iMenuState[m] = 0;
                }
                this.labShiJiPingLvShui = labObject as LabObjectChem;
                this.labShiJiPingLvShui.chemContainer.AddYP("7732-18-5", 1f);
                this.labShiJiPingLvShui.chemContainer.AddYP_By_ml("7732-18-5", 50f);
            }
            else if (labObject.gmeObj == this.gmeShiJiPingDiGuanLvShui)
            {
                this.labShiJiPingDiGuanLvShui = labObject as LabObjectChem;
                this.labShiJiPingDiGuanLvShui.chemContainer.AddYP("7732-18-5", 0.4f);
                this.labShiJiPingDiGuanLvShui.chemContainer.AddYP_By_ml("7732-18-5", 2f);
            }
        }
        this.buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chmGao/chm_gao_024_S_34"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chmGao/chm_gao_024_S_36"], Lab3D.languagesDic["chmGao/chm_gao_024_S_37"]);
        this.strHint = Lab3D.languagesDic["chmGao/chm_gao_024_S_17"];
        this.strBuZhou2 = Lab3D.languagesDic["----------"];
        this.strBuZhou3 = Lab3D.languagesDic["----------"];
        this.strStep2 = Lab3D.languagesDic["chmGao/chm_gao_024_S_19"];
        this.strStep3 = Lab3D.languagesDic["chmGao/chm_gao_024_S_20"];
        Lab3D.mouseState = MouseState.None;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        // A new colour tween starts only while no iTween component is on the liquid, so tweens are
        // not stacked one per frame while one is already running.
        if (this.labShiGuan1.chemContainer.GetYPIndex("7732-18-5") != -1 && this.liquid1.GetComponent<iTween>() == null)
        {
            iTween.ColorTo(this.liquid1, new Color(0.50980395f, 0f, 0f, 0.78431374f), 2f);
        }
        if (this.labShiGuan2.chemContainer.GetYPIndex("7732-18-5") != -1 && this.liquid2.GetComponent<iTween>() == null)
        {
            iTween.ColorTo(this.liquid2, new Color(0.50980395f, 0f, 0f, 0.78431374f), 2f);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // The reaction runs at 10 while the tube is shaken and falls back to 0.01 otherwise. The
        // value is rewritten every frame, so any rate set elsewhere is overwritten.
        if (this.labShiGuan2.labRongQi.isZhenDang)
        {
            this.labShiGuan2.chemContainer.fanYingSpeed = 10f;
        }
        else
        {
            this.labShiGuan2.chemContainer.fanYingSpeed = 0.01f;
        }
        // state moves only forward, 0 to 1 to 2. Each message is shown once, when its step is
        // reached.
        if (this.labShiGuan2.chemContainer.GetYPIndex("----------") != -1 && this.state == 0 && this.labShiGuan2.labRongQi.isZhenDang)
        {
            _MessageTiShi_S._instance.ShowMessage(this.strStep2, this.strBuZhou2);
            this.state = 1;
        }
        // This check follows the one above in the same frame. If both conditions already hold,
        // state can go from 0 to 2 in a single Update.
        if (this.state == 1 && this.labShiGuan2.chemContainer.GetYPIndex("----------") != -1)
        {
            _MessageTiShi_S._instance.ShowMessage(this.strStep3, this.strBuZhou3);
            this.state = 2;
        }
        if (this.labShiGuan1.chemContainer.GetYPIndex("----------") != -1)
        {
            // Masses at or below 1E-05 count as absent. Otherwise the warning is requested again
            // on every frame while the amount stays above that threshold.
            if (this.labShiGuan1.chemContainer.yp_zhiliang[this.labShiGuan1.chemContainer.GetYPIndex("----------")] > 1E-05f)
            {
                WaringMessage._instance.ShowWarningMesssage(this.strHint, 0, 3f);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Links are removed and Lab3D is reset before the reload, so the new scene starts from
        // fresh shared state.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public GameObject gmeShiGuan1;

    public GameObject gmeShiGuan2;

    public GameObject gmeGuanKouPing;

    public GameObject gmeShiJiPingKSCN;

    public GameObject gmeShiJiPingDiGuanKSCN;

    public GameObject gmeShiJiPingLvShui;

    public GameObject gmeShiJiPingDiGuanLvShui;

    public GameObject gmeShiGuanZhiJia;

    private LabObjectChem labShiGuan1;

    private LabObjectChem labShiGuan2;

    private LabObjectChem labGuanKouPing;

    private LabObjectChem labShiJiPingKSCN;

    private LabObjectChem labShiJiPingDiGuanKSCN;

    private LabObjectChem labShiJiPingLvShui;

    private LabObjectChem labShiJiPingDiGuanLvShui;

    /// <summary>
    /// Step counter for the hint sequence: 0 at start, 1 after the first step message, 2 after the
    /// second.
    /// </summary>
    private int state;

    private bool noHaveFeSCN1;

    private bool noHaveFeSCN2;

    /// <summary>
    /// The child named "Liquid3D" under the first tube, set in Start. LateUpdate tweens its colour.
    /// </summary>
    private GameObject liquid1;

    private GameObject liquid2;

    public GameObject buttonCXSY;

    /// <summary>
    /// Localized strings are cached in Start so that Update does not look them up in the dictionary
    /// every frame.
    /// </summary>
    private string strHint;

    private string strStep2;

    private string strStep3;

    private string strBuZhou2;

    private string strBuZhou3;
}
