/*
 * Sets up a chemistry lab scene and drives its hint text. Start places the camera, names the
 * scene, finds the five assigned objects among Lab3D.labObjs, preloads their containers, hides
 * four menu entries on each jar, recolours four materials and finds or creates the hint text.
 * Update shows a tweezers hint when a matching object is clicked and hides it after five seconds.
 * CXSY reloads scene "S1". Two helpers compute gas quantities from a container.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_chu_038_S : MonoBehaviour
{
	public GameObject gmeXiaoPenPing1;
	public GameObject gmeXiaoPenPing2;
	public GameObject gmeJiQiPing1;
	public GameObject gmeJiQiPing2;
	public GameObject gmeNieZi038;
	private GameObject point;
	private GameObject GmeBoLiPian;
	private LabObjectChem LabXiaoPenPing1;
	private LabObjectChem LabXiaoPenPing2;
	private LabObjectChem LabJiQiPing1;
	private LabObjectChem LabJiQiPing2;
	private LabObject LabNieZi038;
	public Material matHuaBan1;
	public Material matHuaBan2;
	public Material matHuaBan3;
	public Material matHuaBan4;
	private GameObject Tishi;
	public GameObject Canvas;
	/// <summary>
	/// Seconds the hint has been visible. It only grows while isStartCount is true.
	/// </summary>
	private float fAppearTime=0f;
	private bool isStartCount;

	void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3 (0f, 0.13f, -0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3 (0,0.1f,0);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color (0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find ("ScenceCamera").GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = "S1";
		Lab3D.currentSceneTitleName = "O2";
		Lab3D.currentSceneNotesName = "";
		Lab3D.titleNamePY = "水的构成"; 

		// Matching is by reference to the inspector-assigned objects. Any field whose object is
		// not found keeps its null value.
		foreach (LabObject lab in Lab3D.labObjs)
		{
			if (lab.gmeObj == gmeXiaoPenPing1)
			{
				LabXiaoPenPing1 = lab as LabObjectChem;
				LabXiaoPenPing1.chemContainer.AddYP ("O2", 10);
			}
			if (lab.gmeObj == gmeXiaoPenPing2)
			{
				LabXiaoPenPing2 = lab as LabObjectChem;
				LabXiaoPenPing2.chemContainer.AddYP ("O2", 10);
				LabXiaoPenPing2.chemContainer.AddYP ("C", 2);
			}
			if (lab.gmeObj == gmeJiQiPing1)
			{
				LabJiQiPing1 = lab as LabObjectChem;
				// Clearing first means each jar holds only 0.025 of "He", whatever the container
				// had before. Menu slots 0 to 3 are then hidden.
				LabJiQiPing1.chemContainer.ClearYP();
				LabJiQiPing1.chemContainer.AddYP ("He", 0.025f);
				LabJiQiPing1.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
				LabJiQiPing1.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
				LabJiQiPing1.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
				LabJiQiPing1.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
			}
			if (lab.gmeObj == gmeJiQiPing2)
			{
				LabJiQiPing2 = lab as LabObjectChem;
				LabJiQiPing2.chemContainer.ClearYP();
				LabJiQiPing2.chemContainer.AddYP ("He", 0.025f);
				LabJiQiPing2.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
				LabJiQiPing2.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
				LabJiQiPing2.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
				LabJiQiPing2.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
			}
			if (lab.gmeObj == gmeNieZi038)
			{
				LabNieZi038 = lab;
			}
		}
		// All four materials get the same colour. A Material asset changed this way affects every
		// renderer that shares it.
		matHuaBan1.color = new Color (0.30980393f,0.011764706f,0.25882354f);
		matHuaBan2.color = new Color (0.30980393f,0.011764706f,0.25882354f);
		matHuaBan3.color = new Color (0.30980393f,0.011764706f,0.25882354f);
		matHuaBan4.color = new Color (0.30980393f,0.011764706f,0.25882354f);

		// An existing child of Canvas whose name starts with "TishiText3" is reused. Otherwise one
		// is loaded from Resources and parented under "Body". Its z is then reset to 0, its scale
		// to 1 and its text to empty.
		Tishi = Lab3D.GetChildGameObjectStartsWith (Canvas, "TishiText3");
		if (Tishi == null)
		{
			Tishi = Instantiate (Resources.Load ("Prefabs/TishiText3"), new Vector3 (0, 38.9f, 0), Quaternion.identity) as GameObject;
			Tishi.name = "TishiText3";
			Tishi.transform.SetParent(GameObject.Find ("Body").transform);
			Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3 (0, 38.9f, 0);
			Tishi.transform.localPosition = new Vector3 (Tishi.transform.localPosition.x, Tishi.transform.localPosition.y, 0);
			Tishi.transform.localScale = new Vector3 (1, 1, 1);
			Tishi.GetComponent<Text>().text = "";
		}
		isStartCount  = false;
	}

	void Update ()
	{
		RaycastHit hit;
		// Clicks only count when no lab object is already selected. The hit object must also have
		// no parent, and the tweezers must have no "XS" child.
		if (!Lab3D.isMouseSelected && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)
				&& (hit.collider.gameObject).name.StartsWith("NieQian038")
				&& Lab3D.GetChildGameObjectByName (gmeNieZi038, "XS") == null
				&& hit.collider.gameObject.transform.parent == null)
			{
				if (!Tishi.activeInHierarchy)
				{
					Tishi.SetActive(true);
				}
				Tishi.GetComponent<Text>().text = "点击【镊子】可以夹取物质，并将其放入小烧杯或集气瓶中。";
				isStartCount  = true;
			}
		}
		// A repeat click does not reset fAppearTime. Clicks at 0 s and at 3 s still hide the hint
		// at 5 s.
		if (isStartCount)
		{
			fAppearTime += Time.deltaTime;
			if (fAppearTime >= 5)
			{
				isStartCount  = false;
				Tishi.SetActive(false);
				fAppearTime =0f;
			}
		}
	}
	public void CXSY()
	{
		// LoadScene finishes on a later frame, so Init1 runs while the current scene is still
		// loaded.
		SceneManager.LoadScene ("S1");
		Lab3D.Init1 ();
	}
	#region 计算公式
	float CO2Gas(ChemContainer chemContainer){ //气体体积=物质的量*气体摩尔体积0.0224m³/mol【标准气体摩尔体积通常用于标准状况下的1mol气体体积，使用时统一用22.4L/mol。在这个单位下使用时，要求体积为升的时候，温度不用转换为开尔文标准温度，直接代入公式即可。】
		// The gas amount is fMaxV divided by the molar volume, scaled by standardT over wenduK,
		// times 0.00031. With standardV 22.4 and fMaxV 0.0224, that is 1 mol. At standardT it
		// returns 0.00031.
		float fCO2=chemContainer.fMaxV/(Lab3D.standardV * 0.001f) *(Lab3D.standardT/chemContainer.wenduK)*0.00031f;
		return fCO2;
	}
	//气体体积百分比
	float QiTitiji(ChemContainer ChemContainer,string symbol){
		float f0 = 0f;
		// yp_tiji is read at the same index as yp. The last matching entry wins, and an absent
		// symbol gives 0. For example, 0.2 divided by an all_qiti_tiji of 1.0 returns 0.2.
		for (int i = 0; i < ChemContainer.yp.Count; i++) {
			if (ChemContainer.yp [i].symbol == symbol)
			{
				f0 = ChemContainer.yp_tiji [i];
			}
		}
		return f0/ChemContainer.all_qiti_tiji;
	}
	#endregion
}
