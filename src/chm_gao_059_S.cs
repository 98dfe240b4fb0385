/*
 * Runs a Unity chemistry lab scene: Start fills the reagent bottles and droppers, configures the
 * beakers, crucible, funnel and stand, and shows the first prompt. Start finds each scene object
 * in Lab3D.labObjs by comparing its gmeObj with the GameObjects assigned in the inspector, and
 * caches the typed wrappers that Update and CheckShaoBei read later. Each frame, Update shows
 * later prompts when C6H12O6 appears in the crucible or the funnel. It then runs CheckShaoBei on
 * the second and third beakers, which drives the stirring rod and the precipitate particles. CXSY
 * reloads the scene from scratch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_059_S : MonoBehaviour
{
    public GameObject gmeShaobei, gmeShaobei2, gmeShaobei3, gmeLiangTong, gmeShiJiPingH2SO4, gmeShiJiPingDiGuanH2SO4, gmeShiJiPingH2O, gmeShiJiPingDiGuanH2O, gmeShiJiPingC2H5OH,
        gmeShiJiPingDiGuanC2H5OH, gmeShiJiPingDianFen, gmeShiJiPingDiGuanDianFen, gmeShiJiPingH2O2, gmeShiJiPingDiGuanH2O2, gmeLouDou, gmeGanGuo, gmeTieJiaTai, gmeBoLiBang;
    /// <summary>
    /// These stay null when no entry in Lab3D.labObjs matches. Update reads labGanGuo, labLouDou,
    /// labShaobei2 and labShaobei3 every frame, so those four objects must exist.
    /// </summary>
    LabObjectChem labShaoBei, labShaobei2, labShaobei3, labLiangTong, labShiJiPingH2SO4, labShiJiPingDiGuanH2SO4, labShiJiPingH2O, labShiJiPingDiGuanH2O, labShiJiPingC2H5OH,
        labShiJiPingDiGuanC2H5OH, labShiJiPingDianFen, labShiJiPingDiGuanDianFen, labShiJiPingH2O2, labShiJiPingDiGuanH2O2, labLouDou, labGanGuo;
    LabObject labTieJiaTai;
    LabObjectChem labBoLiBang;
    int state;
    /// <summary>
    /// CheckShaoBei overwrites both fields on every call, so after a frame they refer to the third
    /// beaker's children.
    /// </summary>
    GameObject boLiBangJiaoBan;
    ParticleSystem psShaoBeiChenDianTypeA;
	public GameObject buttonCXSY;

    /// <summary>
    /// Prompt texts are looked up once in Start, so Update can show them each frame without
    /// dictionary lookups.
    /// </summary>
    string step2, content2, step3, content3;

    private void Awake()
    {
        // Awake runs before Start, so languagesDic is already filled when Start reads the prompt
        // keys.
        Lab3D.LoadLanguages("chm_gao_059_S");
    }

    void Start()
    {
        Lab3D.currentSceneName = "chm_gao_059_S";

        Lab3D.currentSceneTitleName = "实验目的及原理";
        Lab3D.currentSceneNotesName = "实验目的：掌握浓硫酸的强氧化性、稀硫酸的酸性用途。掌握强氧化剂和弱氧化剂的区别（氧化性：浓H2SO4<K2Cr2O7<KMnO4；还原剂：乙醇、淀粉、葡萄糖、油脂、蛋白质等）。\r\n" +
            "实验原理：浓硫酸的主要特点是：①吸水性；②脱水性；③强氧化性；④难挥发性等。本实验主要探讨浓硫酸的强氧化性。\r\n" +
            "浓 H2SO4 的氧化能力较强。稀酸生成 H2，而浓酸相当于强氧化剂，和金属反应生成氧化物（浓酸氧化性由 S 产生），总反应为：\r\n" +
            "2H2SO4→SO2↑+ 2H2O+[O]　　（[O]表示反应生成的[O]很活泼，可以将金属氧化到最高正价）\r\n" +
            "M + [O]→MO\r\n" +
            "H2SO4 + MO=MSO4＋ H2O\r\n" +
            "生成的 [O] 一般全部与金属反应。此反应常用于对金属进行除锈处理。浓硫酸也可把某些活动性较弱的金属氧化到最高正价，如 Cu 等。";
        Lab3D.titleNamePY = "";

        Lab3D.mouseState = MouseState.None;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.27f, -0.59f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.21f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        // The suffix 1 on the camera fields matches the index 1 passed here.
        Lab3D.labScene.initCamrea(GameObject.Find("PhysicalExperimentPlaces").GetComponent<Camera>(), 1);

		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chm_gao_059_S_l_text1"];
		buttonCXSY.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-46.6f, 0);
        // Each object is tested against every field, and a match sets up that object and caches
        // its wrapper.
        foreach (LabObject a in Lab3D.labObjs)
        {
            if (a.gmeObj == gmeLiangTong)
            {
                // Only menu entries from index 2 upward are turned off, so the first two stay
                // usable; with iCount 5, entries 2, 3 and 4 are set to 0.
                for (int iii = 2; iii < a.labMenu.iCount; iii++)
                {
                    a.labMenu.iMenuState[iii] = 0;
                }
                labLiangTong = a as LabObjectChem;
                labLiangTong.labRongQi.speedXiShuQD = 5;
            }
            if (a.gmeObj == gmeShaobei)
            {
                labShaoBei = a as LabObjectChem;
                labShaoBei.isMenuEnable = false;
                labShaoBei.labRongQi.speedXiShuQD = 5;
            }
            if (a.gmeObj == gmeShaobei2)
            {
                for (int iii = 2; iii < a.labMenu.iCount; iii++)
                {
                    a.labMenu.iMenuState[iii] = 0;
                }
                labShaobei2 = a as LabObjectChem;
                labShaobei2.labRongQi.speedXiShuQD = 5;
            }
            if (a.gmeObj == gmeShaobei3)
            {
                for (int iii = 2; iii < a.labMenu.iCount; iii++)
                {
                    a.labMenu.iMenuState[iii] = 0;
                }
                labShaobei3 = a as LabObjectChem;
                // Only the third beaker has isHydrogenion set, so the two beakers that
                // CheckShaoBei handles are configured differently.
                labShaobei3.chemContainer.isHydrogenion = true;
                labShaobei3.labRongQi.speedXiShuQD = 5;
            }
            if (a.gmeObj == gmeShiJiPingH2SO4)
            {
                labShiJiPingH2SO4 = a as LabObjectChem;
                // Bottle and dropper get the same concentration: 0.15 / 50 ml and 0.006 / 2 ml are
                // both 0.003 per ml.
                labShiJiPingH2SO4.chemContainer.AddYP("H2SO4", 0.15f);
                labShiJiPingH2SO4.chemContainer.AddYP_By_ml("H2O", 50);
            }
            if (a.gmeObj == gmeShiJiPingDiGuanH2SO4)
            {
                labShiJiPingDiGuanH2SO4 = a as LabObjectChem;
                labShiJiPingDiGuanH2SO4.chemContainer.AddYP("H2SO4", 0.006f);
                labShiJiPingDiGuanH2SO4.chemContainer.AddYP_By_ml("H2O", 2);
            }
            if (a.gmeObj == gmeShiJiPingH2O)
            {
                labShiJiPingH2O = a as LabObjectChem;
                labShiJiPingH2O.chemContainer.AddYP_By_ml("H2O", 50);
                labShiJiPingH2O.labRongQi.speedXiShuQD = 5;
            }
            if (a.gmeObj == gmeShiJiPingDiGuanH2O)
            {
                labShiJiPingDiGuanH2O = a as LabObjectChem;
                labShiJiPingDiGuanH2O.chemContainer.AddYP_By_ml("H2O", 2);
            }
            if (a.gmeObj == gmeShiJiPingC2H5OH)
            {
                labShiJiPingC2H5OH = a as LabObjectChem;
                labShiJiPingC2H5OH.chemContainer.AddYP_By_ml("C2H5OH", 50);
            }
            if (a.gmeObj == gmeShiJiPingDiGuanC2H5OH)
            {
                labShiJiPingDiGuanC2H5OH = a as LabObjectChem;
                labShiJiPingDiGuanC2H5OH.chemContainer.AddYP_By_ml("C2H5OH", 2);
            }
            if (a.gmeObj == gmeShiJiPingDianFen)
            {
                labShiJiPingDianFen = a as LabObjectChem;
                labShiJiPingDianFen.chemContainer.AddYP_By_ml("H2O", 50);
                // Again matched to the dropper: 0.1 / 50 ml and 0.004 / 2 ml are both 0.002 per ml
                // of DianFen.
                labShiJiPingDianFen.chemContainer.AddYP("DianFen", 0.1f);
            }
            if (a.gmeObj == gmeShiJiPingDiGuanDianFen)
            {
                labShiJiPingDiGuanDianFen = a as LabObjectChem;
                labShiJiPingDiGuanDianFen.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuanDianFen.chemContainer.AddYP("DianFen", 0.004f);
            }
            if (a.gmeObj == gmeShiJiPingH2O2)
            {
                labShiJiPingH2O2 = a as LabObjectChem;
                labShiJiPingH2O2.chemContainer.AddYP_By_ml("H2O", 50);
                // YWzed_JB01 is added by mass at 1.5 g / 50 ml, which is 0.03 g per ml, the same
                // as the dropper's 0.06 g / 2 ml.
                labShiJiPingH2O2.chemContainer.AddYP_By_g("YWzed_JB01", 1.5f);
            }
            if (a.gmeObj == gmeShiJiPingDiGuanH2O2)
            {
                labShiJiPingDiGuanH2O2 = a as LabObjectChem;
                labShiJiPingDiGuanH2O2.chemContainer.AddYP_By_ml("H2O", 2);
                labShiJiPingDiGuanH2O2.chemContainer.AddYP_By_g("YWzed_JB01", 0.06f);
            }
            if (a.gmeObj == gmeLouDou)
            {
                labLouDou = a as LabObjectChem;
                labLouDou.isMenuEnable = false;
            }
            if (a.gmeObj == gmeGanGuo)
            {
                labGanGuo = a as LabObjectChem;
                // ColdSpeed is set on the CanBeFired_S component found under the crucible.
                labGanGuo.gmeObj.GetComponentInChildren<CanBeFired_S>().ColdSpeed = 10;
                labGanGuo.isMenuEnable = false;
            }
            if (a.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = a;
                labTieJiaTai.intDates[0] = 0;
                labTieJiaTai.isMenuEnable = false;
            }
            if(a.gmeObj==gmeBoLiBang)
            {
                labBoLiBang = a as LabObjectChem;
            }
        }
        // The opening prompt is shown once here, while the step 2 and step 3 prompts wait for the
        // conditions in Update.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_059_S_tiShi"], Lab3D.languagesDic["chm_gao_059_S_tiShiB"]);
        step2 = Lab3D.languagesDic["chm_gao_059_S_tiShi1"];
        content2 = Lab3D.languagesDic["chm_gao_059_S_tiShiB2"];
        step3=Lab3D.languagesDic["chm_gao_059_S_tiShi3"];
        content3 = Lab3D.languagesDic["chm_gao_059_S_tiShiB3"];

    }

    void Update()
    {
        // GetYPIndex returns -1 when the substance is absent, so the index is checked before
        // yp_mol is read.
        if(labGanGuo.chemContainer.GetYPIndex("C6H12O6")!=-1)
        {
            if(labGanGuo.chemContainer.yp_mol[labGanGuo.chemContainer.GetYPIndex("C6H12O6")]>0.01f)
            {
                if(labGanGuo.chemContainer.wendu<50)
                {
                    // This call repeats every frame while the crucible holds more than 0.01 mol of
                    // C6H12O6 below 50 degrees.
                    _MessageTiShi_S._instance.ShowMessage(step2, content2);
                }
            }
        }
        CheckShaoBei(labShaobei2);
        CheckShaoBei(labShaobei3);
        // The funnel only needs both substances present, with no minimum amount.
        if(labLouDou.chemContainer.GetYPIndex("C6H12O6")!=-1)
        {
            if(labLouDou.chemContainer.GetYPIndex("YWzed_JB02")!=-1)
            {
                _MessageTiShi_S._instance.ShowMessage(step3, content3);
            }
        }
        
    }

	public void CXSY(){
		// Links are cleared and Lab3D is reset before the reload, and the scene name set in Start
		// is reused.
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}

    /// <summary>
    /// Sets the stirring state and the C6H12O6 precipitate rates for one beaker from its contents
    /// and temperature.
    /// </summary>
    void CheckShaoBei(LabObjectChem lab)
    {
        // The child lookups run before the early returns, so the cached fields are refreshed even
        // when nothing else happens.
        boLiBangJiaoBan = Lab3D.GetChildGameObjectByName(lab.gmeObj, "JiaoBan");
        psShaoBeiChenDianTypeA = Lab3D.GetChildGameObjectByName(lab.gmeObj, "ChenDian").GetComponent<ParticleSystem>();
        if(lab.chemContainer.GetYPIndex("C6H12O6")==-1)
        {
            return;
        }
        if (lab.chemContainer.GetYPIndex("H2O") == -1)
        {
            return;
        }
        // With no water left, visible precipitate gets the same 0.0008 reduce rate used when
        // stirring stops.
        if(!(lab.chemContainer.yp_mol[lab.chemContainer.GetYPIndex("H2O")]>0))
        {
            if (psShaoBeiChenDianTypeA.particleCount > 0)
            {
                lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex("C6H12O6")] = 0.0008f;
            }
            return;
        }

        // The else branch belongs to this outer test. If YWzed_JB02 is present at 0.004 or less,
        // neither stirring branch runs.
        if (lab.chemContainer.GetYPIndex("YWzed_JB02") != -1)
        {
            if (lab.chemContainer.yp_mol[lab.chemContainer.GetYPIndex("YWzed_JB02")] > 0.004f)
            {
                if (lab.labRongQi.isJiaoBan)
                {
                    // Stirring ends: the stirring child is hidden, the rod is placed 0.005 above
                    // the beaker, and its movement is fixed.
                    boLiBangJiaoBan.SetActive(false);
                    gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, lab.gmeObj.transform.position.y + 0.005f, gmeBoLiBang.transform.position.z);
                    labBoLiBang.limitEXType = ConstLimit.LIMIT_FIXED;
                    lab.labRongQi.isJiaoBan = false;
                }
            }
        }
        else if(lab.chemContainer.wendu>30)
        {
            // Stirring begins above 30 degrees only while no YWzed_JB02 exists. The loose rod is
            // moved to y = 1000 so the stirring child is the one shown.
            boLiBangJiaoBan.SetActive(true);
            gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000f, gmeBoLiBang.transform.position.z);
            lab.labRongQi.isJiaoBan = true;
        }
        if(lab.chemContainer.wendu>98)
        {
            // The amount grows with frame time, 0.001 per second above 98 degrees. Starting from
            // none, it passes 0.004 only after more than 4 seconds, which then stops the stirring.
            lab.chemContainer.AddYP("YWzed_JB02", 0.001f*Time.deltaTime);
        }
        // While stirring or boiling, precipitate is added at 0.0002 until the particle count
        // reaches 500, then reduced at 0.0001.
        if(lab.labRongQi.isJiaoBan || lab.chemContainer.wendu >= 100)
        {
            if(psShaoBeiChenDianTypeA.particleCount >= 500)
            {
                lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex("C6H12O6")] = 0.0001f;
            }
            else
            {
                lab.chemContainer.chendian_mol_add[lab.chemContainer.GetYPIndex("C6H12O6")] = 2f / 10000;
            }
        }
        else if (psShaoBeiChenDianTypeA.particleCount > 0)
        {
            // Without stirring or boiling, any remaining precipitate is reduced at the faster
            // 0.0008 rate.
            lab.chemContainer.chendian_mol_reduce[lab.chemContainer.GetYPIndex("C6H12O6")] = 0.0008f;
        }
    }
}
