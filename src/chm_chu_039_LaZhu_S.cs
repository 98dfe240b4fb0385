/*
 * Models a lit object in the 3D lab: Awake registers a LabObjectChem in Lab3D.labObjs with desktop
 * position bounds, fixed rotation, downward-only Y velocity, one sliding link property and a menu.
 * Each frame, Update moves through a lighting state held in iDianRanState (0 starts the match
 * tween, 1 waits for it to arrive and shows the flame, 2 keeps the flame shown). It then finds the
 * vessel around the flame, works out the oxygen fraction there and puts the flame out below 6%. It
 * ends by syncing links and clamping position and velocity through Lab3D. OnCollisionStay turns
 * the box collider into a trigger when certain named objects come close in X.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

public partial class chm_chu_039_LaZhu_S : MonoBehaviour
{

	public GameObject gmeHuoChai;   // 火柴
	public GameObject gmeFire; // 火焰
	public GameObject gmeSmoke; // 火烟

	/// <summary>
	/// Lighting state read and advanced by Update: 0 means not started, 1 means the match is
	/// moving, 2 means the flame is lit.
	/// </summary>
	public int iDianRanState;
	public LabObjectChem labObj;

	float fpersent;
	float fO2mol;
	Vector3 oldHuoChai;
	int state;

	const string FollowZLinkType = "LINK_TYPE_Z";


	private  new void Awake()
	{
		oldHuoChai = gmeHuoChai.transform.position; //L
		gmeFire.SetActive(false); //L
		gmeHuoChai.SetActive(false); //L

		// ObjNameNO is post-incremented, so with a counter of 5 the name is dzyy5, the counter
		// becomes 6, and the showName below rebuilds dzyy5 from ObjNameNO-1.
		this.gameObject.name = "dzyy" + Lab3D.ObjNameNO++; //L

		labObj = new LabObjectChem(); //L

		labObj.gmeObj = this.gameObject; //L

		labObj.name = this.gameObject.name;

		labObj.showName = "dzyy"+ (Lab3D.ObjNameNO-1); //L

		labObj.parentName = ""; //L

		labObj.isFreeObject = true; //L

		labObj.chemContainer.fMaxV = 1f;

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;

		labObj.isRigidbody = false; //T
		labObj.isUseGravity = false; //L
		labObj.isKinematic = false;
		labObj.isSeparateXZ = false; //L

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; //L
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL; //L
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL; //T

		// The position bounds are the desktop's min and max corners, so the object is kept within
		// the desktop area.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z+0); //L
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z-0); //L

		labObj.limitEXType = ConstLimit.LIMIT_FIXED; //T
		labObj.limitEYType = ConstLimit.LIMIT_FIXED; //L
		labObj.limitEZType = ConstLimit.LIMIT_FIXED; //T

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0); //L

		labObj.limitVXType = ConstLimit.LIMIT_FIXED; //见对应点位
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL; //见对应点位
		labObj.limitVZType = ConstLimit.LIMIT_FIXED; //见对应点位

		// X and Z velocity are fixed at zero, and Y may range from -10 to 0, so the object can
		// only fall.
		labObj.limitMinVelocity = new Vector3(0, -10, 0); //T Y-10
		labObj.limitMaxVelocity = new Vector3(0, 0, 0); //L

		labObj.limitAVXType = ConstLimit.LIMIT_FIXED; //T
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED; //T
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED; //T

		labObj.limitMinAngleVelocity = new Vector3(0, 0, 0); //L

		// This is the single link property: X slides within ±0.03, while Y is fixed at 0.001 and Z
		// at 0. UpdateLinkToPropertys rewrites its position every frame.
		Lab3D.LinkToProperty fp = new Lab3D.LinkToProperty();
		fp.linkType = "type";
		fp.linkNameSW = "L"; //L
		fp.position = new Vector3(0, 0, 0);
		fp.xRevType = Lab3D.RevType.HuaDong;
		fp.rangeMin.x = -0.03f; //L
		fp.rangeMax.x = 0.03f; //L
		fp.yRevType = Lab3D.RevType.DingDian;
		fp.rangeMin.y = 0.001f; //L
		fp.zRevType = Lab3D.RevType.DingDian;
		fp.rangeMin.z = 0f; //L
		labObj.linkToPropertys.Add(fp);

		Lab3D.AddTCBoxA(labObj, "dzyy");

		labObj.isMenuEnable = true; //L

		labObj.labMenu = new LabMenu(); //L
		labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f); //L
		labObj.labMenu.iCount = 2; //L
		labObj.labMenu.strMenu = new string[2]; //L
		labObj.labMenu.strMenu[0] = "stop";
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE; //L
		labObj.labMenu.isShowing = false; //L

		Lab3D.labObjs.Add(labObj);
	}

	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// In state 0 this block and the next both run in the same frame, so the position and tween
		// set in the next block are the ones that take effect.
		if (labObj.isDianRaning && iDianRanState == 0)
		{
			gmeHuoChai.transform.position += new Vector3(0.02f, 0.0372f, 0);
			gmeHuoChai.SetActive(true);
			iTween.MoveTo(gmeHuoChai, transform.localPosition + new Vector3(0.025f, 0.0372f, 0), 1);
		}

		// 移动火柴点燃
		if (labObj.isDianRaning)
		{
			if (iDianRanState == 0)
			{
				gmeHuoChai.transform.localPosition = new Vector3(0.08f, 0.0372f, 0.0f);
				gmeHuoChai.SetActive(true);
				iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0), 1);
				iDianRanState = 1;
			}
			else if (iDianRanState == 1)
			{
				// The match counts as arrived within 0.001 units of the target, which is 0.025
				// right of the object and 0.0372 above it. Until then the tween is issued again
				// every frame.
				if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0)) < 0.001f)
				{
					labObj.isDianRaning = false;
					gmeHuoChai.SetActive(false);
					// Parking the match at 1e8 on each axis keeps it far from the scene after it
					// is hidden.
					gmeHuoChai.transform.position = new Vector3(100000000, 100000000, 100000000);
					gmeFire.SetActive(true);
					iDianRanState = 2;
					iTween.Stop(gmeHuoChai);
				}
				else
				{
					iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0), 1);
				}
			}
		}

		// While the state stays 2, the match is kept hidden and the flame active on every frame.
		if (iDianRanState == 2)
		{
			if (gmeHuoChai.activeSelf)
			{
				gmeHuoChai.SetActive(false);
				gmeHuoChai.transform.position = new Vector3(100000000, 100000000, 100000000);
			}

			if (!gmeFire.activeSelf)
			{
				gmeFire.SetActive(true);
			}
		}

		// 托管状态时位置固定不动
		if (gameObject.layer == LayerMask.NameToLayer("desktop") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// When the object is not being held, gravity is restored and X and Z velocity are
			// zeroed, keeping only the fall speed.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = true;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		string beforeParentName = labObj.parentName;

		float liquidPercent = 0f;

		// The vessel lookup uses the flame's world position, not the object's own position.
		LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out 
			liquidPercent);

		if (parentLabObj != null)
		{
			labObj.parentName = parentLabObj.name;
			labObj.chemContainer.parentLabObj = parentLabObj;

			// A positive liquid percent marks the object as outside the parent's liquid. Zero or
			// less marks it as in the liquid, turns heating off and stops the flame particles.
			if (liquidPercent > 0f)
			{
				labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				labObj.chemContainer.isInParentLiquid = true;
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

				gmeFire.GetComponent<ParticleSystem>().Stop();
			}

		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
		}

		// A change of parent, including leaving a vessel, flags the container so its automatic
		// reactions are updated.
		if (beforeParentName != labObj.parentName)
		{
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}

		// 容器内氧气比例
		float o2Persent = 0f;

		if (parentLabObj == null)
		{
			// Outside any vessel, air is assumed at 21% oxygen, which keeps the flame above the 6%
			// cutoff.
			o2Persent = 0.21f;
		}
		else
		{
			ChemContainer ccon = parentLabObj.chemContainer;

			int o2Index = ccon.GetYPIndex("O2");
			if (o2Index != -1)
			{
				// fO2mol is a field; a vessel without O2 sets it to zero.
				fO2mol = ccon.yp_mol[o2Index];
			}
			else
			{
				fO2mol = 0f;
			}

			// 如果消耗完了
			if (ccon.all_qiti_mol < 0.0000000001)
			{
				o2Persent = 0f;
			}
			else
			{
				// For example, 0.02 mol of O2 in 0.1 mol of gas gives 0.2 and the flame stays lit,
				// while 0.005 of 0.1 gives 0.05, which is below 0.06, so it goes out.
				o2Persent = fO2mol / ccon.all_qiti_mol;
			}
		}

		// 氧气不足熄灭
		if (o2Persent < 0.06f)
		{
			// Heating is set to NO just after this check, so the smoke starts on the frame that
			// heating changes from hot.
			if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
			{
				gmeSmoke.GetComponent<ParticleSystem>().Play();
			}

			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			gmeFire.GetComponent<ParticleSystem>().Stop();
		}

		// Links are synced and applied, then FixPosition and FixVelocity clamp the object. The
		// link properties are refreshed again afterwards so they carry the clamped position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}


	/// <summary>
	/// 碰撞触发进入
	/// </summary>
	/// <param name="collision"></param>
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	void OnCollisionStay(Collision collision)
	{
		// Once the collider is a trigger, this method does nothing more; nothing in this class
		// sets it back to a solid collider.
		if (GetComponent<BoxCollider>().isTrigger)
		{
			return;
		}

		if (collision.gameObject.name.StartsWith("dzyy"))
		{
			// Each prefix has its own X-distance limit. For example, a dzyy object 0.03 away in X
			// is within 0.0305, so the collider becomes a trigger and the two can overlap.
			if (Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x) <= 0.0305f)
			{
				GetComponent<BoxCollider>().isTrigger = true;
			}
		}
		else if (collision.gameObject.name.StartsWith("xjca"))
		{
			if (Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x) <= 0.0205f)
			{
				GetComponent<BoxCollider>().isTrigger = true;
			}
		}
		else if (collision.gameObject.name.StartsWith("dianrankuai"))
		{
			if (Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x) <= 0.0246f)
			{
				GetComponent<BoxCollider>().isTrigger = true;
			}
		}
		else if (collision.gameObject.name.StartsWith("s.oil"))
		{
			if (Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x) <= 0.04f)
			{
				GetComponent<BoxCollider>().isTrigger = true;
			}
		}
		else if (collision.gameObject.name.StartsWith("ss.oil"))
		{
			if (Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x) <= 0.028f)
			{
				GetComponent<BoxCollider>().isTrigger = true;
			}
		}

	}




	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// 用物体更新UI
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty fp1 in labObj.linkToPropertys)
		{
			// Each link property takes the object's current world position, which is what the
			// linked objects read.
			fp1.position = labObj.gmeObj.transform.position;
		}
	}


	/// <summary>
	/// 更新连接点位置
	/// </summary>
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Links are not applied while the object is held on the desktop layer with the mouse down.
		if (gameObject.layer == LayerMask.NameToLayer("desktop") && Lab3D.mouseState == MouseState.MouseDown) return; //L 当处于托管状态的时候

		foreach (Lab3D.LinkedTo lkt in labObj.linkedTos)
		{
			if (lkt.linkType != FollowZLinkType)
			{
				// A non-Z link makes the body kinematic and snaps the object to the linked
				// property's position plus the stored offset.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = lkt.linkByProperty.position + lkt.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("desktop") || labObj.linkedTos.Count == 1)
			{
				// A Z-follow link copies only the Z of the linked object. It applies when this
				// object is on the desktop layer or when this is its only link.
				GameObject linkO = Lab3D.FindLabObjectByGuid(lkt.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkO.transform.position.z);
			}
		}
	}
}
