/*
 * Runs one lab scene as a step machine over the containers that Start finds in Lab3D.labObjs.
 * Start stocks some of those containers, switches off menu entries and reads the localized texts.
 * Update advances iState as labShaoBei receives a solid and is emptied, is refilled and emptied
 * twice and is shaken, then checks the solute mass in labRLP. DianDao and YaoHuang only set num or
 * isShake after their checks pass; Update reads those fields to turn gmeRongLiangPing frame by
 * frame. Update also keeps the stirring rod in step with labShaoBei and warns about overfilling
 * and bad pours. CXSY resets Lab3D and loads another scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Update dereferences labShaoBei, labXiKouPing and labRLP every frame without checks, so those
/// three objects must be among Lab3D.labObjs when Start runs.
/// </summary>
public class chm_gao_006_S : MonoBehaviour
{
    public GameObject gmeShaoBei;
    public GameObject gmeShaoBei2;
    public GameObject gmeXiKouPing;
    public GameObject gmeGuangKouPing;
    public GameObject gmeRongLiangPing;
    /// <summary>
    /// Bound in Start by comparing each Lab3D.labObjs entry's gmeObj with the public GameObjects
    /// above; the casts use as, so an entry that is not a LabObjectChem leaves its field null.
    /// </summary>
    private LabObjectChem labShaoBei;
    private LabObjectChem labShaoBei2;
    private LabObjectChem labXiKouPing;
    private LabObjectChem labGuangKouPing;
    private LabObjectChem labRLP;

    public GameObject gmeTuoPanTP;
    private _TuoPanTianPing_S TuoPanTP;
    public GameObject rotateAround;
    /// <summary>
    /// Found by name in Start rather than assigned in the inspector, so the scene must hold objects
    /// named ButtonDD and ButtonYaoH.
    /// </summary>
    private GameObject buttonDD;
    private GameObject buttonYaoH;
    public GameObject gmeBoLiBang;
    private GameObject gmeBoLiBangLs;
    public GameObject gmeBoLiBangJiaoBan;
    public GameObject gmeYouMa;
    public GameObject buttonCXSY;

    /// <summary>
    /// Read once in Start; the key numbers do not follow the field numbers, e.g. strHint3 holds
    /// WaringMessage_004 and strHint7 holds WaringMessage_010.
    /// </summary>
    private string strHint1;
    private string strHint2;
    private string strHint3;
    private string strHint4;
    private string strHint5;
    
    private string strHint6;
    private string strHint7;
    private string strHint8;
    
    private string strStep1;
    private string strStep2;
    private string strStep3;
    private string strStep4;
    private string strBuZhou1;
    private string strBuZhou2;
    private string strBuZhou3;
    private string strBuZhou4;
    /// <summary>
    /// Step machine: 0 until labShaoBei gets a solid, 2 until it is emptied, 3 while it is emptied
    /// twice more and shaken, 4 after that, and 5 once the inversion in Update finishes; only 5
    /// checks the solute mass.
    /// </summary>
    int iState;
    int isZheng; //0为初始化 - 1为正转 - 2为反转 
    /// <summary>
    /// -1 and -2 let the shake run, -3 marks a finished shake, 0 to 3 is the inversion, 4 closes it
    /// and 5 means it is done.
    /// </summary>
    int num = -1; //次数 - 每次过2w转一次数
    bool isShake; //摇晃 - 故障摇晃
    /// <summary>
    /// Never reset in the shown code, so once it reaches 4 seconds the shake cannot play again.
    /// </summary>
    float time_Shake; //摇晃时间 - 故障摇晃
    /// <summary>
    /// Counts drops of labShaoBei's liquid from above 0.2 to below 0.2 during step 3; two are
    /// needed to reach step 4.
    /// </summary>
    int xiDi_num;

    /// <summary>
    /// Makes each emptying count once rather than on every frame the container stays empty.
    /// </summary>
    bool HaveWater_SB;
    
    float water_Xkp;
    /// <summary>
    /// labRLP's liquid volume in the previous frame, compared by Update to detect a change.
    /// </summary>
    float water_Rlp;
    float water_Sb;
    /// <summary>
    /// Awake runs before Start, so languagesDic is filled before Start reads its texts.
    /// </summary>
    private void Awake()
    {
        //导入语言
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.31f, -0.66f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.26f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1);
        Lab3D.labScene.initCamrea(GameObject.Find("MainCamera").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_gao_006_S";
        Lab3D.currentSceneTitleName = "chm_gao_006_S_title";
        Lab3D.currentSceneNotesName = "chm_gao_006_S_Notes";
        Lab3D.titleNamePY = "chm_gao_006_S_titlePY";
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;
                labShaoBei.chemContainer.isDissolving = true;
                // Zeroes iMenuState from index 2 up and leaves the first two entries as they are;
                // the branches below use the same loop.
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = 0;
                }

                // Dissolving is switched on and its speed tripled only for this container.
                labShaoBei.chemContainer.rongJieSpeed *= 3;
            }
            else if (item.gmeObj == gmeXiKouPing) //给洗瓶加液体
            {
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = 0;
                }

                labXiKouPing = item as LabObjectChem;
                // Starts with 125 ml of H2O, and speedXiShuQD is cut to a fifth, e.g. 1.0 becomes
                // 0.2.
                labXiKouPing.chemContainer.AddYP_By_ml("H2O", 125);
                labXiKouPing.labRongQi.speedXiShuQD *= 0.2f;
            }
            else if (item.gmeObj == gmeGuangKouPing) //给广口瓶加液体
            {
                labGuangKouPing = item as LabObjectChem;
                labGuangKouPing.chemContainer.AddYP("O2", 1);
                labGuangKouPing.isMenuEnable = false;
            }
            else if (item.gmeObj == gmeRongLiangPing)
            {
                // Zeroes every iMenuState entry except index 4.
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    if (i != 4)
                    {
                        item.labMenu.iMenuState[i] = 0;
                    }
                }

                labRLP = item as LabObjectChem;
                labRLP.isMenuEnable = false;
                labRLP.labRongQi.maxHeightQD = 0.17f;
            }
            else if (item.gmeObj.name.StartsWith("NamePrefix")) //菜单不可用
            {
                for (int i = 2; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = 0;
                }
            }
            else if (item.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = item as LabObjectChem;
                labShaoBei2.isMenuEnable = false;
            }
        }

        TuoPanTP = gmeTuoPanTP.GetComponent<_TuoPanTianPing_S>();
        buttonDD = GameObject.Find("ButtonDD");
        buttonYaoH = GameObject.Find("ButtonYaoH");
        // The stirring copy starts hidden; Update shows it whenever labShaoBei holds both solid
        // and liquid.
        gmeBoLiBangJiaoBan.SetActive(false);
        gmeBoLiBangLs = gmeBoLiBang.transform.GetChild(0).gameObject;
        Lab3D.mouseState = MouseState.None;

        strHint1 = Lab3D.languagesDic["WaringMessage_001"];
        strHint2 = Lab3D.languagesDic["WaringMessage_002"];
        strHint3 = Lab3D.languagesDic["WaringMessage_004"];
        strHint4 = Lab3D.languagesDic["WaringMessage_005"];
        strHint5 = Lab3D.languagesDic["WaringMessage_006"];
        strHint6 = Lab3D.languagesDic["WaringMessage_007"];
        strHint7 = Lab3D.languagesDic["WaringMessage_010"];
        strHint8 = Lab3D.languagesDic["WaringMessage_009"];
        strBuZhou1 = Lab3D.languagesDic["BuZhou_003"];
        strBuZhou2 = Lab3D.languagesDic["BuZhou_004"];
        strBuZhou3 = Lab3D.languagesDic["BuZhou_005"];
        strBuZhou4 = Lab3D.languagesDic["BuZhou_006"];
        strStep1 = Lab3D.languagesDic["TiShiYuYan_006"];
        strStep2 = Lab3D.languagesDic["TiShiYuYan_007"];
        strStep3 = Lab3D.languagesDic["TiShiYuYan_003"];
        strStep4 = Lab3D.languagesDic["TiShiYuYan_009"];

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["QieHuan_011"];
        buttonDD.GetComponentInChildren<Text>().text = Lab3D.languagesDic["QieHuan_006"];
        buttonYaoH.GetComponentInChildren<Text>().text = Lab3D.languagesDic["QieHuan_007"];
        _MessageTiShi_S._instance.ShowMessage(strStep1, strBuZhou1);
        // The three buttons share one x and are stacked 40 units apart.
        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);
        buttonDD.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 40);
        buttonYaoH.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 80);
    }

    // Update is called once per frame
    void Update()
    {
        // While both solid and liquid are present, the stirring copy is shown and the loose rod is
        // parked at y 1000. Otherwise the rod comes back to y 0.002, but only if it is above 100,
        // so a rod the user has placed elsewhere is not moved.
        if (labShaoBei.labRongQi.solidV > 0 && labShaoBei.labRongQi.liquidV > 0)
        {
            gmeBoLiBangJiaoBan.SetActive(true);
            labShaoBei.labRongQi.isJiaoBan = true;
            gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 1000f,
                gmeBoLiBang.transform.position.z);
        }
        else
        {
            gmeBoLiBangJiaoBan.SetActive(false);
            if (gmeBoLiBang.transform.position.y > 100f)
            {
                gmeBoLiBang.transform.position = new Vector3(gmeBoLiBang.transform.position.x, 0.002f,
                    gmeBoLiBang.transform.position.z);
            }
        }

        // Above 102 the warning shows and the frame ends here. The step machine, the inversion,
        // the shake and the water_Rlp update are all skipped until the volume falls again.
        if (labRLP.labRongQi.liquidV > 102)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 4f);
            return;
        }

        if (iState == 0)
        {
            if (labShaoBei.labRongQi.solidV > 0)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                iState = 2;
            }
        }

        if (iState == 2)
        {
            // 0.2 is treated as empty, here and in step 3.
            if (labShaoBei.labRongQi.liquidV <= 0.2f && labShaoBei.labRongQi.solidV <= 0)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                iState = 3;
                buttonYaoH.SetActive(true);
            }
            else if (labShaoBei.labRongQi.isTalmeRel && labShaoBei.labRongQi.solidV > 0)
            {
                // Shown on every frame that labShaoBei pours while solid is still in it.
                WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 4f);
            }
        }
        else if (iState == 3)
        {
            // With the flag this forms an edge detector: 0.5 sets it, and a later fall to 0.1
            // counts one emptying and clears it.
            if (labShaoBei.labRongQi.liquidV > 0.2f)
            {
                HaveWater_SB = true;
            }

            if (HaveWater_SB && labShaoBei.labRongQi.liquidV < 0.2f)
            {
                HaveWater_SB = false;
                xiDi_num++;
            }

            // isShake only needs to have been set by YaoHuang; the shake itself need not have
            // finished.
            if (xiDi_num >= 2 && isShake)
            {
                _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
                iState = 4;
            }
        }
        else if (iState == 5)
        {
            // Mass is O2 plus n(NaCl) when labRLP holds a solid and both entries exist, n(NaCl)
            // alone otherwise, or 0 if it is absent, which is below 5.5 and warns. Any mass
            // outside 5.5 to 6.1 warns on every frame.
            float debug_float = 0;
            if (labRLP.labRongQi.solidV > 0 && labRLP.chemContainer.GetYPIndex("O2") != -1 &&
                labRLP.chemContainer.GetYPIndex("n(NaCl)") != -1)
            {
                // Both entries are present here.
                debug_float = labRLP.chemContainer.yp_zhiliang[labRLP.chemContainer.GetYPIndex("O2")] +
                              labRLP.chemContainer.yp_zhiliang[labRLP.chemContainer.GetYPIndex("n(NaCl)")];
            }
            else if (labRLP.chemContainer.GetYPIndex("n(NaCl)") != -1)
            {
                debug_float =
                    labRLP.chemContainer.yp_zhiliang[labRLP.chemContainer.GetYPIndex("n(NaCl)")];
            }

            if (debug_float < 5.5f)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 4f);
            }
            else if (debug_float > 6.1f)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint4, 0, 4f);
            }
        }

        // DianDao starts this by setting num to 0. num rises on every frame where z reads 0 or 270
        // to 360, so the first upright frame already makes it 1. The object then turns at +180°/s
        // up to 180, reverses there and turns back past 0, adding one each time, until num is 4.
        if (num >= 0 && num < 4)
        {
            if (num == 0)
            {
                gmeRongLiangPing.transform.GetChild(8).gameObject.SetActive(true);
                // The object is raised 0.05 with the pivot 0.09 above it, then made kinematic so
                // physics does not undo the rotation.
                gmeRongLiangPing.transform.position += new Vector3(0, 0.05f, 0);
                rotateAround.transform.position = gmeRongLiangPing.transform.position +
                                                  new Vector3(0, 0.09f, 0);
                labRLP.isKinematic = true;
            }

            gmeRongLiangPing.layer = LayerMask.NameToLayer("Default");
            if (gmeRongLiangPing.transform.eulerAngles.z >= 180 &&
                gmeRongLiangPing.transform.eulerAngles.z < 270)
            {
                isZheng = 1;
            }
            else if (gmeRongLiangPing.transform.eulerAngles.z >= 270 ||
                     gmeRongLiangPing.transform.eulerAngles.z == 0)
            {
                isZheng = 2;
                num++;
            }

            if (isZheng == 1)
            {
                gmeRongLiangPing.transform.RotateAround(rotateAround.transform.position, Vector3.forward,
                    -180 * Time.deltaTime);
            }
            else if (isZheng == 2)
            {
                gmeRongLiangPing.transform.RotateAround(rotateAround.transform.position, Vector3.forward,
                    180 * Time.deltaTime);
            }

            // Passing the angle to labRongQi every frame makes it redraw the liquid at the current
            // tilt.
            labRLP.labRongQi.forceDeg = gmeRongLiangPing.transform.eulerAngles.z;
            labRLP.labRongQi.isReDrawAll = true;
            labRLP.labRongQi.isForceDeg = true;
        }
        else if (num == 4)
        {
            // Runs once, since num moves to 5. The angle is reset, step 5 begins and 0.3 ml of H2O
            // is taken out of labRLP. DianDao cannot restart the inversion from num 5.
            labRLP.isKinematic = false;
            gmeRongLiangPing.transform.eulerAngles = Vector3.zero;
            gmeRongLiangPing.transform.GetChild(8).gameObject.SetActive(false);
            num++;
            iState = 5;
            labRLP.labRongQi.forceDeg = gmeRongLiangPing.transform.eulerAngles.z;
            labRLP.labRongQi.isReDrawAll = true;
            labRLP.labRongQi.isForceDeg = true;
            labRLP.chemContainer.AddYP_By_ml("H2O", -0.3f);
        }

        // Shaking only starts at num -1, which is the default for num. Step -1 raises the flask
        // and sets the pivot the same way inversion does, then
        // moves num to -2 so the setup runs once.
        if (isShake && num > -3 && num < 0)
        {
            // Only this frame raises the object and shows child 9; the -2 frames that follow only
            // rock it.
            if (num == -1)
            {
                gmeRongLiangPing.transform.position += new Vector3(0, 0.05f, 0);
                gmeRongLiangPing.transform.GetChild(9).gameObject.SetActive(true);
                rotateAround.transform.position = gmeRongLiangPing.transform.position +
                                                  new Vector3(0, 0.09f, 0);
                labRLP.isKinematic = true;
                isZheng = 1;
                num--;
            }

            // For 4 seconds the object rocks at 90°/s, reversing when z enters 30–60 or 300–330.
            // From upright it turns negative first and reverses on reaching 330, so it swings
            // about 30° each way.
            if (time_Shake < 4)
            {
                gmeRongLiangPing.layer = LayerMask.NameToLayer("Default");
                time_Shake += Time.deltaTime;
                if (gmeRongLiangPing.transform.eulerAngles.z >= 30 &&
                    gmeRongLiangPing.transform.eulerAngles.z <= 60)
                {
                    isZheng = 1;
                }
                else if (gmeRongLiangPing.transform.eulerAngles.z <= 330 &&
                         gmeRongLiangPing.transform.eulerAngles.z >= 300)
                {
                    isZheng = 2;
                }

                if (isZheng == 1)
                {
                    gmeRongLiangPing.transform.RotateAround(rotateAround.transform.position, Vector3.forward,
                        -90 * Time.deltaTime);
                }
                else if (isZheng == 2)
                {
                    gmeRongLiangPing.transform.RotateAround(rotateAround.transform.position, Vector3.forward,
                        90 * Time.deltaTime);
                }
            }
            else
            {
                // -3 ends the shake; DianDao can still start the inversion from here because it
                // accepts any num up to -1.
                num = -3;
                labRLP.isKinematic = false;
                gmeRongLiangPing.transform.eulerAngles = Vector3.zero;
                gmeRongLiangPing.transform.GetChild(9).gameObject.SetActive(false);
            }
        }

        // The pour check runs only on frames where labRLP's volume changed, was nonzero last frame
        // and stays under 102, so the first pour into an empty labRLP is never checked.
        if (labRLP.labRongQi.liquidV != water_Rlp && water_Rlp != 0 && labRLP.labRongQi.liquidV < 102)
        {
            if (labShaoBei.labRongQi.isTalmeRel && labShaoBei.labRongQi.liquidV > 0)
            {
                // A ray 0.5 long goes down from the pour point on the RayCast layer. It warns if
                // it hits gmeRongLiangPing while child 1 of gmeBoLiBang has a local x angle of at
                // most 271; the labXiKouPing block below repeats this.
                Ray _ray = new Ray(
                    labShaoBei.gmeObj.transform.TransformPoint(labShaoBei.labRongQi.talmeRelPoint),
                    Vector3.down);
                int layerMask = 1 << LayerMask.NameToLayer("RayCast");
                RaycastHit _hit = new RaycastHit();
                if (Physics.Raycast(_ray, out _hit, 0.5f, layerMask) &&
                    Lab3D.GetRootGameObjectFormChild(_hit.transform.gameObject, 1) == gmeRongLiangPing &&
                    gmeBoLiBang.transform.GetChild(1).localEulerAngles.x <= 271f)
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint5, 0, 4f);
                }
            }

            if (labXiKouPing.labRongQi.isTalmeRel && labXiKouPing.labRongQi.liquidV > 0)
            {
                Ray _ray = new Ray(
                    labXiKouPing.gmeObj.transform.TransformPoint(labXiKouPing.labRongQi.talmeRelPoint),
                    Vector3.down);
                int layerMask = 1 << LayerMask.NameToLayer("RayCast");
                RaycastHit _hit = new RaycastHit();
                if (Physics.Raycast(_ray, out _hit, 0.5f, layerMask) &&
                    Lab3D.GetRootGameObjectFormChild(_hit.transform.gameObject, 1) == gmeRongLiangPing &&
                    gmeBoLiBang.transform.GetChild(1).localEulerAngles.x <= 271f)
                {
                    WaringMessage._instance.ShowWarningMesssage(strHint5, 0, 4f);
                }
            }
        }

        // Stored last so the next frame compares against this frame's volume.
        water_Rlp = labRLP.labRongQi.liquidV;
    }

    public void DianDao()
    {
        Lab3D.isMouseCtrlButton = true;
        // A rod within 0.05 in x and 0.15 in y of gmeRongLiangPing is moved 0.07 to the left and
        // 0.15 up from it before the turning starts.
        if (Mathf.Abs(gmeRongLiangPing.transform.position.x - gmeBoLiBang.transform.position.x) < 0.05f &&
            Mathf.Abs(gmeRongLiangPing.transform.position.y - gmeBoLiBang.transform.position.y) < 0.15f)
        {
            gmeBoLiBang.transform.position = gmeRongLiangPing.transform.position -
                                             new Vector3(0.07f, -0.15f, 0f);
        }

        // Inversion starts only with more than 98 liquid and a sealed container, and only from num
        // -1 or lower, so it runs at most once.
        if (labRLP.labRongQi.liquidV <= 98)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint6, 0, 4f);
        }
        else if (!labRLP.chemContainer.isMiFeng)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint7, 0, 4f);
        }
        else
        {
            Lab3D.isMouseCtrlButton = true;
            if (num <= -1)
            {
                num = 0;
            }
        }
    }

    public void YaoHuang()
    {
        // Only the seal is checked, not the volume. isShake moves iState 3 on, but Update rocks
        // the object only while num is -1 or -2, so after DianDao has started the inversion no
        // shake is played.
        if (labRLP.chemContainer.isMiFeng)
        {
            if (Mathf.Abs(gmeRongLiangPing.transform.position.x - gmeBoLiBang.transform.position.x) < 0.05f &&
                Mathf.Abs(gmeRongLiangPing.transform.position.y - gmeBoLiBang.transform.position.y) < 0.15f)
            {
                gmeBoLiBang.transform.position = gmeRongLiangPing.transform.position -
                                                 new Vector3(0.07f, -0.15f, 0f);
            }

            Lab3D.isMouseCtrlButton = true;
            isShake = true;
        }
        else
        {
            WaringMessage._instance.ShowWarningMesssage(strHint8, 0, 3f);
        }
    }

    /// <summary>
    /// Snaps gmeYouMa's local x to 0.0232 when it is on the eLer layer, the mouse is idle and x
    /// lies between 0.015 and 0.035, e.g. 0.03 becomes 0.0232.
    /// </summary>
    void YouMaCtr()
    {
        if (gmeYouMa.layer == LayerMask.NameToLayer("eLer"))
        {
            if (Lab3D.mouseState == MouseState.None)
            {
                if (0.015f < gmeYouMa.transform.localPosition.x && gmeYouMa.transform.localPosition.x < 0.035f)
                {
                    gmeYouMa.transform.localPosition = new Vector3(0.0232f, gmeYouMa.transform.localPosition.y,
                        gmeYouMa.transform.localPosition.z);
                }
            }
        }
    }

    public void CXSY()
    {
        Lab3D.isMouseCtrlButton = true;
        // Links are cleared and Lab3D is reset before the other scene is loaded.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene("chm_gao_chushi_006");
    }

    public void button()
    {
        Lab3D.isMouseCtrlButton = true;
    }
}
