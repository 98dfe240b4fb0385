/*
 * Sets up and runs one interactive chemistry scene in Unity. Start matches the inspector objects
 * against Lab3D.labObjs, fills their containers, caches the particle systems, audio and helper
 * components, and shows the first message. Each frame, Update pins one container's temperature,
 * swaps the test-tube model for a broken one past set limits, reacts to the lamp flame, and places
 * and plays a bubble particle system over any tube outlet that is sending gas under liquid. When
 * the burning MuTiao_S object comes close to those bubbles, a short hydrogen flame plays with one
 * of two clips. LateUpdate and ControlPS_QiPao keep the bubbles inside the vessel and ramp their
 * rate and radius, sharing the static time_QiPao.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start fills the cached fields, and Update and LateUpdate read them without null checks, so
/// labShiGuan, labZhengFaMin and ps_FeiZaoPao must be found in Start.
/// </summary>
public class chm_gao_015_S : MonoBehaviour
{
    //石棺、菲灶水、处理后的菲灶赅、正发民
    public GameObject gmeShiGuan;
    public GameObject gmeFeiZaoShui;
    /// <summary>
    /// Resolved in Start by matching entries of Lab3D.labObjs; any of them stays null if no entry
    /// matches.
    /// </summary>
    private LabObjectChem labShiGuan, labFeiZaoShui, labZhengFaMin;
    //菲灶赅发生的泡泡，用来放钠
    private ParticleSystem ps_FeiZaoPao;

    //反应后出现的氢气
    public ParticleSystem ps_FireH2;
    /// <summary>
    /// Taken from the bubble particle system's own GameObject, so the pop clips play from that
    /// object's AudioSource.
    /// </summary>
    private AudioSource audio;
    public AudioClip clip1, clip2;
    /// <summary>
    /// Static, so it keeps its value across the scene reload done by CXSY. While it is true clip1
    /// is used, and after that clip2.
    /// </summary>
    public static bool isFirstPu = true;
    /// <summary>
    /// Counts seconds only while isFirstPu is true and the test-tube container holds the looked-up
    /// substance. Once it passes 45, isFirstPu is cleared.
    /// </summary>
    private float timerH2 = 0f;

    //磨刀石及磨刀石泡泡
    public GameObject gmeMuTiao;
    /// <summary>
    /// Read from the parent of gmeMuTiao rather than from gmeMuTiao itself.
    /// </summary>
    private MuTiao_S muTiao;

    //酒精灯及酒精灯火焰
    public GameObject gmeJiuJingDeng;
    private LabObject labJiuJingDeng;
    public GameObject gmeJiuJingDengZhao;
    private LabObject labJiuJingDengZhao;
    private _JiuJingDeng_S jiuJingDeng_S;
    private CanBeFired_S canBeFired_S;
    /// <summary>
    /// One-shot guard: Update clears it before starting YuRe, so each time it is set the coroutine
    /// starts once.
    /// </summary>
    private bool isFirstDianRan = false;
    /// <summary>
    /// Shown when the test tube breaks, while gmeShiGuanShape is hidden.
    /// </summary>
    private GameObject gmeShiGuan_Break;
    private GameObject gmeShiGuanShape;

    //默专用，TweenUI上
    public GameObject buttonCXSY;

    //提示信息
    private string step2;
    private string content2;
    private string strHint;

    //菲灶水中初始氯碱菲灶额数量，用来验证是否放完，还有剩余的数量
    private float fmol_H2Oqt;

    /// <summary>
    /// True means the next submerged outlet position is applied at once. It is set back to true
    /// whenever no tube is sending under liquid.
    /// </summary>
    private bool isFirstSetPos = false;

    /// <summary>
    /// When true, the next submerged frame calls Play and resets time_QiPao, even if the bubbles
    /// are already playing.
    /// </summary>
    private bool isPsRePlay = true;
    /// <summary>
    /// -1 means not yet found; Update repeats the lookup every frame until it returns something
    /// else.
    /// </summary>
    private int index_H2 = -1;


    /// <summary>
    /// True while the lamp tween from YuRe runs; Update then moves the lamp to the named layer
    /// every frame.
    /// </summary>
    private bool isTween = false;
    /// <summary>
    /// _石灰水OH-分子数索引
    /// </summary>
    private int index_H2OYT = -1;

    /// <summary>
    /// 菲灶赅发生泡泡 Start————Stop=5s
    /// </summary>
    public static float time_QiPao = 0f;

    /// <summary>
    /// Awake runs before Start, so the language table is loaded before Start reads
    /// Lab3D.languagesDic.
    /// </summary>
    private void Awake()
    {
        Lab3D.LoadLanguages("chm_285-软金属实验");
    }

    private void Start()
    {
        // The camera values are written to Lab3D.labScene before initCamrea is called with the
        // Canvas camera.
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f); ;
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.27f, -0.66f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.22f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.initCamrea(GameObject.Find("Canvas").GetComponent<Camera>(), 1);

        // CXSY reloads the scene by this same name.
        Lab3D.currentSceneName = "chm_285-软金属实验";
        Lab3D.currentSceneTitleName = "软金属的实验";
        Lab3D.currentSceneNotesName = "拿酒精灯对准酒精灯并单击;出现红色火焰时（约6.5S）拿磨刀石靠近火焰并单击;靠近看到大量气泡冒出时把菲灶水（菲灶赅）冲入石灰水当中;观察实验现象并完成填写.";
        Lab3D.titleNamePY = "菲灶赅";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["s_451"];

        // The branch order matters: an object is only tested against a later check when every
        // earlier check failed. The lamp and lamp cap are compared only for objects that fell
        // through all the others.
        foreach(LabObject lab in Lab3D.labObjs)
        {
            if(lab.gmeObj== gmeShiGuan)
            {
                labShiGuan = lab as LabObjectChem;

                labShiGuan.chemContainer.AddYP("chm_ti_ji_fen_shu", 0.4f);
                labShiGuan.intDates[0] = -95;
                //不自动反应
                labShiGuan.chemContainer.isAutoFanYing = false;
                // Entries are appended with Add, so the fcs[1] used below is whatever entry sits
                // at index 1 after these appends.
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("")]);
                //添加石灰水溶剂
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("chm_fcs_H20")]);
                //不显示pH值
                labShiGuan.chemContainer.fcs[1].canBeShow = false;
                //添加石灰水溶质
                labShiGuan.chemContainer.AddYP("chm_ti_ji_fen_shu", 1f);
                // Found by child name; Update sets HeartSpeed on this component whenever the lamp
                // flame is active.
                canBeFired_S = Lab3D.GetChildGameObjectByName(gmeShiGuan, "gmeShiGuanShape").GetComponent<CanBeFired_S>();

                gmeShiGuan_Break = Lab3D.GetChildGameObjectByName(gmeShiGuan, "gmeShiGuan_Break");
                gmeShiGuanShape = Lab3D.GetChildGameObjectByName(gmeShiGuan, "");

            }
            else if (lab.gmeObj == gmeFeiZaoShui)
            {
                labFeiZaoShui = lab as LabObjectChem;
                // The gmeFeiZaoShui container receives two substances, 2 and 0.01 of them.
                labFeiZaoShui.chemContainer.AddYP("chm_ti_ji_fen_shu", 2f);
                labFeiZaoShui.chemContainer.AddYP("chm_haloy_fzm", 0.01f);
            }
            else if(lab.name.StartsWith("chm_dao_guan"))
            {
                // Resets intDates[2] for every object whose name has this prefix.
                lab.intDates[2] = 0;
            }
            else if (lab.name.StartsWith(""))
            {
                labZhengFaMin = lab as LabObjectChem;
                //此处不计算正法民
                labZhengFaMin.chemContainer.isDissolving = false;
            }
            else
            {
                if(lab.gmeObj == gmeJiuJingDeng)
                {
                    labJiuJingDeng = lab;

                }
                else if(lab.gmeObj == gmeJiuJingDengZhao)
                {
                    labJiuJingDengZhao = lab;
                    
                }
            }
        }

        // The bubble system is a child of labZhengFaMin's object, so the loop above must have
        // found labZhengFaMin. Both systems are stopped here so that only Update starts them.
        ps_FeiZaoPao = Lab3D.GetChildGameObjectByName(labZhengFaMin.gmeObj, "").GetComponent<ParticleSystem>();
        ps_FeiZaoPao.Stop();
        ps_FireH2.Stop();
        audio = ps_FeiZaoPao.gameObject.GetComponent<AudioSource>();
        muTiao = gmeMuTiao.transform.parent.GetComponent<MuTiao_S>();
        jiuJingDeng_S = gmeJiuJingDeng.GetComponent<_JiuJingDeng_S>();
        Lab3D.mouseState = MouseState.None;

        // This first message is later replaced by the step2/content2 pair once the looked-up
        // substance appears.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["s_449"], Lab3D.languagesDic["s_450"]);

        step2 = Lab3D.languagesDic[""];
        content2 = Lab3D.languagesDic[""];
        strHint = Lab3D.languagesDic[""];
    }



    private void Update()
    {
        // Set by any tube below; if it is still false after the scan, the bubbles are stopped and
        // both flags are reset.
        bool isl = false; //记录是否有导管在液面下送气
        int i;
        Vector3 targetVec = Vector3.zero, targetVec_QiPao = Vector3.zero;

        // Forced back to 20 every frame, so no heating of this container lasts beyond a single
        // frame.
        labZhengFaMin.chemContainer.wendu = 20f;

        // The first frame only does the lookup; the break check runs from the next frame on. For
        // example, a volume of 0.6 at 60 degrees breaks the tube, while 0.6 at 40 degrees does
        // not.
        if (index_H2OYT == -1)
        {
            index_H2OYT = labShiGuan.chemContainer.GetYPIndex("chm_ti_ji_fen_shu");
        }
        else if (labShiGuan.chemContainer.yp_tiji[index_H2OYT] > 0.5f &&
            labShiGuan.chemContainer.wendu > 50f)
        {
            gmeShiGuanShape.SetActive(false);
            gmeShiGuan_Break.SetActive(true);
        }

        #region 点燃酒精灯
        if (isFirstDianRan && jiuJingDeng_S.gmeFlare_JJD.activeSelf)
        {
            isFirstDianRan = false;
            StartCoroutine(YuRe());
        }

        if (isTween)
        {
            gmeJiuJingDeng.layer = LayerMask.NameToLayer("chm_jinsongzhiji");

            if (ShowLine.UseObj == gmeJiuJingDeng)
            {
                ShowLine.IsResUse = true;
            }
        }

        // With the flame on, HeartSpeed is 10 when something is linked to the lamp. Otherwise it
        // is 5 and the test tube is capped at 500 degrees, so 620 becomes 500; the cap does not
        // apply while something is linked.
        if (jiuJingDeng_S.gmeFlare_JJD.activeSelf)
        {
            if (labJiuJingDeng.linkedBys.Count > 0)
            {
                canBeFired_S.HeartSpeed = 10f;
            }
            else
            {
                canBeFired_S.HeartSpeed = 5f;
                if (labShiGuan.chemContainer.wendu > 500f)
                {
                    labShiGuan.chemContainer.wendu = 500f;
                }
            }
        }
        #endregion

        #region 反应
        if (index_H2 == -1)
        {
            index_H2 = labZhengFaMin.chemContainer.GetYPIndex("");
        }

        // Comparing with the current step text shows the message once instead of every frame.
        if (index_H2 != -1 && labZhengFaMin.chemContainer.yp_mol[index_H2] > 0f &&
            _MessageTiShi_S._instance.buZhou.text != step2)
        {
            _MessageTiShi_S._instance.ShowMessage(step2, content2);
        }

        // Adds 0.02 per second. At 60 fps each frame adds and subtracts about 0.00033, so a
        // remaining 0.01 runs out in about half a second.
        if (labShiGuan.chemContainer.wendu > 100f && fmol_H2Oqt > 0f)
        {
            //注入菲灶水
            labShiGuan.chemContainer.AddYP("chm_h2o", Time.deltaTime * 0.02f);
            fmol_H2Oqt -= Time.deltaTime * 0.02f;
        }

        // Scans every global logic tube, not only the ones linked to labShiGuan.
        if (labShiGuan.linkedTos.Count > 0 && fmol_H2Oqt > 0f)
        {
            for (i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
            {
                ChemCommon.LogicDaoGuan l = ChemCommon.logicDaoGuans[i];
                // A tube counts if either end is sending and that same end is under liquid. End 1
                // decides the position when it is submerged, and end 2 is used otherwise.
                if ((l.send_mol1 > 0f && l.isUnderLiquid1) ||
                    (l.send_mol2 > 0f && l.isUnderLiquid2))
                {
                    isl = true;

                    if (l.isUnderLiquid1)
                    {
                        targetVec = Vector3.zero;
                        if (l.daoGuan1.gmeObj != null)
                        {
                            // x comes from the outlet child named by the link number, y is the
                            // liquid cut plane plus the container's height, and z is 0.
                            targetVec = new Vector3(
                                l.daoGuan1.gmeObj.transform.Find("" + l.daoGuan1LinkNO).position.x,
                                labZhengFaMin.labRongQi.cutPlanePosition.y + labZhengFaMin.gmeObj.transform.position.y,
                                0f);
                        }

                        if (isFirstSetPos)
                        {
                            isFirstSetPos = false;
                            ps_FeiZaoPao.transform.position = targetVec;
                        }
                        else
                        {
                            // Vector3.Lerp clamps its factor to the range 0 to 1, so a factor of 2
                            // lands exactly on the target.
                            ps_FeiZaoPao.transform.position = Vector3.Lerp(ps_FeiZaoPao.transform.position, targetVec, 2f);
                        }
                    }
                    else
                    {
                        targetVec_QiPao = Vector3.zero;
                        if (l.daoGuan2.gmeObj != null)
                        {
                            targetVec_QiPao = new Vector3(
                                l.daoGuan2.gmeObj.transform.Find("" + l.daoGuan2LinkNO).position.x,
                                labZhengFaMin.labRongQi.cutPlanePosition.y + labZhengFaMin.gmeObj.transform.position.y,
                                0f);
                        }

                        if (isFirstSetPos)
                        {
                            isFirstSetPos = false;
                            ps_FeiZaoPao.transform.position = targetVec_QiPao;
                        }
                        else
                        {
                            ps_FeiZaoPao.transform.position = Vector3.Lerp(ps_FeiZaoPao.transform.position, targetVec_QiPao, 2f);
                        }
                    }

                    if (ps_FeiZaoPao.isStopped || isPsRePlay)
                    {
                        ps_FeiZaoPao.Play();
                        isPsRePlay = false;
                        time_QiPao = 0f;
                    }
                }
            }
        }

        if (!isl)
        {
            ps_FeiZaoPao.Stop();
            isFirstSetPos = true;
            isPsRePlay = true;
        }

        // Called every frame; it only changes the system while it is playing.
        ControlPS_QiPao(ps_FeiZaoPao);

        if (ps_FeiZaoPao.isPlaying && gmeMuTiao != null)
        {
            MuTiao_QiPao();
        }

        // The 45-second count runs only while the looked-up substance exists in the test tube.
        if (isFirstPu && labShiGuan.chemContainer.GetYPIndex("") != -1)
        {
            timerH2 += Time.deltaTime;
            if (timerH2 > 45f)
            {
                isFirstPu = false;
            }
        }
        #endregion
    
    }
    
    private void LateUpdate()
    {
        if (ps_FeiZaoPao.isPlaying)
        {
            // Copies the live particles and interpolates HRStep rows (column 0 height, column 1
            // radius) at the bubbles' local height. For example, rows (0, 0.02) and (0.1, 0.04) at
            // height 0.05 give 0.03. If the height is outside every row pair, H2O stays 0 and
            // every particle is removed.
            ParticleSystem.Particle[] particlesArr = new ParticleSystem.Particle[ps_FeiZaoPao.particleCount];
            int numAlive = ps_FeiZaoPao.GetParticles(particlesArr);
            float startSize = ps_FeiZaoPao.startSize;
            float H2O = 0f;

            for (int j = 0; j < labZhengFaMin.labRongQi.HRCount - 1; j++)
            {
                if (ps_FeiZaoPao.transform.localPosition.y >=
                    labZhengFaMin.labRongQi.HRStep[j, 0])
                {
                    if (ps_FeiZaoPao.transform.localPosition.y <
                        labZhengFaMin.labRongQi.HRStep[j + 1, 0])
                    {
                        H2O = labZhengFaMin.labRongQi.HRStep[j, 1] + (
                            ps_FeiZaoPao.transform.localPosition.y -
                            labZhengFaMin.labRongQi.HRStep[j, 0]) / (
                            labZhengFaMin.labRongQi.HRStep[j + 1, 0] -
                            labZhengFaMin.labRongQi.HRStep[j, 0]) *
                            (labZhengFaMin.labRongQi.HRStep[j + 1, 1] -
                            labZhengFaMin.labRongQi.HRStep[j, 1]);
                    }
                }
            }

            for (int i = 0; i < numAlive; i++)
            {
                // The reference point takes the particle's own y, so only the horizontal offset
                // from the container axis is compared.
                if (Vector3.Distance(particlesArr[i].position,
                    new Vector3(labZhengFaMin.gmeObj.transform.position.x,
                    particlesArr[i].position.y,
                    labZhengFaMin.gmeObj.transform.position.z)) >
                    H2O - startSize)
                {
                    particlesArr[i].remainingLifetime = 0;
                    // A zero lifetime removes the particle, and the far position keeps it off
                    // screen for the current frame.
                    particlesArr[i].position = new Vector3(0f, 1000f, 0f);
                }
            }
            ps_FeiZaoPao.SetParticles(particlesArr, numAlive);
        }
    }
    
    /// <summary>
    /// 使菲灶赅泡泡喷出的感觉
    /// </summary>
    /// <param name="ps"></param>
    private void ControlPS_QiPao(ParticleSystem ps)
    {
        // Emission goes from 10 per second at start to 60 at the 5-second cap. The radius grows as
        // 0.01 plus 0.009 per second and snaps to the interpolated r_max once it comes within
        // 0.005 of it. For example, at t=2 with r_max 0.03, the radius 0.028 exceeds 0.025 and
        // becomes 0.03; outside all rows r_max is 0, so the radius becomes 0.
        float r_max = 0f;
        int i;
    
        if (ps.isPlaying)
        {
            time_QiPao += Time.deltaTime;
            if (time_QiPao >= 5f)
            {
                time_QiPao = 5f;
            }
            ParticleSystem.EmissionModule em = ps.emission;
            em.rate = new ParticleSystem.MinMaxCurve(10f + time_QiPao * 10f);
            ParticleSystem.ShapeModule shape = ps.shape;

            for (i = 0; i < labZhengFaMin.labRongQi.HRCount - 1; i++)
            {
                if (ps_FeiZaoPao.transform.localPosition.y >=
                    labZhengFaMin.labRongQi.HRStep[i, 0])
                {
                    if (ps_FeiZaoPao.transform.localPosition.y <
                        labZhengFaMin.labRongQi.HRStep[i + 1, 0])
                    {
                        r_max = labZhengFaMin.labRongQi.HRStep[i, 1] + (
                            ps_FeiZaoPao.transform.localPosition.y -
                            labZhengFaMin.labRongQi.HRStep[i, 0]) / (
                            labZhengFaMin.labRongQi.HRStep[i + 1, 0] -
                            labZhengFaMin.labRongQi.HRStep[i, 0]) * (
                            labZhengFaMin.labRongQi.HRStep[i + 1, 1] -
                            labZhengFaMin.labRongQi.HRStep[i, 1]);
                    }
                }
            }

            shape.radius = 0.01f + time_QiPao * 0.009f;
            if (shape.radius > r_max - 0.005f)
            {
                shape.radius = r_max;
            }
        }
    }
    /// <summary>
    /// Needs all of these: a lit MuTiao_S fire that is playing with a positive size, a vertical gap
    /// under 0.025, a horizontal offset inside the bubble radius, and a radius above 0.04, which
    /// the ramp reaches after about 3.3 s. If the looked-up substance is present the flame plays;
    /// otherwise the bubbles are cleared.
    /// </summary>
    private void MuTiao_QiPao()
    {
        if (muTiao.iDianRanState > 0 &&
            muTiao.gmeFire.GetComponent<ParticleSystem>().isPlaying &&
            muTiao.gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
        {
            //如果菲灶赅泡泡与磨刀石的火焰非常靠近
            if (Mathf.Abs(ps_FeiZaoPao.transform.position.y -
                gmeMuTiao.transform.position.y) < 0.025f)
            {
                float i = Mathf.Abs(
                  gmeMuTiao.transform.position.x -
                  labZhengFaMin.gmeObj.transform.position.x);
                ParticleSystem.ShapeModule shape = ps_FeiZaoPao.shape;
                if (i < shape.radius && shape.radius > 0.04f)
                {
                    if (index_H2 != -1 && labZhengFaMin.chemContainer.yp_mol[index_H2] > 0f)
                    {
                        if (!ps_FireH2.isPlaying)
                        {
                            ps_FireH2.transform.position = new Vector3(
                                gmeMuTiao.transform.position.x - 0.01f,
                                ps_FeiZaoPao.transform.position.y, gmeMuTiao.transform.position.z);
                            ps_FireH2.Play();

                            if (isFirstPu)
                            {
                                audio.clip = clip1;
                            }
                            else
                            {
                                audio.clip = clip2;
                            }
                            audio.Play();
                        }

                        // Runs on every frame that meets the conditions, so one StopFire coroutine
                        // is started per such frame.
                        if (ps_FireH2.isPlaying)
                        {
                            StartCoroutine(StopFire());
                        }
                    }
                    else
                    {
                        StopFeiZaoPao();
                    }
                }
            }
        }
    }


    //氢气自动熄灭的协程
    IEnumerator StopFire()
    {
        // After 0.1 s the bubbles are cleared and the flame stopped, so each flame is a short
        // burst.
        yield return new WaitForSeconds(0.1f);
        StopFeiZaoPao();
        ps_FireH2.Stop();
    }

    /// <summary>
    /// Resets time_QiPao, so the next play ramps up again from 10 per second.
    /// </summary>
    private void StopFeiZaoPao()
    {
        if (ps_FeiZaoPao.isPlaying)
        {
            ParticleSystem.Particle[] pp = new ParticleSystem.Particle[ps_FeiZaoPao.particleCount];
            int i = ps_FeiZaoPao.GetParticles(pp);
            ps_FeiZaoPao.Stop();

            time_QiPao = 0f;

            //清除已发出的菲灶赅泡泡
            for (int j = 0; j < i; j++)
            {
                pp[j].remainingLifetime = 0;
                pp[j].position = new Vector3(1000f, 0f, 0f);
            }
            ps_FeiZaoPao.SetParticles(pp, i);
        }
    }

    /// <summary>
    /// Waits one second, places the lamp at a fixed point, and tweens it to a second point over 1
    /// s. Eight Yoyo loops take 8 s and, being an even number, end back at the starting point,
    /// after which the strHint warning shows for 3 s.
    /// </summary>
    IEnumerator YuRe()
    {
        yield return new WaitForSeconds(1f);

        gmeJiuJingDeng.transform.position = new Vector3(-0.253f, 0, 0f);

        gmeJiuJingDeng.transform.DOMove(new Vector3(-0.3f, 0.013f, 0), 1f).
            OnStart(() => isTween = true).
            SetLoops(8, LoopType.Yoyo).
            OnComplete(() =>
            {
                isTween = false;
                WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
            });
    }
    /// <summary>
    /// Does nothing when the cap has more than one link. Otherwise it lifts the cap by 0.11, moves
    /// it to 0.11 above the lamp, then starts a move to 0.07 above; gravity is turned back on as
    /// that last move starts, not when it finishes.
    /// </summary>
    private void CheckDengZhao()
    {
        if (labJiuJingDengZhao.linkedTos.Count > 1)
        {
            return;
        }

        labJiuJingDengZhao.isUseGravity = false;

        gmeJiuJingDengZhao.transform.
            DOMove(gmeJiuJingDengZhao.transform.position +
            new Vector3(0, 0.11f, 0), 0.5f).
            OnComplete(() =>
            {
                gmeJiuJingDengZhao.transform.
                DOMove(gmeJiuJingDeng.transform.position +
                new Vector3(0, 0.11f, 0), 0.5f).
                OnComplete(() =>
                {
                    gmeJiuJingDengZhao.transform.
                    DOMove(gmeJiuJingDeng.transform.position +
                    new Vector3(0, 0.07f, 0), 0.5f);
                    labJiuJingDengZhao.isUseGravity = true;
                });
            });
    }

    /// <summary>
    /// Clears links and resets Lab3D before reloading. The static isFirstPu and time_QiPao are not
    /// reset by the reload.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
