/*
 * Runs a two-step chemistry lab scene by driving shared Lab3D objects. Start sets up the camera,
 * matches each Lab3D.labObjs entry to an inspector GameObject, fills the reagent containers and
 * adds three named reactions to the test tube. Update caches the tube's species indices once it
 * holds liquid and shows step or warning messages. LateUpdate calls Run_FCS_kn, which derives d_pH
 * or fades the tube colour, and then tints the tube. The -1 sentinel indices, d_pH, lastColor and
 * canShowRotate are shared across these calls, and CXSY reloads the whole scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;
// 高中化学_实验_化学实验二氧化硅与碱的反应(双)

public class chm_gao_026_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects that Start compares against each Lab3D.labObjs entry's gmeObj to find the
    /// matching lab wrappers below.
    /// </summary>
    public GameObject gmeShiGuan;
    public GameObject gmeFenTai;
    public GameObject gmeHCl;
    public GameObject gmeSi;
    public GameObject gmeDiGuanSi;
    public GameObject gmeH2O;

    /// <summary>
    /// Filled by Start only when a matching labObjs entry exists; Update and LateUpdate dereference
    /// labShiGuan without a null check.
    /// </summary>
    LabObjectChem labShiGuan;
    LabObjectChem labFenTai;
    LabObjectChem labHCl;
    LabObjectChem labSi;
    LabObjectChem labDiGuanSi;
    LabObjectChem labH2O;

    public GameObject gmeRotate;
    /// <summary>
    /// Set by Run_FCS_kn's final branch and never cleared here, so once set, gmeRotate shows
    /// whenever the tube is not shaking.
    /// </summary>
    bool canShowRotate;

    public MeshRenderer shiGuanMesh;
    public GameObject buttonCXSY;

    string strHint1;
    string strHint2;
    string strHint3;
    string strStep2;
    string strBuZhou2;

    int state;

    /// <summary>
    /// -1 means not looked up yet; LateUpdate does nothing until Update fills this from the tube's
    /// species list.
    /// </summary>
    int index_Na2SiO3 = -1;//硅酸钠
    int index_H2O;//水
    /// <summary>
    /// Seconds spent in Run_FCS_kn's final branch, driving the alpha fade there.
    /// </summary>
    float time_JiShi;
    /// <summary>
    /// Starts with alpha 0, so LateUpdate's fallback copies the tube's current material colour the
    /// first time it runs.
    /// </summary>
    Color lastColor;

    // 分析
    int index_H2SiO3 = -1;
    /// <summary>
    /// Computed as a mole ratio to the water species, not moles per volume.
    /// </summary>
    float nD_H2SiO3; //H2SiO3的浓度
    int index_FenTai = -1;
    /// <summary>
    /// Written only by Run_FCS_kn, and kept from the previous frame when both concentrations there
    /// are too small.
    /// </summary>
    float d_pH;//试管内溶液的ph值

    void Awake()
    {
        // Languages must load here, before Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    //物理运算Init，scene和labobjs运算参数
    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.19f, -0.41f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.16f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find(KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = KX0HrYNeb(67306);
        Lab3D.currentSceneTitleName = KX0HrYNeb(113034);
        Lab3D.currentSceneNotesName = KX0HrYNeb(113048);
        Lab3D.titleNamePY = KX0HrYNeb(113134);
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;
                labShiGuan.chemContainer.isDissolving = true;
                labShiGuan.chemContainer.isHydrogenion = true;
                // Hides every tube menu entry except indices 2, 4 and 10.
                for (int j = 0; j < item.labMenu.iCount; j++)
                {
                    if (j == 2 || j == 4 || j == 10)
                    {
                        continue;
                    }
                    item.labMenu.iMenuState[j] = (int)EnumMenuState.Hide;
                }
                // Automatic reaction is off, so the tube reacts only through the three reactions
                // added next, looked up by name in ChemCommon.all_fcs.
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(KX0HrYNeb(113148))]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(KX0HrYNeb(113176))]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(KX0HrYNeb(109394))]);
            }
            else if (item.gmeObj == gmeFenTai)
            {
                labFenTai = item as LabObjectChem;
                labFenTai.chemContainer.AddYP(KX0HrYNeb(31698), 2f);
                labFenTai.chemContainer.AddYP(KX0HrYNeb(73646), 0.1f);
            }
            else if (item.gmeObj == gmeHCl)
            {
                labHCl = item as LabObjectChem;
                labHCl.chemContainer.AddYP(KX0HrYNeb(82120), 0.4f);
                labHCl.chemContainer.AddYP(KX0HrYNeb(31698), 2f);
            }
            else if (item.gmeObj == gmeSi)
            {
                labSi = item as LabObjectChem;
                labSi.chemContainer.AddYP(KX0HrYNeb(31698), 1.5f);
                labSi.chemContainer.AddYP(KX0HrYNeb(113204), 0.0798f);
                labSi.labRongQi.speedXiShuQD *= 0.05f;
                labSi.chemContainer.isHydrogenion = true;
            }
            else if (item.gmeObj == gmeDiGuanSi)
            {
                labDiGuanSi = item as LabObjectChem;
                labDiGuanSi.chemContainer.isHydrogenion = true;
            }
            else if (item.gmeObj == gmeH2O)
            {
                labH2O = item as LabObjectChem;
                labH2O.chemContainer.AddYP(KX0HrYNeb(31698), 2f);
                labH2O.labRongQi.speedXiShuQD *= 0.05f;
            }
        }

        Lab3D.mouseState = MouseState.None;
        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[KX0HrYNeb(107036)];
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[KX0HrYNeb(106976)], Lab3D.languagesDic[KX0HrYNeb(106906)]);
        strBuZhou2 = Lab3D.languagesDic[KX0HrYNeb(106920)];
        strStep2 = Lab3D.languagesDic[KX0HrYNeb(106988)];
        strHint1 = Lab3D.languagesDic[KX0HrYNeb(106852)];
        strHint2 = Lab3D.languagesDic[KX0HrYNeb(106870)];
        strHint3 = Lab3D.languagesDic[KX0HrYNeb(106888)];
    }

    //函数执行 1ST, labobjs绘制，update()
    void Update()
    {
        if (labShiGuan.labRongQi.liquidV > 0)
        {
            // The lookup repeats every frame while liquid is present until the species appears,
            // because the code treats -1 as not found.
            if (index_Na2SiO3 == -1)
            {
                index_Na2SiO3 = labShiGuan.chemContainer.GetYPIndex(KX0HrYNeb(113230));
                index_H2O = labShiGuan.chemContainer.GetYPIndex(KX0HrYNeb(31698));
            }
            if (index_Na2SiO3 != -1)//试管加入溶液
            {
                // Example: 0.01 mol against 1 mol of water gives 0.01, below 0.027, so the
                // step-two message shows; 0.05 would raise strHint1. Neither shows until
                // Run_FCS_kn has set index_FenTai.
                float ys = labShiGuan.chemContainer.yp_mol[index_Na2SiO3] / labShiGuan.chemContainer.yp_mol[index_H2O];
                if (index_FenTai != -1)
                {
                    if (ys < 0.027f)
                    {
                        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                    }
                    else
                    {
                        WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 4f);
                    }
                }
            }
        }

        // The early return keeps the indicator visible; every other path hides it.
        if (canShowRotate == true && labShiGuan.labRongQi.isZhenDang == false)
        {
            if (gmeRotate.activeSelf == false)
            {
                gmeRotate.SetActive(true);
            }
            return;
        }
        if (gmeRotate.activeSelf == true)
        {
            gmeRotate.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if (index_Na2SiO3 == -1) { return; }
        Run_FCS_kn();
        // Colour logic below runs only while the cached species is still above 1e-10 mol.
        if (!(labShiGuan.chemContainer.yp_mol[index_Na2SiO3] > 1e-10f)) { return; }

        if (d_pH > 7.5f)
        {
            if (index_FenTai != -1)
            {
                // Pink tint is used only when index_FenTai was found; otherwise the current
                // material colour is kept.
                lastColor = new Color(0.735f, 0, 0.564f, 0.25f);//粉红色透明
            }
            else
            {
                lastColor = shiGuanMesh.material.color;
            }
            shiGuanMesh.material.color = lastColor;
            return;
        }

        // At or below 7.5 pH the last stored colour is reapplied, or copied from the material if
        // none was stored yet.
        if (lastColor.a <= 0)
        {
            lastColor = shiGuanMesh.material.color;
        }
        shiGuanMesh.material.color = lastColor;
    }

    /// <summary>
    /// Has two modes: while the cached species is present it derives d_pH, and once that species is
    /// gone it checks another species and fades the tube colour.
    /// </summary>
    void Run_FCS_kn()
    {
        if (labShiGuan.chemContainer.yp_mol[index_Na2SiO3] > 1e-10f)
        {
            if (index_FenTai == -1)
            {
                index_FenTai = labShiGuan.chemContainer.GetYPIndex(KX0HrYNeb(73646));
            }

            float ts = 0;
            float max_nD = 0;
            // For each concentration, the last entry whose symbol matches wins, given as moles
            // divided by all_yeti_tiji times 1000.
            for (int i = 0; i < labShiGuan.chemContainer.yp.Count; i++)
            {
                if (labShiGuan.chemContainer.yp[i].symbol == KX0HrYNeb(64624))
                {
                    ts = labShiGuan.chemContainer.yp_mol[i] / labShiGuan.chemContainer.all_yeti_tiji * 1000f;
                }
                else if (labShiGuan.chemContainer.yp[i].symbol == KX0HrYNeb(64640))
                {
                    max_nD = labShiGuan.chemContainer.yp_mol[i] / labShiGuan.chemContainer.all_yeti_tiji * 1000f;
                }
            }

            // Example: ts = 0.001 gives d_pH = 3. If max_nD = 0.01 is larger, d_pH = 14 - 2 = 12;
            // any result below 6.5 is forced to 8.
            if (ts >= max_nD && ts > 1e-27f)
            {
                d_pH = -Mathf.Log10(ts);
                return;
            }
            if (max_nD > 1e-27)
            {
                d_pH = 14f + Mathf.Log10(max_nD);
                if (d_pH < 6.5f)
                {
                    d_pH = 8f;
                }
            }
            return;
        }

        // Reached only after the cached species falls to 1e-10 mol or less.
        if (index_H2SiO3 == -1)
        {
            index_H2SiO3 = labShiGuan.chemContainer.GetYPIndex(KX0HrYNeb(113254));//硅酸
        }
        nD_H2SiO3 = labShiGuan.chemContainer.yp_mol[index_H2SiO3] / labShiGuan.chemContainer.yp_mol[index_H2O];
        // A ratio strictly between 0 and 0.0055 shows strHint2 and stops; zero or at least 0.0055
        // falls through to the fade.
        if (nD_H2SiO3 > 0 && nD_H2SiO3 < 5.5e-3f)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 4f);
            return;
        }

        if (index_FenTai == -1) { return; }

        time_JiShi += Time.deltaTime;
        if (time_JiShi > 2.0f)
        {
            // Example: at 3 s the alpha is 1 × 0.096 + 0.078 = 0.174; it reaches the 0.361 cap at
            // about 4.95 s.
            float d = (time_JiShi - 2f) * 0.096f + 0.078f;
            if (d > 0.361f) { d = 0.361f; }
            shiGuanMesh.material.color = new Color(0.757f, 0.698f, 0.718f, d);
        }
        else
        {
            shiGuanMesh.material.color = new Color(0.757f, 0.698f, 0.718f, 0.078f);
        }
        // Runs every frame this branch is reached, together with setting canShowRotate and the
        // tube's isMiFeng flag.
        WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 4f);
        canShowRotate = true;
        labShiGuan.chemContainer.isMiFeng = true;
    }


    //实验创新演示，Reload()
    public void CXSY()
    {
        // Clears links and reinitialises Lab3D before reloading the scene whose name Start stored
        // in currentSceneName.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
