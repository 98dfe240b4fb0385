/*
 * Sets up a Unity chemistry-lab scene and then runs it frame by frame. Start walks Lab3D.labObjs
 * to bind each inspector object to its lab object, seeds reagents into the third and fourth
 * vessels, and caches materials, particle systems and localized text. Each frame, Update breaks
 * the first vessel once liquid enters it. Otherwise it adds "H2O2" while that vessel's wendu is
 * above 200, moves istate forward through 1, 2 and 3, and shows the step text for that state.
 * LateUpdate turns the remaining "cd(KMnO4)" and "cd(Br2)" amounts into liquid colors, and the
 * helper methods keep the psRS effect at the current tube outlet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_050_S : MonoBehaviour
{

    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShuiCao;
    public GameObject gmeShiGuan3;
    public GameObject gmeShiGuan4;
    public GameObject gmeTieJiaTai;
    public GameObject gmeShiGuanSaiAndDaoGuan;
    /// <summary>
    /// Lab-object handles that Start looks up by matching gmeObj. Every inspector object must
    /// appear in Lab3D.labObjs, because Update and LateUpdate use these handles without null
    /// checks.
    /// </summary>
    LabObjectChem labShiGuan, labShiGuan2, labShiGuan3, labShiGuan4;
    LabObject labShuiCao, labTieJiaTai, labShiGuanSaiAndDaoGuan;
    GameObject gmeShapeShiGuan, gmeShapeShiGuanBreak;
    /// <summary>
    /// Liquid materials of the third and fourth vessels, re-tinted every LateUpdate from the
    /// reagent amounts below.
    /// </summary>
    Material matLiquid_ShiGuan3;
    Material matLiquid_ShiGuan4;
    /// <summary>
    /// Mol amounts read at the start of each LateUpdate. A value of 0.01 gives the full colour and
    /// 0 gives the clear colour.
    /// </summary>
    float KMnO4 = 0, Br2 = 0;

    //特效，逸出气体
    public ParticleSystem psSmoke;
    /// <summary>
    /// Seconds of heating over which mianHuaMaterial fades to white and "H2O2" is produced at the
    /// full rate.
    /// </summary>
    public float changeColorTime = 10f;
    /// <summary>
    /// Counts only while the first vessel is hot and is never reset, so heating that is interrupted
    /// and resumed continues the same fade instead of restarting it.
    /// </summary>
    float timer;  //加热计时器
    GameObject shiGuanKou;
    ParticleSystem psFireC2H4_ShiGuan;
    Material mianHuaMaterial;
    /// <summary>
    /// Re-captured every frame while the vessel is not hot. Example with changeColorTime 10: after
    /// 5 s of heat the colour is halfway to white, and cooling stores that colour. Another 1 s of
    /// heat then gives timer 6, so the colour is Lerp(stored, white, 0.6).
    /// </summary>
    Color startColor;
    /// <summary>
    /// Guidance progress from 0 to 3, shown by the message block in Update. It only advances one
    /// step at a time, and each step requires the step before it.
    /// </summary>
    int istate;
    /// <summary>
    /// The object psRS was last positioned for, or null when the first vessel has no links.
    /// CheckDaoGuan compares against it so that the reset and move happen once per change, not
    /// every frame.
    /// </summary>
    GameObject rsPs_Pos;
    public GameObject psRS;
    ParticleSystem fireC2H4;
    /// <summary>
    /// Flags and timers for the two 4-second windows counted in PlaySmoke.
    /// </summary>
    bool startPlay;
    float startTime;
    bool stopPlay;
    float stopTime;
    bool isPlayWhiteSmoke;
    public GameObject buttonCXSY;
    /// <summary>
    /// Runs before Start. It caches the "KouPos" child used for the water-tank test and loads the
    /// "Vr_GYLB" language table that Start reads through Lab3D.languagesDic.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        shiGuanKou = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "KouPos");
        Lab3D.LoadLanguages("Vr_GYLB");
    }
    /// <summary>
    /// Localized step titles, step texts and the break hint, cached once in Start for Update to
    /// reuse.
    /// </summary>
    string step2;
    string content2;
    string step3;
    string content3;
    string step4;
    string content4;
    string hint;
    /// <summary>
    /// Configures the camera and scene names, binds the lab objects and fills in the initial
    /// reagents and text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // Fills the slot-1 camera values, and only then calls initCamrea with slot 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.05f, 0.29f, -0.59f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.05f, 0.22f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "Vr_GYLB";
        Lab3D.currentSceneTitleName = "氧气的实验室制取、性质及分类";
        Lab3D.currentSceneNotesName = "拓展视野2";
        Lab3D.titleNamePY = "氧气的实验室制取、性质及分类";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        foreach (LabObject iItem in Lab3D.labObjs)
        {
            if (iItem.gmeObj == gmeShiGuan1)
            {
                // Sets every menu entry of the first vessel to Hidden, so it offers no right-click
                // actions.
                for (int i = 0; i < iItem.labMenu.iCount; i++)
                {
                    iItem.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan = iItem as LabObjectChem;
                //移动
                labShiGuan.intDates[0] = -90;
                labShiGuan.labRongQi.isForceDeg = true;
                labShiGuan.labRongQi.forceDeg = -90f;
                mianHuaMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "miao").GetComponent<MeshRenderer>().material;
                startColor = mianHuaMaterial.color;
                // Intact and broken meshes of the first vessel. Update switches from the first to
                // the second when liquid gets in.
                gmeShapeShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "hechichun_shiguan_T");
                gmeShapeShiGuanBreak = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "hechichun_shiguan_T_duan");
            }

            //创建水槽
            else if (iItem.gmeObj == gmeShuiCao)
            {
                labShuiCao = iItem;
                labShuiCao.isMenuEnable = false;
            }

            //创建试管
            else if (iItem.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = iItem as LabObjectChem;
                psFireC2H4_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "NaN3animation_neibu").GetComponent<ParticleSystem>();
            }
            else if (iItem.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = iItem as LabObjectChem;
                //添加药品
                labShiGuan3.chemContainer.AddYP_By_ml("NaOH", 10);
                labShiGuan3.chemContainer.AddYP("cd(KMnO4)", 0.01f);
                labShiGuan3.chemContainer.AddYP("ShiGuan3_YP", 0.1f);
                //右键菜单
                labShiGuan3.isMenuEnable = false;
                //设置颜色map
                matLiquid_ShiGuan3 = Lab3D.GetChildGameObjectByName(gmeShiGuan3, "YanSe").GetComponent<MeshRenderer>().material;

            }
            else if (iItem.gmeObj == gmeShiGuan4)
            {
                labShiGuan4 = iItem as LabObjectChem;
                //添加药剂
                labShiGuan4.chemContainer.AddYP_By_ml("NaOH", 10f);
                labShiGuan4.chemContainer.AddYP("cd(Br2)", 0.01f);
                //右键菜单
                labShiGuan4.isMenuEnable = false;
                GameObject liquidShiGuan4 = Lab3D.GetChildGameObjectByName(gmeShiGuan4, "YanSe");
                matLiquid_ShiGuan4 = liquidShiGuan4.GetComponent<MeshRenderer>().material;
            }
            else if (iItem.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = iItem;
                labTieJiaTai.intDates[2] = 0;
                labTieJiaTai.isMenuEnable = false;

            }
            else if (iItem.gmeObj == gmeShiGuanSaiAndDaoGuan)
            {
                labShiGuanSaiAndDaoGuan = iItem;
            }

        }

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_050_S_8"], Lab3D.languagesDic["chm_gao_050_S_9"]);
        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chm_gao_050_S_11"];
        step2 = Lab3D.languagesDic["chm_gao_050_S_4"];
        content2 = Lab3D.languagesDic["chm_gao_050_S_5"];
        step3 = Lab3D.languagesDic["chm_gao_050_S_6"];
        content3 = Lab3D.languagesDic["chm_gao_050_S_7"];
        step4 = Lab3D.languagesDic["chm_gao_050_QD_6"];
        content4 = Lab3D.languagesDic["chm_gao_050_QD_7"];
        hint = Lab3D.languagesDic["chm_gao_050_S_hint"];
        // Takes the second child of psRS, so psRS must have at least two children.
        fireC2H4 = psRS.transform.GetChild(1).GetComponent<ParticleSystem>();

    }

    /// <summary>
    /// Runs after every Update of the frame, so the colours show the reagent amounts as they stand
    /// after this frame's changes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        // Relies on the "cd(KMnO4)" and "cd(Br2)" entries seeded in Start staying in their
        // containers.
        KMnO4 = labShiGuan3.chemContainer.yp_mol[labShiGuan3.chemContainer.GetYPIndex("cd(KMnO4)")];
        //4号试管
        Br2 = labShiGuan4.chemContainer.yp_mol[labShiGuan4.chemContainer.GetYPIndex("cd(Br2)")];
        // Color.Lerp clamps t to the range 0 to 1. Example: 0.005 mol left gives t = 0.5, halfway
        // between the pale and dark colours, and any amount at or above 0.01 gives the dark
        // colour.
        matLiquid_ShiGuan3.SetColor("_CoverColor", Color.Lerp(new Color(180f / 255f, 198f / 255f, 204f / 255f, 0.19607843137254902f), new Color(10f / 255f, 0f / 255f, 10f / 255f, 0.7843137254901961f), KMnO4 / 0.01f));
        matLiquid_ShiGuan3.SetColor("_Color", Color.Lerp(new Color(0f / 255f, 0f / 255f, 0f / 255f, 0f / 255f), new Color(30f / 255f, 0f / 255f, 30f / 255f, 0f / 255f), KMnO4 / 0.01f));
        matLiquid_ShiGuan4.SetColor("_CoverColor", Color.Lerp(new Color(180f / 255f, 198f / 255f, 204f / 255f, 0.19607843137254902f), new Color(176f / 255f, 53f / 255f, 0f / 255f, 160f / 255f), Br2 / 0.01f));
        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke);

    }
    /// <summary>
    /// Runs in a fixed order: the break check, heating, the istate steps, the water-tank tests,
    /// consumption in the second vessel, the message, and then the three helper methods.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        //试管中有液体时试管炸裂
        if (labShiGuan.chemContainer.all_yeti_tiji > 0.1f)
        {
            gmeShapeShiGuan.SetActive(false);
            gmeShapeShiGuanBreak.SetActive(true);
            WaringMessage._instance.ShowWarningMesssage(hint, 1, 3f);
        }
        // The broken mesh is never re-hidden here, so from then on every frame empties the vessel,
        // stops both effects and returns early. Heating, istate and the messages stay frozen until
        // CXSY reloads the scene.
        if (gmeShapeShiGuanBreak.activeSelf)
        {
            labShiGuan.chemContainer.yp.Clear();
            LabRongQi.ToStandardAPGasDX(labShiGuan.chemContainer);
            labShiGuan.chemContainer.isCanBeSendYaoPin = false;
            psSmoke.Stop();
            fireC2H4.Stop();
            return;
        }

        //1
        if (labShiGuan.chemContainer.wendu > 200f)
        {
            timer += Time.deltaTime;
            if (timer < changeColorTime)
            {
                labShiGuan.chemContainer.AddYP("H2O2", 0.0005f * Time.deltaTime);
                psSmoke.Play();
            }
            else
            {
                if (psSmoke.isPlaying)
                {
                    psSmoke.Stop();
                }
                if (psSmoke.particleCount > 0)
                {
                    labShiGuan.chemContainer.AddYP("H2O2", 0.0005f * Time.deltaTime);
                }
            }
            //染色
            mianHuaMaterial.color = Color.Lerp(startColor, Color.white, timer / changeColorTime);
            // The first frame of heating moves guidance from state 0 to state 1.
            if (istate == 0)
            {
                istate = 1;
            }
        }
        else
        {
            psSmoke.Stop();
            if (psSmoke.particleCount > 0)
            {
                labShiGuan.chemContainer.AddYP("H2O2", 0.0001f * Time.deltaTime);
            }
            startColor = mianHuaMaterial.color;
        }

        //3
        if (labShiGuan3.chemContainer.GetYPIndex("H2O2") != -1)
        {
            if (labShiGuan3.chemContainer.yp_mol[labShiGuan3.chemContainer.GetYPIndex("cd(KMnO4)")] <= 0f)
            {
                if (istate == 1)
                {
                    istate = 2;
                }
            }
        }
        //4
        if (labShiGuan4.chemContainer.GetYPIndex("H2O2") != -1)
        {
            if (labShiGuan4.chemContainer.yp_mol[labShiGuan4.chemContainer.GetYPIndex("cd(Br2)")] <= 0f)
            {
                if (istate == 2)
                {
                    istate = 3;
                }
            }
        }

        // isDaoZhiAndInWater is only updated while the vessel is inverted, so otherwise it keeps
        // its last value.
        if (labShiGuan2.labRongQi.isDaoZhi)
        {
            if (IsInShuiCao(shiGuanKou.transform.position))
            {
                labShiGuan2.labRongQi.isDaoZhiAndInWater = true;
            }
            else
            {
                labShiGuan2.labRongQi.isDaoZhiAndInWater = false;
            }
        }
        // psRS inside the water tank stops fireC2H4 every frame.
        if (IsInShuiCao(psRS.transform.position))
        {
            if (fireC2H4.isPlaying)
            {
                fireC2H4.Stop();
            }
        }

        //2
        if (labShiGuan2.chemContainer.GetYPIndex("H2O2") != -1)
        {
            if (labShiGuan2.chemContainer.yp_mol[labShiGuan2.chemContainer.GetYPIndex("H2O2")] <= 0f)
            {
                psFireC2H4_ShiGuan.Stop();
            }
            else if (psFireC2H4_ShiGuan.isPlaying)
            {
                labShiGuan2.chemContainer.AddYP("H2O2", -0.0002f * Time.deltaTime);
            }
        }
        // The second vessel's menu is disabled only while its internal effect plays.
        if (psFireC2H4_ShiGuan.isPlaying)
        {
            labShiGuan2.isMenuEnable = false;
        }
        else
        {
            labShiGuan2.isMenuEnable = true;
        }
        // A sealed second vessel both stops and clears its effect, so no particles are left
        // visible.
        if (labShiGuan2.chemContainer.isMiFeng)
        {
            if (psFireC2H4_ShiGuan.isPlaying)
            {
                psFireC2H4_ShiGuan.Stop();
                psFireC2H4_ShiGuan.Clear();
            }
        }

        // The step message is sent again every frame for the current istate. State 0 keeps the
        // message shown in Start.
        if (istate == 1)
        {
            _MessageTiShi_S._instance.ShowMessage(step2, content2);
        }
        else if (istate == 2)
        {
            _MessageTiShi_S._instance.ShowMessage(step3, content3);
        }
        else if (istate == 3)
        {
            _MessageTiShi_S._instance.ShowMessage(step4, content4);
        }

        CheckPS_RSPos();
        PlaySmoke();
        CheckDaoGuan();

    }
    float fWater;
    LabObjectChem parentLab = null;
    /// <summary>
    /// Finds the vessel that contains the psRS position. A negative fWater enables
    /// isCanBeSendYaoPin on that vessel. Otherwise only the third and fourth vessels are reset, and
    /// any other vessel keeps the flag it had.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CheckPS_RSPos()
    {
        parentLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, psRS.transform.position, out fWater);
        if (parentLab != null && fWater < 0)
        {
            parentLab.chemContainer.isCanBeSendYaoPin = true;
        }
        else
        {
            labShiGuan3.chemContainer.isCanBeSendYaoPin = false;
            labShiGuan4.chemContainer.isCanBeSendYaoPin = false;
        }
    }
    /// <summary>
    /// Uses psSmoke to time the stop of fireC2H4. A start window of more than 4 s must finish
    /// before stopTime counts. Example with no stop count carried over: smoke that stops 1 s into a
    /// start window leaves 3 s of that window plus more than 4 s of stop count, about 7 s, before
    /// fireC2H4 stops.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void PlaySmoke()
    {
        if (startPlay)
        {
            startTime += Time.deltaTime;
            if (startTime > 4)
            {
                startTime = 0;
                startPlay = false;
            }
        }
        else if (stopPlay)
        {
            stopTime += Time.deltaTime;
            if (stopTime > 4)
            {
                if (fireC2H4.isPlaying)
                {
                    fireC2H4.Stop();
                }
                stopTime = 0;
                stopPlay = false;
            }
        }
        // Continuous smoke re-arms startPlay on the same frame its window ends, and the else-if
        // above keeps the stop count from advancing while smoke plays.
        if (psSmoke.isPlaying)
        {
            if (!startPlay)
            {
                startPlay = true;
            }
        }
        else
        {
            if (!stopPlay)
            {
                stopPlay = true;
            }
        }
    }
    /// <summary>
    /// Places psRS in one of three cases. With no links on the first vessel, the effect is reset.
    /// With no links on the stopper-and-tube object, psRS is moved to that object. Otherwise psRS
    /// is moved to the outlet of the tube joined to a "guansai" link.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CheckDaoGuan()
    {
        Vector3 daoGuanWorldPos;
        //无道管时复位
        if (labShiGuan.linkedBys.Count <= 0)
        {
            if (fireC2H4.isPlaying)
            {
                fireC2H4.Stop();
                fireC2H4.gameObject.SetActive(false);
                fireC2H4.gameObject.SetActive(true);
            }
            rsPs_Pos = null;
        }
        else if (labShiGuanSaiAndDaoGuan.linkedBys.Count <= 0)
        {
            //移动火焰到试管塞导管处
            if (rsPs_Pos != gmeShiGuanSaiAndDaoGuan)
            {
                if (fireC2H4.isPlaying)
                {
                    fireC2H4.Stop();
                    fireC2H4.gameObject.SetActive(false);
                    fireC2H4.gameObject.SetActive(true);
                }
                psRS.transform.position = gmeShiGuanSaiAndDaoGuan.transform.position + new Vector3(0.04f, 0, 0);
                psRS.transform.eulerAngles = Vector3.zero;
                rsPs_Pos = gmeShiGuanSaiAndDaoGuan;
            }
            return;
        }
        //移动火焰到导管接口处
        for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
        {
            if (!labShiGuan.chemContainer.isMiFeng)
            {
                continue;
            }
            //管塞
            if (ChemCommon.logicDaoGuans[i].labObj1 != null && ChemCommon.logicDaoGuans[i].labObj1.name.StartsWith("guansai"))
            {
                if (rsPs_Pos != ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj)
                {
                    if (fireC2H4.isPlaying)
                    {
                        fireC2H4.Stop();
                        fireC2H4.gameObject.SetActive(false);
                        fireC2H4.gameObject.SetActive(true);
                    }
                    psRS.transform.position = new Vector3(1, 1, 1);
                    rsPs_Pos = ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj;
                }
                if (ChemCommon.logicDaoGuans[i].daoGuan2LinkNO == 1)
                {
                    // The rotation about z is the angle from world right to the direction from the
                    // tube's origin toward the chosen marker.
                    daoGuanWorldPos = ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj.transform.Find("daoGuanGe1").position - ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj.transform.position;
                    psRS.transform.eulerAngles = new Vector3(0f, 0f, GetAngle(Vector3.right, daoGuanWorldPos));
                    psRS.transform.position = Lab3D.GetChildGameObjectByName(ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj, "kou1").transform.position;
                }
                else
                {
                    daoGuanWorldPos = ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj.transform.Find("daoGuanGe2").position - ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj.transform.position;
                    psRS.transform.eulerAngles = new Vector3(0f, 0f, GetAngle(Vector3.right, daoGuanWorldPos));
                    psRS.transform.position = Lab3D.GetChildGameObjectByName(ChemCommon.logicDaoGuans[i].daoGuan2.gmeObj, "kou2").transform.position;
                }
            }
            else if (ChemCommon.logicDaoGuans[i].labObj2 != null && ChemCommon.logicDaoGuans[i].labObj2.name.StartsWith("guansai"))
            {
                if (rsPs_Pos != ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj)
                {
                    if (fireC2H4.isPlaying)
                    {
                        fireC2H4.Stop();
                        fireC2H4.gameObject.SetActive(false);
                        fireC2H4.gameObject.SetActive(true);
                    }
                    psRS.transform.position = new Vector3(1, 1, 1);
                    rsPs_Pos = ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj;
                }
                if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
                {
                    daoGuanWorldPos = ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj.transform.Find("daoGuanGe1").position - ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj.transform.position;
                    psRS.transform.eulerAngles = new Vector3(0f, 0f, GetAngle(Vector3.right, daoGuanWorldPos));
                    psRS.transform.position = Lab3D.GetChildGameObjectByName(ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj, "kou1").transform.position;
                }
                else
                {
                    daoGuanWorldPos = ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj.transform.Find("daoGuanGe2").position - ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj.transform.position;
                    psRS.transform.eulerAngles = new Vector3(0f, 0f, GetAngle(Vector3.right, daoGuanWorldPos));
                    psRS.transform.position = Lab3D.GetChildGameObjectByName(ChemCommon.logicDaoGuans[i].daoGuan1.gmeObj, "kou2").transform.position;
                }
            }
        }
    }
    /// <summary>
    /// Tests a point in the water tank's local space against an open box: x between -0.092 and
    /// 0.092, z between -0.063 and 0.063, and y below 0.056 with no lower limit. Example: local
    /// (0.05, -1, 0) is inside, and (0.092, 0, 0) is outside.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    bool IsInShuiCao(Vector3 worldPosition)
    {
        Vector3 vec = labShuiCao.gmeObj.transform.InverseTransformPoint(worldPosition);
        if (vec.y >= 0.056f)
        {
            return false;
        }
        if (vec.z <= -0.063f)
        {
            return false;
        }
        if (vec.x <= -0.092f)
        {
            return false;
        }
        if (vec.x >= 0.092f)
        {
            return false;
        }
        if (vec.z >= 0.063f)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the angle from _from to _to, measured counterclockwise around z, in degrees. Only
    /// the sign of the cross product's z is used. Examples with _from right: _to up gives 90, down
    /// gives 270, left gives 180, and the same direction gives 360 rather than 0, which is the same
    /// rotation.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    float GetAngle(Vector3 _from, Vector3 _to)
    {
        // 当0<angle<180，cross.z>0;
        // 当180<angle<360，cross.z<0;
        return Vector3.Cross(_from, _to).z > 0 ? Vector3.Angle(_from, _to) : (360 - Vector3.Angle(_from, _to));
    }
    /// <summary>
    /// 场景重置按钮
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CXSY()
    {
        // Lab3D is used through static members, which a scene load does not reset. So links are
        // removed and Init1 is called before the scene named in Start is loaded again.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
