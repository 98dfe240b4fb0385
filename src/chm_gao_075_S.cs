/*
 * Runs a two-station lab scene that measures how fast each station produces Fen_Ming_Huo. Start
 * matches the inspector objects against Lab3D.labObjs, fills the containers with reagents and sets
 * up the camera and localized labels. Each Update starts a station's stopwatch once its
 * ZhuiXingPing holds Fen_Ming_Huo, and moves that station's huo_sai by the gas volume in its
 * ZhuSheQi. When the huo_sai passes a set point, the elapsed minutes and a rate are written and
 * the stopwatch stops. LateUpdate then clamps the huo_sai height, and a coroutine slides the
 * results table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class chm_gao_075_S : MonoBehaviour
{
	public GameObject gmeFenYeLouDou1;
	public GameObject gmeFenYeLouDou2;
	public GameObject gmeZhuiXingPing1;
	public GameObject gmeZhuiXingPing2;
	public GameObject gmeMiaoBiao1;
	public GameObject gmeMiaoBiao2;
	public GameObject gmeZhuSheQi1;
	public GameObject gmeZhuSheQi2;
	public GameObject gmeTieJiaTai1;
	public GameObject gmeTieJiaTai2;

	private LabObjectChem labFenYeLouDou1;
	private LabObjectChem labFenYeLouDou2;
	private LabObjectChem labZhuiXingPing1;
	private LabObjectChem labZhuiXingPing2;
	private LabObjectChem labZhuSheQi1;
	private LabObjectChem labZhuSheQi2;
	private LabObject labTieJiaTai1;
	private LabObject labTieJiaTai2;

	private GameObject huoSai1;
	private GameObject huoSai2;
	public Text time1;
	public Text time4;
	public Text speed1;
	public Text speed4;

	public RectTransform plane_Table;
	private enum TableState {
		up,
		down,
	}
	private TableState tableState;
	private Coroutine coro_Table;
	private int state;

	private GameObject gmeZn1;
	private GameObject gmeZn2;
	/// <summary>
	/// -1 means the Fen_Mo entry has not been found yet; Update keeps looking it up until
	/// GetYPIndex returns a real index.
	/// </summary>
	private int indexZn_1 = -1;
	private int indexZn_2 = -1;

	private GameObject gmeSlider;
	private bool isStop1;
	private bool isStop2;

	public GameObject buttonCXSY;

	public Text tableFYSJ;
	public Text tableFYTime;
	public Text tableFYSL;
	void Awake()
	{
		Lab3D.LoadLanguages("chm/gao/075/S");
	}
	// Use this for initialization
	void Start()
	{
		tableFYSJ.text = Lab3D.languagesDic["试剂："];
		tableFYTime.text = Lab3D.languagesDic["反应时间 min："];
		tableFYSL.text = Lab3D.languagesDic["反应速率 m/mim："];

		Lab3D.currentSceneName = "chm/gao/075/S";

		Lab3D.labScene.initCameraPosition1 = new Vector3(-0.02f, 0.34f, -0.76f);
		Lab3D.environmentQiTi = "试验";

		Lab3D.currentSceneNotesName = "chm/gao/075/SN";

		foreach (LabObject a in Lab3D.labObjs)
		{
			if (a.gmeObj == gmeFenYeLouDou1)
			{
				labFenYeLouDou1 = a as LabObjectChem;
				// The two stations differ only in Yi_Suan amount (0.04 here, 0.16 below) and the
				// fanYingSpeed factor on each ZhuiXingPing (0.1 versus 0.5).
				labFenYeLouDou1.chemContainer.AddYP_By_ml(yp_symbols.Su_Nong_Yan_Suan, 40);
				labFenYeLouDou1.chemContainer.AddYP(yp_symbols.Yi_Suan, 0.04f);
				labFenYeLouDou1.isMenuEnable = false;
			}
			else if (a.gmeObj == gmeFenYeLouDou2)
			{
				labFenYeLouDou2 = a as LabObjectChem;
				labFenYeLouDou2.chemContainer.AddYP_By_ml(yp_symbols.Su_Nong_Yan_Suan, 40);
				labFenYeLouDou2.chemContainer.AddYP(yp_symbols.Yi_Suan, 0.16f);
				labFenYeLouDou2.isMenuEnable = false;
			}
			else if (a.gmeObj == gmeZhuiXingPing1)
			{
				labZhuiXingPing1 = a as LabObjectChem;
				labZhuiXingPing1.chemContainer.AddYP_By_g(yp_symbols.Fen_Mo, 2);
				labZhuiXingPing1.chemContainer.fanYingSpeed *= 0.1f;
				labZhuiXingPing1.isMenuEnable = false;
			}
			else if (a.gmeObj == gmeZhuiXingPing2)
			{
				labZhuiXingPing2 = a as LabObjectChem;
				labZhuiXingPing2.chemContainer.AddYP_By_g(yp_symbols.Fen_Mo, 2);
				labZhuiXingPing2.chemContainer.fanYingSpeed *= 0.5f;
				labZhuiXingPing2.isMenuEnable = false;
			}
			else if (a.gmeObj == gmeZhuSheQi1)
			{
				labZhuSheQi1 = a as LabObjectChem;
				huoSai1 = Lab3D.GetChildGameObjectByName(gmeZhuSheQi1, "huo_sai");
			}
			else if (a.gmeObj == gmeZhuSheQi2)
			{
				labZhuSheQi2 = a as LabObjectChem;
				huoSai2 = Lab3D.GetChildGameObjectByName(gmeZhuSheQi2, "huo_sai");
			}
			else if (a.gmeObj == gmeTieJiaTai1)
			{
				labTieJiaTai1 = a;
				labTieJiaTai1.intDates[2] = 0;
			}
			else if (a.gmeObj == gmeTieJiaTai2)
			{
				labTieJiaTai2 = a;
				labTieJiaTai2.intDates[2] = 0;
			}
		}

		// Needs both ZhuiXingPing to have been matched in the loop above, since gmeObj is read
		// from them.
		gmeZn1 = Lab3D.GetChildGameObjectByName(labZhuiXingPing1.gmeObj, "锌");
		gmeZn2 = Lab3D.GetChildGameObjectByName(labZhuiXingPing2.gmeObj, "锌");


		Lab3D.currentSceneTitleName = "乙酸与锌反应";

		Lab3D.titleNamePY = "tnafy";

		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);

		Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.02f, 0.26f, 0f);

		Lab3D.mouseState = MouseState.None;

		Lab3D.labScene.initfieldOfView1 = 60f;

		Lab3D.labScene.initCamrea(GameObject.Find("Plane_button").GetComponent<Camera>(), 1);

		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0f);
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic["重新实验"];
	}


	void LateUpdate()
	{
		// Runs after Update, so the downward drift applied in Update can never leave a huo_sai
		// below the world height 0.0117.
		if (huoSai1.transform.position.y < 0.0117f)
		{
			huoSai1.transform.position = new Vector3(huoSai1.transform.position.x, 0.0117f, huoSai1.transform.position.z);
		}
		if (huoSai2.transform.position.y < 0.0117f)
		{
			huoSai2.transform.position = new Vector3(huoSai2.transform.position.x, 0.0117f, huoSai2.transform.position.z);
		}
	}

	
	void Update()
	{
		// isStop1 keeps a stopped stopwatch from being restarted while the Fen_Ming_Huo entry is
		// still present.
		if (labZhuiXingPing1.chemContainer.GetYPIndex(yp_symbols.Fen_Ming_Huo) != -1 && !isStop1)
		{
			gmeMiaoBiao1.GetComponent<chm_gao_MiaoBiao_075_S>().startRun = true;
		}

		if (labZhuiXingPing2.chemContainer.GetYPIndex(yp_symbols.Fen_Ming_Huo) != -1 && !isStop2)
		{
			gmeMiaoBiao2.GetComponent<chm_gao_MiaoBiao_075_S>().startRun = true;
		}

		int indexHuoSai_1 = labZhuSheQi1.chemContainer.GetYPIndex(yp_symbols.Fen_Ming_Huo);
		int index = labZhuSheQi2.chemContainer.GetYPIndex(yp_symbols.Fen_Ming_Huo);

		if (indexHuoSai_1 != -1)
		{
			if (huoSai1.transform.localPosition.z < 0.71f)
			{
				// Local z grows linearly with gas volume: z = 0.079 + tiji/360 × 0.625. For
				// example, tiji 36 gives z = 0.1415, and z reaches 0.71 only at about 363 units of
				// volume.
				huoSai1.transform.localPosition = new Vector3(-0.00009143353f, 0, 0.079f + (labZhuSheQi1.chemContainer.yp_tiji[indexHuoSai_1] / 360) * 0.625f);
			}
			else if (huoSai1.transform.position.y > 0.0117f)
			{
				// Once z is past 0.71, the huo_sai sinks at 1 unit per second until it reaches the
				// height that LateUpdate enforces.
				huoSai1.transform.position -= new Vector3(0, 1f * Time.deltaTime, 0);
			}

			// This band is hit for tiji between about 43.8 and 46.7 units of volume. The texts are
			// rewritten on every frame the huo_sai stays inside it.
			if (huoSai1.transform.localPosition.z >= 0.155f && huoSai1.transform.localPosition.z < 0.16f)
			{
				// An empty time1 means this is the first reading, so the table is lowered only
				// once and only if it is up.
				if (time1.text == "" && tableState == TableState.up)
				{
					Click_TableMove();
				}
				UnityEngine.UI.Text t = time1;
				float c = gmeMiaoBiao1.GetComponent<chm_gao_MiaoBiao_075_S>().timer / 60f;
				t.text = c + "";
				UnityEngine.UI.Text h = speed1;
				// The rate is 1/98 divided by the elapsed minutes. A timer of 120 gives 2 minutes
				// and a rate of about 0.0051.
				c = ((1.0f / 98.0f) / (gmeMiaoBiao1.GetComponent<chm_gao_MiaoBiao_075_S>().timer / 60f));
				h.text = c + "";
				gmeMiaoBiao1.GetComponent<chm_gao_MiaoBiao_075_S>().startRun = false;
				isStop1 = true;
			}
		}

		if (index != -1)
		{
			if (huoSai2.transform.localPosition.z < 0.71f)
			{
				huoSai2.transform.localPosition = new Vector3(-0.00009143353f, 0, 0.079f + (labZhuSheQi2.chemContainer.yp_tiji[index] / 360) * 0.625f);
			}
			else if (huoSai2.transform.position.y > 0.0117f)
			{
				huoSai2.transform.position -= new Vector3(0, 1f * Time.deltaTime, 0);
			}

			if (huoSai2.transform.localPosition.z >= 0.155f && huoSai2.transform.localPosition.z < 0.16f)
			{
				// Same logic as station 1: the first reading lowers the table if it is up.
				if (time4.text == "" && tableState == TableState.up)
				{
					Click_TableMove();
				}
				UnityEngine.UI.Text t = time4;
				float c = gmeMiaoBiao2.GetComponent<chm_gao_MiaoBiao_075_S>().timer / 60f;
				t.text = c + "";
				UnityEngine.UI.Text f = speed4;
				c = ((1.0f / 98.0f) / (gmeMiaoBiao2.GetComponent<chm_gao_MiaoBiao_075_S>().timer / 60f));
				f.text = c + "";
				gmeMiaoBiao2.GetComponent<chm_gao_MiaoBiao_075_S>().startRun = false;
				isStop2 = true;
			}
		}

		// The zinc index is looked up while it is -1 (not found yet).
		if (indexZn_1 != -1)
		{
			// Scale follows remaining Fen_Mo mass relative to the 2 g added in Start. At 2 g the
			// scale is 1, and at 1 g it is 0.5.
			gmeZn1.transform.localScale = Vector3.one * (labZhuiXingPing1.chemContainer.yp_zhiliang[indexZn_1] / 2f);
		}
		else
		{
			indexZn_1 = labZhuiXingPing1.chemContainer.GetYPIndex(yp_symbols.Fen_Mo);
		}

		if (indexZn_2 != -1)
		{
			gmeZn2.transform.localScale = Vector3.one * (labZhuiXingPing2.chemContainer.yp_zhiliang[indexZn_1] / 2f);
		}
		else
		{
			indexZn_2 = labZhuiXingPing2.chemContainer.GetYPIndex(yp_symbols.Fen_Mo);
		}
	}

	public void CXSY()
	{
		// Clears links and resets Lab3D state before reloading the scene name that Start stored,
		// so Start runs again on fresh objects.
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
	
	public void Click_TableMove()
	{
		// Stops a slide that is still running so two coroutines never move the table at once.
		// tableState changes only when a slide finishes, so a restarted slide keeps the same
		// direction.
		if (coro_Table != null)
		{
			StopCoroutine(coro_Table);
		}
		coro_Table = StartCoroutine(TableMove());
	}

	private IEnumerator TableMove()
	{
		if (tableState == TableState.up)
		{
			// At 800 units per second, the 88-unit trip between 60 and -28 takes about 0.11
			// seconds. The final assignment snaps the table onto the exact end position after any
			// overshoot.
			while (plane_Table.anchoredPosition.y > -28f)
			{
				plane_Table.anchoredPosition -= new Vector2(0, Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}

			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, -28f);

			tableState = TableState.down;
		}
		else
		{
			while (plane_Table.anchoredPosition.y < 60f)
			{
				plane_Table.anchoredPosition += new Vector2(0, Time.deltaTime * 800f);
				yield return new WaitForEndOfFrame();
			}

			plane_Table.anchoredPosition = new Vector2(plane_Table.anchoredPosition.x, 60f);

			tableState = TableState.up;
		}
		// Cleared on completion so the next click does not stop a finished coroutine.
		coro_Table = null;
	}
}
