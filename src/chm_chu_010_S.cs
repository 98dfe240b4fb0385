/*
 * Runs a neutralisation lab scene. On start it sets up the shared Lab3D camera and scene names,
 * links each inspector object to its LabObjectChem entry, and fills that object's container with
 * reagents. Every frame it reapplies container fill heights. It also tints a container's liquid
 * mesh pink when the container holds NaOH and its estimated pH is above 7.5, and turns each
 * reagent label according to the container's isTalmeRel flag. The pH is estimated from the liquid
 * HCl and NaOH moles and the total liquid volume. Start must run before Update, because Update
 * dereferences the LabObjectChem fields that Start fills.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Valve.VR;

public class chm_chu_010_S : MonoBehaviour
{
    public GameObject gmeShiJiPing;
    public GameObject gmeShiGuanNa2CO3;
    public GameObject gmeLiangTong;
    public GameObject gmeFenTai;
    public GameObject gmeShiGuan;
    public GameObject gmeXiKouPing;


    private GameObject BiaoQian_ShiJiPing;
    private GameObject BiaoQian_ShiGuanNa2CO3;
    private GameObject BiaoQian_FenTai;
    private GameObject BiaoQian_XiKouPing;

    /// <summary>
    /// Start fills these by matching gmeObj against the inspector fields. A field stays null if no
    /// entry in Lab3D.labObjs has that object, or if that entry is not a LabObjectChem, and Update
    /// would then throw.
    /// </summary>
    LabObjectChem labObjShiJiPing;
    LabObjectChem labObjShiGuanNa2CO3;
    LabObjectChem labObjLiangTong;
    LabObjectChem labObjFenTai;
    LabObjectChem labObjShiGuan;
    LabObjectChem labObjXiKouPing;
    // Use this for initialization
    void Start()
    {

        // In VR the scene camera is the eye camera under the [CameraRig] hierarchy.
        if (CameraMain_S.IsVR)
        {
            Lab3D.currentSceneNotesName = "SceneSelect_VRNotes0";
            Lab3D.labScene.initCamrea(GameObject.Find("[CameraRig]/Camera (eye)").GetComponent<Camera>(),1);
        }
        {
            Lab3D.labScene.initCameraPosition1 = new Vector3(-0.08f, 0.13f, -0.65f);
            Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.08f, 0.1f, 0);
        }

        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);

        Lab3D.currentSceneTitleName = "中和反应";
        Lab3D.currentSceneName = "chm_chu_010_S";
        Lab3D.titleNamePY = "ZhongHeFanYing";
        // 遍历
        foreach (LabObject lb in Lab3D.labObjs)
        {
            if (lb.gmeObj == gmeShiJiPing)
            {
                labObjShiJiPing = lb as LabObjectChem;
                labObjShiJiPing.chemContainer.AddYP_By_g("Cu(OH)2", 50.14f);
                labObjShiJiPing.chemContainer.AddYP_By_g("H2SO4", 55.75f);
                labObjShiJiPing.labRongQi.speedXiShuQD = 0.7f;
            }
            if (lb.gmeObj == gmeShiGuanNa2CO3)
            {
                labObjShiGuanNa2CO3 = lb as LabObjectChem;
                labObjShiGuanNa2CO3.chemContainer.AddYP("H2SO4", 0.04f);
            }
            if (lb.gmeObj == gmeLiangTong)
            {
                labObjLiangTong = lb as LabObjectChem;
            }
            if (lb.gmeObj == gmeFenTai)
            {
                labObjFenTai = lb as LabObjectChem;
                labObjFenTai.chemContainer.AddYP("NaOH", 8);
            }
            if (lb.gmeObj == gmeShiGuan)
            {
                labObjShiGuan = lb as LabObjectChem;
                labObjShiGuan.labRongQi.maxHeightQD = 0.1138188f;
                labObjShiGuan.chemContainer.isHydrogenion = true;
            }
            if (lb.gmeObj == gmeXiKouPing)
            {
                labObjXiKouPing = lb as LabObjectChem;
                labObjXiKouPing.chemContainer.AddYP("NaOH", 0.4f);
                labObjXiKouPing.chemContainer.AddYP("HCl", 4);
                labObjXiKouPing.chemContainer.AddYP("NaOH", 4);
                labObjXiKouPing.chemContainer.AddYP("HCl", 4);
                labObjXiKouPing.chemContainer.isHydrogenion = true;
                labObjXiKouPing.labRongQi.speedXiShuQD = 0.7f;
            }
        }
        // Labels are found by name prefix among each object's children. Only these four containers
        // have labels, and Update rotates whatever these calls return.
        BiaoQian_ShiJiPing = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPing, "BiaoQian");
        BiaoQian_ShiGuanNa2CO3 = Lab3D.GetChildGameObjectStartsWith(gmeShiGuanNa2CO3, "BiaoQian");
        BiaoQian_FenTai = Lab3D.GetChildGameObjectStartsWith(gmeFenTai, "BiaoQian");
        BiaoQian_XiKouPing = Lab3D.GetChildGameObjectStartsWith(gmeXiKouPing, "BiaoQian");
    }
    GameObject _YS;
    bool _FindFenTai = false;
    int i;
    // Update is called once per frame
    void Update()
    {
        // These heights are set again every frame. The test tube's Start value of 0.1138188 is
        // therefore replaced by 0.1389983 from the first Update onward.
        labObjLiangTong.labRongQi.maxHeightQD = 0.1138188f;
        labObjShiGuan.labRongQi.maxHeightQD = 0.1389983f;
        labObjShiGuanNa2CO3.labRongQi.maxHeightQD = 0.1389983f;

        // BianSe starts a tween, then YanSe sets the tint at once. YiQiColor already needs a pH
        // above 7.5, so YanSe takes its pink branch here.
        if (YiQiColor(labObjShiGuan.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "yeti_liuti"));
            YanSe(labObjShiGuan.chemContainer, gmeShiGuan);
        }
        if (YiQiColor(labObjShiGuanNa2CO3.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShiGuanNa2CO3, "yeti_liuti"));
            YanSe(labObjShiGuanNa2CO3.chemContainer, gmeShiGuanNa2CO3);
        }
        if (YiQiColor(labObjLiangTong.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeLiangTong, "yeti_liuti"));
            YanSe(labObjLiangTong.chemContainer, gmeLiangTong);
        }
        if (YiQiColor(labObjFenTai.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeFenTai, "yeti_liuti"));
            YanSe(labObjFenTai.chemContainer, gmeFenTai);
        }
        if (YiQiColor(labObjXiKouPing.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeXiKouPing, "yeti_liuti"));
            YanSe(labObjXiKouPing.chemContainer, gmeXiKouPing);
        }
        if (YiQiColor(labObjShiJiPing.chemContainer))
        {
            BianSe(Lab3D.GetChildGameObjectStartsWith(gmeShiJiPing, "yeti_liuti"));
            YanSe(labObjShiJiPing.chemContainer, gmeShiJiPing);
        }

        BiaoQian_Rotate(labObjShiGuanNa2CO3, BiaoQian_ShiGuanNa2CO3);
        BiaoQian_Rotate(labObjShiJiPing, BiaoQian_ShiJiPing);
        BiaoQian_Rotate(labObjXiKouPing, BiaoQian_XiKouPing);
        BiaoQian_Rotate(labObjFenTai, BiaoQian_FenTai);
    }

    // 初始界面
    public void CSXY()
    {
        // Resets Lab3D through Init1, then reloads this same scene so Start runs again and refills
        // the containers.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_010_S");
    }


    //PH值大于8.2时，饱和碳酸钠溶液为红色，pH值小于7时为无色
    private void RonQi_PH(ChemContainer chem, GameObject Gme)
    {
        // Only NaOH entries with positive moles turn the tint logic on. If the pH lies between 7
        // and 8.2, the tint is left as it is.
        bool _HaveNaOH = false;
        for (int i = 0; i < chem.yp.Count; i++)
        {
            if (chem.yp[i].symbol == "NaOH" && chem.yp_mol[i] > 0)
                _HaveNaOH = true;
        }

        if (_HaveNaOH)
        {
            var PH = GetPH(chem);
            Debug.Log(PH);
            // Comparing with the pink target stops a running tween from being restarted on every
            // call.
            if (PH > 8.2 && Lab3D.GetChildGameObjectStartsWith(Gme, "yeti_liuti").GetComponent<MeshRenderer>().material.GetColor("_TintColor") != new Color32(208, 89, 141, 95))
            {
                BianSe(Lab3D.GetChildGameObjectStartsWith(Gme, "yeti_liuti"));
            }
            if (PH <= 7)
            {
                Lab3D.GetChildGameObjectStartsWith(Gme, "yeti_liuti").GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color32(180, 198, 204, 50));
            }

        }
    }

    private bool YiQiColor(ChemContainer chemContainer)
    {
        // Returns true only if some NaOH entry has positive moles and the pH is above 7.5. This
        // NaOH check ignores the state string, while GetPH counts only liquid entries.
        bool _HaveNaOH = false;
        for (int i = 0; i < chemContainer.yp.Count; i++)
        {
            if (chemContainer.yp[i].symbol == "NaOH" && chemContainer.yp_mol[i] > 0)
            {
                if (GetPH(chemContainer) > 7.5f)
                    _HaveNaOH = true;
            }
        }
        return _HaveNaOH;
    }
    float GetPH(ChemContainer chemContainer)
    {
        // Neutral 7 is returned when the total liquid volume is not above 1e-10.
        float pH = 7;
        var PH_NaOH = 0f;
        var PH_HCl = 0f;
        // Only entries whose wutai matches the liquid-state string are counted. If a symbol
        // appears more than once, the last entry's moles are kept rather than summed.
        for (var i = 0; i < chemContainer.yp.Count; ++i)
        {
            if (chemContainer.yp[i].wutai != "液体")
                continue;

            if (chemContainer.yp[i].symbol == "HCl")
                PH_HCl = chemContainer.yp_mol[i];
            if (chemContainer.yp[i].symbol == "NaOH")
                PH_NaOH = chemContainer.yp_mol[i];
        }

        if (chemContainer.all_yeti_tiji > 1e-10)
        {
            // Example: 0.1 mol HCl in a volume of 100 gives 0.1 / 100 * 0.001 = 1e-6, so the pH is
            // 6. Only an upper clamp to 14 follows.
            if (PH_HCl > 0)
                pH = -Mathf.Log10(PH_HCl / chemContainer.all_yeti_tiji * 0.001f);
            else if (PH_NaOH > 0)
                pH = 14;
            else
                pH = 7;

            if (pH > 14)
                pH = 14;

            // These later checks override the formula. Equal nonzero HCl and NaOH give 7, and NaOH
            // strictly above HCl gives 14. So the log result stands only when HCl is above NaOH.
            if (PH_HCl > 0 && PH_NaOH > 0 && PH_HCl == PH_NaOH)
                pH = 7;

            if (PH_NaOH > PH_HCl)
                pH = 14;
        }
        return pH;
    }

    private void BianSe(GameObject _LiquidMesh)
    {
        // Once the tint already equals pink, no new tween starts, so calling this every frame does
        // not restart the one-second fade.
        bool _isChanged = false;
        if (_LiquidMesh.GetComponent<MeshRenderer>().material.GetColor("_TintColor") != new Color32(208, 89, 141, 95))
            _isChanged = true;
        if (_isChanged)
        {
            iTween.ColorTo(_LiquidMesh, new Color32(208, 89, 141, 95), 1f);
        }
    }

    private void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gameBiaoQian)
    {
        // When isTalmeRel is false the label keeps its default local rotation. When it is true the
        // label is turned 270 degrees about Y.
        if (!Labobj.labRongQi.isTalmeRel)
        {
            gameBiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
            gameBiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
    }

    private void YanSe(ChemContainer che, GameObject gme)
    {
        // The threshold here is 7, unlike 7.5 in YiQiColor and 8.2 in RonQi_PH. The liquid child
        // is looked up by its exact name, while BianSe looks it up by prefix.
        if (GetPH(che) > 7)
        {
            Lab3D.GetChildGameObjectByName(gme, "yeti_liuti").GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color32(208, 89, 141, 95));
        }
        else
            Lab3D.GetChildGameObjectByName(gme, "yeti_liuti").GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color32(180, 198, 204, 50));
    }
}
