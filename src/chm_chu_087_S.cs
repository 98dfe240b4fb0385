/*
 * Sets up and runs one chemistry lab scene in Unity. Start walks the shared lab object list and
 * matches each entry against the inspector references. It fills each matching container with its
 * starting substances and reaction entries, hides menus, and caches the lookups that later frames
 * need. Update converts substances every frame, cools the test tube, and detects the explosion
 * condition in the glass tube; once the explosion animation ends, it stops all further per-frame
 * work. LateUpdate runs at most every 0.02 s and shows a tip. It also places or stops a particle
 * effect at a linked tube's end, depending on pressure, sealing and lamp state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class chm_chu_087_S : MonoBehaviour
{
    public GameObject gmeShiGuan;

    public GameObject gmeBoLiGuan;

    public GameObject gmeJiuJingDeng;

    public GameObject gmeLouDou;
    public GameObject gmeShaoPing;
    public GameObject gmeJiQiPing1;
    public GameObject gmeJiQiPing2;
    public GameObject gmeJiQiPing3;
    public GameObject gmeTieJiaTai2;

    LabObjectChem labShiGuan;
    LabObjectChem labBoLiGuan;
    LabObjectChem labLouDou;
    LabObjectChem labShaoPing;
    LabObjectChem labJiQiPing1;
    LabObjectChem labJiQiPing2;
    LabObjectChem labJiQiPing3;
    LabObject labTieJiaTai2;

    _JiuJingDeng_S JiuJingDeng;

    public GameObject gmeSaiZi;
    public GameObject gmeDaoGuan1;
    public GameObject gmeDaoGuan2;
    public GameObject gmeDaoGuan3;
    public GameObject gmeDaoGuan4;
    public GameObject gmeDaoGuan5;

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.mouseState = MouseState.None;

        // The slot-1 camera pose, look target, field of view and background are all set ahead of
        // the initCamrea call below, which is passed 1.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);

        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);

        Lab3D.labScene.initfieldOfView1 = 60f;

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // GameObject.Find returns null when no active object has this name, so GetComponent would
        // then throw before any lab object is set up.
        Lab3D.labScene.initCamrea(GameObject.Find("3DMainCamera").GetComponent<Camera>(), 1);

        // Must match the name CXSY reloads, so a restart comes back to this same scene and Start
        // runs again.
        Lab3D.currentSceneName = "Scene650";

        Lab3D.currentSceneTitleName = "第16水的电解";

        Lab3D.currentSceneNotesName = "Notes372";

        Lab3D.titleNamePY = "古代实验17";

        // Each object is handled by the first branch whose test it passes. The name-prefix test
        // for "DH" sits before the later reference checks, so a later-listed object with that
        // prefix would take it instead.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.AddYP("BSZ", 0.05f);
                labShiGuan.chemContainer.AddYP("H2O", 1.5f);
                labShiGuan.chemContainer.isAutoFanYing = false;
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("P028")]);
                labShiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_SG2")]);

                // Every menu entry except index 10 is hidden, so the test tube offers only that
                // one action.
                for (int i = 0; i < labShiGuan.labMenu.iCount; i++)
                {
                    if (i != 10)
                    {
                        labShiGuan.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }
            }
            else if (labObj.gmeObj == gmeBoLiGuan)
            {
                labBoLiGuan = labObj as LabObjectChem;
                labBoLiGuan.chemContainer.AddYP_By_g("Fe2O3", 15);
                labBoLiGuan.chemContainer.isAutoFanYing = false;
                labBoLiGuan.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_BLG")]);
                // Multiplies whatever reaction speed the container already had; 2 becomes 20.
                labBoLiGuan.chemContainer.fanYingSpeed *= 10;
                // transform.Find returns null when there is no child named "Shui", and
                // GetComponent would then throw.
                gmeBoLiGuan.transform.Find("Shui").GetComponent<CanBeFired_S>().HeartSpeed = 3;
            }
            else if (labObj.gmeObj == gmeTieJiaTai)
            {
                labObj.intDates[2] = 0;
                labObj.isMenuEnable = false;
            }
            else if (labObj.gmeObj.name.StartsWith("DH"))
            {
                labObj.gmeObj.transform.position = new Vector3(-0.00478f, 0, 0);
            }
            else if (labObj.gmeObj == gmeLouDou)
            {
                labLouDou = labObj as LabObjectChem;
                labLouDou.isMenuEnable = false;
                labLouDou.chemContainer.AddYP_By_ml("双氧水", 20);
                LabRongQi.ToStandardAPGasDX(labLouDou.chemContainer);
            }
            else if (labObj.gmeObj == gmeShaoPing)
            {
                // Leaves only menu entries 3 and 4 visible on the flask.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    if (i != 4 && i != 3)
                    {
                        labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
                    }
                }

                labShaoPing = labObj as LabObjectChem;
                labShaoPing.chemContainer.AddYP_By_g("铁", 50);
                LabRongQi.ToStandardAPGasDX(labShaoPing.chemContainer);
                labShaoPing.chemContainer.isAutoFanYing = false;
                labShaoPing.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_SP")]);
                gmeShaoPing.transform.Find("Shui").GetComponent<CanBeFired_S>().HeartSpeed = 3;
            }
            else if (labObj.gmeObj == gmeJiQiPing3)
            {
                labJiQiPing3 = labObj as LabObjectChem;
                labJiQiPing3.isMenuEnable = false;
                labJiQiPing3.chemContainer.AddYP("Gas_JQP3", 1);
                labJiQiPing3.chemContainer.AddYP_By_ml("H2O", 160);
                LabRongQi.ToStandardAPGasDX(labJiQiPing3.chemContainer);
                labJiQiPing3.chemContainer.fanYingSpeed *= 10;
                labJiQiPing3.chemContainer.isDissolving = false;
            }
            else if (labObj.gmeObj == gmeJiQiPing2)
            {
                labJiQiPing2 = labObj as LabObjectChem;
                labJiQiPing2.isMenuEnable = false;
                labJiQiPing2.chemContainer.AddYP_By_ml("H2O", 160);
                labJiQiPing2.chemContainer.AddYP("BSZ", 0.4f);
                LabRongQi.ToStandardAPGasDX(labJiQiPing2.chemContainer);
                labJiQiPing2.chemContainer.fanYingSpeed *= 10;
                labJiQiPing2.chemContainer.isDissolving = false;
            }
            else if (labObj.gmeObj == gmeJiQiPing1)
            {
                labJiQiPing1 = labObj as LabObjectChem;
                labJiQiPing1.isMenuEnable = false;
                labJiQiPing1.chemContainer.AddYP_By_ml("H2O", 160);
                // The "O" added here is what Update requires before it converts Gas_JQP1 in this
                // bottle.
                labJiQiPing1.chemContainer.AddYP("O", 1);
                LabRongQi.ToStandardAPGasDX(labJiQiPing1.chemContainer);
                labJiQiPing1.chemContainer.isAutoFanYing = false;
                labJiQiPing1.chemContainer.isDissolving = false;
                labJiQiPing1.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS("FCS_JQP1")]);
            }
            else if (labObj.gmeObj == gmeTieJiaTai2)
            {
                labTieJiaTai2 = labObj;
                labTieJiaTai2.intDates[2] = 1;
                labTieJiaTai2.isMenuEnable = false;
            }
        }

        psRS = GameObject.Find("RS_Particle");
        rs_QT = psRS.GetComponentInChildren<ParticleSystem>();

        // Looked up once. LateUpdate indexes yp_zhiliang with it every step, so it relies on Fe2O3
        // keeping this position in the container.
        index_Fe2O3 = labBoLiGuan.chemContainer.GetYPIndex("Fe2O3");

        JiuJingDeng = gmeJiuJingDeng.GetComponent<_JiuJingDeng_S>();

        gmeFCS = Lab3D.GetChildGameObjectByName(blackBoard, "FCSBoard");
        // Hidden at start; Update then shows or hides it every frame from the blackboard's current
        // page.
        gmeFCS.SetActive(false);

        Lab3D.LinkByProperty lnk = new Lab3D.LinkByProperty();

        // Allows one link to the test tube, accepted within x -0.02..0.02, y -0.05..0.03 and z
        // -0.02..0.02.
        lnk = new Lab3D.LinkByProperty();
        lnk.linkType = "Pink";
        lnk.linkNameSW = "P028";
        lnk.maxLinkCount = 1;
        lnk.rangeMin.x = -0.02f;
        lnk.rangeMax.x = 0.02f;
        lnk.rangeMin.y = -0.05f;
        lnk.rangeMax.y = 0.03f;
        lnk.rangeMin.z = -0.02f;
        lnk.rangeMax.z = 0.02f;
        labShiGuan.linkByPropertys.Add(lnk);

        _MessageTiShi_S._instance.ShowMessage("TipTitle1", "TipText1");
    }

    GameObject psRS;
    ParticleSystem rs_QT;
    public GameObject gmeBoLiGuanBoom;
    public GameObject gmeCiTie;
    public GameObject blackBoard;
    GameObject gmeFCS;

    /// <summary>
    /// -1 means not found yet; Update retries the lookup each frame until Gas_O2 exists in the
    /// glass tube.
    /// </summary>
    int index_O2 = -1;
    int index_Fe2O3;

    int One;
    /// <summary>
    /// Percentage of the glass tube's gas volume taken by "玻璃珠". It keeps its last value on frames
    /// where that substance is absent.
    /// </summary>
    float LCO;

    bool isLinkedToShiGuan;
    /// <summary>
    /// Stays true until the explosion animation completes; after that, Update only clears player
    /// lists and returns.
    /// </summary>
    bool isCheckBoom = true;

    bool isFirstDianRan;

    public GameObject gmeTieJiaTai;
    // Update is called once per frame
    void Update()
    {
        // Calls GetComponent every frame; the board is visible only while the page string equals
        // "BoardPage".
        if (blackBoard.GetComponent<_PlaneBlackboard_S>().strCurrent == "BoardPage")
        {
            gmeFCS.SetActive(true);
        }
        else
        {
            gmeFCS.SetActive(false);
        }

        // Seconds since the scene started; drives the 0.2 s reposition check and the
        // first-3-seconds cleanup block.
        timer += Time.deltaTime;

        // After the explosion, every frame empties both player lists, resets iPlayStation to 0,
        // and skips all logic below.
        if (!isCheckBoom)
        {
            Lab3D.Players.Clear();
            Lab3D.PlayerControllers.Clear();
            Lab3D.iPlayStation = 0;
            return;
        }

        // Cools by 5 degrees per second while above 20. At 60 fps that is about 0.083 per frame,
        // so the last step can end slightly below 20.
        if (labShiGuan.chemContainer.wendu > 20f)
        {
            labShiGuan.chemContainer.wendu -= Time.deltaTime * 5;
        }

        if (One == 1 && timer > 0.2f)
        {
            gmeSaiZi.transform.position = new Vector3(-0.1658f, 0.2427f, 0f);
            gmeDaoGuan1.transform.position = new Vector3(-0.665f, 0.443f, 0f);
            gmeDaoGuan2.transform.position = new Vector3(-0.5313f, 0.2545f, 0f);
            gmeDaoGuan3.transform.position = new Vector3(-0.4121f, 0.2545f, 0f);
            gmeDaoGuan4.transform.position = new Vector3(-0.295f, 0.2545f, 0f);
            gmeDaoGuan5.transform.position = new Vector3(0.38135f, 0.2545f, 0f);
            // Resetting to 0 makes the repositioning above happen once each time One is set to 1.
            One = 0;
        }

        if (index_O2 == -1)
        {
            index_O2 = labBoLiGuan.chemContainer.GetYPIndex("Gas_O2");
        }

        indexCO = labBoLiGuan.chemContainer.GetYPIndex("玻璃珠");
        if (indexCO != -1)
        {
            // Example: 0.3 of 1.2 total gas volume gives 25. With zero total gas volume the
            // division gives infinity or NaN, and neither passes the range test below.
            LCO = labBoLiGuan.chemContainer.yp_tiji[indexCO] / labBoLiGuan.chemContainer.all_qiti_tiji * 100;
        }

        // All four must hold: a share strictly between 12.5 and 74 percent, temperature above 150,
        // and more than 0.00001 mol of Gas_O2. For example, 25 percent at 200 degrees with 0.001
        // mol triggers it.
        if (LCO > 12.5 && LCO < 74f && labBoLiGuan.chemContainer.wendu > 150f
            && index_O2 != -1 && labBoLiGuan.chemContainer.yp_mol[index_O2] > 0.00001f)
        {
            gmeBoLiGuanBoom.SetActive(true);
        }

        if (gmeBoLiGuanBoom.activeSelf == true)
        {
            // Setting gmeBoLiGuan to null makes the link removal and deletion run only on the
            // first explosion frame.
            if (gmeBoLiGuan != null)
            {
                Lab3D.RemoveAllLinkeds();
                Lab3D.DeleteLabObject(gmeBoLiGuan.name);
                gmeBoLiGuan = null;
                Lab3D.mouseState = MouseState.None;
            }

            // Drops at 2 units per second until y reaches 0.1048, then is clamped there with z
            // forced to 0.
            if (gmeBoLiGuanBoom.transform.position.y > 0.1048f)
            {
                gmeBoLiGuanBoom.transform.position += new Vector3(0, -2, 0) * Time.deltaTime;
            }
            else
            {
                gmeBoLiGuanBoom.transform.position = new Vector3(gmeBoLiGuanBoom.transform.position.x, 0.1048f, 0);

                AnimatorStateInfo stateInfo = gmeBoLiGuanBoom.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                // A normalizedTime of 1 or more means the current layer-0 animator state has
                // played through once.
                if (stateInfo.normalizedTime >= 1f)
                {
                    for (int i = 0; i < gmeBoLiGuanBoom.transform.childCount; i++)
                    {
                        // Children whose local z lies beyond ±1 are hidden once the animation
                        // ends.
                        if (Mathf.Abs(gmeBoLiGuanBoom.transform.GetChild(i).localPosition.z) > 1)
                        {
                            gmeBoLiGuanBoom.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }

                    foreach (GameObject player in Lab3D.Players)
                    {
                        player.layer = LayerMask.NameToLayer("Distfield");
                    }

                    foreach (GameObject playerController in Lab3D.PlayerControllers)
                    {
                        playerController.layer = LayerMask.NameToLayer("PlayerLayer");
                    }

                    // From the next frame on, the early return at the top of Update takes over.
                    isCheckBoom = false;
                    WaringMessage._instance.ShowWarningMesssage("WarningText", 1, 100f);
                    return;
                }
            }
        }

        // Each frame, all "O" in this bottle is replaced by the same number of moles of "玻璃珠".
        int indexO = labJiQiPing3.chemContainer.GetYPIndex("O");
        if (indexO != -1 && labJiQiPing3.chemContainer.yp_mol[indexO] > 0)
        {
            float molO = labJiQiPing3.chemContainer.yp_mol[indexO];
            labJiQiPing3.chemContainer.AddYP("O", -molO);
            labJiQiPing3.chemContainer.AddYP("玻璃珠", molO);
        }

        // When the bottle holds both Gas_JQP1 and "O", all of the Gas_JQP1 becomes
        // Gas_JQP1_Product mole for mole.
        int indexH2O = labJiQiPing1.chemContainer.GetYPIndex("Gas_JQP1");
        if (indexH2O != -1 && labJiQiPing1.chemContainer.yp_mol[indexH2O] > 0
            && labJiQiPing1.chemContainer.yp_mol[labJiQiPing1.chemContainer.GetYPIndex("O")] > 0)
        {
            float molGas = labJiQiPing1.chemContainer.yp_mol[indexH2O];
            labJiQiPing1.chemContainer.AddYP("Gas_JQP1", -molGas);
            labJiQiPing1.chemContainer.AddYP("Gas_JQP1_Product", molGas);
        }

        // In this bottle, Gas_JQP1 is removed entirely while any BSZ is present.
        int indexH2OJiQiPing2 = labJiQiPing2.chemContainer.GetYPIndex("Gas_JQP1");
        if (indexH2OJiQiPing2 != -1 && labJiQiPing2.chemContainer.yp_mol[indexH2OJiQiPing2] > 0
            && labJiQiPing2.chemContainer.yp_mol[labJiQiPing2.chemContainer.GetYPIndex("BSZ")] > 0)
        {
            labJiQiPing2.chemContainer.AddYP("Gas_JQP1", -labJiQiPing2.chemContainer.yp_mol[indexH2OJiQiPing2]);
        }

        // Only during the first 3 seconds: the glass tube's "O" is turned into "玻璃珠", its water
        // and BSZ are subtracted, and every "WuTai" substance in the flask is removed.
        if (timer < 3f)
        {
            int indexOBoLiGuan = labBoLiGuan.chemContainer.GetYPIndex("O");
            if (indexOBoLiGuan != -1 && labBoLiGuan.chemContainer.yp_mol[indexOBoLiGuan] > 0)
            {
                float molOBoLiGuan = labBoLiGuan.chemContainer.yp_mol[indexOBoLiGuan];
                labBoLiGuan.chemContainer.AddYP("O", -molOBoLiGuan);
                labBoLiGuan.chemContainer.AddYP("玻璃珠", molOBoLiGuan);
            }

            int indexH2OBoLiGuan = labBoLiGuan.chemContainer.GetYPIndex("H2O");
            if (indexH2OBoLiGuan != -1 && labBoLiGuan.chemContainer.yp_mol[indexH2OBoLiGuan] > 0)
            {
                // The amount subtracted is the water's yp_tiji value, not its yp_mol value.
                labBoLiGuan.chemContainer.AddYP("H2O", -labBoLiGuan.chemContainer.yp_tiji[indexH2OBoLiGuan]);
            }

            int indexBSZ = labBoLiGuan.chemContainer.GetYPIndex("BSZ");
            if (indexBSZ != -1 && labBoLiGuan.chemContainer.yp_mol[indexBSZ] > 0)
            {
                labBoLiGuan.chemContainer.AddYP("BSZ", -labBoLiGuan.chemContainer.yp_mol[indexBSZ]);
            }

            for (int j = 0; j < labShaoPing.chemContainer.yp.Count; j++)
            {
                if (labShaoPing.chemContainer.yp[j].wutai == "WuTai")
                {
                    labShaoPing.chemContainer.AddYP(labShaoPing.chemContainer.yp[j].symbol, -labShaoPing.chemContainer.yp_mol[j]);
                }
            }
        }
    }

    GameObject rsPs_Pos;
    private void LateUpdate()
    {
        // Throttles this method to at least 0.02 s between runs. At 144 fps, it runs roughly every
        // third frame.
        if (Time.time - fLastTime < 0.02f)
        {
            return;
        }

        fStepTime = Time.time - fLastTime;
        fLastTime = Time.time;

        // Fires when the Fe2O3 mass is below 1 and the temperature is above 100. FLastWenDu starts
        // at 0, so the first qualifying step shows the tip, and later steps show it again only
        // while the temperature is not falling.
        if (labBoLiGuan.chemContainer.yp_zhiliang[index_Fe2O3] < 1f && labBoLiGuan.chemContainer.wendu > 100f)
        {
            if (labBoLiGuan.chemContainer.wendu >= FLastWenDu)
            {
                _MessageTiShi_S._instance.ShowMessage("TipTitle2", "TipText2");
            }

            FLastWenDu = labBoLiGuan.chemContainer.wendu;
        }

        // With no "玻璃珠" in the test tube, or a pressure at or below 101400 Pa, the effect is
        // parked at (1,1,1) and stopped.
        if (labShiGuan.chemContainer.GetYPIndex("玻璃珠") == -1 || labShiGuan.chemContainer.fPa <= 101400f)
        {
            psRS.transform.position = new Vector3(1, 1, 1);

            if (rs_QT.isPlaying)
            {
                rs_QT.Stop();
                rs_QT.Clear();
            }

            return;
        }

        int indexDg = -1;
        // Tube links are scanned only while the lamp's iDianRanState is 2. indexDg ends up as the
        // last link with exactly one null end whose other end is the test tube.
        if (JiuJingDeng.iDianRanState == 2)
        {
            for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
            {
                LabObject labObj1 = ChemCommon.logicDaoGuans[i].labObj1;
                LabObject labObj2 = ChemCommon.logicDaoGuans[i].labObj2;

                if (labObj1 != null && labObj2 != null)
                {
                    if ((labObj1 == labShiGuan || labObj1.name.StartsWith("DG_Prefix"))
                        && (labObj2 == labShiGuan || labObj2.name.StartsWith("DG_Prefix")))
                    {
                        // A link whose two ends are each the test tube or a "DG_Prefix" object
                        // sets this flag; nothing here resets it, so it stays true.
                        isLinkedToShiGuan = true;
                    }
                }
                else if ((labObj1 != null && labObj1 == labShiGuan) || (labObj2 != null && labObj2 == labShiGuan))
                {
                    indexDg = i;
                }
            }
        }

        if (labShiGuan.linkedBys.Count <= 0 || !isLinkedToShiGuan)
        {
            return;
        }

        // An unsealed tube stops the effect and forgets its position. The next sealed step then
        // goes through the reset below.
        if (!labShiGuan.chemContainer.isMiFeng)
        {
            rs_QT.Stop();
            rs_QT.Clear();
            rsPs_Pos = null;
            return;
        }

        if (indexDg == -1)
        {
            return;
        }

        // When the open tube end changes, the effect is stopped and cleared first, so particles
        // from the old position are not left behind.
        if (rsPs_Pos != ChemCommon.logicDaoGuans[indexDg].daoGuan1.gmeObj)
        {
            psRS.transform.position = new Vector3(1, 1, 1);
            rs_QT.Stop();
            rs_QT.Clear();
            rsPs_Pos = ChemCommon.logicDaoGuans[indexDg].daoGuan1.gmeObj;
        }

        if (isFirstDianRan)
        {
            // While the flag is set, the effect waits until the glass tube holds more than 0.002
            // mol of "玻璃珠"; the first time it does, the flag clears for good.
            if (labBoLiGuan.chemContainer.yp_mol[labBoLiGuan.chemContainer.GetYPIndex("玻璃珠")] <= 0.002f)
            {
                return;
            }

            isFirstDianRan = false;
        }

        psRS.transform.position = ChemCommon.logicDaoGuans[indexDg].daoGuan1.gmeObj.transform.Find("Part1").position;
    }

    float timer;
    int indexCO;

    float fLastTime;
    float fStepTime;

    float FLastWenDu;

    /// <summary>
    /// Returns the angle from _from to _to as 0..360, using the z of the cross product as the turn
    /// direction. From (1,0,0) to (0,1,0) it gives 90, and the reverse gives 270. Parallel vectors
    /// have z 0 and so give 360.
    /// </summary>
    float getAngle(Vector3 _from, Vector3 _to)
    {
        Vector3 v = Vector3.Cross(_from, _to);
        if (v.z > 0)
        {
            return Vector3.Angle(_from, _to);
        }
        else
        {
            return 360f - Vector3.Angle(_from, _to);
        }
    }
    /// <summary>
    /// Clears all links and calls Init1 before reloading Scene650, so Start builds the scene again
    /// from its initial contents.
    /// </summary>
    public void CXSY()
    {
        Lab3D.RemoveAllLinkeds();

        Lab3D.Init1();
        SceneManager.LoadScene("Scene650");

    }

}
