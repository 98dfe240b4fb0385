/*
 * Sets up one lab object and keeps it updated every frame. In Awake it fills a LabObjectChem
 * record with a name, a snapshot of its transform, and position, rotation and velocity limits,
 * then registers it with Lab3D. Start restores the transform from that snapshot, clamps it, and
 * runs one Update straight away. Each Update changes the rigidbody depending on whether the object
 * is on a named layer while the mouse is down. It then syncs and follows links and clamps again.
 * OnTriggerStay animates the texture tiling of the top surface while the object stays in contact
 * with two named colliders.
 */
using UnityEngine;

public partial class KITestPaper : MonoBehaviour {

	private LabObjectChem labObj;

	/// <summary>
	/// Every layer, collider and texture-property name in this class comes from this helper, so
	/// none of those names are literals.
	/// </summary>
	static string ADFV(string data, string key) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(data); }

	public GameObject gmeSurfaceTop;
	public GameObject gmeSurfaceTop2;
	public GameObject gmeSurfaceBottom;
	public GameObject gmeTestPaper;

	[HideInInspector]
	public bool canChangeColor;

	/// <summary>
	/// Renderer.material returns an instance owned by that renderer, so the tiling changes below
	/// affect only this object's surfaces.
	/// </summary>
	Material dotMaterialTop;
	Material dotMaterialTop2;
	Material dotMaterialBottom;

	float oldMouseX = 0f;
	float oldMouseY = 0f;
	/// <summary>
	/// Starts at 0 and only decreases during trigger contact, first slowly down to -3, then faster
	/// down to -15.
	/// </summary>
	float tillingY = 0f;
	float tillingY2 = 0f;

	void Awake(){
		
		//获取材质球
		dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		dotMaterialTop2 = gmeSurfaceTop2.GetComponent<MeshRenderer> ().material;
		dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;

		// The counter is read first and then incremented. If it is 5, the name ends in 5 and the
		// counter becomes 6.
		this.gameObject.name = ADFV ("0A1C1A19080B311B000D1A3C08010006011A0C0E0B08", "8feeb099ccd54af28b8d42c6c166fd8b") + Lab3D.ObjNameNO++;

		//实例化labObj
		labObj = new LabObjectChem();
		//设置游戏物体
		labObj.gmeObj = this.gameObject;

		//参数
		labObj.name = this.gameObject.name;
		// Subtracting 1 gets back the number used in the name just above (6 - 1 = 5), so both
		// names carry the same number.
		labObj.showName = ADFV ("0114160F1D455F52584C5F4F4E574F", "0eb4f912e789508d99926853be9e10ba") + (Lab3D.ObjNameNO-1);
        labObj.parentName = ADFV ("", "14091b3faedd4165bfd2c2437c985a72");
		labObj.prefabName = ADFV ("", "a797d875eb4f45509c62bc6294e3b63a");
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		//限制 位置类型 0：无 1：中间值 2：最大最小值
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;	//控制物体table桌面上方移动时不被丢落
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		// X and Z are pulled in 0.005 from each desktop edge, and the minimum Y is left at desktop
		// height until Update raises it.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);

		//限制绕轴线0:无 1:绕轴线无限旋转 2:绕轴线带范围旋转
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;	//绕轴线0:无 1：无限旋转  2：范围约束
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0, 90f, 90f);

		//限制 速度类型 0：无 1：只增不减 2：只减不增
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;

		Lab3D.AddTCBoxA (labObj, "KITestPaper");
		//添加一个新物体
		Lab3D.labObjs.Add(labObj);
	}

	void Start(){

		// Rotation is reset to identity first, so Rotate applies the stored angles absolutely and
		// does not add them to the current rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Awake sets isRigidbody to false, so this block runs only if something changes it between
		// Awake and Start.
		if (labObj.isRigidbody) {
			//修正物理属性
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		//修正位置
		Lab3D.FixPosition (labObj);
		//修正速度
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		// Calling Update here runs the layer checks, link syncing and clamping once during Start.
		Update ();
	}

    void Update() {

		// This runs only once: the first frame on the named layer fixes Z rotation, so limitEZType
		// is no longer NONE afterward. It also raises the minimum Y by 0.005.
		if (labObj.limitEZType == ConstLimit.LIMIT_NONE && this.gameObject.layer == LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad"))) {
			labObj.limitEZType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.005f);
		}

		if (this.gameObject.layer == LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad")) && Lab3D.mouseState == MouseState.MouseDown) {

			// Awake declares no rigidbody, so every access to one is guarded.
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				// While held, the body is put to sleep with gravity off and zero velocity, so
				// physics does not fight the drag.
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}

		}else {

			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp();

				//取消竖着时上落的动量 vy
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
			}
		}

		// Order matters here: publish this object's position, push it to linked objects, follow
		// this object's own links, clamp, and then publish again so the link entries hold the
		// clamped position.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		Lab3D.UpdateLinkTos (labObj);

		UpdateTransFormForLink ();

		//修正位置
		Lab3D.FixPosition (labObj);
		//修正速度
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

  	//更新物理属性
	public void UpdateLinkByPropertys(){

	}

	//更新Link属性
	public void UpdateLinkToPropertys(){
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			// Each entry receives the current world position, overwriting the previous frame's
			// value.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	//更新连接的变换
	public void UpdateTransFormForLink () {

		// Links are ignored while the object is being held, so dragging is not overridden.
		if (this.gameObject.layer == LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad")) &&
			Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {

			// For links of any type other than the named one, the object becomes kinematic and is
			// placed at the linked position plus the stored offset.
			if (linkedTo.linkType != ADFV ("2529", "eebad7a6cbcb4f30ce62")) {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// A link of the named type acts only when the object is on the named layer or has
			// exactly one link.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer (ADFV ("341E0B0F17101E0E0B271611131A180C", "b03556ba3af7481dbb1c8ee91bc340ad")) &&
				labObj.linkedTos.Count != 1) {
				continue;
			}

			GameObject gmeTemp = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;

			// Only Z is copied from the linked object, and X and Y stay as they are.
			labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTemp.transform.position.z);
		}
	}

    void OnTriggerStay(Collider other) {

		// Inside physics callbacks Time.deltaTime equals the fixed step. At 0.02 the slow phase
		// subtracts 0.002 per step, so reaching -3 takes 1500 steps (30 s), and the fast phase
		// from -3 to -15 takes 12 s more.
		if (other.name == ADFV ("202530001D12204B5353", "7bc88137fdc04d6c9ee5e0dfb58a1fbf")) {
			if (canChangeColor) {
				if (tillingY > -3) {
					tillingY -= Time.deltaTime / 10f;
					dotMaterialTop.SetTextureScale (ADFV ("0B1C06181A0D320E13010E0E022F", "cc470c1b214240fb8d23619284bb94e5"), new Vector2 (0, tillingY));
				} else if (tillingY > -15) {
					tillingY -= Time.deltaTime;
					dotMaterialTop.SetTextureScale (ADFV ("0B1C06181A0D320E13010E0E022F", "cc470c1b214240fb8d23619284bb94e5"), new Vector2 (0, tillingY));
				} else {
					// Past -15 the first top surface is swapped for the second. This is repeated
					// on every step of contact.
					gmeSurfaceTop.SetActive (false);
					gmeSurfaceTop2.SetActive (true);
					if (tillingY2 < -3) {
						tillingY2 += Time.deltaTime;
						dotMaterialTop2.SetTextureScale (ADFV ("0B1C06181A0D320E13010E0E022F", "cc470c1b214240fb8d23619284bb94e5"), new Vector2 (0, tillingY2));
					} else if (tillingY2 < 0) {
						tillingY2 += Time.deltaTime / 10f;
						dotMaterialTop2.SetTextureScale (ADFV ("0B1C06181A0D320E13010E0E022F", "cc470c1b214240fb8d23619284bb94e5"), new Vector2 (0, tillingY2));
					}
				}
			}
		}

		if (other.name == ADFV ("20253003110D260E1A1D232F3A2B230D0008130B050C091F0D19220E0100", "837593a4514a4c63ae8cc75ffc7fa152")) {
			// This collider shares tillingY and stops at -0.8, which is 8 s at the slow rate. Once
			// the other collider has pushed tillingY below -0.8, this branch does nothing.
			if (canChangeColor && tillingY > -0.8f) {
				tillingY -= Time.deltaTime / 10f;
				dotMaterialTop.SetTextureScale (ADFV ("0B1C06181A0D320E13010E0E022F", "cc470c1b214240fb8d23619284bb94e5"), new Vector2 (0, tillingY));
			}
		}
	}
}
