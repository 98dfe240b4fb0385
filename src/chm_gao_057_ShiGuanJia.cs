/*
 * Registers a test-tube clamp with the lab framework as a desk-bounded ChemItem with one link
 * point, then each frame grips, tilts and releases a tube it touches. When the idle clamp touches
 * an eligible "chm_" object, OnTriggerStay stores it in labShiGuan and tweens the clamp onto that
 * object's "JianTouFangKuai" child over one second. Only when the tween finishes does canJiaChi
 * become true and the link point turn on. Update keeps layers, limits and tilt in step with the
 * held tube, and OnTriggerExit clears the grip. The flags isJiaChi, canJiaChi and isMoving are
 * shared by these callbacks and mean grip requested, grip active and tween running.
 */
using UnityEngine;
using DG.Tweening;

public class chm_gao_057_ShiGuanJia : MonoBehaviour {

	GameObject gmeObjMain;
	LabObject labObj;
	GameObject LinkByCenter;
	GameObject Shape;
	GameObject JiaZiRight;
	GameObject JiaZiLeft;
	RaycastHit Rayhit;
	/// <summary>
	/// Recomputed every frame while a tube is held: true only when that tube is not itself parented
	/// to another object.
	/// </summary>
	bool canRotate;
	bool isRotate; //用于锁定旋转，flase为未旋转，ture为已旋转
	bool isFirstClick;
	/// <summary>
	/// The tube currently gripped, or null when the clamp holds nothing.
	/// </summary>
	LabObjectChem labShiGuan;
	bool canJiaChi;
	bool isJiaChi;
	bool isMoving;

	void Awake () {
		//初始化物体对象
		gmeObjMain = gameObject;
		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isRigidbody = false;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.type = "ChemItem";
		labObj.prefabName = "chm_gao_057_ShiGuanJia";//该脚本所挂物体的prefab名称
		labObj.isCastShadows = true;
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		// Keeps the clamp 0.01 inside the desk edges in x and z and 0.008 above the desk floor;
		// Update raises the y floor while something is linked.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.01f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.01f);
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
		labObj.isMenuEnable = true;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.iCount = 1;

        //初始化LinkByProperty属性脚本对象
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();

		// Flat link zone of ±0.03 in x and z with zero height, accepting at most one ChemItem
		// named "ShiGuanJia".
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMin.y = 0;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMax.y = 0;
		linkByProperty.rangeMax.z = 0.03f;
		linkByProperty.linkType = "ChemItem";
		linkByProperty.linkNameSW = "ShiGuanJia";
		linkByProperty.maxLinkCount = 1;
		// This becomes index 0, which UpdateLinkByPropertys reads every frame.
		labObj.linkByPropertys.Add(linkByProperty);

		LinkByCenter= Lab3D.GetChildGameObjectStartsWith (gameObject, "JianTouFangKuai");
		Shape = Lab3D.GetChildGameObjectByName (gameObject, "Shape");
		JiaZiRight = Lab3D.GetChildGameObjectByName (gameObject, "JiaZiRight");
		JiaZiLeft = Lab3D.GetChildGameObjectByName (gameObject, "JiaZiLeft");

		Lab3D.AddTCBoxA (labObj,"ChemItem");
		Lab3D.labObjs.Add(labObj);
	}

