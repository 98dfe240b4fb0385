/*
 * Runs one chemistry lab scene as a forward-only state machine over the shared `state` field.
 * Start binds each Inspector object to its LabObject, fills the bottles and droppers with fixed
 * reagent amounts, and hides the bath and chromatography visuals under gmeLvZhiTiao. Update then
 * checks the liquid on gmeLvZhiTiao: first its dose count and CuCl2/FeCl3 mole ratio, then an
 * HCl-type link, then where marker points sit relative to labShiGuan2. Apart from `state`, it also
 * animates the chromatography bands whenever the link and position conditions hold. A failed check
 * sets isNeedCXSY, which freezes Update until CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class chm_gao_121_S : MonoBehaviour
{
    /// <summary>
    /// Start pairs each of these with its LabObject by comparing gmeObj references against
    /// Lab3D.labObjs, so a field that matches no entry leaves its wrapper null.
    /// </summary>
    public GameObject gmeShiJiPing1, gmeShiJiPingDiGuan1, gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3
        , gmeShiJiPing4, gmeShiJiPingDiGuan4, gmeShiJiPing5, gmeShiJiPingDiGuan5, gmeShiGuan1, gmeShiGuan2, gmeLvZhiTiao
        , gmeXiangPiSai, gmeMaoXiGuan;
    /// <summary>
    /// Filled with `as` casts in Start, so an entry that is not a LabObjectChem yields null here.
    /// </summary>
    LabObjectChem labShiJiPing1, labShiJiPingDiGuan1, labShiJiPing2, labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3, labShiJiPing4, labShiJiPingDiGuan4
        , labShiJiPing5, labShiJiPingDiGuan5, labShiGuan1, labShiGuan2, labLvZhiTiao;
    LabObject labXiangPiSai;
    /// <summary>
    /// Moves only forward (0 → 1 → 2 → 3); nothing in this class lowers it, so only the reload in
    /// CXSY starts over.
    /// </summary>
    int state = 0;
    //水浴加熱
    GameObject gmeYeBan, gmeRongZhi;
    Material materialRongZhi;
    GameObject gmeShuiBan;

    //催化劑層析
    GameObject gmeCengXi, gmeFeCl3, gmeCuCl2;
    bool isNeedCXSY = false;
    bool isTipCatalyst = false, isTipWaiting = false;
    /// <summary>
    /// Reagent slot indices, found lazily: while a value is -1, Update calls GetYPIndex again each
    /// frame until the reagent shows up in the container.
    /// </summary>
    int index_FeCl3 = -1, index_CuCl2 = -1, index_CH3COCH3 = -1, index_HCl = -1;

    private void Awake()
    {
        // Set in Awake so that the environment and language table are ready before any Start that
        // reads them.
        Lab3D.environmentQiTi = (int)EnvironmentQiTi.Yin;
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    void Start()
    {
        // These camera defaults must be set before initCamrea at the end of this block applies
        // them.
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.22f, 0);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.28f, -0.65f);
        Lab3D.labScene.initfieldOfView1 = 60;

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);

        Lab3D.labScene.initCamrea(GameObject.Find("UI Camera").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "24.氯化鐵、氯化銅(催化劑)、丙酮與氯化氫反應製備丙酮製醫藥中間體(7122001A)";
        Lab3D.currentSceneTitleName = "氯化鐵、氯化銅（催化劑）、丙酮與氯化氫反應製備丙酮製醫藥中間體";
        Lab3D.currentSceneNotesName = "24.氯化鐵、氯化銅(催化劑)、丙酮與氯化氫反應製備丙酮製醫藥中間體(實驗教材2021.06.08).doc";
        Lab3D.titleNamePY = "";

        //实例化试剂瓶
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiJiPing1)
            {
                labShiJiPing1 = item as LabObjectChem;
                labShiJiPing1.chemContainer.AddYP_By_ml(YaoPinName.H2O, 50.0f);
                labShiJiPing1.chemContainer.AddYP_By_g(YaoPinName.FeCl3, 91.8f);
                labShiJiPing1.labRongQi.speedXiShuQD = 5;//加快收集氣體和液體的速度
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan1)
            {
                // Each dropper holds 1/25 of its bottle's dose, e.g. 91.8 g / 25 = 3.672 g FeCl3
                // and 50 ml / 25 = 2 ml water; the HCl dropper instead uses 0.006 against 0.3 with
                // 1 ml water.
                labShiJiPingDiGuan1 = item as LabObjectChem;
                labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(YaoPinName.H2O, 2);
                labShiJiPingDiGuan1.chemContainer.AddYP_By_g(YaoPinName.FeCl3, 3.672f);
            }
            else if (item.gmeObj == gmeShiJiPing2)
            {
                labShiJiPing2 = item as LabObjectChem;
                labShiJiPing2.chemContainer.AddYP_By_ml(YaoPinName.H2O, 50.0f);
                labShiJiPing2.chemContainer.AddYP_By_g(YaoPinName.CuCl2, 36.5f);
                labShiJiPing2.labRongQi.speedXiShuQD = 2;//加快收集氣體和液體的速度
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan2)
            {
                labShiJiPingDiGuan2 = item as LabObjectChem;
                labShiJiPingDiGuan2.chemContainer.AddYP_By_g(YaoPinName.CuCl2, 1.46f);
                labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(YaoPinName.H2O, 2);
            }
            else if (item.gmeObj == gmeShiJiPing3)
            {
                labShiJiPing3 = item as LabObjectChem;
                labShiJiPing3.chemContainer.AddYP_By_ml(YaoPinName.CH3COCH3, 50.0f);
                labShiJiPing3.labRongQi.speedXiShuQD = 2;//加快收集氣體和液體的速度
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan3)
            {
                labShiJiPingDiGuan3 = item as LabObjectChem;
                labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(YaoPinName.CH3COCH3, 2);
            }
            else if (item.gmeObj == gmeShiJiPing4)
            {
                labShiJiPing4 = item as LabObjectChem;
                labShiJiPing4.chemContainer.AddYP_By_ml(YaoPinName.H2O, 50.0f);
                labShiJiPing4.chemContainer.AddYP(YaoPinName.HCl, 0.3f);
                labShiJiPing4.labRongQi.speedXiShuQD = 2;//加快收集氣體和液體的速度
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan4)
            {
                labShiJiPingDiGuan4 = item as LabObjectChem;
                labShiJiPingDiGuan4.chemContainer.AddYP(YaoPinName.HCl, 0.006f);
                labShiJiPingDiGuan4.chemContainer.AddYP_By_ml(YaoPinName.H2O, 1);
            }
            else if (item.gmeObj == gmeShiJiPing5)
            {
                labShiJiPing5 = item as LabObjectChem;
                labShiJiPing5.chemContainer.AddYP_By_ml(YaoPinName.AgNO3, 50.0f);
                labShiJiPing5.labRongQi.speedXiShuQD = 2;//加快收集氣體和液體的速度
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan5)
            {
                labShiJiPingDiGuan5 = item as LabObjectChem;
                labShiJiPingDiGuan5.chemContainer.AddYP_By_ml(YaoPinName.AgNO3, 2);
            }
            else if (item.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = item as LabObjectChem;
                // Both test tubes have their menus turned off.
                labShiGuan1.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = item as LabObjectChem;
                labShiGuan2.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeLvZhiTiao)
            {
                labLvZhiTiao = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeXiangPiSai)
            {
                labXiangPiSai = item;
            }
        }
        _MessageTiShi_S._instance.ShowMessage("溫馨提示", "點擊錐形瓶口，可將試劑倒入其中進行反應");

        Lab3D.mouseState = 0;

        // Relies on child order under WatherBath: child 0 is the tinted solution, child 1 the
        // water surface. Reading `.material` gives a per-renderer copy, so recolouring affects
        // only this mesh.
        gmeYeBan = Lab3D.GetChildGameObjectByName(gmeLvZhiTiao, "WatherBath");
        gmeRongZhi = gmeYeBan.transform.GetChild(0).gameObject;
        materialRongZhi = gmeRongZhi.GetComponent<MeshRenderer>().material;
        gmeShuiBan = gmeYeBan.transform.GetChild(1).gameObject;
        gmeShuiBan.SetActive(false);
        // The band children are likewise taken by index: child 0 is the FeCl3 band, child 1 the
        // CuCl2 band.
        gmeCengXi = Lab3D.GetChildGameObjectByName(gmeLvZhiTiao, "CengXi_");
        gmeFeCl3 = gmeCengXi.transform.GetChild(0).gameObject;
        gmeCuCl2 = gmeCengXi.transform.GetChild(1).gameObject;
        gmeCengXi.SetActive(false);
        gmeYeBan.SetActive(false);
        // Probe point: state 2 and the band animation test which container this point lies in.
        gmeDot = Lab3D.GetChildGameObjectByName(gmeLvZhiTiao, "Dot");
    }

    // Update is called once per frame
    void Update()
    {
        // Once a failure warning is shown, all per-frame checks stop until the scene is
        // reloaded by CXSY.
        if (isNeedCXSY)
        {
            return;
        }

        // CuCl2 and FeCl3 are looked up on the strip container, CH3COCH3 and HCl on labShiGuan2.
        if (index_CuCl2 == -1)
        {
            index_CuCl2 = labLvZhiTiao.chemContainer.GetYPIndex(YaoPinName.CuCl2);
        }
        if (index_FeCl3 == -1)
        {
            index_FeCl3 = labLvZhiTiao.chemContainer.GetYPIndex(YaoPinName.FeCl3);
        }
        if (index_CH3COCH3 == -1)
        {
            index_CH3COCH3 = labShiGuan2.chemContainer.GetYPIndex(YaoPinName.CH3COCH3);
        }
        if (index_HCl == -1)
        {
            index_HCl = labShiGuan2.chemContainer.GetYPIndex(YaoPinName.HCl);
        }

        // State 0 acts only once the strip container holds some liquid; with none, nothing
        // happens.
        if (state == 0 && labLvZhiTiao.chemContainer.all_yeti_tiji > 0)
        {
            if (!gmeYeBan.activeSelf)
            {
                gmeYeBan.SetActive(true);
            }
            if (!gmeRongZhi.activeSelf)
            {
                gmeRongZhi.SetActive(true);
            }

            // Both catalysts are present, so the mix is judged now; with only one, the else branch
            // tints the liquid and prompts.
            if (index_CuCl2 != -1 && index_FeCl3 != -1)
            {
                // Accept the total only when it is (almost) an exact multiple of 0.0347, i.e.
                // whole doses; a float remainder just below 0.0347 also counts as whole doses.
                if (labLvZhiTiao.chemContainer.all_yeti_tiji % 0.0347f < 0.00001f || 0.0347f - labLvZhiTiao.chemContainer.all_yeti_tiji % 0.0347f < 0.00001f)
                {
                    // Checked before the dose count, so a wrong ratio fails even at one or two
                    // doses. The bounds are exclusive, so a ratio of exactly 0.5 also fails.
                    if (labLvZhiTiao.chemContainer.yp_mol[index_CuCl2] / labLvZhiTiao.chemContainer.yp_mol[index_FeCl3] > 0.47f
                        && labLvZhiTiao.chemContainer.yp_mol[index_CuCl2] / labLvZhiTiao.chemContainer.yp_mol[index_FeCl3] < 0.5f)
                    {
                        // Doses = round(total / 0.0347). For example, 0.1041 gives 3 and advances
                        // to state 1, while 0.1388 gives 4 and fails. A total of 0.0694 gives 2,
                        // matches no branch, and so leaves state 0 waiting for more liquid.
                        if (Mathf.Round(labLvZhiTiao.chemContainer.all_yeti_tiji / 0.0347f) >= 3f && Mathf.Round(labLvZhiTiao.chemContainer.all_yeti_tiji / 0.0347f) < 4f)
                        {
                            state = 1;
                            _MessageTiShi_S._instance.ShowMessage("溫馨提示", "移動錐形瓶到水浴鍋，等待一段時間");
                            // Lets the strip stand in the bath only after a correct mix.
                            labLvZhiTiao.gmeObj.GetComponent<CengXiZhiTiao>().canStand = true;
                        }
                        else if (Mathf.Round(labLvZhiTiao.chemContainer.all_yeti_tiji / 0.0347f) >= 4f)
                        {
                            isNeedCXSY = true;
                            WaringMessage._instance.ShowWarningMesssage("反應失敗，請重新開始實驗", 0, 4);
                        }
                    }
                    else
                    {
                        isNeedCXSY = true;
                        WaringMessage._instance.ShowWarningMesssage("催化劑使用不當，請重新開始實驗", 0, 4);
                    }
                }
                else
                {
                    isNeedCXSY = true;
                    WaringMessage._instance.ShowWarningMesssage("反應失敗，請重新開始實驗", 0, 4);
                }
            }
            else
            {
                // With just one catalyst, the solution colour shows which one it is. With neither
                // (other liquid only), the solution mesh is hidden and the water surface is shown
                // instead.
                if (index_CuCl2 != -1)
                {
                    materialRongZhi.color = new Color(26f / 255f, 181f / 255f, 159f / 255f);
                }
                else if (index_FeCl3 != -1)
                {
                    materialRongZhi.color = new Color(201f / 255f, 130f / 255f, 21f / 255f);
                }
                else
                {
                    gmeRongZhi.SetActive(false);
                    gmeShuiBan.SetActive(true);
                }
                // isTipCatalyst ensures this prompt fires only once per scene load.
                if (!isTipCatalyst)
                {
                    isTipCatalyst = true;
                    WaringMessage._instance.ShowWarningMesssage("請加入催化劑（按鈕①，按鈕②）", 0, 4);
                }
            }
        }
        else if (state == 1)
        {
            // Advances when the strip's limit type is HCl and it is linked to at least one object.
            if (labLvZhiTiao.limitEXType == (int)LimitPosition.LimitEFType.HCl && labLvZhiTiao.linkedTos.Count > 0)
            {
                state = 2;
                _MessageTiShi_S._instance.ShowMessage("溫馨提示", "请按住转动试管，使得液体充分混合");
                // Raises the stopper's minimum position to 0.14 above the desktop minimum, with a
                // 0.005 inset on x and z.
                labXiangPiSai.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.14f, Lab3D.labScene.desktopMin.z + 0.005f);
            }
        }
        else if (state == 2)
        {
            // State 2 also requires labShiGuan2 to be linked by something and the strip to be
            // linked to something.
            if (index_CH3COCH3 != -1 && index_HCl != -1 && labShiGuan2.linkedBys.Count > 0 && labLvZhiTiao.linkedTos.Count > 0)
            {
                // The dot's fWater2 must be negative while the bath object's fWater is not
                // negative; both points must resolve to labShiGuan2.
                parentLabObjectChem2 = LabRongQi.WorldPositionInWitchRongQi(gmeDot.transform.position, out fWater2);
                if (parentLabObjectChem2 == labShiGuan2 && fWater2 < 0)
                {
                    parentLabObjectChem = LabRongQi.WorldPositionInWitchRongQi(gmeYeBan.transform.position, out fWater);
                    if (parentLabObjectChem == labShiGuan2)
                    {
                        // fWater < 0 here is treated as too little reaction time and shows a
                        // waiting warning.
                        if (fWater < 0)
                        {
                            if (!isTipWaiting)
                            {
                                isTipWaiting = true;
                                WaringMessage._instance.ShowWarningMesssage("反应时间较短，请继续等待", 0, 4);
                            }
                        }
                        else
                        {
                            // State 3 is terminal: no branch below tests for it.
                            state = 3;
                            _MessageTiShi_S._instance.ShowMessage("反應很慢", "關閉【水浴加熱】功能以終止反應");
                        }
                    }
                }
            }
        }

        // Runs regardless of `state`. It depends only on the cached indices and the HCl limit
        // type, so the bands can start while `state` is still 1 or 2.
        if (index_CH3COCH3 != -1 && index_HCl != -1 && labLvZhiTiao.limitEXType == (int)LimitPosition.LimitEFType.HCl)
        {
            parentLabObjectChem2 = LabRongQi.WorldPositionInWitchRongQi(gmeDot.transform.position, out fWater2);
            if (parentLabObjectChem2 == labShiGuan2 && fWater2 < 0)
            {
                parentLabObjectChem = LabRongQi.WorldPositionInWitchRongQi(gmeYeBan.transform.position, out fWater);
                if (parentLabObjectChem == labShiGuan2)
                {
                    if (fWater < 0)
                    {
                        if (!isTipWaiting)
                        {
                            isTipWaiting = true;
                            WaringMessage._instance.ShowWarningMesssage("反应时间较短，请继续等待", 0, 4);
                        }
                    }
                    else
                    {
                        // Activation and the particle flag happen once, on the first frame the
                        // condition holds.
                        if (!gmeCengXi.activeSelf)
                        {
                            gmeCengXi.SetActive(true);
                            labLvZhiTiao.gmeObj.GetComponent<CengXiZhiTiao>().canPlayPS = true;
                        }
                        // The timer grows until it first passes 5. Lerp clamps t to [0,1], so
                        // scale (t = timer / 1) finishes within the first second, while positions
                        // (t = timer / 5) take five. At timer 2.5, the FeCl3 band is at x = -0.03
                        // + 0.53 × 0.5 = 0.235 and the CuCl2 band at 0.04 + 0.46 × 0.5 = 0.27;
                        // both end at 0.5.
                        if (timer <= 5)
                        {
                            timer += Time.deltaTime;
                            gmeCengXi.transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.05f, 0.07f), new Vector3(0.15f, 0.05f, 0.07f), timer / 1);
                            if (gmeRongZhi.activeSelf)
                            {
                                gmeRongZhi.SetActive(false);
                            }
                            gmeFeCl3.transform.localPosition = Vector3.Lerp(new Vector3(-0.03f, 0, 0.001811369f), new Vector3(0.5f, 0, 0.001811369f), timer / 5);
                            gmeCuCl2.transform.localPosition = Vector3.Lerp(new Vector3(0.04f, 0f, 0.001811369f), new Vector3(0.5f, 0, 0.001811369f), timer / 5);
                        }
                    }
                }
            }
        }

        // Only reachable after the band animation has run past 5 seconds and both link lists are
        // empty.
        if (timer > 5 && labShiGuan2.linkedBys.Count <= 0 && labLvZhiTiao.linkedTos.Count <= 0)
        {
            labLvZhiTiao.limitEZType = (int)LimitPosition.LimitEZType.XiangPi_IgnoreDesktop;
        }

        // Called every frame after the state logic, but skipped while isNeedCXSY is set, because
        // of the early return.
        CheckMaoXiGuanPos();
    }

    /// <summary>
    /// Snaps the capillary onto the strip's x coordinate when it is within 0.015 of it. This
    /// happens only when the strip has no limit type, the mouse state is 0, and the capillary is on
    /// the EActive layer; its y and z are left unchanged.
    /// </summary>
    void CheckMaoXiGuanPos()
    {
        //开关-毛细管
        if (labLvZhiTiao.limitEXType == (int)LimitPosition.LimitEFType.Empty && Lab3D.mouseState == 0 && Mathf.Abs(gmeMaoXiGuan.transform.position.x - gmeLvZhiTiao.transform.position.x) < 0.015f && gmeMaoXiGuan.layer == LayerMask.NameToLayer("EActive"))
        {
            gmeMaoXiGuan.transform.position = new Vector3(gmeLvZhiTiao.transform.position.x, gmeMaoXiGuan.transform.position.y, gmeMaoXiGuan.transform.position.z);
        }
    }

    /// <summary>
    /// Increased only inside the band animation and never reset, except by reloading the scene.
    /// </summary>
    float timer = 0;

    GameObject gmeDot;
    LabObjectChem parentLabObjectChem, parentLabObjectChem2;
    /// <summary>
    /// Out values of WorldPositionInWitchRongQi, overwritten on each call and shared by the state 2
    /// block and the animation block.
    /// </summary>
    float fWater, fWater2;

    /// <summary>
    /// Unloads assets, clears all links and resets Lab3D before reloading by
    /// Lab3D.currentSceneName. That name is set in Start, not taken from the active scene, so it
    /// must match a scene name in the build.
    /// </summary>
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
