/*
 * Sets up a salt-chemistry scene and watches its reactions. Start sets the camera and title, finds
 * each lab object by its GameObject, and fills the jars with reagents and the beaker with water.
 * Each frame, Update reads the tie pian container. It adds baqi_spe while KOH is present and
 * drives a smoke emitter from the NH3 amount while NH3, Ca(OH)2 and NH4Cl are all there. It also
 * shows a message while haveAnChou is set. That flag is shared by Update, ChemHaveNH3 and the
 * clear methods; the public methods reload the scene or empty single containers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_081_S : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned scene objects; Start compares them by reference against Lab3D.labObjs to
    /// find the matching lab wrappers below.
    /// </summary>
    public GameObject gmeGuangKouPingNH4HCO3;
    public GameObject gmeGuangKouPingNH4CL;
    public GameObject gmeGuangKouPingNH42SO4;
    public GameObject gmeGuangKouPingKCl;
    public GameObject gmeGuangKouPingK2SO4;
    public GameObject gmeGuangKouPingCa10PO46F2;
    public GameObject gmeGuangKouPingCaH2PO42;
    public GameObject gmeGuangKouPing60mlCaOH2;
    public GameObject gmeShaoBei;
    public GameObject gmeYanBo;
    public GameObject gmeTiePian;
    public GameObject gmeTieJiaTai;
    /// <summary>
    /// Filled only in Start; a field stays null if its GameObject is not found in Lab3D.labObjs.
    /// </summary>
    LabObjectChem labGuangKouPingNH4HCO3;
    LabObjectChem labGuangKouPingNH4CL;
    LabObjectChem labGuangKouPingNH42SO4;
    LabObjectChem labGuangKouPingKCl;
    LabObjectChem labGuangKouPingK2SO4;
    LabObjectChem labGuangKouPingCa10PO46F2;
    LabObjectChem labGuangKouPingCaH2PO42;
    LabObjectChem labGuangKouPing60mlCaOH2;
    LabObjectChem labShaoBei;
    LabObjectChem labYanBo;
    LabObjectChem labTiePian;
    LabObject labTieJiaTai;
    /// <summary>
    /// Child "stcYC (10)" of gmeTiePian, found in Start; Start reads its ParticleSystem right after
    /// the loop, so the loop must have met gmeTiePian.
    /// </summary>
    GameObject smokeNH4Cl;
    ParticleSystem psSmoke;
    /// <summary>
    /// Emission module of psSmoke, kept so Update can change the emission rate each frame.
    /// </summary>
    ParticleSystem.EmissionModule empsSmoke;
    public GameObject gmeMessage;
    Text txtMessage;
    /// <summary>
    /// True while ammonia is detected; Update shows or hides the message panel from it, and QKTP
    /// and QKYB reset it to false.
    /// </summary>
    bool haveAnChou = false;
    #region <<<<<<<<<<<<<<<<<<<<< start >>>>>>>>>>>>>>>>>>>>>

    void Start()
    {
        /******************** 场景设置 ********************/
        if (true)
        {
            // 80/255 is about 0.31 on each channel, a mid grey.
            Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
            Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
            Lab3D.labScene.initfieldOfView1 = 60;

            Lab3D.currentSceneName = "chm_chu_081_S";
            Lab3D.currentSceneTitleName = "九年级 || 盐类的化学性质";
            Lab3D.currentSceneNotesName = "→盐溶液的化学性质";
            Lab3D.titleNamePY = "化学";

            Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
            // Called after the position, look-at and field-of-view values above are assigned.
            Lab3D.labScene.initCamrea(GameObject.Find("Ca_0").GetComponent<Camera>(), 1);
        }

        /******************** 声明实验对象 ********************/
        foreach (LabObject lab in Lab3D.labObjs)
        {
            // Objects are matched by GameObject reference, and the else-if chain fills at most one
            // field per lab object.
            if (lab.gmeObj == gmeGuangKouPingNH4HCO3)
            {
                labGuangKouPingNH4HCO3 = lab as LabObjectChem;
                labGuangKouPingNH4HCO3.chemContainer.AddYP_By_ml("NH4HCO3", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingNH4CL)
            {
                labGuangKouPingNH4CL = lab as LabObjectChem;
                labGuangKouPingNH4CL.chemContainer.AddYP_By_ml("NH4Cl", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingNH42SO4)
            {
                labGuangKouPingNH42SO4 = lab as LabObjectChem;
                labGuangKouPingNH42SO4.chemContainer.AddYP_By_ml("(NH4)2SO4", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingKCl)
            {
                labGuangKouPingKCl = lab as LabObjectChem;
                labGuangKouPingKCl.chemContainer.AddYP_By_ml("KCl", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingK2SO4)
            {
                labGuangKouPingK2SO4 = lab as LabObjectChem;
                labGuangKouPingK2SO4.chemContainer.AddYP_By_ml("K2SO4", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingCa10PO46F2)
            {
                labGuangKouPingCa10PO46F2 = lab as LabObjectChem;
                labGuangKouPingCa10PO46F2.chemContainer.AddYP_By_ml("Ca10(PO4)6F2", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPingCaH2PO42)
            {
                labGuangKouPingCaH2PO42 = lab as LabObjectChem;
                labGuangKouPingCaH2PO42.chemContainer.AddYP_By_ml("Ca(H2PO4)2", 30);
            }
            else if (lab.gmeObj == gmeGuangKouPing60mlCaOH2)
            {
                labGuangKouPing60mlCaOH2 = lab as LabObjectChem;
                labGuangKouPing60mlCaOH2.chemContainer.AddYP_By_ml("Ca(OH)2", 30);
            }
            else if (lab.gmeObj == gmeShaoBei)
            {
                labShaoBei = lab as LabObjectChem;
                // QKSB restores this same 80 ml after clearing the beaker.
                labShaoBei.chemContainer.AddYP_By_ml("H2O", 80);
                labShaoBei.chemContainer.isDissolving = true;
            }
            else if (lab.gmeObj == gmeYanBo)
            {
                labYanBo = lab as LabObjectChem;
                labYanBo.chemContainer.isDissolving = true;
                // The yan bo's menu is disabled at start.
                labYanBo.isMenuEnable = false;
            }
            else if (lab.gmeObj == gmeTiePian)
            {
                labTiePian = lab as LabObjectChem;
                labTiePian.chemContainer.isDissolving = true;
                smokeNH4Cl = Lab3D.GetChildGameObjectByName(gmeTiePian, "stcYC (10)");
                // Smoke stays hidden until Update finds NH4Cl on the tie pian.
                smokeNH4Cl.SetActive(false);
            }
            else if (lab.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = lab;
                // Both intDates entries of the iron stand start at 0.
                labTieJiaTai.intDates[0] = 0;
                labTieJiaTai.intDates[1] = 0;
            }
        }
        psSmoke = smokeNH4Cl.GetComponent<ParticleSystem>();
        empsSmoke = psSmoke.emission;
        // The emitter is stopped here; Update starts it only when the smoke conditions hold.
        psSmoke.Stop();

        // The message text is the "mess" child of gmeMessage.
        txtMessage = Lab3D.GetChildGameObjectByName(gmeMessage, "mess").GetComponent<Text>();

    }

    #endregion <<<<<<<<<<<<<<<<<<<<< start <<<<<<<<<<<<<<<<<<<<<


    #region <<<<<<<<<<<<<<<<<<<<< update >>>>>>>>>>>>>>>>>>>>>

    void Update()
    {
        if (labTiePian.chemContainer.GetYPIndex("KOH") != -1)
        {
            float mol_zj = 0;
            // The mol is read and the index looked up again after the KOH check; the NH3 lookup
            // below checks that "NH3" is present before indexing yp_mol.
            mol_zj = labTiePian.chemContainer.yp_mol[labTiePian.chemContainer.GetYPIndex("KOH")];
            // Runs every frame while KOH is present, so AddYP is called again each frame; for
            // example, 0.3 mol KOH adds 0.1 mol baqi_spe per call.
            labTiePian.chemContainer.AddYP("baqi_spe", mol_zj / 3);
            if (labTiePian.chemContainer.GetYPIndex("NH3") != -1 && labTiePian.chemContainer.yp_mol[labTiePian.chemContainer.GetYPIndex("NH3")] > 0)
            {
                haveAnChou = true;
            }
        }

        // 烟雾制作
        if (labTiePian.chemContainer.GetYPIndex("NH3") != -1 && labTiePian.chemContainer.GetYPIndex("Ca(OH)2") != -1)
        {
            float mol_zj_percent = 0;
            // The NH3 amount in mol becomes the scale factor for the smoke emission rate.
            mol_zj_percent = labTiePian.chemContainer.yp_mol[labTiePian.chemContainer.GetYPIndex("NH3")];
            if (labTiePian.chemContainer.GetYPIndex("NH4Cl") != -1 && labTiePian.chemContainer.yp_mol[labTiePian.chemContainer.GetYPIndex("NH4Cl")] > 0)
            {
                smokeNH4Cl.SetActive(true);
                // Each frame the smoke shows, the other emitter "stcYC (11)" is stopped.
                Lab3D.GetChildGameObjectByName(gmeTiePian, "stcYC (11)").GetComponent<ParticleSystem>().Stop();
                if (!psSmoke.isPlaying)
                {
                    psSmoke.Play();
                }
                empsSmoke.type = ParticleSystemEmissionType.Time;
                // Example: 0.002 mol NH3 gives a constant rate of 10000 × 0.002 = 20 particles per
                // second.
                empsSmoke.rate = new ParticleSystem.MinMaxCurve(10000 * mol_zj_percent);
                smokeNH4Cl.transform.localPosition = new Vector3(0, 0.01f, 0);
            }
            else
            {
                // Emission stops once NH4Cl is absent or zero, but smokeNH4Cl stays active.
                psSmoke.Stop();
            }
        }

        // These calls run after the KOH check above and overwrite haveAnChou every frame that
        // either container has reactions; the yan bo is checked unless the tie pian's own reactions
        // found ammonia this frame.
        ChemHaveNH3(labTiePian);
        if (!haveAnChou || labTiePian.chemContainer.fcs.Count == 0)
            ChemHaveNH3(labYanBo);

        // 有柳絮飞起提示
        if (haveAnChou == false)
        {
            // Hidden and emptied on every frame in which no ammonia is flagged.
            gmeMessage.SetActive(false);
            txtMessage.text = "";
        }
        else if (gmeMessage.activeInHierarchy == false)
        {
            // The text is set only when the panel is hidden, so it is written once per change from
            // false to true.
            gmeMessage.SetActive(true);
            txtMessage.text = "有柳絮飞起";
        }
    }
    #endregion <<<<<<<<<<<<<<<<<<<<< update <<<<<<<<<<<<<<<<<<<<<

    #region <<<<<<<<<<<<<<<<<<<<< 清空液体 >>>>>>>>>>>>>>>>>>>>>
    /// <summary>
    /// Calls Lab3D.Init1 first, then reloads this same scene, so Start runs again and refills every
    /// container.
    /// </summary>
    public void CXSY()
    {
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_081_S");
    }
    /// <summary>
    /// Empties the beaker and resets its gas before refilling 80 ml of water; unlike QKTP and QKYB,
    /// it does not clear fcs or touch haveAnChou.
    /// </summary>
    public void QKSB()
    {
        // 先清空生成药品
        labShaoBei.chemContainer.ClearYP();
        LabRongQi.initGasDX(labShaoBei.chemContainer);
        labShaoBei.chemContainer.AddYP_By_ml("H2O", 80);
    }
    /// <summary>
    /// Empties the tie pian's reagents and reaction list and hides the smoke; clearing fcs keeps
    /// ChemHaveNH3 from finding old NH3 products.
    /// </summary>
    public void QKTP()
    {
        labTiePian.chemContainer.ClearYP();
        labTiePian.chemContainer.fcs.Clear();
        LabRongQi.initGasDX(labTiePian.chemContainer);
        if (smokeNH4Cl.activeInHierarchy)
            smokeNH4Cl.SetActive(false);
        haveAnChou = false;
    }

    /// <summary>
    /// Same reset as QKTP for the yan bo, without any smoke handling.
    /// </summary>
    public void QKYB()
    {
        labYanBo.chemContainer.ClearYP();
        labYanBo.chemContainer.fcs.Clear();
        LabRongQi.initGasDX(labYanBo.chemContainer);
        haveAnChou = false;
    }
    #endregion <<<<<<<<<<<<<<<<<<<<< 清空液体 <<<<<<<<<<<<<<<<<<<<<

    #region <<<<<<<<<<<<<<<<<<<<< 特殊处理 >>>>>>>>>>>>>>>>>>>>>

    /// <summary> 处理生成物中是否生成氨气 </summary>
    private void ChemHaveNH3(LabObjectChem labObj)
    {
        // With an empty reaction list, the method returns without touching haveAnChou, so the
        // earlier value stays.
        if (labObj.chemContainer.fcs.Count > 0)
        {
            foreach (ChemFCS item in labObj.chemContainer.fcs)
            {
                // Each product checked sets haveAnChou to false unless it is NH3 with fLastMol
                // above 1e-30. The first match sets it to true and returns at once, so the result
                // comes from the last product checked or the first match found.
                for (int i = 0; i < item.productCount; i++)
                {
                    if (item.strProduct[i] == "NH3" && item.fLastMol > 0.000000000000000000000000000001f)
                    {
                        haveAnChou = true;
                        return;
                    }
                    haveAnChou = false;
                }
            }
        }
    }
    #endregion <<<<<<<<<<<<<<<<<<<<< 特殊处理 <<<<<<<<<<<<<<<<<<<<<

    #region <<<<<<<<<<<<<<<<<<<<< 估计不会用 但是作为公共方法先加到这里 >>>>>>>>>>>>>>>>>>>>>
    /// <summary>
    /// Sets the Y angle of the first child whose name starts with "BiaoQian" to 270 when
    /// labRongQi.isTalmeRel is true, otherwise to 0. The angle is written only when it differs from
    /// the target.
    /// </summary>
    void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        if (Labobj.labRongQi.isTalmeRel == true)
        {
            if (Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles != new Vector3(0, 270f, 0))
            {
                Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 270f, 0);
            }
        }
        else
        {
            if (Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles != new Vector3(0, 0f, 0))
            {
                Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 0f, 0);
            }
        }
    }
    #endregion <<<<<<<<<<<<<<<<<<<<< 估计不会用 但是作为公共方法先加到这里 <<<<<<<<<<<<<<<<<<<<<
}
