/*
 * Runs one chemistry-lab scene as a per-frame state machine driven by XiLvPingState. Start binds
 * the inspector objects to their entries in Lab3D.labObjs, fills two containers with starting
 * amounts and hides some menu entries. The DZFY button moves the state from 0 to 1, after which
 * Update lifts and flips gmeXiLvPing with iTween and moves "碳酸钙" and water out of labShiGuan while
 * it is tilted. At state 2 it runs the spray particles that move material toward labZhengFaMin.
 * isZFMChange is set in the spray branch and read by the gmeFeiZhi check that runs at the end of
 * every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_042_S : MonoBehaviour {
    public GameObject gmeXiLvPing;
    public GameObject gmeShiGuan;
    public GameObject gmeFeiZhi;
    public GameObject gmeZhengFaMin;
    //导管橡皮
    public GameObject gmeDaoGuanXiangPi;

    private GameObject daoGuanDuan1;
    private GameObject daoGuanDuan2;

    private GameObject gmeLiuShuiDG;
    /// <summary>
    /// Filled only in Start, by matching each labObjs entry to the inspector objects; Update
    /// dereferences labShiGuan, labXiLvPing, labFeiZhi and labZhengFaMin, so each of those objects
    /// must have an entry.
    /// </summary>
    private LabObjectChem labXiLvPing, labShiGuan, labFeiZhi, labZhengFaMin;
    private LabObject labDaoGuanXiangPi;

    //喷水球状态
    private int XiLvPingState;
    //是否转换
    private bool isZFMChange;

    //按照盐酸计
    private float hcl_ZhiLiang;

    private GameObject tarObj;
    /// <summary>
    /// Taken from gmeZhengFaMin in Start; its gmeTarObj is read in state 2 to decide which
    /// container receives the sprayed material.
    /// </summary>
    private ParticleTestLiquid scriptPsTest;

    //喷水口
    private GameObject gmePenShuiKou;
    //连接口
    private GameObject gmeLinkKou;
    //喷水
    public GameObject gmePenShui;
    private ParticleSystem psPenShui;
    /// <summary>
    /// Child "气口" of gmeXiLvPing; its x position is the reference the spray outlet must pass before
    /// the particles play.
    /// </summary>
    private GameObject gmeXLPPenShui;

    public GameObject gmeCanvas;
    //返回仪器按钮
    private GameObject gmeBtnDZFY;

    private void Start() {
        // The camera values are set on Lab3D.labScene before initCamrea is called with index 1,
        // which then receives them.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("cameraRotation").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_042_1";
        Lab3D.currentSceneTitleName = "在点击仪器查看后在进行交互";
        Lab3D.currentSceneNotesName = "点击杯子沿着挥发方向可以按照标尺移动";
        Lab3D.titleNamePY = "制取二氧化碳";

        // Entries are matched by object reference in an else-if chain, so each entry fills at most
        // one field.
        foreach (LabObject labObj in Lab3D.labObjs) {
            if (labObj.gmeObj == gmeXiLvPing) {
                labXiLvPing = labObj as LabObjectChem;
                // Amounts are in grams, and fanYingSpeed is set right after filling.
                labXiLvPing.chemContainer.AddYP_By_g("药品", 64.5f);
                labXiLvPing.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 300);
                labXiLvPing.chemContainer.fanYingSpeed = 10;
                gmeXLPPenShui = Lab3D.GetChildGameObjectByName(gmeXiLvPing, "气口");
                labXiLvPing.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labXiLvPing.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
            } else if (labObj.gmeObj == gmeShiGuan) {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.AddYP_By_g("碳酸钙", 25.956f);
                labShiGuan.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, 36);
                labShiGuan.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
                labShiGuan.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
            } else if (labObj.gmeObj == gmeFeiZhi) {
                labFeiZhi = labObj as LabObjectChem;
            } else if (labObj.gmeObj == gmeZhengFaMin) {
                labZhengFaMin = labObj as LabObjectChem;
                scriptPsTest = gmeZhengFaMin.GetComponent<ParticleTestLiquid>();
                labZhengFaMin.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
                labZhengFaMin.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
            } else if (labObj.gmeObj == gmeDaoGuanXiangPi) {
                labDaoGuanXiangPi = labObj;

                daoGuanDuan1 = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段1");
                daoGuanDuan2 = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段2");

                gmeLiuShuiDG = Instantiate(Resources.Load("chm_chu_042_S_DuanLiuShuiDG"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                gmeLiuShuiDG.SetActive(false);
            }
        }

        gmeBtnDZFY = Lab3D.GetChildGameObjectByName(gmeCanvas, "btnReturnInstrument");
        XiLvPingState = 0;

        isZFMChange = false;

        psPenShui = gmePenShui.GetComponent<ParticleSystem>();
        // Stopped at start so no spray shows until state 2 calls Play.
        psPenShui.Stop();
    }

    private void Update() {
        // While any iTween component is on the flask or on either tube end, the flask is forced to
        // layer 0.
        if (gmeXiLvPing.GetComponent<iTween>() != null) {
            gmeXiLvPing.layer = 0;
        }
        if (gmePenShuiKou != null && gmeLinkKou != null) {
            if (gmeLinkKou.GetComponent<iTween>() != null || gmePenShuiKou.GetComponent<iTween>() != null) {
                gmeXiLvPing.layer = 0;
            }
        }

        if (XiLvPingState == 0) {
            float HRMinStep;
            // In state 0 this runs every frame: once gmeShiGuan's position falls in a container
            // whose name starts with "工甲_1", the tube is parented to gmeXiLvPing, made kinematic
            // and pinned at a fixed local offset, and this repeats each frame while the test
            // holds.
            LabObjectChem labobjRongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labShiGuan, gmeShiGuan.transform.position, out HRMinStep);
            if (labobjRongQi != null && labobjRongQi.name.StartsWith("工甲_1")) {
                gmeShiGuan.transform.SetParent(gmeXiLvPing.transform);
                labShiGuan.isKinematic = true;
                gmeShiGuan.transform.localPosition = new Vector3(0.0093f, 0.0098f, 0);
            }
        } else if (XiLvPingState == 1) {
            if (gmePenShuiKou == null) {
                // Each linkedBys entry overwrites the previous result, so the last entry decides:
                // if it is "段1", "段2" becomes the outlet, and the reverse for "段2"; any other name
                // clears both ends.
                for (int i = 0; i < labXiLvPing.linkedBys.Count; i++) {
                    if (labXiLvPing.linkedBys[i].linkByNameSW == "段1") {
                        gmePenShuiKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段2");
                        gmeLinkKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段1");
                    } else if (labXiLvPing.linkedBys[i].linkByNameSW == "段2") {
                        gmePenShuiKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段1");
                        gmeLinkKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段2");
                    } else {
                        gmePenShuiKou = null;
                        gmeLinkKou = null;
                    }
                }
            }

            labXiLvPing.isKinematic = true;
            // The move and rotate tweens are reissued every frame with a 2 second duration until
            // the height check below leaves state 1.
            iTween.MoveTo(gmeXiLvPing, new Vector3(gmeXiLvPing.transform.position.x, 0.22f, gmeXiLvPing.transform.position.z), 2f);
            iTween.RotateTo(gmeXiLvPing, new Vector3(0f, 0f, 180f), 2f);

            // The tube ends move only once the flask has turned past 179 degrees; the outlet is
            // pushed 0.2 to the right of the flask, and the linked end goes to the "气口" position.
            if (gmePenShuiKou != null && gmeXiLvPing.transform.eulerAngles.z > 179f) {
                iTween.MoveTo(gmePenShuiKou, new Vector3(gmeXiLvPing.transform.position.x + .2f, gmePenShuiKou.transform.position.y, gmePenShuiKou.transform.position.z), 2f);
                iTween.MoveTo(gmeLinkKou, Lab3D.GetChildGameObjectByName(gmeXiLvPing, "气口").transform.position, 2f);
            }

            // Below 90 degrees the container is only redrawn at that angle; between 90 and 180 it
            // is drawn upside down, and material moves each frame. For example, at 135 degrees
            // with deltaTime 0.02, fStep = 0.1*135/180*0.02 = 0.0015 g of "碳酸钙", plus
            // 0.0015/72.1*100 ≈ 0.00208 g of water, added to the flask and taken from the tube.
            float fDeg = gmeXiLvPing.transform.rotation.eulerAngles.z;
            if (fDeg < 90f) {
                labXiLvPing.labRongQi.isReDrawAll = true;
                labXiLvPing.labRongQi.isForceDeg = true;
                labXiLvPing.labRongQi.forceDeg = fDeg;
            } else if (fDeg < 180f) {
                labXiLvPing.labRongQi.isReDrawAll = true;
                labXiLvPing.labRongQi.isDaoZhi = true;
                labXiLvPing.labRongQi.forceDeg = fDeg;

                float fStep = 0.1f * fDeg / 180f * Time.deltaTime;
                labXiLvPing.chemContainer.AddYP_By_g("碳酸钙", fStep);
                labXiLvPing.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, fStep / 72.1f * 100);
                labShiGuan.chemContainer.AddYP_By_g("碳酸钙", -fStep);
                labShiGuan.chemContainer.AddYP_By_g(ChemCommon.yp_shui.symbol, -fStep / 72.1f * 100);
            }

            // Reaching the target height of 0.22 ends state 1, whatever the angle.
            if (gmeXiLvPing.transform.position.y >= 0.22f) {
                XiLvPingState = 2;
            }
        } else if (XiLvPingState == 2) {
            // State 2 repeats every frame: it stops the tweens, keeps the tube drawn upside down
            // in water, and raises the flask's lower limit to 0.1772 above the desktop minimum.
            iTween.Stop(gmeXiLvPing);
            labShiGuan.labRongQi.isReDrawAll = true;
            labShiGuan.labRongQi.isForceDeg = true;
            labShiGuan.labRongQi.isDaoZhiAndInWater = true;
            labXiLvPing.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.1772f, Lab3D.labScene.desktopMin.z);
            // Cleared every frame; the spray branch below may set it again in the same frame, and
            // the gmeFeiZhi check at the end of Update reads the value left for that frame.
            isZFMChange = false;

            // While the tube still holds any "碳酸钙" moles, part of its contents is sent into the
            // flask with factor 0.9.
            if (labShiGuan.chemContainer.yp_mol[labShiGuan.chemContainer.GetYPIndex("碳酸钙")] > 0) {
                LabRongQi.SendYaoPin("中和饱和度", labShiGuan.chemContainer, labXiLvPing.chemContainer, .9f);
            }

            // On the first state-2 frame with no outlet, the outlet is found again, last entry
            // winning; spraying starts only on a later frame through the else branch.
            if (gmePenShuiKou == null) {
                for (int i = 0; i < labXiLvPing.linkedBys.Count; i++) {
                    if (labXiLvPing.linkedBys[i].linkByNameSW == "段1") {
                        gmePenShuiKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段2");
                    } else if (labXiLvPing.linkedBys[i].linkByNameSW == "段2") {
                        gmePenShuiKou = Lab3D.GetChildGameObjectByName(gmeDaoGuanXiangPi, "段1");
                    } else {
                        gmePenShuiKou = null;
                        psPenShui.Stop();
                    }
                }
            } else {
                if (!gmePenShui.activeInHierarchy) {
                    gmePenShui.SetActive(true);
                }

                // The spray can run only while the flask's total liquid volume is above 1e-07.
                if (labXiLvPing.chemContainer.all_yeti_tiji > 1e-07f) {
                    // The spray plays only while the outlet is to the right of "气口". It is
                    // parented to the outlet's child whose name starts with "zuiMo" and turned -90
                    // degrees about y. Otherwise it stops, and the particle target is cleared.
                    if (gmePenShuiKou.transform.position.x > gmeXLPPenShui.transform.position.x) {
                        psPenShui.Play();
                        gmePenShui.transform.parent = Lab3D.GetChildGameObjectStartsWith(gmePenShuiKou, "zuiMo").transform;
                        if (gmePenShuiKou.name == "段1" || gmePenShuiKou.name == "段2") {
                            gmePenShui.transform.localPosition = Vector3.zero;
                        }
                        gmePenShui.transform.localEulerAngles = new Vector3(0, -90, 0);
                    } else {
                        psPenShui.Stop();
                        scriptPsTest.gmeTarObj = null;
                    }

                    // With no particle target, material is sent with factor 0.03 into no
                    // container. A target whose name starts with "大理石" receives it in
                    // labZhengFaMin, and isZFMChange is set for this frame.
                    if (psPenShui.isPlaying) {
                        tarObj = scriptPsTest.gmeTarObj;
                        if (tarObj == null) {
                            LabRongQi.SendYaoPin("中和饱和度", labXiLvPing.chemContainer, null, .03f);
                        } else if (tarObj.name.StartsWith("大理石")) {
                            LabRongQi.SendYaoPin("中和饱和度", labXiLvPing.chemContainer, labZhengFaMin.chemContainer, .03f);
                            isZFMChange = true;
                        }
                    }
                } else {
                    psPenShui.Stop();
                }

                // Within 0.1 of gmeZhengFaMin and above a height of 0.04, the outlet also passes
                // "CaCO3" with factor 0.0003 each frame.
                if (Vector3.Distance(gmePenShuiKou.transform.position, gmeZhengFaMin.transform.position) < 0.1f) {
                    if (gmePenShuiKou.transform.position.y > 0.04f) {
                        LabRongQi.SendYPBySymbol("CaCO3", labXiLvPing.chemContainer, labZhengFaMin.chemContainer, .0003f, true);
                    }
                }
            }
        }

        // Runs in every state. If gmeFeiZhi sits in a container whose name starts with "大理石",
        // HRStep is positive and no spray reached it this frame, its "碰撞体" collider becomes a
        // trigger. That collider is disabled while the "贴图" particles play, and labZhengFaMin is
        // emptied and its gas reset when gmeFeiZhi is heated hot.
        float HRStep = 0f;
        LabObjectChem labobjGuTi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labFeiZhi, gmeFeiZhi.transform.position, out HRStep);
        if (labobjGuTi != null && labobjGuTi.name.StartsWith("大理石") && !isZFMChange && HRStep > 0f) {
            gmeFeiZhi.transform.Find("碰撞体").GetComponent<Collider>().isTrigger = true;
            if (Lab3D.GetChildGameObjectStartsWith(gmeFeiZhi, "贴图").GetComponent<ParticleSystem>().isPlaying) {
                gmeFeiZhi.transform.Find("碰撞体").GetComponent<Collider>().enabled = false;
            }
            if (labFeiZhi.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {
                labZhengFaMin.chemContainer.ClearYP();
                LabRongQi.initGasDX(labZhengFaMin.chemContainer);
            }
        }
    }

    #region 全局方法


    /// <summary>
    /// 返回初始化场景
    /// </summary>
    public void CXSY() {


        // Lab3D.Init1 runs before the reload, and the scene loaded is the one named in
        // Lab3D.currentSceneName.
        Lab3D.Init1();
        SceneManager.LoadScene("chm_chu_042_1");
    }


    /// <summary>
    /// 返回仪器
    /// </summary>
    public void DZFY() {
        // Starts the lift-and-flip only when gmeXiLvPing has a child whose name starts with
        // "HCl1"; otherwise nothing changes and the button stays visible.
        if (Lab3D.GetChildGameObjectStartsWith(gmeXiLvPing, "HCl1") != null) {
            XiLvPingState = 1;
            gmeBtnDZFY.SetActive(false);
        }
    }


    #endregion


    #region 自定义方法

    /// <summary>
    /// Takes the "CaCO3" mole count, where a later match overwrites an earlier one, and divides it
    /// by all_qiti_mol. With no match the result is 0 unless all_qiti_mol is 0, and float division
    /// by zero gives NaN or infinity rather than throwing.
    /// </summary>
    private float fpersent(LabObjectChem Labobject) {
        float fPersent = 0.0f;
        for (int i = 0; i < Labobject.chemContainer.yp.Count; i++) {
            if (Labobject.chemContainer.yp[i].symbol == "CaCO3") {
                fPersent = Labobject.chemContainer.yp_mol[i];
            }
        }
        //反应固体/反应前固体
        return fPersent / Labobject.chemContainer.all_qiti_mol;
    }

    #endregion
}
