/*
 * Runs one Unity lab scene built from shared Lab3D containers: a beaker, labLiangTong,
 * labLiangTong2, four ShiJiPing containers, a glass rod and two gmeWenDuJi probes. Awake registers
 * the singleton and loads the scene's language table. Start links each scene GameObject to its lab
 * wrapper, fills the ShiJiPing containers, hides menu entries and shows the first step text.
 * Update runs every frame: it shows step messages according to istate, toggles stirring and
 * reaction speed in the beaker, and hides the _LiangTong_S readouts while a probe sits in them.
 * Click_TableMove slides a UI panel up or down with a coroutine, and CXSY reloads the RePlayMenu
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class chm_gao_043_S : MonoBehaviour
{
    /// <summary>
    /// Only the first instance's Awake sets this; a later instance leaves it pointing at the first
    /// one.
    /// </summary>
    public static chm_gao_043_S _instance;

    public GameObject gmeShaobei;
    public GameObject gmeLiangTong;
    public GameObject gmeLiangTong2;
    public GameObject gmeShiJiPingHCl;
    public GameObject gmeShiJiPingDiGuanHCl;
    public GameObject gmeShiJiPingNaOH;
    public GameObject gmeShiJiPingDiGuanNaOH;
    public GameObject gmeShiGuanZhiJia;

    public GameObject gmeBoLiBang;
    public GameObject gmeWenDuJi;
    public GameObject gmeWenDuJi2;
    LabObjectChem labShaoBei;
    LabObjectChem labLiangTong;
    LabObjectChem labLiangTong2;
    LabObjectChem labShiJiPingHCl;
    LabObjectChem labShiJiPingNaOH;
    LabObjectChem labShiJiPingDiGuanHCl;
    LabObjectChem labShiJiPingDiGuanNaOH;
    LabObjectChem labBoLiBang;
    LabObject labWenDuJi;
    LabObject labWenDuJi2;


    _LiangTong_S liangTong_1;
    _LiangTong_S liangTong_2;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // Languages must be loaded here, because Start reads Lab3D.languagesDic for every label
        // and message, and Awake runs before Start.
        Lab3D.environmentQiTi = 8f.ToString();
        Scene activeScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(activeScene.name);
    }

    /// <summary>
    /// Written by WorldPositionInWitchRongQi each frame for gmeWenDuJi (the "2" pair for
    /// gmeWenDuJi2), then compared against -0.005 in Update.
    /// </summary>
    float fWaterDistance;
    LabObjectChem tmpLabObj;
    float fWaterDistance2;
    LabObjectChem tmpLabObj2;
    /// <summary>
    /// Update reads this every frame: 1 shows the step 2 text and 2 shows the step 3 text, while
    /// any other value shows nothing from here. This class never changes it after the initial 0.
    /// </summary>
    public int istate = 0;
    GameObject boLiBangInShaoBei;
    /// <summary>
    /// Beaker liquid volume seen last frame; any difference from it is treated as a volume change,
    /// which turns stirring on.
    /// </summary>
    float shaoBeiml;

    public GameObject buttonCXSY;

    void Start()
    {
        // Camera slot 1 is filled in before initCamrea is called with index 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.2f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.16f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("SceneCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "RePlayMenu";
        Lab3D.currentSceneTitleName = "sceneTitle";
        Lab3D.currentSceneNotesName = "sceneNotes";
        Lab3D.titleNamePY = "titlePY";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        // Each lab object is matched by reference against the assigned GameObjects. The as cast
        // leaves a field null if the matched object is not a LabObjectChem.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaobei)
            {
                labShaoBei = labObj as LabObjectChem;
                // Every beaker menu entry is hidden, while the containers below keep entries 0 and
                // 1 and start hiding from index 2.
                for (int i = 0; i < labShaoBei.labMenu.iCount; i++) { labShaoBei.labMenu.iMenuState[i] = (int)EnumMenuState.Hide; }
                boLiBangInShaoBei = Lab3D.GetChildGameObjectByName(gmeShaobei, "boLiBang");
                // The rod inside the beaker starts hidden; Update shows it only while the beaker's
                // volume is changing.
                boLiBangInShaoBei.SetActive(false);
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                labLiangTong2 = labObj as LabObjectChem;
                for (int i = 2; i < labLiangTong2.labMenu.iCount; i++) { labLiangTong2.labMenu.iMenuState[i] = (int)EnumMenuState.Hide; }
                labLiangTong2.labRongQi.speedXiShuQD = 5f;
				liangTong_2 = gmeLiangTong2.GetComponent<_LiangTong_S>();
            }
			else if(labObj.gmeObj == gmeLiangTong)
			{
				labLiangTong = labObj as LabObjectChem;
				for (int i = 2; i < labLiangTong.labMenu.iCount; i++) { labLiangTong.labMenu.iMenuState[i] = (int)EnumMenuState.Hide; }
                labLiangTong.labRongQi.speedXiShuQD = 5f;
				liangTong_1 = gmeLiangTong.GetComponent<_LiangTong_S>();
			}

				else if (labObj.gmeObj == gmeShiJiPingHCl)
			{
				labShiJiPingHCl = labObj as LabObjectChem;
				for (int i = 2; i < labShiJiPingHCl.labMenu.iCount; i++) { labShiJiPingHCl.labMenu.iMenuState[i] = 0; }

                // Each of these two containers starts with 0.1 of its first listed item and 50 ml
                // of its second. The DiGuan containers below get 0.004 and 2 ml of the same two
                // list slots.
                labShiJiPingHCl.chemContainer.AddYP(labShiJiPingHCl.chemContainer.yao_Pin_List[0], 0.1f);
                labShiJiPingHCl.chemContainer.AddYP_By_ml(labShiJiPingHCl.chemContainer.yao_Pin_List[1], 50);
                labShiJiPingHCl.labRongQi.speedXiShuQD = 2f;
            }
			else if (labObj.gmeObj == gmeShiJiPingNaOH)
			{
				labShiJiPingNaOH = labObj as LabObjectChem;
				for (int i = 2; i < labShiJiPingNaOH.labMenu.iCount; i++) { labShiJiPingNaOH.labMenu.iMenuState[i] = 0; }

                labShiJiPingNaOH.chemContainer.AddYP(labShiJiPingNaOH.chemContainer.yao_Pin_List[0], 0.1f);
                labShiJiPingNaOH.chemContainer.AddYP_By_ml(labShiJiPingNaOH.chemContainer.yao_Pin_List[1], 50);
                labShiJiPingNaOH.labRongQi.speedXiShuQD = 2f;
            }
            else if(labObj.gmeObj == gmeShiJiPingDiGuanHCl)
            {
                labShiJiPingDiGuanHCl = labObj as LabObjectChem;

                labShiJiPingDiGuanHCl.chemContainer.AddYP(labShiJiPingDiGuanHCl.chemContainer.yao_Pin_List[0], 0.004f);
                labShiJiPingDiGuanHCl.chemContainer.AddYP_By_ml(labShiJiPingDiGuanHCl.chemContainer.yao_Pin_List[1], 2);
            }
            else if(labObj.gmeObj == gmeShiJiPingDiGuanNaOH)
            {
                labShiJiPingDiGuanNaOH = labObj as LabObjectChem;

                labShiJiPingDiGuanNaOH.chemContainer.AddYP(labShiJiPingDiGuanNaOH.chemContainer.yao_Pin_List[0], 0.004f);
                labShiJiPingDiGuanNaOH.chemContainer.AddYP_By_ml(labShiJiPingDiGuanNaOH.chemContainer.yao_Pin_List[1], 2);
            }
			else if (labObj.gmeObj == gmeBoLiBang)
			{
				labBoLiBang = labObj as LabObjectChem;
			}
		}


        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["008"];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["strStep1"], Lab3D.languagesDic["strBuZhou1"]);
        strBuZhou2 = Lab3D.languagesDic["strBuZhou2"];
        strBuZhou3 = Lab3D.languagesDic["strBuZhou3"];
        strStep2 = Lab3D.languagesDic["strStep2"];
        strStep3 = Lab3D.languagesDic["strStep3"];
        textHCl.text = Lab3D.languagesDic["textHCl"] + "";
        textNaOH.text = Lab3D.languagesDic["textNaOH"] + "";
        textZhongHe.text = Lab3D.languagesDic["textZhongHe"] + "";
        Lab3D.mouseState = MouseState.None;
    }

    public Text textHCl, textNaOH, textZhongHe;

    bool isThere;
    public RectTransform plane_Table;
    public TableState tableState;
    Coroutine coro_Table;
    /// <summary>
    /// Slides plane_Table at 800 units per second between y = -82 and y = -22, and flips tableState
    /// only on arrival. For example, the full 60-unit trip takes about 0.075 s. The assignment
    /// after each loop snaps any overshoot from the last frame step onto the exact end value.
    /// </summary>
    IEnumerator TableMove()
    {
        switch (tableState)
        {
            case TableState.down:
                while (plane_Table.anchoredPosition.y < -22)
                {
                    plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800);
                    yield return new WaitForEndOfFrame();
                }
                plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -22);
                tableState = TableState.up;
                break;
            case TableState.up:
                while (plane_Table.anchoredPosition.y > -82)
                {
                    plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800);
                    yield return new WaitForEndOfFrame();
                }
                plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -82);
                tableState = TableState.down;
                break;
        }
        // Cleared so that Click_TableMove sees no move running.
        coro_Table = null;
    }
    string strStep2, strStep3;
    string strBuZhou2, strBuZhou3;

    void Update()
    {
        if (istate == 1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
        if (istate == 2)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
        }

        // The stirring logic runs only while the beaker holds both items "15" and "16". Otherwise
        // isJiaoBan is left as it was.
        if (labShaoBei.chemContainer.GetYPIndex("15") != -1 && labShaoBei.chemContainer.GetYPIndex("16") != -1)
        {
            // Any volume change since last frame hides the loose rod by moving it to y = 1000,
            // shows the rod inside the beaker and turns stirring on. On the first frame with no
            // change this is reversed, and isThere makes sure the loose rod is put back at y =
            // 0.002 only once.
            if (labShaoBei.chemContainer.all_yeti_tiji != shaoBeiml)
            {
                gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000, gmeBoLiBang.transform.position.z);
                isThere = true;
                boLiBangInShaoBei.SetActive(true);
                shaoBeiml = labShaoBei.chemContainer.all_yeti_tiji;
                labShaoBei.labRongQi.isJiaoBan = true;
            }
            else
            {
                boLiBangInShaoBei.SetActive(false);
                if (isThere)
                {
                    gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 0.002f, gmeBoLiBang.transform.position.z);
                    isThere = false;
                }
                labShaoBei.labRongQi.isJiaoBan = false;
            }
        }

        // Stirring makes the beaker react 1000 times faster, at speed 1 against 0.001.
        if (labShaoBei.labRongQi.isJiaoBan)
        {
            labShaoBei.chemContainer.fanYingSpeed = 1f;
        }
        else
        {
            labShaoBei.chemContainer.fanYingSpeed = 0.001f;
        }
        // Both flags reset every frame, so a flag stays false only while a probe is still inside.
        // Either of the two probes can clear either flag.
        liangTong_1.CanShow = true;
        liangTong_2.CanShow = true;

        tmpLabObj = LabRongQi.WorldPositionInWitchRongQi(gmeWenDuJi.transform.position, out fWaterDistance);
        if (tmpLabObj == labLiangTong)
        {
            // -0.005 is the threshold on the distance reported for that container; a value at or
            // above it leaves the readout shown.
            if (fWaterDistance < -0.005f)
            {
                liangTong_1.CanShow = false;
            }
        }
        else if (tmpLabObj == labLiangTong2)
        {
            if (fWaterDistance < -0.005f)
            {
                liangTong_2.CanShow = false;
            }
        }

        tmpLabObj2 = LabRongQi.WorldPositionInWitchRongQi(gmeWenDuJi2.transform.position, out fWaterDistance2);
        if (tmpLabObj2 == labLiangTong)
        {
            if (fWaterDistance2 < -0.005f)
            {
                liangTong_1.CanShow = false;
            }
        }
        else if (tmpLabObj2 == labLiangTong2)
        {
            if (fWaterDistance2 < -0.005f)
            {
                liangTong_2.CanShow = false;
            }
        }
    }

    /// <summary>
    /// Clears Lab3D links and re-initialises Lab3D before loading the RePlayMenu scene.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("RePlayMenu");
    }

    /// <summary>
    /// A running move is stopped before a new one starts. Because tableState flips only at the end,
    /// a click during a move restarts travel in the same direction from the current position.
    /// </summary>
    public void Click_TableMove()
    {
        if (coro_Table != null)
        {
            StopCoroutine(coro_Table);
        }
        coro_Table = StartCoroutine(TableMove());
    }

    public enum TableState
    {
        up,
        down
    }
}
