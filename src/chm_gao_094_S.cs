/*
 * Holds the scene references and shared state for the electrolysis experiment and prepares them in
 * Start, before Update and the view toggles use them. Start finds the KI paper's lab object, the
 * tube meshes and their materials, the gas particle systems and the power supply component. It
 * also sets the camera and scene names and records the ion counts. CXSY reloads the scene to
 * restart, and CreatCl2 spawns the effect Update uses when a chloride pair reacts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class chm_gao_094_S : MonoBehaviour
{
    //所有模型
    public GameObject gmeCYing;
    public GameObject gmeCYang;
    public GameObject gmeUXingGuan;
    public GameObject gmeKITestPaper;

    //KI试纸模型
    private LabObjectChem labKITestPaper;

    //U型管
    private GameObject waterDown;
    private GameObject waterUpL; //上一个
    private GameObject waterUpR; //上二个
    private Material materialDown;
    private Material materialUpL;
    private Material materialUpR;

    private Color startColor;
    /// <summary>
    /// timer is the powered time driving the gas phases, tube tint and KI paper window; finalTime
    /// ends the Cl2 phase.
    /// </summary>
    private float timer, finalTime;

    //粒子
    private ParticleSystem psCl2;
    private ParticleSystem psO2;
    private ParticleSystem psH2;
    private Material materialCu;
    private Color cuColor;
    private float timerCu;
    public GameObject buttonCXSY;
    public GameObject buttonShowWeiGuan;
    public GameObject buttonHideWeiGuan;
    public GameObject gmeWeiGuan;
    public GameObject gmeDaoDianDianZi1;
    public GameObject gmeDaoDianDianZi2;

    private bool isShowWeiGuan;

    private GameObject gmeLabRoom;
    private GameObject gmeLabRoomSimple;
    private GameObject gmeBlackBoard;

    private Camera cameraMain;

    public GameObject gmeDianYuan;
    /// <summary>
    /// Its isON flag selects Update's branch every frame.
    /// </summary>
    chm_gao_XueShengDianYuan xueShengDianYuan_S;
    //开始电子流动
    private bool isFirstTD;

    private void Awake()
    {
        // Loading in Awake fills Lab3D.languagesDic before this object's Start reads button and
        // message text from it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    #region 镜头方位控制

    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);

    }

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Finds the lab object wrapping the KI paper so the view toggles can remove it from
        // Lab3D.labObjs and add it back.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeKITestPaper)
            {
                labKITestPaper = labObj as LabObjectChem;
            }
        }
        //U型管
        waterDown = Lab3D.GetChildGameObjectByName(gmeUXingGuan, "使用");
        // Reading renderer.material gives each renderer its own material instance, so Update's
        // tint changes affect only these tube meshes.
        startColor = waterDown.GetComponent<MeshRenderer>().material.color;//初始颜色
        waterUpL = Lab3D.GetChildGameObjectByName(gmeUXingGuan, "装置2");
        materialUpL = waterUpL.GetComponent<MeshRenderer>().material;
        waterUpR = Lab3D.GetChildGameObjectByName(gmeUXingGuan, "装置3");
        materialUpR = waterUpR.GetComponent<MeshRenderer>().material;

        materialDown = waterDown.GetComponent<MeshRenderer>().material;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.03f, 0.19f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.03f, 0.18f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("LabCamera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_094_ShiTi_CLin"; Lab3D.currentSceneNotesName = "chm_gao_094";
        Lab3D.currentSceneTitleName = "chm_gao_094_Title";

        Lab3D.titleNamePY = "lvlin";
        Lab3D.mouseState = MouseState.None;

        buttonShowWeiGuan.SetActive(false);
        gmeWeiGuan.SetActive(false);

        gmeDaoDianDianZi1.SetActive(false);
        gmeDaoDianDianZi2.SetActive(false);

        cameraMain = GameObject.Find("LabCamera").GetComponent<Camera>();

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["fp_fp_ce_15"];

        #region 氯气与铜
        //粒子
        psCl2 = Lab3D.GetChildGameObjectByName(gmeCYang, "Cl2").GetComponent<ParticleSystem>();
        psO2 = Lab3D.GetChildGameObjectByName(gmeCYang, "O2").GetComponent<ParticleSystem>();
        psH2 = Lab3D.GetChildGameObjectByName(gmeCYing, "Ha").GetComponent<ParticleSystem>();
        materialCu = Lab3D.GetChildGameObjectByName(gmeCYing, "Cu").GetComponent<MeshRenderer>().material;
        cuColor = materialCu.color;

        xueShengDianYuan_S = gmeDianYuan.GetComponent<chm_gao_XueShengDianYuan>();

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["fp_fuP_wt_5"], Lab3D.languagesDic["fp_fp_ce_6"]);

        #endregion

        // Counts are taken before any ion is hidden; the flag arrays must match the child counts
        // because Update indexes children by flag position.
        childCount_Cl = gmeClLiZis.transform.childCount;
        childCount_Cu = gmeCuLiZis.transform.childCount;
        isNeedDown_Cl = new bool[childCount_Cl];
        isNeedDown_Cu = new bool[childCount_Cu];
        buttonHideWeiGuan.SetActive(false);
    }

    /// <summary>
    /// 重新执行
    /// </summary>
    public void CXSY()
    {
        // Links are cleared and Lab3D reset before the scene named in Start is reloaded.
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }



    /// <summary>
    /// 氯气与铜反应
    /// </summary>
    #region 氯气与铜反应

    //氯气粒子
    public GameObject prefabsCl2;
    public GameObject gmeClLiZis;
    /// <summary>
    /// Chloride ions not yet reacted; Update lowers it by 2 per pair while the child count stays
    /// fixed.
    /// </summary>
    private int childCount_Cl;
    public GameObject gmePosCl1, gmePosCl2, gmeClAnima;
    //铜离子
    public GameObject gmeCuLiZis;
    /// <summary>
    /// Undeposited copper ions, lowered by 1 per deposit.
    /// </summary>
    private int childCount_Cu;
    public GameObject gmePosCu, gmePosCuEnd;
    //铜
    public GameObject gmeCus;
    //物冠
    public GameObject ePrefab;
    public GameObject gmeStarteFuPos, gmeEndFuPos;
    private float createTimer;
    /// <summary>
    /// Per-ion fall flags, index-aligned with the ion children, used while power is off.
    /// </summary>
    private bool[] isNeedDown_Cl;
    private bool[] isNeedDown_Cu;

    private float timeDown;
    private float timeSpeed;

    private void CreatCl2()
    {
        // Parenting under gmeClAnima lets HideWeiGuan remove every Cl2 effect by clearing that
        // container.
        GameObject go = Instantiate(prefabsCl2);
        go.transform.SetParent(gmeClAnima.transform);
    }


    #endregion
}
