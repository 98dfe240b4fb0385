/*
 * Sets up one lab scene. Start sets the camera and Lab3D scene names, finds the bottles, cylinder
 * and tube in Lab3D.labObjs, fills both bottles with reagents and tunes container parameters.
 * Update re-applies maximum liquid heights, records a time while the tube is between 20 and 22
 * degrees, and turns each bottle's label while isTalmeRel is set. CSXY resets and reloads the
 * scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class chm_chu_012_S : MonoBehaviour
{
	//以下是本实验需要的所有材料
	public GameObject gmeShiJiPingNaOH;
	public GameObject gmeShiJiPingCuSO4;
	public GameObject gmeLiangTong;
	public GameObject gmeShiGuan;

	//以下是材料的标签
	private GameObject BiaoQian_ShiJiPingNaOH;
	private GameObject BiaoQian_ShijiPingCuSO4;
	private GameObject gmeShiGuanCanBeFired;

	private LabObjectChem labObjShiJiPingNaOH;
	private LabObjectChem labObjShiJiPingCuSO4;
	private LabObjectChem labObjLiangTong;
	private LabObjectChem labObjShiGuan;
	private GameObject PsChenDian;
	private float _oldTime;
	void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);
		// GameObject.Find returns null when the path is absent, so GetComponent would then throw.
		Lab3D.labScene.initCamrea(GameObject.Find("CameraController/matrix/Main Camera").GetComponent<Camera>(), 1);

		// Same name that CSXY reloads.
		Lab3D.currentSceneName = "chm_chu_012_Main";
		Lab3D.currentSceneTitleName = "不同类型盐溶液的酸碱性——中和反应教学预案";//当前场景在实验目录中的名称。
		Lab3D.currentSceneNotesName = "step2";
		Lab3D.titleNamePY = "反应原理: 2NaOH+CuSO4=Cu(OH)2+NaSO4";

		// Each match both caches the LabObjectChem and configures it, so these fields stay null
		// for objects not in Lab3D.labObjs.
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == gmeShiJiPingNaOH)
			{
				labObjShiJiPingNaOH = labObj as LabObjectChem;
				labObjShiJiPingNaOH.chemContainer.AddYP("NaOH", 2);
				labObjShiJiPingNaOH.labRongQi.speedXiShuQD = 1;
				labObjShiJiPingNaOH.chemContainer.isDissolving = false;
			}
			if (labObj.gmeObj == gmeShiJiPingCuSO4)
			{
				labObjShiJiPingCuSO4 = labObj as LabObjectChem;
				labObjShiJiPingCuSO4.chemContainer.AddYP("YP_PLACEHOLDER", 2);
				labObjShiJiPingCuSO4.chemContainer.AddYP("CuSO4", 3);
				labObjShiJiPingCuSO4.labRongQi.speedXiShuQD = 1;
				labObjShiJiPingCuSO4.chemContainer.isDissolving = false;
			}
			if (labObj.gmeObj == gmeLiangTong)
			{
				labObjLiangTong = labObj as LabObjectChem;
				labObjLiangTong.labRongQi.speedXiShuQD = 1;
				labObjLiangTong.chemContainer.fanYingSpeed = 0.01f;
				labObjLiangTong.chemContainer.isDissolving = false;
			}
			if (labObj.gmeObj == gmeShiGuan)
			{
				labObjShiGuan = labObj as LabObjectChem;
				labObjShiGuan.chemContainer.isDissolving = false;
			}
		}

		gmeShiGuanCanBeFired = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "GmeCanBeFired");
		PsChenDian = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "Ps_ChenDian");

		BiaoQian_ShiJiPingNaOH = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPingNaOH, "BiaoQian");
		BiaoQian_ShijiPingCuSO4 = Lab3D.GetChildGameObjectStartsWith(gmeShiJiPingCuSO4, "BiaoQian");
	}

	void Update()
	{
		// Written every frame, so any other change to these limits is overwritten.
		labObjLiangTong.labRongQi.maxHeightQD = 0.1143346f;
		labObjShiGuan.labRongQi.maxHeightQD = 0.1396399f;
		//显示液面
		labObjShiJiPingNaOH.labRongQi.maxHeightQD = 0.09896023f;

		// Overwritten on each frame inside the window, so it holds the last such frame's time.
		if (labObjShiGuan.chemContainer.wendu > 20 && labObjShiGuan.chemContainer.wendu < 22)
		{
			_oldTime = Time.time;
		}

		// A raised flag turns the label to 270 degrees, and it snaps back to 0 once the flag
		// clears.
		if (labObjShiJiPingCuSO4.labRongQi.isTalmeRel)
		{
			BiaoQian_ShijiPingCuSO4.transform.localEulerAngles = new Vector3(0, 270, 0);
		}
		else
		{
			BiaoQian_ShijiPingCuSO4.transform.localEulerAngles = new Vector3(0, 0, 0);
		}

		if (labObjShiJiPingNaOH.labRongQi.isTalmeRel)
		{
			BiaoQian_ShiJiPingNaOH.transform.localEulerAngles = new Vector3(0, 270, 0);
		}
		else
		{
			BiaoQian_ShiJiPingNaOH.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

	public void CSXY()
	{
		Lab3D.Init1();
		SceneManager.LoadScene("chm_chu_012_Main");
	}
}
