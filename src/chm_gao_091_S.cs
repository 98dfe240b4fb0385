/*
 * Sets up and runs one chemistry lab scene. Awake loads the scene's language strings. Start places
 * the camera, names the scene and binds each inspector-assigned object to its lab object by
 * reference, filling the bottles and caps with water and dissolved reagents and configuring the
 * test tube. Each frame, Update reads the amounts of magnesium hydroxide and iron(III) hydroxide
 * in the test tube, tops up precipitate while the particle count lags their total, and recolours
 * the share of particles that belongs to the iron compound. CXSY restarts the experiment by
 * reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_091_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects set in the inspector; Start finds their lab objects by comparing each entry's
    /// gmeObj against these references.
    /// </summary>
    public GameObject gmeShiJiPing;
    public GameObject gmeShiJiPingDiGuan;
    public GameObject gmeShiGuan1;
    public GameObject gmeShiJiPing2;
    public GameObject gmeShiJiPingDiGuan2;
    public GameObject gmeShiJiPing3;
    public GameObject gmeShiJiPingDiGuan3;

    private LabObjectChem labShiJiPing;
    private LabObjectChem labShiJiPingDiGuan;
    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiJiPing2;
    private LabObjectChem labShiJiPingDiGuan2;
    private LabObjectChem labShiJiPing3;
    private LabObjectChem labShiJiPingDiGuan3;

    private ParticleSystem psChenDian;

    /// <summary>
    /// An index of -1 means the species has not been found yet; Update repeats the lookup each
    /// frame until it gets another value, and only then reads the amount.
    /// </summary>
    int indexMgOH = -1;
    int indexFeOH = -1;
    /// <summary>
    /// Last amounts read from the test tube, kept between frames and shared by Update and
    /// ChangeColor.
    /// </summary>
    float MgOH = 0;
    float FeOH = 0;
    int state = 0;

    public GameObject buttonCXSY;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]


    private void Awake()
    {
        #region 语言包初始化
        // Runs in Awake so the language table is loaded before Start reads the restart button
        // label from it.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name); 
        #endregion
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    private void Start()
    {
        #region 实验环境初始化
        if (true)
        {
            // Placement, look target, field of view and background for view 1 are written to
            // Lab3D.labScene before initCamrea is called with the Main Camera and index 1.
            Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.22f, -0.53f);
            Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.21f, 0);
            Lab3D.labScene.initfieldOfView1 = 60f;
            Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
            Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
        }
        #endregion

        #region 镜头操作方式
        Lab3D.mouseState = MouseState.None;  //1实验 0镜头 
        #endregion

        #region 设置当前界面名字
        Lab3D.currentSceneName = "chm_gao_091_S";       //当前场景名字，请填写正确否则会导致界面跳转错误
        Lab3D.currentSceneTitleName = "初中化学金属镁和稀硫酸的反应";  //界面大标题
        Lab3D.titleNamePY = "chm_gao_091_SX_YY";
        Lab3D.currentSceneNotesName = "chm_gao_091_S_Notes";
        #endregion

        #region 初始化物理实验对象-绑定仪器
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiJiPing)
            {
                //试剂瓶
                labShiJiPing = labObj as LabObjectChem;
                // Each cap gets one twenty-fifth of its bottle's contents, for water as well as
                // reagent: 2 against 50 here, 0.004 against 0.1.
                labShiJiPing.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 50f);
                labShiJiPing.chemContainer.AddYP("氢氧化钡", 0.1f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan)
            {
                //试剂瓶底盖
                labShiJiPingDiGuan = labObj as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 2f);
                labShiJiPingDiGuan.chemContainer.AddYP("氢氧化钡", 0.004f);
            }
            else if (labObj.gmeObj == gmeShiGuan1)
            {
                //试管
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    // Every menu entry is hidden except indices 4 and 10, so only those two stay
                    // on the test tube's menu.
                    if (i == 4 || i == 10)
                    {
                        continue;
                    }
                    labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }
                labShiGuan1 = labObj as LabObjectChem;

                // The precipitate particles come from the test tube's child named chendian; Update
                // and ChangeColor both use this system.
                psChenDian = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "chendian").GetComponent<ParticleSystem>();

                labShiGuan1.chemContainer.isAutoFanYing = false;

                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("氧气")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("硫酸")]);
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("稀硫酸")]);
            }
            else if (labObj.gmeObj == gmeShiJiPing2)
            {
                //试剂瓶2
                labShiJiPing2 = labObj as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 50f);
                labShiJiPing2.chemContainer.AddYP("硫酸镁", 0.005f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
            {
                //试剂瓶底盖2
                labShiJiPingDiGuan2 = labObj as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 2f);
                labShiJiPingDiGuan2.chemContainer.AddYP("硫酸镁", 0.0002f);
            }
            else if (labObj.gmeObj == gmeShiJiPing3)
            {
                //试剂瓶3
                labShiJiPing3 = labObj as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 50f);
                labShiJiPing3.chemContainer.AddYP("镁", 0.0025f);
            }
            else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
            {
                //试剂瓶底盖3
                labShiJiPingDiGuan3 = labObj as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 2f);
                labShiJiPingDiGuan3.chemContainer.AddYP("镁", 0.0001f);
            }
        }
        #endregion

        #region 各个变量初始化
        // The restart button label is taken from the language table loaded in Awake.
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        #endregion
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    private void Update()
    {
        #region  根据动态融解度变色
        if (true)
        {

            if (indexMgOH == -1)
            {
                indexMgOH = labShiGuan1.chemContainer.GetYPIndex("氢氧化镁");
            }
            else
            {
                // The amount is read only on frames after a successful lookup, so the frame that
                // finds the index keeps the previous amount.
                MgOH = labShiGuan1.chemContainer.yp_mol[indexMgOH];
            }

            if (indexFeOH == -1)
            {
                indexFeOH = labShiGuan1.chemContainer.GetYPIndex("氢氧化铁");
            }
            else
            {
                FeOH = labShiGuan1.chemContainer.yp_mol[indexFeOH];
            }

            // The target particle count is the combined amount divided by 0.00001. For example,
            // 0.0003 plus 0.0002 mol gives 50 particles, and while fewer are alive the iron entry
            // of chendian_mol_add is set to 0.00002.
            if (FeOH > 0)
            {
                if (psChenDian.particleCount < (MgOH + FeOH) / 0.00001f)
                {
                    labShiGuan1.chemContainer.chendian_mol_add[indexFeOH] = 0.00002f;
                }
            }

            // Recolouring runs every frame, including frames with no iron hydroxide.
            ChangeColor(psChenDian);

        }


        #endregion

    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    private void ChangeColor(ParticleSystem ps)
    {
        ParticleSystem.Particle[] particles = null;
        int liveCount = 0,i = 0;
        // Only a playing system is touched; GetParticles fills a copy of the particles, so the
        // colour changes take effect only when SetParticles writes them back.
        if (ps.isPlaying)
        {
            particles = new ParticleSystem.Particle[ps.particleCount];
            liveCount = ps.GetParticles(particles);

            for (i = 0; i <liveCount; i++)
            {
                // Particles from index 0 up to FeOH/(FeOH+MgOH) of the live count, rounded to the
                // nearest integer, get the fixed colour. With FeOH 0.0001, MgOH 0.0003 and 40 live
                // particles, that gives 0.25 × 40 = 10, so indices 0 to 10 are recoloured. The sum
                // check keeps the division from running when both amounts are zero.
                if (FeOH + MgOH > 0 && i <= System.Convert.ToInt16(FeOH/(FeOH+MgOH) * liveCount))
                {
                    particles[i].startColor = (Color32)new Color(148f / 255f, 65 / 255f, 0 / 255f);
                }
            }

            ps.SetParticles(particles, liveCount);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public void CXSY()
    {
        #region 删除实验界面上固定的输入框（如果界面没有就不填写）
        // Linked input fields are cleared and parameters re-initialised before the reload, which
        // uses the scene name that Start stored in currentSceneName.
        Lab3D.RemoveAllLinkeds();
        #endregion

        #region 初始化参数
        Lab3D.Init1();
        #endregion

        #region 重新加载当前场景-实现重新实验
        // Loading the scene again runs Awake and Start anew, rebuilding the bindings and reagent
        // amounts from scratch.
        SceneManager.LoadScene(Lab3D.currentSceneName);
        #endregion
    }

}
