/*
 * Sets up a lab-scene object in Awake: it picks a model type from the GameObject's name prefix,
 * renames the object using the shared Lab3D.ObjNameNO counter, and fills a LabObject record before
 * adding it to Lab3D.labObjs. That record holds a snapshot of the transform, position, velocity
 * and angle limits, two link points, a menu and a settings dialog name. Start restores the
 * recorded transform and rigidbody flags, clamps the object through Lab3D.FixPosition and
 * FixVelocity, and runs Update once. Each frame, Update pauses or restores physics depending on
 * whether the object is held on the LAYER_SCENE_PLB layer with the mouse down, and sets shadow
 * casting. It then refreshes link point positions, lets Lab3D resolve links, snaps the transform
 * to its link partners and clamps it again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class chm_gao_049_ShiGuanTao : MonoBehaviour
{
	/// <summary>
	/// Child renderer whose shadow mode Update switches; its local scale also sets initMeshScaleX
	/// and initMeshScaleY.
	/// </summary>
	GameObject gmeBody;
	/// <summary>
	/// Child whose world position becomes every non-static link point's position, and whose offset
	/// is removed when snapping while unrotated.
	/// </summary>
	GameObject linkToCenter;
	GameObject linkByCenterShiGuanKou;
	/// <summary>
	/// Child whose offset is used in place of linkToCenter when the object is snapped while
	/// rotated.
	/// </summary>
	GameObject hitPoint;
	GameObject gmeShake;
	float initMeshScaleX;
	float initMeshScaleY;
	float initmlScale;
	
	LabObject labObj;
	
	string mlType;
	float fml;
	float halfR;
	float startTimeZD;
	bool isShaking;
	
	void Awake ()
	{		
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, LabTypesWWW.CHILD_SGT_BODY);
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, LabTypesWWW.CHILD_LINKTOCENTER);
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, LabTypesWWW.CHILD_LINKBYCENTER_SGK);
		hitPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, LabTypesWWW.CHILD_HITPOINT);
		
		// Prefixes are tested in order and the first match wins; the object is then renamed, so
		// later lookups must use labObj.name rather than the original name.
		if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE1))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE1;
			fml = 6.28f;
			gameObject.name = LabTypesWWW.SCENE_BX_PRE + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE2))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE2;
			fml = 10.85f;
			gameObject.name = LabTypesWWW.SCENE_JU_PRE + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE3))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE3;
			fml = 21.2f;
			gameObject.name = LabTypesWWW.SCENE_YX_PRE + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE4))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE4;
			fml = 36.6f;
			gameObject.name = LabTypesWWW.SCENE_JS_PRE + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE5))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE5;
			fml = 50.24f;
			gameObject.name = LabTypesWWW.SCENE_DZ_PRE + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.PARAM_MODELTYPE6))
		{
			mlType = LabTypesWWW.PARAM_MODELTYPE6;
			fml = 98.125f;
			gameObject.name = LabTypesWWW.SCENE_LH_PRE + Lab3D.ObjNameNO++;
		}
		
		// Ratio of the body's local scale to a base size; for example, a localScale.x of 0.048
		// gives an initMeshScaleX of 2.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		
		// Gives 1 for the MODELTYPE6 branch, and 6.28 / 98.125 ≈ 0.064 for MODELTYPE1.
		initmlScale = fml / 98.125f;
		
		labObj = new LabObject();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		
		// ObjNameNO was post-incremented during the rename, so subtracting 1 gives the same number
		// that went into the new name.
		labObj.showName = LabTypesWWW.SHOWNAME_SGT + (Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		
		switch (mlType)
		{
			case LabTypesWWW.PARAM_MODELTYPE1:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_BX;
				labObj.type = LabTypesWWW.TYPE_SGT_BX;
				halfR = 0.03f;
				break;
			case LabTypesWWW.PARAM_MODELTYPE2:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_JU;
				labObj.type = LabTypesWWW.TYPE_SGT_JU;
				halfR = 0.03f;
				break;
			case LabTypesWWW.PARAM_MODELTYPE3:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_YX;
				labObj.type = LabTypesWWW.TYPE_SGT_YX;
				halfR = 0.03f;
				break;
			case LabTypesWWW.PARAM_MODELTYPE4:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_JS;
				labObj.type = LabTypesWWW.TYPE_SGT_JS;
				halfR = 0.03f;
				break;
			case LabTypesWWW.PARAM_MODELTYPE5:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_DZ;
				labObj.type = LabTypesWWW.TYPE_SGT_DZ;
				halfR = 0.03f;
				break;
			case LabTypesWWW.PARAM_MODELTYPE6:
				labObj.prefabName = LabTypesWWW.PREFAB_SGT_LH;
				labObj.type = LabTypesWWW.TYPE_SGT_LH;
				halfR = 0.03f;
				break;
			
		}
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		
		labObj.isCastShadows = true;
		
		labObj.isRigidbody = true;
		
		labObj.isUseGravity = false;
		
		labObj.isKinematic = false;
		
		Rigidbody rg = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rg != null)
		{
			labObj.mass = rg.mass;
		}
		else
		{
			labObj.mass = 1f;
		}
		
		// Keeps the centre at least halfR inside the desktop on X and Z, while Y uses the raw
		// bounds; with desktopMax.x at 1.0 and halfR at 0.03, the X maximum is 0.97.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-halfR,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-halfR);
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+halfR,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z+halfR);
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		
		// All three velocity axes are LIMIT_FIXED with a minimum of zero, and FixVelocity applies
		// these limits.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		
		labObj.limitMinVelocity = Vector3.zero;
		
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;

		labObj.limitMinAngleVelocity = Vector3.zero;
		
		// The X and Y Euler angles are LIMIT_FIXED with a minimum of 0, while Z is left unlimited.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		
		labObj.limitMinEulerAngles = new Vector3(0,0,0);
		
		Lab3D.LinkToProperty linkToProperty;
		
		
		// First link point, which is strong and of type TYPE_LINK_SGT; UpdateLinkToPropertys later
		// moves it onto linkToCenter.
		linkToProperty = new Lab3D.LinkToProperty();
		
		linkToProperty.isStrong = true;
		
		linkToProperty.linkType = LabTypesWWW.TYPE_LINK_SGT;
		linkToProperty.linkNameSW = LabTypesWWW.PREFAB_SGT;
		
		linkToProperty.position = gameObject.transform.position;

		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
		
		labObj.linkToPropertys.Add(linkToProperty);
		
		
		// Second link point, of type TYPE_STATIC_POS, not checked by collider trigger, with a Y
		// rangeMin of 0.02; it tracks the object's origin.
		linkToProperty = new Lab3D.LinkToProperty();
		
		linkToProperty.linkType = LabTypesWWW.TYPE_STATIC_POS;
		linkToProperty.linkNameSW = LabTypesWWW.PREFAB_LINKDOT;
		
		linkToProperty.position = gameObject.transform.position;

		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0f, 0.02f,0f);
		
		linkToProperty.isCheckByColliderTrigger = false;
		
		labObj.linkToPropertys.Add(linkToProperty);
		

		Lab3D.AddTCBoxA(labObj,LabTypesWWW.PREFAB_SGT);
		
		labObj.intDates.Add(0);
		
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// The menu offset scales with initMeshScaleX, so a scale of 1 gives (30, 30, 0) and a
		// scale of 2 gives (60, 60, 0).
		labObj.labMenu.menuPosition = new Vector3(30f*initMeshScaleX,30f*initMeshScaleX,0f);
		
		// iCount, strMenu and iMenuState must agree in length. The first three entries are enabled
		// and the other seven are hidden.
		labObj.labMenu.iCount = 10;
		labObj.labMenu.strMenu = new string[10];
		labObj.labMenu.iMenuState = new int[10];
		
		labObj.labMenu.strMenu[0] = LabTypesWWW.LABMENU_ATTDATAENABLE;
		labObj.labMenu.strMenu[1] = LabTypesWWW.LABMENUGO_REPLAY;
		labObj.labMenu.strMenu[2] = LabTypesWWW.LABMENUGO_STOP_RESUME;
		labObj.labMenu.strMenu[3] = LabTypesWWW.LABMENU_TRACK;
		labObj.labMenu.strMenu[4] = LabTypesWWW.LABMENU_NORMAL;
		labObj.labMenu.strMenu[5] = LabTypesWWW.LABMENURANDOM_COLOR;
		labObj.labMenu.strMenu[6] = LabTypesWWW.LABMENU_SMALLER;
		labObj.labMenu.strMenu[7] = LabTypesWWW.LABMENU_BIGGER;
		labObj.labMenu.strMenu[8] = LabTypesWWW.LABMENU_STOP;
		labObj.labMenu.strMenu[9] = LabTypesWWW.LABMENU_DETACH;
		
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[7] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[8] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[9] = (int)EnumMenuState.Hide;
		
		labObj.settingDialogName = LabTypesWWW.TYPE_GAO + "_" + LabTypesWWW.DIALOG_PRE_SGT;
		
		// The record is added to the shared list only after every field above has been set.
		Lab3D.labObjs.Add(labObj);
	}
	
	void Start ()
	{
		// Rotation is reset to identity before Rotate, so eulerAngles0 is applied as an absolute
		// orientation instead of being added to the current one.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
			
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		
		labObj.gmeObj.transform.localScale = labObj.scale0;
		
		if(labObj.isRigidbody)
		{
			// Applies the recorded flags, which Awake set to gravity off and non-kinematic.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		
		// A direct call, so that links are snapped and limits applied already during Start.
		Update ();
	}
	
	
	
	void Update ()
	{	
		// While the object is held on LAYER_SCENE_PLB with the mouse down, physics is paused:
		// gravity is off, the body sleeps and velocity is zeroed. Otherwise the stored flags
		// return and only vertical velocity survives, which removes X and Z drift every frame.
		if (gameObject.layer == LayerMask.NameToLayer(LabTypesWWW.LAYER_SCENE_PLB) && Lab3D.mouseState == MouseState.MouseDown)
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
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		
		// A global switch forces shadows on; without it, only objects on LAYER_SCENE_PLB cast
		// shadows.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			if (gameObject.layer == LayerMask.NameToLayer(LabTypesWWW.LAYER_SCENE_PLB))
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
			else
			{
				gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}
        
		// Link positions are refreshed before Lab3D.UpdateLinkTos so it reads current values. They
		// are refreshed again at the end because the snap and clamps may have moved the object.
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
	/// The TYPE_STATIC_POS point follows the object's origin, and every other link point follows
	/// linkToCenter's world position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			if (linkToProperty.linkType == LabTypesWWW.TYPE_STATIC_POS)
			{
				linkToProperty.position = gameObject.transform.position;
			}
			else
			{
				linkToProperty.position = linkToCenter.transform.position;
			}
		}
	}	

	/// <summary>
	/// Moves the object to match each entry in labObj.linkedTos, and does nothing while the object
	/// is held on LAYER_SCENE_PLB with the mouse down.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if (gameObject.layer == LayerMask.NameToLayer(LabTypesWWW.LAYER_SCENE_PLB) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// TYPE_STATIC_VEL links copy only the partner's Z position, and only when the object
			// is on LAYER_SCENE_PLB or this is its sole link. Partners that can no longer be found
			// by guid are skipped, and the body's kinematic flag is left unchanged.
			if(linkedTo.linkType == LabTypesWWW.TYPE_STATIC_VEL)
			{
				if (labObj.gmeObj.layer != LayerMask.NameToLayer(LabTypesWWW.LAYER_SCENE_PLB) && labObj.linkedTos.Count != 1)
				{
					continue;
				}
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
				{
					continue;
				}
				GameObject fCamerGmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, fCamerGmeObj.transform.position.z);
				continue;
			}
			
			// Every other link type makes the body kinematic so physics does not move it off the
			// snapped position.
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
			
			if(linkedTo.linkType == LabTypesWWW.TYPE_STATIC_POS)
			{
				// Places the object at the link point plus the stored offset, without changing its
				// rotation.
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			
			// When unrotated, the stored offset applies and linkToCenter lands on the point. For
			// example, a point at (0,1,0) with zero offset and linkToCenter at local (0,0.1,0)
			// with unit scale puts the origin at (0,0.9,0). When rotated, hitPoint lands on the
			// point and relativePosition is ignored.
			if (labObj.gmeObj.transform.eulerAngles == Vector3.zero)
			{
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
			}
			else
			{
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position - gameObject.transform.TransformVector(hitPoint.transform.localPosition);
			}
			
			// The partner's rotation is copied only when the Z angles differ by more than 1
			// degree, so small differences do not reset the orientation each frame.
			Vector3 eulerAngles0 = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.transform.eulerAngles;
			if (Mathf.Abs(eulerAngles0.z - transform.eulerAngles.z) > 1)
			{
				labObj.gmeObj.transform.eulerAngles = eulerAngles0;
			}
		}
	}
}
