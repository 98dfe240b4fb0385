/*
 * Runs a Unity chemistry scene in which a tube is heated, smoke appears and a blue test paper
 * reacts, with a prompt shown at each stage. Awake loads the language table, then Start sets the
 * camera, binds each inspector GameObject to its lab object from Lab3D.labObjs, fills the two
 * bottles and reads the step texts. Each frame Update moves the prompt stage forward, shrinks PVCT
 * and adds HCl while the tube is hot, and drives both smoke systems. LateUpdate fades the liquid
 * with temperature, and CXSY resets Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_071_S : MonoBehaviour {
	public GameObject gmeShiGuan,gmeShiJiPing_H2O,gmeShiJiPing_NH3,gmeXiangPiSai,gmeTieJiaTai;
	public GameObject blueTestPaper;
	private LabObjectChem labShiGuan, labShiJiPing_H2O, labShiJiPing_NH3,labBlueTestPaper;
	private LabObject labXiangPiSai,labTieJiaTai;
	private Material material_Liquid;
	private GameObject gmePVC;
	private float rongHuaTime;
	private GameObject gmeShiGuanKou, gmeTest_ShiGuanKou;
	private ParticleSystem psSmoke,psSmoke_XPS;
	private float timer;
	public GameObject buttonCXSY;
	private int state;
	//步骤内容
	private string strStep2;
	private string strBuZhou2;
	private string strStep3;
	private string strBuZhou3;
	// Use this for initialization
	void Awake () {
		// Runs before Start, so languagesDic is filled before Start reads the step keys from it.
		Lab3D.LoadLanguages (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
	}
	void Start () {
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0, 0.21f, -0.53f);
		Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = "chm_gao_071_S";
		Lab3D.currentSceneTitleName = "chm_gao_071_S";
		Lab3D.currentSceneNotesName = "chm_gao_071_S";
		Lab3D.titleNamePY = "HuiYuanShiZhuangZhiQiMi_S";
		Lab3D.labScene.backGroundColor1 = new Color(80f/255f, 80f/255f, 80f/255f, 1f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0,0.18f,0);
		// Objects are matched by reference, and Start and Update use these fields without null
		// checks, so each slot needs a match here.
		foreach (LabObject lo in Lab3D.labObjs) {
			if (lo.gmeObj == gmeShiJiPing_H2O) {
				this.labShiJiPing_H2O =lo as LabObjectChem;
			} else if (lo.gmeObj == gmeShiGuan) {
				this.labShiGuan =lo as LabObjectChem;
			} else if (lo.gmeObj == gmeShiJiPing_NH3) {
				this.labShiJiPing_NH3 =lo as LabObjectChem;
			} else if (lo.gmeObj == gmeXiangPiSai) {
				this.labXiangPiSai=lo;
			} else if (lo.gmeObj == gmeTieJiaTai) {
				this.labTieJiaTai=lo;
			} else if (lo.gmeObj == blueTestPaper) {
				this.labBlueTestPaper=lo as LabObjectChem;
			}
		}
		// Puts 50 ml of the substance found by this CAS number into the bottle.
		labShiJiPing_H2O.chemContainer.AddYP_By_ml(WuZhiJsonClass.GetID_By_CASNo("7738-06-9"),50);
		labShiGuan.isMenuEnable = false;
		labShiGuan.intDates[0]=-45;
		labTieJiaTai.intDates[2]=0;
		material_Liquid = Lab3D.GetChildGameObjectByName(gmeShiGuan,"Liquid").GetComponent<MeshRenderer> ().material;
		gmeTest_ShiGuanKou=Lab3D.GetChildGameObjectByName (gmeShiGuan, "HClTest");
		gmeShiGuanKou = Lab3D.GetChildGameObjectByName (gmeShiGuan, "KouGuan");
		psSmoke = Lab3D.GetChildGameObjectByName (gmeShiGuan, "PSSmoke2").GetComponent<ParticleSystem> ();
		psSmoke_XPS = Lab3D.GetChildGameObjectByName (gmeXiangPiSai, "PSSmoke2").GetComponent<ParticleSystem> ();
		gmePVC = Lab3D.GetChildGameObjectByName (gmeShiGuan, "PVCT");
		Lab3D.mouseState = 0;

		labShiJiPing_NH3.chemContainer.AddYP_By_ml (WuZhiJsonClass.GetID_By_CASNo("7664-41-7"),50);
		strStep2 = Lab3D.languagesDic ["chm_gao_071_S_Step2"];
		strBuZhou2 = Lab3D.languagesDic ["chm_gao_071_S_BuZhou2"];
		strStep3 = Lab3D.languagesDic ["chm_gao_071_S_Step3"];
		strBuZhou3 = Lab3D.languagesDic ["chm_gao_071_S_BuZhou3"];
		buttonCXSY.GetComponentInChildren<Text> ().text = Lab3D.languagesDic ["chm_gao_071_S_ChongXinShiYan"];

		_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic ["chm_gao_071_S_Step1"], Lab3D.languagesDic ["chm_gao_071_S_BuZhou1"]);
}
	void LateUpdate ()
	{
		if (labShiGuan.chemContainer.liquidV > 0) {
			// Color.Lerp clamps t to 0 to 1, so at wendu 20 alpha is 220/255, at 60 t is 0.5 and
			// alpha is 135/255, and from 100 upward alpha stays at 50/255.
			material_Liquid.color = Color.Lerp (
				new Color (1, 252f / 255f, 225f / 255f, 220f / 255f),
				new Color (1, 252f / 255f, 225f / 255f, 50f / 255f),
				(labShiGuan.chemContainer.wendu - 20) / 80
			);
		}
	}
	void Update () {
		// State 0 waits for the tube smoke and state 1 for the paper's pH to fall below 5. Each
		// message shows once, because state moves on as soon as it is shown.
		if (state == 0) {
			if (psSmoke.isPlaying) {
				state = 1;
				_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic ["chm_gao_071_S_Step2"], Lab3D.languagesDic ["chm_gao_071_S_BuZhou2"]);
			}
		} else if (state == 1) {
			if (labBlueTestPaper.chemContainer.GetPH () < 5f) {
				state = 2;
				_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic ["chm_gao_071_S_Step3"], Lab3D.languagesDic ["chm_gao_071_S_BuZhou3"]);
			}
		}

		// rongHuaTime resets whenever wendu is 200 or less, so HCl only starts after 4 seconds of
		// unbroken heating.
		if (labShiGuan.chemContainer.wendu > 200) {
			rongHuaTime += Time.deltaTime;
			if (rongHuaTime < 4) {
				// Z scale shrinks by 0.005 per second, so the first 4 seconds take 0.02 off
				// without adding any HCl.
				gmePVC.transform.localScale -= new Vector3 (0, 0, 1) * Time.deltaTime * 0.005f;
			} else {
				if (gmePVC.transform.localScale.z > 0) {
					gmePVC.transform.localScale -= new Vector3 (0, 0, 1) * Time.deltaTime * 0.005f;
					// HCl is added at 0.0005 per second for as long as PVCT still has positive z
					// scale.
					labShiGuan.chemContainer.AddYP ("HCl", 0.0005f * Time.deltaTime);
				} else {
					gmePVC.SetActive (false);
				}
			}
			// Between 200 and 270 the smoke is stopped on every frame.
			if (labShiGuan.chemContainer.wendu > 270f) {
				if (!psSmoke.isPlaying) {
					psSmoke.Play ();
				}
			} else {
				psSmoke.Stop ();
			}
		} else {
			rongHuaTime = 0;
			if (psSmoke.isPlaying) {
				psSmoke.Stop ();
			}
		}
		ControlPSSmoke_XPS ();
	}
	//程序
	public void CXSY()
	{
		// Clears the links and resets Lab3D before reloading the scene name that Start stored.
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1 ();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
	private void ControlPSSmoke_XPS()
	{
		// Keeps the smoke 0.005 above the liquid's cut plane.
		psSmoke.transform.localPosition = new Vector3 (0, 0.005f + labShiGuan.labRongQi.cutPlanePosition.y, 0);
		if (psSmoke.isPlaying) {
			timer += Time.deltaTime;
			// The stopper smoke waits for 4 seconds of unbroken tube smoke, then plays only while
			// KouGuan is within 0.006 of the stopper.
			if (timer > 4) {
				if (Vector3.Distance (gmeShiGuanKou.transform.position, gmeXiangPiSai.transform.position) < 0.006f) {
					if (!psSmoke_XPS.isPlaying) {
						psSmoke_XPS.Play ();
					}
				} else if (psSmoke_XPS.isPlaying) {
					psSmoke_XPS.Stop ();
				}
			}
		} else {
			timer = 0;
			// After the tube smoke stops, the stopper keeps smoking until the last tube particle
			// is gone.
			if (psSmoke_XPS.isPlaying && psSmoke.particleCount <= 0) {
				psSmoke_XPS.Stop ();
			}
		}
		// This runs after the block above, so with nothing linked to the tube the stopper smoke is
		// always stopped and HClTest is shown.
		if (labShiGuan.linkedBys.Count > 0) {
			psSmoke.startLifetime = 2.8f;
			gmeTest_ShiGuanKou.SetActive (false);
		} else {
			psSmoke.startLifetime = 3.5f;
			if (psSmoke_XPS.isPlaying) {
				psSmoke_XPS.Stop ();
			}
			gmeTest_ShiGuanKou.SetActive (true);
		}
	}
}
