/*
 * Registers this object with the Lab3D scene in Awake, looks up its child objects in Start, and
 * then runs a per-frame loop driven by the gmeFire particle system. While the fire plays, the loop
 * advances the "burn" animation, fades the gmeZhuXing child toward grey and enables the single
 * menu entry. Each frame it also finds which vessel holds gmedot, adds to or resets that vessel's
 * chemical yields, and controls the Rigidbody while the object is dragged. Start and the end of
 * Update run the same link-sync sequence. LastParentLaobject and InShaoBei carry vessel state from
 * one frame to the next.
 */
using UnityEngine;

public class chm_chu_lazhu_006 : MonoBehaviour {
	public GameObject gmeFire;
	public GameObject gmeShuiCao;

	GameObject gmeSmoke, gmeZhuXing, gmedot;
	LabObjectChem labObj;
	/// <summary>
	/// Keeps the last vessel found, so its container can still be reset after gmedot has left it.
	/// </summary>
	LabObjectChem LastParentLaobject;
	Animator AniLaZhu;
	/// <summary>
	/// True after yields were added to a "ee_chu_096_ShuiCao_0" vessel; the reset on leaving runs
	/// only while this is set, then clears it.
	/// </summary>
	bool InShaoBei;
	ParticleSystem smoke_End;

	float fpersent, fO2mol;
	int state;
	bool _Yanwu;

	const string aniBurnParam = "burn";
	const string ypProductName = "yp_product";
	const string ypSecondName = "yp_second";
	const string markChildName = "mark_child";


	void Awake () {
		//基础部分
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;    
		// The global counter is read and then incremented, so showName subtracts one to get the
		// same number: with a counter of 5 both name and showName end in 5, and the counter
		// becomes 6.
		gameObject.name = "path3D_24_" + Lab3D.ObjNameNO++;
		labObj.name    = gameObject.name;
		labObj.showName = "path3D_24_" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.isCastShadows = true;
		labObj.isRigidbody   = false;  
		labObj.isUseGravity  = true;
		labObj.isKinematic   = false;       
		labObj.position0 =  gameObject.transform.position;  
		labObj.eulerAngles0 =  gameObject.transform.eulerAngles;   
		labObj.scale0 = transform.localScale;

		//移动范围
		labObj.limitMinPosition   = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z + 0.0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
		labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);


		// Position may move within the desktop bounds, while every rotation axis stays fixed.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;       
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;       
		labObj.limitPZType  = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType  = ConstLimit.LIMIT_FIXED;       
		labObj.limitEYType  = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType  = ConstLimit.LIMIT_FIXED;
   
	  
		//菜单
		labObj.isMenuEnable  = true;
		labObj.labMenu  = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(35.0f,0,0);

		labObj.labMenu.iCount   = 1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.strMenu[0] = "移走";

		// The entry starts at 0; Update enables it only while the fire plays.
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.iMenuState[0] = 0;
		 
