/*
 * Runs a Unity chemistry scene that links the inspector GameObjects to their entries in
 * Lab3D.labObjs, sets the camera and localized text in Start, and one second later puts NaOH and
 * NaCl_s into the two YaSuoQiPing containers and fills both ShiGuan tubes with water. Each frame,
 * FanYin runs on both tubes: it adds water while an inverted, unsealed tube sits inside the
 * ShuiCao bounds, and plays particle effects while NaCl_s and NaOH are both present. The timers it
 * advances raise fanYingSpeed. Linking the ShiGuanTao, or placing a tube right at it, sets that
 * speed back to zero. LateUpdate clamps tube height and places the gmeShuiWei marker after
 * movement for the frame is done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_049_S : MonoBehaviour
{
    public GameObject gmeShiGuan1;
    public GameObject gmeShiGuan2;
    public GameObject gmeShuiCao;
    public GameObject gmeYaSuoQiPing1;
    public GameObject gmeYaSuoQiPing2;
    public GameObject gmeShiGuanTao;

    private LabObjectChem labShiGuan1;
    private LabObjectChem labShiGuan2;
    private LabObject labShuiCao;
    private LabObjectChem labYaSuoQiPing1;
    private LabObjectChem labYaSuoQiPing2;
    private LabObject labShiGuanTao;

    private GameObject gmeShuiWei_ShiGuan1;
    private GameObject gmeShuiWei_ShiGuan2;

    /// <summary>
    /// Per-tube time, advanced by FanYin only while that tube holds both NaCl_s and NaOH.
    /// </summary>
    private float timer1 = 0;
    private float timer2 = 0;
    /// <summary>
    /// Shared time, advanced only in frames where both tubes report true from FanYin.
    /// </summary>
    private float timer;
    private int istate = 0;
    /// <summary>
    /// Cleared once ShiGuanTao is linked to a chem object; from then on hint2 is no longer shown.
    /// </summary>
    private bool showTishi = true;

    public GameObject buttonCXSY;

    private string step2;
    private string content2;
    private string hint1;
    private string hint2;
    /// <summary>
    /// hint1 is shown only while this equals 1; it then moves to 2, so that warning fires once.
    /// </summary>
    private int hintState;
    
    private void Awake()
    {
        // Loads the language table in Awake, because Start reads Lab3D.languagesDic.
        Lab3D.LoadLanguages("chm_gao_049");
    }

    void Start()
    {
        //########## SET CAMERA START ##########
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.32f, -0.72f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.26f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        //########## SET CAMERA END ##########

        Lab3D.labScene.backGroundColor1 = new Color(80 / 255.0f, 80 / 255.0f, 80 / 255.0f, 255 / 255.0f);
        // Index 1 matches the initCameraPosition1, initLookAtPosition1 and initfieldOfView1 values
        // assigned just above.
        Lab3D.labScene.initCamrea(GameObject.Find("ARCamera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "chm_gao_049";
        Lab3D.currentSceneTitleName = "SY049";
        Lab3D.currentSceneNotesName = "notes";
        Lab3D.titleNamePY = "chm_gao_049_titleName";

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan1)
            {                
                labShiGuan1 = labObj as LabObjectChem;
                // Speed 0 with auto reaction off keeps the tube inert until Update raises
                // fanYingSpeed.
                labShiGuan1.chemContainer.fanYingSpeed = 0;
                labShiGuan1.chemContainer.isAutoFanYing = false;
                labShiGuan1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("NaCl_aq")]);

                gmeShuiWei_ShiGuan1 = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "gmeShuiWei");
            }
            else if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;
                labShiGuan2.chemContainer.fanYingSpeed = 0;
                labShiGuan2.chemContainer.isAutoFanYing = false;
                labShiGuan2.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("NaCl_aq")]);

                gmeShuiWei_ShiGuan2 = Lab3D.GetChildGameObjectByName(gmeShiGuan2, "gmeShuiWei");
            }
            else if (labObj.gmeObj == gmeShuiCao)
            {
                labShuiCao = labObj;

                labShuiCao.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeYaSuoQiPing1)
            {
                labYaSuoQiPing1 = labObj as LabObjectChem;

                labYaSuoQiPing1.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeYaSuoQiPing2)
            {
                labYaSuoQiPing2 = labObj as LabObjectChem;

                labYaSuoQiPing2.isMenuEnable = false;
            }
            else if (labObj.gmeObj == gmeShiGuanTao)
            {
                labShiGuanTao = labObj;

                labShiGuanTao.isMenuEnable = false;
            }
        }

        // The one-second delay means Update runs for several frames against the unfilled
        // containers; FanYin just reports false then.
        Invoke("TianChongYP", 1.0f);

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["notesTitle"], Lab3D.languagesDic["notesContent"]);

        Lab3D.mouseState = MouseState.None;

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["buttonCXSY"];

        step2 = Lab3D.languagesDic["step2"];
        content2 = Lab3D.languagesDic["content2"];
        hint1 = Lab3D.languagesDic["hint1"];
        hint2 = Lab3D.languagesDic["hint2"];
    }

    void LateUpdate()
    {
        LimitShiGuanPos(labShiGuan1, gmeShuiWei_ShiGuan1);
        LimitShiGuanPos(labShiGuan2, gmeShuiWei_ShiGuan2);
    }


    // Update is called once per frame
    void Update()
    {
        // Both calls always run, so each tube's timer and effects update every frame; the results
        // are combined later with a non-short-circuit &.
        bool f1 = FanYin(labShiGuan1, ref timer1);
        bool f2 = FanYin(labShiGuan2, ref timer2);

        // For example, after about 10 s in which both tubes react, both speeds become 0.005. A
        // tube reacting alone needs its own timer past 200 s.
        if (timer > 10)
        {
            labShiGuan1.chemContainer.fanYingSpeed = 0.005f;

            labShiGuan2.chemContainer.fanYingSpeed = 0.005f;
        }

        if (timer1 > 200)
        {
            labShiGuan1.chemContainer.fanYingSpeed = 0.005f;
        }

        if (timer2 > 200)
        {
            labShiGuan2.chemContainer.fanYingSpeed = 0.005f;
        }

        // Runs after the speed raises above, so a tube at the ShiGuanTao ends the frame at speed
        // 0. FanYin then sees 0 on the next frame and pauses the effects.
        CheckShiGuan(labShiGuan1);
        CheckShiGuan(labShiGuan2);

        // More than one link is needed. Every linked object that casts to LabObjectChem is
        // stopped, and the other links yield null and are skipped.
        if (labShiGuanTao.linkedTos.Count > 1)
        {
            foreach (Lab3D.LinkedTo linkedTo in labShiGuanTao.linkedTos)
            {
                LabObjectChem test = Lab3D.FindLabObjectByGuid(linkedTo.guid) as LabObjectChem;

                if (test != null)
                {
                    test.chemContainer.fanYingSpeed = 0;

                    showTishi = false;

                    if (hintState == 1)
                    {
                        WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);

                        hintState = 2;
                    }
                }
            }
        }

        if (f1 & f2)
        {
            timer += Time.deltaTime;

            // Repeated every frame while both tubes react.
            _MessageTiShi_S._instance.ShowMessage(step2, content2);

            if (labShiGuanTao.linkedTos.Count <= 1 && showTishi)
            {
                WaringMessage._instance.ShowWarningMesssage(hint2, 0, 3f);
            }
        }
    }

    public void CXSY()
    {
            // Links and Lab3D state are reset first so the reloaded scene, named in Start, begins
            // clean.
            Lab3D.RemoveAllLinkeds();
            Lab3D.Init1();
            SceneManager.LoadScene(Lab3D.currentSceneName);
    }


    private void TianChongYP()
    {
        // Containers are emptied before adding, so each ends with exactly one portion of its
        // solid.
        labYaSuoQiPing1.chemContainer.ClearYP();
        labYaSuoQiPing2.chemContainer.ClearYP();

        labYaSuoQiPing1.chemContainer.AddYP("NaOH", 1);
        labYaSuoQiPing2.chemContainer.AddYP("NaCl_s", 1);

        // Both tubes are refilled from empty, see ZhuShui.
        ZhuShui(labShiGuan1);
        ZhuShui(labShiGuan2);
    }

    private void CheckShiGuan(LabObjectChem labShiGuan)
    {
        // Matches a tube within 0.008 of ShiGuanTao in x and from 0.03 below to 0.01 above it in
        // y. For example, with ShiGuanTao at y 0.10, a tube at y 0.085 gives -0.015 and is
        // stopped.
        if (Mathf.Abs(labShiGuan.gmeObj.transform.position.x - gmeShiGuanTao.transform.position.x) < 0.008f)
            if (labShiGuan.gmeObj.transform.position.y - gmeShiGuanTao.transform.position.y > -0.03f)
            {
                if (labShiGuan.gmeObj.transform.position.y - gmeShiGuanTao.transform.position.y < 0.01f)
                {
                    labShiGuan.chemContainer.fanYingSpeed = 0;
                }
            }
    }

    private bool FanYin(LabObjectChem labobj, ref float timer)
    {
        bool f1 = false;

        if (labobj.labRongQi.isDaoZhi)
        {
            // The GongDaoJia child's world position is moved into ShuiCao's local space, so the
            // box test below follows ShuiCao's position, rotation and scale.
            Vector3 localPos = labShuiCao.gmeObj.transform.InverseTransformPoint(Lab3D.GetChildGameObjectByName(labobj.gmeObj, "GongDaoJia").transform.position);

            // Box in ShuiCao local units: below y 0.056, x within ±0.092, z within ±0.063.
            if (localPos.y < 0.056f && localPos.x > -0.092f && localPos.x < 0.092f && localPos.z > -0.063f && localPos.z < 0.063f)
            {
                labobj.labRongQi.isDaoZhiAndInWater = true;

                // Water enters only if the container is not sealed and its pressure is below
                // standard atmospheric 101325 Pa. At 1 ml times deltaTime this is about 1 ml per
                // second, or about 0.0167 ml per frame at 60 fps.
                if (!labobj.chemContainer.isMiFeng && labobj.chemContainer.fPa < 101325f)
                {
                    labobj.chemContainer.AddYP_By_ml("H2O", 1 * Time.deltaTime);
                }
            }
            else
            {
                labobj.labRongQi.isDaoZhiAndInWater = false;
            }
        }
        else
        {
            labobj.labRongQi.isDaoZhiAndInWater = false;
        }

        // Looked up by child name on every call, so each tube prefab needs children named
        // Alkali_Front, SuiPian and RongRong.
        ParticleSystem particleSystem1 = Lab3D.GetChildGameObjectByName(labobj.gmeObj, "Alkali_Front").GetComponent<ParticleSystem>();
        ParticleSystem particleSystem2 = Lab3D.GetChildGameObjectByName(labobj.gmeObj, "SuiPian").GetComponent<ParticleSystem>();
        ParticleSystem[] particleSystems1 = Lab3D.GetChildGameObjectByName(labobj.gmeObj, "RongRong").GetComponentsInChildren<ParticleSystem>();

        // Each index is checked against -1 before yp_zhiliang is read, and a mass above 0.00001
        // counts as present.
        if (labobj.chemContainer.GetYPIndex("NaCl_s") != -1
            && labobj.chemContainer.yp_zhiliang[labobj.chemContainer.GetYPIndex("NaCl_s")] > 0.00001f
            && labobj.chemContainer.GetYPIndex("NaOH") != -1
            && labobj.chemContainer.yp_zhiliang[labobj.chemContainer.GetYPIndex("NaOH")] > 0.00001f)
        {
            timer += Time.deltaTime;

            f1 = true;

            // Hides the tube's first menu entry while the reaction condition holds.
            labobj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;

            if (labobj.chemContainer.fanYingSpeed != 0)
            {
                // Effects step up with the NaOH_glass amount. Above 0.0003 mol the RongRong
                // systems play, plus SuiPian if the tube is in water. Above 0.0005 mol
                // Alkali_Front plays as well.
                if (labobj.chemContainer.GetYPIndex("NaOH_glass") != -1
                    && labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NaOH_glass")] > 0.0003f)
                {
                    for (int i1 = 0; i1 < particleSystems1.Length; i1++)
                    {
                        if (!particleSystems1[i1].isPlaying)
                        {
                            particleSystems1[i1].Play();
                        }
                    }

                    if (labobj.labRongQi.isDaoZhiAndInWater)
                    {
                        if (!particleSystem2.isPlaying)
                        {
                            particleSystem2.Play();
                        }
                    }
                    else if (particleSystem2.isPlaying)
                    {
                        particleSystem2.Stop();
                    }

                    if (labobj.chemContainer.yp_mol[labobj.chemContainer.GetYPIndex("NaOH_glass")] > 0.0005f)
                    {
                        if (!particleSystem1.isPlaying)
                        {
                            particleSystem1.Play();
                        }
                    }
                }
            }
            else
            {
                // At zero speed, Pause freezes RongRong and Alkali_Front in their current state,
                // while SuiPian is stopped.
                for (int i1 = 0; i1 < particleSystems1.Length; i1++)
                {
                    particleSystems1[i1].Pause();
                }

                particleSystem1.Pause();
                particleSystem2.Stop();
            }
        }
        else
        {
            for (int i1 = 0; i1 < particleSystems1.Length; i1++)
            {
                particleSystems1[i1].Pause();
            }

            particleSystem1.Pause();
            particleSystem2.Stop();
        }

        // Last guard: SuiPian stops whenever the tube is out of the water, whichever branch ran
        // above.
        if (!labobj.labRongQi.isDaoZhiAndInWater)
        {
            particleSystem2.Stop();
        }

        return f1;
    }

    void LimitShiGuanPos(LabObjectChem labShiGuan, GameObject gmeShuiWei)
    {
        // Inside ±0.096 of ShuiCao in x, the tube cannot drop below world y 0.005; z is not
        // checked.
        if (labShiGuan.gmeObj.transform.position.x < gmeShuiCao.transform.position.x + 0.096f
            && labShiGuan.gmeObj.transform.position.x > gmeShuiCao.transform.position.x - 0.096f
            && labShiGuan.gmeObj.transform.position.y < 0.005f)
        {
            labShiGuan.gmeObj.transform.position = new Vector3(labShiGuan.gmeObj.transform.position.x, 0.005f, labShiGuan.gmeObj.transform.position.z);
        }

        // The marker shows only for an upright tube holding more than 0.2 of liquid. fMaxV is
        // scaled by 1e6 onto liquidV's scale, and the remaining room must exceed 1.
        if (labShiGuan.chemContainer.liquidV > 0.2
            && labShiGuan.chemContainer.fMaxV * 1e6 - labShiGuan.chemContainer.liquidV > 1
            && !labShiGuan.labRongQi.isDaoZhi)
        {
            gmeShuiWei.SetActive(true);

            // Marker x is set to 0 and y to the liquid cut plane height, while z is kept.
            gmeShuiWei.transform.localPosition = new Vector3(0, labShiGuan.labRongQi.cutPlanePosition.y, gmeShuiWei.transform.localPosition.z);
        }
        else
        {
            gmeShuiWei.SetActive(false);
        }
    }

    void ZhuShui(LabObjectChem labObj)
    {
        labObj.chemContainer.ClearYP();

        ChemYP chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("H2O")];

        // Takes column 1 of the last HVStep row less 0.1. For example, a last value of 20.1 gives
        // 20.0, and with a fenziliang of 18 AddYP receives about 1.11.
        float v1 = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] - 0.1f;

        labObj.chemContainer.AddYP("H2O", v1 / chemYP.fenziliang);

        // Runs after the water is added, so it acts on the new contents.
        LabRongQi.ToStandardAPGasDX(labObj.chemContainer);

        labObj.labRongQi.isReDrawAll = true;
    }
}
