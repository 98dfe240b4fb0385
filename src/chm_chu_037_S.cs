/*
 * Sets up a chemistry scene and watches it each frame to swap in an animated bottle and show hint
 * text. Start places the camera, puts iron into the bottle's container and 200 ml of water into
 * the beaker, then finds or creates the hint label. Update checks whether the bottle holds water,
 * compares the beaker's water against 50, and checks whether the bottle is shaking or capped. From
 * these it either swaps the bottle for its animated copy or picks the label text. CXSY reloads the
 * scene.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_037_S : MonoBehaviour {
	public GameObject gmeBottle;
	public GameObject gmeBottleGai;
	public GameObject gmeShaoBei;
	LabObjectChem LabBottle;
	LabObjectChem LabShaoBei;
	LabObject LabBottleGai;
	public GameObject gmeBottleWithAnimation;
	Animator aBottleChange;
	/// <summary>
	/// Set while the bottle shakes; the swap happens on the first frame after shaking stops.
	/// </summary>
	private bool isPlay;

	GameObject Tishi;
	public GameObject Canvas;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start () {
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0f, 0.13f, -0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0f, 0.1f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new Color (0.3137255f, 0.3137255f, 0.3137255f, 1.00f);
		Lab3D.labScene.initCamrea (GameObject.Find ("Camera1").GetComponent<Camera> (), 1);
		Lab3D.currentSceneName = "chm.sj.07";
		Lab3D.currentSceneTitleName = "实验";
		Lab3D.currentSceneNotesName = "CHM.SJ.07";
		Lab3D.titleNamePY = "CHM.SJ.071";
		foreach (var LabObj in Lab3D.labObjs) {
			if (LabObj.gmeObj == gmeBottle) {
				LabBottle = LabObj as LabObjectChem;
				// Clearing first leaves iron as the only substance in the bottle.
				LabBottle.chemContainer.ClearYP ();
				LabBottle.chemContainer.AddYP ("Fe", 0.65f / Lab3D.standardV * 0.9317755f);
				aBottleChange = gmeBottleWithAnimation.GetComponent<Animator> ();
			}
			if (LabObj.gmeObj == gmeBottleGai)
				LabBottleGai = LabObj;
			if (LabObj.gmeObj == gmeShaoBei) {
				LabShaoBei = LabObj as LabObjectChem;
				LabShaoBei.chemContainer.AddYP_By_ml ("H2O", 200f);
				// fLiquidVOld starts at 0 while fLiquidVNew holds the real total, so the first
				// frame of the beaker branch in Update sees a change and clears the text.
				fLiquidVOld = 0f;
				fLiquidVNew = LabShaoBei.chemContainer.all_yeti_tiji;
			}
		}
		// Reuses a Canvas child whose name starts with "Tishi"; otherwise the prefab is created
		// under "Canvas" with local z set to 0.
		Tishi = Lab3D.GetChildGameObjectStartsWith (Canvas, "Tishi");
		if (Tishi == null) {
			Tishi = Instantiate (Resources.Load ("Prefabs/Tishi"), new Vector3 (0f, 38.9f, 0f), Quaternion.identity) as GameObject;
			Tishi.name = "Tishi";
			Tishi.transform.parent = GameObject.Find ("Canvas").transform;
			Tishi.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0f, 38.9f, 0f);
			Tishi.transform.localPosition = new Vector3 (Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
			Tishi.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			Tishi.GetComponent<Text> ().text = "";
		}
		isStartCount = false;
	}


	float fAppearTime;
	bool isStartCount;
	float fLiquidVOld;
	float fLiquidVNew;

	[MethodImpl (MethodImplOptions.NoInlining)]
	void Update () {
		// The swap is only considered when the bottle has water and the beaker has no water or
		// less than 50.
		if (LabBottle.chemContainer.GetYPIndex ("H2O") != -1
		    && (LabShaoBei.chemContainer.GetYPIndex ("H2O") == -1
		    || LabShaoBei.chemContainer.yp_tiji [LabShaoBei.chemContainer.GetYPIndex ("H2O")] < 50f)) {
			for (int i = 0; i < LabBottle.linkedBys.Count; i++) {
				if (LabBottle.linkedBys [i].linkType != "moveTogether")
					continue;
				if (LabBottle.labRongQi.isZhenDang) {
					isPlay = true;
				} else if (isPlay) {
					gmeBottleWithAnimation.SetActive (true);
					gmeBottleWithAnimation.transform.position = gmeBottle.transform.position - new Vector3 (0f, 0.0037f, 0f);
					// Links and list entries are removed for both bottle and cap, so neither takes
					// part in the lab once hidden.
					Lab3D.RemoveLinkTos (LabBottle, true);
					Lab3D.labObjs.Remove (LabBottle);
					Lab3D.RemoveLinkTos (LabBottleGai, true);
					Lab3D.labObjs.Remove (LabBottleGai);
					gmeBottle.SetActive (false);
					gmeBottleGai.SetActive (false);
					aBottleChange.SetInteger ("sadly", 0);
				}
			}
		}

		// With no water in the bottle, the text is left unchanged.
		if (LabBottle.chemContainer.GetYPIndex ("H2O") == -1)
			return;

		if (LabShaoBei.chemContainer.GetYPIndex ("H2O") != -1
		    && LabShaoBei.chemContainer.yp_tiji [LabShaoBei.chemContainer.GetYPIndex ("H2O")] > 50f) {
			fLiquidVNew = LabShaoBei.chemContainer.all_yeti_tiji;
			// The message shows only after the beaker's total liquid volume is the same on two
			// frames in a row. Any change clears it again.
			if (fLiquidVNew != fLiquidVOld) {
				fLiquidVOld = fLiquidVNew;
				Tishi.GetComponent<Text> ().text = "";
			} else {
				Tishi.GetComponent<Text> ().text = "被由于瓶中物质而变成黄绿色的水中出现大量蓝黑色的物质，石灰水变浑浊。";
			}
			return;
		}

		if (gmeBottle.activeInHierarchy) {
			// A null result means no moveTogether link was found for the cap.
			if (Lab3D.FindLinkedToByType (LabBottleGai, "moveTogether") == null)
				Tishi.GetComponent<Text> ().text = "过一段时间后，瓶子中的水被由于瓶中物质而变成了黄绿色。";
			else
				Tishi.GetComponent<Text> ().text = "";
			return;
		}

		// Reached after the swap has hidden the original bottle.
		Tishi.GetComponent<Text> ().text = "";
	}

	[MethodImpl (MethodImplOptions.NoInlining)]
	public void CXSY () {
		SceneManager.LoadScene ("chm.sj.07");
		Lab3D.Init1 ();
	}

	[MethodImpl (MethodImplOptions.NoInlining)]
	float CO2Gas (ChemContainer chemContainer) {
		// The container's maximum volume is scaled by standardT over wenduK. When the two
		// temperatures are equal, that factor is 1.
		float v20 = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK) * 0.00031f;
		return v20;
	}

	[MethodImpl (MethodImplOptions.NoInlining)]
	float QiTitiji (ChemContainer ChemContainer, string symbol) {
		float Temp = 0;
		// Without a break, the last matching entry wins. With no match, the result is 0.
		for (int i = 0; i < ChemContainer.yp.Count; i++) {
			if (ChemContainer.yp [i].symbol == symbol) {
				Temp = ChemContainer.yp_tiji [i];
			}
		}

		// For example, a tiji of 2 over all_qiti_tiji of 8 gives 0.25.
		return Temp / ChemContainer.all_qiti_tiji;
	}
}
