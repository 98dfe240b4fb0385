/*
 * Runs a Unity lab scene in which the isON flag of a separate power-source component drives a
 * per-frame reaction in two tube containers. Start finds the Lab3D.labObjs entries that match the
 * assigned GameObjects, puts 40 ml of one substance in each tube, stops their particle systems and
 * reads localized texts. Update mirrors isON into the button label. While it is on, Update adds a
 * fixed amount to each tube every frame, plays the particles, and switches power off once tube
 * two's liquid drops below 10. KSTD toggles isON, and CSXY resets the shared Lab3D state and
 * reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_005_S : MonoBehaviour
{

    public GameObject gmeShuiDianJieYanShiQi;
    public GameObject gmeShuiDianJieFanYingGuan1;
    public GameObject gmeShuiDianJieFanYingGuan2;
    public GameObject gmeMuTiao;

    bool isShow;

    LabObjectChem labShuiDianJieYanShiQi;
    LabObjectChem labShuiDianJieFanYingGuan1;
    LabObjectChem labShuiDianJieFanYingGuan2;
    LabObjectChem labMuTiao;

    public GameObject gmeXSDY;

    chm_gao_XueShengDianYuan chm_Gao_XueShengDianYuan_S;

    GameObject gmeFire;         //木条的火星
    GameObject gmeFireH2;         //H2管口火星

    bool isTongDian;
    bool bCanCheck;

    float fWaterMol1;
    float fWaterMol2;
    public GameObject gmeBtnKSTD;
    Text text_TongDian;

    GameObject gmeQiPao1;     //阳极气泡
    GameObject gmeQiPao2;     //阴极气泡


    float fTube1;
    float fTube2;
    float fWater1;
    float fWater2;
    float fBalanceWater;

    _Message_S tiShi;
    public GameObject buttonCXSY;
    string strHint;
    string strKSTD;
    string strJSTD;

    // Awake is called before Start
    void Awake()
    {
        // Awake runs before Start, so the language table that Start reads through
        // Lab3D.languagesDic is already loaded, keyed by the active scene's name.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    void Start()
    {
        chm_Gao_XueShengDianYuan_S = gmeXSDY.GetComponent<chm_gao_XueShengDianYuan>();

        // These camera values are stored before initCamrea is called with slot 1, so they are
        // already set when that call runs.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.04f, 0.38f, -0.64f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.04f, 0.33f, 0.01f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
        Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38322);
        Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108016);
        Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108026);
        Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108112);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        gmeBtnKSTD.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 40);

        // Matching is by reference. Update dereferences both tube entries and their particle
        // children without checks, so those objects must be registered in Lab3D.labObjs before
        // Start runs.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeShuiDianJieYanShiQi)
            {
                labShuiDianJieYanShiQi = obj as LabObjectChem;
            }
            if (obj.gmeObj == gmeShuiDianJieFanYingGuan1)
            {
                labShuiDianJieFanYingGuan1 = obj as LabObjectChem;
                gmeQiPao1 = Lab3D.GetChildGameObjectStartsWith(gmeShuiDianJieFanYingGuan1, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107808));
                // The bubbles start stopped so they show only while powered; Update plays them.
                gmeQiPao1.GetComponent<ParticleSystem>().Stop();
                // Both tubes start with 40 ml. Update's cut-off compares tube two's all_yeti_tiji
                // with 10, so this volume sets how long power can stay on.
                labShuiDianJieFanYingGuan1.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 40);
            }
            if (obj.gmeObj == gmeShuiDianJieFanYingGuan2)
            {
                labShuiDianJieFanYingGuan2 = obj as LabObjectChem;
                gmeQiPao2 = Lab3D.GetChildGameObjectStartsWith(gmeShuiDianJieFanYingGuan2, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107808));
                gmeQiPao2.GetComponent<ParticleSystem>().Stop();
                labShuiDianJieFanYingGuan2.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 40);
                gmeFireH2 = Lab3D.GetChildGameObjectByName(gmeShuiDianJieFanYingGuan2, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38224));
                gmeFireH2.SetActive(false);
            }
            if (obj.gmeObj == gmeMuTiao)
            {
                labMuTiao = obj as LabObjectChem;
                gmeFire = Lab3D.GetChildGameObjectByName(gmeMuTiao, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38224));
            }
        }

        tiShi = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30552)).GetComponent<_Message_S>();
        // The message panel is found by name and hidden; ShowMessage in Update brings it back.
        tiShi.gameObject.SetActive(false);

        // The label is cached so Update can swap between strKSTD and strJSTD every frame.
        text_TongDian = gmeBtnKSTD.GetComponentInChildren<Text>();
        strHint = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107486)];
        strKSTD = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108122)];
        strJSTD = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108138)];
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
    }


    // Update is called once per frame
    void Update()
    {
        // isTongDian is recomputed from the power source each frame, so changes made in KSTD or in
        // the cut-off below take effect on the next frame.
        if (chm_Gao_XueShengDianYuan_S.isON)
        {
            isTongDian = true;
            text_TongDian.text = strJSTD;
        }
        else
        {
            isTongDian = false;
            text_TongDian.text = strKSTD;
        }

        if (isShow)
        {
            tiShi.ShowMessage(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108154), 0);
        }

        if (isTongDian)
        {
            if (isShow)
            {
                isShow = false;
                tiShi.gameObject.SetActive(false);
            }

            // Each frame adds 38.5e-3/100 = 0.000385 to tube one and 40e-3/100 = 0.0004 to tube
            // two. At 60 frames per second that is 0.0231 and 0.024 per second. The rate follows
            // the frame rate because Time.deltaTime is not used.
            labShuiDianJieFanYingGuan1.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108184), (38.5e-3f) / 100); //生成02
            labShuiDianJieFanYingGuan2.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108200), (40e-3f) / 100); //生成H2

            // Checking isPlaying means Play is called only on the first powered frame, not on
            // every frame.
            if (gmeQiPao1.GetComponent<ParticleSystem>().isPlaying == false)
            {
                gmeQiPao1.GetComponent<ParticleSystem>().Play();
            }
            if (gmeQiPao2.GetComponent<ParticleSystem>().isPlaying == false)
            {
                gmeQiPao2.GetComponent<ParticleSystem>().Play();
            }

            // Below 10, power is switched off, the start button is hidden for the rest of the
            // scene, and the hint is shown. On the next frame isTongDian is false, so the
            // particles stop.
            if (labShuiDianJieFanYingGuan2.chemContainer.all_yeti_tiji < 10)
            {
                chm_Gao_XueShengDianYuan_S.isON = false;
                gmeBtnKSTD.SetActive(false);
                tiShi.ShowMessage(strHint, 0);
            }
            // The return skips the stop block below, so the bubbles keep playing while power is
            // on.
            return;
        }

        // This is reached only while unpowered.
        if (gmeQiPao1.GetComponent<ParticleSystem>().isPlaying)
        {
            gmeQiPao1.GetComponent<ParticleSystem>().Stop();
        }
        if (gmeQiPao2.GetComponent<ParticleSystem>().isPlaying)
        {
            gmeQiPao2.GetComponent<ParticleSystem>().Stop();
        }
    }

    /// <summary>
    /// 重新实验
    /// </summary>
    public void CSXY()
    {
        // Static Lab3D state survives LoadScene, so it is cleared and reinitialised first. The
        // reload uses the name Start stored in currentSceneName.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    /// <summary>
    /// 开始通电
    /// </summary>
    public void KSTD()
    {
        int i, j;

        // The first call only switches power on. The next call switches it off and zeroes the
        // matching amounts in both tubes.
        if (chm_Gao_XueShengDianYuan_S.isON == false)
        {
            chm_Gao_XueShengDianYuan_S.isON = true;
            return;
        }
        chm_Gao_XueShengDianYuan_S.isON = false;

        // yp and yp_mol are read as parallel lists: the symbol at yp[i] selects the amount at
        // yp_mol[i]. Other substances stay as they are, and if nothing matches, the loop changes
        // nothing.
        for (i = 0; i < labShuiDianJieFanYingGuan1.chemContainer.yp.Count; i++)
        {
            if (labShuiDianJieFanYingGuan1.chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108184))
            {
                labShuiDianJieFanYingGuan1.chemContainer.yp_mol[i] = 0;
            }
        }

        for (j = 0; j < labShuiDianJieFanYingGuan2.chemContainer.yp.Count; j++)
        {
            if (labShuiDianJieFanYingGuan2.chemContainer.yp[j].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(108200))
            {
                labShuiDianJieFanYingGuan2.chemContainer.yp_mol[j] = 0;
            }
        }
    }
}
