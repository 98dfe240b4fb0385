/*
 * Registers this object with the Lab3D scene as a desk-bound lab object and, each frame, clamps
 * it, keeps its links in step and handles mouse dragging. When it touches an unparented collider
 * whose name starts with "Na", it holds that object just below itself and swaps bigNieZi for
 * smallNieZi. While holding, touching a "teSuJian" or "HuaiNa" collider, or finding a "teSuJian"
 * below it by raycast, tweens it over the target and starts MoveNieZi. MoveNieZi hands the held
 * object to the target and then sends this object away. The flags isHaveNa and isMove are shared
 * by OnTriggerEnter, Update and the coroutine.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 铁钉
/// </summary>
public class chm_gao_014_NieZi : MonoBehaviour {
	private LabObject labObj;
	public GameObject bigNieZi;
	public GameObject smallNieZi;
	private bool isHaveNa;
	private bool isMove;
	private GameObject NaParent;
	private GameObject Na;
	private Ray ray;
	private RaycastHit hit;
	void Awake () {
		labObj = new LabObject ();
		labObj.gmeObj = gameObject;
		// The counter is read and then incremented, so showName uses ObjNameNO - 1 to get the same
		// number: if ObjNameNO is 5, the name is "object5" and the counter becomes 6.
		gameObject.name = "object" + Lab3D.ObjNameNO++;
		labObj.name = gameObject.name;
		labObj.prefabName = "";
		labObj.showName = "爪钉" + (Lab3D.ObjNameNO - 1);
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.parentName = "";
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isRigidbody = false;

		labObj.isCastShadows = true;

		//和电脑显示区域有关的属性
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.005f,
			Lab3D.labScene.desktopMin.z + 0.04f);
		// Along x and z the upper bound is inset by the same 0.08 and 0.04 as the lower bound. The
		// upper y bound sits 2000 above the desktop, so only the floor limits height.
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000f,
			Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinEulerAngles = new Vector3 (0f, 0f, 0f);

		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = new Vector3 (0, 0, 0);

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		// Only the z Euler angle is left unlimited. The x and y angles are fixed.
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		Lab3D.AddTCBoxA (labObj, "小虫洞模拟盘");

		labObj.isMenuEnable = true;
		//主菜单的设置
		labObj.labMenu = new LabMenu ();
		// iCount and both arrays describe one menu entry and must stay the same length.
		labObj.labMenu.iCount = 1;
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.iMenuState [0] = 0;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.strMenu [0] = "打开窗口";
		labObj.labMenu.menuPosition = new Vector3 (30, 30, 0);

		labObj.settingDialogName = "";

		Lab3D.labObjs.Add (labObj);
	}

	void Start() {
		gameObject.transform.position = labObj.position0;
		gameObject.transform.rotation = Quaternion.identity;
		// The rotation is reset to identity before Rotate, so eulerAngles0 is applied absolutely
		// rather than added to the current rotation.
		gameObject.transform.Rotate (labObj.eulerAngles0);
		gameObject.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody) {
			gameObject.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			gameObject.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// Runs one Update pass at once, so clamping and linking hold before the first frame.
		Update ();
		//---计算射线
		ray = new Ray (transform.position, Vector3.down);
	}

	void Update() {
		if (isMove) {
			gameObject.layer = LayerMask.NameToLayer ("Default");
		}
		// Builds a mask of the "Na" layer and inverts it, so the raycast skips colliders on that
		// layer.
		int layerMask = 1 << LayerMask.NameToLayer ("Na");
		layerMask = ~layerMask;
		ray.origin = transform.position;
		if (Physics.Raycast (ray, out hit, 0.1f, layerMask)) {
			GameObject GradNaParent = Lab3D.GetRootGameObjectFormChild (hit.collider.gameObject, 1);
			if (gameObject.layer == LayerMask.NameToLayer ("QuanJingJingTu") && Lab3D.mouseState == MouseState.None) {
				if (GradNaParent.name.StartsWith ("teSuJian")) {
					// isMove is set before the path starts and stays true until MoveNieZi clears
					// it two seconds later. During that time isHaveNa is still true, so isMove is
					// checked to keep a later frame from starting the path and coroutine again.
					if (isHaveNa && !isMove) {
						isMove = true;
						ShowLine.IsResUse = true;
						gameObject.tag = "duang";
						Lab3D.UpdatePlayerAndPlayerControl ();
						NaParent = GradNaParent;
						Vector3[] waypoints = new Vector3[2];
						// The path first moves to 0.095 above the hit object at the current x and
						// z, then slides level to the hit object's x and z. For a hit at y 0.8,
						// both points sit at y 0.895.
						waypoints [0] = new Vector3 (transform.position.x, hit.transform.position.y + 0.095f, transform.position.z);
						waypoints [1] = new Vector3 (hit.transform.position.x, waypoints [0].y, hit.transform.position.z);
						gameObject.transform.DOPath (waypoints, 1f, PathType.Linear, PathMode.Full3D);
						StartCoroutine (MoveNieZi ());
					}
				}
			}
		}

		// While dragging on the QuanJingJingTu layer, the object is turned to z -90, its floor is
		// raised from +0.005 to +0.016, and its Rigidbody is stilled. Otherwise the stored physics
		// flags return and only vertical velocity is kept.
		if (gameObject.layer == LayerMask.NameToLayer ("QuanJingJingTu") && Lab3D.mouseState == MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.transform.localEulerAngles = new Vector3 (0, 0, -90);
				labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.016f,
					Lab3D.labScene.desktopMin.z + 0.04f);
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
		} else {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
			}
		}

		// Links are refreshed before and after clamping, so linked objects get the clamped
		// position.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

	public void UpdateLinkByPropertys() {

	}

	public void UpdateLinkToPropertys() {
		foreach (Lab3D.LinkToProperty lt in labObj.linkToPropertys) {
			lt.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Does nothing while the object is being dragged on the QuanJingJingTu layer.
	/// </summary>
	public void UpdateTransFormForLink() {
		if (gameObject.layer == LayerMask.NameToLayer ("QuanJingJingTu") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		foreach (Lab3D.LinkedTo lo in labObj.linkedTos) {
			// For other link types, the object becomes kinematic and follows the linked position
			// plus its offset. An "inQuanJingJingtu" link only aligns z, and only on that layer or
			// when it is the sole link.
			if (lo.linkType != "inQuanJingJingtu") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = lo.linkByProperty.position + lo.relativePosition;
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("QuanJingJingTu") || labObj.linkedTos.Count == 1) {
				GameObject qjjtu = Lab3D.FindLabObjectByGuid (lo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, qjjtu.transform.position.z);
			}
		}
	}


	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter (Collider other) {
		// A parent of null is required, so an object that is already held, or has been handed off,
		// is not picked up again.
		if (other.name.StartsWith ("Na") && other.transform.parent == null) {
			other.transform.SetParent (transform);
			other.transform.position = transform.position + new Vector3 (0, -0.012f, 0);
			Na = other.gameObject;
			Na.tag = "duang";
			isHaveNa = true;
			bigNieZi.SetActive (false);
			smallNieZi.SetActive (true);
			return;
		}
		if (other.name.StartsWith ("teSuJian") || other.name.StartsWith ("HuaiNa")) {
			if (isHaveNa) {
				isMove = true;
				ShowLine.IsResUse = true;
				gameObject.tag = "duang";
				Lab3D.UpdatePlayerAndPlayerControl ();
				if (other.name.StartsWith ("teSuJian")) {
					NaParent = other.gameObject;
				} else {
					// For a "HuaiNa" collider, the held object goes to that collider's parent.
					NaParent = other.transform.parent.gameObject;
				}
				Vector3[] waypoints = new Vector3[2];
				waypoints [0] = new Vector3 (transform.position.x, other.transform.position.y + 0.095f, transform.position.z);
				waypoints [1] = new Vector3 (other.transform.position.x, waypoints [0].y, other.transform.position.z);
				gameObject.transform.DOPath (waypoints, 1f, PathType.Linear, PathMode.Full3D);
				StartCoroutine (MoveNieZi ());
			}
		}
	}

	/// <summary>
	/// The 2-second wait outlasts the 1-second path. The 0.5-second drop of 0.045 ends before the
	/// final wait is over, and then the object is moved out to y 1000.
	/// </summary>
	IEnumerator MoveNieZi() {
		yield return new WaitForSeconds (2f);
		Na.transform.parent = NaParent.transform;
		isMove = false;
		isHaveNa = false;
		Na.transform.DOMove (Na.transform.position + Vector3.down * 0.045f, 0.5f);
		bigNieZi.SetActive (true);
		smallNieZi.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		transform.position = new Vector3 (0, 1000, 0);
	}
}
