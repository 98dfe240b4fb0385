/*
 * Builds a lab scene for boiling liquids and makes a child mesh of a test tube fade as it is
 * repeatedly emptied. Start sets the titles and camera, then matches each shared lab object to a
 * scene object by reference. It fills both test tubes with 5 ml of water, and the three beakers
 * with 60 ml of water or of the literal-named liquid. Update hands the flagged tube to WaterFlush,
 * which counts how often that tube empties of water. CSXY resets Lab3D and reloads the scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class chm_chu_057_S : MonoBehaviour {
	public GameObject gmeShiGuanZhiJia;
	public GameObject gmeShiGuan1;
	public GameObject gmeShiGuan2;
	public GameObject gmeShaoBei1;
	public GameObject gmeShaoBei2;
	public GameObject gmeShaoBei3;
	LabObjectChem labShiGuan1;
	LabObjectChem labShiGuan2;
	LabObjectChem labShaoBei1;
	LabObjectChem labShaoBei2;
	LabObjectChem labShaoBei3;
	LabObject labShiGuanZhiJia;
	/// <summary>
	/// Start sets this to 1 before any Update runs, so the alpha divisor is never zero; each
	/// emptying adds one.
	/// </summary>
	int iWaterFlush = 0;
	/// <summary>
	/// Latch so that one emptying counts once and stays counted until the tube's water rises above
	/// zero again.
	/// </summary>
	bool bCount = false;
	void Start () {
		Lab3D.currentSceneTitleName = "煮沸液体"; Lab3D.titleNamePY = "煮沸液体 (实验)"; Lab3D.currentSceneNotesName = "chm_short_057";
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0, 0.1f, 0);
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0, 0.13f, -0.65f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initCamrea(GameObject.Find("Main Camera").GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = "chm_chu_057_S";
		foreach (LabObject labobj in Lab3D.labObjs) {
			if (labobj.gmeObj == gmeShiGuanZhiJia) {
				labShiGuanZhiJia = labobj;
				continue;
			}
			if (labobj.gmeObj == gmeShiGuan1) {
				labShiGuan1 = labobj as LabObjectChem;
				labShiGuan1.chemContainer.AddYP_By_ml (ChemCommon.yp_shui.symbol, 5);
				gmeShiGuan1.GetComponent<_ShiGuan_S057>().isNeedLayer = true;
				continue;
			}
			if (labobj.gmeObj == gmeShiGuan2) {
				labShiGuan2 = labobj as LabObjectChem;
				labShiGuan2.chemContainer.AddYP_By_ml (ChemCommon.yp_shui.symbol, 5);
				gmeShiGuan2.GetComponent<_ShiGuan_S057>().isNeedLayer = true;
				continue;
			}
			if (labobj.gmeObj == gmeShaoBei1) {
				labShaoBei1 = labobj as LabObjectChem;
				labShaoBei1.chemContainer.AddYP_By_ml (ChemCommon.yp_shui.symbol, 60);	
				labShaoBei1.labMenu.iMenuState [0] = (int)EnumMenuState.Hide;
				labShaoBei1.labMenu.iMenuState [1] = (int)EnumMenuState.Hide;
				labShaoBei1.labMenu.iMenuState [2] = (int)EnumMenuState.Hide;
				continue;
			}	
			if (labobj.gmeObj == gmeShaoBei2) {
				labShaoBei2 = labobj as LabObjectChem;
				labShaoBei2.chemContainer.AddYP_By_ml ("油", 60);
				labShaoBei2.labMenu.iMenuState [0] = (int)EnumMenuState.Hide;
				labShaoBei2.labMenu.iMenuState [1] = (int)EnumMenuState.Hide;
				labShaoBei2.labMenu.iMenuState [2] = (int)EnumMenuState.Hide;
				continue;
			}
			if (labobj.gmeObj == gmeShaoBei3) {
				labShaoBei3 = labobj as LabObjectChem;
				labShaoBei3.chemContainer.AddYP_By_ml (ChemCommon.yp_shui.symbol, 60);
				// Unlike the other two beakers, this one keeps menu entries 0 and 1.
				labShaoBei3.labMenu.iMenuState [2] = (int)EnumMenuState.Hide;
				continue;
			}
		}
		iWaterFlush = 1;
	}
	void Update () {
		// When both tubes report isRuHua, only the first is processed.
		if (gmeShiGuan1.GetComponent<_ShiGuan_S057>().isRuHua)
			WaterFlush(labShiGuan1);
		else if (gmeShiGuan2.GetComponent<_ShiGuan_S057>().isRuHua)
			WaterFlush(labShiGuan2);

	}
	void WaterFlush(LabObjectChem labobj){
		// Example: water hits 0, so iWaterFlush goes from 1 to 2 and the latch is set; further
		// frames at 0 add nothing.
		if (labobj.chemContainer.yp_tiji[labobj.chemContainer.GetYPIndex (ChemCommon.yp_shui.symbol)] == 0 && !bCount) {
			bCount = true;
			iWaterFlush += 1;
		}
		else if (labobj.chemContainer.yp_tiji [labobj.chemContainer.GetYPIndex (ChemCommon.yp_shui.symbol)] > 0)
			bCount = false;
		// Runs every frame the tube is flagged; with iWaterFlush at 3, alpha is about 0.157.
		Lab3D.GetChildGameObjectByName(labobj.gmeObj, "H2083").GetComponent<MeshRenderer> ().material.color = new Color (0.99215686f, 0.9764706f, 0.8980392f, 0.47058824f/ iWaterFlush);

	}
	public void CSXY(){
		// Shared static state is reset before the scene reloads.
		Lab3D.Init1 ();
		SceneManager.LoadScene("chm_chu_057_S");
	}
}
