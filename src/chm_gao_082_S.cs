/*
 * Sets up a chemistry scene of nine lab objects: three 50 ml sources, three 2 ml companions
 * holding the same solutes, two objects whose liquid is recolored, and one whose menu is trimmed.
 * Awake loads the language table, which Start needs to fill the containers, hide menu entries and
 * place the camera. Every LateUpdate, ChangeColor reads each recolored object's mole amounts and
 * blends a color. On the first sign of each result, it fills a result text and slides the results
 * table down through the TableMove coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_082_S : MonoBehaviour {

	public GameObject gmeShiJiPing;
	public GameObject gmeShiJiPingDiGuan;
	public GameObject gmeShiJiPing2;
	public GameObject gmeShiJiPingDiGuan2;
	public GameObject gmeShiJiPing3;
	public GameObject gmeShiJiPingDiGuan3;
	public GameObject gmeShiGuan;
	public GameObject gmeShiGuan2;
	public GameObject gmeLiangTong;

	/// <summary>
	/// Filled in Start by matching each Lab3D.labObjs entry's gmeObj against the inspector
	/// references above; stays null if no entry matches.
	/// </summary>
	private LabObjectChem labShiJiPing;
	private LabObjectChem labShiJiPingDiGuan;
	private LabObjectChem labShiJiPing2;
	private LabObjectChem labShiJiPingDiGuan2;
	private LabObjectChem labShiJiPing3;
	private LabObjectChem labShiJiPingDiGuan3;
	private LabObjectChem labShiGuan;
	private LabObjectChem labShiGuan2;
	private LabObjectChem labLiangTong;

	/// <summary>
	/// 现象1
	/// </summary>
	public Text textChange1;
	public Text textChange2;
	private int state = 0;
	public GameObject buttonCXSY;
	private string strStep2;
	private string strBuZhou2;
	private string strXianXiang1;
	private string strXianXiang2;

	public Text textTable1;
	public Text textTable2;
	public Text textTable3;
	public Text textTable4;

	public RectTransform plane_Table;
	/// <summary>
	/// Starts as up and changes only when a TableMove slide finishes.
	/// </summary>
	private TableState tableState = TableState.up;
	/// <summary>
	/// Holds the running slide so Click_TableMove can stop it before starting another; TableMove
	/// clears it when done.
	/// </summary>
	private Coroutine coro_Table;

	private enum TableState
	{
		up = 0,
		down = 1,
	}

	void Awake()
	{
		// Language entries are loaded here so they exist before Start reads Lab3D.languagesDic.
		Lab3D.environmentQiTi = "TianYiRaoQiTi";
		Scene currentScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(currentScene.name);
	}
	// Use this for initializationD
	void Start(){
		Lab3D.currentSceneName = "chm_gao_082_S";
		Lab3D.currentSceneTitleName = "GaoTangDiaoJiJieGuoChuoBianDet008";
		Lab3D.titleNamePY = "GaoTangDiaoJiJieGuoChuoBianDet008";
		Lab3D.currentSceneNotesName = "GaoTangDiaoJiJieGuoChuoBianDet008_JieShao";
		Lab3D.environmentQiTi = "TianYiRaoQiTi";

        Lab3D.labScene.backGroundColor1 = new Color(80f / 255f, 80f / 255f, 80f / 255f);

		textTable1.text = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_TableTittle1"];
		textTable2.text = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_TableTittle2"];
		textTable3.text = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_TableTittle3"];
		textTable4.text = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_TableTittle4"];

		strStep2 = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_S2-01"];
		strBuZhou2 = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_S2-02"];
		strXianXiang2 = Lab3D.languagesDic["GaoTangDiaoJieChuoBianDet008_S3-4"];



		Lab3D.mouseState = MouseState.None;
		// Each source gets 50 ml and its 2 ml companion a smaller amount of the same solute, for
		// example 0.3 versus 0.012 mol of C6H12O6.
		foreach (LabObject lab_obj_i in Lab3D.labObjs)
		{
			if (lab_obj_i.gmeObj == this.gmeShiJiPing)
			{
				labShiJiPing = lab_obj_i as LabObjectChem;
				// 初始溶液体积 50.000ml
				labShiJiPing.chemContainer.AddYP_By_ml("H2O", 50);
				labShiJiPing.chemContainer.AddYP("C3H8O3", 0.005f);
				labShiJiPing.labRongQi.speedXiShuQD = 1f;
			}
			else if (lab_obj_i.gmeObj == this.gmeShiJiPingDiGuan)
			{
				labShiJiPingDiGuan = lab_obj_i as LabObjectChem;
				labShiJiPingDiGuan.chemContainer.AddYP_By_ml("H2O", 2.0f);
				labShiJiPingDiGuan.chemContainer.AddYP("C3H8O3", 0.0002f);
			}
			else if (lab_obj_i.gmeObj == this.gmeShiJiPing2)
			{
				labShiJiPing2 = lab_obj_i as LabObjectChem;
				labShiJiPing2.chemContainer.AddYP_By_ml("(NH4)2CO3", 50);
				labShiJiPing2.labRongQi.speedXiShuQD = 1f;
			}
			else if (lab_obj_i.gmeObj == this.gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2 = lab_obj_i as LabObjectChem;
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml("(NH4)2CO3", 2.0f);
			}
			else if (lab_obj_i.gmeObj == this.gmeShiJiPing3)
			{
				labShiJiPing3 = lab_obj_i as LabObjectChem;
				labShiJiPing3.chemContainer.AddYP_By_ml("H2O", 50);
				labShiJiPing3.chemContainer.AddYP("C6H12O6", 0.3f);
				labShiJiPing3.labRongQi.speedXiShuQD = 1f;
			}
			else if (lab_obj_i.gmeObj == this.gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3 = lab_obj_i as LabObjectChem;
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml("H2O", 2.0f);
				labShiJiPingDiGuan3.chemContainer.AddYP("C6H12O6", 0.012f);
			}
			else if (lab_obj_i.gmeObj == this.gmeShiGuan)
			{
				// 初始 滴管状态
				for (int d = 0; d < lab_obj_i.labMenu.iCount; d++)
				{
					if (d != 2)
					{
						lab_obj_i.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
					}
				}
				labShiGuan = lab_obj_i as LabObjectChem;
			}
			else if (lab_obj_i.gmeObj == this.gmeShiGuan2)
			{
				for (int d = 0; d < lab_obj_i.labMenu.iCount; d++)
				{
					if (d != 2)
					{
						lab_obj_i.labMenu.iMenuState[d] = (int)EnumMenuState.Hide;
					}
				}
				labShiGuan2 = lab_obj_i as LabObjectChem;
			}
			else if (lab_obj_i.gmeObj == this.gmeLiangTong)
			{
				// Hides entries from index 2 upward, leaving only entries 0 and 1.
				for (int c = 2; c < lab_obj_i.labMenu.iCount; c++)
				{
					lab_obj_i.labMenu.iMenuState[c] = (int)EnumMenuState.Hide;
				}
				labLiangTong = lab_obj_i as LabObjectChem;
			}

		}

		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["AgainExp"];

		Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.21f, -0.5f);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.19f, 0);
		// Camera settings are written to Lab3D.labScene before initCamrea reads them for slot 1.
		Lab3D.labScene.initCamrea(GameObject.Find("CenterPoint").GetComponent<Camera>(), 1);

		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

	}

	void LateUpdate()
	{
		// Runs after all Update calls, so colors reflect amounts added earlier this frame.
		ChangeColor(labShiGuan);
		ChangeColor(labShiGuan2);
	}

	public void CXSY()
    {
		// Reloads the scene named in Start, so Start runs again and refills every container.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
    }

	private void ChangeColor(LabObjectChem lab)
	{
		Material mat1;
		int ypIndex1;
		int ypIndex2;

		// Reading .material gives this renderer its own material instance, so tinting one object
		// leaves the other unchanged.
		mat1 = Lab3D.GetChildGameObjectByName(lab.gmeObj, "QiTiMetal12").GetComponent<MeshRenderer>().material;

		// Objects without C3H8O3 keep their current color and trigger nothing.
		if (lab.chemContainer.GetYPIndex("C3H8O3") == -1)
		{
			return;
		}

		// 铵盐
		ypIndex1 = lab.chemContainer.GetYPIndex("(NH4)2CO3");
		// 噬糖酵母
		ypIndex2 = lab.chemContainer.GetYPIndex("C6H12O6");

		// The message is shown every frame while (NH4)2CO3 is present; t is moles divided by 0.01
		// and Color.Lerp clamps it, so 0.005 mol gives the halfway shade and 0.01 mol or more full
		// red-orange.
		if (ypIndex1 != -1 && lab.chemContainer.yp_mol[ypIndex1] > 0)
		{
			_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
			mat1.color = Color.Lerp(new Color(210f / 255f, 100f / 255f, 35f / 255f, 150f / 255f), new Color(255f / 255f, 60f / 255f, 0f / 255f, 150f / 255f), lab.chemContainer.yp_mol[ypIndex1] / 0.01f);

			// An empty text marks the first frame of this result, so the table slides down at most
			// once per result and only if it is up.
			if (textChange1.text == "")
			{
				if (tableState == TableState.up)
				{
					Click_TableMove();
				}
				textChange1.text = strXianXiang1;
			}
		}
		else if (ypIndex2 == -1 || lab.chemContainer.yp_mol[ypIndex2] <= 0.0024f)
		{
			// 淡橙色
			mat1.color = new Color(210f / 255f, 100f / 255f, 35f / 255f, 150f / 255f);
		}

		// Checked after the branch above, so enough C6H12O6 overrides either earlier color; t =
		// (mol - 0.0024) / 0.0036, so 0.0042 mol gives 0.5 and 0.006 mol or more full yellow.
		if (ypIndex2 != -1 && lab.chemContainer.yp_mol[ypIndex2] > 0.0024f)
		{
			mat1.color = Color.Lerp(new Color(210f / 255f, 100f / 255f, 35f / 255f, 150f / 255f), new Color(255f / 255f, 255f / 255f, 0f / 255f, 150f / 255f), (lab.chemContainer.yp_mol[ypIndex2] - 0.0024f) / 0.0036f);

			if (textChange2.text == "")
			{
				if (tableState == TableState.up)
				{
					Click_TableMove();
				}
				textChange2.text = strXianXiang2;
			}
		}
	}

	public void Click_TableMove()
    {
		// A slide stopped midway leaves tableState unchanged, so the new run continues the same
		// direction from the current position.
		if (coro_Table != null)
		{
			StopCoroutine(coro_Table);
		}
		coro_Table = StartCoroutine(TableMove());
	}

	IEnumerator TableMove()
	{
		if (tableState == TableState.up)
        {
			// At 800 units per second the 60-unit trip between -22 and -82 takes about 0.075 s;
			// the assignment after the loop snaps away any overshoot.
			while (plane_Table.anchoredPosition.y > -82f)
			{
				plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -82f);
			tableState = TableState.down;
		} 
		else
        {
			while (plane_Table.anchoredPosition.y < -22f)
			{
				plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}
			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -22f);
			tableState = TableState.up;
		}

		// Cleared so a later Click_TableMove does not stop a finished coroutine.
		coro_Table = null;
	}
}
