/*
 * Runs one Unity lab scene in which a small object named Na reacts in a tube liquid, gas collects
 * in a second tube, and flames burn it off. Awake caches child objects and loads the language
 * table. Start then places the camera, binds the lab objects and fills their containers.
 * LateUpdate shrinks Na, adds "xiaosuanqi" gas and clips the bubbles to the liquid surface. Update
 * moves gas into the inverted second tube, tilts it when it is full, consumes gas while a flame
 * shows, and steps istate to choose the hint text. CXSY reloads the scene, which resets all of
 * this state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_052_S : MonoBehaviour
{
    public GameObject gmeShiGuan1;//试管1

    public GameObject gmeShiGuan2;//试管2

    public GameObject gmeShaoBei;//烧杯

    public GameObject gmeXiKouPing;//洗瓶

    public GameObject gmeTieJiaTai;//铁夹

    /// <summary>
    /// Filled in Start by matching each lab object's gmeObj against the public GameObjects; Update
    /// dereferences these without null checks, so each one must have been matched.
    /// </summary>
    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObjectChem labShaoBei;
    private LabObjectChem labXiKouPing;
    private LabObject labTieJiaTai;

    /// <summary>
    /// Na is shrunk through localScale as it reacts, and its child particle system supplies the
    /// bubbles.
    /// </summary>
    public GameObject Na;

    private ParticleSystem psQiPao;//生成气泡

    /// <summary>
    /// 0-未操作，1-已操作，2-已触发
    /// </summary>
    private int istate;//进展状态

    private GameObject gmeFireH2S;//火苗
    private GameObject gmeFireH2D;//火柴中的火苗

    /// <summary>
    /// Found under the second tube in Awake and may be null, which is why Update checks it before
    /// reading isChun.
    /// </summary>
    private chm_gao_JCH2 jc; //检查H2

    /// <summary>
    /// 试管上的手
    /// </summary>
    private GameObject gmeShou; //手
    /// <summary>
    /// 烧杯内的气泡
    /// </summary>
    private GameObject PsShaoBeiBi;

    /// <summary>
    /// 烧杯内的水滴
    /// </summary>
    private ParticleSystem PsShuiDi;//水底

    public GameObject buttonCXSY;//初始实验

    private string strStep2;
    private string strStep3;//提示语句

    private string strBuZhou2; 
    private string strBuZhou3;//提示步骤

    #region 页面加载
    /// <summary>
    /// Awake runs before Start, so the language table loaded here is ready when Start reads
    /// languagesDic.
    /// </summary>
    void Awake()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        Lab3D.LoadLanguages(currentScene.name);
        psQiPao = Na.GetComponentInChildren<ParticleSystem>();
        PsShaoBeiBi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "shuibaobi_1w");
        PsShuiDi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "shuidi_9c").GetComponent<ParticleSystem>();
        jc = gmeShiGuan2.GetComponentInChildren<chm_gao_JCH2>();
        gmeShou = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "chm_gao_052_S");
    }

    /// <summary>
    /// 进行一些摄像机的角度变换
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }
    #endregion

    #region 放置需要观察的对象
    void Start()
    {
        //==============================================================初始化部分数据===================================================
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.06f, 0.23f, -0.52f);//摄像机初始位置
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.06f, 0.18f, 0f);//摄像机视角点
        Lab3D.labScene.initfieldOfView1 = 60f;//改变摄像机焦距
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);//背景颜色

        Lab3D.labScene.initCamrea(Camera.main,1);               //调用函数跳转至指定位置
        // CXSY reloads the scene stored here.
        Lab3D.currentSceneName = "chm_gao_05";                  //记录界面名称
        Lab3D.currentSceneTitleName = "chm_gao_052_S";            //记录名称
        Lab3D.currentSceneNotesName = "高锰酸钾制取与性质";          //笔记名称
        Lab3D.titleNamePY = "硫酸铜与铁反应原理拼音";                  //更换界面需要重置界面名称拼音
        Lab3D.environmentQiTi = "xiaosuanqi";           //环境气体
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        //============================================初始化显示与实验有关的组件====================================
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            // The `as` casts give null for objects that are not LabObjectChem, and the next lines
            // then use them directly.
            if (labObject.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = labObject as LabObjectChem;
                // Gives the first tube the 20 ml of "xiaosuanwei_equal" that LateUpdate requires
                // before Na reacts.
                labShiGuan1.chemContainer.AddYP_By_ml("xiaosuanwei_equal", 20);
                gmeFireH2S = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "火柴头1");
                gmeFireH2D = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "huo2");
                // Both flames start hidden; Update later hides them again depending on the link
                // state and the remaining gas.
                gmeFireH2S.SetActive(false);
                gmeFireH2D.SetActive(false);
                labShiGuan1.isMenuEnable = false;
            }
            else if (labObject.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObject as LabObjectChem;
                labShiGuan2.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
            }
            else if (labObject.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObject as LabObjectChem;
                labXiKouPing.chemContainer.AddYP_By_ml("shuiajia", 50);
                labXiKouPing.chemContainer.AddYP("nongliusuan_jia", 0.001f);
            }
            else if (labObject.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = labObject;
                labTieJiaTai.intDates[2] = 0;
                labTieJiaTai.isMenuEnable = false;
            }
            else if (labObject.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObject as LabObjectChem;
            }
        }
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["buttonCXSY_1"];
        // Opening hint; Update replaces it each frame once istate becomes 1 or 2.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["buzhou_yinit_ljrhm_7"], Lab3D.languagesDic["zengji_ti_ljrhm_5"]);
        //===========================================================根据每一步操作对界面的影响设置====================================
        strBuZhou2 = Lab3D.languagesDic["buzhou_zengji_ti_hn3_2"];
        strBuZhou3 = Lab3D.languagesDic["buzhou_zengji_ti_ljrhm_2"];
        strStep2 = Lab3D.languagesDic["zengji_ti_q_hgo_17"];
        strStep3 = Lab3D.languagesDic["zengji_ti_ljrhm_14"];
        Lab3D.mouseState = MouseState.None;
    }
    #endregion

    #region 液体中的反应
    /// <summary>
    /// Runs after Update in each frame. The code treats a negative xa as Na lying below the liquid
    /// surface.
    /// </summary>
    void LateUpdate()
    {
        float xa;
        LabObjectChem otherLabobj = LabRongQi.WorldPositionInWitchRongQi(Na.transform.position, out xa);
        if (otherLabobj == null)
        {
            if (psQiPao.isPlaying)
            {
                psQiPao.Stop();
            }
            return;
        }

        // Reaction only happens in a container holding "xiaosuanwei_equal" while Na is submerged.
        if (otherLabobj.chemContainer.GetYPIndex("xiaosuanwei_equal") == -1 || !(xa < 0))
        {
            psQiPao.Stop();
            return;
        }

        // Each second adds 0.002 of "xiaosuanqi" and shrinks every axis by 0.005, so a scale of 1
        // lasts 200 s; timer totals the reaction time.
        if (Na.transform.localScale.x > 0)
        {
            timer += Time.deltaTime;
            otherLabobj.chemContainer.AddYP("xiaosuanqi", 0.002f * Time.deltaTime);
            Na.transform.localScale -= Vector3.one * 0.005f * Time.deltaTime;
            psQiPao.Play();
            QiPaoXiuZhengDG(psQiPao, otherLabobj, psQiPao.transform.localPosition);
        }
        else
        {
            // The last frame can push the scale below zero, so it is clamped.
            Na.transform.localScale = Vector3.zero;
            psQiPao.Stop();
        }

        int index = otherLabobj.chemContainer.GetYPIndex("xiaosuanqi");
        if (index == -1)
        {
            return;
        }
        // Goes on only when the container's gas volume is, within 1e-05, all "xiaosuanqi".
        if (!(otherLabobj.chemContainer.all_qiti_tiji - otherLabobj.chemContainer.yp_tiji[index] <= 1e-05))
        {
            return;
        }

        // Deeper than 0.002 below the surface, Na rises 0.01 units per second once 5 s of reaction
        // have passed. The int Random.Range(1, 30) spins it 1 to 29 degrees per second.
        if (xa < -0.002f)
        {
            if (timer > 5)
            {
                Na.transform.localPosition += new Vector3(0, 0.01f, 0f) * Time.deltaTime;
                Na.transform.Rotate(Vector3.up, UnityEngine.Random.Range(1, 30) * Time.deltaTime);
            }
            return;
        }
        Na.transform.Rotate(Vector3.up, UnityEngine.Random.Range(1, 30) * Time.deltaTime);
    }
    #endregion

    #region 操作文字提示更新
    /// <summary>
    /// Increased only in LateUpdate, and reset only when CXSY reloads the scene.
    /// </summary>
    float timer = 0f;
    void Update()
    {
        #region 获取火苗位置所在容器
        float px;
        // Gas flows into the second tube only when this flame sits inside it, the tube is
        // inverted, the first tube is linked and holds "xiaosuanqi". The rate is 0.0015 per second
        // when the first tube's gas is pure, otherwise 0.0004; nothing is removed from the first
        // tube here.
        LabObjectChem otherLabobj = LabRongQi.WorldPositionInWitchRongQi(gmeFireH2D.transform.position, out px);
        if (otherLabobj != null
            && otherLabobj.gmeObj == labShiGuan2.gmeObj
            && labShiGuan1.linkedBys.Count > 0
            && otherLabobj.labRongQi.isDaoZhi
            && labShiGuan1.chemContainer.GetYPIndex("xiaosuanqi") != -1)
        {
            if (labShiGuan1.chemContainer.all_qiti_tiji - labShiGuan1.chemContainer.yp_tiji[labShiGuan1.chemContainer.GetYPIndex("xiaosuanqi")] <= 1e-05)
            {
                otherLabobj.chemContainer.AddYP("xiaosuanqi", 0.0015f * Time.deltaTime);
            }
            else
            {
                otherLabobj.chemContainer.AddYP("xiaosuanqi", 0.0004f * Time.deltaTime);
            }
        }
        #endregion

        int index = labShiGuan2.chemContainer.GetYPIndex("xiaosuanqi");
        // When the second tube's gas is all "xiaosuanqi" (within 1e-06), the hand is shown and the
        // tube turns -45 degrees about z. The pivot is half of talmeRelPoint.y minus 0.0006 in
        // local space. The activeSelf test stops a repeat rotation while the hand stays visible.
        if (!gmeShou.activeSelf && index != -1
            && labShiGuan2.chemContainer.yp_tiji[index] > labShiGuan2.chemContainer.all_qiti_tiji - 1e-06)
        {
            gmeShou.SetActive(true);
            Vector3 pivotLocal = new Vector3(0, labShiGuan2.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
            Vector3 pos = labShiGuan2.gmeObj.transform.TransformPoint(pivotLocal);
            labShiGuan2.gmeObj.transform.RotateAround(pos, Vector3.forward, -45);
        }

        //---------------------------------------------------- == 判断要进行着火的液体是什么 == ---------------------------------------
        if (labShiGuan1.chemContainer.GetYPIndex("xiaosuanqi") != -1)
        {
            // Once no gas moles remain, both flames go out. Otherwise the match-head flame burns
            // 0.0015 per second, and it is tested first, while the other flame burns 0.0008.
            if (labShiGuan1.chemContainer.yp_mol[labShiGuan1.chemContainer.GetYPIndex("xiaosuanqi")] <= 0)
            {
                gmeFireH2D.SetActive(false);
                gmeFireH2S.SetActive(false);
            }
            else if (gmeFireH2S.activeSelf)
            {
                labShiGuan1.chemContainer.AddYP("xiaosuanqi", -0.0015f * Time.deltaTime);
            }
            else if (gmeFireH2D.activeSelf)
            {
                labShiGuan1.chemContainer.AddYP("xiaosuanqi", -0.0008f * Time.deltaTime);
            }
        }

        // After "shuiajia" reaches the beaker, its drip particles and wall bubbles are turned off.
        if (labShaoBei.chemContainer.GetYPIndex("shuiajia") != -1)
        {
            if (PsShuiDi.isPlaying)
            {
                PsShuiDi.Stop();
            }
            if (PsShaoBeiBi.activeSelf)
            {
                PsShaoBeiBi.SetActive(false);
            }
        }

        // While the first tube is linked the match-head flame is hidden; while it is unlinked the
        // other flame is hidden.
        if (labShiGuan1.linkedBys.Count > 0)
        {
            if (gmeFireH2S.activeSelf)
            {
                gmeFireH2S.SetActive(false);
            }
        }
        else if (gmeFireH2D.activeSelf)
        {
            gmeFireH2D.SetActive(false);
        }

        //==========================================================根据检查结果显示操作文字提示==============================
        if (labShiGuan1.chemContainer.GetYPIndex("xiaosuanqi") != -1 && labShiGuan1.linkedBys.Count > 0 && istate == 0)
        {
            // istate goes from 0 to 1 when the first tube is linked and holds gas, and from 1 to 2
            // when jc reports isChun. Nothing in this class lowers it again.
            istate = 1;
        }
        if (jc != null && jc.isChun && istate == 1)
        {
            istate = 2;
        }

        //---------------------------------------------------- == 最终显示的文字提示 == -----------------------------------------------
        if (istate == 1)
        {
            // The hint is re-sent every frame for the current stage.
            _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
            return;
        }
        if (istate == 2)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
        }
    }
    #endregion

    #region 重新开始
    /// <summary>
    /// Clears links and reinitialises Lab3D before reloading, so the new scene starts from Start's
    /// setup.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
    #endregion

    #region 气泡修正
    /// <summary>
    /// Reads the live particles, adjusts them in the container's frame, and writes them back. When
    /// the container is inverted they are written back unchanged.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj, Vector3 localPosition)
    {
        //转换至容器坐标系
        Vector3 pos = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        ParticleSystem.Particle[] p = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(p);

        if (!otherLabobj.labRongQi.isDaoZhi)//是否倒置
        {
            // The tilt angle in radians; (sin, cos) acts as the liquid-surface normal in the test
            // below.
            float deg = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

            for (int i = 0; i < count; i++)
            {
                // The particle's z and x, scaled by the system's z scale and Na's scale, are
                // offset into container coordinates.
                float ofLiuZiy = p[i].position.z * ps.transform.localScale.z * Na.transform.localScale.x + pos.y;
                float ofLiuZi = p[i].position.x * ps.transform.localScale.z * Na.transform.localScale.x + pos.x;

                // Bubbles taller than the liquid lose 20% of their start size on each call until
                // they fit.
                if (p[i].GetCurrentSize(ps) > otherLabobj.labRongQi.liquidHeight)
                {
                    p[i].startSize *= 0.8f;
                }

                // Projects the particle and the cut-plane point onto the tilted normal; a larger
                // value means the particle lies above the liquid surface.
                if (ofLiuZi * Mathf.Sin(deg) + ofLiuZiy * Mathf.Cos(deg) > otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg))
                {
                    //水面以上的粒子就隐藏
                    p[i].position = new Vector3(0, 1000, 0);
                    // A zero lifetime removes the particle, and moving it away keeps it from being
                    // drawn before that.
                    p[i].remainingLifetime = 0f;
                }
            }
        }

        ps.SetParticles(p, count);
    }
    #endregion
}
