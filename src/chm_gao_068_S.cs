/*
 * Runs one chemistry lab scene. Start seeds each container with reagents, hides some menu entries
 * and finds the tube's two particle systems. Update shows the next step message as O2 and then HCl
 * in labShaoBei1 run out, and raises isHaveS when the test tube is filled from a beaker holding ZS
 * or ZSZY. CheckQiPao uses that flag and the tube's contents to play either bubbles or residue
 * while the tube is shaken. LateUpdate swaps the glass rod display and keeps bubble particles
 * inside the tube's profile. CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_068_S : MonoBehaviour {
	public GameObject gmeShaoBei1, gmeShaoBei2, gmeShiJiPing2, gmeShiJiPingDiGuan2, gmeShiJiPing3, gmeShiJiPingDiGuan3, gmeShiJiPing4, gmeShiJiPingDiGuan4, gmeBoliBang, gmeLouDou, gmeShiGuan, gmeLvZhi;
	LabObjectChem labShaoBei1, labShaoBei2, labShiJiPing, labShiJiPingDiGuan, labShiJiPing2, labShiJiPingDiGuan2, labShiJiPing3, labShiJiPingDiGuan3, labShiJiPing4, labShiJiPingDiGuan4, labBoLiBang, labLouDou, labShiGuan, labLvZhi;
	ParticleSystem psFeiZaoPao, psFuZha;
	/// <summary>
	/// Raised in Update and never cleared here; once true, CheckQiPao always takes the residue
	/// branch.
	/// </summary>
	bool isHaveS = false;
	/// <summary>
	/// Volumes from the previous frame: lastV for the tube, so the raycast runs only when it
	/// changes; lastV_ShaoBei for labShaoBei1, to notice pouring into it.
	/// </summary>
	float lastV = 0, lastV_ShaoBei;
	GameObject gmeBLBJB;
	float timer;
	/// <summary>
	/// Goes 0 to 1 when O2 in labShaoBei1 reaches zero, then 1 to 2 when HCl does; it never goes
	/// back.
	/// </summary>
	int state = 0;
	public GameObject buttonCXSY;
	string strStep2, strBuZhou2;
	string strStep3, strBuZhou3;

	void Awake () {
		Scene s = new Scene ();
		Lab3D.environmentQiTi = "64860";
		s = SceneManager.GetActiveScene ();
		// Loads languagesDic, which Start reads for the button label and step messages, so it must
		// run here in Awake.
		Lab3D.LoadLanguages (s.name);
	}

	void Start () {
		Lab3D.labScene.initCameraPosition1 = new Vector3 (-0.01f, 0.27f, -0.64f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (-0.01f, 0.19f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color (80 / 255.0f, 80 / 255.0f, 80 / 255.0f, 1);
		Lab3D.labScene.initCamrea (GameObject.Find ("c600b5").GetComponent<Camera> (), 1);
		Lab3D.currentSceneName = "chm_gao_068_S_CaoZuo";
		Lab3D.currentSceneTitleName = "chm_gao_068_S_Title";
		Lab3D.currentSceneNotesName = "chm_gao_068_S_Notes";
		Lab3D.titleNamePY = "chm_gao_068_S_Py";
		// Matches each registered LabObject to an inspector GameObject; the particle and child
		// lookups at the end of the body run on every pass with the same result.
		foreach (LabObject lo in Lab3D.labObjs) {
			if (lo.gmeObj == gmeShaoBei1) {
				// Hides every menu entry from index 2 upward, leaving the first two.
				for (int j = 2; j < lo.labMenu.iCount; j++) {
					lo.labMenu.iMenuState [j] = (int)EnumMenuState.Hide;
				}
				labShaoBei1 = lo as LabObjectChem;
				labShaoBei1.chemContainer.AddYP_By_ml ("H2O", 20);
				labShaoBei1.chemContainer.AddYP ("O2", 0.0001f);
				labShaoBei1.chemContainer.AddYP ("HCl", 0.002f);
				labShaoBei1.labRongQi.speedXiShuQD = 1;
			} else if (lo.gmeObj == gmeShaoBei2) {
				for (int j = 2; j < lo.labMenu.iCount; j++) {
					lo.labMenu.iMenuState [j] = (int)EnumMenuState.Hide;
				}
				labShaoBei2 = lo as LabObjectChem;
				labShaoBei2.labRongQi.speedXiShuQD = 1;
			} else if (lo.gmeObj == gmeShiJiPing2) {
				labShiJiPing2 = lo as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_ml ("H2O", 50);
				labShiJiPing2.chemContainer.AddYP ("CaO", 0.1f);
				labShiJiPing2.labRongQi.speedXiShuQD = 1;
			} else if (lo.gmeObj == gmeShiJiPing3) {
				labShiJiPing3 = lo as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_ml ("H2O", 50);
				labShiJiPing3.chemContainer.AddYP ("AgNO3", 0.1f);
				labShiJiPing3.labRongQi.speedXiShuQD = 1;
			} else if (lo.gmeObj == gmeShiJiPing4) {
				labShiJiPing4 = lo as LabObjectChem;
				labShiJiPing4.chemContainer.AddYP_By_ml ("H2O", 50);
				labShiJiPing4.chemContainer.AddYP ("Na2CO3", 0.1f);
				labShiJiPing4.labRongQi.speedXiShuQD = 1;
			} else if (lo.gmeObj == gmeShiJiPingDiGuan2) {
				labShiJiPingDiGuan2 = lo as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml ("H2O", 2);
				labShiJiPingDiGuan2.chemContainer.AddYP ("CaO", 0.004f);
			} else if (lo.gmeObj == gmeShiJiPingDiGuan3) {
				labShiJiPingDiGuan3 = lo as LabObjectChem;
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml ("H2O", 2);
				labShiJiPingDiGuan3.chemContainer.AddYP ("AgNO3", 0.004f);
			} else if (lo.gmeObj == gmeShiJiPingDiGuan4) {
				labShiJiPingDiGuan4 = lo as LabObjectChem;
				labShiJiPingDiGuan4.chemContainer.AddYP_By_ml ("H2O", 2);
				labShiJiPingDiGuan4.chemContainer.AddYP ("Na2CO3", 0.004f);
			} else if (lo.gmeObj == gmeBoliBang) {
				labBoLiBang = lo as LabObjectChem;
				labBoLiBang.isMenuEnable = false;
			} else if (lo.gmeObj == gmeLouDou) {
				labLouDou = lo as LabObjectChem;
				labLouDou.isMenuEnable = false;
			} else if (lo.gmeObj == gmeShiGuan) {
				// The tube keeps its first three menu entries.
				for (int j = 3; j < lo.labMenu.iCount; j++) {
					lo.labMenu.iMenuState [j] = (int)EnumMenuState.Hide;
				}
				labShiGuan = lo as LabObjectChem;
				// Zero reaction speed holds the tube's contents still until CheckQiPao sets it to
				// 1 during shaking.
				labShiGuan.chemContainer.fanYingSpeed = 0;
			} else if (lo.gmeObj == gmeLvZhi) {
				labLvZhi = lo as LabObjectChem;
				labLvZhi.isMenuEnable = false;
				labLvZhi.labRongQi.speedXiShuQD = 0.8f;
			}

			psFeiZaoPao = Lab3D.GetChildGameObjectByName (gmeShiGuan, "ShiGuanQiPao").GetComponent<ParticleSystem> ();
			psFuZha = Lab3D.GetChildGameObjectByName (gmeShiGuan, "shiguanfuzha").GetComponent<ParticleSystem> ();
			psFeiZaoPao.Stop ();
			psFuZha.Stop ();
			gmeBLBJB = Lab3D.GetChildGameObjectByName (gmeShaoBei1, "BaoLiuBang");
		}

		// Starts just above the 20 ml of water seeded into labShaoBei1, so the first LateUpdate
		// reacts only if the beaker already holds more than 20.01.
		lastV_ShaoBei = 20.01f;
		buttonCXSY.GetComponentInChildren<Text> ().text = Lab3D.languagesDic ["CXSY"];
		_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic ["Step1"], Lab3D.languagesDic ["BuZhou1"]);
		strBuZhou2 = Lab3D.languagesDic ["BuZhou2"];
		strBuZhou3 = Lab3D.languagesDic ["BuZhou3"];
		strStep2 = Lab3D.languagesDic ["Step2"];
		strStep3 = Lab3D.languagesDic ["Step3"];
		Lab3D.mouseState = MouseState.None;
	}

	void Update () {
		GameObject go;
		LabObjectChem lab;
		RaycastHit hits;
		int indexO2, indexHCl, indexZS, indexZSZY;
		// Indices are read each frame; -1 means the species is absent, and the checks below skip
		// that case.
		indexO2 = labShaoBei1.chemContainer.GetYPIndex ("O2");
		indexHCl = labShaoBei1.chemContainer.GetYPIndex ("HCl");

		if (state == 0) {
			if (indexO2 != -1 && labShaoBei1.chemContainer.yp_mol [indexO2] <= 0) {
				state = 1;
				_MessageTiShi_S._instance.ShowMessage (strStep2, strBuZhou2);
			}
		} else if (state == 1) {
			if (indexHCl != -1 && labShaoBei1.chemContainer.yp_mol [indexHCl] <= 0) {
				state = 2;
				_MessageTiShi_S._instance.ShowMessage (strStep3, strBuZhou3);
			}
		}

		// Casts a ray 0.5 units upward from a point 0.1 above and 0.01 to the side of the tube to
		// find the beaker pouring into it. A hit whose root name starts with "a-w-bei" and is not
		// labShaoBei1 is taken to be labShaoBei2.
		if (lastV != labShiGuan.chemContainer.all_yeti_tiji) {
			Ray ray = new Ray (labShiGuan.gmeObj.transform.position + new Vector3 (0.01f, 0.1f, 0f), Vector3.up);
			lab = null;
			if (Physics.Raycast (ray, out hits, 0.5f)) {
				go = Lab3D.GetRootGameObjectFormChild (hits.collider.gameObject, 1);
				if (go.name.StartsWith ("a-w-bei")) {
					if (labShaoBei1.gmeObj == go)
						lab = labShaoBei1;
					else
						lab = labShaoBei2;
				}
			}

			// Presence of ZS or ZSZY in the source beaker latches isHaveS; its amount is not
			// checked.
			if (lab != null) {
				indexZS = lab.chemContainer.GetYPIndex ("ZS");
				indexZSZY = lab.chemContainer.GetYPIndex ("ZSZY");
				if (indexZS != -1 || indexZSZY != -1)
					isHaveS = true;
			}
			lastV = labShiGuan.chemContainer.all_yeti_tiji;
		}

		CheckQiPao (labShiGuan);
	}

	void LateUpdate () {
		ParticleSystem.Particle[] cs;
		float x, r, h, z, d;
		int count;
		ParticleSystem.Particle[] particles;
		int pCount;

		// Before stage 2, a rise in labShaoBei1's volume shows the BaoLiuBang child and moves the
		// real rod 100 units away; at stage 2 the child is hidden and the rod returns to (0.15, 0,
		// 0).
		if (state < 2) {
			if (lastV_ShaoBei < labShaoBei1.chemContainer.all_yeti_tiji) {
				if (!gmeBLBJB.activeSelf) {
					gmeBLBJB.SetActive (true);
					gmeBoliBang.transform.position += new Vector3 (100, 100, 0);
				}
			}
		} else if (state == 2) {
			if (gmeBLBJB.activeSelf) {
				gmeBLBJB.SetActive (false);
				gmeBoliBang.transform.position = new Vector3 (0.15f, 0, 0);
			}
		}
		lastV_ShaoBei = labShaoBei1.chemContainer.all_yeti_tiji;

		// Keeps bubbles inside the tube. A particle's height z is found in the HRStep table of
		// (height, radius) rows, and the radius there is interpolated, minus the particle size.
		// Example: rows (0, 0.01) and (0.1, 0.012), z = 0.05: fraction 1 - 0.05/0.1 = 0.5, so r =
		// 0.011 - h.
		if (psFeiZaoPao.isPlaying) {
			cs = new ParticleSystem.Particle[psFeiZaoPao.particleCount];
			count = psFeiZaoPao.GetParticles (cs);

			for (int i = 0; i < count; i++) {
				z = cs [i].position.z + psFeiZaoPao.transform.localPosition.y;
				x = cs [i].position.x + psFeiZaoPao.transform.localPosition.x;
				r = 0;
				h = cs [i].GetCurrentSize (psFeiZaoPao);
				// Particles whose size exceeds the liquid height shrink by 20% each frame.
				if (h > labShiGuan.labRongQi.liquidHeight) {
					cs [i].startSize *= 0.8f;
				}
				// d adds the emitter's x offset but not a y offset; rad comes from the same point
				// and sets the angle for a clamped particle.
				d = x * x + cs [i].position.y * cs [i].position.y;
				float rad = Math3D.XYToRad (x, cs [i].position.y);
				// If z lies outside every table interval, r stays 0 and the particle is left in
				// place.
				for (int j = 0; j < labShiGuan.labRongQi.HRCount - 1; j++) {
					if (z >= labShiGuan.labRongQi.HRStep [j, 0] && z < labShiGuan.labRongQi.HRStep [j + 1, 0]) {
						r = labShiGuan.labRongQi.HRStep [j, 1] + (1 - (labShiGuan.labRongQi.HRStep [j + 1, 0] - z) / (labShiGuan.labRongQi.HRStep [j + 1, 0] - labShiGuan.labRongQi.HRStep [j, 0])) * (labShiGuan.labRongQi.HRStep [j + 1, 1] - labShiGuan.labRongQi.HRStep [j, 1]) - h;
						// A particle farther out than r is moved onto radius r at the same angle;
						// the emitter x offset is then removed to return to particle space.
						if (d > r * r)
							cs [i].position = new Vector3 (r * Mathf.Cos (rad) - psFeiZaoPao.transform.localPosition.x, r * Mathf.Sin (rad), cs [i].position.z);
						break;
					}
				}
			}
			psFeiZaoPao.SetParticles (cs, count);
		}

		// Any residue particle with less than 0.8 s left is reset to 1 s, so none expire while the
		// system plays.
		if (psFuZha.isPlaying) {
			particles = new ParticleSystem.Particle[psFuZha.particleCount];
			pCount = psFuZha.GetParticles (particles);
			for (int j = 0; j < pCount; j++) {
				if (particles [j].remainingLifetime < 0.8f)
					particles [j].remainingLifetime = 1;
			}
			psFuZha.SetParticles (particles, pCount);
		}
	}

	/// <summary>
	/// Acts only while the tube holds Na2CO3 and is shaking; the reaction speed it sets stays 1
	/// afterwards. Bubbles need isHaveS false, O2, HCl and NaHCO3 each present with zero moles, and
	/// no ZS or ZSZY. Otherwise the residue plays instead.
	/// </summary>
	void CheckQiPao (LabObjectChem lab) {
		int indexO2, indexHCl, indexNaHCO3;
		if (lab.chemContainer.GetYPIndex ("Na2CO3") == -1)
			return;
		if (!lab.labRongQi.isZhenDang)
			return;

		lab.chemContainer.fanYingSpeed = 1f;
		indexO2 = lab.chemContainer.GetYPIndex ("O2");
		indexHCl = lab.chemContainer.GetYPIndex ("HCl");
		indexNaHCO3 = lab.chemContainer.GetYPIndex ("NaHCO3");
		int indZS = lab.chemContainer.GetYPIndex ("ZS");
		int indZS2 = lab.chemContainer.GetYPIndex ("ZSZY");

		if (!isHaveS
		    && indexO2 != -1 && lab.chemContainer.yp_mol [indexO2] <= 0
		    && indexHCl != -1 && lab.chemContainer.yp_mol [indexHCl] <= 0
		    && indexNaHCO3 != -1 && lab.chemContainer.yp_mol [indexNaHCO3] <= 0
		    && indZS == -1 && indZS2 == -1) {
			// Each emitter is moved to the cut plane's height, keeping psFuZha's x and z.
			psFeiZaoPao.transform.localPosition = new Vector3 (psFuZha.transform.localPosition.x, labShiGuan.labRongQi.cutPlanePosition.y, psFuZha.transform.localPosition.z);
			if (!psFeiZaoPao.isPlaying)
				psFeiZaoPao.Play ();
		} else {
			if (psFeiZaoPao.isPlaying)
				psFeiZaoPao.Stop ();
			psFuZha.transform.localPosition = new Vector3 (psFuZha.transform.localPosition.x, labShiGuan.labRongQi.cutPlanePosition.y, psFuZha.transform.localPosition.z);
			if (!psFuZha.isPlaying)
				psFuZha.Play ();
		}
	}

	/// <summary>
	/// Clears links and resets Lab3D, then loads the scene named in currentSceneName, which Start
	/// set.
	/// </summary>
	public void CXSY () {
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1 ();
		SceneManager.LoadScene (Lab3D.currentSceneName);
	}
}
