/*
 * Runs a Unity chemistry scene around a heated test tube. Start hides every test tube menu item
 * except index 2, caches child objects and the iron wire material, sets camera and scene globals,
 * and shows the first step message. LateUpdate clamps and colours the tube by temperature. Update
 * swaps delivery tube visuals by how many links the stand has and, when hot enough, drives the
 * plunger, adds liquid and enables the pH paper. CXSY clears links and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_065_S : MonoBehaviour
{
	public GameObject gmeShiGuan1;

	public GameObject gmeZhiShuiJia;

	public GameObject gmeDaoGuan;

	private LabObjectChem labShiGuan1;

	private LabObject labZhiShuiJia;

	private LabObject labDaoGuan;

	public GameObject gmeHuoSai;

	public GameObject gmePHTest;

	private GameObject gmeDGBie;

	private GameObject gmeDGZC;

	private GameObject gmeFeSiRong;

	private Material materialFe;

	private float timer;

	private int state;

	public GameObject buttonCXSY;

	private string strHint;

	private string strStep2;

	private string strBuZhou2;

	private void Awake()
	{
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	private IEnumerator ChangeViewPos()
	{
		yield return new WaitForSeconds(0.1f);
	}

	private void Start()
	{
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["BJCXSYAnNiu"];
		strHint = Lab3D.languagesDic["Coh_065"];
		strBuZhou2 = Lab3D.languagesDic["BuZhou2"];
		strStep2 = Lab3D.languagesDic["BuZhou2Neirong3"];
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == gmeShiGuan1)
			{
				for (int i = 0; i < labObj.labMenu.iCount; i++)
				{
					// Only menu entry 2 stays in its current state.
					if (i != 2)
					{
						labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
					}
				}
				labShiGuan1 = labObj as LabObjectChem;
				gmeFeSiRong = Lab3D.GetChildGameObjectByName(gmeShiGuan1, "J_Fe");
				materialFe = gmeFeSiRong.GetComponent<MeshRenderer>().material;
			}
			else if (labObj.gmeObj == gmeZhiShuiJia)
			{
				labZhiShuiJia = labObj;
			}
			else if (labObj.gmeObj == gmeDaoGuan)
			{
				labDaoGuan = labObj;
				gmeDGBie = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "J_huangsewu");
				gmeDGZC = Lab3D.GetChildGameObjectByName(gmeDaoGuan, "J_zhongcun");
			}
		}
		Lab3D.mouseState = MouseState.None;
		Lab3D.currentSceneTitleName = "LYSDDHX";
		Lab3D.labScene.initfieldOfView1 = 60F;
		Lab3D.labScene.initCameraPosition1 = new Vector3(0.02f, 0.34f, -0.76f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0.02f, 0.27f, 0f);
		Lab3D.labScene.initCamrea(GameObject.Find("cmView1").GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = "Scene_Chem_065";
		Lab3D.titleNamePY = "LYSDDHX_PY";
		Lab3D.currentSceneNotesName = "Sc_Chem_065";
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic["chm_gao_065_Messag_Tishi1"], Lab3D.languagesDic["MesBz2"]);
	}

	private void LateUpdate()
	{
		// The timer advances only while the temperature is being clamped, so heating is held at 20
		// for about 3 accumulated seconds of over-20 frames, then released.
		if (labShiGuan1.chemContainer.wendu > 20f && timer < 3f)
		{
			timer += Time.deltaTime;
			labShiGuan1.chemContainer.wendu = 20f;
		}
		// The lerp factor is (wendu - 20) / 200, so 120 gives 0.5, halfway from grey to orange.
		// Color.Lerp clamps the factor, so 20 or below stays grey and 220 or above is full orange.
		materialFe.color = Color.Lerp(new Color(86f / 255f, 86f / 255f, 86f / 255f), new Color(1f, 100f / 255f, 0f), (labShiGuan1.chemContainer.wendu - 20f) / 200f);
	}

	private void Update()
	{
		if (labZhiShuiJia.linkedTos.Count <= 1)
		{
			gmeDGBie.SetActive(value: false);
			gmeDGZC.SetActive(value: true);
			// Above 150 the plunger moves 0.01 per second along -z until its z reaches 0.075, and
			// 10 ml per second of liquid is added meanwhile.
			if (labShiGuan1.chemContainer.wendu > 150f && gmeHuoSai.transform.localPosition.z > 0.075)
			{
				gmeHuoSai.transform.localPosition -= new Vector3(0f, 0f, 0.01f) * Time.deltaTime;
				labShiGuan1.chemContainer.AddYP_By_ml("Io_J_LiRongShui", 10f * Time.deltaTime);
				gmePHTest.GetComponent<KITestPaper_065>().canChangeColor = true;
				// The state flag limits the step 2 message to one showing.
				if (state == 0)
				{
					state = 1;
					_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
				}
			}
		}
		else
		{
			gmeDGBie.SetActive(value: true);
			gmeDGZC.SetActive(value: false);
		}
		// Moving the stand to TempOBJ2 stops this block from repeating until its layer is TempOBJ1
		// again.
		if (labShiGuan1.chemContainer.wendu <= 150f && gmeZhiShuiJia.layer == LayerMask.NameToLayer("TempOBJ1"))
		{
			gmeZhiShuiJia.layer = LayerMask.NameToLayer("TempOBJ2");
			ShowLine.IsResUse = true;
			WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
		}
	}

	public void CXSY()
	{
		// Reloads the scene name that Start stored, after clearing links and calling Init1.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
