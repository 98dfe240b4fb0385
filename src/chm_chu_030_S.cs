/*
 * Sets up a Unity lab scene with two flasks and then drives it frame by frame. Start pairs each
 * inspector GameObject with its entry in Lab3D.labObjs, seeds the two flasks' chemical containers
 * and hides the tube-end markers and one balloon child. Update then reads links, flame distances
 * and balance positions to light or expire the two redKou tube ends, set the P4 flask's
 * temperature once, animate the balloon, move substances between the CuSO4 flask and TieDing while
 * it sits in liquid, and record scale readings. The timers wenDuChiXuTimeCount and fP4ActTime and
 * the isFirstFire flag carry that state between frames, and CSXY resets Lab3D and reloads the
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using vJiGl01UUJfXfNWas3;
using System.Runtime.CompilerServices;

/*
		 * zhuixingPingP4:锥型瓶P4
		 * daoGuan:导管
		 * jiuJingDeng:酒精灯
		 */

public class chm_chu_030_S : MonoBehaviour
{
    /**物体*/
    public GameObject gmeZhuixingPingP4, gmeZhuixingPingCuSO4, gmeQiQiu,
        gmeDaoGuan, gmeJiuJingDeng, gmeTuoPanTianPing, gmeTieDing,
        gmeFaMaXiang_1, gmeFaMaXiang_2, gmeXiangPiSai0K, gmeXiangPiSai1K,
        gmeJiuJingDengGai, gmeCanvas;


    //--------------------------------------------
    private LabObjectChem labZhuixingPingP4, labZhuixingPingCuSO4,
        labQiQiu, labTieDing;
    private LabObject labJiuJingDengGai, labFaMaXiang_1, labFaMaXiang_2,
        labJiuJingDeng, labXiangPiSai0K, labXiangPiSai1K;
    private LabObject labDaoGuan;
    private GameObject daoGuanRedKou1, daoGuanRedKou2;
    private GameObject JiuJingDengFire;
    private LabObject LabTuoPanTianPing;
    private GameObject gmeUIShow;
    private bool bUICan;
    /// <summary>
    /// Balance readings taken as massRight times 1000. The 1 values come from the P4 flask and the
    /// 2 values from the CuSO4 flask, before and after the reaction.
    /// </summary>
    public float fanYingQian1, fanYingQian2, fanYingHou1, fanYingHou2;
    private GameObject gmeBtn1, gmeBtn2;
    /// <summary>
    /// Readings of the P4 flask's all_zhi_liang, taken before and after the reaction. Their
    /// difference is added back so the container's total stays the same.
    /// </summary>
    private float fAllYPZL1, fAllYPZL2;
    /// <summary>
    /// One timer serves both tube ends, for heating in the flame and for cooling away from it. It
    /// is set back to zero each time a marker switches on or off.
    /// </summary>
    private float wenDuChiXuTimeCount;
    private float fP4ActTime;
    /// <summary>
    /// Allows the P4 flask's temperature to be set to 300 only once, on the first touch of a hot
    /// tube end.
    /// </summary>
    private bool isFirstFire = true;
    public GameObject gmePSSmoke;
    private ParticleSystem psSmoke;
    private GameObject gmeCuSO4Body;
    private GameObject gmeFe_Cu;
    private ParticleSystem psFe_Cu;
    public Material matCu;
    private Material bodyMat1, bodyMat2;
    private float initCuSO4Mass;
    private GameObject gmeQiQiuBie, gmeQiQiuBao, gmeQiQiuBaoBody;

    /**方法*/
	/// <summary>
	/// 初始化
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // These camera values go into slot 1 and must be set before initCamrea reads that slot.
        Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
        Lab3D.labScene.initfieldOfView1 = 60f;
        // 0x50 / 255 is about 0.314 for each channel, which gives a mid grey with full alpha.
        Lab3D.labScene.backGroundColor1 = new Color(0x50u / 255f, 0x50u / 255f, 0x50u / 255f, 1f);
        Lab3D.labScene.initCamrea(GameObject.Find("mCamera_mFixedPosition").GetComponent<Camera>(), 1);
        Lab3D.currentSceneName = "chm_chu_030";
        Lab3D.currentSceneTitleName = "蘸酒精灯给锥形瓶加热白磷";
        Lab3D.currentSceneNotesName = "chm_chu_030_n";
        Lab3D.titleNamePY = "jiu jing deng ji re qi ping zhi bai lin";

