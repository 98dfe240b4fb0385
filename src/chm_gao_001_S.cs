/*
 * Runs a step-by-step lab scene for the 粗盐的提纯 experiment. Awake loads the language table, and
 * Start sets up the camera. Start then finds the LabObject wrapper for each object assigned in the
 * Inspector, fills some containers with starting contents and reads the step and hint strings.
 * Each frame, Update sets how fast NaCl precipitate forms or dissolves in gmeShaoBei100, then
 * moves the shared testStep counter from 0 to 4 as container masses, temperature and object states
 * meet each step's condition, and last calls ShowStepMessage to show the text for the current
 * step. CXSY clears scene links and reloads the scene to restart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_001_S : MonoBehaviour {

    //-----------------------组件 ↓---------------------------
    public GameObject gmeGuangKouPin;
    public GameObject gmeTuoPanTianPing;
    public GameObject gmeTieJiaTaiV;
    public GameObject gmeShaoBei100;
    public GameObject gmeShaoBei100LZ;
    public GameObject gmeShaoBei50GL;
    public GameObject gmeLvZhiPian_L;
    public GameObject gmeYaoChi;
    public GameObject gmeBoLiBangFree;
    public GameObject gmeZhengFaMin;
    public GameObject gmeLvZhi;
    public GameObject gmeJiaoTouDiGuan;
    public GameObject gmeLvZhiPian_N;
    public GameObject gmeLouDou;
    public GameObject gmeBoLiBang;


    //-----------------------组件 ↑---------------------------

    //-----------------------类 ↓---------------------------
    private LabObjectChem LabShaoBei100;
    private LabObjectChem LabGuangKouPin;
    private LabObjectChem LabLvZhiPian_L;
    private LabObjectChem LabYaoChi;
    private LabObjectChem LabBoLiBangFree;
    private LabObjectChem LabZhengFaMin;
    private LabObjectChem LabLvZhi;
    private LabObjectChem LabJiaoTouDiGuan;
    private LabObjectChem LabShaoBei100LZ;
    private LabObjectChem LabShaoBei50GL;
    private LabObjectChem LabLvZhiPian_N;
    private LabObjectChem LabLouDou;
    private LabObject LabBoLiBang;
    public LabObject labTieJiaTaiV;
    private LabObject LabTuoPanTianPing;
    private float chenDianXSCount;
    /// <summary>
    /// Particle system on the NaCl precipitate child of gmeShaoBei100. Its particleCount is the
    /// measure Update uses to cap and dissolve the precipitate.
    /// </summary>
    private ParticleSystem psShaoBeiChenDianTypeB;
    /// <summary>
    /// Script on gmeYaoChi. Step 0 sets its bIsStopSend once 3.95 or more of solid has gathered on
    /// gmeLvZhiPian_L.
    /// </summary>
    private chm_YaoChi_S_082 scriptStop;
    private float oldYaoChiNum;
    private float newYaoChiNum;
    private float olddeltYaoChiNum;
    private float newdeltYaoChiNum;
    public float remainCuYan;  //未溶解的粗盐
    public float dissolvingCuYan;   //正在溶解的粗盐
    public float JingYan_ZhiLiang;   //精盐的质量
    public float JingYan_ChanLv;       //精盐的产率
    //-----------------------类 ↑---------------------------


    private GameObject gmeBoLiBangJiaoBan;
    public Animator jiaoBanBoLiBang;
    /// <summary>
    /// Child "LiuShui" of gmeBoLiBangFree. Step 3 checks whether it is active when deciding to show
    /// strHint1.
    /// </summary>
    private GameObject gmeBoLiLiuShui;
    private GameObject gmeQDBoLi;
    /// <summary>
    /// Rod inside gmeZhengFaMin. Step 4 shows it while the dish holds liquid above 25 degrees.
    /// </summary>
    private GameObject gmeBoLiBangInZhengFaMin;

    public GameObject gmeYouMa;

    /// <summary>
    /// Current step, 0 through 4. Update runs the branch for this step, and ShowStepMessage shows
    /// text pair testStep + 1. Any other value skips all step logic and shows no message. Because
    /// the field is public, its serialized value is the starting step.
    /// </summary>
    public int testStep;
    private bool istest2firstshow = true;
    /// <summary>
    /// Mass of "粉染料" on gmeLvZhiPian_L, recorded when step 0 ends. Step 1 waits for that mass to
    /// drop by 3.4.
    /// </summary>
    private float fInitNaClMass = 0f;
    private float fZhiZhenRecord;

    public GameObject buttonCXSY;

    /// <summary>
    /// Hint texts from keys .10 to .12. Step 3 shows the first two as warnings, and step 4 shows
    /// the third.
    /// </summary>
    string strHint1 = "", strHint2 = "", strHint3 = "";
    /// <summary>
    /// Title and body pairs. strStepN and strBuZhouN come from keys 2(N-1) and 2N-1. For example,
    /// testStep 2 shows strStep3 and strBuZhou3, read from keys .4 and .5.
    /// </summary>
    string strStep1 = "", strStep2 = "", strStep3 = "", strStep4 = "", strStep5 = "",
           strBuZhou1 = "", strBuZhou2 = "", strBuZhou3 = "", strBuZhou4 = "", strBuZhou5= "";
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {

        // Start reads Lab3D.languagesDic, so the table for this scene name has to be loaded here
        // in Awake, which Unity runs before Start.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }
    // Use this for initialization
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // Sets view slot 1 and applies it to the camera found by the name Camera_vr_App.
        // GameObject.Find returns null when no object has that name.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.32f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.27f, 0.01f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera_vr_App").GetComponent<Camera>(), 1);

        // CXSY reloads the scene by this name, so it must match the scene's name in the build.
        Lab3D.currentSceneName = "chm_gao_001";
        Lab3D.currentSceneTitleName = "粗盐的提纯";
        Lab3D.currentSceneNotesName = "gao_001";
        Lab3D.titleNamePY = "gao_001";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        // Each entry's gmeObj is checked against the case guards in order, and only the first
        // guard that matches runs. Entries that match none are ignored.
        foreach (LabObject tmpIter in Lab3D.labObjs)
        {
            switch (tmpIter.gmeObj)
            {
                case var expression when expression == gmeBoLiBangFree:
                    LabBoLiBangFree = tmpIter as LabObjectChem;
                    gmeBoLiLiuShui = Lab3D.GetChildGameObjectByName(gmeBoLiBangFree, "LiuShui");
                    gmeQDBoLi = Lab3D.GetChildGameObjectByName(gmeBoLiBangFree, "QDBoLi1");
                    // Hides menu entry 0 of the free rod.
                    tmpIter.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                    break;
                case var expression when expression == gmeGuangKouPin:
                    LabGuangKouPin = tmpIter as LabObjectChem;
                    // Puts 1 of 粉染料 and 0.08 of 盐(NaCl) into gmeGuangKouPin and turns off its
                    // menu.
                    LabGuangKouPin.chemContainer.AddYP("粉染料", 1f);
                    LabGuangKouPin.chemContainer.AddYP("盐(NaCl)", 0.08f);
                    LabGuangKouPin.isMenuEnable = false;
                    break;
                case var expression when expression == gmeTuoPanTianPing:
                    LabTuoPanTianPing = tmpIter;
                    break;
                case var expression when expression == gmeTieJiaTaiV:
                    labTieJiaTaiV = tmpIter;
                    labTieJiaTaiV.intDates[0] = 0;
                    labTieJiaTaiV.intDates[1] = 1;
                    labTieJiaTaiV.intDates[2] = 0;
                    break;
                case var expression when expression == gmeShaoBei100:
                    LabShaoBei100 = tmpIter as LabObjectChem;
                    // The main beaker dissolves its contents at rate 0.0005 and starts with 10 ml
                    // of water. Its menu entries from index 2 upward are set to state 0, and
                    // entries 0 and 1 are left as they are.
                    LabShaoBei100.chemContainer.isDissolving = true;
                    LabShaoBei100.chemContainer.rongJieSpeed = 0.0005f;
                    LabShaoBei100.labRongQi.speedXiShuQD = 5f;
                    LabShaoBei100.chemContainer.AddYP_By_ml("H2O", 10);
                    psShaoBeiChenDianTypeB = Lab3D.GetChildGameObjectByName(gmeShaoBei100, "盐(NaCl)-chenDian").GetComponent<ParticleSystem>();
                    for (int i2 = 2; i2 < tmpIter.labMenu.iCount; i2++)
                    {
                        tmpIter.labMenu.iMenuState[i2] = 0;
                    }
                    break;
                case var expression when expression == gmeShaoBei100LZ:
                    LabShaoBei100LZ = tmpIter as LabObjectChem;
                    LabShaoBei100LZ.chemContainer.isDissolving = true;
                    LabShaoBei100LZ.chemContainer.rongJieSpeed = 0.0005f;
                    // Same setup for the second beaker, but it starts with 40 ml of water.
                    LabShaoBei100LZ.chemContainer.AddYP_By_ml("H2O", 40);
                    for (int i2 = 2; i2 < tmpIter.labMenu.iCount; i2++)
                    {
                        tmpIter.labMenu.iMenuState[i2] = 0;
                    }
                    break;
                case var expression when expression == gmeShaoBei50GL:
                    LabShaoBei50GL = tmpIter as LabObjectChem;
                    // Starts with no liquid added here. It collects the liquid that step 3 waits
                    // for.
                    LabShaoBei50GL.chemContainer.isDissolving = true;
                    for (int i2 = 2; i2 < tmpIter.labMenu.iCount; i2++)
                    {
                        tmpIter.labMenu.iMenuState[i2] = 0;
                    }
                    break;
                case var expression when expression == gmeLvZhiPian_L:
                    LabLvZhiPian_L = tmpIter as LabObjectChem;
                    break;
                case var expression when expression == gmeYaoChi:
                    LabYaoChi = tmpIter as LabObjectChem;
                    oldYaoChiNum = 0f;
                    newYaoChiNum = 0f;
                    olddeltYaoChiNum = 0f;
                    newdeltYaoChiNum = 0f;
                    break;
                case var expression when expression == gmeZhengFaMin:
                    LabZhengFaMin = tmpIter as LabObjectChem;
                    LabZhengFaMin.chemContainer.isDissolving = true;
                    // Turns on dissolving in the evaporating dish and sets its reaction speed to
                    // 10. Its menu is turned off.
                    LabZhengFaMin.chemContainer.fanYingSpeed = 10f;
                    LabZhengFaMin.isMenuEnable = false;
                    break;
                case var expression when expression == gmeLvZhi:
                    LabLvZhi = tmpIter as LabObjectChem;
                    break;
                case var expression when expression == gmeJiaoTouDiGuan:
                    LabJiaoTouDiGuan = tmpIter as LabObjectChem;
                    break;
                case var expression when expression == gmeLvZhiPian_N:
                    LabLvZhiPian_N = tmpIter as LabObjectChem;
                    break;
                case var expression when expression == gmeLouDou:
                    LabLouDou = tmpIter as LabObjectChem;
                    LabLouDou.isMenuEnable = false;
                    break;

            }

        }
        // transform.Find only finds a direct child by this name. If gmeShaoBei100 has no such
        // child, .gameObject throws here.
        gmeBoLiBangJiaoBan = gmeShaoBei100.transform.Find("BoLiBang").gameObject;
        scriptStop = gmeYaoChi.GetComponent<chm_YaoChi_S_082>();
        gmeBoLiBangInZhengFaMin = Lab3D.GetChildGameObjectByName(gmeZhengFaMin, "BoLiBang");

        strStep1 = Lab3D.languagesDic["_MessageTiShi_S.0"];
        strBuZhou1 = Lab3D.languagesDic["_MessageTiShi_S.1"];

        strStep2 = Lab3D.languagesDic["_MessageTiShi_S.2"];
        strBuZhou2 = Lab3D.languagesDic["_MessageTiShi_S.3"];

        strStep3 = Lab3D.languagesDic["_MessageTiShi_S.4"];
        strBuZhou3 = Lab3D.languagesDic["_MessageTiShi_S.5"];

        strStep4 = Lab3D.languagesDic["_MessageTiShi_S.6"];
        strBuZhou4 = Lab3D.languagesDic["_MessageTiShi_S.7"];

        strStep5 = Lab3D.languagesDic["_MessageTiShi_S.8"];
        strBuZhou5 = Lab3D.languagesDic["_MessageTiShi_S.9"];

        strHint1 = Lab3D.languagesDic["_MessageTiShi_S.10"];
        strHint2 = Lab3D.languagesDic["_MessageTiShi_S.11"];
        strHint3 = Lab3D.languagesDic["_MessageTiShi_S.12"];

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["aa.0"];

    }

    // Update is called once per frame
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        float solidMass;
        int ypIndex;
        GameObject boLiBangOnTianPing;

        // Controls the NaCl precipitate. While stirring with liquid present, it adds 0.0002, or 0
        // once 50 particles exist. When not stirring, with water, NaCl and particles present, it
        // reduces by 0.0008 if there is under 10 of water, otherwise by 2E-06. For example, 8 of
        // water gives 0.0008 and exactly 10 gives 2E-06. The last branch covers particles and NaCl
        // with no H2O entry.
        if (LabShaoBei100.labRongQi.isJiaoBan && LabShaoBei100.labRongQi.liquidV > 0f)
        {
            if (psShaoBeiChenDianTypeB.particleCount >= 50)
            {
                LabShaoBei100.chemContainer.chendian_mol_add[LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)")] = 0f;
            }
            else if (LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)") != -1)
            {
                LabShaoBei100.chemContainer.chendian_mol_add[LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)")] = 0.0002f;
            }
        }
        else if (LabShaoBei100.chemContainer.GetYPIndex("H2O") != -1
            && LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)") != -1
            && psShaoBeiChenDianTypeB.particleCount > 0)
        {
            if (LabShaoBei100.chemContainer.yp_tiji[LabShaoBei100.chemContainer.GetYPIndex("H2O")] < 10f)
            {
                LabShaoBei100.chemContainer.chendian_mol_reduce[LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)")] = 0.0008f;
            }
            else
            {
                LabShaoBei100.chemContainer.chendian_mol_reduce[LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)")] = 2E-06f;
            }
        }
        else if (psShaoBeiChenDianTypeB.particleCount > 0 && LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)") != -1)
        {
            LabShaoBei100.chemContainer.chendian_mol_reduce[LabShaoBei100.chemContainer.GetYPIndex("盐(NaCl)")] = 2E-06f;
        }

        if (testStep == 0)
        {
            solidMass = 0f;
            // Adds up the mass of every substance on the filter paper whose wutai is "Solid". For
            // example, 3.9 waits, and 4.0 stops the spoon and begins checking the rod's height.
            for (ypIndex = 0; ypIndex < LabLvZhiPian_L.chemContainer.yp.Count; ypIndex++)
            {
                if (LabLvZhiPian_L.chemContainer.yp[ypIndex].wutai == "Solid")
                {
                    solidMass += LabLvZhiPian_L.chemContainer.yp_zhiliang[ypIndex];
                }
            }
            if (solidMass >= 3.95f)
            {
                scriptStop.bIsStopSend = true;
                boLiBangOnTianPing = Lab3D.GetChildGameObjectByName(gmeTuoPanTianPing, "bolibang");
                // The "bolibang" child under the balance must sit at a local y in [0.1034,
                // 0.10356) before the mass is recorded and step 1 begins. It is looked up again
                // every frame.
                if (boLiBangOnTianPing != null
                    && boLiBangOnTianPing.transform.localPosition.y >= 0.1034f
                    && boLiBangOnTianPing.transform.localPosition.y < 0.10356f)
                {
                    fInitNaClMass = LabLvZhiPian_L.chemContainer.yp_zhiliang[LabLvZhiPian_L.chemContainer.GetYPIndex("粉染料")];
                    testStep = 1;
                }
            }
        }
        else if (testStep == 1)
        {
            // Step 1 begins once the beaker holds both "染粉液体为" and H2O. Every frame it shows the
            // stirring rod, parks the free rod at y 3.58, sets stirring and turns off the beaker
            // menu.
            if (LabShaoBei100.chemContainer.GetYPIndex("染粉液体为") != -1 && LabShaoBei100.chemContainer.GetYPIndex("H2O") != -1)
            {
                gmeBoLiBangJiaoBan.SetActive(true);
                gmeBoLiBangFree.transform.localPosition = new Vector3(gmeBoLiBangFree.transform.position.x, 3.58f, gmeBoLiBangFree.transform.position.z);
                LabShaoBei100.labRongQi.isJiaoBan = true;
                LabShaoBei100.isMenuEnable = false;
                // Moves to step 2 once the paper has lost at least 3.4 from the recorded mass and
                // isTalmeRel is set. For example, a recorded 4.0 moves on at 0.6 or less.
                if (LabLvZhiPian_L.chemContainer.yp_zhiliang[LabLvZhiPian_L.chemContainer.GetYPIndex("粉染料")] <= fInitNaClMass - 3.4f
                    && LabLvZhiPian_L.labRongQi.isTalmeRel)
                {
                    testStep = 2;
                }
                // Once 3.4 has dissolved, it hides the stirring rod and stops stirring. The free
                // rod drops to 0.005 above the beaker only while it is still parked above y 3.
                if (LabShaoBei100.chemContainer.yp_zhiliang[LabShaoBei100.chemContainer.GetYPIndex("染粉液体为")] >= 3.4f)
                {
                    gmeBoLiBangJiaoBan.SetActive(false);
                    if (gmeBoLiBangFree.transform.localPosition.y > 3f)
                    {
                        gmeBoLiBangFree.transform.localPosition = new Vector3(gmeBoLiBangFree.transform.position.x, LabShaoBei100.gmeObj.transform.position.y + 0.005f, gmeBoLiBangFree.transform.position.z);
                    }
                    LabShaoBei100.labRongQi.isJiaoBan = false;
                }
            }
        }
        else if (testStep == 2)
        {
            // In step 2, stirring follows whether the rod child is active. At 3.4 dissolved, it
            // puts the free rod back at the beaker, turns the menu back on and moves to step 3.
            if (gmeBoLiBangJiaoBan.activeInHierarchy)
            {
                LabShaoBei100.labRongQi.isJiaoBan = true;
            }
            else
            {
                LabShaoBei100.labRongQi.isJiaoBan = false;
            }
            if (LabShaoBei100.chemContainer.yp_zhiliang[LabShaoBei100.chemContainer.GetYPIndex("染粉液体为")] >= 3.4f)
            {
                gmeBoLiBangJiaoBan.SetActive(false);
                gmeBoLiBangFree.transform.localPosition = new Vector3(gmeBoLiBangFree.transform.position.x, LabShaoBei100.gmeObj.transform.position.y + 0.005f, gmeBoLiBangFree.transform.position.z);
                LabShaoBei100.isMenuEnable = true;
                testStep = 3;
            }
        }
        else if (testStep == 3)
        {
            // Shows strHint1 while the beaker has isTalmeRel set and the free rod's LiuShui child
            // is active.
            if (LabShaoBei100.labRongQi.isTalmeRel && gmeBoLiLiuShui.activeInHierarchy)
            {
                Physics.OverlapSphere(Lab3D.GetChildGameObjectStartsWith(gmeShaoBei100, "").transform.position, 0.003f);
                WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 2f);
            }
            // Shows strHint2 on mouse-down while gmeShaoBei50GL is on layer 3d_all.
            if (gmeShaoBei50GL.layer == LayerMask.NameToLayer("3d_all") && Lab3D.mouseState == MouseState.MouseDown)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 2f);
            }
            // The && checks the index first, so yp_zhiliang is only read when "染粉液体为" is present.
            // Reaching 3 of it moves to step 4.
            if (LabShaoBei50GL.chemContainer.GetYPIndex("染粉液体为") != -1
                && LabShaoBei50GL.chemContainer.yp_zhiliang[LabShaoBei50GL.chemContainer.GetYPIndex("染粉液体为")] >= 3f)
            {
                testStep = 4;
            }
        }
        else if (testStep == 4)
        {
            if (LabZhengFaMin.chemContainer.all_zhi_liang > 0f)
            {
                // While the dish holds liquid above 25 degrees, the free rod is parked at y 1000
                // and the rod in the dish is shown. Once that stops, a rod parked above 100
                // returns to (-0.6, 0.002) and the rod in the dish is hidden. For example, liquid
                // at 30 degrees shows the rod in the dish.
                if (LabZhengFaMin.chemContainer.all_yeti_tiji > 0f && LabZhengFaMin.chemContainer.wendu > 25f)
                {
                    gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000f, gmeBoLiBang.transform.position.z);
                    gmeBoLiBangInZhengFaMin.SetActive(true);
                }
                else
                {
                    if (gmeBoLiBang.transform.localPosition.y > 100f)
                    {
                        gmeBoLiBang.transform.localPosition = new Vector3(-0.6f, 0.002f, gmeBoLiBang.transform.position.z);
                    }
                    gmeBoLiBangInZhengFaMin.SetActive(false);
                }
            }
            // Warns when more than 2.5 of 粉染料 is heated above 200 degrees.
            if (LabZhengFaMin.chemContainer.GetYPIndex("粉染料") != -1
                && LabZhengFaMin.chemContainer.yp_zhiliang[LabZhengFaMin.chemContainer.GetYPIndex("粉染料")] > 2.5f
                && LabZhengFaMin.chemContainer.wendu > 200f)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 2f);
            }
            if (LabZhengFaMin.chemContainer.GetYPIndex("食盐杂质") != -1
                && LabZhengFaMin.chemContainer.yp_zhiliang[LabZhengFaMin.chemContainer.GetYPIndex("食盐杂质")] > 0f)
            {
                // Removes 食盐杂质 at 0.001 per second of game time. At 60 frames per second that is
                // about 0.0000167 per frame.
                LabZhengFaMin.chemContainer.AddYP("食盐杂质", -0.001f * Time.deltaTime);
            }
        }

        // Runs after the step logic, so the text matches any step reached during this frame.
        ShowStepMessage();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ShowStepMessage()
    {
        // Shows the text pair whose number is one more than testStep.
        if (testStep == 0)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep1, strBuZhou1);
        }
        else if (testStep == 1)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
        }
        else if (testStep == 2)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
        }
        else if (testStep == 3)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
        }
        else if (testStep == 4)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep5, strBuZhou5);
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void YouMaCtr()
    {
        // Does nothing unless gmeYouMa is on layer 3d_all and the mouse state is None.
        if (gmeYouMa.layer != LayerMask.NameToLayer("3d_all") || Lab3D.mouseState != MouseState.None)
        {
            return;
        }
        // A local x strictly between -0.0118 and 0.0022 snaps to -0.0043, and y and z are kept.
        // For example, 0.001 becomes -0.0043, while 0.003 is left alone.
        if (gmeYouMa.transform.localPosition.x > -0.0118f && gmeYouMa.transform.localPosition.x < 0.0022f)
        {
            gmeYouMa.transform.localPosition = new Vector3(-0.0043f, gmeYouMa.transform.localPosition.y, gmeYouMa.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Clears scene links and calls Lab3D.Init1, then reloads the scene by the name stored in
    /// Start. LoadScene in its default single mode unloads the current scene, so Awake and Start
    /// run again on a new instance, and testStep returns to its serialized value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CXSY(){
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
