/*
 * Drives a lab object that takes K objects one at a time out of the gmeGuangKouPing container and
 * sets them down on a Slide_Point, the desktop or a chm_gao_039_NieZiJia holder. Awake registers a
 * LabObject with Lab3D. Start restores the saved transform and finds the container's chemistry
 * record. Update raycasts down from rayPoint each frame to decide where a held K is released, and
 * the trigger callbacks start pickups and some placements. Each transfer is a DOTween move plus a
 * timed coroutine (waitForK, PutDown, CaShiK) that reparents K. isMove is set when a pickup or
 * holder sequence starts and is cleared when any sequence finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
///		镊子（对应卡片：chm_gao_037）
/// </summary>
public class chm_gao_037_NieZi : MonoBehaviour {

	private LabObject labObj;
	public GameObject gmeGuangKouPing;
	private LabObjectChem labGuangKouPing;
	public GameObject bigNieZi;
	public GameObject smallNieZi;
	/// <summary>
	/// Pool of K objects handed out in order by waitForK; i is the index of the next one to hand
	/// out.
	/// </summary>
	public GameObject[] Ks;
	private int i;
	/// <summary>
	/// Starts false and is set by the first drag with the mouse held down; pickup from the
	/// container in OnTriggerEnter needs it.
	/// </summary>
	private bool canGetK;
	[HideInInspector]
	public bool isHaveK;
	/// <summary>
	/// Busy flag: while true, Update moves this object to the Default layer, and new holder or
	/// loose-K pickups are refused.
	/// </summary>
	private bool isMove;
	private bool changeColor;
	private float timer;
	private GameObject KParent;
	private GameObject K;
	private GameObject rayPoint;
	private string strHint;
	private Ray ray;
	private RaycastHit hit;
	private Animator animator;
	private Material material;

	/// <summary>
	///		一些默认属性等
	/// </summary>
	void Awake() {
		// rayPoint is the origin of the downward raycast in Update, so the prefab must have a
		// child with this name.
		this.rayPoint = Lab3D.GetChildGameObjectByName(this.gameObject, "rayPoint");

		// ObjNameNO is post-incremented, so with a counter of 5 the name ends in 5 and the counter
		// becomes 6; showName below subtracts 1 to reuse the same 5.
		this.gameObject.name = "chm_gao_037_NieZi" + Lab3D.ObjNameNO++;

		labObj = new LabObject();

		labObj.gmeObj = this.gameObject;

		labObj.name = this.gameObject.name;

		labObj.showName = "container" + (Lab3D.ObjNameNO - 1);

		labObj.parentName = "";

		labObj.prefabName = "";

		labObj.position0 = this.transform.position;

		labObj.eulerAngles0 = this.transform.eulerAngles;

		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true;

		labObj.isRigidbody = false;

		//限制随机出现坐标0-不限制  1-限制
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Keeps the object 0.08 inside the desktop on x and 0.04 on z; the y range is effectively
		// open above. Update raises the lower y bound once dragging starts.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f,
		                        	          Lab3D.labScene.desktopMin.y + 0.001f,
		                        	          Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f,
		                        	          Lab3D.labScene.desktopMax.y + 2000f,
		                        	          Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3(0f, 0f, 0f);

		// The string must equal the Name column in languages.csv, as the existing note says.
		Lab3D.AddTCBoxA(labObj, "箱子夹型0~1.5mL"); //屏幕上显示的文字与languages.csv中的Name同

		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu[0] = "倒出";
		labObj.labMenu.iMenuState[0] = 0;

		labObj.settingDialogName = "";

		Lab3D.labObjs.Add(labObj);
	}

	/// <summary>
	///		一些特定属性等，读档时更新
	/// </summary>
	void Start() {

		// Throws KeyNotFoundException if the language table has no entry for this key.
		strHint = Lab3D.languagesDic["chm_gao_037_ChangJingHint"];

		// If the matching LabObject is not a LabObjectChem, the as cast leaves labGuangKouPing
		// null, and waitForK later dereferences it.
		foreach (LabObject labObject in Lab3D.labObjs) {
			if (labObject.gmeObj == gmeGuangKouPing) {
				this.labGuangKouPing = labObject as LabObjectChem;
			}

		}

		// Rotation is rebuilt from identity and eulerAngles0 so that a loaded save replaces the
		// prefab's own rotation.
		this.gameObject.transform.position = labObj.position0;
		this.gameObject.transform.rotation = Quaternion.identity;
		this.gameObject.transform.Rotate(labObj.eulerAngles0);
		this.gameObject.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			this.gameObject.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			this.gameObject.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();

		UpdateLinkToPropertys();

		// One manual Update applies the link, clamp and raycast logic before the first rendered
		// frame.
		Update();
	}

	/// <summary>
	///		常驻
	/// </summary>
	void Update() {
		if (isMove) {
			this.gameObject.layer = LayerMask.NameToLayer("Default");

			if ((ShowLine.UseObj == this.gameObject)) {
				ShowLine.IsResUse = true;
			}
		}

		// Color.Lerp clamps t, so the tint reaches its target after 5 seconds of changeColor and
		// then holds.
		if ((bool)this.material && this.changeColor) {
			this.timer += Time.deltaTime;
			this.material.color = Color.Lerp(Color.white, new Color(0.7490196f, 0.7490196f, 0.7176471f, 1f), this.timer / 5f);
		}

		this.ray.origin = this.rayPoint.transform.position;
		this.ray.direction = Vector3.down;

		// Casts 0.2 units straight down and ignores the MoveObject layer; the hit's root object
		// decides where a held K is released.
		if (Physics.Raycast(this.ray, out this.hit, 0.2f, ~(1 << LayerMask.NameToLayer("MoveObject")))) {
			GameObject hitRoot = Lab3D.GetRootGameObjectFormChild(this.hit.collider.gameObject, 1);

			// Releases happen only after the mouse is let go while a K is held.
			if ((this.K != null) && this.isHaveK && Lab3D.mouseState == MouseState.None) {
				if (hitRoot.name.StartsWith("Slide_Point")) {
					this.isHaveK = false;
					this.KParent = hitRoot;

					// Slide_Point and Desktop use different hover heights (0.02 and 0.04) and x
					// offsets for PutDown, which leaves K at local x 0.003 + xOffset, giving
					// -0.001 on a slide and 0.003 on the desktop.
					transform.DOMove(new Vector3(hitRoot.transform.position.x, hitRoot.transform.position.y + 0.02f, hitRoot.transform.position.z), 1f);

					StartCoroutine(PutDown(-0.004f));
				} else if (hitRoot.name.StartsWith("Desktop")) {
					this.isHaveK = false;
					this.KParent = hitRoot;

					transform.DOMove(new Vector3(hitRoot.transform.position.x, hitRoot.transform.position.y + 0.04f, hitRoot.transform.position.z), 1f);

					StartCoroutine(PutDown(0f));
				} else if (hitRoot.name.StartsWith("chm_gao_039_NieZiJia")) {
					// A K already marked isCaShi is not put into a holder again.
					if (!this.K.GetComponent<chm_gao_037_K>().isCaShi && !this.isMove) {
						this.isMove = true;
						this.KParent = hitRoot;

						transform.DOMove(new Vector3(hitRoot.transform.position.x, hitRoot.transform.position.y + 0.02f, hitRoot.transform.position.z), 1f);

						this.animator = hitRoot.GetComponent<Animator>();
						this.material = hitRoot.GetComponentInChildren<SkinnedMeshRenderer>().material;
						this.StartCoroutine(CaShiK());
					}
				}
			}
		}

		// While dragged with the mouse down, the object turns to -90 degrees about z, floats
		// without gravity, and has its velocity zeroed so physics does not fight the drag.
		if ((this.gameObject.layer == LayerMask.NameToLayer("Drag")) && Lab3D.mouseState == MouseState.MouseDown) {
			if ((this.labObj.gmeObj.GetComponent<Rigidbody>() != null)) {
				this.canGetK = true;

				labObj.gmeObj.transform.localEulerAngles = new Vector3(0f, 0f, -90f);

				this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f,
				                        	               Lab3D.labScene.desktopMin.y + 0.016f,
				                        	               Lab3D.labScene.desktopMin.z + 0.04f);

				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();

				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}

		} else if ((this.labObj.gmeObj.GetComponent<Rigidbody>() != null)) {
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// The link properties are refreshed both before and after positions are moved by links and
		// clamped, so linked objects see the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	/// <summary>
	/// Runs after OnTriggerEnter has snapped this object into the container: waits 1 s, attaches
	/// the next K from Ks, lifts by 0.1 over 1 s and takes 1 mL of the named reagent from the
	/// container.
	/// </summary>
	IEnumerator waitForK() {
		yield return new WaitForSeconds(1.0f);

		this.K = this.Ks[this.i];
		this.i = (this.i + 1);
		this.K.transform.SetParent(transform);
		this.K.transform.localPosition = new Vector3(0.01f, 0f, 0f);

		transform.DOMove(transform.position + new Vector3(0f, 0.1f, 0f), 1f);

		this.labGuangKouPing.chemContainer.AddYP_By_ml("chm_gao_037_JieJingRodKY", -1f);

		// The wait outlasts the 1 s lift tween, so isMove clears only after the motion ends.
		yield return new WaitForSeconds(1.2f);

		this.isMove = false;

		this.changeColor = false;

	}

	public void UpdateLinkByPropertys() {
	}

	/// <summary>
	///		更新属性值到linkTo中
	/// </summary>
	public void UpdateLinkToPropertys() {
		// Each linked object reads this object's world position from its LinkToProperty.
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys) {
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	///		根据LinkedBy相对位置等信息更新LinkedBy对象坐标
	/// </summary>
	public void UpdateTransFormForLink() {
		GameObject linkedObj = null;

		// Links are not applied while the user drags with the mouse down, so the drag position
		// wins.
		if (this.gameObject.layer == LayerMask.NameToLayer("Drag") && Lab3D.mouseState == MouseState.MouseDown) return;

		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// A correlation link only takes the linked object's z, and only while dragging or when
			// it is the only link; any other link type makes this object kinematic and pins it at
			// the link offset.
			if (linkedTo.linkType == "correlation") {
				if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("Drag") || this.labObj.linkedTos.Count == 1) {
					linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					this.labObj.gmeObj.transform.position =
			new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, linkedObj.transform.position.z); //z轴方向上的位移与correlation耦合
				}
			} else {
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}

		}

	} 
	private void OnTriggerEnter(Collider other) {
		// Pickup needs this exact container with nothing linked to it, no K in hand, a prior drag,
		// and K left in the pool; with i equal to Ks.Length it stops.
		if ((other.gameObject == this.gmeGuangKouPing)
		  && (this.labGuangKouPing.linkedBys.Count == 0)
		  && !this.isHaveK
		  && this.canGetK
		  && (this.i < this.Ks.Length)) {
			if (other.gameObject.layer != LayerMask.NameToLayer("Drag")) {
				this.isHaveK = true;
				isMove = true;                                  //检测到镊子触摸到对象，激活！

				if ((ShowLine.UseObj == this.gameObject)) {
					ShowLine.IsResUse = true;
				}

				// Snaps to the container's bounding box child, then sinks 0.03 before waitForK
				// attaches a K.
				transform.position = Lab3D.GetChildGameObjectByName(this.gmeGuangKouPing, "boundingBox@sx_chm_gao_037_GuangKouPing").transform.position;
				transform.DOMove(transform.position - new Vector3(0f, 0.03f, 0f), 1f);
				StartCoroutine(waitForK());
			}

		} else if (other.name.StartsWith("chm_gao_039_NieZiJia")
		  && this.isHaveK
		  && !this.K.GetComponent<chm_gao_037_K>().isCaShi
		  && !this.isMove) {
			this.isMove = true;
			this.KParent = other.gameObject;
			transform.DOMove(new Vector3(other.transform.position.x, other.transform.position.y + 0.02f, other.transform.position.z), 1f);
			this.animator = other.GetComponent<Animator>();
			this.material = other.GetComponentInChildren<SkinnedMeshRenderer>().material;
			this.StartCoroutine(CaShiK());
		}

		// A loose K collider named with Trigger is picked up directly; for a parented one this
		// reads chm_gao_037_K from the collider, which it must therefore carry.
		if (other.name.StartsWith("Trigger")) {
			if (!this.isHaveK && !isMove) {
				if ((other.transform.parent == null) || !other.GetComponent<chm_gao_037_K>().isCaShi) {
					other.transform.SetParent(transform);
					other.transform.localPosition = new Vector3(0.013f, 0f, 0f);
					this.K = other.gameObject;
					this.isHaveK = true;
				}
			}
		}
	}
	/// <summary>
	/// While dragged with the mouse released, touching a Slide_Point drops the held K, the same as
	/// the raycast path in Update.
	/// </summary>
	private void OnTriggerStay(Collider other) {
		if ((this.gameObject.layer == LayerMask.NameToLayer("Drag"))) {
			if (Lab3D.mouseState == MouseState.None) {
				if (other.name.StartsWith("Slide_Point")) {
					if ((this.K != null) && this.isHaveK) {
						this.isHaveK = false;
						this.KParent = other.gameObject;
						transform.DOMove(new Vector3(other.transform.position.x, other.transform.position.y + 0.02f, other.transform.position.z), 1f);
						StartCoroutine(PutDown(-0.004f));
					} 
				}
			}
		}
	}
	/// <summary>
	/// xOffset shifts K's final local x on KParent; after 1.5 s the object is lifted to 0.05 above
	/// KParent, and after another 1 s it warns if K is not yet isCaShi.
	/// </summary>
	IEnumerator PutDown(float xOffset) {
		yield return new WaitForSeconds(1.5f);

		this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.KParent.transform.position.y + 0.05f, this.gameObject.transform.position.z);

		this.K.transform.SetParent(this.KParent.transform);
		this.K.transform.localPosition = new Vector3(0.003f + xOffset, 0.008f, 0f);

		yield return new WaitForSeconds(1.0f);

		if (!this.K.GetComponent<chm_gao_037_K>().isCaShi) {
			WaringMessage._instance.ShowWarningMesssage(this.strHint, 0, 2f);
		}

		this.isMove = false;

	}

	/// <summary>
	/// Hands K to the holder, rises 0.04, then plays the holder animation and tints its material
	/// for 2 s before K is detached and marked isCaShi.
	/// </summary>
	IEnumerator CaShiK() {
		yield return new WaitForSeconds(1.0f);

		this.K.transform.SetParent(this.KParent.transform);
		this.K.transform.localPosition = new Vector3(0f, 0.08f, 0f);

		this.isHaveK = false;

		transform.DOMove(transform.position + new Vector3(0f, 0.04f, 0f), 1f);

		yield return new WaitForSeconds(1.2f);

		// Without an Animator on the holder, K stays parented there, isMove stays true, and
		// isCaShi is never set.
		if ((this.animator != null)) {
			this.animator.SetFloat("startCaShiK", 1f);

			this.changeColor = true;

			yield return new WaitForSeconds(2.0f);

			this.isMove = false;

			this.K.transform.parent = null;

			this.K.GetComponent<chm_gao_037_K>().isCaShi = true;

			this.animator.SetFloat("startCaShiK", 0f);

			// Restarting the state at time 0 and calling Update(0) puts the holder back to its
			// start pose in the same frame.
			this.animator.Play("biaoben Layer.pike_h", 0, 0.0f);

			this.animator.Update(0f);
		}
	}
}
