/*
 * Runs a lab scene in which the water column of a delivery tube is scaled every frame from where
 * it sits relative to an oxygen-filled test tube. Start finds the lab objects, stocks the
 * containers and loads localized strings. Update places the water, lowers oxygen while the water
 * climbs, and drives a timed check that TestQiMiXing starts. LateUpdate sets the nail script's
 * canFuShi flag, which Update reads. TestQiMiXing uses the labParent and fWater values left by the
 * last Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_gao_095_S : MonoBehaviour {
	public GameObject gmeShiGuan;
	public GameObject gmeJuZhiShiGuan;
	public GameObject gmeShaoBei;
    public GameObject gmeNieZi;
	public GameObject gmeDaoGuan;
	private LabObjectChem labShiGuan;
	private LabObjectChem labJuZhiShiGuan;
	private LabObjectChem labShaoBei;
	private LabObject labDaoGuan;
	public GameObject gmeTieDing;
	private GameObject gmeShapesV;
	private GameObject water;
	private chm_gao_086_TieDing tieDing_S;
	private bool hasReduceO2;
	public  ParticleSystem[] particlesTieXiu;
	/// <summary>
	/// Depth result of the container lookup for the water; Update treats a negative value as the
	/// water being inside the test tube.
	/// </summary>
	private float fWater;
	private LabObjectChem labParent;
	public GameObject gmeMiaoBiao;
	private time_pass miaoBiao_S;
	/// <summary>
	/// Lets the stopwatch appear once; after it is hidden again, the rust particles start.
	/// </summary>
	private bool showedTime;
	public GameObject buttonJCQMX;
	private GameObject gmeShou;
	private bool startJC;
	private float timer;
	/// <summary>
	/// Stays 0 until the step-2 message has been shown, then becomes 1, so that message appears
	/// once.
	/// </summary>
	private int state;
	public GameObject buttonCXSY;
	private string strStep2;
	private string strBuZhou2;
	private string strHint1;
	private string strHint2;
    private string strHint3;
	private float fWater2;
	private LabObjectChem labParent2;

    private void Awake()
    {
        //多语言
        Lab3D.LoadLanguages(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    // Use this for initialization
    void Start () {
        //重置场景
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2f, -0.47f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.18f, 0);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80f / 255, 80f / 255, 80f / 255, 1);
		Lab3D.labScene.initCamrea(GameObject.Find("PlayerCar").GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = "SCENE_NAME";
        Lab3D.currentSceneTitleName = "Test1_2";
        Lab3D.currentSceneNotesName = "Test1_2";
		//名称
        Lab3D.titleNamePY = "DYDRLab_ChheShouShe2";
		// Matches scene lab objects to the assigned GameObjects to fill the private references
		// used by Update.
		foreach(LabObject l in Lab3D.labObjs)
		{
			if(l.gmeObj == gmeShiGuan)
			{
				labShiGuan = l as LabObjectChem;
				// The test tube starts with 8 ml O2; Update tops it back up to 8 whenever the
				// water is not consuming it.
				labShiGuan.chemContainer.AddYP_By_ml("O2", 8);
				labShiGuan.isMenuEnable = false;
			}
			else if (l.gmeObj == gmeJuZhiShiGuan)
			{
				labJuZhiShiGuan = l as LabObjectChem;
				labJuZhiShiGuan.isMenuEnable = false;
				gmeShou = Lab3D.GetChildGameObjectByName(gmeJuZhiShiGuan,"Shou_");
			}
			else if(l.gmeObj == gmeShaoBei)
			{
				labShaoBei = l as LabObjectChem;
				labShaoBei.chemContainer.AddYP_By_ml("O2", 180f);
				labShaoBei.chemContainer.AddYP("N3",1.1f);
				labShaoBei.isMenuEnable = false;
			}
			else if(l.gmeObj == gmeDaoGuan)
			{
				labDaoGuan = l as LabObjectChem;
				water = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "Water");
				gmeShapesV = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "ShapesV");
			}
		}
		miaoBiao_S = gmeMiaoBiao.GetComponentInChildren<time_pass>();
		miaoBiao_S.Miao.SetActive(false);
		tieDing_S = gmeTieDing.GetComponent<chm_gao_086_TieDing>();

        buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["112"];
        buttonJCQMX.GetComponentInChildren<Text>().text = Lab3D.languagesDic["185"];
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["MESSAGE_TITLE"], Lab3D.languagesDic["MESSAGE_TEXT"]);
		strBuZhou2 = Lab3D.languagesDic["122"];
		strStep2 = Lab3D.languagesDic["STEP2"];
		strHint1 = Lab3D.languagesDic["104"];
		strHint2 = Lab3D.languagesDic["98"];
		strHint3 = Lab3D.languagesDic["100"];
        //初始化
        Lab3D.mouseState = MouseState.None;
	}
	
	// Update is called once per frame
	void Update () {
		// Kept in fields so that TestQiMiXing can check that step one was done.
		labParent = LabRongQi.WorldPositionInWitchRongQi(water.transform.position, out fWater);
		if (labParent == labShiGuan && fWater < 0)
		{
			float H = labShiGuan.gmeObj.transform.position.y + labShiGuan.labRongQi.cutPlanePosition.y - water.transform.position.y;
			// Converts height H into a Y scale for the water. The divisor is ShapesV Y scale / 10
			// * 0.1 / 50, so a Y scale of 10 gives 0.002, and H = 0.01 gives a waterTop of 5.
			float waterTop = H / (Mathf.Abs(gmeShapesV.transform.localScale.y) / 10 * 0.1f / 50);
			if (tieDing_S.canFuShi)
			{
				if (gmeTieDing.transform.parent == gmeJuZhiShiGuan.transform)
				{
					// The stopwatch shows only once the second tube has at least two incoming
					// links.
					if (!showedTime && !gmeMiaoBiao.activeSelf && labJuZhiShiGuan.linkedBys.Count >= 2)
					{
						gmeMiaoBiao.SetActive(true);
						showedTime = true;
					}
					if (showedTime && !gmeMiaoBiao.activeSelf)
					{
						foreach (ParticleSystem p in particlesTieXiu)
						{
							if (!p.isPlaying)
							{
								p.Play();
							}
						}
					}
				}
				if (labJuZhiShiGuan.linkedBys.Count >= 2 && gmeTieDing.transform.parent == gmeJuZhiShiGuan.transform)
				{
					// Sets the ceiling for the rise with the same conversion, but with 0.007 added
					// to H. With the 0.002 divisor, the water can climb 3.5 above waterTop.
					float rate = (H + 0.007f) / (Mathf.Abs(gmeShapesV.transform.localScale.y) / 10 * 0.1f / 50);
					if (water.transform.localScale.y < waterTop)
					{
						water.transform.localScale = new Vector3(1, waterTop, 1);
					}
					else if (water.transform.localScale.y < rate)
					{
						hasReduceO2 = true;
						//水位上移
						water.transform.localScale += (new Vector3(0, 1, 0)) * 0.1f * Time.deltaTime;
						// Removes 0.001 ml O2 per second while the water rises. hasReduceO2 then
						// stops the outer reset branch from zeroing the water.
						labShiGuan.chemContainer.AddYP_By_ml("O2", -0.001f * Time.deltaTime);
					}
				}
				else
				{
					water.transform.localScale = new Vector3(1, waterTop, 1);
					if (labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")] < 8)
					{
						labShiGuan.chemContainer.AddYP_By_ml("O2", 8 - labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")]);
					}
				}
			}
			else if (startJC)
			{
				// The timer passes 3 only after the code below has hidden the hand at 2 seconds,
				// so the refill starts about a second later.
				if (!gmeShou.activeSelf && timer > 3)
				{
					// Refills at 0.5 scale per second until the water stands 1 above waterTop.
					if (water.transform.localScale.y - waterTop < 1)
					{
						water.transform.localScale += (new Vector3(0, 0.5f, 0)) * Time.deltaTime;
					}
					else if (state == 0)
					{
						_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
						state = 1;
					}
				}
			}
			else
			{
				if (water.transform.localScale.y < waterTop || labJuZhiShiGuan.linkedBys.Count < 2)
				{
					water.transform.localScale = new Vector3(1, waterTop, 1);
				}
				if (labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")] < 8)
				{
					labShiGuan.chemContainer.AddYP_By_ml("O2", 8 - labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")]);
				}
			}
		}
		else if (labJuZhiShiGuan.linkedBys.Count < 2 || (!startJC && !hasReduceO2))
		{
			//水位归零
			water.transform.localScale = new Vector3(1, 0, 1);
			if (labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")] < 8)
			{
				labShiGuan.chemContainer.AddYP_By_ml("O2", 8 - labShiGuan.chemContainer.yp_tiji[labShiGuan.chemContainer.GetYPIndex("O2")]);
			}
		}

		if (!startJC)
		{
			return;
		}
		// Tells the nail script that the check has started.
		tieDing_S.isReady = true;
		if (gmeShou.activeSelf)
		{
			if (water.transform.localScale.y > 0)
			{
				// While the hand is shown, the water drains at 0.5 per second, and the timer runs
				// only after it has drained.
				water.transform.localScale -= (new Vector3(0, 0.5f, 0)) * Time.deltaTime;
			}
			else
			{
				//计时器
				timer += Time.deltaTime;
				if (timer < 2)
				{
					// For the first 2 seconds, adds S to the second tube at 1e-5 per second, about
					// 2e-5 in total.
					labJuZhiShiGuan.chemContainer.AddYP("S", 1e-5f * Time.deltaTime);
				}
				else
				{
					gmeShou.SetActive(false);
				}
			}
		}
		else
		{
			timer += Time.deltaTime;
		}
		// Removing the links cancels the check and hides the hand; timer and state keep their
		// values.
		if (labJuZhiShiGuan.linkedBys.Count < 2)
		{
			startJC = false;
			if (gmeShou.activeSelf)
			{
				gmeShou.SetActive(false);
			}
		}
    }

	void LateUpdate () {
		labParent2 = LabRongQi.WorldPositionInWitchRongQi(gmeTieDing.transform.position, out fWater2);
		// This method never clears canFuShi, so it stays true once the nail has been below -0.05
		// in the beaker.
		if (labParent2 == labShaoBei && fWater2 < -0.05f)
		{
			tieDing_S.canFuShi = true;
		}
	}

    public void CXSY()
    {
		//清空动画
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        // Reloads the scene named in currentSceneName, as set in Start, to restart the experiment.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
    }

    public void TestQiMiXing()
    {
		for (int i = 0; i < labJuZhiShiGuan.linkedTos.Count; i++)
		{
			// A qi2 link from the second tube blocks the check with the first hint.
			if (labJuZhiShiGuan.linkedTos[i].linkType == "qi2")
			{
                WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 1);
				return;
			}
		}
		if (labJuZhiShiGuan.linkedBys.Count <= 1)
		{
            WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 1);
			return;
		}
		//必须完成第一步
		if (labParent != labShiGuan || fWater >= 0)
		{
            // Uses labParent and fWater from the latest Update; the water must be inside the test
            // tube.
            WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 1);
			return;
		}
		gmeShou.SetActive(true);
		buttonJCQMX.SetActive(false);
		// From here on, Update drives the drain, the sulfur addition and the refill.
		startJC = true;
    }
}
