/*
 * Drives an interactive 3D scene in which pairs of lab objects placed in a beaker's liquid and
 * linked to two clips turn on particle effects, two lights and optional animated path displays.
 * Awake and Start run first: they find the lights, bind the scene's lab objects to fields by their
 * GameObjects and load the localized labels. After that, each frame Update runs the per-object
 * particle checks, then the pair checks, then CheckLight. The shared canLight flag ties these
 * together: the pair checks set it, CheckLight may clear it, and the particle checks and the two
 * Show buttons read it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class chm_gao_045_S : MonoBehaviour
{
	/// <summary>
	/// Start matches these GameObjects against Lab3D.labObjs to find the lab object wrapper for
	/// each one.
	/// </summary>
	public GameObject gmeShaoBei, gmeCu, gmeZn, gmeFe, gmeCu2, gmeZn2, gmeFe2, gmeJiaZi1, gmeJiaZi2;
	/// <summary>
	/// Bound in Start. Update uses each of them with no null check, so every one must have a
	/// matching entry in Lab3D.labObjs.
	/// </summary>
	LabObjectChem labShaoBei, labCu, labZn, labFe, labCu2, labZn2,labFe2;

	LabObject labJiaZi1, labJiaZi2;
	public GameObject dengPao;
	/// <summary>
	/// Two Light components on children of dengPao. They start disabled, and only the pair checks
	/// turn them on.
	/// </summary>
	Light light1, light2;
	
	/// <summary>
	/// Set true by a pair check when both of its objects sit in liquid. CheckLight clears it when
	/// the clip wiring is invalid. Because it is read before it is recomputed, the particle checks
	/// see the previous frame's value.
	/// </summary>
	bool canLight;

	void Awake()
	{
		// Languages must be loaded before Start indexes Lab3D.languagesDic.
		Scene activeScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(activeScene.name);
		// Throws if dengPao has no child with this name or the child has no Light, so the prefab
		// must contain both children.
		light1 = Lab3D.GetChildGameObjectByName(dengPao, KX0HrYNeb(94728)).GetComponent<Light>();
		light2 = Lab3D.GetChildGameObjectByName(dengPao, KX0HrYNeb(94752)).GetComponent<Light>();
		light1.enabled = false;
		light2.enabled = false;
	}


	public GameObject buttonCXSY;
	public GameObject gmeDianZi1, gmeDianZi2;
	public GameObject buttonShowDianZi;
	Text textDianZi;
	bool isDianZi;

	public GameObject gmeDianLiu1, gmeDianLiu2;
	public GameObject buttonShowDianLiu;
	Text textDianLiu;
	bool isDianLiu;

	string strShowA, strHideA;
	string strShowE, strHideE;

    void Start()
    {
		// Camera slot 1 is filled in first, because initCamrea reads these values for that slot.
		Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.2f, -0.47f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.19f, 0);
		Lab3D.labScene.initfieldOfView1 = 60;
		Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
		Lab3D.labScene.initCamrea(GameObject.Find(KX0HrYNeb(2522)).GetComponent<Camera>(), 1);
		// CXSY reloads the scene using currentSceneName.
		Lab3D.currentSceneName = KX0HrYNeb(69004);
		Lab3D.currentSceneTitleName = KX0HrYNeb(118416);
		Lab3D.currentSceneNotesName = KX0HrYNeb(118438);
		Lab3D.titleNamePY = KX0HrYNeb(118524);
		buttonCXSY.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46.6f, 0);

		// Each gmeObj match is exclusive, so a lab object fills at most one field. Each numbered
		// pair (for example labCu and labCu2) gets the same substance key and the same amount of
		// 0.1. The beaker gets 0.45 and loses its menu.
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			if (labObject.gmeObj == gmeShaoBei)
			{
				labShaoBei = labObject as LabObjectChem;
				labShaoBei.chemContainer.AddYP(KX0HrYNeb(92982), 0.45f);
				labShaoBei.isMenuEnable = false;
			}
			else if (labObject.gmeObj == gmeCu)
			{
				labCu = labObject as LabObjectChem;
				labCu.chemContainer.AddYP(KX0HrYNeb(48340), 0.1f);
			}
			else if (labObject.gmeObj == gmeZn)
			{
				labZn = labObject as LabObjectChem;
				labZn.chemContainer.AddYP(KX0HrYNeb(92564), 0.1f);
			}
			else if (labObject.gmeObj == gmeFe)
			{
				labFe = labObject as LabObjectChem;
				labFe.chemContainer.AddYP(KX0HrYNeb(47924), 0.1f);
			}
			else if (labObject.gmeObj == gmeCu2)
			{
				labCu2 = labObject as LabObjectChem;
				labCu2.chemContainer.AddYP(KX0HrYNeb(48340), 0.1f);
			}
			else if (labObject.gmeObj == gmeZn2)
			{
				labZn2 = labObject as LabObjectChem;
				labZn2.chemContainer.AddYP(KX0HrYNeb(92564), 0.1f);
			}
			else if (labObject.gmeObj == gmeFe2)
			{
				labFe2=labObject as LabObjectChem;
				labFe2.chemContainer.AddYP(KX0HrYNeb(47924), 0.1f);
			}
			else if (labObject.gmeObj == gmeJiaZi1)
			{
				labJiaZi1 = labObject;
			}
			else if (labObject.gmeObj == gmeJiaZi2)
			{
				labJiaZi2 = labObject;
			}
		}

		// The initial labels are the "show" strings. The Show and Hide methods later swap labels,
		// and Update compares against these strings to learn which display is open.
		Lab3D.mouseState = MouseState.None;
		textDianZi = buttonShowDianZi.GetComponentInChildren<Text>();
		textDianLiu = buttonShowDianLiu.GetComponentInChildren<Text>();
		buttonCXSY.GetComponentInChildren<Text>().text = Lab3D.languagesDic[KX0HrYNeb(107036)];
		strShowA = Lab3D.languagesDic[KX0HrYNeb(118322)];
		strHideA = Lab3D.languagesDic[KX0HrYNeb(118338)];
		strShowE = Lab3D.languagesDic[KX0HrYNeb(118354)];
		strHideE = Lab3D.languagesDic[KX0HrYNeb(118370)];
		textDianZi.text = strShowE;
		textDianLiu.text = strShowA;
    }

	void Update()
	{
		// Order matters here. The single-object checks run first, then all twelve cross pairs,
		// then CheckLight. Within a frame, the last pair whose link counts are both exactly one
		// decides the light state.
		CheckQiPaoCu(labCu);
		CheckQiPaoCu(labCu2);
		CheckQiPaoFe(labFe);
		CheckQiPaoFe(labFe2);
		CheckQiPaoZn(labZn);
		CheckQiPaoZn(labZn2);

		CheckCuFe(labCu, labFe);
		CheckCuFe(labCu, labFe2);
		CheckCuFe(labCu2, labFe);
		CheckCuFe(labCu2, labFe2);

		CheckCuZn(labCu, labZn);
		CheckCuZn(labCu, labZn2);
		CheckCuZn(labCu2, labZn);
		CheckCuZn(labCu2, labZn2);

		CheckZnFe(labZn, labFe);
		CheckZnFe(labZn, labFe2);
		CheckZnFe(labZn2, labFe);
		CheckZnFe(labZn2, labFe2);

		CheckLight();

		// If CheckLight cleared canLight, it overrides any lights a pair check just enabled.
		if (!canLight)
		{
			light1.enabled = false;
			light2.enabled = false;
		}

		// With the lights off, any open display is closed. The button label tells whether that
		// display is open: it reads the "hide" text only while open.
		if (!light1.enabled)
		{
			if (textDianZi.text == strHideE)
			{
				HideDianZi();
			}
			if (textDianLiu.text == strHideA)
			{
				HideDianLiu();
			}
		}
	}

	/// <summary>
	/// Links are removed and Lab3D is reset before the reload so the new scene starts from a clean
	/// Lab3D state.
	/// </summary>
	public void CXSY()
	{
		Lab3D.RemoveAllLinkeds();
		Lab3D.Init1();
		SceneManager.LoadScene(Lab3D.currentSceneName);
	}


	/// <summary>
	/// Particles run only while the object has a parent container and is inside its liquid. While
	/// canLight is true, the emission rate is left to the pair checks. Otherwise it is fixed at 50
	/// per second.
	/// </summary>
	void CheckQiPaoZn(LabObjectChem lab)
	{
		ParticleSystem ps1 = lab.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (lab.chemContainer.parentLabObj == null)
		{
			ps1.Stop();
			return;
		}
		if (!lab.chemContainer.isInParentLiquid)
		{
			ps1.Stop();
			return;
		}
		if (!ps1.isPlaying)
		{
			ps1.Play();
		}
		if (canLight)
		{
			return;
		}
		ParticleSystem.EmissionModule main1 = ps1.emission;
		main1.rate = new ParticleSystem.MinMaxCurve(50);
	}


	/// <summary>
	/// Same rule as CheckQiPaoZn, except the idle rate is a random constant between 20 and 40.
	/// </summary>
	void CheckQiPaoFe(LabObjectChem lab)
	{
		ParticleSystem ps1 = lab.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (lab.chemContainer.parentLabObj == null)
		{
			ps1.Stop();
			return;
		}
		if (!lab.chemContainer.isInParentLiquid)
		{
			ps1.Stop();
			return;
		}
		if (!ps1.isPlaying)
		{
			ps1.Play();
		}
		if (canLight)
		{
			return;
		}
		ParticleSystem.EmissionModule main1 = ps1.emission;
		main1.rate = new ParticleSystem.MinMaxCurve(20, 40);
	}


	/// <summary>
	/// Particles for these objects are never started here. They keep playing only while canLight is
	/// true and the object has at least one incoming link. In every other case they are stopped.
	/// </summary>
	void CheckQiPaoCu(LabObjectChem lab)
	{
		ParticleSystem ps1 = lab.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (canLight && lab.linkedBys.Count >= 1)
		{
			return;
		}
		if (ps1.isPlaying)
		{
			ps1.Stop();
		}
	}


	/// <summary>
	/// A pair is judged only when each object has exactly one incoming link. Otherwise the method
	/// returns without touching lights or particles. If a system is already playing, its rate is
	/// set now; if it is just being started, the rate is set on the next frame.
	/// </summary>
	void CheckCuFe(LabObjectChem labCu, LabObjectChem labFe)
	{
		ParticleSystem ps2 = labFe.gmeObj.GetComponentInChildren<ParticleSystem>();
		ParticleSystem ps1 = labCu.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (labCu.linkedBys.Count != 1 || labFe.linkedBys.Count != 1)
		{
			return;
		}
		_ = Lab3D.FindLabObjectByGuid(labCu.linkedBys[0].linkByGuid).gmeObj;
		_ = Lab3D.FindLabObjectByGuid(labFe.linkedBys[0].linkByGuid).gmeObj;

		// All four conditions must hold. If either object lacks a parent or is out of the liquid,
		// the else branch turns both lights off.
		if (labCu.chemContainer.parentLabObj != null && labFe.chemContainer.parentLabObj != null
			&& labCu.chemContainer.isInParentLiquid && labFe.chemContainer.isInParentLiquid)
		{
			if (ps1.isPlaying)
			{
				ParticleSystem.EmissionModule main1 = ps1.emission;
				main1.rate = new ParticleSystem.MinMaxCurve(20, 40);
			}
			else
			{
				ps1.Play();
			}

			if (ps2.isPlaying)
			{
				ParticleSystem.EmissionModule main2 = ps2.emission;
				main2.rate = new ParticleSystem.MinMaxCurve(5);
			}
			else
			{
				ps2.Play();
			}

			// This pair's light settings are intensity 1 and 1, with light2 range 0.1. The other
			// pairs use different values so the result can be told apart.
			light1.enabled = true;
			light1.intensity = 1f;
			light2.enabled = true;
			light2.intensity = 1f;
			light2.range = 0.1f;
			canLight = true;
		}
		else
		{
			if (ps1.isPlaying)
			{
				ps1.Stop();
			}
			light1.enabled = false;
			light2.enabled = false;
		}
	}


	/// <summary>
	/// Same structure as CheckCuFe. Rates are 50 and 10, and light2 is brighter (1.5) with range
	/// 0.2.
	/// </summary>
	void CheckCuZn(LabObjectChem labCu, LabObjectChem labZn)
	{
		ParticleSystem ps2 = labZn.gmeObj.GetComponentInChildren<ParticleSystem>();
		ParticleSystem ps1 = labCu.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (labCu.linkedBys.Count != 1 || labZn.linkedBys.Count != 1)
		{
			return;
		}
		_ = Lab3D.FindLabObjectByGuid(labCu.linkedBys[0].linkByGuid).gmeObj;
		_ = Lab3D.FindLabObjectByGuid(labZn.linkedBys[0].linkByGuid).gmeObj;

		if (labCu.chemContainer.parentLabObj != null && labZn.chemContainer.parentLabObj != null
			&& labCu.chemContainer.isInParentLiquid && labZn.chemContainer.isInParentLiquid)
		{
			if (ps1.isPlaying)
			{
				ParticleSystem.EmissionModule main1 = ps1.emission;
				main1.rate = new ParticleSystem.MinMaxCurve(50);
			}
			else
			{
				ps1.Play();
			}

			if (ps2.isPlaying)
			{
				ParticleSystem.EmissionModule main2 = ps2.emission;
				main2.rate = new ParticleSystem.MinMaxCurve(10);
			}
			else
			{
				ps2.Play();
			}

			light1.enabled = true;
			light1.intensity = 1f;
			light2.enabled = true;
			light2.intensity = 1.5f;
			light2.range = 0.2f;
			canLight = true;
		}
		else
		{
			if (ps1.isPlaying)
			{
				ps1.Stop();
			}
			light1.enabled = false;
			light2.enabled = false;
		}
	}

	/// <summary>
	/// Same structure as the other pair checks. Rates are 50 and 10 with the roles swapped, light1
	/// is 1.5, and light2 is 1.2 with range 0.2. The failure branch only switches the lights off.
	/// </summary>
	void CheckZnFe(LabObjectChem labZn, LabObjectChem labFe)
	{
		ParticleSystem ps2 = labFe.gmeObj.GetComponentInChildren<ParticleSystem>();
		ParticleSystem ps1 = labZn.gmeObj.GetComponentInChildren<ParticleSystem>();
		if (labFe.linkedBys.Count != 1 || labZn.linkedBys.Count != 1)
		{
			return;
		}
		_ = Lab3D.FindLabObjectByGuid(labFe.linkedBys[0].linkByGuid).gmeObj;
		_ = Lab3D.FindLabObjectByGuid(labZn.linkedBys[0].linkByGuid).gmeObj;

		if (labFe.chemContainer.parentLabObj != null && labZn.chemContainer.parentLabObj != null
			&& labFe.chemContainer.isInParentLiquid && labZn.chemContainer.isInParentLiquid)
		{
			if (ps2.isPlaying)
			{
				ParticleSystem.EmissionModule main2 = ps2.emission;
				main2.rate = new ParticleSystem.MinMaxCurve(50);
			}
			else
			{
				ps2.Play();
			}

			if (ps1.isPlaying)
			{
				ParticleSystem.EmissionModule main1 = ps1.emission;
				main1.rate = new ParticleSystem.MinMaxCurve(10);
			}
			else
			{
				ps1.Play();
			}

			light1.enabled = true;
			light1.intensity = 1.5f;
			light2.enabled = true;
			light2.intensity = 1.2f;
			light2.range = 0.2f;
			canLight = true;
		}
		else
		{
			light1.enabled = false;
			light2.enabled = false;
		}
	}


	/// <summary>
	/// Each clip needs at least two outgoing links. Otherwise canLight is cleared at once.
	/// </summary>
	void CheckLight()
	{
		if (labJiaZi1.linkedTos.Count <= 1 || labJiaZi2.linkedTos.Count <= 1)
		{
			canLight = false;
			return;
		}

		// Takes the first outgoing link of any type other than the excluded one. The `as` cast
		// yields null for objects that are not LabObjectChem.
		LabObjectChem lab1 = null;
		for (int tt = 0; tt < labJiaZi1.linkedTos.Count; tt++)
		{
			if (labJiaZi1.linkedTos[tt].linkType != KX0HrYNeb(2940))
			{
				lab1 = Lab3D.FindLabObjectByGuid(labJiaZi1.linkedTos[tt].guid) as LabObjectChem;
				break;
			}
		}

		LabObjectChem lab2 = null;
		for (int tt2 = 0; tt2 < labJiaZi2.linkedTos.Count; tt2++)
		{
			if (labJiaZi2.linkedTos[tt2].linkType != KX0HrYNeb(2940))
			{
				lab2 = Lab3D.FindLabObjectByGuid(labJiaZi2.linkedTos[tt2].guid) as LabObjectChem;
				break;
			}
		}

		// Both found objects must be LabObjectChem and must sit in liquid.
		if (lab1 == null || lab2 == null || !lab1.chemContainer.isInParentLiquid || !lab2.chemContainer.isInParentLiquid)
		{
			canLight = false;
			return;
		}

		// Both clips attached to the same object cannot light.
		if (lab1.gmeObj == lab2.gmeObj)
		{
			canLight = false;
			return;
		}

		// Two objects of the same kind also fail, for example lab1 == labCu with lab2 == labCu2.
		// For any other valid pair, canLight keeps the value the pair checks set.
		if ((lab1 == labCu && lab2 == labCu2) || (lab1 == labCu2 && lab2 == labCu)
			|| (lab1 == labFe && lab2 == labFe2) || (lab1 == labFe2 && lab2 == labFe)
			|| (lab1 == labZn && lab2 == labZn2) || (lab1 == labZn2 && lab2 == labZn))
		{
			canLight = false;
		}
	}


	/// <summary>
	/// A second press closes the display. Opening this one closes the other, so at most one is
	/// visible at a time.
	/// </summary>
	public void ShowDianZi()
	{
		if (isDianZi)
		{
			HideDianZi();
			return;
		}

		isDianZi = true;
		textDianZi.text = strHideE;
		gmeDianZi1.SetActive(true);
		gmeDianZi2.SetActive(true);
		HideDianLiu();

		// Without canLight the display is shown and then hidden again in the same call, so the
		// press has no visible effect.
		if (!canLight)
		{
			HideDianZi();
			return;
		}

		LabObjectChem lab1 = null;
		for (int tt = 0; tt < labJiaZi1.linkedTos.Count; tt++)
		{
			if (labJiaZi1.linkedTos[tt].linkType != KX0HrYNeb(2940))
			{
				lab1 = Lab3D.FindLabObjectByGuid(labJiaZi1.linkedTos[tt].guid) as LabObjectChem;
				break;
			}
		}

		LabObjectChem lab2 = null;
		for (int tt2 = 0; tt2 < labJiaZi2.linkedTos.Count; tt2++)
		{
			if (labJiaZi2.linkedTos[tt2].linkType != KX0HrYNeb(2940))
			{
				lab2 = Lab3D.FindLabObjectByGuid(labJiaZi2.linkedTos[tt2].guid) as LabObjectChem;
				break;
			}
		}

		SplineWalkerDistance[] j1 = gmeDianZi1.GetComponentsInChildren<SplineWalkerDistance>();
		SplineWalkerDistance[] j2 = gmeDianZi2.GetComponentsInChildren<SplineWalkerDistance>();

		// Direction depends on which kind of object sits on clip 1, and for the second prefix also
		// on clip 2. For example, if lab1 matches the first prefix, j1 walks backward and j2
		// forward. If no prefix matches, the walkers keep their previous direction.
		if (lab1.name.StartsWith(KX0HrYNeb(118546)))
		{
			for (int i = 0; i < j1.Length; i++)
			{
				j1[i].Forward = false;
			}
			for (int i = 0; i < j2.Length; i++)
			{
				j2[i].Forward = true;
			}
		}
		else if (lab1.name.StartsWith(KX0HrYNeb(118554)))
		{
			if (lab2.name.StartsWith(KX0HrYNeb(118546)))
			{
				for (int i = 0; i < j1.Length; i++)
				{
					j1[i].Forward = true;
				}
				for (int i = 0; i < j2.Length; i++)
				{
					j2[i].Forward = false;
				}
			}
			else
			{
				for (int i = 0; i < j1.Length; i++)
				{
					j1[i].Forward = false;
				}
				for (int i = 0; i < j2.Length; i++)
				{
					j2[i].Forward = true;
				}
			}
		}
		else if (lab1.name.StartsWith(KX0HrYNeb(98694)))
		{
			for (int i = 0; i < j1.Length; i++)
			{
				j1[i].Forward = true;
			}
			for (int i = 0; i < j2.Length; i++)
			{
				j2[i].Forward = false;
			}
		}
	}

	/// <summary>
	/// Resets the open flag and the label together. Update relies on the label to detect the open
	/// state.
	/// </summary>
	void HideDianZi()
	{
		isDianZi = false;
		textDianZi.text = strShowE;
		gmeDianZi1.SetActive(false);
		gmeDianZi2.SetActive(false);
	}

	/// <summary>
	/// Mirrors ShowDianZi: it toggles, closes the other display, and opens only while canLight is
	/// true.
	/// </summary>
	public void ShowDianLiu()
	{
		if (isDianLiu)
		{
			HideDianLiu();
			return;
		}

		isDianLiu = true;
		textDianLiu.text = strHideA;
		gmeDianLiu1.SetActive(true);
		gmeDianLiu2.SetActive(true);
		HideDianZi();

		if (!canLight)
		{
			HideDianLiu();
			return;
		}

		LabObjectChem lab1 = null;
		for (int f2 = 0; f2 < labJiaZi1.linkedTos.Count; f2++)
		{
			if (labJiaZi1.linkedTos[f2].linkType != KX0HrYNeb(2940))
			{
				lab1 = Lab3D.FindLabObjectByGuid(labJiaZi1.linkedTos[f2].guid) as LabObjectChem;
				break;
			}
		}

		LabObjectChem lab2 = null;
		for (int f3 = 0; f3 < labJiaZi2.linkedTos.Count; f3++)
		{
			if (labJiaZi2.linkedTos[f3].linkType != KX0HrYNeb(2940))
			{
				lab2 = Lab3D.FindLabObjectByGuid(labJiaZi2.linkedTos[f3].guid) as LabObjectChem;
				break;
			}
		}

		SplineWalkerDistance[] j1 = gmeDianLiu1.GetComponentsInChildren<SplineWalkerDistance>();
		SplineWalkerDistance[] j2 = gmeDianLiu2.GetComponentsInChildren<SplineWalkerDistance>();

		// For every case, the walker directions here are the reverse of those ShowDianZi sets for
		// the same objects. Each walker's first child is rotated to 90 degrees when moving forward
		// and -90 when moving backward, so the marker faces its travel direction.
		if (lab1.name.StartsWith(KX0HrYNeb(118546)))
		{
			for (int i = 0; i < j1.Length; i++)
			{
				j1[i].Forward = true;
				j1[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
			}
			for (int i = 0; i < j2.Length; i++)
			{
				j2[i].Forward = false;
				j2[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
			}
		}
		else if (lab1.name.StartsWith(KX0HrYNeb(118554)))
		{
			if (lab2.name.StartsWith(KX0HrYNeb(118546)))
			{
				for (int i = 0; i < j1.Length; i++)
				{
					j1[i].Forward = false;
					j1[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
				}
				for (int i = 0; i < j2.Length; i++)
				{
					j2[i].Forward = true;
					j2[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
				}
			}
			else
			{
				for (int i = 0; i < j1.Length; i++)
				{
					j1[i].Forward = true;
					j1[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
				}
				for (int i = 0; i < j2.Length; i++)
				{
					j2[i].Forward = false;
					j2[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
				}
			}
		}
		else if (lab1.name.StartsWith(KX0HrYNeb(98694)))
		{
			for (int i = 0; i < j1.Length; i++)
			{
				j1[i].Forward = false;
				j1[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
			}
			for (int i = 0; i < j2.Length; i++)
			{
				j2[i].Forward = true;
				j2[i].gameObject.transform.GetChild(0).localEulerAngles = new Vector3(90, 0, 0);
			}
		}
	}

	/// <summary>
	/// Also called from Update and ShowDianZi, so it must stay harmless when the display is already
	/// closed.
	/// </summary>
	void HideDianLiu()
	{
		isDianLiu = false;
		textDianLiu.text = strShowA;
		gmeDianLiu1.SetActive(false);
		gmeDianLiu2.SetActive(false);
	}
}
