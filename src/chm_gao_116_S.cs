/*
 * Runs a Unity chemistry-lab scene: Awake loads the scene's language table, and Start sets up the
 * camera, links each inspector GameObject to its LabObjectChem entry and fills containers with
 * starting reagents. Each frame, Update steps a three-stage message sequence shared by both test
 * tubes, caps tube temperature, and records which container the dropper last dispensed into.
 * LateUpdate then recolors each tube's precipitate particles over elapsed time, using different
 * colors depending on whether the dropper was judged to be below the liquid surface. CXSY reloads
 * the scene from scratch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_116_S : MonoBehaviour{
	public GameObject gmeShiGuan1;
	public GameObject gmeShiGuan2;
	public GameObject gmeLiangTong;
	public GameObject gmeLiangTong2;
	public GameObject gmeGuangKouPing;
	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPingDiGuan1;
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;
	public GameObject gmeJiaoTouDiGuan;

	LabObjectChem labShiGuan1;
	LabObjectChem labShiGuan2;
	LabObjectChem labLiangTong;
	LabObjectChem labLiangTong2;
	LabObjectChem labGuangKouPing;
	LabObjectChem labShiJiPing1;
	LabObjectChem labShiJiPingDiGuan1;
	LabObjectChem labShiJiPing2;
	LabObjectChem labShiJiPingDiGuan2;
	LabObjectChem labJiaoTouDiGuan;

	/// <summary>
	/// Shared by both tubes; Update sets it from the tube the dropper last dispensed into
	/// (parentLab), and CheckChenDianColor reads it.
	/// </summary>
	bool isHaveO2;
	/// <summary>
	/// Shared by both tubes and kept between frames; it is only recomputed when a tube's "气体氧"
	/// amount is first seen or jumps.
	/// </summary>
	bool isUnderWater;

	//试管沉淀计时
	ParticleSystem psChenDian_ShiGuan1;
	ParticleSystem psChenDian_ShiGuan2;
	/// <summary>
	/// Last sampled "气体氧" amount per tube; below 0.001 it counts as not yet sampled.
	/// </summary>
	float molChenDian_ShiGuan1;
	float molChenDian_ShiGuan2;
	/// <summary>
	/// Seconds accumulated per tube while "气体氧" or "ChenDianYP" is present.
	/// </summary>
	float timer_ShiGuan1;
	float timer_ShiGuan2;
	/// <summary>
	/// Value of timer when the tube was last treated as under water; the non-underwater color ramps
	/// are measured from it.
	/// </summary>
	float nowTime_ShiGuan1;
	float nowTime_ShiGuan2;
	Color nowColor_ShiGuan1;
	Color nowColor_ShiGuan2;

	/// <summary>
	/// Liquid volume recorded the last time it rose by at least 1, used by CheckShiGuan.
	/// </summary>
	float vLiquid_ShiGuan1;
	float vLiquid_ShiGuan2;

	bool hasZhuFei_ShiGuan1;
	bool hasZhuFei_ShiGuan2;
	/// <summary>
	/// Dropper liquid volume seen in the previous frame; CheckJiaoTouDiGuan compares against it to
	/// detect dispensing.
	/// </summary>
	float lastV_DiGuan;

	/// <summary>
	/// 0 = start, 1 = first step done, 2 = second step done; it only moves forward, and either tube
	/// can advance it.
	/// </summary>
	int state = 0;

	public GameObject buttonCXSY;

	string strStep2;
	string strBuZhou2;
	string strStep3;
	string strBuZhou3;
	float fWaterDistance;
	LabObjectChem parentLab;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake(){
		// Awake runs before Start, so the language table is filled here before Start reads
		// Lab3D.languagesDic.
		Lab3D.environmentQiTi = "EnvironmentQiTi";
		Scene scene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(scene.name);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start(){
		Lab3D.labScene.initCameraPosition1 = new Vector3(0,0.2f,-0.5f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0,0.18f,0);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color(80.0f/255.0f,80.0f/255.0f,80.0f/255.0f,255.0f/255.0f);
		Lab3D.labScene.initCamrea(GameObject.Find("NLEgnkfXcBEnTWCakgj").GetComponent<Camera>(), 1);

		Lab3D.currentSceneName = "82DU3zhgd3Tjhdo5aZmJ";
		Lab3D.currentSceneTitleName = "si4kou3ping2_da2";
		Lab3D.currentSceneNotesName = "si4kou3ping2_da2";
		Lab3D.titleNamePY = "yu1_zhu5_er1_yang3_hua4_tan4_de5_zhi4_bei4_ji_shi3_yan4_shou3_ji4";

		// Match each registered lab object to an inspector GameObject by reference; a GameObject
		// with no match leaves its lab field null, and Update would then fail on it.
		foreach (LabObject labObject in Lab3D.labObjs) {
			if (labObject.gmeObj == gmeShiGuan1) {
				// Menu entries from index 3 upward are hidden, so only the first three stay
				// visible on the tubes.
				for (int c = 3; c < labObject.labMenu.iCount; ++c) {
					labObject.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
				}
				labShiGuan1 = labObject as LabObjectChem;
				labShiGuan1.labRongQi.speedXiShuQD = 2;
				psChenDian_ShiGuan1 = (Lab3D.GetChildGameObjectByName(gmeShiGuan1, "chenDian").GetComponent<ParticleSystem>());
			} else if (labObject.gmeObj == gmeShiGuan2) {
				for (int d = 3; d < labObject.labMenu.iCount; ++d) {
					labObject.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
				}
				labShiGuan2 = labObject as LabObjectChem;
				labShiGuan2.labRongQi.speedXiShuQD = 2;
				psChenDian_ShiGuan2 = (Lab3D.GetChildGameObjectByName(gmeShiGuan2, "chenDian").GetComponent<ParticleSystem>());
			} else if (labObject.gmeObj == gmeLiangTong) {
				labLiangTong = labObject as LabObjectChem;
				labLiangTong.chemContainer.isAutoFanYing = false;
			} else if (labObject.gmeObj == gmeLiangTong2) {
				labLiangTong2 = labObject as LabObjectChem;
				labLiangTong2.chemContainer.isAutoFanYing = false;
			} else if (labObject.gmeObj == gmeGuangKouPing) {
				// Every menu entry of this bottle is hidden.
				for (int f = 0; f < labObject.labMenu.iCount; ++f) {
					labObject.labMenu.iMenuState[f] = (int)EnumMenuState.Hide;
				}
				labGuangKouPing = labObject as LabObjectChem;
				labGuangKouPing.chemContainer.AddYP_By_ml("火焰", 20);
			} else if (labObject.gmeObj == gmeShiJiPing1) {
				labShiJiPing1 = labObject as LabObjectChem;
				labShiJiPing1.chemContainer.AddYP("固体碳酸钙", 0.05f);
				labShiJiPing1.chemContainer.AddYP("固体二氧化锰", 0.001f);
				labShiJiPing1.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50);
				labShiJiPing1.labRongQi.speedXiShuQD = 1;
			} else if (labObject.gmeObj == gmeShiJiPingDiGuan1) {
				labShiJiPingDiGuan1 = labObject as LabObjectChem;
				// Each dropper tube holds 1/25 of its bottle's contents: 0.05 → 0.002, 0.001 →
				// 0.00004, 50 ml → 2 ml.
				labShiJiPingDiGuan1.chemContainer.AddYP("固体碳酸钙", 0.002f);
				labShiJiPingDiGuan1.chemContainer.AddYP("固体二氧化锰", 0.00004f);
				labShiJiPingDiGuan1.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2);
			} else if (labObject.gmeObj == gmeShiJiPing2) {
				labShiJiPing2 = labObject as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP("气体二氧化碳", 0.1f);
				labShiJiPing2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 50);
				labShiJiPing2.labRongQi.speedXiShuQD = 1;
			} else if (labObject.gmeObj == gmeShiJiPingDiGuan2) {
				labShiJiPingDiGuan2 = labObject as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP("气体二氧化碳", 0.004f);
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(ChemCommon.yp_shui.symbol, 2);
			} else if (labObject.gmeObj == gmeJiaoTouDiGuan) {
				labJiaoTouDiGuan = labObject as LabObjectChem;
			}
		}

		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["4fZaEVeUq7GkBJXZVaRw"];
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["PkcrDhJNQ0wrtIgp"],Lab3D.languagesDic["kSo6rCPE6gEsH5FF"]);
		strBuZhou2 = Lab3D.languagesDic["EEijoFtzlBkyUjm4"];
		strBuZhou3 = Lab3D.languagesDic["BuZhou3"];
		strStep2 = Lab3D.languagesDic["G5hQ5jcsRemtuH3SnQD5"];
		strStep3 = Lab3D.languagesDic["bAgc0f5Jcd2lpudj"];
		Lab3D.mouseState = MouseState.None;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update(){
		// Order matters: CheckState sets fanYingSpeed first, and CheckShiGuan may overwrite it in
		// the same frame, so CheckShiGuan's value wins.
		CheckState(labShiGuan1);
		CheckState(labShiGuan2);
		CheckJiaoTouDiGuan ();
		CheckShiGuan (labShiGuan1, ref vLiquid_ShiGuan1 ,ref hasZhuFei_ShiGuan1);
		CheckShiGuan (labShiGuan2, ref vLiquid_ShiGuan2,ref hasZhuFei_ShiGuan2);

		// parentLab stays null until the dropper has dispensed at least once.
		if (parentLab == null) {
			return;
		}
		if (parentLab == labShiGuan1) {
			if (hasZhuFei_ShiGuan1) {
				isHaveO2 = false;
			} else {
				isHaveO2 = true;
			}
		} else if (parentLab == labShiGuan2) {
			if (hasZhuFei_ShiGuan2) {
				isHaveO2 = false;
			} else {
				isHaveO2 = true;
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void LateUpdate(){
		 CheckChenDianColor (labShiGuan1, psChenDian_ShiGuan1, ref molChenDian_ShiGuan1, ref timer_ShiGuan1, ref nowTime_ShiGuan1,ref nowColor_ShiGuan1);
        CheckChenDianColor (labShiGuan2, psChenDian_ShiGuan2, ref molChenDian_ShiGuan2, ref timer_ShiGuan2, ref nowTime_ShiGuan2,ref nowColor_ShiGuan2);
	}

	void CheckState(LabObjectChem labShiGuan){
		// Above 90 degrees the reaction is slowed to 0.01; CheckShiGuan can then reset it to 1
		// when the liquid grows.
		if (labShiGuan.chemContainer.wendu > 90) {
			labShiGuan.chemContainer.fanYingSpeed = 0.01f;
		} else {
			labShiGuan.chemContainer.fanYingSpeed = 1;
		}

		int ypIndex = labShiGuan.chemContainer.GetYPIndex ("固体二氧化锰");
		int ypIndex2 = labShiGuan.chemContainer.GetYPIndex ("火焰");
		// Moves to step 1 once "固体二氧化锰" is in the tube but used up and "火焰" is present; the state
		// check keeps the message from showing again.
		if (ypIndex != -1 && labShiGuan.chemContainer.yp_mol [ypIndex] <= 0 && state == 0 && ypIndex2 != -1) {
			state = 1;
			_MessageTiShi_S._instance.ShowMessage (strStep2, strBuZhou2);
		}

		if (labShiGuan.chemContainer.GetYPIndex ("气体二氧化碳") == -1) {
			return;
		}
		if (labShiGuan.chemContainer.wendu > 100 && state == 1) {
			state = 2;
			_MessageTiShi_S._instance.ShowMessage (strStep3, strBuZhou3);
		}
	}

	void CheckShiGuan(LabObjectChem labShiGuan,ref float vLiquid,ref bool hasZhuFei) {
		if (!(labShiGuan.chemContainer.all_yeti_tiji > 0)) {
			return;
		}
		if (labShiGuan.chemContainer.GetYPIndex ("气体二氧化碳") == -1) {
			return;
		}
		// Treated as boiling dry when the liquid has grown by less than 1 since vLiquid was last
		// recorded, e.g. vLiquid 5 and volume 5.5 gives 0.5 < 1, so a temperature of 105 is
		// clamped to 100. At volume 6.2 the difference is 1.2, so the flag clears and 6.2 becomes
		// the new vLiquid.
		if (labShiGuan.chemContainer.all_yeti_tiji - vLiquid < 1) {
			if (labShiGuan.chemContainer.wendu > 100) {
				labShiGuan.chemContainer.wendu = 100;
				hasZhuFei = true;
				labShiGuan.chemContainer.fanYingSpeed = 0.01f;
			}
		} else {
			hasZhuFei = false;
			vLiquid = labShiGuan.chemContainer.all_yeti_tiji;
			labShiGuan.chemContainer.fanYingSpeed = 1;
		}
	}

	void CheckChenDianColor(LabObjectChem labShiGuan,ParticleSystem psChenDian,ref float molChenDian,ref float timer,ref float nowTime,ref Color nowColor){
		int ypIndex = labShiGuan.chemContainer.GetYPIndex ("气体氧");
		// A tube holding "ChenDianYP" takes this branch and skips the rest. Color.Lerp clamps its
		// factor to 0..1, so the color stays at the first color until 10 s and at the second color
		// from 30 s on.
		if (labShiGuan.chemContainer.GetYPIndex ("ChenDianYP") != -1) {
			timer = timer + Time.deltaTime;
			ChangeColor (psChenDian, Color.Lerp(new Color(41/255f, 58/255f, 54/255f), new Color(56/255f, 1/255f, 0), (timer - 10)/ (30 - 10)));
			return;
		}
		if (ypIndex == -1) {
			return;
		}

		timer = timer + Time.deltaTime;
		// The tube's position is resampled only on the first reading or when "气体氧" rises by more
		// than 0.0004 since the last sample.
		if (molChenDian < 0.001f || labShiGuan.chemContainer.yp_mol [ypIndex] - molChenDian > 0.0004f) {
			// The dropper counts as under water only if isHaveO2 is false and the dropper sits at
			// or below the tube's cut plane, converted to world space.
			if (isHaveO2 || gmeJiaoTouDiGuan.transform.position.y > labShiGuan.gmeObj.transform.TransformPoint(labShiGuan.labRongQi.cutPlanePosition).y) {
				isUnderWater = false;
			} else {
				isUnderWater = true;
			}
			molChenDian = labShiGuan.chemContainer.yp_mol [ypIndex];
		}

		if (isUnderWater) {
			// While under water, the color depends on absolute timer: white before 600 s, then
			// blending toward teal until 720 s. nowTime tracks timer, so the later ramps start
			// from the moment the dropper leaves.
			if (timer < 600) {
				nowColor = Color.white;
				ChangeColor (psChenDian, Color.white);
			} else if (timer < 720) {
				nowColor = Color.Lerp(Color.white, new Color(0, 128f/255f, 128f/255f), (timer - 600) / (720 - 600));
				ChangeColor (psChenDian, nowColor);
			} else if (timer < 1200) {
				nowColor = Color.Lerp(new Color(0, 128f/255f, 128f/255f), new Color(56f/255.0f, 1f/255.0f, 0f), (timer - 600)/ (720 - 600));
				ChangeColor (psChenDian, nowColor);
			}
			nowTime = timer;
			return;
		}

		// The ramps are picked by the phase nowTime was in, and measured from nowTime. Example:
		// nowTime 300 and timer 325 give 25 s, so the factor is (25−10)/30 = 0.5, halfway from
		// white to dark green.
		if (nowTime < 600) {
			if (timer - nowTime < 10) {
				ChangeColor (psChenDian, Color.white);
			} else if (timer - nowTime < 40) {
				ChangeColor (psChenDian, Color.Lerp(Color.white, new Color(41/255f, 58/255f, 54/255f), (timer - nowTime - 10)/ (40- 10)));
			} else if (timer - nowTime < 180) {
				ChangeColor (psChenDian, Color.Lerp(new Color(41/255f, 58/255f, 54/255f), new Color(56/255f, 1/255f, 0), (timer - nowTime - 40)/ (180 - 40)));
			}
		} else if (nowTime < 720) {
			if (timer - nowTime < 30) {
				// Starts from nowColor, the last under-water color, so there is no jump when the
				// dropper leaves.
				ChangeColor (psChenDian, Color.Lerp(nowColor, new Color(41/255f, 58/255f, 54/255f), (timer - nowTime) / 30));
			} else if (timer - nowTime < 180) {
				ChangeColor (psChenDian, Color.Lerp(new Color(41/255f, 58/255f, 54/255f), new Color(56/255f, 1/255f, 0), (timer - nowTime - 30)/ (180 - 30)));
			}
		} else if (nowTime < 1200) {
			if (timer - nowTime < 180) {
				ChangeColor (psChenDian, Color.Lerp(nowColor, new Color(56f/255f, 1f/255f, 0), (timer - nowTime) / 180));
			}
		}
	}

	void ChangeColor(ParticleSystem psChenDian, Color color) {
		// Only live particles change; particles emitted later keep the system's own start color.
		if (!psChenDian.isPlaying) {
			return;
		}
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[psChenDian.particleCount];
        int particleCount = psChenDian.GetParticles(particles);
        for(int i =0; i < particleCount; i ++){
        	particles [i].startColor = color;
        }
		psChenDian.SetParticles(particles, particleCount);
    }

    void CheckJiaoTouDiGuan() {
		// A rise in dropper volume causes a lookup of which container contains the dropper's
		// position. A fall only updates lastV_DiGuan.
		if (labJiaoTouDiGuan.labRongQi.liquidV > lastV_DiGuan) {
			parentLab = LabRongQi.WorldPositionInWitchRongQi(gmeJiaoTouDiGuan.transform.position, out fWaterDistance);
		}
		if (labJiaoTouDiGuan.labRongQi.liquidV == lastV_DiGuan) {
			return;
		}
		lastV_DiGuan = labJiaoTouDiGuan.labRongQi.liquidV;
    }

	public void CXSY(){
		// Restart sequence: free unused assets, clear links, reinitialize Lab3D, then reload the
		// scene named in Start.
		Resources.UnloadUnusedAssets ();
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1();
		SceneManager.LoadScene (Lab3D.currentSceneName);
	}
}
