/*
 * Runs a heated-flask lab scene in which liquid in a flask is heated, and once a tube links two
 * named ends, drops fall from an outlet into whichever vessel sits under it. Start finds the
 * scene's objects, fills the flask and slows several rates. Update caps the flask's temperature
 * and calls ControllT each frame. About every 0.4 seconds it also decides whether to drip.
 * ControllT advances a three-stage state from the flask's temperature, and the CreatWater
 * coroutine reads that state to choose which receiving volumes get the transfer. CXSY clears links
 * and reloads the scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chm_gao_097_S : MonoBehaviour
{
	public GameObject gmeTieJiaTai;

	public GameObject gmeTieJiaTaiV;

	public GameObject gmeShaoPing;

	public GameObject gmeZhuiXingPing;

	public GameObject gmeZhuiXingPing2;

	public GameObject gmeZhuiXingPing3;

	public GameObject gmeLengNingGuan;

	/// <summary>
	/// These wrappers are bound in Start by matching each Lab3D object's gmeObj against the
	/// inspector fields above; Update and CreatWater use labShaoPing and labLengNingGuan without
	/// null checks.
	/// </summary>
	private LabObjectChem labShaoPing;

	private LabObjectChem labZhuiXingPing;

	private LabObjectChem labZhuiXingPing2;

	private LabObjectChem labZhuiXingPing3;

	private LabObjectChem labLengNingGuan;

	public GameObject gmeWater;

	public GameObject gmeOutPutWater;

	public GameObject gmeShuiDi;

	public GameObject gmeShuiHen;

	/// <summary>
	/// A child of the flask whose CanBeFired_S.HeartSpeed ControllT changes to speed or slow
	/// heating.
	/// </summary>
	private GameObject canBeFire;

	public GameObject timeRun;

	/// <summary>
	/// Stage 0, 1 or 2; only ControllT advances it and only forward, while CreatWater branches on
	/// it.
	/// </summary>
	private int state;

	/// <summary>
	/// The vessel that last received drops in stage 0 (temp1) and stage 1 (temp2), remembered so
	/// the next stage can refuse it until it is nearly empty.
	/// </summary>
	private LabObjectChem temp1;

	private LabObjectChem temp2;

	/// <summary>
	/// Update acts on this only while it is true and clears it first, so the lid path below plays
	/// once per setting.
	/// </summary>
	private bool isNeedAutoXiMie;

	public GameObject gmeJiuJingDeng;

	public GameObject gmeJiuJingDengGai;

	private LabObject labJiuJingDengGai;

	private _JiuJingDeng_S jiuJingDeng_S;

	private bool isMoving;

	public GameObject buttonCXSY;

	private string strHint;

	private bool isLinkedTo;

	/// <summary>
	/// Accumulates frame time so the drip logic in Update runs about every 0.4 seconds.
	/// </summary>
	private float timeForShuiDi;

	/// <summary>
	/// A tick count kept between 0 and 5 that must reach 5 before drops appear.
	/// </summary>
	private float timeForToLink;

	private void Awake()
	{
		Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
	}

	private void Start()
	{
		Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.34f, -0.76f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.27f, 0f);
		Lab3D.labScene.initfieldOfView1 = 60f;
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22492);
		Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(129976);
		Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(130004);
		Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(130090);
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			if (labObj.gmeObj == gmeTieJiaTai)
			{
				continue;
			}
			if (labObj.gmeObj == gmeTieJiaTaiV)
			{
				// Both of these intDates entries are zeroed for the vertical stand part only; the
				// other stand is skipped.
				labObj.intDates[2] = 0;
				labObj.intDates[1] = 0;
			}
			else if (labObj.gmeObj == gmeShaoPing)
			{
				labShaoPing = labObj as LabObjectChem;
				labShaoPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65210), 45f);
				labShaoPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(130118), 20f);
				labShaoPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(130140), 20f);
				labShaoPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 15f);
				// Scales the flask's reaction speed to 5% of its default.
				labShaoPing.chemContainer.fanYingSpeed *= 0.05f;
				labShaoPing.isMenuEnable = false;
				canBeFire = Lab3D.GetChildGameObjectByName(gmeShaoPing, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(3020));
			}
			else if (labObj.gmeObj == gmeZhuiXingPing)
			{
				labZhuiXingPing = labObj as LabObjectChem;
				// The three receiving flasks get 30% of their default speedXiShuQD and every menu
				// entry state set to 0, identically for each.
				labZhuiXingPing.labRongQi.speedXiShuQD *= 0.3f;
				for (int i = 0; i < labZhuiXingPing.labMenu.iCount; i++)
				{
					labZhuiXingPing.labMenu.iMenuState[i] = 0;
				}
			}
			else if (labObj.gmeObj == gmeZhuiXingPing2)
			{
				labZhuiXingPing2 = labObj as LabObjectChem;
				labZhuiXingPing2.labRongQi.speedXiShuQD *= 0.3f;
				for (int j = 0; j < labZhuiXingPing2.labMenu.iCount; j++)
				{
					labZhuiXingPing2.labMenu.iMenuState[j] = 0;
				}
			}
			else if (labObj.gmeObj == gmeZhuiXingPing3)
			{
				labZhuiXingPing3 = labObj as LabObjectChem;
				labZhuiXingPing3.labRongQi.speedXiShuQD *= 0.3f;
				for (int k = 0; k < labZhuiXingPing3.labMenu.iCount; k++)
				{
					labZhuiXingPing3.labMenu.iMenuState[k] = 0;
				}
			}
			else if (labObj.gmeObj == gmeLengNingGuan)
			{
				labLengNingGuan = labObj as LabObjectChem;
			}
			else if (labObj.gmeObj == gmeJiuJingDengGai)
			{
				labJiuJingDengGai = labObj;
			}
		}
		Lab3D.mouseState = MouseState.None;
		// The flask starts at HeartSpeed 3 until ControllT overrides it on the first frame.
		gmeShaoPing.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(3020)).GetComponent<CanBeFired_S>().HeartSpeed = 3f;
		jiuJingDeng_S = gmeJiuJingDeng.GetComponent<_JiuJingDeng_S>();
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107036)];
		_MessageTiShi_S._instance.ShowMessage(Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(11596)], Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106906)]);
		strHint = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(107486)];
		// timeRun stays hidden until CreatWater starts a transfer.
		timeRun.SetActive(value: false);
	}

	private void Update()
	{
		// Caps the flask's temperature at 101 every frame.
		if (labShaoPing.chemContainer.wendu > 101f)
		{
			labShaoPing.chemContainer.wendu = 101f;
		}
		if (isNeedAutoXiMie && labShaoPing.labRongQi.liquidV <= 0f)
		{
			isNeedAutoXiMie = false;
			// The lid's path starts above the lid's own x, moves over the lamp 0.1 above it, dips
			// to 0.067, then returns to 0.1, all at z = 0, over 3 seconds.
			Vector3[] path = new Vector3[4];
			path[0] = new Vector3(gmeJiuJingDengGai.transform.position.x, gmeJiuJingDeng.transform.position.y + 0.1f, 0f);
			path[1] = new Vector3(gmeJiuJingDeng.transform.position.x, gmeJiuJingDeng.transform.position.y + 0.1f, 0f);
			path[2] = new Vector3(gmeJiuJingDeng.transform.position.x, gmeJiuJingDeng.transform.position.y + 0.067f, 0f);
			path[3] = new Vector3(gmeJiuJingDeng.transform.position.x, gmeJiuJingDeng.transform.position.y + 0.1f, 0f);
			gmeJiuJingDengGai.transform.DOPath(path, 3f).OnStart(delegate
			{
				isMoving = true;
				// While the lid moves, its links are removed and every link property not of the
				// named type is disabled; OnComplete enables those same properties again.
				Lab3D.RemoveLinkTos(labJiuJingDengGai, isClearStrong: true);
				foreach (Lab3D.LinkToProperty linkToProperty in labJiuJingDengGai.linkToPropertys)
				{
					if (linkToProperty.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
					{
						linkToProperty.isEnable = false;
					}
				}
			}).OnComplete(delegate
			{
				isMoving = false;
				foreach (Lab3D.LinkToProperty linkToProperty2 in labJiuJingDengGai.linkToPropertys)
				{
					if (linkToProperty2.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
					{
						linkToProperty2.isEnable = true;
					}
				}
			});
		}
		// Forced false each frame, so nothing else can keep the flask sealed.
		labShaoPing.chemContainer.isMiFeng = false;
		ControllT();
		// Only one frame in roughly 0.4 seconds passes this gate; the other frames return here.
		if (timeForShuiDi < 0.4f)
		{
			timeForShuiDi += Time.deltaTime;
			return;
		}
		timeForShuiDi = 0f;
		isLinkedTo = false;
		// Linking is tested only when the flask is at 64.7 or above, has at least one linked
		// object, the condenser has at least two, and the flask still holds liquid; otherwise the
		// counter just decays.
		if (labShaoPing.chemContainer.wendu >= 64.7f && labShaoPing.linkedBys.Count >= 1 && labLengNingGuan.linkedBys.Count >= 2 && labShaoPing.labRongQi.liquidV > 0f)
		{
			// The tick counts as linked when any tube joins the two named ends, whatever the
			// list order.
			for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
			{
				if (ChemCommon.logicDaoGuans[i].labObj1 != null && ChemCommon.logicDaoGuans[i].labObj2 != null && ((ChemCommon.logicDaoGuans[i].labObj1.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592)) && ChemCommon.logicDaoGuans[i].labObj2.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(85474))) || (ChemCommon.logicDaoGuans[i].labObj2.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592)) && ChemCommon.logicDaoGuans[i].labObj1.gmeObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(85474)))))
				{
					isLinkedTo = true;
				}
			}
			if (isLinkedTo)
			{
				// Each linked tick adds 1 up to 5 and each other tick subtracts 1 down to 0. From
				// 0, five linked ticks in a row (about 2 seconds) reach 5; a single unlinked tick
				// then drops it to 4 and stops drips until the next linked tick.
				timeForToLink += 1f;
				if (timeForToLink >= 5f)
				{
					timeForToLink = 5f;
				}
			}
			else
			{
				timeForToLink -= 1f;
				if (timeForToLink <= 0f)
				{
					timeForToLink = 0f;
				}
			}
		}
		else
		{
			timeForToLink -= 1f;
			if (timeForToLink <= 0f)
			{
				timeForToLink = 0f;
			}
		}
		if (isLinkedTo && timeForToLink >= 5f)
		{
			if (!gmeShuiHen.activeSelf)
			{
				gmeShuiHen.SetActive(value: true);
			}
			// A copy of the drop template falls 0.007 units from the outlet as a visual cue, and
			// CreatWater starts once per dripping tick.
			GameObject drop = Object.Instantiate(gmeShuiDi, gmeOutPutWater.transform.position, Quaternion.identity);
			drop.SetActive(value: true);
			chm_gao_003_ShuiDi shuiDi = drop.GetComponent<chm_gao_003_ShuiDi>();
			shuiDi.startPos = gmeOutPutWater.transform.position;
			shuiDi.endPos = shuiDi.startPos + new Vector3(0f, -0.007f, 0f);
			StartCoroutine(CreatWater());
		}
		else
		{
			gmeShuiHen.SetActive(value: false);
		}
		// Hides timeRun once the flask is empty, even while a stage is running.
		if (timeRun.activeSelf && labShaoPing.labRongQi.liquidV <= 0f)
		{
			timeRun.SetActive(value: false);
		}
	}

	private void LateUpdate()
	{
		// In VR, ShowLine.IsResUse is set true every frame while timeRun is showing.
		if (CameraMain_S.IsVR && timeRun.activeSelf)
		{
			ShowLine.IsResUse = true;
		}
	}

	/// <summary>
	/// After 0.3 seconds, casts a 0.5-unit ray down from gmeWater. It spawns a drop that falls to
	/// what it hits and, when that is a chemical vessel within the current stage's volume range,
	/// sends 0.5 of a named substance from the flask into it.
	/// </summary>
	private IEnumerator CreatWater()
	{
		yield return new WaitForSeconds(0.3f);
		Ray ray = new Ray(gmeWater.transform.position, Vector3.down);
		// With nothing within 0.5 units below, no drop is made.
		if (!Physics.Raycast(ray, out var hitInfo, 0.5f))
		{
			yield break;
		}
		LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(hitInfo.transform.gameObject, 1)) as LabObjectChem;
		if (labObjectChem == null)
		{
			// A hit on a non-chemical object still shows a drop, aimed at the hit point and given
			// a new empty LabObjectChem as its target, but nothing is transferred.
			GameObject strayDrop = Object.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30902)), gmeWater.transform.position, Quaternion.identity) as GameObject;
			strayDrop.GetComponent<MeshRenderer>().material.color = new Color(labShaoPing.labRongQi.liquidColor.r, labShaoPing.labRongQi.liquidColor.g, labShaoPing.labRongQi.liquidColor.b, 0.5f);
			_ShuiDi_S strayShuiDi = strayDrop.GetComponent<_ShuiDi_S>();
			strayShuiDi.startPosition = gmeWater.transform.position;
			strayShuiDi.endPosition = hitInfo.point;
			strayShuiDi.from = labShaoPing;
			strayShuiDi.to = new LabObjectChem();
			yield break;
		}
		GameObject drop = Object.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30902)), gmeWater.transform.position, Quaternion.identity) as GameObject;
		drop.GetComponent<MeshRenderer>().material.color = new Color(labShaoPing.labRongQi.liquidColor.r, labShaoPing.labRongQi.liquidColor.g, labShaoPing.labRongQi.liquidColor.b, 0.5f);
		_ShuiDi_S shuiDi = drop.GetComponent<_ShuiDi_S>();
		shuiDi.startPosition = gmeWater.transform.position;
		// The drop stops at the receiving vessel's cut-plane height in world space, at the ray's x
		// and z.
		shuiDi.endPosition = new Vector3(hitInfo.point.x, labObjectChem.gmeObj.transform.TransformPoint(labObjectChem.labRongQi.cutPlanePosition).y, hitInfo.point.z);
		shuiDi.from = labShaoPing;
		shuiDi.to = labObjectChem;
		if (state == 0)
		{
			temp1 = labObjectChem;
			// Stage 0 accepts a vessel holding more than 1 and less than 19, not flagged
			// isTalmeRel, while the flask still has liquid; for example 10 passes, 19 fails and
			// hides timeRun.
			if (labObjectChem.chemContainer.all_yeti_tiji > 1f && labObjectChem.chemContainer.all_yeti_tiji < 19f && !labObjectChem.labRongQi.isTalmeRel && labShaoPing.chemContainer.all_yeti_tiji > 0f)
			{
				LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoPing.chemContainer, labObjectChem.chemContainer, 0.5f);
				timeRun.SetActive(value: true);
			}
			else
			{
				timeRun.SetActive(value: false);
			}
		}
		else if (state == 1)
		{
			// The previous stage's vessel is accepted again only once it holds under 5, and is
			// then forgotten; this stage's vessel is remembered in temp2 for the same check in
			// stage 2.
			if (labObjectChem == temp1)
			{
				if (!(labObjectChem.chemContainer.all_yeti_tiji < 5f))
				{
					yield break;
				}
				temp1 = null;
			}
			temp2 = labObjectChem;
			// Stage 1 widens the upper limit to 59; stage 2 returns to 19.
			if (labObjectChem.chemContainer.all_yeti_tiji > 1f && labObjectChem.chemContainer.all_yeti_tiji < 59f && !labObjectChem.labRongQi.isTalmeRel && labShaoPing.chemContainer.all_yeti_tiji > 0f)
			{
				LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoPing.chemContainer, labObjectChem.chemContainer, 0.5f);
				timeRun.SetActive(value: true);
			}
			else
			{
				timeRun.SetActive(value: false);
			}
		}
		else if (state == 2)
		{
			if (labObjectChem == temp2)
			{
				if (!(labObjectChem.chemContainer.all_yeti_tiji < 5f))
				{
					yield break;
				}
				temp2 = null;
			}
			if (labObjectChem.chemContainer.all_yeti_tiji > 1f && labObjectChem.chemContainer.all_yeti_tiji < 19f && !labObjectChem.labRongQi.isTalmeRel && labShaoPing.chemContainer.all_yeti_tiji > 0f)
			{
				LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labShaoPing.chemContainer, labObjectChem.chemContainer, 0.5f);
				timeRun.SetActive(value: true);
			}
			else
			{
				timeRun.SetActive(value: false);
			}
		}
	}

	private void ControllT()
	{
		// The flask temperature falls into one of four bands: 64.7–66, 77–79, above 79, and
		// everything else, including 66–77, which restores HeartSpeed 1.
		if (labShaoPing.chemContainer.wendu > 64.7f && labShaoPing.chemContainer.wendu < 66f)
		{
			// In the first band heating nearly stops while the flask holds over 80, and resumes at
			// 1 once it holds 80 or less.
			if (labShaoPing.chemContainer.all_yeti_tiji > 80f)
			{
				canBeFire.GetComponent<CanBeFired_S>().HeartSpeed = 0.01f;
			}
			else
			{
				canBeFire.GetComponent<CanBeFired_S>().HeartSpeed = 1f;
			}
		}
		else if (labShaoPing.chemContainer.wendu > 77f && labShaoPing.chemContainer.wendu < 79f)
		{
			if (labShaoPing.chemContainer.all_yeti_tiji > 20f)
			{
				canBeFire.GetComponent<CanBeFired_S>().HeartSpeed = 0.001f;
			}
			else
			{
				canBeFire.GetComponent<CanBeFired_S>().HeartSpeed = 1f;
			}
			// Stage 0 advances to 1 only inside 77–79, and stage 1 to 2 only above 79, so a flask
			// that jumps straight past 79 in stage 0 stays in stage 0. Each step shows strHint for
			// 4 seconds.
			if (state == 0)
			{
				WaringMessage._instance.ShowWarningMesssage(strHint, 0, 4f);
				state = 1;
			}
		}
		else if (labShaoPing.chemContainer.wendu > 79f)
		{
			if (state == 1)
			{
				WaringMessage._instance.ShowWarningMesssage(strHint, 0, 4f);
				state = 2;
			}
		}
		else
		{
			canBeFire.GetComponent<CanBeFired_S>().HeartSpeed = 1f;
		}
	}

	/// <summary>
	/// Clears every link and runs Lab3D.Init1 before reloading the scene by the name Start stored
	/// in currentSceneName.
	/// </summary>
	public void CXSY()
	{
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}
}