	void Start () {

		labObj.gmeObj.transform.position = labObj.position0;
				
		// Rotation is reset before Rotate so the stored angles are applied absolutely rather than
		// added to the current ones.
		labObj.gmeObj.transform.rotation = Quaternion.identity;

		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);

		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		Update();//调用update,避免闲置情况
    }

    void Update()
    {
		if (isFirstClick && gameObject.layer == LayerMask.NameToLayer ("item")) {
			isFirstClick = false;
			base.transform.localEulerAngles = Vector3.zero;
		}
		// While the tween runs, both clamp and tube sit on the "noInteract" layer so neither can
		// be picked up, and ShowLine is flagged if either one is in use.
		if (isMoving) {
			gameObject.layer = LayerMask.NameToLayer ("noInteract");
			if (ShowLine.UseObj == gameObject) {
				ShowLine.IsResUse = true;
			}
			if (labShiGuan != null) {
				labShiGuan.gmeObj.layer = LayerMask.NameToLayer ("noInteract");
				if (ShowLine.UseObj == labShiGuan.gmeObj) {
					ShowLine.IsResUse = true;
				}
			}
		}
		if (labObj.linkedBys.Count > 0 && labShiGuan != null) {
			GameObject linkCenter = Lab3D.GetChildGameObjectByName (labShiGuan.gmeObj, "JianTouFangKuai");
			// Raises the floor by the local y of the tube's arrow marker, so the held tube cannot
			// sink into the desk.
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f,
				Lab3D.labScene.desktopMin.y + linkCenter.transform.localPosition.y, Lab3D.labScene.desktopMin.z + 0.01f);
			if (labShiGuan.chemContainer.parentLabObj != null) {
				canRotate = false;
			} else {
				canRotate = true;
			}
			if (canRotate) {
				// Any collider named "JianTouFangKuai" within 0.12 tilts the clamp 45° about z and
				// stops the loop. Each non-matching collider before it sets the upright -45° y
				// pose. If nothing overlaps, the pose is left as it was.
				Collider[] arrColls = Physics.OverlapSphere (base.transform.position, 0.12f);
				foreach(Collider arrColl in arrColls)
				{
					if(arrColl.name == "JianTouFangKuai")
					{
						base.transform.localEulerAngles = new Vector3 (0, 0, -45);
						isRotate = true;
						break;
					}
					base.transform.localEulerAngles = new Vector3 (0, -45, 0);
					isRotate = false;
				}
			}
		} else {
			// With nothing linked, the default floor is restored and the jaws open to 90° unless a
			// grip is still in progress.
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.01f, Lab3D.labScene.desktopMin.y + 0.008f, Lab3D.labScene.desktopMin.z + 0.01f);
			if (!isJiaChi) {
				JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 90.0f, 0);
				JiaZiRight.transform.localEulerAngles = new Vector3 (0, 90.0f, 0);
			}
		}
		foreach(Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
		{
			linkByProperty.isEnable = canJiaChi;
		}
		if (labShiGuan != null && labShiGuan.labRongQi.parentLabObj == null) {
			// Unity reports a z of -45 as 315, so the tilted pose passes the ">= 45" test and
			// writes -45 into the tube's first intDates slot; otherwise 0 is written. The tube is
			// then redrawn.
			if (base.transform.localEulerAngles.z >= 45) {
				labShiGuan.intDates[0] = -45;
			} else {
				labShiGuan.intDates[0] = 0;
			}
			labShiGuan.labRongQi.isReDrawAll = true;
		}
		// Positions are refreshed, links resolved, the clamp moved to its link and limited to the
		// desk, and then positions are refreshed again so the stored values match the final
		// transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
        UpdateTransFormForLink();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
    }

    void OnTriggerStay( Collider other){
		// Once gripping, the jaw angles depend on the touched object's name prefix; for example
		// "ShiZi" closes them to 83° and 98°, 7° and 8° off the open 90°.
		if (isJiaChi || labObj.linkedBys.Count > 0) {
			if (other.gameObject.name.StartsWith ("ShiZi")) {
				JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 83.0f, 0);
				JiaZiRight.transform.localEulerAngles = new Vector3 (0, 98.0f, 0);
			} else if (other.gameObject.name.StartsWith ("HuoAn_")) {
				JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 85.0f, 0);
				JiaZiRight.transform.localEulerAngles = new Vector3 (0, 96.0f, 0);
			} else if (other.gameObject.name.StartsWith ("qun_")) {
				JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 87.0f, 0);
				JiaZiRight.transform.localEulerAngles = new Vector3 (0, 93.0f, 0);
			} else if (other.gameObject.name.StartsWith ("ShiGuan_")) {
				JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 85.0f, 0);
				JiaZiRight.transform.localEulerAngles = new Vector3 (0, 96.0f, 0);
			}
		}

		// The remaining checks allow a new grip only when no grip is active, the clamp is on the
		// "item" layer, the mouse is idle and the other object is a "chm_" item that is not
		// another clamp.
		if (canJiaChi) {
			return;
		}
		if (gameObject.layer != LayerMask.NameToLayer ("item")) {
			return;
		}
		if (Lab3D.mouseState != MouseState.None) {
			return;
		}
		if (!other.gameObject.name.StartsWith ("chm_")) {
			return;
		}
		if (other.gameObject.name.StartsWith ("chm_gao_057")) {
			return;
		}

		labShiGuan = Lab3D.FindLabObjectByGameObject (other.gameObject) as LabObjectChem;
		if (labShiGuan == null) {
			return;
		}

		// A tube with more than one existing link, or one already placed inside another object, is
		// not gripped.
		if (labShiGuan.linkedTos.Count > 1) {
			return;
		}

        if(labShiGuan.labRongQi.parentLabObj != null)
        { 
            return;
        }

		GameObject other1 =  Lab3D.GetChildGameObjectByName (other.gameObject, "JianTouFangKuai");

		// The clamp snaps to the tube's origin first and then tweens to its arrow marker over one
		// second.
		base.transform.position = other.transform.position;
		
		isMoving = true;
		transform.localEulerAngles = new Vector3 (0, -45, 0);
		
		// The link is enabled only after the move finishes, using the same update order as Update.
		transform.DOMove(other1.transform.position, 1f).OnComplete(()=>{
			canJiaChi = true;
			isMoving =false;

			foreach(Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = true;
			}
			Lab3D.UpdateLinkTos (labObj);
			UpdateTransFormForLink();
			UpdateLinkByPropertys();
			UpdateLinkToPropertys ();
		});

		// Set at once, before the tween ends. Because Update puts the clamp on "noInteract" while
		// moving, the "item" layer check blocks re-entry during the tween.
		isJiaChi = true;
	}

    void OnTriggerExit(Collider other) {
		// Releases only the gripped tube, and never while the tween is running.
		if (!isJiaChi) {
			return;
		}
		if (labShiGuan == null) {
			return;
		}
		if (other.gameObject != labShiGuan.gmeObj) {
			return;
		}
		if (base.gameObject.layer == 8) {
			return;
		}
		if (isMoving) {
			return;
		}

		// Both objects are turned back to zero, the tube's tilt value is cleared and redrawn, and
		// the jaws reopen.
		other.transform.localEulerAngles = Vector3.zero;
		base.transform.localEulerAngles = Vector3.zero;
		labShiGuan.intDates[0] = 0;
		labShiGuan.labRongQi.isReDrawAll = true;
		labShiGuan = null;
		canJiaChi = false;
		isJiaChi = false;

		JiaZiLeft.transform.localEulerAngles = new Vector3 (0, 90.0f, 0);
		JiaZiRight.transform.localEulerAngles = new Vector3 (0, 90.0f, 0);
	}

    public void UpdateLinkByPropertys()
    {
        // The link point follows the clamp's arrow-marker child.
        labObj.linkByPropertys[0].position = LinkByCenter.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    //更新目标对象的坐标
    public void UpdateTransFormForLink()
    {
		// Skipped while the user is dragging the clamp, so a drag is not pulled back to the link.
		if (gameObject.layer == LayerMask.NameToLayer ("item") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For non-Rod links the clamp sits at the link point plus its stored offset. For Rod
            // links only its z is aligned with the rod's, and only on the "item" layer or when
            // this is the sole link.
            if (linkedTo.linkType != "Rod")
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("item") || labObj.linkedTos.Count == 1)
            {
                GameObject rod = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, rod.transform.position.z);
            }
        }
    }
}
