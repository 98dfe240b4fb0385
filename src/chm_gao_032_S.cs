/*
 * Runs one chemistry lab scene: Awake loads the scene's language table and finds the tube-mouth
 * child, and Start sets up the camera, finds the lab objects, seeds their reagents, disables some
 * menus and caches the localized texts. Each frame, Update sets reaction speeds from shaking and
 * temperature. While the first tube is upside down with its mouth in a container's liquid, Update
 * moves hydrochloric acid from the beaker into it. An integer state decides which step message and
 * one-time warning appear. CXSY resets the lab and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
//气体制备04---金属钠与氯气
public class chm_gao_032_S : MonoBehaviour
{
    /// <summary>
    /// Scene objects set in the Inspector; Start pairs each with the Lab3D.labObjs entry whose
    /// gmeObj is the same object.
    /// </summary>
    public GameObject gmeShiGuan;//第一个试管
    public GameObject gmeShaoBei;//小烧杯
    public GameObject gmeShiJiPingPinHong;//储氯气集气瓶
    public GameObject gmeShiJiPingDiGuanPinHong;//浓氯水
    public GameObject gmeShiGuanZhiJia;//盛酸性KMnO4溶液的试管
    public GameObject gmePHShiZhi;//含酚酞的NaOH
    public GameObject gmeBiSeKa;//比色卡
    public GameObject gmeShiGuan2;//要加热的第二支试管

    /// <summary>
    /// Found by child name in Awake; its world position is the point Update tests against
    /// containers.
    /// </summary>
    GameObject shiGuanKou;//玻璃管口
    /// <summary>
    /// Filled in Start. Update reads labShiGuan, labShiGuan2 and labPHShiZhi every frame, so Start
    /// must find entries of type LabObjectChem for them.
    /// </summary>
    LabObjectChem labShiGuan;//中间滴管漏斗
    LabObjectChem labShaoBei;//烧杯试管
    LabObjectChem labShiJiPingPinHong;//集气瓶
    LabObjectChem labShiJiPingDiGuanPinHong;//集气瓶底管2
    LabObjectChem labPHShiZhi;//玻璃管口
    LabObject labBiSeKa;//比色卡
    LabObjectChem labShiGuan2;//加热用的试管

    bool isFirstAddWater = true;
    /// <summary>
    /// Progress marker. 0→1 gives the acid-drip step, 1→2 shows hint 1, 2 or 1→3 stops dripping,
    /// 3→10 shows hint 4, CO2 in labPHShiZhi forces 4, and 4→5 shows step 5. Each warning is tied
    /// to one transition so it appears once.
    /// </summary>
    int state;
    /// <summary>
    /// Hidden in the Inspector but used in Start, so it must be set before Start runs.
    /// </summary>
    [HideInInspector]
	public GameObject buttonCXSY;
	/// <summary>
	/// Localized warning texts, read from Lab3D.languagesDic in Start.
	/// </summary>
	string strHint1;//提示1--“请在左侧试管加入少量高锰酸钾晶体作为反应物”
	string strHint2;//提示2--“请在加热仪器上对试管进行加热"
	string strHint3;//提示3--“此时黄光反射过强，不能置于光源照射区，以免影响实验效果"
	string strHint4;//提示5--“请先滴加浓盐酸至小烧杯-修改”
    /// <summary>
    /// Step titles; each is passed to ShowMessage with the strBuZhou text of the same number.
    /// </summary>
    string strStep2;//标题步骤2--在左侧试管继续滴加浓盐酸
    string strStep3;//标题步骤3--将左侧试管置于红光照射区
    string strStep4;//标题步骤4--反应结束时撤下加热装置，冷却至室温。
    string strStep5;//标题步骤5--向第二个试管滴入氢氧化钠至实验紫色，然后向试管加入浓氯水至紫色消失。

	string strBuZhou2;//标题步骤提示文字2--在左侧试管继续滴加浓盐酸
	string strBuZhou3;//标题步骤提示文字3--将左侧试管置于红光照射区
	string strBuZhou4;//标题步骤提示文字4--反应结束时撤下加热装置，冷却至室温。
    string strBuZhou5;//标题步骤提示文字5--向第二个试管滴入氢氧化钠至实验紫色，然后向试管加入浓氯水至紫色消失。

    void Awake()
    {
        // Loads the language table in Awake because Start reads languagesDic, and Unity runs every
        // Awake before any Start.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);

        shiGuanKou = Lab3D.GetChildGameObjectByName(gmeShiGuan, "玻璃管口");
    }
    private void Start()
    {
        //设置摄像机
        Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.25f, -0.62f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.2f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;   
        
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

        // Needs an object at the path Player/Camera; the camera values set above are applied here
        // with index 1.
        Lab3D.labScene.initCamrea(GameObject.Find("Player/Camera").GetComponent<Camera>(), 1);
        Lab3D.environmentQiTi = "空气";

        Lab3D.currentSceneName = StaticData.SceneName.chm_gao_farsen_huan3;
        Lab3D.currentSceneTitleName = StaticData.SceneNotesName.chm_gao_huan3;//界面标题
        Lab3D.currentSceneNotesName = StaticData.SceneNotesName.chm_gao_huan3;

        Lab3D.titleNamePY = "chm_gao_farsen_huan3-cn";//标题

        buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);

        //添加到物体集合中
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeShiGuan)
            {
                labShiGuan = item as LabObjectChem;
                // Starts slow, matching the cold, unshaken speed Update keeps setting.
                labShiGuan.chemContainer.fanYingSpeed = 0.01f;
                labShiGuan.labRongQi.speedXiShuQD = 1f;
            }

            if (item.gmeObj == gmeShaoBei)
            {
                labShaoBei = item as LabObjectChem;

                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    // Hides every menu item of the beaker, then gives it a store of HCl to drain
                    // while dripping.
                    item.labMenu.iMenuState[i]=(int)EnumMenuState.Hide;
                }

                labShaoBei.chemContainer.AddYP("HCl", 5f);
            }

            if (item.gmeObj == gmeShiJiPingPinHong)
            {
                for (int i = 0; i < item.labMenu.iCount; i++)
                {
                    item.labMenu.iMenuState[i] = 0;
                }

                labShiJiPingPinHong = item as LabObjectChem;

                // Both chlorine bottles use the same ratio: 0.1 Cl2 to 50 mL HCl here and 0.004 to
                // 2 mL below, 0.002 per mL each.
                labShiJiPingPinHong.chemContainer.AddYP("Cl2", 0.1f);
                //浓盐酸50mL
                labShiJiPingPinHong.chemContainer.AddYP_By_ml("HCl", 50);

            }


            if (item.gmeObj == gmeShiJiPingDiGuanPinHong)
            {
                labShiJiPingDiGuanPinHong = item as LabObjectChem;

                labShiJiPingDiGuanPinHong.chemContainer.AddYP("Cl2", 0.004f);
                //浓盐酸2mL
                labShiJiPingDiGuanPinHong.chemContainer.AddYP_By_ml("HCl", 2);

            }

            if (item.gmeObj == gmePHShiZhi)
            {
                labPHShiZhi = item as LabObjectChem;
                // Menus of the pH reagent, colour card and second tube are turned off; the first
                // tube's menu is switched in Update.
                labPHShiZhi.isMenuEnable = false;
            }

            if (item.gmeObj == gmeBiSeKa)
            {
                labBiSeKa = item;
                labBiSeKa.isMenuEnable = false;
            }

            if (item.gmeObj == gmeShiGuan2)
            {
                labShiGuan2 = item as LabObjectChem;
                labShiGuan2.isMenuEnable = false;
            }
        }

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["1050-13"];//还原试验

        // Shows the first step title and text at startup.
        _MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["1050-14"], Lab3D.languagesDic["1050-15"]);//标题步骤1--制备氯气，并在试管加入浓氯水

		//界面提示
		strHint1 = Lab3D.languagesDic["1050-1"];//请在左侧试管加入少量高锰酸钾晶体作为反应物
		strHint2 = Lab3D.languagesDic["1050-2"];//请在加热仪器上对试管进行加热
		strHint3 = Lab3D.languagesDic["1050-6"];//此时黄光反射过强，不能置于光源照射区，以免影响实验效果
		strHint4 = Lab3D.languagesDic["1050-7"];//请先滴加浓盐酸至小烧杯-修改
		strBuZhou2 = Lab3D.languagesDic["1050-3"];//在左侧试管继续滴加浓盐酸
		strBuZhou3 = Lab3D.languagesDic["1050-4"];//将左侧试管置于红光照射区
		strBuZhou4 = Lab3D.languagesDic["1050-5"];//反应结束时撤下加热装置，冷却至室温。
        strBuZhou5 = Lab3D.languagesDic["1050-12"];//向第二个试管滴入氢氧化钠至溶液呈紫色，然后向试管加入浓氯水至溶液变为无色。
		
		strStep2 = Lab3D.languagesDic["1050-8"];//步骤2--在左侧试管继续滴加浓盐酸
		strStep3 = Lab3D.languagesDic["1050-9"];//步骤3--将左侧试管置于红光照射区
		strStep4 = Lab3D.languagesDic["1050-10"];//步骤4--反应结束时撤下加热装置，冷却至室温。
        strStep5 = Lab3D.languagesDic["1050-11"];//步骤5--向第二个试管滴入氢氧化钠至实验紫色，然后向试管加入浓氯水至紫色消失。

        Lab3D.mouseState = (int)MouseState.NULL;

		// Calls yp_tiji_Update by name once, one second after Start.
		Invoke("yp_tiji_Update", 1f);

    }
    private void Update()
    {
        // Speed rule: 1 while shaken or above 25 degrees, otherwise 0.01. At exactly 25 and
        // unshaken the speed is 0.01, because the test is strict.
        if (labShiGuan.labRongQi.isZhenDang)
        {
            labShiGuan.chemContainer.fanYingSpeed = 1f;
        }
        else
        {
            if (labShiGuan.chemContainer.wendu > 25f)
            {
                labShiGuan.chemContainer.fanYingSpeed = 1f;
            }
            else
            {
                labShiGuan.chemContainer.fanYingSpeed = 0.01f;
            }
        }

        if (labShiGuan2.labRongQi.isZhenDang)
        {
            labShiGuan2.chemContainer.fanYingSpeed = 1f;
        }
        else
        {
            if (labShiGuan2.chemContainer.wendu > 25f)
            {
                labShiGuan2.chemContainer.fanYingSpeed = 1f;
            }
            else
            {
                labShiGuan2.chemContainer.fanYingSpeed = 0.01f;
            }
        }

        // The acid drip and step changes below run only while the first tube is inverted.
        if (labShiGuan.labRongQi.isDaoZhi)
        {
            float heiHongDistance;
            // Finds the container holding the tube mouth and reports how far the mouth is from its
            // liquid. Only containers whose name starts with RongQi count.
            LabObjectChem labObjectChemHRQ = LabRongQi.WorldPositionInWitchRongQiByHRStep(labShiGuan, shiGuanKou.transform.position, out heiHongDistance);
            if (labObjectChemHRQ != null && labObjectChemHRQ.name.StartsWith("RongQi"))
            {
                // A distance of zero or less counts as mouth in the liquid. The tube's menu is
                // then locked.
                if (heiHongDistance <= 0f)
                {
                    labShiGuan.labRongQi.isDaoZhiAndInWater = true;
                    labShiGuan.isMenuEnable = false;

                    // No links on the tube: drip acid if KMnO4 is present, otherwise go straight
                    // to step 3.
                    if (labShiGuan.linkedBys.Count == 0)
                    {
                        if (labShiGuan.chemContainer.GetYPIndex("KMnO4") != -1 && labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("KMnO4")] > 0f)
                        {
                            // Fill limit is two-thirds of fMaxV times 1,000,000. For example,
                            // fMaxV 0.00003 gives 20, and dripping stops once the liquid reaches
                            // it.
                            if (labShiGuan.chemContainer.all_yeti_tiji < labShiGuan.chemContainer.fMaxV * 2f / 3f * 1000000f)
                            {
                                //滴加浓盐酸
                                labShiGuan.chemContainer.AddYP_By_ml("HCl", 1f * Time.deltaTime);
                                labShaoBei.chemContainer.AddYP_By_ml("HCl", -0.25f * Time.deltaTime);

                                if (state == 1)
                                {
                                    //开启带按钮的警告信息
                                    WaringMessage._instance.ShowWarningMesssage(strHint1, 1, 3);
                                    state = 2;
                                }
                            }
                            else
                            {
                                // At the limit, step 3 is shown every frame and hint 2 only when
                                // coming from state 2. ToStandardAPGasDX then runs on each frame
                                // the tube stays over the limit.
                                _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                                if (state == 2)
                                {
                                    //开启带按钮的警告信息
                                    WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 3);
                                }
                                //停止滴加浓盐酸
                                state = 3;
                                LabRongQi.ToStandardAPGasDX(labShiGuan.chemContainer);
                            }
                        }
                        else
                        {
                            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
                            if (state == 2)
                            {
                                //开启带按钮的警告信息
                                WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 3);
                            }
                            state = 3;
                        }
                    }
                    else
                    {
                        // With links on the tube, step 2 begins only when the tube is nearly empty
                        // of liquid and its mouth is at least 0.01 below the liquid, deeper than
                        // the plain in-water threshold.
                        if (labShiGuan.chemContainer.all_yeti_tiji < 0.001f)
                        {
                            if (labShiGuan.chemContainer.GetYPIndex("KMnO4") != -1 && labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("KMnO4")] > 0f && heiHongDistance <= -0.01f)
                            {
                                //标题步骤1--在左侧试管继续滴加浓盐酸
                                _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
                                if (state == 0)
                                {
                                    WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 3);
                                }
                                state = 1;
                            }
                        }
                    }
                }
                else
                {
                    // Mouth out of the liquid: the flag is cleared, and the menu is re-enabled
                    // only if this component's object has no parent.
                    labShiGuan.labRongQi.isDaoZhiAndInWater = false;
                    if (gameObject.transform.parent == null)
                    {
                        labShiGuan.isMenuEnable = true;
                    }
                }
            }
        }

        // CO2 in labPHShiZhi sets state 4 and shows step 4 on every frame, overriding any earlier
        // state.
        if (labPHShiZhi.chemContainer.GetYPIndex("CO2") != -1)
        {
            state = 4;
            //文字步骤3，固体部分溶解以后
            _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
        }
        else
        {
            // Lifting the tube upright in state 3 shows hint 4 once, and state 10 keeps it from
            // repeating.
            if (state == 3 && !labShiGuan.labRongQi.isDaoZhi)
            {
                //开启带按钮的警告信息
                WaringMessage._instance.ShowWarningMesssage(strHint4, 0, 3);
                state = 10;
            }
        }

        if (state == 4 || state == 5)
        {
            // In states 4 and 5, a tube with less than 3 of liquid drops its speed factor from the
            // 1 set in Start to 0.1.
            if (labShiGuan.chemContainer.all_yeti_tiji < 3)
            {
                labShiGuan.labRongQi.speedXiShuQD = 0.1f;
            }
        }

        // Either tube holding both CO2 and Cl2 moves state 4 to 5 and shows step 5. The check at
        // the top sets 4 again while labPHShiZhi holds CO2, so this can repeat on later frames.
        if ((labShiGuan.chemContainer.GetYPIndex("CO2") != -1 && labShiGuan.chemContainer.GetYPIndex("Cl2") != -1)
            || (labShiGuan2.chemContainer.GetYPIndex("CO2") != -1 && labShiGuan2.chemContainer.GetYPIndex("Cl2") != -1))
        {
            if (state == 4)
            {
                state = 5;
                _MessageTiShi_S._instance.ShowMessage(strStep5, strBuZhou5);
            }
        }
    }

    /// <summary> 还原实验 /// </summary>
    public void CXSY()
    {
        // Clears links and resets Lab3D before reloading, so the reloaded scene starts from
        // Start's setup.
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    void AddSO2()
    {
        // Empties the first tube, then adds KMnO4 in millilitres equal to fMaxV times 1,000,000,
        // the same scale as the fill limit in Update.
        labShiGuan.chemContainer.ClearYP();
        labShiGuan.chemContainer.AddYP_By_ml("KMnO4", labShiGuan.chemContainer.fMaxV * 1000000);
    }

}
