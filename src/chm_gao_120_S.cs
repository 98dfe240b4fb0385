/*
 * Runs one chemistry lab scene. Start matches the scene's lab objects to the GameObject fields,
 * caches them and fills the beaker and reagent bottles with their starting contents. Update then
 * checks the pH paper, the power supply and the electrode wiring every frame. While the circuit
 * counts as linked, bubbles play at one electrode, and once the beaker's pH is between 5 and 6 or
 * enough time has passed, a group of psWuZi effects plays while the beaker's like110_850 amount is
 * drawn down. The bubble effect, the group, the drain rate and the WaterLevel position depend on
 * which terminal each electrode is linked to and on which side of the beaker YangJi stands.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_120_S : MonoBehaviour
{
    public GameObject gmeShaoBei;

    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;

    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;

    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;

    public GameObject gmeDianYuan;
    public GameObject gmeZhengJi;
    public GameObject gmeFuJi;
    public GameObject gmeYingJi;
    public GameObject gmeYangJi;

    public GameObject gmePHPaper;


    /// <summary>
    /// Filled in Start by matching each entry of Lab3D.labObjs against the GameObject fields above.
    /// Update reads the pH paper, beaker and electrode handles without null checks, so those
    /// objects must be found.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labShiJiPing1;
    private LabObjectChem labShiJiPingDiGuan1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;

    /// <summary>
    /// Update only compares these by reference with the electrodes' link partners, so the plain
    /// LabObject type is enough.
    /// </summary>
    private LabObject labZhengJi;
    private LabObject labFuJi;
    private LabObjectChem labYingJi;
    private LabObjectChem labYangJi;

    private LabObjectChem labPHPaper;

    chm_gao_XueShengDianYuan dianYuan_s;



    /// <summary>
    /// Assigned in the Inspector. Update plays them in blocks of eight by index (0–7, 8–15, 16–23,
    /// 24–31), chosen by wiring and side. Any element past index 31 is only ever stopped.
    /// </summary>
    public ParticleSystem[] psWuZi;
    /// <summary>
    /// Bubble effects from the Effects child of YangJi ([0]) and YingJi ([1]), set in Start.
    /// </summary>
    ParticleSystem[] psQiPaos = new ParticleSystem[2];

    GameObject FeOH;
    Material material;

    /// <summary>
    /// Seconds of linked time. It grows on every linked frame and is zeroed only on unlink while a
    /// psWuZi block was playing, so otherwise it carries over to the next connection.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Latches true once the clearing condition is met and is reset only together with timer.
    /// </summary>
    bool canClear = false;
    /// <summary>
    /// True while a psWuZi block runs, so the block is started once and not on every frame.
    /// </summary>
    bool isPlay = false;
    /// <summary>
    /// Stays 0 until the pH paper first reads between 5 and 6, then stays 1. It only gates the
    /// second instruction message.
    /// </summary>
    int state = 0;
    public GameObject buttonCXSY;

    // Use this for initialization
    void Awake () {
        Lab3D.environmentQiTi = "";
        // Languages are loaded in Awake, keyed by the active scene's name, so languagesDic is
        // filled before Start reads the button text and messages from it.
        Scene temp = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(temp.name);
	}
	
    /// <summary>
    /// Second-step texts, read once in Start and shown by Update when state moves to 1.
    /// </summary>
    string strStep2;
    string strBuZhou2;

	// Use this for initialization
	void Start () {
        // Camera values for view 1 are set first because initCamrea applies them to MainCamera.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.21f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.19f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.000f);

        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        // CXSY reloads this scene name, so changing it changes where a reset lands.
        Lab3D.currentSceneName = "chm_like000_init";
        Lab3D.currentSceneTitleName = "-Study  tool";
        Lab3D.currentSceneNotesName = "-Cite for force-break with a hydrogen-bond";
        Lab3D.titleNamePY = "-Study  tool";

        // Objects that match none of the fields are left untouched.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShaoBei)
            {
                // Every menu entry of the beaker is hidden.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml("like110_450", 80);
                labShaoBei.chemContainer.AddYP("like110_850", 0.08f);
                // The beaker's WaterLevel child. Update shifts it sideways to the side YangJi
                // stands on.
                FeOH = Lab3D.GetChildGameObjectByName(gmeShaoBei, "WaterLevel");
                material = FeOH.GetComponent<MeshRenderer>().material;
                labShaoBei.chemContainer.isHydrogenion = true;
            }
            else if (labObj.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = labObj as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("like110_450", 50);
                labShiJiPing1.chemContainer.AddYP("like110_750", 0.05f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = labObj as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("like110_450", 2);
                labShiJiPingDiGuan1.chemContainer.AddYP("like110_750", 0.002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml("like110_450", 50);
                labShiJiPing2.chemContainer.AddYP("like110_651", 0.0005f);
                labShiJiPing2.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP("like110_651", 0.00002f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("like110_450", 2);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml("like110_450", 50);
                labShiJiPing3.chemContainer.AddYP("", 0.0005f);
                labShiJiPing3.labRongQi.speedXiShuQD = 2;
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("like110_450", 2);
                labShiJiPingDiGuan3.chemContainer.AddYP("", 0.00002f);
            }
            else if (labObj.gmeObj == gmeZhengJi)
            {
                labZhengJi = labObj;
            }
            else if (labObj.gmeObj == gmeFuJi)
            {
                labFuJi = labObj;
            }
            else if (labObj.gmeObj == gmeYangJi)
            {
                labYangJi = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeYingJi)
            {
                labYingJi = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmePHPaper)
            {
                labPHPaper = labObj as LabObjectChem;
                // The paper's menu is switched off. Update only reads its pH.
                labPHPaper.isMenuEnable = false;
            }
        }

        // The lookup and GetComponent are chained without checks, so each electrode needs an
        // Effects child that carries a ParticleSystem.
        psQiPaos[0] = Lab3D.GetChildGameObjectByName(gmeYangJi, "Effects").GetComponent<ParticleSystem>();
        psQiPaos[1] = Lab3D.GetChildGameObjectByName(gmeYingJi, "Effects").GetComponent<ParticleSystem>();
        // Update reads isON from this component to know whether the supply is on.
        dianYuan_s = gmeDianYuan.GetComponent<chm_gao_XueShengDianYuan>();

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["tool_exp_reset"];

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["string_like025_0000"], Lab3D.languagesDic["string_like025_0001"]);

        strBuZhou2 = Lab3D.languagesDic["string_like110_0002"];
        strStep2 = Lab3D.languagesDic["string_like110_0001"];
        // Starting at None lets the ReLiu-layer terms in Update pass.
        Lab3D.mouseState = MouseState.None;
    }

	// Update is called once per frame
	void Update () {
        // The pH paper is polled only until it first reads 5–6, and the step-2 message is shown
        // once.
        if (state == 0)
        {
            if (labPHPaper.chemContainer.GetPH() >= 5 && labPHPaper.chemContainer.GetPH() <= 6)
            {
                state = 1;
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            }
        }

        // Every term must hold. Because && short-circuits, linkedBys[0] is read only after Count
        // == 1 is confirmed. A partner on the ReLiu layer counts as no link while Lab3D.mouseState
        // is anything other than None.
        bool isLinked = dianYuan_s.isON
            && labYingJi.chemContainer.parentLabObj != null
            && labYangJi.chemContainer.parentLabObj != null
            && labYingJi.chemContainer.isInParentLiquid
            && labYangJi.chemContainer.isInParentLiquid
            && labYingJi.linkedBys.Count == 1
            && !(Lab3D.FindLabObjectByGuid(labYingJi.linkedBys[0].linkByGuid).gmeObj.layer == LayerMask.NameToLayer("ReLiu") && Lab3D.mouseState != MouseState.None)
            && labYangJi.linkedBys.Count == 1
            && !(Lab3D.FindLabObjectByGuid(labYangJi.linkedBys[0].linkByGuid).gmeObj.layer == LayerMask.NameToLayer("ReLiu") && Lab3D.mouseState != MouseState.None);

        // On unlink both bubble effects are stopped. Timer, canClear and the psWuZi block are
        // reset only if that block was playing.
        if (!isLinked)
        {
            foreach (ParticleSystem ps in psQiPaos)
            {
                if (ps.isPlaying)
                {
                    ps.Stop();
                }
            }

            if (isPlay)
            {
                isPlay = false;
                timer = 0;
                canClear = false;
                foreach (ParticleSystem ps in psWuZi)
                {
                    if (ps.isPlaying)
                    {
                        ps.Stop();
                    }
                }
            }
            return;
        }

        // YingJi on FuJi and YangJi on ZhengJi take this branch. Any other pairing that passes
        // isLinked, the reverse included, takes the else branch.
        if (Lab3D.FindLabObjectByGuid(labYingJi.linkedBys[0].linkByGuid) == labFuJi
            && Lab3D.FindLabObjectByGuid(labYangJi.linkedBys[0].linkByGuid) == labZhengJi)
        {
            if (!psQiPaos[1].isPlaying)
            {
                psQiPaos[1].Play();
            }
            timer += Time.deltaTime;

            // WaterLevel moves to x 0.007 when YangJi is right of the beaker and to -0.0069
            // otherwise.
            if (gmeYangJi.transform.position.x - gmeShaoBei.transform.position.x > 0)
            {
                FeOH.transform.localPosition = new Vector3(0.007f, 0.0261f, 0);
            }
            else
            {
                FeOH.transform.localPosition = new Vector3(-0.0069f, 0.0261f, 0);
            }

            // In this branch canClear latches as soon as the beaker's pH is in 5–6, or after 10
            // seconds of linked time whatever the pH.
            if (labShaoBei.chemContainer.GetPH() >= 5 && labShaoBei.chemContainer.GetPH() <= 6)
            {
                canClear = true;
            }
            else if (timer >= 10)
            {
                canClear = true;
            }

            if (canClear)
            {
                // The index from GetYPIndex reads yp_mol directly. When the amount is no longer
                // positive, draining stops and the running block is stopped.
                if (labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("like110_850")] > 0)
                {
                    if (!isPlay)
                    {
                        // With YangJi left of the beaker, indices 0–7 play. Otherwise indices 8–15
                        // play, and a YangJi exactly level with the beaker takes this second case.
                        for (int i = 0; i < psWuZi.Length; i++)
                        {
                            if (gmeYangJi.transform.position.x - gmeShaoBei.transform.position.x < 0)
                            {
                                if (i < 8) psWuZi[i].Play();
                                else psWuZi[i].Stop();
                            }
                            else
                            {
                                if (i <= 7 || i >= 16) psWuZi[i].Stop();
                                else psWuZi[i].Play();
                            }
                        }
                        isPlay = true;
                    }
                    // The step asked for is -0.0008 times the frame seconds, so 0.0008 per second.
                    // Against the 0.08 added in Start, that is about 100 seconds of clearing, four
                    // times the rate of the other branch.
                    labShaoBei.chemContainer.AddYP("like110_850", -0.0008f * Time.deltaTime);
                }
                else if (isPlay)
                {
                    isPlay = false;
                    for (int i = 0; i < psWuZi.Length; i++)
                    {
                        psWuZi[i].Stop();
                    }
                }
            }
        }
        else
        {
            // In this branch the bubbles play at YangJi.
            if (!psQiPaos[0].isPlaying)
            {
                psQiPaos[0].Play();
            }
            timer += Time.deltaTime;

            // Even inside pH 5–6 this branch waits more than 2 seconds. Outside that range it
            // waits more than 10. For example, pH 5.5 at timer 1.5 leaves canClear false until the
            // timer passes 2.
            if (labShaoBei.chemContainer.GetPH() >= 5 && labShaoBei.chemContainer.GetPH() <= 6)
            {
                if (timer > 2)
                {
                    canClear = true;
                }
            }
            else if (timer > 10)
            {
                canClear = true;
            }

            if (canClear)
            {
                if (labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("like110_850")] > 0)
                {
                    if (!isPlay)
                    {
                        isPlay = true;
                        // The blocks here are 16–23 when YangJi is left of the beaker and 24–31
                        // otherwise.
                        for (int i = 0; i < psWuZi.Length; i++)
                        {
                            if (gmeYangJi.transform.position.x - gmeShaoBei.transform.position.x < 0)
                            {
                                if (i <= 15 || i >= 24) psWuZi[i].Stop();
                                else psWuZi[i].Play();
                            }
                            else
                            {
                                if (i <= 23 || i >= 32) psWuZi[i].Stop();
                                else psWuZi[i].Play();
                            }
                        }
                    }
                    // At 0.0002 per second, the 0.08 from Start needs about 400 seconds.
                    labShaoBei.chemContainer.AddYP("like110_850", -0.0002f * Time.deltaTime);
                }
                else if (isPlay)
                {
                    isPlay = false;
                    for (int i = 0; i < psWuZi.Length; i++)
                    {
                        psWuZi[i].Stop();
                    }
                }
            }
        }
    }
    //重置实验
    public void CXSY()
    {
        // Links are removed and Init1 runs before the load. The scene loaded is currentSceneName
        // as set in Start, not necessarily the active scene.
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
