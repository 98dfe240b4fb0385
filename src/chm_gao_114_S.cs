/*
 * Sets up and runs a single chemistry lab scene in which four test tubes are heated and their
 * contents watched. Start walks the global lab object list once, binds each object to the
 * inspector field whose GameObject it wraps, trims menus, and preloads the reagent bottles,
 * droppers and other vessels. Every frame, Update runs CheckShiGuan on all four tubes, which turns
 * one substance into another while hot and advances a shared message stage. It then runs
 * CheckYinJin, which fades in, reshapes or swaps for particles the visual objects inside each
 * tube. CXSY tears the scene down and reloads it, which also resets that stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_114_S : MonoBehaviour {
	/// <summary>
	/// Scene objects assigned in the Unity inspector; Start compares each entry of Lab3D.labObjs
	/// against these by reference.
	/// </summary>
	public GameObject gmeShiGuan1;
	public GameObject gmeShiGuan2;
	public GameObject gmeShiGuan3;
	public GameObject gmeShiGuan4;
	public GameObject gmeShaoBei;
	public GameObject gmeGuangKouPing;
	public GameObject gmeLiangTong;
	public GameObject gmeShiJiPing1;
	public GameObject gmeShiJiPingDiGuan1;
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;
	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPingDiGuan3;
	public GameObject gmeShiJiPing4;
	public GameObject gmeShiJiPingDiGuan4;
	public GameObject gmeShiJiPing5;
	public GameObject gmeShiJiPingDiGuan5;
	public GameObject gmeShiJiPing6;
	public GameObject gmeShiJiPingDiGuan6;
	public GameObject gmePHTest;
	/// <summary>
	/// Filled in by the matching loop in Start; each stays null if no lab object wraps its
	/// GameObject.
	/// </summary>
	LabObjectChem labShiGuan1, labShiGuan2, labShiGuan3, labShiGuan4, labShaoBei, labGuangKouPing, labLiangTong;
	LabObjectChem labShiJiPing1, labShiJiPingDiGuan1;
	LabObjectChem labShiJiPing2, labShiJiPingDiGuan2;
	LabObjectChem labShiJiPing3, labShiJiPingDiGuan3;
	LabObjectChem labShiJiPing4, labShiJiPingDiGuan4;
	LabObjectChem labShiJiPing5, labShiJiPingDiGuan5;
	LabObjectChem labShiJiPing6, labShiJiPingDiGuan6;
	LabObjectChem labPHTest;
	/// <summary>
	/// Message stage shared by all four tubes: 0 until conversion first starts in a tube without
	/// the tl substance, 1 while waiting for the second substance, 2 after its message. Nothing
	/// here sets it back; reloading through CXSY creates a fresh component at 0.
	/// </summary>
	int state = 0;
	/// <summary>
	/// Unity calls Awake before any Start, so the environment value and the languages for the
	/// active scene's name are set before Start runs.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake() {
		Lab3D.environmentQiTi = "否格棤棥棤刦刦格否棥否";
		UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene ();
		Lab3D.LoadLanguages (scene.name);
	}

	/// <summary>
	/// Sets up the camera and scene names, then binds and prepares each known object in one pass
	/// over Lab3D.labObjs. Every branch ends in continue, so an object is handled by the first
	/// field it equals, and objects that match no field are left as they are.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start () {
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0f, 0.13f, -0.5f); 
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0, 0.11f, 0); 
		Lab3D.labScene.initfieldOfView1 = 60; 
		Lab3D.labScene.backGroundColor1 = new Color (0.3137255f, 0.3137255f, 0.3137255f, 1f); 
		Lab3D.labScene.initCamrea (GameObject.Find ("賍丅乀丰乷乬乾乺乴脒丑乺亮亴乿丰賕").GetComponent<Camera> (), 1); 
		Lab3D.currentSceneName = "亨賈丄乀亀丈亅亃亀亇亅亁亅亀賁"; 
		Lab3D.currentSceneTitleName = "亚賂丒亖亐亗于亙亝亐亇亓亀亚亝亐亐亚賎"; 
		Lab3D.currentSceneNotesName = "賩格與棧直格質棩棨棩棦棨棨棧賞"; 
		Lab3D.titleNamePY = "吙賒丳亅亗亇亇亞亅亁亍亀亘亙亚亸賍"; 
		foreach (LabObject labObj in Lab3D.labObjs) {
			if (labObj.gmeObj == gmeShiGuan1) { 
				// Starts at 2, so menu entries 0 and 1 keep their state and every later entry is
				// hidden; the beaker and wide-mouth bottle loops start at 0 and hide all entries.
				for (int index = 2; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labShiGuan1 = labObj as LabObjectChem; 
				labShiGuan1.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			if (labObj.gmeObj == gmeShiGuan2) { 
				for (int index = 2; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labShiGuan2 = labObj as LabObjectChem; 
				labShiGuan2.labRongQi.speedXiShuQD = 2; 
				continue; 
			} 
			if (labObj.gmeObj == gmeShiGuan3) { 
				for (int index = 2; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labShiGuan3 = labObj as LabObjectChem; 
				labShiGuan3.labRongQi.speedXiShuQD = 2; 
				continue; 
			} 
			if (labObj.gmeObj == gmeShiGuan4) { 
				for (int index = 2; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labShiGuan4 = labObj as LabObjectChem; 
				labShiGuan4.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			if (labObj.gmeObj == gmeShaoBei) { 
				for (int index = 0; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labShaoBei = labObj as LabObjectChem; 
				labShaoBei.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 70); 
				continue; 
			}
			if (labObj.gmeObj == gmeGuangKouPing) { 
				for (int index = 0; index < labObj.labMenu.iCount; index++) { 
					labObj.labMenu.iMenuState[index] = (int)EnumMenuState.Hide; 
				} 
				labGuangKouPing = labObj as LabObjectChem; 
				labGuangKouPing.chemContainer.AddYP_By_ml ("亹賔乹乾乽乻乱乱乶乿乳亄亇賍賁", 20f); 
				continue; 
			}
			if (labObj.gmeObj == gmeLiangTong) { 
				labLiangTong = labObj as LabObjectChem; 
				labLiangTong.chemContainer.isAutoFanYing = false; 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPing1) { 
				labShiJiPing1 = labObj as LabObjectChem; 
				labShiJiPing1.chemContainer.AddYP_By_g ("貄乿乾伆乻伂丽乛賍賁", 1f); 
				labShiJiPing1.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 50); 
				labShiJiPing1.labRongQi.speedXiShuQD = 2; 
				continue; 
			} 
			// The dropper holds the same ratio as its bottle: 1 g in 50 ml and 0.04 g in 2 ml both
			// come to 0.02 g per ml.
			if (labObj.gmeObj == gmeShiJiPingDiGuan1) { 
				labShiJiPingDiGuan1 = labObj as LabObjectChem; 
				labShiJiPingDiGuan1.chemContainer.AddYP_By_g ("貄乿乾伆乻伂丽乛賍賁", 0.04f); 
				labShiJiPingDiGuan1.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				continue; 
			} 
			if (labObj.gmeObj == gmeShiJiPing2) { 
				labShiJiPing2 = labObj as LabObjectChem; 
				labShiJiPing2.chemContainer.AddYP_By_g ("亲賧算賕賔算賘賔賍賂資賒賓賁", 1f); 
				labShiJiPing2.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 50); 
				labShiJiPing2.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPingDiGuan2) { 
				labShiJiPingDiGuan2 = labObj as LabObjectChem; 
				labShiJiPingDiGuan2.chemContainer.AddYP_By_g ("亲賧算賕賔算賘賔賍賂資賒賓賁", 0.04f); 
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPing3) { 
				labShiJiPing3 = labObj as LabObjectChem; 
				labShiJiPing3.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 50); 
				labShiJiPing3.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPingDiGuan3) { 
				labShiJiPingDiGuan3 = labObj as LabObjectChem; 
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPing4) { 
				labShiJiPing4 = labObj as LabObjectChem; 
				labShiJiPing4.chemContainer.AddYP ("丸久之乱乲乱乶乽乳乧亖賍", 0.1f); 
				labShiJiPing4.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 50); 
				labShiJiPing4.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			// Same ratio as bottle 4: 0.1 in 50 ml and 0.004 in 2 ml both give 0.002 per ml.
			if (labObj.gmeObj == gmeShiJiPingDiGuan4) { 
				labShiJiPingDiGuan4 = labObj as LabObjectChem; 
				labShiJiPingDiGuan4.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				labShiJiPingDiGuan4.chemContainer.AddYP ("丸久之乱乲乱乶乽乳乧亖賍", 0.004f); 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPing5) { 
				labShiJiPing5 = labObj as LabObjectChem; 
				labShiJiPing5.chemContainer.AddYP_By_g ("丸久久力丩乤丳乴乴丯丯貏賌賁", 5); 
				labShiJiPing5.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 45); 
				labShiJiPing5.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			// 5 g in 45 ml and 0.222 g in 2 ml both come to about 0.111 g per ml.
			if (labObj.gmeObj == gmeShiJiPingDiGuan5) { 
				labShiJiPingDiGuan5 = labObj as LabObjectChem; 
				labShiJiPingDiGuan5.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				labShiJiPingDiGuan5.chemContainer.AddYP_By_g ("丸久久力丩乤丳乴乴丯丯貏賌賁", 0.222f); 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPing6) { 
				labShiJiPing6 = labObj as LabObjectChem; 
				labShiJiPing6.chemContainer.AddYP ("丸久之弨乽乻乱乱乶乿乳亄亇賍賁", 5); 
				labShiJiPing6.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 50); 
				labShiJiPing6.labRongQi.speedXiShuQD = 2; 
				continue; 
			}
			if (labObj.gmeObj == gmeShiJiPingDiGuan6) { 
				labShiJiPingDiGuan6 = labObj as LabObjectChem; 
				labShiJiPingDiGuan6.chemContainer.AddYP_By_ml ("亴賊亳賊賉亵亱貐賍賁", 2); 
				labShiJiPingDiGuan6.chemContainer.AddYP ("丸久之弨乽乻乱乱乶乿乳亄亇賍賁", 0.4f); 
				continue; 
			}
			if (labObj.gmeObj == gmePHTest) { 
				labPHTest = labObj as LabObjectChem; 
				labPHTest.isMenuEnable = false; 
				continue; 
			} 
		}
		// The second argument is the same string stored in currentSceneTitleName, and CheckShiGuan
		// reuses this pair when the stage moves to 2.
		_MessageTiShi_S._instance.ShowMessage ("亨賉賒亽亿丂亊亮賄賓賎亅亗亙賍賁", "亚賂丒亖亐亗于亙亝亐亇亓亀亚亝亐亐亚賎"); 
		Lab3D.mouseState = MouseState.None; 
	}

	/// <summary>
	/// Runs the conversion check on all four tubes before any visual check, so CheckYinJin in a
	/// frame sees the amounts CheckShiGuan has just changed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update () {
		CheckShiGuan (labShiGuan1);
		CheckShiGuan (labShiGuan2);
		CheckShiGuan (labShiGuan3);
		CheckShiGuan (labShiGuan4);

		CheckYinJin (labShiGuan1);
		CheckYinJin (labShiGuan2);
		CheckYinJin (labShiGuan3);
		CheckYinJin (labShiGuan4);
	}

	/// <summary>
	/// Turns xy into j in one tube while it is hot and drives the shared message stage. The three
	/// indexes are read once at the top, so a j added here is only found on the next call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void CheckShiGuan (LabObjectChem labShiGuan) {
		int xyIndex = labShiGuan.chemContainer.GetYPIndex ("亹賔乹乾乽乻乱乱乶乿乳亄亇賍賁");
		int j = labShiGuan.chemContainer.GetYPIndex ("丸久久亿乿乻乱丰賊");
		int tl = labShiGuan.chemContainer.GetYPIndex ("丸久久力丩乤丳乴乴丯丯貏賌賁");
		if (xyIndex != -1) { 
			if (j == -1) { 
				// Adds j with zero amount so the next call finds an index for it; conversion
				// begins from the following frame.
				labShiGuan.chemContainer.AddYP ("丸久久亿乿乻乱丰賊", 0); 
			} else if (labShiGuan.chemContainer.yp_zhiliang [j] / labShiGuan.chemContainer.all_yeti_tiji < 0.05f) { 
				if (labShiGuan.chemContainer.wendu > 70 && labShiGuan.chemContainer.yp_zhiliang [xyIndex] > 0) { 
					// Moves 0.2 per second from xy to j, scaled by frame time; at 60 frames per
					// second each frame moves about 0.0033 g.
					labShiGuan.chemContainer.AddYP_By_g ("丸久久亿乿乻乱丰賊", 0.2f * Time.deltaTime); 
					labShiGuan.chemContainer.AddYP_By_g ("亹賔乹乾乽乻乱乱乶乿乳亄亇賍賁", -0.2f * Time.deltaTime); 
					// Because state is shared, only the first tube to start converting without tl
					// present shows this message and sets stage 1.
					if (state == 0 && tl == -1) { 
						_MessageTiShi_S._instance.ShowMessage ("亃乶乿乾乻乶乿乸脒亷亹賍賁", "亙賉賓賉賒亩亣亪亴亶亼亼賈"); 
						state = 1; 
					} 
				} 
			}
		}
		// Reached for every tube whatever its contents, so once stage 1 is set, any tube holding
		// the second substance can show the next message.
		if (state != 1) { 
			return; 
		}
		if (labShiGuan.chemContainer.GetYPIndex ("丸久久亿乺乻乷乭乨亃亁夎夎亿亿乿") != -1) { 
			_MessageTiShi_S._instance.ShowMessage ("亙賉賐乺乻乷乭乨亂丰丰丷乼乮乶乭乻亗", "亚賂丒亖亐亗于亙亝亐亇亓亀亚亝亐亐亚賎"); 
			state = 2; 
		} 
	}

	/// <summary>
	/// Scales the column object's height to the tube's fill level, measured against the height in
	/// the last HVStep row, less small offsets. Example: liquidHeight 0.05 with a last HVStep
	/// height of 0.1 gives (0.05 − 0.006) / (0.1 − 0.00647) × 0.1 ≈ 0.047, while x and z stay at
	/// 0.1.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void HeightY (GameObject yinJingZhi, LabObjectChem labShiGuan) {
		yinJingZhi.transform.localScale = new Vector3 (0.1f, (labShiGuan.labRongQi.liquidHeight - 0.006f) / (labShiGuan.labRongQi.HVStep [labShiGuan.labRongQi.HVCount - 1, 0] - 0.006470136f) * 0.1f, 0.1f); 
	}

	/// <summary>
	/// Looks up a value for the current liquidHeight in the HRStep table, whose rows hold a height
	/// in column 0 and a value in column 1. At or above the last row's height it returns that row's
	/// value; strictly between two rows it returns their plain average. Otherwise it returns 0, and
	/// that includes a height exactly on a row or below the first. Example: rows (0.01, 0.004) and
	/// (0.02, 0.006) with height 0.015 return 0.005.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	float GetR (LabObjectChem labShiGuan) {
		float HDX = 0f; 
		int i = 0; 
		if (labShiGuan.labRongQi.liquidHeight >= labShiGuan.labRongQi.HRStep [labShiGuan.labRongQi.HRCount - 1, 0]) { 
			HDX = labShiGuan.labRongQi.HRStep [labShiGuan.labRongQi.HRCount - 1, 1]; 
		} else { 
			for (i = 0; i < labShiGuan.labRongQi.HRCount - 1; i++) { 
				if (labShiGuan.labRongQi.liquidHeight > labShiGuan.labRongQi.HRStep [i, 0]) { 
					if (labShiGuan.labRongQi.liquidHeight < labShiGuan.labRongQi.HRStep [i + 1, 0]) { 
						HDX = (labShiGuan.labRongQi.HRStep [i, 1] + labShiGuan.labRongQi.HRStep [i + 1, 1]) / 2; 
					} 
				} 
			} 
		} 
		return HDX; 
	}

	/// <summary>
	/// Flattens the column mesh at the tube's liquid surface. Each vertex at or above the cut
	/// plane's world height is moved to that height; the cut plane is given in the tube's local
	/// space. When the tube is tilted about z, vertices up to |sin(angle)| × GetR below the plane
	/// are also lifted to it; at 30° with GetR 0.005 that band is 0.0025 deep.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void ChangeMesh (Mesh mesh, GameObject yinJingZhi, LabObjectChem labShiGuan) {
		Vector3[] vs = mesh.vertices; 
		int i = 0;
		for (i = 0; i < mesh.vertexCount; i++) {
			if (yinJingZhi.transform.TransformPoint (vs [i]).y >= labShiGuan.gmeObj.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y) {
				vs [i].x = vs [i].x; 
				vs [i].y = yinJingZhi.transform.InverseTransformPoint (new Vector3 (yinJingZhi.transform.TransformPoint (vs [i]).x, labShiGuan.gmeObj.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint (vs [i]).z)).y; 
				vs [i].z = vs [i].z; 
				continue; 
			}
			if (yinJingZhi.transform.TransformPoint (vs [i]).y >= labShiGuan.gmeObj.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y - Mathf.Abs (Mathf.Sin (labShiGuan.gmeObj.transform.localEulerAngles.z * Mathf.PI / 180) * GetR (labShiGuan))) {
				vs [i].x = vs [i].x; 
				vs [i].y = yinJingZhi.transform.InverseTransformPoint (new Vector3 (yinJingZhi.transform.TransformPoint (vs [i]).x, labShiGuan.gmeObj.transform.TransformPoint (labShiGuan.labRongQi.cutPlanePosition).y, yinJingZhi.transform.TransformPoint (vs [i]).z)).y; 
				vs [i].z = vs [i].z; 
				continue; 
			}
		}
		// Unity's Mesh.vertices hands back a copy, so the edits take effect only when the array is
		// assigned back here.
		mesh.vertices = vs; 
	}

	/// <summary>
	/// Drives the visuals inside one tube from its contents and temperature: xy present,
	/// temperature above 70 and a positive yj mass are all needed first. After that it either fades
	/// in the column and the second mesh, or switches to the particle system.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void CheckYinJin (LabObjectChem labShiGuan) {
		GameObject gmeJingZhi, gmeLantiWuJY;
		ParticleSystem ps;
		Color color;
		Mesh mesh;
		int xyIndex = 0, yj = 0, tl = 0;
		float zwlb = 0f;
		gmeJingZhi = Lab3D.GetChildGameObjectByName (labShiGuan.gmeObj, "丸久久亿丳丯乻乻丰丳乷乼乭丱乽乯乼乭乶嗍艌亃亁乯乹亃"); 
		gmeLantiWuJY = Lab3D.GetChildGameObjectByName (labShiGuan.gmeObj, "丸久久亿乼乿乳丮丷乳丹串乴买丮丯丯乶乼亃亁乯乹亃"); 
		// Read once here; its rgb is reused for both fade targets, so only alpha changes.
		color = gmeLantiWuJY.GetComponent<MeshRenderer> ().material.color; 
		mesh = gmeJingZhi.GetComponent<MeshFilter> ().mesh; 
		ps = Lab3D.GetChildGameObjectByName (labShiGuan.gmeObj, "丸久久亿亄亅亃乲乨夎夎亿亿乿").GetComponent<ParticleSystem> (); 
		xyIndex = labShiGuan.chemContainer.GetYPIndex ("丸久久亿乺乸陒亩亩乼乼亢乱乻亁乯乼乮乯乼亃亁乯乹亃"); 
		yj = labShiGuan.chemContainer.GetYPIndex ("丸久久亿乲乸亂陒亩亩乼乼亢乱乻亁乯乼乮乯乼亃亁乯乹亃"); 
		tl = labShiGuan.chemContainer.GetYPIndex ("乹乺乭乸乹乱乺亀亂乱乮乯亐乼乻亁陒亃亳亰亳亰亲亰亰亳亷亂"); 
		if (xyIndex == -1) { 
			return; 
		} 
		if (!(labShiGuan.chemContainer.wendu > 70)) { 
			return; 
		} 
		if (yj == -1) { 
			return; 
		} 
		if (!(labShiGuan.chemContainer.yp_zhiliang [yj] > 0)) { 
			return; 
		} 
		// Fade branch: needs temperature below 100, no positive tl, and particles not playing.
		if (labShiGuan.chemContainer.wendu < 100 && (tl == -1 || labShiGuan.chemContainer.yp_zhiliang [tl] <= 0) && !ps.isPlaying) { 
			// HeightY runs only while the column is hidden, so the column is sized once each time
			// it is shown rather than every frame.
			if (!gmeJingZhi.activeSelf) { 
				HeightY (gmeJingZhi, labShiGuan); 
			} 
			gmeLantiWuJY.SetActive (true); 
			gmeJingZhi.SetActive (true); 
			// Target alpha grows with xy mass: 0.05 gives 0.5, and any mass above 0.1 gives more
			// than 1.
			zwlb = labShiGuan.chemContainer.yp_zhiliang [xyIndex] / 0.1f; 
			if (labShiGuan.chemContainer.GetYPIndex ("亲賧算賕賔算賘賔賍賂資賒賓賁") != -1) { 
				if (labShiGuan.chemContainer.yp_zhiliang [labShiGuan.chemContainer.GetYPIndex ("亲賧算賕賔算賘賔賍賂資賒賓賁")] > 0.1f) { 
					zwlb = 0.05882353f; 
				} 
			} 
			// An attached iTween component means a tween is still running. A new fade starts only
			// after the last one ends, and only to raise alpha, never to lower it.
			if (gmeLantiWuJY.GetComponent<iTween> () == null) { 
				if (gmeLantiWuJY.GetComponent<MeshRenderer> ().material.color.a < zwlb) { 
					iTween.ColorTo (gmeLantiWuJY, new Color (color.r, color.g, color.b, zwlb), 10f); 
					iTween.ColorTo (gmeJingZhi, new Color (color.r, color.g, color.b, zwlb), 10f); 
				} 
			} 
			// While the second object is still nearly transparent, the column mesh is cut to the
			// liquid surface each frame; once its alpha passes this threshold, the mesh keeps its
			// last shape.
			if (gmeLantiWuJY.GetComponent<MeshRenderer> ().material.color.a < 0.039215688f) { 
				ChangeMesh (mesh, gmeJingZhi, labShiGuan); 
			} 
			return; 
		} 
		// At 100 or below, a positive tl is still needed to reach the particles; above 100 they
		// start whatever tl holds. Example: at 100 with no tl the method returns, while at 101 it
		// starts the particles.
		if (labShiGuan.chemContainer.wendu <= 100) { 
			if (tl == -1) { 
				return; 
			} 
			if (!(labShiGuan.chemContainer.yp_zhiliang [tl] > 0)) { 
				return; 
			} 
		} 
		// This return runs once the particles are playing, so the fades are stopped and the
		// particles started only once.
		if (ps.isPlaying) { 
			return; 
		} 
		// Stops any fade still running on both objects before the particles take over, so their
		// alpha stays where it was.
		iTween.Stop (gmeLantiWuJY); 
		iTween.Stop (gmeJingZhi); 
		ps.Play (); 
	}

	/// <summary>
	/// Restarts the experiment: clears links, resets Lab3D, then reloads the scene under the name
	/// Start stored in currentSceneName. The reload creates a fresh component, so state and all
	/// bindings start over.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CXSY () { 
		Resources.UnloadUnusedAssets (); 
		Lab3D.RemoveAllLinkeds (); 
		Lab3D.Init1 (); 
		SceneManager.LoadScene (Lab3D.currentSceneName); 
	}
}
