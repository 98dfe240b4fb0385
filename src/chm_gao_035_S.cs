/*
 * Runs a Unity chemistry-lab scene in which a beaker, a flask, tubes, a clamp and a towel or
 * dropper interact, and liquid is sprayed from the beaker into the flask. Start matches each entry
 * of Lab3D.labObjs to an inspector GameObject, seeds the containers, caches particle materials and
 * loads localized strings. Each frame Update tracks whether the beaker holds
 * XinXiaoRongZhongZhuanQuan and whether the clamp sits on a Shp_Guan1 tube. It then takes the
 * dropper path if labJiaoTouDiGuan was found, otherwise the towel path that changes the flask's
 * WaterGas and grows a water column. PenShui and StopPenShui share the spray particle speed as
 * their on/off state, and the public button handlers reset Lab3D and load a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Valve.VR;
using UnityEngine.Networking;

public partial class chm_gao_035_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects matched against each LabObject's gmeObj in Start; gmeZhiShuiJia is searched
    /// for again in Update while its lab object is still missing.
    /// </summary>
    public GameObject gmeShaoBei, gmeTieJiaTai, gmeRongLiangPing, gmeJiaoTouDiGuan, gmeDaoGuan1, gmeShiJiPing, gmeShiJiPingDiGuan, gmeZhiShuiJia, gmeMaoJin;
    /// <summary>
    /// The prefab is instantiated as the water column, and its starting localScale is the unit that
    /// shuiZhuIndex multiplies; bianRuanGuan is shown only while the clamp holds the tube.
    /// </summary>
    public GameObject daoGuanWaterPrefab, bianRuanGuan;

    //流水粒子
    public ParticleSystem liuShuiPS;

    /// <summary>
    /// Filled in Start only when the matching GameObject is registered; Update reads labShaoBei,
    /// labRLP and labDaoGuan1 every frame, so those must be registered before Start runs.
    /// </summary>
    LabObjectChem labShaoBei, labRLP, labJiaoTouDiGuan, labDaoGuan1, labShiJiPing, labShiJiPingDiGuan;
    LabObject labTieJiaTai, labZhiShuiJia, labMaoJin;
    /// <summary>
    /// Material of the flask's "Wubiao04Liquid" child, recoloured in LateUpdate.
    /// </summary>
    Material waterMaterial;

    //喷水粒子
    private ParticleSystem penShuiPS;

    //是否在喷水
    bool isPenShui;

    /// <summary>
    /// Spray and flow particle materials, tinted in PenShui and StopPenShui.
    /// </summary>
    Material psMaterial, lsMaterial;

    //导管形成的水柱
    GameObject DaoGuanShapeH;

    GameObject gmeDaoGuanRuan;          //导管管对象
    /// <summary>
    /// Counts how long the flask liquid has stayed at or below 2 before spraying is allowed.
    /// </summary>
    float timer = 0;                    //计时器
    /// <summary>
    /// Paces the shuiZhuIndex steps once startJinShui is set.
    /// </summary>
    float shuiZhuTimer = 0;             //计时器
    /// <summary>
    /// Set in Update once the beaker contains XinXiaoRongZhongZhuanQuan; it drives the liquid
    /// colour, the tints and the extra YaoPin2.
    /// </summary>
    bool isContainFenTai;

    /// <summary>
    /// Must be true for Update to instantiate a water column; it is cleared straight after, so one
    /// column is made per true value.
    /// </summary>
    bool canCreatWater;                 //进水
    GameObject shuiZhu;                 //真正的水柱
    Vector3 shuiZhuScale, DaoGuanKou2;
    /// <summary>
    /// Runs from 0 up to 102; it multiplies the column's Y scale and starts spraying once it
    /// reaches 100.
    /// </summary>
    int shuiZhuIndex;                   //水柱位置索引

    bool startJinShui = false;          //启动进水
    bool isCanAddShui;                  //打开止水夹
    bool isZhiShuiJiaLinkRuanGuan;      //止水夹连接上了软管

    chm_gao_035_MaoJin maojin;
    /// <summary>
    /// Grows while the towel is linked as JiaHeRuanGuan1 and is reset to 0 each time the hint2
    /// warning fires.
    /// </summary>
    float lastTime=0;             //打开止水夹后经过的时间
    bool isLinked;                      //是否有连接关系

    /// <summary>
    /// Starting speed of liuShuiPS, restored whenever PenShui restarts that system.
    /// </summary>
    float speed;

    //重新实验按钮
    public GameObject buttonCXSY, buttonCXSY2, buttonCXSY3, buttonCXSY4;

    string step2;
    string content2_1, content2_2;
    string content2_3;
    string hint1, hint2;

    void Awake()
    {
        // Awake runs before Start, so the languagesDic keys read in Start are already loaded.
        Lab3D.LoadLanguages("chm_gao_035_2");
    }

    IEnumerator ChangeViewPos()
    {
        yield return new WaitForSeconds(0.1f);
    }

    void Start()
    {
        //记录场景视角位置
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.09f, 0.38f, -0.73f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.09f, 0.31f, 0.0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("CamreaParent").GetComponent<Camera>(), 1);

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 61f);
        buttonCXSY2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 21f);
        buttonCXSY3.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, -18f);
        buttonCXSY4.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, -58f);

        Lab3D.currentSceneName = "chm_gao_035_2";
        Lab3D.currentSceneTitleName = "SceneTitle";
        Lab3D.currentSceneNotesName = "SceneNotes";
        Lab3D.titleNamePY = "TitlePY";

        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;
                // This is the entry the name check in Update looks for, so the beaker counts as
                // containing it from the start.
                labShaoBei.chemContainer.AddYP("XinXiaoRongZhongZhuanQuan", 16f);
                labShaoBei.chemContainer.isCanBeSendYaoPin = true;
                labShaoBei.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = item;
                labTieJiaTai.intDates[2] = 0;
                labTieJiaTai.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeRongLiangPing)
            {
                labRLP = item as LabObjectChem;
                // The flask starts with 297 ml of WaterGas, passed through ToStandardAPGasDX;
                // Update compares its fPa against Lab3D.standardAP from this state.
                labRLP.chemContainer.AddYP_By_ml("WaterGas", 297f);
                LabRongQi.ToStandardAPGasDX(labRLP.chemContainer);
                labRLP.chemContainer.isDissolving = true;
                labRLP.labRongQi.isDaoZhi = true;
                labRLP.isMenuEnable = false;
                waterMaterial = Lab3D.GetChildGameObjectByName(gmeRongLiangPing, "Wubiao04Liquid").GetComponent<MeshRenderer>().material;
            }
            else if (item.gmeObj == gmeJiaoTouDiGuan)
            {
                labJiaoTouDiGuan = item as LabObjectChem;
                labJiaoTouDiGuan.chemContainer.AddYP_By_ml("XinXiaoRongZhongZhuanQuan", 1f);
                labJiaoTouDiGuan.labMenu.iMenuState[0] = 0;
                labJiaoTouDiGuan.position0 = new Vector3(-0.1147f, 0.2657f, 0.0f);
            }
            else if (item.gmeObj == gmeDaoGuan1)
            {
                labDaoGuan1 = item as LabObjectChem;
                // The initial DaoGuanKou2 comes from "Cylinder.011", but Update overwrites it from
                // "Cylinder.001" on every frame.
                penShuiPS = Lab3D.GetChildGameObjectByName(labDaoGuan1.gmeObj, "PengShuiQiPao").GetComponent<ParticleSystem>();
                Vector3 posGuanKou = Lab3D.GetChildGameObjectByName(labDaoGuan1.gmeObj, "Cylinder.011").transform.position;
                DaoGuanKou2 = posGuanKou;
            }
            else if (item.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = item as LabObjectChem;
                labShiJiPing.chemContainer.AddYP("Water", 2f);
                labShiJiPing.chemContainer.AddYP("XinXiaoRongZhongZhuanQuan", 3f);
                labShiJiPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeShiJiPingDiGuan)
            {
                labShiJiPingDiGuan = item as LabObjectChem;
                labShiJiPingDiGuan.chemContainer.AddYP("Water", 0.01f);
                labShiJiPingDiGuan.chemContainer.AddYP("XinXiaoRongZhongZhuanQuan", 0.15f);
            }
            else if (item.gmeObj == gmeZhiShuiJia)
            {
                labZhiShuiJia = item;
            }
            else if (item.gmeObj == gmeMaoJin)
            {
                labMaoJin = item;
                maojin = labMaoJin.gmeObj.GetComponent<chm_gao_035_MaoJin>();
            }
        }

        if (penShuiPS != null)
        {
            psMaterial = penShuiPS.GetComponent<Renderer>().material;
        }

        if (liuShuiPS != null)
        {
            // Saved before any spraying changes startSpeed.
            speed = liuShuiPS.startSpeed;
            lsMaterial = liuShuiPS.GetComponent<Renderer>().material;
        }

        shuiZhuScale = daoGuanWaterPrefab.transform.localScale;

        Lab3D.mouseState = MouseState.None;

        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["296"], Lab3D.languagesDic["272"]);

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["121"];
        buttonCXSY2.GetComponentInChildren<Text>().text = Lab3D.languagesDic["122"];
        buttonCXSY3.GetComponentInChildren<Text>().text = Lab3D.languagesDic["123"];
        buttonCXSY4.GetComponentInChildren<Text>().text = Lab3D.languagesDic["124"];

        // step2 with one content string is shown by Update; hint1 is the warning given when the
        // beaker lacks the substance, and hint2 fires every 3 s of towel contact.
        step2= Lab3D.languagesDic["284"];
        content2_1 = Lab3D.languagesDic["285"];
        content2_2 = Lab3D.languagesDic["286"];
        content2_3 = Lab3D.languagesDic["287"];
        hint1= Lab3D.languagesDic["288"];
        hint2= Lab3D.languagesDic["289"];
    }

    void Update()
    {
        // Read again each frame because the tube can move, and new water columns spawn at this
        // point.
        DaoGuanKou2 = Lab3D.GetChildGameObjectByName(labDaoGuan1.gmeObj, "Cylinder.001").transform.position;

        // Stops at the first matching entry; the step message is shown again on every frame while
        // the substance is present.
        for (int i = 0; i < labShaoBei.chemContainer.yp.Count; i++)
        {
            if (labShaoBei.chemContainer.yp[i].name == "XinXiaoRongZhongZhuanQuan")
            {
                isContainFenTai = true;

                Scene scene = SceneManager.GetActiveScene();
                if (scene.name == "习题模板(1组1空，左右ABC推拉门，门内铁架台&石棉网&猪皮纸，台面烧杯&水表面皿&时钟)_改同质情境2，分离硝酸钾")
                {
                    _MessageTiShi_S._instance.ShowMessage(step2, content2_1);
                }
                else if (scene.name == "习题模板(1组1空，左右ABC推拉门，门内铁架台&石棉网&猪皮纸，台面烧杯&水表面皿&时钟)_改同质情境2，分离硝酸钾")
                {
                    _MessageTiShi_S._instance.ShowMessage(step2, content2_2);
                }
                else if (scene.name == "chm_gao_035_2")
                {
                    _MessageTiShi_S._instance.ShowMessage(step2, content2_3);
                }
                break;
            }
        }

        //开始进水
        if (startJinShui)
        {
            // Ramp: every 0.06 s the index rises until it reaches 101, which takes about 6 s from
            // 0. After a further 1 s wait it goes to 102, where neither branch fires again. Growth
            // pauses while the clamp holds the tube.
            if (shuiZhuIndex < 103 && !isZhiShuiJiaLinkRuanGuan)
            {
                shuiZhuTimer += Time.deltaTime;
                if (shuiZhuTimer > 0.06f && shuiZhuIndex < 101)
                {
                    shuiZhuIndex++;
                    shuiZhuTimer = 0;
                }
                else if (shuiZhuIndex == 101 && shuiZhuTimer > 1f)
                {
                    shuiZhuIndex++;
                    shuiZhuTimer = 0;
                }
            }
        }

        if (labZhiShuiJia == null)
        {
            foreach (var item in Lab3D.labObjs)
            {
                if (item.gmeObj == gmeZhiShuiJia)
                {
                    labZhiShuiJia = item;
                }
            }
        }

        // More than one link counts as the clamp being on a tube, and each linked object named
        // Shp_Guan1… becomes gmeDaoGuanRuan. DaoGuanShapeH is fetched on one frame and toggled
        // from the next; the flask cannot receive transfers while clamped.
        if (labZhiShuiJia.linkedTos.Count > 1)
        {
            for (int i = 0; i < labZhiShuiJia.linkedTos.Count; i++)
            {
                LabObject item = Lab3D.FindLabObjectByGuid(labZhiShuiJia.linkedTos[i].guid);
                if (item.gmeObj.name.StartsWith("Shp_Guan1"))
                {
                    //导管
                    gmeDaoGuanRuan = item.gmeObj;
                    isZhiShuiJiaLinkRuanGuan = true;
                }
            }

            if (gmeDaoGuanRuan != null)
            {
                if (DaoGuanShapeH != null)
                {
                    DaoGuanShapeH.SetActive(false);
                    bianRuanGuan.SetActive(true);
                }
                else
                {
                    DaoGuanShapeH = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuanRuan, "Origin_");
                }
            }
            labRLP.chemContainer.isCanBeSendYaoPin = false;
        }
        else
        {
            // Unclamped: restore the tube's original shape, hide bianRuanGuan and clear the clamp
            // flag.
            if (gmeDaoGuanRuan != null)
            {
                if (DaoGuanShapeH != null)
                {
                    DaoGuanShapeH.SetActive(true);
                    bianRuanGuan.SetActive(false);
                }
                else
                {
                    DaoGuanShapeH = Lab3D.GetChildGameObjectStartsWith(gmeDaoGuanRuan, "Origin_");
                }
            }
            isZhiShuiJiaLinkRuanGuan = false;
        }

        // Dropper path; the towel path below runs only when no dropper object was found in Start.
        if (labJiaoTouDiGuan != null)
        {
            // Spraying is triggered once the dropper has almost no liquid left (under 0.01).
            if (labJiaoTouDiGuan.chemContainer.all_yeti_tiji < 0.01f)
            {
                if (!isContainFenTai)
                {
                    WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
                }

                // With 2 or less in the flask, spraying is allowed only after 2 s have
                // accumulated; above 2 it is allowed at once.
                if (labRLP.chemContainer.all_yeti_tiji <= 2f)
                {
                    timer += Time.deltaTime;
                    if (timer > 2f)
                    {
                        isCanAddShui = true;
                        timer = 0;
                    }
                }
                else
                {
                    isCanAddShui = true;
                }

                // Spray while the tube is unclamped; otherwise wind an active spray down at rate
                // 1.5.
                if (!isZhiShuiJiaLinkRuanGuan && isCanAddShui)
                {
                    PenShui();
                }
                else if (isPenShui)
                {
                    StopPenShui(1.5f);
                }
            }
        }
        else if (labMaoJin != null)
        {
            // The body runs once per towel link, so a frame with two JiaHeRuanGuan1 links adds
            // lastTime and WaterGas twice.
            for (int i = 0; i < labMaoJin.linkedTos.Count; i++)
            {
                if (isZhiShuiJiaLinkRuanGuan)
                {
                    if (isPenShui)
                    {
                        StopPenShui(1.5f);
                    }
                }
                else
                {
                    if (labMaoJin.linkedTos[i].linkNameSW == "JiaHeRuanGuan1")
                    {
                        if (!isContainFenTai)
                        {
                            WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
                        }

                        //计时
                        lastTime += Time.deltaTime;
                        labRLP.chemContainer.isCanBeSendYaoPin = true;

                        // Towel warmer than environmentT − standardT adds 0.2 ml/s of WaterGas
                        // after 1 s; colder removes 0.5 ml/s; exactly equal does neither here.
                        if (maojin.maoJinWenDu > Lab3D.environmentT - Lab3D.standardT)
                        {
                            // Gas is added only before a column exists or once the column index
                            // has reached 101.
                            if (shuiZhu == null || shuiZhuIndex >= 101)
                            {
                                if (lastTime >= 1)
                                {
                                    labRLP.chemContainer.AddYP_By_ml("WaterGas", 0.2f * Time.deltaTime);
                                    isLinked = true;
                                }
                            }

                            if (lastTime >= 3)
                            {
                                WaringMessage._instance.ShowWarningMesssage(hint2, 0, 3f);
                                lastTime = 0;
                            }
                        }

                        if (maojin.maoJinWenDu < Lab3D.environmentT - Lab3D.standardT)
                        {
                            labRLP.chemContainer.AddYP_By_ml("WaterGas", -0.5f * Time.deltaTime);
                            isLinked = true;
                        }
                    }

                    // With flask pressure at or above standard, gas bleeds off at 0.5 ml/s once
                    // the towel is unlinked or at ambient temperature.
                    if (isLinked && Lab3D.standardAP <= labRLP.chemContainer.fPa)
                    {
                        if (labMaoJin.linkedTos.Count <= 1 || maojin.maoJinWenDu == Lab3D.environmentT - Lab3D.standardT)
                        {
                            labRLP.chemContainer.AddYP_By_ml("WaterGas", -0.5f * Time.deltaTime);
                        }
                    }

                    if (isLinked)
                    {
                        // A new column appears only while the flask is below standard pressure.
                        if (canCreatWater && Lab3D.standardAP > labRLP.chemContainer.fPa)
                        {
                            shuiZhu = Instantiate(daoGuanWaterPrefab, DaoGuanKou2, Quaternion.identity);
                            canCreatWater = false;
                        }

                        if (shuiZhu != null)
                        {
                            startJinShui = true;
                            // From index 100 the spray takes over; below that the column's height
                            // is unit × index, e.g. index 50 gives 50 times the prefab's Y scale.
                            if (shuiZhuIndex >= 100)
                            {
                                labRLP.chemContainer.isCanBeSendYaoPin = true;
                                PenShui();
                            }
                            else
                            {
                                shuiZhu.transform.localScale = new Vector3(shuiZhuScale.x, shuiZhuScale.y * shuiZhuIndex, shuiZhuScale.z);

                                Scene currentScene = SceneManager.GetActiveScene();
                                if (currentScene.name == "习题模板(1组1空，左右ABC推拉门，门内铁架台&石棉网&猪皮纸，台面烧杯&水表面皿&时钟)_改同质情境2，分离硝酸钾")
                                {
                                    // In the template scene the flask cannot receive transfers
                                    // while the column is still growing.
                                    labRLP.chemContainer.isCanBeSendYaoPin = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after Update, so the tint follows the flag on the same frame it is set.
        if (isContainFenTai)
        {
            waterMaterial.color = new Color(150f / 255f, 0, 115f / 255f, 150f / 255f);
        }
    }

    //喷水
    void PenShui()
    {
        if (!isContainFenTai)
        {
            WaringMessage._instance.ShowWarningMesssage(hint1, 0, 3f);
        }

        // Spraying runs only while flask liquid is under 150. Each second it removes 8.2 ml of
        // WaterGas and sends 8 of YaoPin1 from the beaker; at 150 or more it winds down at rate
        // 0.1.
        if (labRLP.chemContainer.all_yeti_tiji < 150f)
        {
            labShaoBei.chemContainer.isCanBeSendYaoPin = false;
            labRLP.chemContainer.AddYP_By_ml("WaterGas", -8.2f * Time.deltaTime);
            LabRongQi.SendYaoPin("YaoPin1", labShaoBei.chemContainer, labRLP.chemContainer, 8f * Time.deltaTime);

            if (isContainFenTai)
            {
                labRLP.chemContainer.AddYP("YaoPin2", 0.01f * Time.deltaTime);
            }

            if (psMaterial != null)
            {
                psMaterial.color = new Color(180f / 255f, 198f / 255f, 204f / 255f, 10f / 255f);
            }

            if (lsMaterial != null)
            {
                if (isContainFenTai)
                {
                    lsMaterial.SetColor("_TintColor", new Color(250f / 255f, 175f / 255f, 220f / 255f, 20f / 255f));
                }
                else
                {
                    // psMaterial has just been given its colour above whenever it is non-null.
                    lsMaterial.SetColor("_TintColor", psMaterial.color);
                }
            }

            // The speed is set only when restarting, so a still-playing system keeps any speed
            // StopPenShui has already lowered.
            if (!penShuiPS.isPlaying)
            {
                penShuiPS.Play();
                penShuiPS.startSpeed = 0.6f;
            }

            if (!liuShuiPS.isPlaying)
            {
                liuShuiPS.Play();
                liuShuiPS.startSpeed = speed;
            }

            isPenShui = true;
        }
        else
        {
            StopPenShui(0.1f);
        }
    }

    /// <summary>
    /// 停止喷水
    /// </summary>
    void StopPenShui(float speed)
    {
        // startSpeed acts as a countdown: from 0.6 at rate 1.5 it falls below 0.3 after 0.2 s, and
        // at rate 0.1 after 3 s. YaoPin1 keeps flowing at 4 per second until then. The parameter
        // hides the speed field.
        if (penShuiPS.startSpeed < 0.3f)
        {
            penShuiPS.Stop();

            liuShuiPS.Stop();

            isPenShui = false;
        }
        else
        {
            LabRongQi.SendYaoPin("YaoPin1", labShaoBei.chemContainer, labRLP.chemContainer, 4f * Time.deltaTime);

            penShuiPS.startSpeed -= Time.deltaTime * speed;

            // The flow slows by 0.09 per second in chm_gao_035_2 and by 0.075 elsewhere; once it
            // reaches zero, speed and lifetime are pinned at 0.
            if (liuShuiPS.startSpeed > 0)
            {
                Scene scene = SceneManager.GetActiveScene();
                if (scene.name == "chm_gao_035_2")
                {
                    liuShuiPS.startSpeed -= Time.deltaTime * 0.09f;
                }
                else
                {
                    liuShuiPS.startSpeed -= Time.deltaTime * 0.075f;
                }
            }
            else
            {
                liuShuiPS.startSpeed = 0;
                liuShuiPS.startLifetime = 0;
            }

            if (isContainFenTai)
            {
                lsMaterial.SetColor("_TintColor", new Color(250f / 255f, 175f / 255f, 220f / 255f, 20f / 255f));
            }
        }

        // Clearing this makes the dropper path in Update re-earn permission before spraying again.
        isCanAddShui = false;
    }

    //重新实验
    public void CXSY()
    {
        // Links are removed and Lab3D.Init1 runs before the reload; every scene-loading handler
        // here follows the same order.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }


    /// <summary>
    /// Loads chm_gao_035_2 after the same reset.
    /// </summary>
    public void FanYingFa()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene("chm_gao_035_2");
    }

    /// <summary>
    /// Loads the template scene after the same reset.
    /// </summary>
    public void ReFuFa()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene("习题模板(1组1空，左右ABC推拉门，门内铁架台&石棉网&猪皮纸，台面烧杯&水表面皿&时钟)_改同质情境2，分离硝酸钾");
    }

    /// <summary>
    /// Loads the template scene after the same reset.
    /// </summary>
    public void LengFuFa()
    {
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();

        SceneManager.LoadScene("习题模板(1组1空，左右ABC推拉门，门内铁架台&石棉网&猪皮纸，台面烧杯&水表面皿&时钟)_改同质情境2，分离硝酸钾");
    }
}
