/*
 * Simulates dipping a wire into chloride solutions and heating it to show coloured flames, as a
 * Unity component registered with the shared lab scene. Awake builds and registers the lab object
 * and stops every particle system, and Start resets the transform, seeds the container and stores
 * flame start positions and colours. Each Update first handles snapping to a heat point after a
 * drag. It then finds the container under the wire tip, which either rinses the picked-up salts
 * away or refills them. Above set temperatures it grows single-salt or blended flames while
 * draining the amounts, stops flames that run out, and finally syncs link positions.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
//铁丝焰色反应
public partial class chm_gao_019_TiSi : MonoBehaviour
{

    /// <summary>
    /// Mesh and vertex array are cached from the wire shape in Awake.
    /// </summary>
    Mesh mesh;
    Vector3[] vertices;
    /// <summary>
    /// Local positions of each flame emitter, captured in Start so every new ignition can restart
    /// from the same spot before the flame sinks slightly while growing.
    /// </summary>
    Vector3 startPos_Na, startPos_K, startPos_NaK, startPos_Ca, startPos_Ba, startPos_Cu, startPos;
    public GameObject gmeIn;
    public GameObject gmeShapeTieSi;
    public GameObject gmeFireNa_1;
    public GameObject gmeFireNa_2;
    private ParticleSystem psFireNa_1;
    private ParticleSystem psFireNa_2;
    public GameObject gmeFireK_1;
    public GameObject gmeFireK_2;
    private ParticleSystem psFireK_1;
    private ParticleSystem psFireK_2;
    public GameObject gmeFireNaK_1;
    public GameObject gmeFireNaK_2;
    private ParticleSystem psFireNaK_1;
    private ParticleSystem psFireNaK_2;
    public GameObject gmeFireCa_1;
    public GameObject gmeFireCa_2;
    private ParticleSystem psFireCa_1;
    private ParticleSystem psFireCa_2;
    public GameObject gmeFireCu_1;
    public GameObject gmeFireCu_2;
    private ParticleSystem psFireCu_1;
    private ParticleSystem psFireCu_2;
    public GameObject gmeFireBa_1;
    public GameObject gmeFireBa_2;
    private ParticleSystem psFireBa_1;
    private ParticleSystem psFireBa_2;
    public GameObject gmeFire_1;
    public GameObject gmeFire_2;
    private ParticleSystem psFire_1;
    private ParticleSystem psFire_2;
    LabObjectChem labObj;

    /// <summary>
    /// Both heating-type counters are only reset to zero in Start.
    /// </summary>
    int iHeatingType_TS;
    int iHeatingType_HC;
    public GameObject gmeBoLi;
    string step2;
    string content2;
    string hint;
    /// <summary>
    /// Tutorial progress; each message below fires only when state holds the exact preceding value,
    /// so the steps advance 1→2→3→4→5 in that order.
    /// </summary>
    int state;
    //状态对应的值
    bool isHaveZZ, isHaveNa, isHaveK, isHaveCa, isHaveBa, isHaveCu;
    /// <summary>
    /// Na, K, Ca, Ba and Cu hold the remaining amount picked up for each salt, set to 2 when dipped
    /// and drained at 0.2 per second while burning, so one dip burns for about 10 seconds; ZZ does
    /// the same for the blended flame.
    /// </summary>
    float time_HCl;
    float Na;
    float K;
    float Ca;
    float Ba;
    float Cu;
    float ZZ;
    Color colorNa;
    Color colorK;
    Color colorCa;
    Color colorBa;
    Color colorCu;
    /// <summary>
    /// Parallel to zhiLiang: index i of zhiLiang is the remaining weight of colors[i]. Every add
    /// and clear in this class touches both lists together, and the blend loop reads zhiLiang[i]
    /// for each colour index, so the counts must stay equal.
    /// </summary>
    public List<Color> colors;
    public List<float> zhiLiang;
    string lastLiquid;

    bool isMoving;//是否在动画中
    private bool needMove = false;  //是否需要移动

    void Awake()
    {
        // The name takes the current counter and post-increments it, so showName subtracts one to
        // show the same number.
        gameObject.name = "chm_gao_019_TiSi " + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "小硅加热实验台" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isFreeObject = true;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;

        labObj.prefabName = "Other_TiSi/chm_gao_019_TiSi";
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // Position may move only within the desktop bounds, with the minimum height lifted by
        // 0.005, while all three rotation axes are fixed.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);
        // Rotation is fixed, and the starting local rotation is kept as the reference.
        labObj.limitMinEulerAngles = transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "TiSi");
        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;

        // Accessing .mesh gives this renderer its own mesh instance, and the vertex array is a
        // copy taken once here.
        mesh = gmeShapeTieSi.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;

        Lab3D.labObjs.Add(labObj);

        // Every fire object must carry a ParticleSystem, and Update relies on these cached
        // references each frame.
        psFireNa_1 = gmeFireNa_1.GetComponent<ParticleSystem>();
        psFireNa_2 = gmeFireNa_2.GetComponent<ParticleSystem>();
        psFireK_1 = gmeFireK_1.GetComponent<ParticleSystem>();
        psFireK_2 = gmeFireK_2.GetComponent<ParticleSystem>();
        psFireNaK_1 = gmeFireNaK_1.GetComponent<ParticleSystem>();
        psFireNaK_2 = gmeFireNaK_2.GetComponent<ParticleSystem>();
        psFireCa_1 = gmeFireCa_1.GetComponent<ParticleSystem>();
        psFireCa_2 = gmeFireCa_2.GetComponent<ParticleSystem>();
        psFireCu_1 = gmeFireCu_1.GetComponent<ParticleSystem>();
        psFireCu_2 = gmeFireCu_2.GetComponent<ParticleSystem>();
        psFireBa_1 = gmeFireBa_1.GetComponent<ParticleSystem>();
        psFireBa_2 = gmeFireBa_2.GetComponent<ParticleSystem>();
        psFire_1 = gmeFire_1.GetComponent<ParticleSystem>();
        psFire_2 = gmeFire_2.GetComponent<ParticleSystem>();

        // All flames are stopped at load so that the isPlaying checks in Update start from a known
        // off state.
        psFireNa_1.Stop();
        psFireNa_2.Stop();
        psFireK_1.Stop();
        psFireK_2.Stop();
        psFireNaK_1.Stop();
        psFireNaK_2.Stop();
        psFireCa_1.Stop();
        psFireCa_2.Stop();
        psFireCu_1.Stop();
        psFireCu_2.Stop();
        psFireBa_1.Stop();
        psFireBa_2.Stop();
        psFire_1.Stop();
        psFire_2.Stop();
    }

    /// <summary>
    /// Runs after Awake, so labObj already exists when its container is configured here.
    /// </summary>
    void Start()
    {
        // Automatic reactions are turned off, so the picked-up salts are tracked only through this
        // class's own fields.
        labObj.chemContainer.isAutoFanYing = false;
        // The step text, content text and hint are looked up once from the shared language table
        // and reused by the messages in Update.
        step2 = Lab3D.languagesDic["042"];
        content2 = Lab3D.languagesDic["030"];
        hint = Lab3D.languagesDic["279"];
        // The transform is rebuilt from the values captured in Awake, with rotation applied from
        // identity so that any rotation set in between is discarded.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        iHeatingType_TS = 0;
        iHeatingType_HC = 0;
        // The container is sealed, has a volume limit of 1 and no heating of its own, and is
        // cleared and then holds only 0.01 of TiO2 with its type flag set to 1.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        labObj.chemContainer.AddYP("TiO2", 0.01f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("TiO2")] = 1;
        startPos_Na = gmeFireNa_1.transform.localPosition;
        startPos_K = gmeFireK_1.transform.localPosition;
        startPos_NaK = gmeFireNaK_1.transform.localPosition;
        startPos_Ca = gmeFireCa_1.transform.localPosition;
        startPos_Ba = gmeFireBa_1.transform.localPosition;
        startPos_Cu = gmeFireCu_1.transform.localPosition;
        startPos = gmeFire_1.transform.localPosition;
        // Flame colours all share alpha 128/255, and the blend below reuses that alpha. Ba and Cu
        // differ only in red (68 vs 16), which is enough for the exact equality lookups in Update
        // to tell them apart.
        colorNa = new Color(173f / 255f, 97f / 255f, 7f / 255f, 128f / 255f);
        colorK = new Color(131f / 255f, 43f / 255f, 212f / 255f, 128f / 255f);
        colorCa = new Color(255f / 255f, 37f / 255f, 0f / 255f, 128f / 255f);
        colorBa = new Color(68f / 255f, 255f / 255f, 0f / 255f, 128f / 255f);
        colorCu = new Color(16f / 255f, 255f / 255f, 0f / 255f, 128f / 255f);
    }

    // Update is called once per frame
    void Update()
    {
        //松开鼠标后自动移动到加热位置
        if (gameObject.layer == 8)
        {
            // The snap runs only once the mouse is released and after at least one MouseDown has
            // set needMove, and only while some salt amount is still positive.
            if (Lab3D.mouseState == MouseState.None)
            {
                if (needMove && (Na > 0 || K > 0 || Ca > 0 || Ba > 0 || Cu > 0))
                {
                    // Searches a 0.15 radius for a collider named exactly "HeatPoint"; isMoving
                    // blocks a second tween from starting while one is running.
                    Collider[] colliders = Physics.OverlapSphere(transform.position, 0.15f);
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        Collider collider = colliders[i];
                        if (collider.name == "HeatPoint" && !isMoving)
                        {
                            isMoving = true;
                            // Tweens over 0.5 s to 0.07 above the heat point, and the completion
                            // callback clears isMoving so a later release can snap again.
                            transform.DOMove(collider.transform.position + new Vector3(0f, 0.07f, 0f), 0.5f, false).OnComplete(() => { isMoving = false; });
                        }
                    }
                }
            }
            else if (Lab3D.mouseState == MouseState.MouseDown)
            {
                needMove = true;
            }
        }

        // The parent name is saved so a container change this frame can be detected after the
        // branches below.
        string lastParentName = labObj.parentName;
        float wendu4Object = 0;
        // The lookup uses the wire tip (gmeIn), not the object origin, and reports a temperature
        // through the out parameter.
        LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out wendu4Object);
        if (rongQi == null)
        {
            //容器丢失，赋值为空
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
        }
        else
        {
            labObj.parentName = rongQi.name;
            labObj.chemContainer.parentLabObj = rongQi;
            // A positive reported temperature marks the tip as outside liquid; otherwise it is
            // treated as submerged and its temperature is forced to 20, which also stops any flame
            // through the ≤100 check below.
            if (wendu4Object > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
                labObj.chemContainer.wendu = 20f;
                //清洗铁丝
                if (isHaveZZ && rongQi.name.StartsWith("chm_gao_002_SG"))
                {
                    int indexHCl = rongQi.chemContainer.GetYPIndex("HCl");
                    if (indexHCl != -1 && rongQi.chemContainer.yp_mol[indexHCl] > 0)
                    {
                        rongQi.chemContainer.yp_mol[indexHCl] -= 0.001f * Time.deltaTime;
                        labObj.parentName = "";
                        labObj.chemContainer.parentLabObj = null;
                        labObj.chemContainer.isInParentLiquid = false;
                        Na = 0;
                        K = 0;
                        Ca = 0;
                        Ba = 0;
                        Cu = 0;
                        ZZ = 0;
                        lastLiquid = "稀盐酸";
                        colors.Clear();
                        zhiLiang.Clear();
                        isHaveZZ = false;
                        isHaveNa = false;
                        isHaveK = false;
                        isHaveCa = false;
                        isHaveBa = false;
                        isHaveCu = false;
                    }
                }
                //蘸取溶液
                int indexNa = rongQi.chemContainer.GetYPIndex("NaCl");
                int indexK = rongQi.chemContainer.GetYPIndex("KCl");
                int indexCa = rongQi.chemContainer.GetYPIndex("CaCl2");
                int indexBa = rongQi.chemContainer.GetYPIndex("BaCl2");
                int indexCu = rongQi.chemContainer.GetYPIndex("CuCl2");
                // Each salt block works the same way: a first dip appends its colour with weight
                // 2, and later dips find that colour by exact equality and reset its weight to 2.
                // Dipping several salts in turn therefore builds up a multi-colour list instead of
                // replacing it.
                if (indexNa != -1 && rongQi.chemContainer.yp_mol[indexNa] > 0)
                {
                    isHaveZZ = true;
                    if (!isHaveNa)
                    {
                        colors.Add(colorNa);
                        zhiLiang.Add(2f);
                        isHaveNa = true;
                    }
                    else
                    {
                        for (int i = 0; i < colors.Count; i++)
                        {
                            if (colors[i] == colorNa)
                            {
                                zhiLiang[i] = 2f;
                                break;
                            }
                        }
                    }
                    // The amount is held at 2 every frame while submerged, so burning starts its
                    // drain only after the wire leaves the liquid.
                    Na = 2f;
                    lastLiquid = "NaCl溶液";
                }
                if (indexK != -1 && rongQi.chemContainer.yp_mol[indexK] > 0)
                {
                    isHaveZZ = true;
                    if (!isHaveK)
                    {
                        colors.Add(colorK);
                        zhiLiang.Add(2f);
                        isHaveK = true;
                    }
                    else
                    {
                        for (int i = 0; i < colors.Count; i++)
                        {
                            if (colors[i] == colorK)
                            {
                                zhiLiang[i] = 2f;
                                break;
                            }
                        }
                    }
                    K = 2f;
                    lastLiquid = "KCl溶液";
                }
                if (indexCa != -1 && rongQi.chemContainer.yp_mol[indexCa] > 0)
                {
                    isHaveZZ = true;
                    if (!isHaveCa)
                    {
                        colors.Add(colorCa);
                        zhiLiang.Add(2f);
                        isHaveCa = true;
                    }
                    else
                    {
                        for (int i = 0; i < colors.Count; i++)
                        {
                            if (colors[i] == colorCa)
                            {
                                zhiLiang[i] = 2f;
                                break;
                            }
                        }
                    }
                    Ca = 2f;
                    lastLiquid = "CaCl2溶液";
                }
                if (indexBa != -1 && rongQi.chemContainer.yp_mol[indexBa] > 0)
                {
                    isHaveZZ = true;
                    if (!isHaveBa)
                    {
                        colors.Add(colorBa);
                        zhiLiang.Add(2f);
                        isHaveBa = true;
                    }
                    else
                    {
                        for (int i = 0; i < colors.Count; i++)
                        {
                            if (colors[i] == colorBa)
                            {
                                zhiLiang[i] = 2f;
                                break;
                            }
                        }
                    }
                    Ba = 2f;
                    lastLiquid = "BaCl2溶液";
                }
                if (indexCu != -1 && rongQi.chemContainer.yp_mol[indexCu] > 0)
                {
                    isHaveZZ = true;
                    if (!isHaveCu)
                    {
                        colors.Add(colorCu);
                        zhiLiang.Add(2f);
                        isHaveCu = true;
                    }
                    else
                    {
                        for (int i = 0; i < colors.Count; i++)
                        {
                            if (colors[i] == colorCu)
                            {
                                zhiLiang[i] = 2f;
                                break;
                            }
                        }
                    }
                    Cu = 2f;
                    lastLiquid = "CuCl2溶液";
                }
                // ZZ, the blended-flame amount, is refilled whenever any salt has been picked up.
                if (isHaveZZ)
                {
                    ZZ = 2f;
                }
            }
        }

        // A parent change tells the container that its automatic-reaction state needs refreshing.
        if (lastParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        //温度过低，火焰消失
        if (labObj.chemContainer.wendu <= 100f)
        {
            if (psFireK_1.isPlaying)
            {
                psFireK_1.Stop();
                psFireK_2.Stop();
            }
            if (psFireNaK_1.isPlaying)
            {
                psFireNaK_1.Stop();
                psFireNaK_2.Stop();
            }
            if (psFireNa_1.isPlaying)
            {
                psFireNa_1.Stop();
                psFireNa_2.Stop();
            }
            if (psFireCa_1.isPlaying)
            {
                psFireCa_1.Stop();
                psFireCa_2.Stop();
            }
            if (psFireBa_1.isPlaying)
            {
                psFireBa_1.Stop();
                psFireBa_2.Stop();
            }
            if (psFireCu_1.isPlaying)
            {
                psFireCu_1.Stop();
                psFireCu_2.Stop();
            }
            if (psFire_1.isPlaying)
            {
                psFire_1.Stop();
                psFire_2.Stop();
            }
        }

        if (labObj.chemContainer.wendu > 300f)
        {
            //铁丝受热变红
            float heat = (labObj.chemContainer.wendu - 300f) / 255f;
            if (heat > 1f)
            {
                heat = 1f;
            }
            heat /= 2f;
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(heat + 0.5f, 0.5f, 0.5f);
            // Flames start only above 340. A single picked-up salt uses its own particle pair,
            // while several use the shared pair tinted with a blended colour.
            if (labObj.chemContainer.wendu > 340f)
            {
                if (colors.Count == 1)
                {
                    if (K > 0)
                    {
                        if (!psFireK_1.isPlaying)
                        {
                            // The glass object is shown and the hint is displayed only when the
                            // potassium flame ignites. Update hides the glass again once that
                            // flame stops, and setActive does the same after 2 s.
                            gmeBoLi.SetActive(true);
                            WaringMessage._instance.ShowWarningMesssage(hint, 0, 4f);
                            psFireK_1.Play();
                            psFireK_2.Play();
                            // Each ignition restarts size at 0.03 and the emitter at its stored
                            // position. Growth of 0.03 per second reaches the 0.05 cap in about
                            // 0.67 s, during which the emitter sinks about 0.0033.
                            psFireK_1.startSize = 0.03f;
                            psFireK_2.startSize = 0.02f;
                            gmeFireK_1.transform.localPosition = startPos_K;
                            if (state == 2)
                            {
                                state = 3;
                                _MessageTiShi_S._instance.ShowMessage("提示", "透过蓝色钴玻璃观察钾的焰色");
                            }
                        }
                        if (psFireK_1.startSize < 0.05f)
                        {
                            psFireK_1.startSize += 0.03f * Time.deltaTime;
                            psFireK_2.startSize += 0.02f * Time.deltaTime;
                            gmeFireK_1.transform.localPosition = new Vector3(gmeFireK_1.transform.localPosition.x, gmeFireK_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFireK_1.transform.localPosition.z);
                        }
                        K -= Time.deltaTime * 0.2f;
                    }
                    if (Na > 0)
                    {
                        if (!psFireNa_1.isPlaying)
                        {
                            psFireNa_1.Play();
                            psFireNa_2.Play();
                            psFireNa_1.startSize = 0.03f;
                            psFireNa_2.startSize = 0.03f;
                            gmeFireNa_1.transform.localPosition = startPos_Na;
                            if (state == 1)
                            {
                                state = 2;
                                _MessageTiShi_S._instance.ShowMessage(step2, content2);
                            }
                        }
                        if (psFireNa_1.startSize < 0.05f)
                        {
                            psFireNa_1.startSize += 0.03f * Time.deltaTime;
                            psFireNa_2.startSize += 0.03f * Time.deltaTime;
                            gmeFireNa_1.transform.localPosition = new Vector3(gmeFireNa_1.transform.localPosition.x, gmeFireNa_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFireNa_1.transform.localPosition.z);
                        }
                        Na -= Time.deltaTime * 0.2f;
                    }
                    if (Ca > 0)
                    {
                        if (!psFireCa_1.isPlaying)
                        {
                            psFireCa_1.Play();
                            psFireCa_2.Play();
                            psFireCa_1.startSize = 0.03f;
                            psFireCa_2.startSize = 0.03f;
                            gmeFireCa_1.transform.localPosition = startPos_Ca;
                            if (state == 3)
                            {
                                state = 4;
                                _MessageTiShi_S._instance.ShowMessage("提示", "观察钙的焰色");
                            }
                        }
                        if (psFireCa_1.startSize < 0.05f)
                        {
                            psFireCa_1.startSize += 0.03f * Time.deltaTime;
                            psFireCa_2.startSize += 0.03f * Time.deltaTime;
                            gmeFireCa_1.transform.localPosition = new Vector3(gmeFireCa_1.transform.localPosition.x, gmeFireCa_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFireCa_1.transform.localPosition.z);
                        }
                        Ca -= Time.deltaTime * 0.2f;
                    }
                    if (Ba > 0)
                    {
                        if (!psFireBa_1.isPlaying)
                        {
                            psFireBa_1.Play();
                            psFireBa_2.Play();
                            psFireBa_1.startSize = 0.03f;
                            psFireBa_2.startSize = 0.03f;
                            gmeFireBa_1.transform.localPosition = startPos_Ba;
                            if (state == 4)
                            {
                                state = 5;
                                _MessageTiShi_S._instance.ShowMessage("提示", "观察钡的焰色");
                            }
                        }
                        if (psFireBa_1.startSize < 0.05f)
                        {
                            psFireBa_1.startSize += 0.03f * Time.deltaTime;
                            psFireBa_2.startSize += 0.03f * Time.deltaTime;
                            gmeFireBa_1.transform.localPosition = new Vector3(gmeFireBa_1.transform.localPosition.x, gmeFireBa_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFireBa_1.transform.localPosition.z);
                        }
                        Ba -= Time.deltaTime * 0.2f;
                    }
                    if (Cu > 0)
                    {
                        if (!psFireCu_1.isPlaying)
                        {
                            psFireCu_1.Play();
                            psFireCu_2.Play();
                            psFireCu_1.startSize = 0.03f;
                            psFireCu_2.startSize = 0.03f;
                            gmeFireCu_1.transform.localPosition = startPos_Cu;
                        }
                        if (psFireCu_1.startSize < 0.05f)
                        {
                            psFireCu_1.startSize += 0.03f * Time.deltaTime;
                            psFireCu_2.startSize += 0.03f * Time.deltaTime;
                            gmeFireCu_1.transform.localPosition = new Vector3(gmeFireCu_1.transform.localPosition.x, gmeFireCu_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFireCu_1.transform.localPosition.z);
                        }
                        Cu -= Time.deltaTime * 0.2f;
                    }
                    // In the single-colour case only the first weight is drained, since the list
                    // holds one entry.
                    zhiLiang[0] = zhiLiang[0] - Time.deltaTime * 0.2f;
                }
                else if (colors.Count > 1)
                {
                    //火焰颜色混合
                    Color color = colors[0];
                    // With exactly potassium and sodium, the blend uses the sodium colour alone.
                    // Otherwise each colour is weighted by its share of the total weight. For
                    // example, Na and Ca at 2 each give 0.5 apiece, so rgb ≈ (0.839, 0.263,
                    // 0.014).
                    if (colors.Count == 2 && K > 0 && Na > 0)
                    {
                        color = colorNa;
                    }
                    else
                    {
                        float br = 0;
                        for (int i = 0; i < zhiLiang.Count; i++)
                        {
                            br = br + zhiLiang[i];
                        }
                        float x = 0, y = 0, z = 0, w = 128f / 255f;
                        for (int i = 0; i < colors.Count; i++)
                        {
                            float D = zhiLiang[i] / br;
                            x = x + colors[i].r * D;
                            y = y + colors[i].g * D;
                            z = z + colors[i].b * D;
                        }
                        color = new Color(x, y, z, w);
                    }
                    // The tint is set only when the shared flame starts, so weights that change
                    // while it burns do not recolour it.
                    if (!psFire_1.isPlaying)
                    {
                        psFire_1.GetComponent<Renderer>().material.SetColor("_TintColor", color);
                        psFire_2.GetComponent<Renderer>().material.SetColor("_TintColor", color);
                        psFire_1.Play();
                        psFire_2.Play();
                        psFire_1.startSize = 0.03f;
                        psFire_2.startSize = 0.02f;
                        gmeFire_1.transform.localPosition = startPos;
                    }
                    if (psFire_1.startSize < 0.05f)
                    {
                        psFire_1.startSize += 0.03f * Time.deltaTime;
                        psFire_2.startSize += 0.02f * Time.deltaTime;
                        gmeFire_1.transform.localPosition = new Vector3(gmeFire_1.transform.localPosition.x, gmeFire_1.transform.localPosition.y - 0.005f * Time.deltaTime, gmeFire_1.transform.localPosition.z);
                    }
                    ZZ -= Time.deltaTime * 0.2f;
                    // The temperature is pinned to 500 each frame while a blended flame burns, so
                    // it stays above the 340 threshold until ZZ runs out.
                    labObj.chemContainer.wendu = 500f;
                    // Weights drain at the same rate as ZZ and are clamped at 0 so that a spent
                    // weight cannot go negative.
                    for (int i = 0; i < zhiLiang.Count; i++)
                    {
                        if (zhiLiang[i] > 0)
                        {
                            zhiLiang[i] = zhiLiang[i] - Time.deltaTime * 0.2f;
                        }
                        else
                        {
                            zhiLiang[i] = 0;
                        }
                    }
                }
            }
        }
        else
        {
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

        //火焰消失
        if (psFireNa_1.isPlaying && Na <= 0)
        {
            psFireNa_1.Stop();
            psFireNa_2.Stop();
        }
        if (psFireK_1.isPlaying && K <= 0)
        {
            psFireK_1.Stop();
            psFireK_2.Stop();
            // setActive is called by its name as a string, so renaming that method would silently
            // stop this delayed hide.
            Invoke("setActive", 2f);
        }
        if (psFireCa_1.isPlaying && Ca <= 0)
        {
            psFireCa_1.Stop();
            psFireCa_2.Stop();
        }
        if (psFireBa_1.isPlaying && Ba <= 0)
        {
            psFireBa_1.Stop();
            psFireBa_2.Stop();
        }
        if (psFireCu_1.isPlaying && Cu <= 0)
        {
            psFireCu_1.Stop();
            psFireCu_2.Stop();
        }
        // When the blended flame runs out, all amounts, flags and both lists are cleared, so the
        // next dip starts a fresh colour list.
        if (psFire_1.isPlaying && ZZ <= 0)
        {
            psFire_1.Stop();
            psFire_2.Stop();
            Na = 0;
            K = 0;
            Ca = 0;
            Ba = 0;
            Cu = 0;
            colors.Clear();
            zhiLiang.Clear();
            isHaveNa = false;
            isHaveK = false;
            isHaveCa = false;
            isHaveBa = false;
            isHaveCu = false;
        }
        if (psFireNaK_1.isPlaying && K <= 0 && Na <= 0)
        {
            psFireNaK_1.Stop();
            psFireNaK_2.Stop();
            Invoke("setActive", 2f);
        }
        // The glass is hidden as soon as the potassium flame is no longer playing.
        if (gmeBoLi.activeSelf && !psFireK_1.isPlaying)
        {
            gmeBoLi.SetActive(false);
        }

        // Link sync runs before and after the position fix, so that link properties carry the
        // clamped position rather than the raw one from this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //根据属性进行关联
    public void UpdateLinkByPropertys()
    {

    }
    //根据属性进行联关
    public void UpdateLinkToPropertys()
    {
        // Each outgoing link property takes this object's current world position, so dependants
        // read where the wire is now.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While the object is being dragged on MoveLayer, links do not override its position.
        if (gameObject.layer == LayerMask.NameToLayer("MoveLayer") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Links of any type other than "连接于" snap this object to the linked property's
            // position plus the stored offset, and make its Rigidbody kinematic.
            if (linkedTo.linkType != "连接于")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A "连接于" link only aligns z with the linked object, and only while on MoveLayer or
            // when it is the sole link; links whose object cannot be found are skipped.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("MoveLayer") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            LabObject linkLabObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            if (linkLabObj == null)
            {
                continue;
            }
            GameObject linkObj = linkLabObj.gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkObj.transform.position.z);
        }
    }

    /// <summary>
    /// Called by name through Invoke 2 s after the potassium flame or the combined Na/K flame
    /// stops, and it hides the glass.
    /// </summary>
    private void setActive()
    {
        gmeBoLi.SetActive(false);
    }

    private void tk()
    {
        isMoving = false;
    }
}
