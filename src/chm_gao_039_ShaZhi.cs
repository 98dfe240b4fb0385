/*
 * Registers this object as a free, kinematic lab item held inside the desktop box, then each frame
 * keeps it tied to its links and runs a rubbing interaction. OnTriggerEnter snaps it onto an
 * unparented object named "木条组…" whose LabObject has a fixed X-rotation limit, and sets
 * MoCaToMeiTiao. Update then starts an up-down DOTween ping-pong and a 4-second colour tween on
 * the target's "Shape_ShaZhi" child. After 4 seconds it sets hasMoCa on the target, pauses the
 * tween and resets. Start restores the transform saved in Awake and runs one Update.
 */
using DG.Tweening;
using UnityEngine;
public class chm_gao_039_ShaZhi : MonoBehaviour
{
	private LabObject labObj;
	private bool MoCaToMeiTiao;
	private float timeToMoCa;
	private GameObject meiTiao;
	private GameObject shapeMeiTiao;
	private LabObject labMeiTiao;
	private void Awake()
	{
		// ObjNameNO is post-incremented, so the suffix used here equals ObjNameNO - 1 afterwards;
		// showName subtracts one to get the same number.
		base.gameObject.name = "砂纸" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "砂纸" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.isFreeObject = true;
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = true;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The zero offsets leave the desktop bounds unchanged.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(110362));
		Lab3D.labObjs.Add(labObj);
	}
	private void Start()
	{
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}
	private void Update()
	{
		// This runs once, on the first frame the object is picked by the right hand: limitEXType
		// becomes fixed, and the minimum height is raised 0.018 above the desktop.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("RightHand_Click"))
		{
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.018f, Lab3D.labScene.desktopMin.z + 0f);
		}
		// timeToMoCa is zero only on the first rubbing frame, because deltaTime is added further
		// down in the same frame, so the tweens start once.
		if (MoCaToMeiTiao && timeToMoCa == 0f)
		{
			// OnTriggerEnter placed the object 0.01 above the target, so it moves up to +0.03 and
			// then back to +0.01 each half second.
			Vector3[] rubPoints = new Vector3[2];
			rubPoints[0] = base.transform.position + new Vector3(0f, 0.03f, 0f);
			rubPoints[1] = base.transform.position + new Vector3(0f, 0.01f, 0f);
			PingPong(rubPoints[1], rubPoints[0]);
			if ((bool)shapeMeiTiao)
			{
				iTween.ColorTo(shapeMeiTiao, new Color(1f, 1f, 1f, 1f), 4f);
			}
		}
		if (MoCaToMeiTiao)
		{
			// Both objects go to the Default layer on every rubbing frame, and ShowLine is flagged
			// when either one is its UseObj.
			meiTiao.layer = LayerMask.NameToLayer("Default");
			if (ShowLine.UseObj == meiTiao)
			{
				ShowLine.IsResUse = true;
			}
			base.gameObject.layer = LayerMask.NameToLayer("Default");
			if (ShowLine.UseObj == base.gameObject)
			{
				ShowLine.IsResUse = true;
			}
			timeToMoCa += Time.deltaTime;
			if (timeToMoCa > 4f)
			{
				// OnTriggerEnter ignores a target whose hasMoCa is set, so each target is rubbed
				// at most once.
				if (meiTiao.GetComponent<chm_gao_044_LvTiao>() != null)
				{
					meiTiao.GetComponent<chm_gao_044_LvTiao>().hasMoCa = true;
				}
				else if (meiTiao.GetComponent<chm_gao_044_MgTiao>() != null)
				{
					meiTiao.GetComponent<chm_gao_044_MgTiao>().hasMoCa = true;
				}
				MoCaToMeiTiao = false;
				meiTiao = null;
				// Pausing stops the chain, because the OnComplete that schedules the next leg no
				// longer fires.
				if (DOTween.IsTweening(base.transform))
				{
					base.transform.DOPause();
				}
				timeToMoCa = 0f;
			}
		}
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}
	public void UpdateLinkByPropertys()
	{
	}
	/// <summary>
	/// Keeps every outgoing link's position equal to this object's world position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}
	public void UpdateTransFormForLink()
	{
		// While the right hand holds the mouse down on the object, links do not move it.
		if (base.gameObject.layer == LayerMask.NameToLayer("RightHand_Click") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTos in labObj.linkedTos)
		{
			// A non-hinge link makes the Rigidbody kinematic and pins the object at the linked
			// position plus its stored offset.
			if (linkedTos.linkType != "HingeJoint")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTos.linkByProperty.position + linkedTos.relativePosition;
				continue;
			}
			// A hinge link only copies the linked object's Z. It does so only when it is the sole
			// link or the object is on the right-hand layer.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("RightHand_Click") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTos.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
		}
	}
	private void OnTriggerEnter(Collider other)
	{
		// Accepts only an unparented "木条组…" object, and only while no rub is counting.
		if (!other.name.StartsWith("木条组") || other.transform.parent != null || timeToMoCa != 0f)
		{
			return;
		}
		meiTiao = other.gameObject;
		if (meiTiao.GetComponent<chm_gao_044_LvTiao>() != null && meiTiao.GetComponent<chm_gao_044_LvTiao>().hasMoCa)
		{
			return;
		}
		if (meiTiao.GetComponent<chm_gao_044_MgTiao>() != null && meiTiao.GetComponent<chm_gao_044_MgTiao>().hasMoCa)
		{
			return;
		}
		shapeMeiTiao = Lab3D.GetChildGameObjectByName(meiTiao, "Shape_ShaZhi");
		// If several entries match, the last one wins.
		foreach (LabObject item in Lab3D.labObjs)
		{
			if (item.gmeObj == meiTiao)
			{
				labMeiTiao = item;
			}
		}
		if (labMeiTiao == null)
		{
			return;
		}
		// The target's X rotation must be fixed before rubbing; otherwise a localized warning
		// shows for 3 seconds.
		if (labMeiTiao.limitEXType != ConstLimit.LIMIT_FIXED)
		{
			WaringMessage._instance.ShowWarningMesssage(Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(110378)], 0, 3f);
			return;
		}
		base.gameObject.layer = LayerMask.NameToLayer("Default");
		if (ShowLine.UseObj == base.gameObject)
		{
			ShowLine.IsResUse = true;
		}
		base.transform.localEulerAngles = other.transform.localEulerAngles;
		base.transform.position = other.transform.position + new Vector3(0f, 0.01f, 0f);
		MoCaToMeiTiao = true;
	}
	private void PingPong(Vector3 from, Vector3 to)
	{
		// Each 0.5-second leg calls PingPong with the ends swapped when it completes, so the
		// motion repeats until it is paused.
		base.transform.DOMove(to, 0.5f).OnComplete(delegate
		{
			PingPong(to, from);
		});
	}
}
