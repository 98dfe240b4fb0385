/*
 * Runs a two-stage chemistry bench scene in Unity. Awake and Start set up the environment, camera
 * and language data, match each entry of Lab3D.labObjs against the inspector fields by GameObject
 * reference, hide menu entries and fill the reagent bottles. LateUpdate then advances the integer
 * field state. States 0 to 3 watch the contents and temperature of the gmeShiGuan2 tube and either
 * fade in a wall deposit (yinJingDi and yinJingZhi) or play a particle precipitate. State 4 runs
 * once: it deletes the first-stage objects, resets the rest and sets up gmeShiGuan. State 5 sizes,
 * colors and confines that tube's precipitate particles. PointDown, NextScene and FirstScene only
 * act when the UI object selected at pointer-down is still selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// The public GameObject fields must reference the same objects that are registered in
/// Lab3D.labObjs, because Start and state 4 identify each lab object by reference equality with
/// these fields.
/// </summary>
public class chm_gao_111_S : MonoBehaviour {

    public GameObject gmeShiGuan;
    /// <summary>
    /// The first-stage tube; LateUpdate reads its chemContainer every frame.
    /// </summary>
    public GameObject gmeShiGuan2;
    public GameObject gmeShaobei;
    public GameObject gmeLiangTong;
    public GameObject gmeLiangTong2;
    public GameObject gmeShiJiPingAgNO3;
    public GameObject gmeShiJiPingNH4OH;
    public GameObject gmeShiJiPingPuTaoTang;
    public GameObject gmeShiJiPingNaOH;
    public GameObject gmeShiJiPingCuSO4;
    public GameObject gmeDiGuanPTT;
    public GameObject gmeDiGuanAgNO3;
    public GameObject gmeDiGuanNH4OH;

    /// <summary>
    /// The burner, match and tube holder are only switched on in state 4, when the second stage
    /// begins.
    /// </summary>
    public GameObject gmeJiuJingDeng;
    public GameObject gmeHuoChai;
    public GameObject gmeShiGuanJia;

    /// <summary>
    /// These wrappers are filled by the matching loops. labShiGuan, labShiJiPingNaOH and
    /// labShiJiPingCuSO4 stay null until state 4 runs.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labShiGuan;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labLiangTong;
    private LabObjectChem labLiangTong2;
    private LabObjectChem labShiJiPingAgNO3;
    private LabObjectChem labShiJiPingNH4OH;
    private LabObjectChem labShiJiPingPuTaoTang;
    private LabObjectChem labShiJiPingNaOH;
    private LabObjectChem labShiJiPingCuSO4;
    private LabObjectChem labDiGuanPTT;
    private LabObjectChem labDiGuanAgNO3;
    private LabObjectChem labDiGuanNH4OH;
    private Material liqMaterial;

    /// <summary>
    /// psChenDian is set in state 4. psShape is Unity's ShapeModule view of it, so assigning
    /// psShape.scale changes the emitter shape directly.
    /// </summary>
    private ParticleSystem psChenDian;
    private ParticleSystem.ShapeModule psShape;

    private bool isFirstZhengDang = false;

    /// <summary>
    /// These are children of gmeShiGuan2. Start hides them, LateUpdate shows them when the deposit
    /// conditions hold, and iTween fades their alpha.
    /// </summary>
    private GameObject yinJingZhi;
    private GameObject yinJingDi;
    private Material materialLiq;
    /// <summary>
    /// Shared by the first-stage liquid tint and the state 5 color blend. Color.Lerp clamps t to
    /// [0,1], so once timer passes 1 (or 3 in state 5) the color stays at its end value.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Computed in state 5 and read by PSXiuZheng for the particles that are still blending.
    /// </summary>
    private Color color2;



    /// <summary>
    /// Runs before Start: sets the environment gas and loads the language data keyed by the active
    /// scene's name.
    /// </summary>
    void Awake ()
    {
        Lab3D.environmentQiTi = "初始环境气体";

        var curScene = SceneManager.GetActiveScene();

        Lab3D.LoadLanguages(curScene.name);
    }

    // Use this for initialization
    void Start()
    {
        // Camera slot 1 is described field by field and then applied through initCamrea.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.5f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.11f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("").GetComponent<Camera>(), 1);
        Lab3D.environmentQiTi = "初始环境气体";

        // CXSY reloads the scene through this name, so it must match the scene asset's name.
        Lab3D.currentSceneName = "chm_gao_111_S";
        Lab3D.currentSceneTitleName = "";
        Lab3D.currentSceneNotesName = "";
        Lab3D.titleNamePY = "";

        // A lab object that matches none of the fields keeps its default menu and contents.
        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan2)
            {
                // Hides every menu entry except index 2.
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j != 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiGuan2 = labObj as LabObjectChem;
                yinJingZhi = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "yinJingZhi");
                yinJingDi = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "yinJingDi");
                yinJingDi.SetActive(false);
                yinJingZhi.SetActive(false);
                // Keeps the deposit's original RGB; the fades in LateUpdate reuse it and only
                // change the alpha.
                color = yinJingDi.GetComponent<MeshRenderer>().material.color;
                // MeshFilter.mesh returns this renderer's own mesh instance, so ChangeMesh edits
                // only this object's geometry.
                mesh = yinJingZhi.GetComponent<MeshFilter>().mesh;
                psChenDianAg = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "ChenDianAg").GetComponent<ParticleSystem>();
                psChenDian_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "ChenDian").GetComponent<ParticleSystem>();
                liquid_ShiGuan = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "Liquid").GetComponent<MeshRenderer>().material;
            }
            else if (labObj.gmeObj == gmeLiangTong)
            {
                // Entries 0 and 1 stay visible; from index 2 up they are hidden.
                for (int j = 2; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeLiangTong2)
            {
                for (int j = 2; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labLiangTong2 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeShiJiPingAgNO3)
            {
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j >= 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiJiPingAgNO3 = labObj as LabObjectChem;
                // Each dropper bottle gets 1 g of solute in 50 ml of water, and its speedXiShuQD
                // is set to 2.
                labShiJiPingAgNO3.chemContainer.AddYP_By_g("AgNO3", 1f);
                labShiJiPingAgNO3.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPingAgNO3.labRongQi.speedXiShuQD = 2f;
            }
            else if (labObj.gmeObj == gmeShiJiPingNH4OH)
            {
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j >= 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiJiPingNH4OH = labObj as LabObjectChem;
                labShiJiPingNH4OH.chemContainer.AddYP_By_g("NH3", 1f);
                labShiJiPingNH4OH.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPingNH4OH.labRongQi.speedXiShuQD = 2f;
            }
            else if (labObj.gmeObj == gmeShiJiPingPuTaoTang)
            {
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    if (j >= 2)
                    {
                        labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                    }
                }
                labShiJiPingPuTaoTang = labObj as LabObjectChem;
                labShiJiPingPuTaoTang.chemContainer.AddYP_By_g("TGTTHShuiHeWu(GaoWenRong)", 5f);
                labShiJiPingPuTaoTang.chemContainer.AddYP_By_ml("H2O", 45f);
            }
            else if (labObj.gmeObj == gmeShaobei)
            {
                // The beaker exposes no menu at all. It holds 70 ml of water, and LateUpdate pins
                // its temperature at 90.
                for (int j = 0; j < labObj.labMenu.iCount; j++)
                {
                    labObj.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                labShaoBei = labObj as LabObjectChem;
                labShaoBei.chemContainer.AddYP_By_ml("H2O", 70f);
            }
            else if (labObj.gmeObj == gmeDiGuanPTT)
            {
                labDiGuanPTT = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeDiGuanAgNO3)
            {
                labDiGuanAgNO3 = labObj as LabObjectChem;
            }
            else if (labObj.gmeObj == gmeDiGuanNH4OH)
            {
                labDiGuanNH4OH = labObj as LabObjectChem;
            }

        }

        // Shows the first instruction and resets the mouse mode before the player can interact.
        _MessageTiShi_S._instance.ShowMessage("使用器材", "将左右侧瓶中的无色液体分别倒入试管和烧杯");
        Lab3D.mouseState = MouseState.None;
        materialLiq = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "Liquid").GetComponent<MeshRenderer>().material;
    }
    /// <summary>
    /// indexCuOH and indexCuO are refreshed every frame in state 5; PSXiuZheng also reads indexCuO.
    /// </summary>
    int indexCuOH = 0;
    int indexCuO;
    /// <summary>
    /// Moles of substance represented by one particle in state 5.
    /// </summary>
    private float size;
    private float lastV = 0;
    bool isReDrawPS = false;
    /// <summary>
    /// Previous isTalmeRel value; a change clears the particles so they respawn at the new size.
    /// </summary>
    bool lastState = true;
    private ParticleSystem psChenDianAg;
    private Color color;
    private Mesh mesh;
    /// <summary>
    /// Takes the values 0 to 5 and only ever increases.
    /// </summary>
    private int state = 0;
    /// <summary>
    /// Set by NextScene and consumed once by LateUpdate, which then moves to state 4.
    /// </summary>
    bool needNext;
    /// <summary>
    /// Counts seconds in state 3 while the deposit alpha stays above 0.8.
    /// </summary>
    float endTime = 0;
    /// <summary>
    /// Counts seconds above 100 degrees in state 5; addFCS makes sure the extra reaction is added
    /// only once.
    /// </summary>
    float heatTime = 0;
    bool addFCS;
    private ParticleSystem psChenDian_ShiGuan;
    private Material liquid_ShiGuan;
    float changeColorTimer = 0;
    public GameObject gmeClock;
    public GameObject buttonCXSY;
    /// <summary>
    /// The UI object recorded by PointDown, compared by FirstScene and NextScene.
    /// </summary>
    GameObject buttonDown;
    /// <summary>
    /// Every frame this recolors the first-stage tube, advances the state machine, then runs the
    /// per-state work. Most paths fall through; only the state 4 hand-off and an empty tube in
    /// state 5 return early.
    /// </summary>
    void LateUpdate ()
    {
        // Keeps the beaker acting as a constant 90 degree bath, overriding any cooling from the
        // container logic.
        labShaoBei.chemContainer.wendu = 90f;
        // GetYPIndex returns -1 when the substance is absent, and every later read of yp_zhiliang
        // checks for that first.
        var indexA = labShiGuan2.chemContainer.GetYPIndex("");
        var indexB = labShiGuan2.chemContainer.GetYPIndex("");

        // Unity's implicit bool is false once the GameObject has been destroyed.
        if (gmeShiGuan2)
        {
            // While indexA has positive mass, the first second blends particles and liquid from
            // pale to dark. After that the liquid color follows indexA's share of the two masses:
            // with 0.3 and 0.7 the Lerp factor is 0.3.
            if (indexA != -1 && labShiGuan2.chemContainer.yp_zhiliang[indexA] > 0)
            {
                changeColorTimer += Time.deltaTime;
                if (changeColorTimer <= 1f)
                {
                    ChangeColor(psChenDian_ShiGuan, Color.white, new Color(50f / 255, 30f / 255, 30f / 255), changeColorTimer);
                    liquid_ShiGuan.color = Color.Lerp(new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color(50f / 255, 30f / 255, 30f / 255, 100f / 255f), changeColorTimer);
                }
                else if (indexB != -1)
                {
                    liquid_ShiGuan.color = Color.Lerp(new Color(180f / 255, 198f / 255, 204f / 255, 50f / 255), new Color(50f / 255, 30f / 255, 30f / 255, 100f / 255f),
                        labShiGuan2.chemContainer.yp_zhiliang[indexA] / (labShiGuan2.chemContainer.yp_zhiliang[indexA] + labShiGuan2.chemContainer.yp_zhiliang[indexB]));
                }
            }
            else
            {
                // The timer resets so that a later addition fades in again from the start. Playing
                // particles are cleared and a full redraw is requested.
                changeColorTimer = 0;
                if (psChenDian_ShiGuan.isPlaying)
                {
                    psChenDian_ShiGuan.Clear();
                    labShiGuan2.labRongQi.isReDrawAll = true;
                }
            }
        }

        if (state == 0)
        {
            // Advances once both substances are present and indexA's mass has been used up.
            if (indexB != -1 && indexA != -1 && labShiGuan2.chemContainer.yp_zhiliang[indexA] <= 0)
            {
                _MessageTiShi_S._instance.ShowMessage("", "");
                state = 1;
            }
        }
        else if (state == 1)
        {
            // Moves on once the sugar substance has reached the tube.
            if (labShiGuan2.chemContainer.GetYPIndex("TGTTHShuiHeWu(GaoWenRong)") != -1)
            {
                _MessageTiShi_S._instance.ShowMessage("", "");
                state = 2;
            }
        }
        else if (state == 2)
        {
            // The clock appears once the tube sits in the parent liquid and is warmer than 25
            // degrees.
            if (labShiGuan2.chemContainer.isInParentLiquid && labShiGuan2.chemContainer.wendu > 25)
            {
                gmeClock.SetActive(true);
                state = 3;
            }
        }

        // The deposit and precipitate logic runs in every state up to 3, independent of the
        // message steps above.
        if (state <= 3)
        {
            var indexPTT = labShiGuan2.chemContainer.GetYPIndex("TGTTHShuiHeWu(GaoWenRong)");
            // Needs the sugar substance present, a temperature above 70 and a positive mass for
            // indexB.
            if (indexPTT != -1 && labShiGuan2.chemContainer.wendu > 70 && indexB != -1 && labShiGuan2.chemContainer.yp_zhiliang[indexB] > 0)
            {
                // The deposit forms only with less than 0.5 of the sugar substance, below 100
                // degrees, with the tube placed in a parent object, with indexA absent or used up,
                // and while no silver particles are playing.
                if (labShiGuan2.chemContainer.yp_zhiliang[indexPTT] < 0.5f
                    && labShiGuan2.chemContainer.wendu < 100
                    && labShiGuan2.labRongQi.parentLabObj != null
                    && (indexA == -1 || labShiGuan2.chemContainer.yp_zhiliang[indexA] <= 0)
                    && !psChenDianAg.isPlaying)
                {
                    // The column height is set only when it is first shown, so it reflects the
                    // liquid level at that moment.
                    if (!yinJingZhi.activeSelf)
                    {
                        HeightY(labShiGuan2);
                    }
                    yinJingDi.SetActive(true);
                    yinJingZhi.SetActive(true);

                    // The target alpha is the sugar mass divided by 0.1, so 0.05 gives 0.5. More
                    // than 0.1 of NH3 caps it at 15/255, about 0.06.
                    var down = labShiGuan2.chemContainer.yp_zhiliang[indexPTT] / 0.1f;
                    var indexNH3 = labShiGuan2.chemContainer.GetYPIndex("NH3");
                    if (indexNH3 != -1 && labShiGuan2.chemContainer.yp_zhiliang[indexNH3] > 0.1f)
                    {
                        down = 15f / 255;
                    }

                    // A 10 second tween starts only when none is attached and the current alpha is
                    // below the target, so the deposit never fades back down here.
                    if (yinJingDi.GetComponent<iTween>() == null && yinJingDi.GetComponent<MeshRenderer>().material.color.a < down)
                    {
                        iTween.ColorTo(yinJingDi, new Color(color.r, color.g, color.b, down), 10f);
                        iTween.ColorTo(yinJingZhi, new Color(color.r, color.g, color.b, down), 10f);
                    }

                    // While the deposit is still nearly transparent, its mesh is clipped to the
                    // liquid surface every frame.
                    if (yinJingDi.GetComponent<MeshRenderer>().material.color.a < 10f / 255)
                    {
                        ChangeMesh(labShiGuan2, gmeShiGuan2);
                    }
                }
                else if (labShiGuan2.chemContainer.yp_zhiliang[indexPTT] > 0.5f
                    || labShiGuan2.chemContainer.wendu > 100
                    || (indexA != -1 && labShiGuan2.chemContainer.yp_zhiliang[indexA] > 0 && !yinJingDi.activeSelf))
                {
                    // Runs when there is too much sugar substance, when the temperature passes
                    // 100, or when indexA is present before the deposit has appeared. Playing the
                    // silver particles then blocks the deposit branch permanently, because that
                    // branch requires the system not to be playing.
                    iTween.Stop(yinJingDi);
                    iTween.Stop(yinJingZhi);
                    psChenDianAg.Play();
                }
            }

            if (psChenDianAg.isPlaying)
            {
                // The liquid darkens over about one second, after which Lerp holds the end color.
                timer += Time.deltaTime;
                materialLiq.color = Color.Lerp(new Color(0, 198f / 255, 204f / 255, 0.019569471f), new Color(0, 0, 0, 200f / 255), timer);
            }
        }

        if (state == 3)
        {
            // The stage counts as finished after 10 seconds with the deposit alpha above 0.8.
            // NextScene still returns early unless the pointer-down object is selected.
            if (yinJingDi.GetComponent<MeshRenderer>().material.color.a > 0.8f)
            {
                endTime += Time.deltaTime;
            }

            if (endTime > 10)
            {
                NextScene();
            }
        }

        if (state <= 3)
        {
            // The return skips this frame's state 4 work, so the teardown runs on the next frame.
            if (needNext)
            {
                _MessageTiShi_S._instance.ShowMessage("反应完毕", "将试管中的溶液倒入烧杯");
                state = 4;
                return;
            }
        }
        else if (state == 4)
        {
            // State is set to 5 first, so this block runs only once. It removes the first-stage
            // objects, returns the sugar bottle, dropper and both cylinders to their start poses,
            // and enables the second-stage equipment.
            state = 5;
            Lab3D.DeleteLabObject(labShiGuan2.name);
            Lab3D.DeleteLabObject(labShiJiPingAgNO3.name);
            Lab3D.DeleteLabObject(labShiJiPingNH4OH.name);
            Lab3D.DeleteLabObject(labDiGuanAgNO3.name);
            Lab3D.DeleteLabObject(labDiGuanNH4OH.name);
            Lab3D.DeleteLabObject(labShaoBei.name);
            if (gmeClock.activeSelf)
            {
                gmeClock.SetActive(false);
            }
            gmeShiJiPingPuTaoTang.transform.position = labShiJiPingPuTaoTang.position0;
            gmeDiGuanPTT.transform.position = labDiGuanPTT.position0;
            labLiangTong.chemContainer.ClearYP();
            labLiangTong2.chemContainer.ClearYP();
            gmeLiangTong.transform.position = labLiangTong.position0;
            gmeLiangTong.transform.localEulerAngles = labLiangTong.eulerAngles0;
            gmeLiangTong2.transform.position = labLiangTong2.position0;
            gmeLiangTong2.transform.localEulerAngles = labLiangTong2.eulerAngles0;
            gmeShiGuan.SetActive(true);
            gmeShiJiPingCuSO4.SetActive(true);
            gmeShiJiPingNaOH.SetActive(true);
            gmeJiuJingDeng.SetActive(true);
            gmeHuoChai.SetActive(true);
            gmeShiGuanJia.SetActive(true);
            // Called after the SetActive calls, which lets the refresh include the objects that
            // were just enabled.
            Lab3D.UpdatePlayerAndPlayerControl();

            foreach (var labObj in Lab3D.labObjs)
            {
                if (labObj.gmeObj == gmeShiGuan)
                {
                    for (int i = 0; i < labObj.labMenu.iCount; i++)
                    {
                        if (i != 2)
                        {
                            labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                        }
                    }
                    // The second tube has no automatic reactions, only the reaction equations
                    // listed explicitly. State 5 appends one more after heating.
                    labShiGuan = labObj as LabObjectChem;

                    liqMaterial = Lab3D.GetChildGameObjectByName(gmeShiGuan, "Liquid").GetComponent<MeshRenderer>().material;

                    psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan, "ChenDian").GetComponent<ParticleSystem>();
                    psShape = psChenDian.shape;

                    labShiGuan.chemContainer.isAutoFanYing = false;
                    labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("NH4OHFromNH3")]);
                    labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("")]);
                }

                else if (labObj.gmeObj == gmeShiJiPingNaOH)
                {
                    for (int i = 0; i < labObj.labMenu.iCount; i++)
                    {
                        if (i >= 2)
                        {
                            labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                        }
                    }
                    labShiJiPingNaOH = labObj as LabObjectChem;
                    // The NaOH bottle gets 5 g in 45 ml of water, and the CuSO4 bottle gets 2.5 g
                    // in 47.5 ml.
                    labShiJiPingNaOH.chemContainer.AddYP_By_g("NaOH", 5f);
                    labShiJiPingNaOH.chemContainer.AddYP_By_ml("H2O", 45);
                    labShiJiPingNaOH.labRongQi.speedXiShuQD = 2f;
                }

                else if (labObj.gmeObj == gmeShiJiPingCuSO4)
                {
                    for (int i = 0; i < labObj.labMenu.iCount; i++)
                    {
                        if (i >= 2)
                        {
                            labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                        }
                    }
                    labShiJiPingCuSO4 = labObj as LabObjectChem;
                    labShiJiPingCuSO4.chemContainer.AddYP_By_g("CuSO42.5HSubtwoOH", 2.5f);
                    labShiJiPingCuSO4.chemContainer.AddYP_By_ml("H2O", 47.5f);
                    labShiJiPingCuSO4.labRongQi.speedXiShuQD = 2f;
                }
            }
        }
        else if (state == 5)
        {
            indexCuOH = labShiGuan.chemContainer.GetYPIndex("CuOH");
            indexCuO = labShiGuan.chemContainer.GetYPIndex("CuO");

            if (indexCuOH != -1)
            {
                // An empty tube clears the particles and returns, which also skips the heating
                // timer for that frame.
                if (labShiGuan.labRongQi.liquidV <= 0)
                {
                    psChenDian.Clear();
                    return;
                }

                psChenDian.startColor = new Color(0, 126f / 255, 1f);

                if (labShiGuan.labRongQi.isTalmeRel != lastState)
                {
                    lastState = labShiGuan.labRongQi.isTalmeRel;
                    psChenDian.Clear();
                }

                // When isTalmeRel is true, particles are 0.0005 in size and stand for 1E-07 mol
                // each. Otherwise they are 0.002 in size and stand for 1E-06 mol each.
                if (lastState)
                {
                    psChenDian.startSize = 0.0005f;
                    size = 1E-07f;
                    psShape.scale = new Vector3(0.015f, 0.015f, 0.12f - psChenDian.startSize);
                }
                else
                {
                    psChenDian.startSize = 0.002f;
                    size = 1E-06f;
                    psShape.scale = new Vector3(0.015f, 0.015f, psChenDian.transform.localPosition.y * 2);
                }

                // With 2E-05 mol CuOH and size 1E-06 this gives 20 particles. Adding 1E-05 mol
                // CuO, which counts double, gives 20 + 20 = 40.
                int count = (int)(labShiGuan.chemContainer.yp_mol[indexCuOH] / size);
                if (indexCuO != -1 && labShiGuan.chemContainer.yp_mol[indexCuO] > 0)
                {
                    count = (int)(labShiGuan.chemContainer.yp_mol[indexCuOH] / size + labShiGuan.chemContainer.yp_mol[indexCuO] / size * 2);
                    timer += Time.deltaTime;
                    // color2 moves from blue to dark red over 3 seconds.
                    color2 = Color.Lerp(new Color(0, 126f / 255, 1f), new Color(55f / 255, 0, 0), timer / 3);
                }
                psChenDian.maxParticles = count;
                psChenDian.Play();

                // The emitter sits at half the height of the liquid surface, and PSXiuZheng then
                // pulls stray particles back inside the liquid.
                psChenDian.transform.localPosition = new Vector3(psChenDian.transform.localPosition.x, labShiGuan.labRongQi.cutPlanePosition.y * 0.5f, psChenDian.transform.localPosition.z);
                PSXiuZheng(psChenDian, labShiGuan, psChenDian.transform.localPosition, 1);
            }

            if (labShiGuan.chemContainer.wendu > 100)
            {
                heatTime += Time.deltaTime;

                // After more than 10 seconds above 100 degrees, the extra reaction equation is
                // appended once.
                if (heatTime > 10 && !addFCS)
                {
                    labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Shentianpuhua")]);
                    addFCS = true;
                }
            }
        }
    }
    void HeightY(LabObjectChem labShiGuan)
    {
        // The column's y scale is (liquidHeight − 0.006) / (top HVStep height − 0.006470136) ×
        // 0.1, so it reaches about 0.1 when the liquid is at the top row. The x and z scales stay
        // at 0.1.
        yinJingZhi.transform.localScale = new Vector3(0.1f, ((labShiGuan.labRongQi.liquidHeight - 0.006f) / (labShiGuan.labRongQi.HVStep[labShiGuan.labRongQi.HVCount - 1, 0] - 0.006470136f) * 0.1f), 0.1f);
    }

    /// <summary>
    /// Looks up the radius in the HRStep table, where each row holds a height and a radius. At or
    /// above the top row it returns the top radius. Between two rows it returns their average, so
    /// rows (0.01, 0.006) and (0.02, 0.008) give 0.007 for any height strictly between them. It
    /// returns 0 below the first row or exactly on an inner row height.
    /// </summary>
    float GetR(LabObjectChem labShiGuan)
    {
        float r = 0;
        if (labShiGuan.labRongQi.liquidHeight >= labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 0])
        {
            r = labShiGuan.labRongQi.HRStep[labShiGuan.labRongQi.HRCount - 1, 1];
        }
        else
        {
            for (int i = 0; i < labShiGuan.labRongQi.HRCount - 1; i++)
            {
                if (labShiGuan.labRongQi.liquidHeight > labShiGuan.labRongQi.HRStep[i, 0])
                {
                    if (labShiGuan.labRongQi.liquidHeight < labShiGuan.labRongQi.HRStep[i + 1, 0])
                    {
                        r = (labShiGuan.labRongQi.HRStep[i, 1] + labShiGuan.labRongQi.HRStep[i + 1, 1]) / 2;
                        break;
                    }
                }
            }
        }

        return r;
    }

    /// <summary>
    /// Compares vertices in world space. Those at or above the tube's liquid surface, or within
    /// sin(tilt) × GetR below it, are moved to the surface height and then converted back to local
    /// y. The result is written back through mesh.vertices.
    /// </summary>
    void ChangeMesh(LabObjectChem labShiGuan, GameObject gmeShiGuan)
    {
        Vector3[] vertices = mesh.vertices;

        int i = 0;

        while (i < mesh.vertexCount)
        {
            if (yinJingZhi.transform.TransformPoint(vertices[i]).y >= gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y)
            {
                vertices[i].x = vertices[i].x;
                vertices[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(vertices[i]).x, gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(vertices[i]).z)).y;
                vertices[i].z = vertices[i].z;
            }
            else if (yinJingZhi.transform.TransformPoint(vertices[i]).y >= gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y - Mathf.Abs(Mathf.Sin(gmeShiGuan.transform.localEulerAngles.z * Mathf.PI / 180f) * GetR(labShiGuan)))
            {
                vertices[i].x = vertices[i].x;
                // Covers the strip that tilting exposes below the surface height; it is flattened
                // to the surface the same way as the branch above.
                vertices[i].y = yinJingZhi.transform.InverseTransformPoint(new Vector3(yinJingZhi.transform.TransformPoint(vertices[i]).x, gmeShiGuan.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint(vertices[i]).z)).y;
                vertices[i].z = vertices[i].z;
            }
            i++;
        }

        mesh.vertices = vertices;

    }

    /// <summary>
    /// Sets the start color and a fixed size of 0.0005 on every live particle.
    /// </summary>
    void ChangeColor(ParticleSystem ps, Color A)
    {
        if (ps.isPlaying)
        {
            var particles = new ParticleSystem.Particle[ps.particleCount];
            var count = ps.GetParticles(particles);
            for (int i = 0; i < count; i++)
            {
                particles[i].startColor = A;
                particles[i].startSize = 0.0005f;
            }
            ps.SetParticles(particles, count);
        }
    }

    /// <summary>
    /// Blends each live particle's start color from A to B. The Lerp factor is clamped, so callers
    /// can pass a running timer.
    /// </summary>
    void ChangeColor(ParticleSystem ps, Color A, Color B, float timer)
    {
        if(ps.isPlaying)
        {
            var particles = new ParticleSystem.Particle[ps.particleCount];
            var count = ps.GetParticles(particles);
            for (int i = 0; i < count; i++)
            {
                particles[i].startColor = Color.Lerp(A, B, timer);
            }
            ps.SetParticles(particles, count);
        }
    }

    /// <summary>
    /// Keeps particles inside the liquid of a possibly tilted tube. Particle local z is the height
    /// axis, while x and local y are horizontal. Oversized particles are shrunk. When iType is 1
    /// the method also holds lifetimes, applies CuO colors, pushes particles below the tilted
    /// surface, lifts them above the bottom and clamps them radially to the tube wall.
    /// </summary>
    public void PSXiuZheng(ParticleSystem ps, LabObjectChem labObj, Vector3
        localPosition, int iType)
    {
        if (ps == null)
        {
            return;
        }
        var particles = new ParticleSystem.Particle[ps.particleCount];
        var count = ps.GetParticles(particles);
        int index = 0;
        float x = 0, y = 0, tanRad = 0;
        float cur_size;
        float h = 0;

        float d, l, rad;
        int i;
        float yQI;

        // The tilt comes from forceDeg when it is forced, and otherwise from oldTalmeRelDeg.
        if (!labObj.labRongQi.isForceDeg)
        {

            tanRad = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }
        else
        {
            tanRad = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
        }

        for (index = 0; index < count; index++)
        {
            // Converts the particle to the tube's frame by adding the emitter's local offset.
            y = particles[index].position.z + localPosition.y;
            x = particles[index].position.x + localPosition.x;
            cur_size = particles[index].GetCurrentSize(ps);

            // Each call shrinks a particle by 20% while it is taller than the liquid.
            if (cur_size > labObj.labRongQi.liquidHeight)
            {
                particles[index].startSize *= 0.8f;
            }

            if (iType != 1)
            {
                continue;
            }

            // Any remaining lifetime in (0.8, 1.2] is reset to 1, so particles stay alive as long
            // as this runs every frame.
            if (particles[index].remainingLifetime <= 1.2f && particles[index].remainingLifetime > 0.8f)
            {
                particles[index].remainingLifetime = 1f;
            }

            if (indexCuO != -1)
            {
                if (labObj.chemContainer.yp_mol[indexCuO] > 0)
                {
                    // The first N particles, where N = CuO mol / 1E-06 × 2, use the blending
                    // color2 and the rest become dark red. With 5E-06 mol, indices 0 to 9 use
                    // color2.
                    if (index >= (int)(labObj.chemContainer.yp_mol[indexCuO] / 1E-06f * 2))
                    {
                        particles[index].startColor = new Color(55f / 255, 0, 0);
                    }
                    else
                    {
                        particles[index].startColor = color2;
                    }
                }
            }

            // Projects the particle's top onto the surface normal (sin, cos) and compares it with
            // the projection of the surface point. Any excess d is removed along the normal: at
            // zero tilt, a top 0.002 above the surface moves down by 0.002.
            if (x * Mathf.Sin(tanRad) + y * Mathf.Cos(tanRad) + cur_size / 2 > labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(tanRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(tanRad))
            {
                d = x * Mathf.Sin(tanRad) + y * Mathf.Cos(tanRad) + cur_size / 2 - (labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(tanRad) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(tanRad));
                y -= d * Mathf.Cos(tanRad);
                x -= d * Mathf.Sin(tanRad);
                particles[index].position = new Vector3(x - localPosition.x, particles[index].position.y, y - localPosition.y);
            }

            // The first HRStep height acts as the floor.
            if (y - cur_size / 2 < labObj.labRongQi.HRStep[0, 0])
            {
                y = labObj.labRongQi.HRStep[0, 0] + cur_size / 2;
                particles[index].position = new Vector3(particles[index].position.x, particles[index].position.y, y - localPosition.y);
            }

            // l is the squared horizontal distance from the axis and rad is its angle; both are
            // used for the wall clamp below.
            l = x * x + particles[index].position.y * particles[index].position.y;
            rad = Math3D.XYToRad(x, particles[index].position.y);

            for (i = 0; i < labObj.labRongQi.HRCount - 1; i++)
            {
                if (y >= labObj.labRongQi.HRStep[i, 0])
                {
                    if (y < labObj.labRongQi.HRStep[i + 1, 0])
                    {
                        break;
                    }
                }
            }

            // A height outside every table interval skips the wall clamp.
            if (i >= labObj.labRongQi.HRCount - 1)
            {
                continue;
            }

            // Interpolates the radius linearly: rows (0.01, 0.006) and (0.02, 0.008) at y = 0.015
            // give 0.006 + 0.5 × 0.002 = 0.007.
            yQI = labObj.labRongQi.HRStep[i, 1] + (1 - (labObj.labRongQi.HRStep[i + 1, 0] - y) / (labObj.labRongQi.HRStep[i + 1, 0] - labObj.labRongQi.HRStep[i, 0])) * (labObj.labRongQi.HRStep[i + 1, 1] - labObj.labRongQi.HRStep[i, 1]);

            if (cur_size > yQI * 0.95f)
            {
                particles[index].startSize = yQI * 0.2f;
            }

            // h is the largest distance from the axis that still keeps the particle inside the
            // wall; anything farther out is placed at h along the same angle.
            h = yQI - cur_size;

            //否则掉到杯子外面
            if (l > h * h)
            {
                particles[index].position = new Vector3(h * Mathf.Cos(rad) - localPosition.x, h * Mathf.Sin(rad), particles[index].position.z);
            }
        }

        // The changes are written back. For iType 1 or 2, psLeftTime is set to 0.78.
        ps.SetParticles(particles, count);
        if (iType == 1 || iType == 2)
        {
            labObj.chemContainer.psLeftTime = 0.78f;
        }
        if (isReDrawPS)
        {
            isReDrawPS = false;
        }
    }


    /// <summary>
    /// Restarts the scene: it frees unused assets, removes links, reinitialises Lab3D, then loads
    /// the scene named in currentSceneName.
    /// </summary>
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();

        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();

        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public void FirstScene()
    {
        // Acts only if the selected object is still the one recorded at pointer-down.
        if (buttonDown != EventSystem.current.currentSelectedGameObject)
        {
            return;
        }

        CXSY();
    }
    /// <summary>
    /// Uses the same selection guard. After state 3 the call is ignored; otherwise it sets
    /// needNext, which LateUpdate consumes.
    /// </summary>
    public void NextScene()
    {
        if (buttonDown != EventSystem.current.currentSelectedGameObject)
        {
            return;
        }

        if (state > 3)
        {
            return;
        }
        needNext = true;
    }

    /// <summary>
    /// Records the object selected at press time so that the handlers above can confirm the release
    /// happened on the same object.
    /// </summary>
    public void PointDown()
    {
        buttonDown = EventSystem.current.currentSelectedGameObject;
    }
}