		//自定义属性
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();  
		linkToProperty.linkType ="ShuiCao";
		linkToProperty.linkNameSW ="path3D_24_";
		linkToProperty.position = new Vector3(0,0,0); 
		linkToProperty.xRevType =Lab3D.RevType.DingDian; 
		linkToProperty.rangeMin.x=0; 
		linkToProperty.yRevType =Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0.001f; 
		linkToProperty.zRevType=Lab3D.RevType.DingDian; 
		linkToProperty.rangeMin.z= 0; 
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();  
		linkToProperty.linkType ="ShuiCao";
		linkToProperty.linkNameSW ="path3D_24_";
		linkToProperty.position = new Vector3(0,0,0); 
		linkToProperty.yRevType =Lab3D.RevType.DingDian; 
		linkToProperty.ryRevType=1;  
		linkToProperty.rangeMin.y =0; 
		linkToProperty.ry  =0.1f;  
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj,"path3D_24_");
		Lab3D.labObjs.Add(labObj);

		// Requires an Animator on the first child, since Update uses AniLaZhu without a null
		// check.
		AniLaZhu = transform.GetChild (0).transform.GetComponent<Animator>();
	}

	void Start () {
		labObj.chemContainer.isMiFeng = true;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT; //加热平衡状态  -1表示随温度的下降而蒸发

		gmeSmoke = Lab3D.GetChildGameObjectStartsWith (gameObject, "Po.03_zeyangsuchangping_Smoke_17.63.03");
		// Smoke stays off until an extinguish sequence finishes in Update.
		gmeSmoke.GetComponent<ParticleSystem> ().Stop ();
		gmeZhuXing = Lab3D.GetChildGameObjectStartsWith (gameObject, "z3_lazhu2005_zhuxing");
		gmedot = Lab3D.GetChildGameObjectStartsWith(gameObject, "z3_lazhu2005_zhuxing_dot");

		// Same sync order as the end of Update, so links and position are consistent before the
		// first frame.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj); 
		Lab3D.FixVelocity(labObj); 
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	void Update () {

		// gmeZhuXing is moved onto gmedot every frame.
		gmeZhuXing.transform.position = gmedot.transform.position;

		//点火
		if (gmeFire.GetComponent<ParticleSystem> ().isPlaying) {
			AniLaZhu.SetBool (aniBurnParam, true);
			// At speed 0.01 the burn animation advances very slowly; in the else branch speed 0
			// freezes it in place.
			AniLaZhu.speed = 0.01f;
			// A tween starts only while the material is exactly white; iTween then calls fun with
			// the interpolated colour for 2 seconds.
			if (gmeZhuXing.transform.GetChild (0).transform.GetComponent<MeshRenderer> ().material.color == Color.white) {
				iTween.ValueTo (gameObject, iTween.Hash ("from", gmeZhuXing.transform.GetChild (0).transform.GetComponent<MeshRenderer> ().material.color, "to", new Color (0.2784314f, 0.2784314f, 0.2784314f, 1f), "time", 2, "onupdate", "fun"));
			}
		} else {
			AniLaZhu.SetBool (aniBurnParam, false);
			AniLaZhu.speed = 0;
		}

		if (gmeFire.GetComponent<ParticleSystem> ().isPlaying) {
			labObj.labMenu.iMenuState [0] = LabMenu.MENU_STATE_ENABLE;
		} else {
			labObj.labMenu.iMenuState [0] = 0;
		}

		// Shrinks startSize by 0.15 per second, so a size of 0.3 reaches zero in about 2 seconds;
		// the fire then stops, and on the next frame the flag clears and smoke plays.
		if (labObj.isXiMieing) {
			if (gmeFire.GetComponent<ParticleSystem> ().isPlaying) {
				if (gmeFire.GetComponent<ParticleSystem> ().startSize > 0) {
					gmeFire.GetComponent<ParticleSystem> ().startSize -= Time.deltaTime * 0.15f;
				} else {
					gmeFire.GetComponent<ParticleSystem> ().Stop ();
				}
			} else {
				labObj.isXiMieing = false;
				gmeSmoke.GetComponent<ParticleSystem> ().Play ();
			}
		}

		// Keeps the object from sinking below y = 0.
		if (transform.position.y < 0) {
			transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
		}

		if (transform.parent == null) {
			if (gameObject.layer == LayerMask.NameToLayer ("Visible") && Lab3D.mouseState == MouseState.MouseDown) {
				GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				GetComponent<Rigidbody> ().isKinematic = false;
			}
		}

		float fDepth = 0;
		// A positive fDepth marks gmedot as outside the vessel's liquid; zero or less marks it as
		// inside.
		LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep (labObj, gmedot.transform.position, out fDepth);

		if (rongQi != null) {
			LastParentLaobject = rongQi;
			labObj.parentName = rongQi.name;
			labObj.chemContainer.parentLabObj = rongQi;
			if (fDepth > 0) {
				labObj.chemContainer.isInParentLiquid = false;
			} else {
				labObj.chemContainer.isInParentLiquid = true;
			}

			if (rongQi.name.StartsWith ("ee_chu_096_ShuiCao_0") && gmeFire.GetComponent<ParticleSystem> ().isPlaying) {
				// Below 0.04 mol, each burning frame adds 0.0001 of both yields; starting from
				// zero that takes about 400 frames. After that the yields are cleared down to
				// 0.00001 product, so on the next frame the adding starts again.
				if (rongQi.chemContainer.yp_mol [rongQi.chemContainer.GetYPIndex (ypProductName)] < 0.04f) {
					InShaoBei = true;
					Lab3D.GetChildGameObjectStartsWith (rongQi.gmeObj, markChildName).SetActive (true);
					rongQi.chemContainer.AddYP (ypProductName, 0.0001f);
					rongQi.chemContainer.AddYP (ypSecondName, 0.0001f);
				} else {
					rongQi.chemContainer.ClearYP ();
					rongQi.chemContainer.AddYP (ypProductName, 0.00001f);
					LabRongQi.UpdateChemContainer (rongQi.chemContainer, 0.0f);
				}
			}
		} else {
			// Inside a ±0.0966 x band around gmeShuiCao and below y 0.0598, heating is switched
			// off and both fire and smoke stop without the smoke phase; the parent fields are
			// kept.
			if (gmedot.transform.position.x > gmeShuiCao.transform.position.x - 0.0966f
				&& gmedot.transform.position.x < gmeShuiCao.transform.position.x + 0.0966f
				&& gmedot.transform.position.y < 0.0598f) {
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmeFire.GetComponent<ParticleSystem> ().Stop ();
				gmeSmoke.GetComponent<ParticleSystem> ().Stop ();
			} else {
				labObj.parentName = "";
				labObj.chemContainer.parentLabObj = null;
				labObj.chemContainer.isInParentLiquid = false;
			}

			//--移动的时候 收起烧杯
			if (LastParentLaobject != null && InShaoBei) {
				LastParentLaobject.gmeObj.GetComponent<chm_chu_006_ShaoBei> ()._Stop = true;
				LastParentLaobject.chemContainer.ClearYP ();
				LabRongQi.UpdateChemContainer (LastParentLaobject.chemContainer, 0.0f); 
				LastParentLaobject.chemContainer.AddYP (ypProductName, 0.005f);
				InShaoBei = false;
			}
		}

		// While dragged, gravity is off and all velocity is zeroed. Otherwise the configured
		// gravity and kinematic flags are restored and only vertical velocity is kept, which
		// removes horizontal drift.
		if (gameObject.layer == LayerMask.NameToLayer("Visible") && Lab3D.mouseState == MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
		} else {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
			}
		}

		// Refreshes the link data, applies the links, clamps position and velocity, and then
		// refreshes again so the link properties carry the final position.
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
	/// Callback named in the iTween hash as "onupdate"; renaming it breaks the colour tween.
	/// </summary>
	void fun(Color value)
	{
		gmeZhuXing.transform.GetChild (0).transform.GetComponent<MeshRenderer> ().material.color = value; 
	}

	public void UpdateLinkByPropertys() {   
	}

	public void UpdateLinkToPropertys() {
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			// Lets objects linked to this one read its current position.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink() {
		// Links are not applied while the object is being dragged.
		if (gameObject.layer == LayerMask.NameToLayer ("Visible") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		// A non-"JiaShou" link makes the body kinematic and snaps it to the link position plus its
		// offset, so with several links the last one decides the position. A "JiaShou" link aligns
		// only z, and only if the linked guid still resolves.
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			if (linkedTo.linkType != "JiaShou") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("Visible") || labObj.linkedTos.Count == 1) {
				if (Lab3D.FindLabObjectByGuid (linkedTo.guid) != null) {
					GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
				}
			}
		}
	}
}
