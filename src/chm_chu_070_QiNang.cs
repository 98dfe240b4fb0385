/*
 * Drives a lab item that registers itself with Lab3D, finds the record of the item given in
 * gmeNeiDan, and lets a click on its switch child start or stop feeding that item's container
 * through AddYP while an animation plays. Awake builds this item's LabObjectChem record and adds
 * it to Lab3D.labObjs. Start relies on gmeNeiDan's record already being in that list. Update then
 * applies the switch state, holds the body still while it is dragged, and runs the link passes
 * that keep it attached to other lab items.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class chm_chu_070_QiNang : MonoBehaviour
{

	public GameObject gmeNeiDan;
	private GameObject GmeSwitch;
	private Vector3 SwitchPos;
	LabObjectChem LabNeiDan;
	private LabObjectChem labObj;
	float halfR;
	public GameObject ps1, ps2;
	public GameObject Text;
	private Animator ani;
	bool _switchbool;
	private bool isPlayAni;
	private float timeForStart = 0f;
	private void Awake()
	{
		labObj = new LabObjectChem();
		labObj.gmeObj = this.gameObject;
		GmeSwitch = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "格挡");
		SwitchPos = GmeSwitch.transform.localPosition;
		//接下来给LabObjectChem写入属性值
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;
		labObj.limitMinEulerAngles = new Vector3(0, 180, 0);
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;
		// The position limits are the desktop bounds shrunk by halfR on X and Z, while Y keeps the
		// full desktop range.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		labObj.isCastShadows = true;
		labObj.mass = 1;
		
		// A mass of 1 is only the default; if a Rigidbody is attached, its mass replaces it.
		Rigidbody rbd = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rbd != null) {
			labObj.isRigidbody = true;
			labObj.mass = rbd.mass;
		} else {
			labObj.isRigidbody = false;
		}
		
		labObj.chemContainer.labObj = this.labObj;
		labObj.prefabName = "";
		labObj.type = "QiNang";
		labObj.name = "" + this.gameObject.name;
		labObj.showName = "II-" + (Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		
		Text.GetComponent<TextMesh>().text = "";
		Text.SetActive(false);

		Lab3D.AddTCBoxA(labObj, "QiNang");
		Lab3D.labObjs.Add(labObj);
	}
	private void Start()
	{
		ani = transform.GetChild(0).GetComponent<Animator>();
		foreach (LabObject obj in Lab3D.labObjs)
		{
			// gmeNeiDan's record must already have been added to labObjs, for example by its own
			// Awake, for this to match; if several match, the last one wins.
			if (obj.gmeObj == gmeNeiDan)
			{
				LabNeiDan = obj as LabObjectChem;
			}
		}
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Update is called once here so the switch, animator and link positions are set before the
		// first frame. The next line then overrides the isMiFeng value Update just wrote, and that
		// override holds until the next Update.
		Update();
		LabNeiDan.chemContainer.isMiFeng = true;
	}
	private void Update()
	{
		// The switch is pinned to its starting local position every frame, so only its rotation
		// can change.
		GmeSwitch.transform.localPosition = this.SwitchPos;
		if (GmeSwitch.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// A click flips the switch between 0 and 90 degrees of local Y, and any other angle is
			// left alone. Setting mouseState to None consumes the click, so one press toggles only
			// once.
			if (Mathf.Abs(GmeSwitch.transform.localEulerAngles.y-0)<1)
			{
				GmeSwitch.transform.localEulerAngles = new Vector3(GmeSwitch.transform.localEulerAngles.x, 90, GmeSwitch.transform.localEulerAngles.z);
				Lab3D.mouseState = MouseState.None;
				_switchbool = false;
				Text.GetComponent<TextMesh>().text = "";
			}
			else if (Mathf.Abs(GmeSwitch.transform.localEulerAngles.y-90)<1)
			{
				GmeSwitch.transform.localEulerAngles = new Vector3(GmeSwitch.transform.localEulerAngles.x, 0, GmeSwitch.transform.localEulerAngles.z);
				Lab3D.mouseState = MouseState.None;
				_switchbool = true;
				Text.GetComponent<TextMesh>().text = "";
			}
		}
		if (Lab3D.mouseState == MouseState.None)
		{
			GmeSwitch.layer = LayerMask.NameToLayer("UI");
		}

		LabNeiDan.chemContainer.isMiFeng =_switchbool;
		// While the switch is on, the container gets 3e-05 per frame until timeForStart passes 10
		// seconds. At 60 fps that is about 600 frames, roughly 0.018 in total. The timer only runs
		// while the switch is on, so switching off pauses it.
		if (this._switchbool && timeForStart <= 10f)
		{
			LabNeiDan.chemContainer.AddYP("", 3e-05f);
		}

		if (this._switchbool)
		{
			timeForStart += Time.deltaTime;
			ani.speed = 0.6f;
		}
		else
		{
			ani.speed = 0f;
		}

		// While the item is dragged or isTalmeRel is set, the body is stopped. Otherwise the
		// stored gravity and kinematic flags are restored and only the vertical velocity is kept.
		if ((this.gameObject.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}
		}
		else
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		//group
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	public void UpdateLinkByPropertys()
	{
	}
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}
	public void UpdateTransFormForLink()
	{
		// Link following is skipped while the item is dragged, so the mouse alone controls its
		// position.
		if (this.gameObject.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// For the 坐标偏移 link type, only Z follows the parent, and only while the item is on the
			// drag layer or has a single link. Any other type makes the body kinematic and places
			// it at the parent's position plus relativePosition.
			if (linkedTo.linkType == "坐标偏移")
			{
				if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("TransparentFX") || this.labObj.linkedTos.Count == 1)
				{
					GameObject gmeParent = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeParent.transform.position.z);
				}
			}
			else
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
		}
	}
}
