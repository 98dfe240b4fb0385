/*
 * Sets up and runs one chemistry lab scene. Awake loads the scene's language data. Start places
 * the camera, fills six test tubes and two other vessels with starting substances, and trims their
 * menus. Each frame, Update watches tubes 2 to 5: it adds a one-time small dose to each once
 * liquid first appears, records when its solid volume changes, and passes it to CheckDaoXi.
 * CheckDaoXi swaps two child objects and halts dissolving and reaction when heat conditions are
 * met. CXSY restarts by reloading the scene.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;

public class chm_gao_018_S : MonoBehaviour
{
	public GameObject gmeShiGuan_1;

	public GameObject gmeShiGuan_2;

	public GameObject gmeShiGuan_3;

	public GameObject gmeShiGuan_4;

	public GameObject gmeShiGuan_5;

	public GameObject gmeShiGuan_6;

	public GameObject gmeShui;

	public GameObject gmeFenTai;

	private LabObjectChem labShiGuan_1;

	private LabObjectChem labShiGuan_2;

	private LabObjectChem labShiGuan_3;

	private LabObjectChem labShiGuan_4;

	private LabObjectChem labShiGuan_5;

	private LabObjectChem labShiGuan_6;

	private LabObjectChem labShui;

	private LabObjectChem labFenTai;

	/// <summary>
	/// Per-tube heating timers passed by ref to CheckDaoXi; index 0 belongs to tube 5 and indexes 1
	/// to 3 to tubes 2 to 4.
	/// </summary>
	private float[] timers;

	public GameObject buttonCXSY;

	/// <summary>
	/// One flag per watched tube, tubes 2 to 5 in that order; Start sets all four true and Update
	/// clears each after its one-time addition, so each dose is added once per scene load.
	/// </summary>
	private bool[] isAddH2o = new bool[4];

	/// <summary>
	/// Last solid volume recorded per watched tube, indexed like isAddH2o; Update compares the
	/// current solid volume against it to detect a change.
	/// </summary>
	private float[] zhiLiang_Solid;

	/// <summary>
	/// Time.time at which each watched tube's recorded solid volume last changed, with the same
	/// indexing.
	/// </summary>
	private float[] timeForTiShi;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// Awake runs before Start, so the language table read at the end of Start is already
		// loaded for this scene's name.
		Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
		Scene activeScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(activeScene.name);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.03f, 0.32f, -0.64f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.03f, 0.23f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		// 16/51 equals 80/255, giving a dark gray of 80 on each colour channel.
		Lab3D.labScene.backGroundColor1 = new Color(16f / 51f, 16f / 51f, 16f / 51f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(66852);
		Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(111220);
		Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(111246);
		Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(111332);
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		// Matches each scene object to the Inspector references by GameObject identity; because of
		// the else-if chain, an object gets at most one of these setups.
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.gmeObj == gmeShiGuan_1)
			{
				labShiGuan_1 = labObject as LabObjectChem;
				labShiGuan_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.01f);
				labShiGuan_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.6f);
				labShiGuan_1.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 1E-05f);
			}
			else if (labObject.gmeObj == gmeShiGuan_2)
			{
				labShiGuan_2 = labObject as LabObjectChem;
				labShiGuan_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(83188), 0.04f);
				// Tubes 2 to 5 start with a solid that dissolves at three times its preset speed,
				// with automatic reaction off, so change comes only from what the user adds and
				// from Update.
				labShiGuan_2.chemContainer.isDissolving = true;
				labShiGuan_2.chemContainer.rongJieSpeed *= 3f;
				labShiGuan_2.chemContainer.isAutoFanYing = false;
			}
			else if (labObject.gmeObj == gmeShiGuan_3)
			{
				labShiGuan_3 = labObject as LabObjectChem;
				labShiGuan_3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(96286), 0.04f);
				labShiGuan_3.chemContainer.isDissolving = true;
				labShiGuan_3.chemContainer.rongJieSpeed *= 3f;
				labShiGuan_3.chemContainer.isAutoFanYing = false;
				// Tubes 3 and 5 also get an entry from the shared ChemCommon.all_fcs list, looked
				// up by name through NameToIndexALLFCS.
				labShiGuan_3.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(DyyVDbaRvM1YfIq9il.KX0HrYNeb(111358))]);
			}
			else if (labObject.gmeObj == gmeShiGuan_4)
			{
				labShiGuan_4 = labObject as LabObjectChem;
				labShiGuan_4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(83188), 0.012f);
				labShiGuan_4.chemContainer.isDissolving = true;
				labShiGuan_4.chemContainer.rongJieSpeed *= 3f;
				labShiGuan_4.chemContainer.isAutoFanYing = false;
			}
			else if (labObject.gmeObj == gmeShiGuan_5)
			{
				labShiGuan_5 = labObject as LabObjectChem;
				labShiGuan_5.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(96286), 0.013f);
				labShiGuan_5.chemContainer.isDissolving = true;
				labShiGuan_5.chemContainer.rongJieSpeed *= 3f;
				labShiGuan_5.chemContainer.isAutoFanYing = false;
				labShiGuan_5.chemContainer.fcs.Add(ChemCommon.all_fcs[ChemCommon.NameToIndexALLFCS(DyyVDbaRvM1YfIq9il.KX0HrYNeb(111358))]);
			}
			else if (labObject.gmeObj == gmeShiGuan_6)
			{
				labShiGuan_6 = labObject as LabObjectChem;
				labShiGuan_6.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82138), 0.01f);
				labShiGuan_6.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 0.6f);
				labShiGuan_6.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 1E-05f);
			}
			else if (labObject.gmeObj == gmeShui)
			{
				// Starting at index 2 leaves this vessel's first two menu entries untouched.
				for (int i = 2; i < labObject.labMenu.iCount; i++)
				{
					labObject.labMenu.iMenuState[i] = 0;
				}
				labShui = labObject as LabObjectChem;
				labShui.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
				labShui.labRongQi.speedXiShuQD = 1f;
			}
			else if (labObject.gmeObj == gmeFenTai)
			{
				for (int j = 2; j < labObject.labMenu.iCount; j++)
				{
					labObject.labMenu.iMenuState[j] = 0;
				}
				labFenTai = labObject as LabObjectChem;
				labFenTai.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 1.5f);
				labFenTai.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73646), 0.1f);
			}
			else if (labObject.gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610)))
			{
				labObject.intDates[2] = 0;
			}
			// This is a separate if outside the chain above, so it also applies to objects already
			// matched there; every menu entry except 2, 5 and 7 is hidden.
			if (labObject.gmeObj.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(94158)))
			{
				for (int k = 0; k < labObject.labMenu.iCount; k++)
				{
					if (k != 2 && k != 5 && k != 7)
					{
						labObject.labMenu.iMenuState[k] = (int)EnumMenuState.Hide;
					}
				}
			}
		}
		for (int i = 0; i < 4; i++)
		{
			isAddH2o[i] = true;
		}
		Lab3D.mouseState = MouseState.None;
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Each tube gets its small extra dose on the first frame its liquid volume is above zero;
		// the amounts differ per tube, from 1E-05 for tube 2 down to 1E-07 for tube 5.
		if (isAddH2o[0] && labShiGuan_2.labRongQi.liquidV > 0f)
		{
			labShiGuan_2.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 1E-05f);
			isAddH2o[0] = false;
		}
		if (isAddH2o[1] && labShiGuan_3.labRongQi.liquidV > 0f)
		{
			labShiGuan_3.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 3E-07f);
			isAddH2o[1] = false;
		}
		if (isAddH2o[2] && labShiGuan_4.labRongQi.liquidV > 0f)
		{
			labShiGuan_4.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 5E-06f);
			isAddH2o[2] = false;
		}
		if (isAddH2o[3] && labShiGuan_5.labRongQi.liquidV > 0f)
		{
			labShiGuan_5.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(64640), 1E-07f);
			isAddH2o[3] = false;
		}
		// Tubes 2 and 3 accept liquid volumes between 0.7 and 20, and tubes 4 and 5 only up to 6.
		// A change counts only if it exceeds 1E-05: a recorded 0.04 and a current 0.0399 differ by
		// 1E-04, so the time and the value are both updated.
		if (labShiGuan_2.labRongQi.liquidV > 0.7f && labShiGuan_2.labRongQi.liquidV < 20f && labShiGuan_2.labRongQi.solidV > 0f && Mathf.Abs(zhiLiang_Solid[0] - labShiGuan_2.labRongQi.solidV) > 1E-05f)
		{
			timeForTiShi[0] = Time.time;
			zhiLiang_Solid[0] = labShiGuan_2.labRongQi.solidV;
		}
		if (labShiGuan_3.labRongQi.liquidV > 0.7f && labShiGuan_3.labRongQi.liquidV < 20f && labShiGuan_3.labRongQi.solidV > 0f && Mathf.Abs(zhiLiang_Solid[1] - labShiGuan_3.labRongQi.solidV) > 1E-05f)
		{
			timeForTiShi[1] = Time.time;
			zhiLiang_Solid[1] = labShiGuan_3.labRongQi.solidV;
		}
		if (labShiGuan_4.labRongQi.liquidV > 0.7f && labShiGuan_4.labRongQi.liquidV < 6f && labShiGuan_4.labRongQi.solidV > 0f && Mathf.Abs(zhiLiang_Solid[2] - labShiGuan_4.labRongQi.solidV) > 1E-05f)
		{
			timeForTiShi[2] = Time.time;
			zhiLiang_Solid[2] = labShiGuan_4.labRongQi.solidV;
		}
		if (labShiGuan_5.labRongQi.liquidV > 0.7f && labShiGuan_5.labRongQi.liquidV < 6f && labShiGuan_5.labRongQi.solidV > 0f && Mathf.Abs(zhiLiang_Solid[3] - labShiGuan_5.labRongQi.solidV) > 1E-05f)
		{
			timeForTiShi[3] = Time.time;
			zhiLiang_Solid[3] = labShiGuan_5.labRongQi.solidV;
		}
		CheckDaoXi(labShiGuan_2, ref timers[1]);
		CheckDaoXi(labShiGuan_3, ref timers[2]);
		CheckDaoXi(labShiGuan_4, ref timers[3]);
		CheckDaoXi(labShiGuan_5, ref timers[0]);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckDaoXi(LabObjectChem labShiGuan, ref float timer)
	{
		// With more than 0.1 total liquid and wendu above 50, the tube switches at once: one child
		// object is hidden, another is shown, and dissolving and reaction stop.
		if (labShiGuan.chemContainer.all_yeti_tiji > 0.1f && labShiGuan.chemContainer.wendu > 50f)
		{
			Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390)).SetActive(false);
			Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(111386)).SetActive(true);
			labShiGuan.chemContainer.isDissolving = false;
			labShiGuan.chemContainer.fanYingSpeed = 0f;
		}
		// Slower path: with wendu above 100, intDates[0] above -80 and a given substance present
		// in the container, time accumulates across frames, and after more than 8 seconds the same
		// switch is applied. The timer is not reset here. Once past 8, it reapplies the switch
		// every frame while these conditions hold, and it keeps its value when they lapse.
		if (labShiGuan.chemContainer.wendu > 100f && labShiGuan.intDates[0] > -80 && labShiGuan.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(28582)) != -1)
		{
			timer = timer + Time.deltaTime;
			if (timer > 8f)
			{
				Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390)).SetActive(false);
				Lab3D.GetChildGameObjectByName(labShiGuan.gmeObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(111386)).SetActive(true);
				labShiGuan.chemContainer.isDissolving = false;
				labShiGuan.chemContainer.fanYingSpeed = 0f;
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CXSY()
	{
		// Clears links and shared state, then loads the scene again under the name Start stored,
		// which runs Awake and Start anew.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
