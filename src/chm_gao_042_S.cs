/*
 * Runs a Unity chemistry experiment scene. Awake loads the scene's language table, and Start uses
 * it to read the localized prompts, set up the camera, match the lab objects to its GameObject
 * fields and fill their containers. Update then runs the three per-frame checks and advances
 * istate through step prompts as amounts in labShaoBei cross set thresholds. It also records NH4+
 * moles in labShaoBei separately for frames when gmeBoLiPian is level with gmeShaoBei and frames
 * when it is not. Once the level reading exceeds the other by more than 0.01, it parents
 * gmeBoLiPian to gmeShaoBei and restarts the reaction at a lower speed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_042_S : MonoBehaviour {

    public GameObject gmeShaoBei;
    public GameObject gmeShiJiPing1;
    public GameObject gmeShiJiPingDiGuan1;
    public GameObject gmeGuangKouPing1;
    public GameObject gmeGuangKouPing2;
    public GameObject gmeYanBo;
    public GameObject gmeBoLiBang;
    public GameObject gmeBoLiPian;

    LabObjectChem labShaoBei;
    LabObjectChem labShiJiPing1;
    LabObjectChem labShiJiPingDiGuan1;
    LabObjectChem labGuangKouPing1;
    LabObjectChem labGuangKouPing2;
    LabObjectChem labYanBo;
    LabObjectChem labBoLiBang;
    LabObjectChem labBoLiPian;
    /// <summary>
    /// Step progress: 0 before the step 2 prompt, then 1, 2 and 3 after each later prompt; it only
    /// moves forward.
    /// </summary>
    int istate = 0;
    float timer = 0f;
    /// <summary>
    /// Set once by YanMoTest and never cleared; it gates the step 2 prompt and the stirring speed.
    /// </summary>
    bool hasYanMo = false;
    /// <summary>
    /// Child of gmeShaoBei, found in Start; shown while stirring and hidden when gmeBoLiPian is
    /// attached.
    /// </summary>
    GameObject boLiBangJiaoBan;

    /// <summary>
    /// NH4+ moles in labShaoBei last read while gmeBoLiPian was not level with gmeShaoBei;
    /// NH4ClInPian holds the level reading.
    /// </summary>
    float NH4ClOutPian;
    float NH4ClInPian;

    public GameObject gmeYouMa;
    public GameObject buttonCXSY;

    string strHint;
    string strStep2;
    string strStep3;
    string strStep4;
    string strStep5;
    string strBuZhou2;
    string strBuZhou3;
    string strBuZhou4;
    string strBuZhou5;
    bool showTiShi = false;

    void Awake()
    {
        Scene scene = SceneManager.GetActiveScene();

        // Must run before Start, which reads languagesDic.
        Lab3D.LoadLanguages(scene.name);
        Lab3D.environmentQiTi = "二氧化碳";
    }
    void Start () {

        Lab3D.currentSceneName = "chmExp_042";
        Lab3D.currentSceneNotesName = "chmExp_042" + Lab3D.languageStr;
        strStep2 = Lab3D.languagesDic["chm_study_042_TiShi_Step2"];
        strStep3 = Lab3D.languagesDic["chm_study_042_TiShi_Step3"];
        strStep4 = Lab3D.languagesDic["chm_study_042_TiShi_Step4"];
        Lab3D.currentSceneTitleName = "chmExp_042";
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        strBuZhou2 = Lab3D.languagesDic["chm_study_TiShi_Buzhou2"];
        strHint = Lab3D.languagesDic["chm_study_042_TiShi_Hint"];
        Lab3D.titleNamePY = "chm_study_042_Title";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.26f, -0.62f);

        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.22f, 0);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);

        strBuZhou3 = Lab3D.languagesDic["chm_study_042_TiShi_Step4_BuZhou"];
        strStep5 = Lab3D.languagesDic["chm_study_042_TiShi_Step5"];
        strBuZhou4 = Lab3D.languagesDic["chm_study_042_TiShi_Step4_BuZhou"];
        strBuZhou5 = Lab3D.languagesDic["chm_study_042_TiShi_Step5_BuZhou"];

        // Matches by GameObject reference, so any field with no matching lab object stays null,
        // and Update dereferences labShaoBei and labBoLiPian every frame.
        foreach (var item in Lab3D.labObjs)
        {
            
            if (item.gmeObj == gmeGuangKouPing1)
            {
                labGuangKouPing1 = item as LabObjectChem;
                // AddYP takes an amount, while AddYP_By_ml below takes millilitres.
                labGuangKouPing1.chemContainer.AddYP("S", 0.2f);
                labGuangKouPing1.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = item as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml("HCl", 50f);
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                labShiJiPingDiGuan1 = item as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml("NH3.H2O", 2f);
            }
            else if (item.gmeObj == gmeGuangKouPing2)
            {
                labGuangKouPing2 = item as LabObjectChem;
                labGuangKouPing2.chemContainer.AddYP("NH4Cl", 0.8f);
                labGuangKouPing2.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;
                labShaoBei.chemContainer.isDissolving = true;
                // Adds the Fe1 entry, looked up by name. With auto reaction off and speed 0,
                // nothing reacts until jiaoBanTest or the attach step in Update sets fanYingSpeed.
                labShaoBei.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("Fe1")]);
                labShaoBei.chemContainer.isAutoFanYing = false;
                labShaoBei.chemContainer.fanYingSpeed = 0;
                labShaoBei.isMenuEnable = false;
                boLiBangJiaoBan = Lab3D.GetChildGameObjectByName(gmeShaoBei, "boLiBangJiaoBan");
            }
            else if (item.gmeObj == gmeYanBo)
            {
                // Hides every menu entry from index 2 upward, leaving the first two usable.
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                }

                labYanBo = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeBoLiBang)
            {
                labBoLiBang = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeBoLiPian)
            {
                labBoLiPian = item as LabObjectChem;
            }
        }

        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["chm_study_TiShi_Restart"];
        
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_study_042_TiShi_Step1"],
            Lab3D.languagesDic["chm_study_042_TiShi_Buzhou1"]);
    }

    // Update is called once per frame
    void Update()
    {
        // YanMoTest runs first, so a hasYanMo set this frame already counts for the step 2 check
        // below.
        YanMoTest();
        jiaoBanTest();
        JiaoTouCtr();

        // GetYPIndex returns -1 when the substance is absent, so each lookup is guarded before
        // indexing yp_zhiliang or yp_mol.
        if (labShaoBei.chemContainer.GetYPIndex("S") != -1)
        {
            if (labShaoBei.chemContainer.yp_zhiliang[labShaoBei.chemContainer.GetYPIndex("S")] > 19.5f)
            {
                if (hasYanMo && istate == 0)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                    istate = 1;
                }
            }
        }

        // Needs HCl in labBoLiPian and at least one linked object.
        if (labBoLiPian.chemContainer.GetYPIndex("HCl") != -1 && labBoLiPian.linkedBys.Count > 0)
        {
            // Moves from 1 to 2 and shows step 3. The step 4 check below can then pass in the same
            // frame.
            if (istate == 1)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                istate = 2;
            }
            if (istate == 2 && labShaoBei.chemContainer.GetYPIndex("NH4Cl") != -1)
            {
                if (labShaoBei.chemContainer.yp_zhiliang[labShaoBei.chemContainer.GetYPIndex("NH4Cl")] > 9.5f)
                {
                    _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
                    istate = 3;
                }
            }
            if (labShaoBei.chemContainer.GetYPIndex("NH4+") != -1)
            {
                // Counts as level when the y positions differ by under 0.002.
                if (Mathf.Abs(gmeBoLiPian.transform.position.y - gmeShaoBei.transform.position.y) < 0.002f)
                {
                    NH4ClInPian = labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("NH4+")];
                }
                else
                {
                    NH4ClOutPian = labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("NH4+")];
                }
            }
        }
        else if (labShaoBei.chemContainer.GetYPIndex("NH4+") != -1)
        {
            NH4ClOutPian = labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("NH4+")];
        }

        // Example: a level reading of 0.05 mol and another of 0.03 mol differ by 0.02, which is
        // over 0.01, so the attach runs. The parent check below limits this to once, because the
        // first pass sets the parent.
        if (NH4ClInPian - NH4ClOutPian > 0.01f)
        {
            if (gmeBoLiPian.transform.parent == null)
            {
                gmeBoLiPian.transform.parent = gmeShaoBei.transform;
                // The trigger collider and the removed Rigidbody stop physics from pushing the
                // parented object away from gmeShaoBei.
                labBoLiPian.gmeObj.GetComponent<BoxCollider>().isTrigger = true;
                Destroy(gmeBoLiPian.GetComponent<Rigidbody>());
                Lab3D.RemoveLinkTos(labBoLiPian, true);
                labBoLiPian.linkToPropertys.RemoveAt(0);
                labShaoBei.isUseGravity = false;
                labShaoBei.isKinematic = false;
                labShaoBei.limitMinPosition = new Vector3(
                        Lab3D.labScene.desktopMin.x + 0.02f,
                        Lab3D.labScene.desktopMin.y + 0.006f,
                        Lab3D.labScene.desktopMin.z + 0.02f);
                boLiBangJiaoBan.SetActive(false);
                // jiaoBanTest parks labBoLiBang at y = 1000, so this brings it back to (-0.226, 0,
                // 0).
                if (labBoLiBang.gmeObj.transform.position.y > 100)
                {
                    labBoLiBang.gmeObj.transform.position = new Vector3(-0.226f, 0, 0);
                }
                // Restarts the reaction at 0.1, below the 0.5 and 1 that jiaoBanTest sets.
                labShaoBei.chemContainer.fanYingSpeed = 0.1f;
                _MessageTiShi_S._instance.ShowMessage(strStep5, strBuZhou5);
            }
        }

        // The warning check below needs NH4+ present.
        if (labShaoBei.chemContainer.GetYPIndex("NH4+") == -1)
        {
            return;
        }
        // Only fires for NH4+ between 0.01 and 0.015 mol.
        if (labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("NH4+")] > 0.01f
            && labShaoBei.chemContainer.yp_mol[labShaoBei.chemContainer.GetYPIndex("NH4+")] < 15 * 1e-3)
        {
            if (showTiShi)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint, 0, 100);
                showTiShi = false;
            }
        }
    }

    /// <summary>
    /// 游码
    /// </summary>
    void YouMaCtr()
    {
        // Acts only while gmeYouMa is in the Obj_Drag layer and mouseState is None. It then snaps
        // any local x above 0.075 to 0.085.
        if (gmeYouMa.layer != LayerMask.NameToLayer("Obj_Drag"))
        {
            return;
        }
        if (Lab3D.mouseState != MouseState.None)
        {
            return;
        }
        if (gmeYouMa.transform.localPosition.x > 0.075f)
        {
            gmeYouMa.transform.localPosition = new Vector3(0.085f, gmeYouMa.transform.localPosition.y, gmeYouMa.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 焦头
    /// </summary>
    void JiaoTouCtr()
    {
        // Acts only while gmeShiJiPingDiGuan1 is in the Obj_Drag layer and the mouse state is
        // None.
        if (gmeShiJiPingDiGuan1.layer != LayerMask.NameToLayer("Obj_Drag"))
        {
            return;
        }
        if (Lab3D.mouseState != MouseState.None)
        {
            return;
        }
        // Example: a dropper at x 0.31 and gmeBoLiPian at x 0.30 differ by 0.01, under 0.025. If
        // the dropper is also less than 0.1 higher, its x is set to 0.30. Positions below
        // gmeBoLiPian give a negative difference, so they pass the height test too.
        if (Mathf.Abs(gmeShiJiPingDiGuan1.transform.position.x - gmeBoLiPian.transform.position.x) < 0.025f)
        {
            if (gmeShiJiPingDiGuan1.transform.position.y - gmeBoLiPian.transform.position.y < 0.1f)
            {
                gmeShiJiPingDiGuan1.transform.position = new Vector3(gmeBoLiPian.transform.position.x, gmeShiJiPingDiGuan1.transform.position.y, gmeShiJiPingDiGuan1.transform.position.z);
            }
        }
    }

    public void CXSY()
    {
        // Clears links and resets Lab3D state before reloading the scene named in Start.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    void YanMoTest()
    {
        // Sets hasYanMo only when labYanBo reacts faster than 1 and already holds NH4+.
        if (labYanBo.chemContainer.fanYingSpeed > 1)
        {
            if (labYanBo.chemContainer.GetYPIndex("NH4+") == -1)
            {
                return;
            }
            hasYanMo = true;
        }
    }

    void jiaoBanTest()
    {
        LabObjectChem targetObj1 = null;
        float disTemp;
        // Finds which container the tip of labBoLiBang is in; the distance output is not used.
        targetObj1 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labBoLiBang, gmeBoLiBang.transform.position, out disTemp);
        if (targetObj1 == null)
        {
            return;
        }
        if (targetObj1 != labShaoBei)
        {
            return;
        }
        // Stirring starts only when labShaoBei holds solids. It shows boLiBangJiaoBan, clears
        // ShowLine.UseObj if it points at labBoLiBang, and parks labBoLiBang at y = 1000.
        if (labShaoBei.chemContainer.all_guti_tiji > 0)
        {
            boLiBangJiaoBan.SetActive(true);
            if (ShowLine.UseObj == labBoLiBang.gmeObj)
            {
                ShowLine.UseObj = null;
            }

            labBoLiBang.gmeObj.transform.position = new Vector3(0, 1000, 0);
            labShaoBei.labRongQi.isJiaoBan = true;

            // Stirring runs at 0.5 before hasYanMo is set and at 1 after.
            if (hasYanMo==false)
            {
                labShaoBei.chemContainer.fanYingSpeed = 0.5f;
                return;
            }
            labShaoBei.chemContainer.fanYingSpeed = 1;
        }
    }

}
