/*
 * Registers the object as a LabObjectChem in Awake, with its name, starting transform, position
 * and rotation limits, collision box and a two-entry menu. Each frame Update then does several
 * jobs. It marks the container the object sits in as stirred while the object is dragged. It
 * recomputes the liquid volume and picks a body pose from the isYinLiu and isZhengFa flags, which
 * the trigger callbacks set and clear. It refills from the surrounding container, adjusts the
 * rigidbody, and runs the link updates. The trigger callbacks move liquid into other objects and
 * snap the object onto nearby colliders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Valve.VR;
using DG.Tweening;
using vJiGl01UUJfXfNWas3;

public partial class _BoLiBangC_S : MonoBehaviour
{
	/// <summary>
	/// The record built in Awake and added to Lab3D.labObjs; every later method reads the
	/// container, limits and links from it.
	/// </summary>
	private LabObjectChem labObj;

	private GameObject gmeBody;

	private GameObject gmeQDBottom;

	public GameObject gmeLiuShui;

	private GameObject gmeGuiTiPs;

	/// <summary>
	/// The previous frame's mouse coordinates, compared in Update to detect drag movement; Start
	/// seeds them so the first frame shows no movement.
	/// </summary>
	private float oldMouseX;

	private float oldMouseY;

	private bool isYinLiu;

	private Vector3 yinLiuPos;

	private bool isZhengFa;

	private Transform traLvZhiMain;

	private ParticleSystem psGuiTi;

	public LabObjectChem labFromChem;

	public GameObject gLvZhiBody;

	/// <summary>
	/// Stays true until the first drag, which turns the body upright once; while true, the pose
	/// branches in Update are skipped.
	/// </summary>
	private bool isFirstMove;

	private void Awake()
	{
		gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(49360));
		gmeQDBottom = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
		gmeGuiTiPs = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(83292));
		// ObjNameNO is post-incremented, so showName reuses it minus one: if it was 4, the name
		// gets 4, the counter becomes 5, and showName uses 5 - 1 = 4.
		base.gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(106370) + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32860) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(106394);
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// X and Z are kept 0.005 inside the desktop edges; the Y maximum sits 1001 above the
		// desktop, so height is effectively unbounded upward.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y + 1001f, Lab3D.labScene.desktopMax.z - 0.005f);
		// Rotation is pinned on X and Y, while Z is free.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(73928));
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount must match the length of both arrays below.
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
		labObj.labMenu.iMenuState[1] = 2;
		labObj.settingDialogName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		isFirstMove = true;
		labObj.chemContainer.isMiFeng = false;
		labObj.labRongQi.isTalmeRel = false;
		labObj.labRongQi.speedXiShuQD = 10000f;
		labObj.labRongQi.talmeRelPoint = UnityEngine.Vector3.zero;
		// Update divides by fMaxV when computing liquidV, so it must stay non-zero.
		labObj.chemContainer.fMaxV = 0.01f;
		psGuiTi = gmeGuiTiPs.GetComponent<ParticleSystem>();
		psGuiTi.Stop();
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity before Rotate applies eulerAngles0 as an absolute orientation
		// rather than adding it to the current one.
		labObj.gmeObj.transform.rotation = UnityEngine.Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Runs one frame immediately so volume, pose and links are correct before the first
		// regular Update.
		Update();
	}

	private void Update()
	{
		// "Dragged" means on the named layer with the mouse held down; the same test recurs below
		// and in the trigger callbacks.
		if (isFirstMove && base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			gmeBody.transform.localEulerAngles = new UnityEngine.Vector3(-90f, 0f, 0f);
			isFirstMove = false;
		}
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			// A move above 0.1 on either axis counts, e.g. mouseX going from 1.0 to 1.15 gives
			// 0.15.
			if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
			{
				LabObjectChem witchRongQiInWater2 = LabRongQi.WorldPositionInWitchRongQiInWater(base.gameObject.transform.position);
				if (witchRongQiInWater2 != null)
				{
					// The stirring flag is set on the surrounding container, not on this object.
					witchRongQiInWater2.labRongQi.isJiaoBan = true;
				}
			}
		}
		oldMouseX = Lab3D.mouseX;
		oldMouseY = Lab3D.mouseY;
		labObj.labRongQi.MixYeTi(labObj.chemContainer);
		// With no solid this equals the liquid volume; with liquid 0.02, solid 0.001 and fMaxV
		// 0.01, it is 0.02 + 0.001 * (2 * 1000000) = 2000.02.
		labObj.labRongQi.liquidV = labObj.chemContainer.all_yeti_tiji + labObj.chemContainer.all_guti_tiji * (labObj.chemContainer.all_yeti_tiji / labObj.chemContainer.fMaxV * 1000000f);
		labObj.chemContainer.liquidV = labObj.labRongQi.liquidV;
		if (labObj.labRongQi.liquidV < 0.0501)
		{
			gmeLiuShui.SetActive(false);
		}
		// The pose priority is isYinLiu first, then isZhengFa, then the default upright pose.
		if (!isFirstMove)
		{
			if (isYinLiu)
			{
				gmeQDBottom.GetComponent<Collider>().isTrigger = false;
				gmeBody.transform.localRotation = UnityEngine.Quaternion.Euler(-77f, -90f, 90f);
				base.gameObject.transform.position = yinLiuPos;
				gmeQDBottom.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 0f, 13f);
				gmeQDBottom.SetActive(true);
				labObj.labRongQi.isTalmeRel = true;
				// If the named child is inactive, the particles stop and any gZaZhis entry left
				// without a parent is reattached to gLvZhiBody; otherwise particles play only
				// while labFromChem holds solid.
				if (!Lab3D.GetChildGameObjectByName(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(106468)).activeInHierarchy)
				{
					psGuiTi.Stop();
					for (int i = 0; i < gLvZhiBody.GetComponent<ParticleTestSolid>().gZaZhis.Count; i++)
					{
						if (gLvZhiBody.GetComponent<ParticleTestSolid>().gZaZhis[i].transform.parent == null)
						{
							gLvZhiBody.GetComponent<ParticleTestSolid>().gZaZhis[i].transform.parent = gLvZhiBody.transform;
						}
					}
				}
				else if (labFromChem != null)
				{
					if (labFromChem.chemContainer.all_guti_tiji > 0f)
					{
						psGuiTi.Play();
					}
				}
				// This runs every frame while isYinLiu is set, after isTalmeRel is turned on.
				labObj.labRongQi.DealTalmeRel(labObj, 0f);
			}
			else if (isZhengFa)
			{
				// This tilts the body the other way from the isYinLiu pose; gmeQDBottom's active
				// state is left as it was.
				gmeBody.transform.localRotation = UnityEngine.Quaternion.Euler(-103f, -90f, 90f);
				gmeQDBottom.GetComponent<Collider>().isTrigger = false;
			}
			else
			{
				// Hides the bottom part, turns the relation off and makes its collider a trigger
				// again.
				gmeBody.transform.localRotation = UnityEngine.Quaternion.Euler(-90f, 0f, 0f);
				gmeQDBottom.SetActive(false);
				labObj.labRongQi.isTalmeRel = false;
				gmeQDBottom.GetComponent<Collider>().isTrigger = true;
			}
		}
		// When the liquid drops below 0.05, up to 0.05 is pulled from the surrounding container,
		// which is passed first; OnTriggerEnter uses the reverse order to give liquid away.
		if (labObj.chemContainer.all_yeti_tiji < 0.05f)
		{
			LabObjectChem witchRongQiInWater = LabRongQi.WorldPositionInWitchRongQiInWater(base.transform.position);
			if (witchRongQiInWater != null)
			{
				LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), witchRongQiInWater.chemContainer, labObj.chemContainer, 0.05f);
			}
		}
		// While dragged, physics is frozen with a zero velocity; otherwise the stored settings are
		// restored and only the vertical velocity is kept, so the object falls without sliding.
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new UnityEngine.Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new UnityEngine.Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Properties are published, links applied, the position snapped and clamped to limits,
		// then republished so linked objects see the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Requires more than 1E-05 of liquid; the other collider's parent must be a registered lab
		// object, which then receives 0.05 and has its first intDates entry set to 1.
		if (other.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854) && labObj.chemContainer.all_yeti_tiji > 1E-05)
		{
			LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
			if (labObjectChem != null)
			{
				LabRongQi.SendYaoPin(DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), labObj.chemContainer, labObjectChem.chemContainer, 0.05f);
				labObjectChem.intDates[0] = 1;
			}
		}
		if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38966)))
		{
			// Child index 1 is assumed to be the rotating part, so the child order in the prefab
			// matters.
			base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-86.5f, -90f, 90f);
		}
		else if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(41834)))
		{
			base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-77f, -90f, 90f);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854))
		{
			// Keeps the object at least 0.0001 above the other collider's origin.
			if (base.transform.position.y < other.transform.position.y)
			{
				base.transform.position = new UnityEngine.Vector3(base.transform.position.x, other.transform.position.y + 0.0001f, base.transform.position.z);
			}
			return;
		}
		if (other.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82556)))
		{
			isZhengFa = true;
			// The reference point is a sibling under the collider's parent; if it is missing, the
			// next line throws.
			Transform lowestPoint = other.transform.parent.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(91926));
			if (base.transform.position.y < lowestPoint.position.y)
			{
				base.transform.position = new UnityEngine.Vector3(base.transform.position.x, lowestPoint.position.y + 0.0001f, base.transform.position.z);
			}
			return;
		}
		if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38966)))
		{
			// Snapping happens only when the object is not being dragged, so the user can pull it
			// away.
			if (Lab3D.mouseState != MouseState.MouseDown || base.gameObject.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
			{
				base.transform.position = other.transform.position + new UnityEngine.Vector3(0.002f, 0.077f, 0f);
				base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-86.5f, -90f, 90f);
			}
		}
		else if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(41834)))
		{
			if (Lab3D.mouseState != MouseState.MouseDown || base.gameObject.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
			{
				// The offset is local to the collider's parent, so it follows that parent's
				// rotation and scale.
				base.transform.position = other.transform.parent.TransformPoint(new UnityEngine.Vector3(0.0233f, 0.039f, 0f));
				base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-77f, -90f, 90f);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Leaving a collider clears its flag, so Update falls back to the next pose; both snapped
		// cases restore the child to -90.
		if (other.name == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102))
		{
			isYinLiu = false;
		}
		else if (other.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(82556)))
		{
			isZhengFa = false;
		}
		if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(38966)))
		{
			base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-90f, -90f, 90f);
		}
		else if (other.gameObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(41834)))
		{
			base.transform.GetChild(1).eulerAngles = new UnityEngine.Vector3(-90f, -90f, 90f);
		}
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		// Copies the current position into each outgoing link so objects linked to this one can
		// follow it.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Skipped while dragged so links do not fight the user's drag.
		if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			return;
		}
		List<Lab3D.LinkedTo>.Enumerator linkedToEnumerator = labObj.linkedTos.GetEnumerator();
		try
		{
			while (linkedToEnumerator.MoveNext())
			{
				Lab3D.LinkedTo linkedTo = linkedToEnumerator.Current;
				// Other link types make the object kinematic and place it at the linked property
				// plus the stored offset; a Rigidbody is required here.
				if (linkedTo.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
					continue;
				}
				// The matching type applies only when the object is on the drag layer or has
				// exactly one link, and copies just the linked object's Z coordinate.
				if (labObj.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
				{
					continue;
				}
				UnityEngine.GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new UnityEngine.Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
		finally
		{
			((IDisposable)linkedToEnumerator).Dispose();
		}
	}
}
