/*
 * Sets up one lab scene and then watches it each frame. Start binds each scene object to its
 * LabObjectChem entry by matching GameObject references, hides menu entries, preloads reagents and
 * caches the step messages. In LateUpdate, CheckZhuiXingPing tints gmeZhuiXingPing's liquid
 * material from its reagent amounts and shaking, and moves state from 0 to 1 to 2. Update shows
 * gmeClock when state is 4, a value this class never sets itself, and at least two of the three
 * gmeShiGuan objects are warm. CXSY resets Lab3D and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using vJiGl01UUJfXfNWas3;

public class chm_gao_117_S : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other scripts can reach it through the class before their Start runs.
	/// </summary>
	public static chm_gao_117_S _instance;

	public GameObject gmeShiGuan1;

	public GameObject gmeShiGuan2;

	public GameObject gmeShiGuan3;

	public GameObject gmeShaoBei;

	public GameObject gmeZhuiXingPing;

	public GameObject gmeLiangTong2;

	public GameObject gmeGuangKouPing;

	public GameObject gmeShiJiPing2;

	public GameObject gmeShiJiPingDiGuan2;

	public GameObject gmeShiJiPing3;

	public GameObject gmeShiJiPingDiGuan3;

	private LabObjectChem labShiGuan1;

	private LabObjectChem labShiGuan2;

	private LabObjectChem labShiGuan3;

	private LabObjectChem labShaoBei;

	private LabObjectChem labZhuiXingPing;

	private LabObjectChem labLiangTong2;

	private LabObjectChem labGuangKouPing;

	private LabObjectChem labShiJiPing2;

	private LabObjectChem labShiJiPingDiGuan2;

	private LabObjectChem labShiJiPing3;

	private LabObjectChem labShiJiPingDiGuan3;

	/// <summary>
	/// Child of gmeZhuiXingPing found by name in Start; its chm_gao_MiaoBiao_S is given the same
	/// speed, so it and timer advance at one rate.
	/// </summary>
	private GameObject gmeMiaoBiao;

	public Material liq_ZXP;

	/// <summary>
	/// Shared multiplier for the fade timer and the chm_gao_MiaoBiao_S component; changing it
	/// changes both.
	/// </summary>
	private float speed = 2f;

	public int state;

	public GameObject buttonCXSY;

	public GameObject gmeClock;

	/// <summary>
	/// Latches once the clock is shown, so Update stops counting.
	/// </summary>
	private bool hasShowClock;

	private int number;

	private string strStep2;

	private string strBuZhou2;

	private string strStep3;

	private string strBuZhou3;

	private float timer;

	/// <summary>
	/// Fade length in timer units. At speed 2 the first fade of 119 takes 59.5 real seconds. After
	/// that fade completes, the length drops to 37.
	/// </summary>
	private int changeColorTime = 119;

	private int indexC6H5OH;

	private int indexJJL;

	private int indexNaOH;

	private Color color;

	private void Awake()
	{
		// Languages are loaded by the active scene's name here, before Start reads
		// Lab3D.languagesDic.
		Lab3D.environmentQiTi = DyyVDbaRvM1YfIq9il.KX0HrYNeb(64860);
		_instance = this;
		Scene activeScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(activeScene.name);
	}

	private void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(0.01f, 0.21f, -0.62f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0.01f, 0.18f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(73144);
		Lab3D.currentSceneTitleName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(135688);
		Lab3D.currentSceneNotesName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(135702);
		Lab3D.titleNamePY = DyyVDbaRvM1YfIq9il.KX0HrYNeb(135788);
		// Every field that Update and LateUpdate use must be matched in this loop; a field with no
		// match stays null.
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == gmeShiGuan1)
			{
				// Hides menu entries from index 3 upward and leaves the first three visible;
				// gmeShaoBei and gmeGuangKouPing below hide every entry.
				for (int i = 3; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan1 = (labObj as LabObjectChem);
				labShiGuan1.labRongQi.speedXiShuQD = 2f;
			}
			else if (labObj.gmeObj == gmeShiGuan2)
			{
				for (int i = 3; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan2 = (labObj as LabObjectChem);
				labShiGuan2.labRongQi.speedXiShuQD = 2f;
			}
			else if (labObj.gmeObj == gmeShiGuan3)
			{
				for (int i = 3; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShiGuan3 = (labObj as LabObjectChem);
				labShiGuan3.labRongQi.speedXiShuQD = 2f;
			}
			else if (labObj.gmeObj == gmeShaoBei)
			{
				for (int i = 0; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labShaoBei = (labObj as LabObjectChem);
				labShaoBei.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 70f);
			}
			else if (labObj.gmeObj == gmeZhuiXingPing)
			{
				for (int i = 3; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labZhuiXingPing = (labObj as LabObjectChem);
				labZhuiXingPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labZhuiXingPing.chemContainer.isDissolving = true;
				liq_ZXP = Lab3D.GetChildGameObjectByName(gmeZhuiXingPing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916)).GetComponent<MeshRenderer>().material;
				gmeMiaoBiao = Lab3D.GetChildGameObjectByName(gmeZhuiXingPing, DyyVDbaRvM1YfIq9il.KX0HrYNeb(125576));
				gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().speed = speed;
				labZhuiXingPing.labRongQi.speedXiShuQD = 5f;
			}
			else if (labObj.gmeObj == gmeLiangTong2)
			{
				labLiangTong2 = (labObj as LabObjectChem);
				labLiangTong2.chemContainer.isAutoFanYing = false;
			}
			else if (labObj.gmeObj == gmeGuangKouPing)
			{
				for (int i = 0; i < labObj.labMenu.iCount; i++)
				{
					labObj.labMenu.iMenuState[i] = (int)EnumMenuState.Hide;
				}
				labGuangKouPing = (labObj as LabObjectChem);
				labGuangKouPing.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(135196), 20f);
			}
			else if (labObj.gmeObj == gmeShiJiPing2)
			{
				labShiJiPing2 = (labObj as LabObjectChem);
				labShiJiPing2.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73558), 2f);
				labShiJiPing2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
				labShiJiPing2.labRongQi.speedXiShuQD = 2f;
			}
			else if (labObj.gmeObj == gmeShiJiPingDiGuan2)
			{
				labShiJiPingDiGuan2 = (labObj as LabObjectChem);
				// Holds 0.08 g in 2 ml, which is 0.04 g/ml, the same concentration as 2 g in 50 ml
				// in gmeShiJiPing2.
				labShiJiPingDiGuan2.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73558), 0.08f);
				labShiJiPingDiGuan2.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
			}
			else if (labObj.gmeObj == gmeShiJiPing3)
			{
				labShiJiPing3 = (labObj as LabObjectChem);
				labShiJiPing3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 35f);
				labShiJiPing3.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 15f);
				labShiJiPing3.labRongQi.speedXiShuQD = 2f;
			}
			else if (labObj.gmeObj == gmeShiJiPingDiGuan3)
			{
				labShiJiPingDiGuan3 = (labObj as LabObjectChem);
				labShiJiPingDiGuan3.chemContainer.AddYP_By_ml(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 2f);
				// Holds 0.857 g in 2 ml, about 0.4285 g/ml, which matches the 15 g in 35 ml of
				// gmeShiJiPing3.
				labShiJiPingDiGuan3.chemContainer.AddYP_By_g(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470), 0.857f);
			}
		}
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
		// Shows the first step's message now; the step 2 and step 3 texts are cached for
		// CheckZhuiXingPing.
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106976)], Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]);
		strBuZhou2 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106920)];
		strBuZhou3 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106934)];
		strStep2 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(106988)];
		strStep3 = Lab3D.languagesDic[DyyVDbaRvM1YfIq9il.KX0HrYNeb(107000)];
		Lab3D.mouseState = MouseState.None;
	}

	private void Update()
	{
		// Overwrites the temperature of gmeShaoBei every frame, so any other change to it lasts at
		// most one frame.
		labShaoBei.chemContainer.wendu = 40f;
		if (state != 4 || hasShowClock)
		{
			return;
		}
		number = 0;
		if (labShiGuan1.chemContainer.wendu >= 30f)
		{
			number++;
		}
		if (labShiGuan2.chemContainer.wendu >= 30f)
		{
			number++;
		}
		if (labShiGuan3.chemContainer.wendu >= 30f)
		{
			number++;
		}
		// For example, if two objects are at 30 or above and one is at 25, number is 2 and the
		// clock appears.
		if (number >= 2)
		{
			gmeClock.SetActive(true);
			hasShowClock = true;
		}
	}

	/// <summary>
	/// Runs after every Update, so the position snaps below correct any moves made earlier in the
	/// same frame.
	/// </summary>
	private void LateUpdate()
	{
		CheckZhuiXingPing();
		CheckShiGuanPos(gmeShiGuan1, gmeShaoBei);
		CheckShiGuanPos(gmeShiGuan2, gmeShaoBei);
		CheckShiGuanPos(gmeShiGuan3, gmeShaoBei);
	}

	private void CheckZhuiXingPing()
	{
		Color colorStart = new Color(0.7058824f, 0.7764706f, 0.8f, 0.19607843f);
		// An index of -1 means the reagent is absent, which each branch below tests for.
		indexC6H5OH = labZhuiXingPing.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(135802));
		indexJJL = labZhuiXingPing.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(73558));
		indexNaOH = labZhuiXingPing.chemContainer.GetYPIndex(DyyVDbaRvM1YfIq9il.KX0HrYNeb(81470));
		if (indexC6H5OH != -1 && indexJJL != -1)
		{
			// The t value is mass divided by total liquid volume, divided by the constant.
			// Color.Lerp clamps t to 0–1, so a ratio at half the constant gives the halfway
			// colour, and at or above the constant gives the full target colour.
			color = Color.Lerp(colorStart, new Color(0f, 0.627451f, 0.9019608f, 0.5f), labZhuiXingPing.chemContainer.yp_zhiliang[indexJJL] / labZhuiXingPing.chemContainer.all_yeti_tiji / 0.00030476192f);
			// The first shake with both reagents present moves state from 0 to 1 and shows step 2,
			// whether or not the third reagent is present.
			if (labZhuiXingPing.labRongQi.isZhenDang)
			{
				if (indexNaOH != -1)
				{
					if (state == 0)
					{
						state = 1;
						_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
					}
					// Starts a 0.5 s tween only when none is running on the material, so calling
					// this every frame while shaking does not restart it.
					if (!DOTween.IsTweening(liq_ZXP))
					{
						liq_ZXP.DOColor(color, 0.5f);
					}
					timer = 0f;
				}
				else
				{
					if (state == 0)
					{
						state = 1;
						_MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
					}
					liq_ZXP.color = color;
				}
			}
			else if (indexNaOH == -1)
			{
				liq_ZXP.color = color;
			}
			else
			{
				// While shaken with the third reagent present the timer resets to zero; once
				// shaking stops it counts up at speed, as the stopwatch does, and fades the colour
				// back toward the start colour over changeColorTime of the stopwatch's seconds.
				timer += Time.deltaTime * speed;
				liq_ZXP.color = Color.Lerp(color, colorStart, timer / changeColorTime);
				// A completed fade stops the stopwatch and re-enables the menu of gmeZhuiXingPing.
				if (timer >= changeColorTime)
				{
					gmeMiaoBiao.GetComponent<chm_gao_MiaoBiao_S>().startRun = false;
					labZhuiXingPing.isMenuEnable = true;
					// After the first fade ends, timer is already at least 119, so the step 3
					// branch stays false. It only fires after a new shake resets timer and the
					// shorter 37-unit fade ends below 100 while state is 1.
					if (changeColorTime == 119)
					{
						changeColorTime = 37;
					}
					else if (timer < 100f && state == 1)
					{
						_MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
						state = 2;
					}
				}
			}
		}
		else if (indexJJL != -1)
		{
			// Without the first reagent, the liquid tints toward a different colour and reaches
			// full strength at a larger ratio.
			liq_ZXP.color = Color.Lerp(colorStart, new Color(0.07450981f, 0.08235294f, 0.7921569f, 0.45490196f), labZhuiXingPing.chemContainer.yp_zhiliang[indexJJL] / labZhuiXingPing.chemContainer.all_yeti_tiji / 0.00076190475f);
		}
		// Hides the stopwatch while labRongQi.isTalmeRel is true.
		if (labZhuiXingPing.labRongQi.isTalmeRel)
		{
			gmeMiaoBiao.SetActive(false);
		}
	}

	private void CheckShiGuanPos(GameObject gmeShiGuan, GameObject gmeShaoBei)
	{
		// The vertical test is signed, so any height below 0.01 above gmeShaoBei matches. For
		// example, x apart by 0.015 and y lower by 0.005 lifts the object to exactly 0.01 above.
		if (Mathf.Abs(gmeShiGuan.transform.position.x - gmeShaoBei.transform.position.x) < 0.02f && gmeShiGuan.transform.position.y - gmeShaoBei.transform.position.y < 0.01f)
		{
			gmeShiGuan.transform.position = new Vector3(gmeShiGuan.transform.position.x, gmeShaoBei.transform.position.y + 0.01f, gmeShiGuan.transform.position.z);
		}
	}

	/// <summary>
	/// Static Lab3D state outlives a scene load, so it is cleared and reinitialised before the
	/// scene named in Start is reloaded.
	/// </summary>
	public void CXSY()
	{
		Resources.UnloadUnusedAssets();
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