        // Objects are matched by GameObject reference. Each test is a separate if, so one entry
        // can fill more than one field.
        foreach (LabObject b in Lab3D.labObjs)
        {
            if (b.gmeObj == gmeZhuixingPingP4)
            {
                labZhuixingPingP4 = b as LabObjectChem;
                labZhuixingPingP4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(101766), 0.0032f);
                labZhuixingPingP4.chemContainer.isShowWDAndQY = false;
                labZhuixingPingP4.chemContainer.fanYingSpeed = 0.001f;
                psSmoke = gmePSSmoke.GetComponent<ParticleSystem>();
                labZhuixingPingP4.isMenuEnable = false;
            }

            if (b.gmeObj == gmeZhuixingPingCuSO4)
            {
                labZhuixingPingCuSO4 = b as LabObjectChem;
                labZhuixingPingCuSO4.chemContainer.AddYP_By_g("liu_suan_tong", 10.25f);
                // Reads the yp_mol entry for liu_suan_tong right after 10.25 g of it was added.
                initCuSO4Mass = labZhuixingPingCuSO4.chemContainer.yp_mol[labZhuixingPingCuSO4.chemContainer.GetYPIndex("liu_suan_tong")];
                labZhuixingPingCuSO4.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 80f);
                // Hides the flask's menu entry at index 6.
                labZhuixingPingCuSO4.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
                gmeCuSO4Body = Lab3D.GetChildGameObjectByName(gmeZhuixingPingCuSO4, DyyVDbaRvM1YfIq9il.KX0HrYNeb(53218));
                labZhuixingPingCuSO4.isMenuEnable = false;
            }

            if (b.gmeObj == gmeQiQiu)
            {
                labQiQiu = b as LabObjectChem;
                gmeQiQiuBie = Lab3D.GetChildGameObjectByName(gmeQiQiu, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101672));
                gmeQiQiuBao = Lab3D.GetChildGameObjectByName(gmeQiQiu, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101664));
                gmeQiQiuBaoBody = Lab3D.GetChildGameObjectByName(gmeQiQiuBao, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101728));
                // The balloon starts with gmeQiQiuBie shown. gmeQiQiuBao takes its place once the
                // substance looked up in Update is missing from the P4 flask.
                gmeQiQiuBie.SetActive(true);
                gmeQiQiuBao.SetActive(false);
            }

            if (b.gmeObj == gmeDaoGuan)
            {
                labDaoGuan = b;
                daoGuanRedKou1 = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "redKou1");
                daoGuanRedKou2 = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "redKou2");
                // The glowing tube ends stay hidden until Update has held them in the flame long
                // enough.
                daoGuanRedKou1.SetActive(false);
                daoGuanRedKou2.SetActive(false);
            }

            if (b.gmeObj == gmeXiangPiSai0K)
            {
                labXiangPiSai0K = b;
            }

            if (b.gmeObj == gmeJiuJingDeng)
            {
                labJiuJingDeng = b;
                JiuJingDengFire = Lab3D.GetChildGameObjectByName(gmeJiuJingDeng, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101982));
            }

            if (b.gmeObj == gmeFaMaXiang_1)
            {
                labFaMaXiang_1 = b;
            }

            if (b.gmeObj == gmeFaMaXiang_1)
            {
                labFaMaXiang_2 = b;
            }

            if (b.gmeObj == gmeJiuJingDengGai)
            {
                labJiuJingDengGai = b;
            }

            if (b.gmeObj == gmeXiangPiSai1K)
            {
                labXiangPiSai1K = b;
            }

            if (b.gmeObj == gmeTieDing)
            {
                labTieDing = b as LabObjectChem;
                gmeFe_Cu = Lab3D.GetChildGameObjectByName(gmeTieDing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(101998));
                psFe_Cu = Lab3D.GetChildGameObjectByName(gmeTieDing, "Particle System").GetComponent<ParticleSystem>();
            }

            if (b.gmeObj == gmeTuoPanTianPing)
            {
                LabTuoPanTianPing = b;
                gmeUIShow = Lab3D.GetChildGameObjectByName(gmeTuoPanTianPing, "banCancel");
            }
        }

        // Starts false. Update only ever sets it to true, when either flask has a link of the
        // matching type.
        bUICan = false;
        gmeBtn1 = Lab3D.GetChildGameObjectByName(gmeCanvas, "gmeBtn1");
        gmeBtn2 = Lab3D.GetChildGameObjectByName(gmeCanvas, "gmeBtn2");
    }

	/// <summary>
	/// 每帧执行
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		for (int d = 0; d < labZhuixingPingP4.linkedTos.Count; d++)
		{
			if (labZhuixingPingP4.linkedTos[d].linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002))
			{
				bUICan = true;
			}
		}

		// Heating runs only while the flame is active. If both ends lie within 0.05 of the flame,
		// redKou1 takes priority through the else-if. At 60 fps each frame adds about 0.0167 s, so
		// an end must stay in the flame for about 300 frames.
		if (JiuJingDengFire.activeInHierarchy)
		{
			if (Vector3.Distance(daoGuanRedKou1.transform.position, JiuJingDengFire.transform.position) <= 0.05f)
			{
				wenDuChiXuTimeCount += Time.deltaTime;
				if (wenDuChiXuTimeCount >= 5f)
				{
					daoGuanRedKou1.SetActive(true);
					wenDuChiXuTimeCount = 0f;
				}
			}
			else if (Vector3.Distance(daoGuanRedKou2.transform.position, JiuJingDengFire.transform.position) <= 0.05f)
			{
				wenDuChiXuTimeCount += Time.deltaTime;
				if (wenDuChiXuTimeCount >= 5f)
				{
					daoGuanRedKou2.SetActive(true);
					wenDuChiXuTimeCount = 0f;
				}
			}
		}

		// A lit end expires after more than 10 s spent over 0.05 from the flame. Only one lit end
		// is processed per frame, and redKou1 comes first.
		if (daoGuanRedKou1.activeInHierarchy)
		{
			if (Vector3.Distance(daoGuanRedKou1.transform.position, JiuJingDengFire.transform.position) > 0.05f)
			{
				wenDuChiXuTimeCount += Time.deltaTime;
				if (wenDuChiXuTimeCount > 10f)
				{
					daoGuanRedKou1.SetActive(false);
					wenDuChiXuTimeCount = 0f;
				}
			}

			// Touching a lit end to within 0.012 of the flask sets wendu to 300. Clearing
			// isFirstFire stops this from happening again.
			if (Vector3.Distance(daoGuanRedKou1.transform.position, gmeZhuixingPingP4.transform.position) < 0.012f && isFirstFire)
			{
				labZhuixingPingP4.chemContainer.wendu = 300f;
				isFirstFire = false;
			}

			// After that first touch, the end goes out when the flask reports HEATING_TYPE_HOT
			// with wendu below 300.
			if (!isFirstFire && labZhuixingPingP4.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labZhuixingPingP4.chemContainer.wendu < 300f)
			{
				daoGuanRedKou1.SetActive(false);
			}
		}
		else if (daoGuanRedKou2.activeInHierarchy)
		{
			if (Vector3.Distance(daoGuanRedKou2.transform.position, JiuJingDengFire.transform.position) > 0.05f)
			{
				wenDuChiXuTimeCount += Time.deltaTime;
				if (wenDuChiXuTimeCount > 10f)
				{
					daoGuanRedKou2.SetActive(false);
					wenDuChiXuTimeCount = 0f;
				}
			}

			if (Vector3.Distance(daoGuanRedKou2.transform.position, gmeZhuixingPingP4.transform.position) < 0.012f && isFirstFire)
			{
				labZhuixingPingP4.chemContainer.wendu = 300f;
				isFirstFire = false;
			}

			if (!isFirstFire && labZhuixingPingP4.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labZhuixingPingP4.chemContainer.wendu < 300f)
			{
				daoGuanRedKou2.SetActive(false);
			}
		}

		// The balloon reacts only when it has more than one link, and then only through links of
		// the matching type.
		if (labQiQiu.linkedTos.Count > 1)
		{
			for (int f = 0; f < labQiQiu.linkedTos.Count; f++)
			{
				if (labQiQiu.linkedTos[f].linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524))
				{
					continue;
				}

				// A GetYPIndex of -1 means the substance is absent from the container, and the
				// balloon then switches to its gmeQiQiuBao form.
				if (labZhuixingPingP4.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(24544)) == -1)
				{
					gmeQiQiuBie.SetActive(false);
					gmeQiQiuBao.SetActive(true);
				}
				else if (labZhuixingPingP4.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
				{
					// The timer grows while the flask is hot. At 10 s the rotation z is 30
					// degrees, the x scale is 0.7, the z scale is 0.8 and the x offset is 0.00055
					// * 30 / 52.85, about 0.00031.
					fP4ActTime += Time.deltaTime;
					gmeQiQiuBaoBody.transform.localEulerAngles = new Vector3(0f, 0f, fP4ActTime * 3f);
					gmeQiQiuBaoBody.transform.localScale = new Vector3(1f - 0.03f * fP4ActTime, 1f, 1f - 0.02f * fP4ActTime);
					gmeQiQiuBaoBody.transform.localPosition = new Vector3(0.00055f * (fP4ActTime * 3f / 52.85f), gmeQiQiuBaoBody.transform.localPosition.y, gmeQiQiuBaoBody.transform.localPosition.z);
				}
				else if (labZhuixingPingP4.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
				{
					// Stopping the heat sets the balloon's animation timer back to zero.
					fP4ActTime = 0f;
				}
			}
		}
		else if (gmeQiQiu.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			gmeQiQiu.transform.eulerAngles = new Vector3(-90f, 90f, -90f);
		}

		for (int g = 0; g < labZhuixingPingCuSO4.linkedTos.Count; g++)
		{
			if (labZhuixingPingCuSO4.linkedTos[g].linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002))
			{
				bUICan = true;
			}
		}

		RaycastHit hit;
		// Casts 2 units straight down from TieDing. If it hits the named collider and the CuSO4
		// flask is not sealed (isMiFeng), both named flask colliders become triggers.
		if (Physics.Raycast(new Ray(gmeTieDing.transform.position, Vector3.down), out hit, 2f)
			&& hit.collider.gameObject.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(102086)
			&& !labZhuixingPingCuSO4.chemContainer.isMiFeng)
		{
			Lab3D.GetChildGameObjectByName(gmeZhuixingPingCuSO4, DyyVDbaRvM1YfIq9il.KX0HrYNeb(102086)).GetComponent<MeshCollider>().isTrigger = true;
			Lab3D.GetChildGameObjectByName(gmeZhuixingPingCuSO4, DyyVDbaRvM1YfIq9il.KX0HrYNeb(102116)).GetComponent<MeshCollider>().isTrigger = true;
		}

		// The transfer runs only when TieDing is in some container's liquid, that container's name
		// has the given prefix and TieDing has a link of the given type.
		LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiInWater(gmeTieDing.transform.position);
		if (rongQi != null
			&& rongQi.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31082))
			&& labTieDing.linkedTos.Contains(Lab3D.FindLinkedToByType(labTieDing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946))))
		{
			// Making the body kinematic takes TieDing out of physics so it stays where it is in
			// the liquid.
			Rigidbody rbTieDing = gmeTieDing.GetComponent<Rigidbody>();
			if (rbTieDing != null)
			{
				rbTieDing.isKinematic = true;
			}

			if (rongQi.chemContainer.yp_mol[rongQi.chemContainer.GetYPIndex("liu_suan_tong")] > 0f)
			{
				// 0.0001 moves per call, once per frame for each direction whose check passes.
				float sendAmount = 0.0001f;

				// Moves from TieDing's container into the CuSO4 flask while rongQi lacks that
				// substance or holds zero of it.
				if (rongQi.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924)) == -1
					|| rongQi.chemContainer.yp_mol[rongQi.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924))] == 0f)
				{
					LabRongQi.SendYPBySymbol(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924), labTieDing.chemContainer, labZhuixingPingCuSO4.chemContainer, sendAmount, true);
				}

				// Moves the other substance from the CuSO4 flask to TieDing while rongQi holds a
				// positive amount of it.
				if (rongQi.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(48340)) != -1
					&& rongQi.chemContainer.yp_mol[rongQi.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(48340))] > 0f)
				{
					LabRongQi.SendYPBySymbol(DyyVDbaRvM1YfIq9il.KX0HrYNeb(48340), labZhuixingPingCuSO4.chemContainer, labTieDing.chemContainer, sendAmount, true);
				}
			}

			if (labTieDing.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(48340)) != -1)
			{
				psFe_Cu.Play();
				psFe_Cu.playbackSpeed = 0.8f;
				float cuMol = labTieDing.chemContainer.yp_mol[labTieDing.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(48340))];
				// The color runs from grey 128,128,128 at 0 mol to 101,45,13 at 0.064 mol. At
				// 0.032 mol it is about 114.5,86.5,70.5, each divided by 255.
				gmeFe_Cu.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color((128f - 27f * cuMol / 0.064f) / 255f, (128f - 83f * cuMol / 0.064f) / 255f, (128f - 115f * cuMol / 0.064f) / 255f));
			}
		}

		// With no such marker child, the method returns here and this frame takes no balance
		// readings.
		GameObject gmeMark = Lab3D.GetChildGameObjectByName(gmeTuoPanTianPing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(22042));
		if (gmeMark == null)
		{
			return;
		}

		if (Lab3D.FindLinkedToByType(labZhuixingPingP4, DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002)) != null)
		{
			// A reading is taken only while the marker's local y is in the range [0.1034,
			// 0.10356).
			if (gmeMark.transform.localPosition.y >= 0.1034f && gmeMark.transform.localPosition.y < 0.10356f)
			{
				if (labZhuixingPingP4.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(24544)) == -1)
				{
					// massRight is multiplied by 1000, so 0.0852 becomes 85.2.
					fanYingQian1 = gmeTuoPanTianPing.GetComponent<_TuoPanTianPing_S>().massRight * 1000f;
					fAllYPZL1 = labZhuixingPingP4.chemContainer.all_zhi_liang;
				}
				else
				{
					// Once bai_lin falls below 0.0001 mol, the loss in all_zhi_liang is added back
					// in grams. For example, a total of 50.0 before and 49.7 now adds 0.3 g.
					if (labZhuixingPingP4.chemContainer.yp_mol[labZhuixingPingP4.chemContainer.GetYPIndex("bai_lin")] < 0.0001)
					{
						fAllYPZL2 = labZhuixingPingP4.chemContainer.all_zhi_liang;
						if (fAllYPZL1 - fAllYPZL2 > 0f)
						{
							labZhuixingPingP4.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(101766), fAllYPZL1 - fAllYPZL2);
						}
					}
					fanYingHou1 = gmeTuoPanTianPing.GetComponent<_TuoPanTianPing_S>().massRight * 1000f;
				}
			}
		}
		else if (Lab3D.FindLinkedToByType(labZhuixingPingCuSO4, DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002)) != null)
		{
			if (gmeMark.transform.localPosition.y >= 0.1034f && gmeMark.transform.localPosition.y < 0.10356f)
			{
				// Whether TieDing has a link of the given type decides if this reading counts as
				// before or after.
				if (Lab3D.FindLinkedToByType(labTieDing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946)) == null)
				{
					fanYingQian2 = gmeTuoPanTianPing.GetComponent<_TuoPanTianPing_S>().massRight * 1000f;
				}
				else
				{
					fanYingHou2 = gmeTuoPanTianPing.GetComponent<_TuoPanTianPing_S>().massRight * 1000f;
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CSXY()
	{
		// Lab3D state is reset and links are removed before the reload, and the reloaded scene
		// runs Start again.
		Lab3D.Init1();
		Lab3D.RemoveAllLinkeds();
		SceneManager.LoadScene("chm_chu_030");
	}
}
