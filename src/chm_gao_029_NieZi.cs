/*
 * Registers a draggable lab object with Lab3D and carries one other object from pickup to a
 * target. Awake fills a LabObject with position limits and a one-entry menu. Each frame, Update
 * clamps the object, steers its Rigidbody while the mouse is down, and follows its links.
 * OnTriggerEnter picks up an unparented "ZhiTiao" object and stores it in Na; while holding, a
 * trigger on a matching root starts a DOTween path. PutDownZhiTiao then hands the held object to
 * that root, and tn ends the move.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class chm_gao_029_NieZi : MonoBehaviour
{
	private LabObject labObj;

	public GameObject bigNieZi;

	public GameObject smallNieZi;

	private bool isHaveNa;

	private bool isMove;

	private GameObject Na;

	private bool isFirstChose;

	private Ray ray;

	private RaycastHit hit;

	private LabObject labObject;

	private GameObject go;

	private void Awake()
	{
		base.gameObject.name = Program.SealString(97810) + Lab3D.ObjNameNO++;
		this.labObj = new LabObject();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = Program.SealString(109834) + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.prefabName = "";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// X is inset 0.08 and Z 0.04 from each desktop edge. Y runs from 0.005 to 2000 above the
		// desktop.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.04f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000f, Lab3D.labScene.desktopMax.z - 0.04f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 180f, 0f);
		this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinVelocity = Vector3.zero;
		Lab3D.AddTCBoxA(this.labObj, Program.SealString(18618));
		this.labObj.isMenuEnable = true;
		this.labObj.labMenu = new LabMenu();
		// A single-entry menu whose entry starts in state 0.
		this.labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		this.labObj.labMenu.iCount = 1;
		this.labObj.labMenu.strMenu = new string[1];
		this.labObj.labMenu.iMenuState = new int[1];
		this.labObj.labMenu.strMenu[0] = Program.SealString(19370);
		this.labObj.labMenu.iMenuState[0] = 0;
		this.labObj.settingDialogName = "";
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		// Rotation is reset to identity before Rotate, so the final orientation equals the one
		// captured in Awake rather than adding to it.
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		// Awake sets isRigidbody false, so this block is skipped unless the flag changes in
		// between.
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// Running one Update here clamps the object and refreshes its links before the first
		// frame.
		this.Update();
	}

	private void Update()
	{
		// While a path runs, this object and go are both forced onto one named layer each frame.
		// go is assigned in OnTriggerEnter before isMove becomes true.
		if (this.isMove)
		{
			base.gameObject.layer = LayerMask.NameToLayer(Program.SealString(2870));
			this.go.layer = LayerMask.NameToLayer(Program.SealString(2870));
			if (ShowLine.UseObj != null)
			{
				ShowLine.IsResUse = true;
			}
		}
		this.ray.origin = base.transform.position;
		this.ray.direction = Vector3.down;
		// The mask is inverted, so the 0.02-long downward ray hits every layer except the named
		// one.
		int layerMask = 1 << LayerMask.NameToLayer(Program.SealString(109774));
		layerMask = ~layerMask;
		if (Physics.Raycast(this.ray, out this.hit, 0.02f, layerMask))
		{
			GameObject rootObject = Lab3D.GetRootGameObjectFormChild(this.hit.collider.gameObject, 1);
			LabObjectChem labObjectChem = null;
			if (rootObject.name.StartsWith(Program.SealString(21866)))
			{
				// Linear search for the LabObject owning the hit root. The cast yields null for
				// any entry that is not a LabObjectChem.
				for (int i = 0; i < Lab3D.labObjs.Count; i++)
				{
					if (Lab3D.labObjs[i].gmeObj == rootObject)
					{
						labObjectChem = Lab3D.labObjs[i] as LabObjectChem;
						break;
					}
				}
			}
			if (labObjectChem != null && (labObjectChem.chemContainer.GetYPIndex(Program.SealString(93170)) != -1 || labObjectChem.chemContainer.GetYPIndex(Program.SealString(65210)) != -1) && this.isHaveNa)
			{
				base.gameObject.transform.position = new Vector3(labObjectChem.gmeObj.transform.position.x, base.gameObject.transform.position.y, base.gameObject.transform.position.z);
				// Na is reparented under the container and tweened over 0.5 s to 0.006 above its
				// origin. The object itself is then parked at (0, 1000, 0).
				this.Na.transform.parent = labObjectChem.gmeObj.transform;
				iTween.MoveTo(this.Na, new Vector3(labObjectChem.gmeObj.transform.position.x, labObjectChem.gmeObj.transform.position.y + 0.006f, labObjectChem.gmeObj.transform.position.z), 0.5f);
				base.gameObject.transform.position = new Vector3(0f, 1000f, 0f);
			}
		}
		// While on this layer with the mouse down, the body is tilted to Z -90 and its velocity
		// zeroed with gravity off. From then on min Y is 0.016, not the 0.005 set in Awake.
		if (base.gameObject.layer == LayerMask.NameToLayer(Program.SealString(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
				this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.016f, Lab3D.labScene.desktopMin.z + 0.04f);
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// Otherwise gravity and kinematic come back from labObj, and only vertical velocity is
			// kept, so the object drops straight down.
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Links are refreshed before and after clamping, so linked objects read the clamped
		// position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			// Publishes the current world position for objects linked to this one.
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Link-following is skipped during a drag so the mouse keeps control.
		if (base.gameObject.layer == LayerMask.NameToLayer(Program.SealString(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// Links of any other type pin the object kinematically at the linked position plus its
			// stored offset.
			if (linkedTo.linkType != Program.SealString(2940))
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer(Program.SealString(2812)) || this.labObj.linkedTos.Count == 1)
			{
				GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.name.StartsWith("ZhiTiao") && other.transform.parent == null)
		{
			this.labObject = Lab3D.FindLabObjectByGameObject(other.gameObject);
			this.labObject.isUseGravity = false;
			// The held object becomes a trigger, presumably so it does not collide while carried,
			// and sits 0.01 along local X.
			other.GetComponent<BoxCollider>().isTrigger = true;
			other.transform.SetParent(base.transform);
			other.transform.localPosition = new Vector3(0.01f, 0f, 0f);
			this.Na = other.gameObject;
			this.isHaveNa = true;
			this.bigNieZi.SetActive(false);
			this.smallNieZi.SetActive(true);
			return;
		}
		// A drop target is only considered while something is held.
		if (!this.isHaveNa)
		{
			return;
		}
		this.go = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
		// The isMove guard stops a second path from starting mid-flight.
		if (this.go.name.StartsWith(Program.SealString(63920)) && !this.isMove)
		{
			this.isMove = true;
			Vector3[] path = new Vector3[3];
			// The first point keeps the tweezers' current depth; the rest take the target's depth.
			path[0] = new Vector3(base.transform.position.x, this.go.transform.position.y + 0.1f, base.transform.position.z);
			// With the target at (1, 0.8, 2), the path goes over to (1, 0.9, 2), then down to (1,
			// 0.84, 2) across 1.5 s, linear.
			path[1] = new Vector3(this.go.transform.position.x, this.go.transform.position.y + 0.1f, this.go.transform.position.z);
			path[2] = new Vector3(this.go.transform.position.x, this.go.transform.position.y + 0.04f, this.go.transform.position.z);
			base.transform.DOPath(path, 1.5f, PathType.Linear, PathMode.Full3D, 10, null).OnComplete(new TweenCallback(this.PutDownZhiTiao));
			// The named child's local X is tweened to the target's world X minus 0.045 over 0.5 s.
			Lab3D.GetChildGameObjectByName(this.go, Program.SealString(39408)).transform.DOLocalMoveX(this.go.transform.position.x - 0.045f, 0.5f, false);
		}
	}

	private void PutDownZhiTiao()
	{
		// Reverses the pickup: gravity returns, the collider becomes solid, and the object is
		// parented to go. Clearing isHaveNa stops further drop triggers until a new pickup.
		this.labObject.isUseGravity = true;
		this.labObject.gmeObj.GetComponent<BoxCollider>().isTrigger = false;
		this.labObject.gmeObj.transform.parent = this.go.transform;
		this.isHaveNa = false;
		// The object rises to 0.1 above the target over 0.5 s before tn runs.
		base.transform.DOMoveY(this.go.transform.position.y + 0.1f, 0.5f, false).OnComplete(new TweenCallback(this.tn));
	}

	private void tn()
	{
		// Clearing isMove ends the layer forcing in Update and allows another path.
		this.isMove = false;
	}
}
