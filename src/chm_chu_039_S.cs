/*
 * Runs one Unity chemistry lab scene as a state machine on the public State field. Start binds the
 * scene's LabObject entries to the GameObjects assigned in the inspector, seeds their contents and
 * container settings, and sets up the camera and the hint text. Update then runs every frame: it
 * orients labels, tints acidic containers holding "盐BrinL", and advances State. JCQMX or
 * OnClickXZSY move State to 2, and waitQiPao sets 1. Update turns 2 into 3 after spawning a beaker
 * and candle, and CO2TalmeRelSY moves 3 to 4. CXSY and OnClickZQSY reload the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_039_S : MonoBehaviour
{
    public GameObject gmeGuangKouPing; 
    public GameObject gmeShiJiPing; 
    public GameObject gmeJiQiPing; 
    public GameObject gmeMuTiao; 
    public GameObject gmeShiGuan;
    public GameObject gmeTieJiaTaiV; 
    public GameObject gmeLiangTong; 
    public GameObject gmeShiGuanZhiJia; 
    public GameObject gmeXiKouPing; 
    /// <summary>
    /// Not assigned in the inspector; InitObject sets it in state 2, and only CO2TalmeRelSY reads
    /// it, which runs only after that step.
    /// </summary>
    GameObject gmeShaoBei; 
     public GameObject gmeJiuJingDeng; 
    GameObject gmeLaZhu;
    public GameObject gmeShiJiPingShui; 
    public GameObject gmeShiJiPingSR; 
    public GameObject gmeShiGuan1; 
    public GameObject gmeShiGuan2; 
    public GameObject gmeShiGuan3; 
    GameObject gmeShou; 
    public GameObject QMXAnNiu;
	LabObjectChem labGuangKouPing;
    LabObjectChem labShiJiPing;
    LabObjectChem labJiQiPing;
    LabObjectChem labMuTiao;
    LabObjectChem labShiGuan;
    LabObject labTieJiaTaiV;
    LabObjectChem labLiangTong;
    LabObjectChem labXiKouPing;
    LabObjectChem labLiangTong10ml;
    LabObject labDaoGuanL;
    LabObjectChem labShaoBei;
    LabObjectChem labJiuJingDeng;
    LabObjectChem labLaZhu;
    LabObjectChem labShiJiPingShui;
    LabObjectChem labShiJiPingSR;
    LabObjectChem labShiGuan1;
    LabObjectChem labShiGuan2;
    LabObjectChem labShiGuan3;
    string SceneName;
    /// <summary>
    /// Child of gmeJiQiPing found by name prefix in Start. Its world position is both the pivot for
    /// tipping the bottle and the point tested for nearness to the beaker.
    /// </summary>
    GameObject QinDaoPingKou;
    GameObject QiTiTalmeRelDian;
    public Text textTiShi;
    public GameObject gmeShuiCao;
    public GameObject ShaoBeiPrefab;
    public GameObject LaZhuPrefab;
    public GameObject ShiGuanJiaPrefab;
    public GameObject mainStep;
    /// <summary>
    /// Step counter. Values 0 to 4 are set here, and Update branches on 0, 1, 2, 3 and on 1 or more
    /// and 2 or more.
    /// </summary>
    public int State; 
    /// <summary>
    /// Set in CO2TalmeRelSY once the lid has slid open in state 3. While set, the bottle tilts and
    /// gas moves into the beaker each frame; it is cleared when the beaker's gas column reaches the
    /// threshold.
    /// </summary>
    bool isXuanZhuan = false;

    void Start()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        SceneName = currentScene.name;

        QinDaoPingKou = Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, "BOTTLE_MOUTH_CHILD_PREFIX");
        gmeShou = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "HAND_CHILD_PREFIX");

        // These "1"-suffixed camera fields must be set before initCamrea is called with index 1,
        // which reads them.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        Lab3D.labScene.backGroundColor1 = new Color(80f/255, 80f/255, 80f/255, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("MAIN_CAMERA_OBJECT").GetComponent<Camera>(), 1);

        Lab3D.currentSceneName = "新物理-化学教科书-混合物的分离.unity";
        Lab3D.currentSceneTitleName = "组装装置";
        Lab3D.currentSceneNotesName = "chm_chu_039_S";
        Lab3D.titleNamePY = "TITLE_NAME_PY";

        // Each entry is compared against every target, mostly by GameObject reference. Targets
        // with no matching entry leave their lab field unset, and the Update code that uses them
        // assumes they are present.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == gmeShiGuan)
            {
                labShiGuan = labObj as LabObjectChem;
                labShiGuan.chemContainer.fanYingSpeed = 0.2f;
                labShiGuan.chemContainer.isDissolving = true;
                labShiGuan.labRongQi.maxHeightQD = 0.162f;
                labShiGuan.chemContainer.AddYP("HCL", 0.0001f);
            }
            // Unlike the others, this match is by name prefix, so if several objects share the
            // prefix the last one in the list wins.
            if (labObj.gmeObj.name.StartsWith("GuangKouPing") )
            {
                labDaoGuanL = labObj;
            }
            if (labObj.gmeObj == gmeTieJiaTaiV)
            {
                labTieJiaTaiV = labObj;
                labTieJiaTaiV.intDates[0] = 1;
                labTieJiaTaiV.intDates[1] = 0;
                labTieJiaTaiV.intDates[2] = 0;
            }
            if (labObj.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObj as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP_By_g("HCL", 51f);
                labGuangKouPing.chemContainer.isDissolving = false;
            }
            if (labObj.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObj as LabObjectChem;
                labShiJiPing.labRongQi.speedXiShuQD = 2f;
                labShiJiPing.chemContainer.AddYP_By_g("水OfSM", 40f);
                labShiJiPing.chemContainer.AddYP_By_g("水SlovenH", 5.455f);
            }
            if (labObj.gmeObj == gmeLiangTong)
            {
                labLiangTong= labObj as LabObjectChem;
                labLiangTong.labRongQi.speedXiShuQD = 6f;
                labLiangTong.labRongQi.maxHeightQD = 0.15f;
            }
            if (labObj.gmeObj == gmeXiKouPing)
            {
                labXiKouPing = labObj as LabObjectChem;
                labXiKouPing.chemContainer.AddYP_By_g("什f",10);
                labXiKouPing.chemContainer.AddYP_By_g("水OfSM", 40f);
                labXiKouPing.labRongQi.speedXiShuQD = 2f;
            }
            if (labObj.gmeObj == gmeJiQiPing)
            {
                labJiQiPing = labObj as LabObjectChem;
                // Clears every menu state entry of the gas bottle up to iCount.
                for (int i = 0; i < labObj.labMenu.iCount; i++)
                {
                    labObj.labMenu.iMenuState[i] = 0;
                }
            }
            if (labObj.gmeObj == gmeShiGuan1)
            {
                labShiGuan1 = labObj as LabObjectChem;
                labShiGuan1.labRongQi.speedXiShuQD = 1;
            }
            if (labObj.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = labObj as LabObjectChem;

                labShiGuan2.labRongQi.speedXiShuQD = 1;
            }
            if (labObj.gmeObj == gmeShiGuan3)
            {
                labShiGuan3 = labObj as LabObjectChem;
                labShiGuan3.labRongQi.speedXiShuQD = 1f;
            }
            if (labObj.gmeObj == gmeShiJiPingShui)
            {
                labShiJiPingShui = labObj as LabObjectChem;
                labShiJiPingShui.chemContainer.AddYP_By_g("水OfSM", 40f);
                labShiJiPingShui.labRongQi.speedXiShuQD = 0.8f;
            }
            if (labObj.gmeObj == gmeShiJiPingSR)
            {
                labShiJiPingSR = labObj as LabObjectChem;
                labShiJiPingSR.chemContainer.AddYP_By_g("盐BrinL", 20f);
                labShiJiPingSR.chemContainer.AddYP_By_g("水OfSM", 40f);
                labShiJiPingSR.labRongQi.speedXiShuQD = 0.8f;

                // Only the first menu entry is cleared here.
                labShiJiPingSR.labMenu.iMenuState[0] = 0;
            }
            if (labObj.gmeObj == gmeShaoBei)
            {
                labShaoBei = labObj as LabObjectChem;
            }
            if (labObj.gmeObj == gmeJiuJingDeng)
            {
                labJiuJingDeng = labObj as LabObjectChem;
            }
        }
        textTiShi.text = "提示：取下带双孔橡皮塞的导管，向锥形瓶中加入盐酸溶液，再按步骤重新装配。";
    }


    void Update()
    {
        // Called every frame, so each label is turned to 270 degrees while its container is in the
        // isTalmeRel state and back to 0 otherwise.
        BiaoQian_Rotate(labShiJiPing, gmeShiJiPing);
        BiaoQian_Rotate(labShiJiPingSR, gmeShiJiPingSR);
        BiaoQian_Rotate(labShiJiPingShui, gmeShiJiPingShui);
        BiaoQian_Rotate(labXiKouPing, gmeXiKouPing);

        // Red with alpha 0.2, faded in over 3 seconds. Each check below reissues the tween every
        // frame while its condition holds.
        Color color = new Color(0.88f, 0.0f, 0.13f, 0.2f); // 红色
        float duration = 3.0f; // 动画持续时间

        if (PH(labShiGuan.chemContainer) < 7 && labShiGuan.chemContainer.GetYPIndex("盐BrinL") != -1)
        {
            iTween.ColorTo(Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, "HBGameObject"), color, duration);
        }
        if (PH(labShiGuan1.chemContainer) < 7 && labShiGuan1.chemContainer.GetYPIndex("盐BrinL") != -1)
        {
            iTween.ColorTo(Lab3D.GetChildGameObjectByName(labShiGuan1.gmeObj, "HBGameObject"), color, duration);
        }
        if (PH(labShiGuan2.chemContainer) < 7 && labShiGuan2.chemContainer.GetYPIndex("盐BrinL") != -1)
        {
            iTween.ColorTo(Lab3D.GetChildGameObjectByName(labShiGuan2.gmeObj, "HBGameObject"), color, duration);
        }
        if (PH(labShiGuan3.chemContainer) < 7 && labShiGuan3.chemContainer.GetYPIndex("盐BrinL") != -1)
        {
            iTween.ColorTo(Lab3D.GetChildGameObjectByName(labShiGuan3.gmeObj, "HBGameObject"), color, duration);
        }
        if (PH(labLiangTong.chemContainer) < 7 && labLiangTong.chemContainer.GetYPIndex("盐BrinL") != -1)
        {
            iTween.ColorTo(Lab3D.GetChildGameObjectByName(labLiangTong.gmeObj, "HBGameObject"), color, duration);
        }

        // The lookup is repeated inside, so a selected name that resolves to no object never
        // reaches the name comparison.
        if (State == 0 && Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) != null)
        {
            if (Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName).name == gmeShiGuan.name)
            {
                textTiShi.text = "提示：点击广口瓶，加入足量盐酸溶液。";
            }
        }
        if (State == 1 && labShiGuan.chemContainer.GetYPIndex("水SlovenH") != -1)
        {
            textTiShi.text = "提示：点击导气管，移动导气管，把导气管伸入澄清石灰水试管，塞紧双孔橡皮塞。";
        }
        if (State == 3)
        {
            textTiShi.text = "提示：观察澄清石灰水试管产生的现象，说出当前现象的具体信息。";
        }
        if (State == 1 && gmeMuTiao.GetComponent<MuTiao_S>().iDianRanState == -1)
        {
            // The bubbling coroutine starts only once the gas bottle holds more than 3.8e-6 mol of
            // CO2GAS. This is the same level that CO2TalmeRelSY treats as empty.
            if (labJiQiPing.chemContainer.yp_mol[labJiQiPing.chemContainer.GetYPIndex("CO2GAS")] > 3.8e-6f)
            {
                StartCoroutine("waitQiPao");
            }
        }
        // Runs only while the tube's floatDates[3] is -1 and floatDates[1] is nonzero. Child 3 of
        // the tube marks its tip, and z is flattened to 0 before asking which container holds that
        // point.
        if (State >= 1 && labDaoGuanL.floatDates[3] == -1 && labDaoGuanL.floatDates[1] != 0)
        {
            float fDis = 0;
            Vector3 point = labDaoGuanL.gmeObj.transform.GetChild(3).transform.position;
            LabObjectChem labRongQi = LabRongQi.WorldPositionInWitchRongQi(new Vector3(point.x, point.y, 0), out fDis);
            if (labRongQi != null && labRongQi.chemContainer.GetYPIndex("盐BrinL") != -1)
            {
                int iCO2 = labRongQi.chemContainer.GetYPIndex("CO2GAS");
                // Tints only when the container holds more CO2GAS than the CO2_mol estimate, by
                // more than 1e-8.
                if (iCO2 != -1 && labRongQi.chemContainer.yp_mol[iCO2] - CO2_mol(labRongQi.chemContainer) > 1e-8f)
                {
                    iTween.ColorTo(Lab3D.GetChildGameObjectByName(labRongQi.gmeObj, "HBGameObject"), color, duration);
                }
            }
        }
        // One-frame step: State is set to 3 at the end, so this block never runs twice.
        if (State == 2)
        {
            if (gmeShuiCao != null)
            {
                Lab3D.DeleteLabObject(gmeShuiCao.name);
                Lab3D.DeleteLabObject(gmeMuTiao.name);
                // Beaker at x 0.62 and candle at x 0.55. labShaoBei is then bound by rescanning
                // Lab3D.labObjs for the new instance; if it is not listed there, labShaoBei stays
                // unset.
                InitObject("ShaoBei", new Vector3(0.62f, 0, 0));
                InitObject("LaZhu", new Vector3(0.55f, 0, 0));
                foreach (LabObject labObj in Lab3D.labObjs)
                {
                    if (labObj.gmeObj == gmeShaoBei)
                    {
                        labShaoBei = labObj as LabObjectChem;
                    }
                }
            }
            Lab3D.UpdatePlayerAndPlayerControl();
            State = 3;
        }
        if (State >= 2)
        {
            CO2TalmeRelSY();
            CO2AndH2OFY();
        }
    }

    //重置界面组装
    public void CXSY()
    {
        // Links are cleared and Init1 runs before the scene is reloaded.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("新物理-化学教科书-混合物的分离.unity");

    }
    /// <summary>
    /// Air-tightness check button; acts only in state 0.
    /// </summary>
    public void JCQMX()
    {
		bool isInWater=false;
        if (State != 0)
        {
            return;
        }
        isInWater = true;
        // No stopper linked onto the tube: shows a hint and stops.
        if (labShiGuan.linkedBys.Count == 0)
        {
            textTiShi.text = "提示：气密性不良需塞上橡皮塞。";
            return;
        }
        // The trough's component must report the bottle as submerged; otherwise a hint is shown
        // and nothing else happens.
        if (!gmeShuiCao.GetComponent<chm_chu_039_WaterSC>().isInWater)
        {
            textTiShi.text = "提示：气密性良好时需要将广口瓶浸入到水槽中。";
            return;
        }
        // Any link from the tube whose type equals the stand's or the tube holder's name cancels
        // the check silently.
        for (int i = 0; i < labShiGuan.linkedTos.Count; i++)
        {
            if (labShiGuan.linkedTos[i].linkType == gmeTieJiaTaiV.name || labShiGuan.linkedTos[i].linkType == gmeShiGuanZhiJia.name)
            {
                isInWater = false;
            }
        }
        if (isInWater)
        {
            // Shows the hand. After 2 s waitFor2Sec sets State to 2, and after 3 s waitShouXS
            // hides the hand and the check button, so the state change comes first.
            gmeShou.SetActive(true);
            StartCoroutine("waitShouXS");
            StartCoroutine("waitFor2Sec");
        }
    }

    IEnumerator waitShouXS()
    {
        yield return new WaitForSeconds(3);
        gmeShou.SetActive(false);
        QMXAnNiu.SetActive(false);
    }
    IEnumerator waitFor2Sec()
    {
        yield return new WaitForSeconds(2);
        State = 2;
    }

    /// <summary>
    /// After 1.5 s adds 5e-5 of the bubble ingredient to the tube, sets State to 1 and shows the
    /// next hint.
    /// </summary>
    IEnumerator waitQiPao()
    {
        yield return new WaitForSeconds(1.5f);
        labShiGuan.chemContainer.AddYP("BUBBLE_YP_KEY", 5e-5f);
        State = 1;
        textTiShi.text = "提示：可见澄清石灰水变浑浊，把产生的气体通入盛澄清石灰水的试管中，石灰水______,澄清石灰水能用来_______。";
    }
    /// <summary>
    /// While the gas bottle is not isTalmeRel, its rotation is reset to zero every frame.
    /// </summary>
    void CO2TalmeRelSY()
    {
        if (labJiQiPing.labRongQi.isTalmeRel)
        {
            // The mouth must be at or below y 0.11 and within 0.05 in x of the beaker.
            if (QinDaoPingKou.transform.position.y <= 0.11f && Mathf.Abs(QinDaoPingKou.transform.position.x - gmeShaoBei.transform.position.x) <= 0.05f)
            {
                GameObject gmeGai = Lab3D.GetChildGameObjectStartsWith(gmeJiQiPing, "COVER_CHILD_PREFIX");
                gmeGai.GetComponent<BoxCollider>().isTrigger = true;
                // The lid slides at 0.03 units per second in local x until it reaches 0.025; from
                // 0 that takes about 0.83 s. Only then, in state 3, does tilting start.
                float fGaiX = gmeGai.transform.localPosition.x;
                if (labJiQiPing.gmeObj.transform.localEulerAngles.z <= 140 && isXuanZhuan)
                {
                    // Turns 0.1 degree per frame about the mouth on the z axis, while the local z
                    // angle is at most 140.
                    labJiQiPing.gmeObj.transform.RotateAround(QinDaoPingKou.transform.position, Vector3.forward, 0.1f);
                }
                if (fGaiX < 0.025f)
                {
                    gmeGai.transform.localPosition = new Vector3(fGaiX + 0.03f * Time.deltaTime, gmeGai.transform.localPosition.y, gmeGai.transform.localPosition.z);
                }
                else if (State == 3)
                {
                    isXuanZhuan = true;
                }
                if (isXuanZhuan)
                {
                    int iJiQiPing = labJiQiPing.chemContainer.GetYPIndex("CO2GAS");
                    int iShaoBei = labShaoBei.chemContainer.GetYPIndex("CO2GAS");
                    // Takes 0.0001 from the bottle's yp_mol entry per frame while it is at least
                    // 3.8e-6. Below that it is pinned at 3.7587e-6, just under the level the
                    // bubbling check in Update needs.
                    if (labJiQiPing.chemContainer.yp_mol[iJiQiPing] >= 3.8e-6f)
                    {
                        labJiQiPing.chemContainer.yp_mol[iJiQiPing] -= 0.0001f;
                    }
                    else
                    {
                        labJiQiPing.chemContainer.yp_mol[iJiQiPing] = 3.7587e-6f;
                    }
                    labShaoBei.chemContainer.AddYP("CO2GAS", 2e-5f);
                    // The index is read again after AddYP, since the earlier read may have been -1
                    // if the beaker had no CO2GAS entry yet.
                    iShaoBei = labShaoBei.chemContainer.GetYPIndex("CO2GAS");
                    // Stops when the CO2 share of the beaker's gas volume, times the first column
                    // of the last HVStep row, reaches 0.02. For example, a share of 0.5 with a
                    // step value of 0.04 gives 0.02 and ends the transfer. The "ZhuR2" particles
                    // then stop, the flame particles play, and State becomes 4.
                    if (labShaoBei.chemContainer.yp_tiji[iShaoBei] / labShaoBei.chemContainer.all_qiti_tiji * labShaoBei.labRongQi.HVStep[labShaoBei.labRongQi.HVCount - 1, 0] >= 0.02f)
                    {
                        isXuanZhuan = false;
                        Lab3D.GetChildGameObjectStartsWith(gmeLaZhu, "ZhuR2").GetComponent<ParticleSystem>().Stop();
                        Lab3D.GetChildGameObjectStartsWith(gmeLaZhu, "FLAME_CHILD_PREFIX").GetComponent<ParticleSystem>().Play();
                        State = 4;
                    }
                }
            }
        }
        else
        {
            gmeJiQiPing.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
    void CO2AndH2OFY()
    {
    }
    /// <summary>
    /// Unknown names create nothing. The ShiGuanJia instance is not kept in any field.
    /// </summary>
    void InitObject(string objectName, Vector3 position)
    {
        if (objectName == "ShaoBei")
        {
            gmeShaoBei = Instantiate(ShaoBeiPrefab, position, Quaternion.identity);
            QiTiTalmeRelDian = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "QiTiCD");
        }
        else if(objectName == "LaZhu")
        {
            gmeLaZhu = Instantiate(LaZhuPrefab, position, Quaternion.identity);
        }
        else if (objectName == "ShiGuanJia")
        {
            Instantiate(ShiGuanJiaPrefab, position, Quaternion.identity);
        }
    }
    void BiaoQian_Rotate(LabObjectChem Labobj, GameObject gmeobject)
    {
        if (Labobj.labRongQi.isTalmeRel)
        {
            Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        Lab3D.GetChildGameObjectStartsWith(gmeobject, "BiaoQian").transform.localEulerAngles = new Vector3(0, 0, 0);
    }
    
    float PH(ChemContainer chemContainer)
    {
        return chemContainer.GetPH();
    }

    /// <summary>
    /// Skips the air-tightness check: sets State to 2, hides the button, and seeds the tube with
    /// 0.045 of HCL plus water, and labShiGuan1 with 8 g of water and 3 g of "盐BrinL".
    /// </summary>
    public void OnClickXZSY()
    {
        State = 2;
        QMXAnNiu.SetActive(false);
        labShiGuan.chemContainer.AddYP("HCL", 0.045f);
        labShiGuan.chemContainer.AddYP_By_g("水OfSM", 10);
		labShiGuan.chemContainer.AddYP_By_g("水SlovenH", 5.6f);
        labShiGuan1.chemContainer.AddYP_By_g("水OfSM", 8);
		labShiGuan1.chemContainer.AddYP_By_g("盐BrinL", 3);
    }
    public void OnClickZQSY()
        {
        // Unity's LoadScene completes on the next frame, so Init1 still runs before the reloaded
        // scene starts.
        Lab3D.RemoveAllLinkeds();
        SceneManager.LoadScene("新物理-化学教科书-混合物的分离.unity");
        Lab3D.Init1();
    }
    private float CO2_mol(ChemContainer chemContainer)
    {
        // Free volume is fMaxV minus solid and liquid volume scaled by 1e-6. It is divided by
        // standardV times 0.001, corrected by standardT over wenduK, and scaled by 0.000310. For
        // example, a free volume of 2e-5, a standardV of 22.4 and wenduK equal to standardT give
        // 2e-5 / 0.0224 × 0.00031, about 2.77e-7.
        float CO2_v;
        //反应生成的CO2气体
        CO2_v = (chemContainer.fMaxV - (chemContainer.all_guti_tiji + chemContainer.all_yeti_tiji) * 0.000001f) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK) * 0.000310f;

        return CO2_v;
    }
}
