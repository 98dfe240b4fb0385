/*
 * Sets up and drives one container object in the lab scene. Awake collects its child objects,
 * builds a LabObjectChem with position limits, one link-by slot and a three-item menu, and adds it
 * to Lab3D.labObjs. Start fills labRongQi with the HRStep, HVStep, QDStep and QDSolidStep tables,
 * binds and stops four particle systems, restores the saved transform and runs Update once. Each
 * frame Update clamps the object, sets menu states, forces a 180-degree turn while isDaoZhi is set
 * without isTalmeRel, redraws the contents, recomputes mass and switches rigidbody and shadow
 * settings. LateUpdate then carries particles that lie inside the container along with its
 * movement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class _WaiZhao_S : MonoBehaviour
{
	GameObject gmeObjMain;
	GameObject gmeBody;
	GameObject gmeTextNoraml;
	GameObject gmePointText;


	GameObject gmeLinkedByCenter;


	GameObject gmeLiquidMesh;
	/// <summary>
	/// Set to 1 in Awake and multiplied into every HRStep entry, the menu offset and the
	/// talmeRelPoint, yBottomQD and daoGuanAxis values, so changing it rescales all of them
	/// together.
	/// </summary>
	float initMeshScale;
	float initOtherScale;


	GameObject gmeGasMesh;

	GameObject gmeSolidMesh;

	GameObject gmeSolidMeshFenMo;

	/// <summary>
	/// Ten slots filled in Awake from the children found with "_SolidMeshKeLi0" through
	/// "_SolidMeshKeLi9".
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;

	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	GameObject gmeRongQi;
	LabObjectChem labObj;

	string mlType;
	void Awake()
	{
		gmeObjMain = gameObject;

		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"body");
		gmeRongQi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"RongQi");

		gmeLinkedByCenter = Lab3D.GetChildGameObjectByName(gameObject,"_LinkByCenter");

		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject,"_PSQiPaoTypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject,"_PSQiPaoTypeB");

		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject,"_PSChenDianTypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject,"_PSChenDianTypeB");

		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"PointText");
		gmeObjMain.name = "WaiZhao" + Lab3D.ObjNameNO++;

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"GasMesh");
		initMeshScale = 1f;
		initOtherScale = 1f;

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"_SolidMeshFenMo");

		gmeSolidMeshKeLi = new GameObject[10];
		for(int i=0;i<10;i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"_SolidMeshKeLi"+i);
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.showName = "ĽÁĆżĐňşĹŁş"+(Lab3D.ObjNameNO-1);
		labObj.parentName = "";


		// Start restores the transform from these saved values.
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;

		// The rigidbody's own gravity and kinematic flags are saved so Update can put them back
		// after a drag. Without a rigidbody, mass defaults to 1.
		Rigidbody gmeR = labObj.gmeObj.GetComponent<Rigidbody>();
		if(gmeR != null)
		{
			labObj.isRigidbody = true;
			labObj.isUseGravity = gmeR.useGravity;
			labObj.isKinematic = gmeR.isKinematic;
			labObj.mass = gmeR.mass;
		}
		else
		{
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 1.0f;
		}

		// Position is held between the desktop bounds on all three axes. X and Y rotation are
		// fixed and Z rotation is free.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x,Lab3D.labScene.desktopMin.y,Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0,0,0);

		// Provides one link point at the _LinkByCenter child that accepts at most one object
		// within ±0.03 on x and z and ±0.05 on y. Update enables it only while isDaoZhi is set.
		Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "LinkType";
		linkByProperty.linkNameSW = "_LinkByCenter";
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.05f;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add(linkByProperty);

		Lab3D.AddTCBoxA(labObj,"TCBox");
		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu();
		// With initMeshScale at 1 this places the menu at (30,30,0).
		labObj.labMenu.menuPosition = new Vector3(30*initMeshScale,30*initMeshScale,0);
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.strMenu[0] = "Menu0";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "Menu1";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "Menu2";
		labObj.labMenu.iMenuState[2] = 2;
		labObj.settingDialogName = "SettingDialog";

		Lab3D.labObjs.Add(labObj);
	}






	void Start()
	{
		// HRStep gets 11 rows and is filled before CreatInitMesh is called, so its contents must
		// be set first.
		labObj.labRongQi.HRCount = 11;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[11,2] {
			{0.0047f*initMeshScale,0.0203f*initMeshScale},{0.0068f*initMeshScale,0.0255f*initMeshScale},{0.0094f*initMeshScale,0.0323f*initMeshScale},
			{0.0125f*initMeshScale,0.0386f*initMeshScale},{0.0146f*initMeshScale,0.0407f*initMeshScale},{0.0172f*initMeshScale,0.046f*initMeshScale},
			{0.0292f*initMeshScale,0.0483f*initMeshScale},{0.0334f*initMeshScale,0.0421f*initMeshScale},{0.073f*initMeshScale,0.0421f*initMeshScale},
			{0.0812f*initMeshScale,0.0448f*initMeshScale},{0.1172f*initMeshScale,0.0448f*initMeshScale},
		};
		labObj.labRongQi.CreatInitMesh(true,true,true);

		labObj.labRongQi.HVCount = 7;
		labObj.labRongQi.HVStep = new float[7,2] {
			{0.002f, 0},{0.0262f, 100},{0.04419f, 200},{0.0622f, 300},{0.0802f, 400},{0.0982f, 500},{0.1172f, 650},
		};

		// In QDStep the first column falls from 105 to 30 as the second rises from 0 to 580. The
		// third column is zero in every row.
		labObj.labRongQi.QDCount = 7;

		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount,3];

		labObj.labRongQi.QDStep[0,0] = 105;
		labObj.labRongQi.QDStep[0,1] = 0;
		labObj.labRongQi.QDStep[0,2] = 0;

		labObj.labRongQi.QDStep[1,0] = 92;
		labObj.labRongQi.QDStep[1,1] = 100;
		labObj.labRongQi.QDStep[1,2] = 0;

		labObj.labRongQi.QDStep[2,0] = 83.43069f;
		labObj.labRongQi.QDStep[2,1] = 200;
		labObj.labRongQi.QDStep[2,2] = 0;

		labObj.labRongQi.QDStep[3,0] = 76.8317f;
		labObj.labRongQi.QDStep[3,1] = 300;
		labObj.labRongQi.QDStep[3,2] = 0;

		labObj.labRongQi.QDStep[4,0] = 70.9f;
		labObj.labRongQi.QDStep[4,1] = 400;
		labObj.labRongQi.QDStep[4,2] = 0;

		labObj.labRongQi.QDStep[5,0] = 61;
		labObj.labRongQi.QDStep[5,1] = 500;
		labObj.labRongQi.QDStep[5,2] = 0;

		labObj.labRongQi.QDStep[6,0] = 30;
		labObj.labRongQi.QDStep[6,1] = 580;
		labObj.labRongQi.QDStep[6,2] = 0;

		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount,2];

		// QDSolidStep runs from -105 with 0.04 to 105 with -0.04, passing through zero at zero.
		labObj.labRongQi.QDSolidStep[0,0] = -105;
		labObj.labRongQi.QDSolidStep[0,1] = 0.04f* initOtherScale;
		labObj.labRongQi.QDSolidStep[1,0] = 0;
		labObj.labRongQi.QDSolidStep[1,1] = 0;
		labObj.labRongQi.QDSolidStep[2,0] = 105;
		labObj.labRongQi.QDSolidStep[2,1] = -0.04f* initOtherScale;

		labObj.labRongQi.talmeRelPoint = new Vector3(0.0440f*initMeshScale,0.1262f*initMeshScale,0);
		labObj.labRongQi.yBottomQD = 0.002f*initMeshScale;

		// Unlike talmeRelPoint.y this value is not scaled, so the two are equal only while
		// initMeshScale is 1.
		labObj.labRongQi.maxHeightQD = 0.1262f;

		labObj.labRongQi.daoGuanAxisMin = new Vector3(0,0.002f*initMeshScale,0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0,0.1172f*initMeshScale,0);
		labObj.labRongQi.daoGuanAxisR = 0.016f*initOtherScale;

		// 650 * 0.000001 gives fMaxV = 0.00065.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1,1]*0.000001f;

		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0,0.005f,0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0,0.005f,0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0,0.05f,0);

		// Each system's emission and shape modules are cached in labRongQi, and the system is
		// stopped so it does not play at start.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao= labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();

		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();

		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA= labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();

		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB= labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// The rotation is reset to identity before Rotate, so eulerAngles0 is applied once and not
		// added to any existing rotation.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Calling Update directly runs one full pass of frame logic before the first frame, so the
		// contents are drawn and links updated straight away.
		Update();
	}


	void LateUpdate()
	{
		// The last argument differs per system: 0 for both QiPao systems, 1 for ChenDianTypeA and
		// 2 for ChenDianTypeB.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao,labObj,gmePSQiPaoTypeA.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao,labObj,gmePSQiPaoTypeB.transform.localPosition,0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA,labObj,gmePSChenDianTypeA.transform.localPosition,1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB,labObj,gmePSChenDianTypeB.transform.localPosition,2);

		// Particles are carried along only when the object has moved or turned since the previous
		// LateUpdate.
		if(labObj.oldPosition != this.gameObject.transform.position
			|| labObj.oldEulerAngles != this.gameObject.transform.eulerAngles)
		{
			var position = gameObject.transform.position;
			var rotation = gameObject.transform.eulerAngles;

			List<ParticleSystem> systems = Lab3D.psWorlds;
			foreach (ParticleSystem system in systems)
			{
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
				var count = system.GetParticles(particles);

				for (var i = 0; i < count; i++)
				{
					// The object is put back in its previous pose so the containment test and
					// InverseTransformPoint both use the pose the particle was recorded in. Only
					// particles found in this labObj are converted to local space and then mapped
					// back through the new pose, so they keep their place inside the container.
					gameObject.transform.position = labObj.oldPosition;
					gameObject.transform.eulerAngles = labObj.oldEulerAngles;
					float height;
					if (LabRongQi.WorldPositionInWitchRongQiByHRStep(null,particles[i].position,out height) != labObj)
						continue;
					Vector3 v3 = transform.InverseTransformPoint(particles[i].position);
					gameObject.transform.position = position;
					gameObject.transform.eulerAngles = rotation;
					particles[i].position = transform.TransformPoint(v3);
				}
				system.SetParticles(particles, count);
			}

			// The new pose must be restored here, because a skipped particle leaves the old pose
			// in place at the continue.
			gameObject.transform.position = position;
			gameObject.transform.eulerAngles = rotation;
		}

		// Saved every frame as the reference for the next movement check.
		labObj.oldPosition = this.gameObject.transform.position;
		labObj.oldEulerAngles = this.gameObject.transform.eulerAngles;
	}

	void Update()
	{
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		// isMiFeng is cleared at the start of each frame.
		labObj.chemContainer.isMiFeng = false;

		if(labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Items in the Hide state are left alone. Item 0 is set to 0 unless isDaoZhi or
			// isTalmeRel is set.
			if(labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if(!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
					labObj.labMenu.iMenuState[0] = 0;
			}

			// Item 1 is set to 0 while isDaoZhi is set or while an iTween component is attached.
			if(labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if(labObj.labRongQi.isDaoZhi)
					labObj.labMenu.iMenuState[1] = 0;
				if(gameObject.GetComponent<iTween>() != null)
					labObj.labMenu.iMenuState[1] = 0;
			}
		}

		// The pivot lies on the local Y axis at talmeRelPoint.y/2 - 0.0006, which is 0.1262/2 -
		// 0.0006 = 0.0625 at scale 1. The object is first turned back by its current z angle
		// around that pivot, its rotation is cleared, and it is then turned 180 degrees around the
		// same world point.
		if(!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi)
		{
			labObj.labRongQi.isForceDeg = true;
			labObj.labRongQi.forceDeg = 180;
			labObj.labRongQi.isReDrawAll = true;

			Vector3 linkByCenterLocal = new Vector3(0,labObj.labRongQi.talmeRelPoint.y/2f - 0.0006f,0);
			Vector3 linkByCenterPosition = gameObject.transform.TransformPoint(linkByCenterLocal);

			labObj.gmeObj.transform.RotateAround(linkByCenterPosition,Vector3.forward,-labObj.gmeObj.transform.eulerAngles.z);
			labObj.gmeObj.transform.rotation =Quaternion.identity;
			labObj.gmeObj.transform.RotateAround(linkByCenterPosition,Vector3.forward,labObj.labRongQi.forceDeg);
		}

		labObj.labRongQi.DrawAll(labObj,ref gmeLiquidMesh,ref gmeGasMesh,ref gmeSolidMeshFenMo,ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj,ref gmePSQiPaoTypeA,ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj,ref gmePSChenDianTypeA,ref gmePSChenDianTypeB);
		labObj.labRongQi.DealYiChu(labObj);

		// Mass is the rigidbody mass (or 0), plus all_zhi_liang*0.001, minus all_fuli, plus the
		// mass of each linked-by object. For example, 0.2 + 50*0.001 - 0.01 gives 0.24.
		labObj.mass = 0;
		Rigidbody gmeR = labObj.gmeObj.GetComponent<Rigidbody>();
		if(gmeR != null)
		{
			labObj.mass = gmeR.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang*0.001f - labObj.chemContainer.all_fuli;

		foreach (Lab3D.LinkedBy item in labObj.linkedBys)
		{
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid(item.linkByGuid);
			// A linked-by object in the LeftUIModel layer is not counted while the mouse is down.
			if(Lab3D.mouseState == MouseState.MouseDown
				&& linkedByObj.gmeObj.layer == LayerMask.NameToLayer("LeftUIModel"))
				continue;
			labObj.mass += linkedByObj.mass;
		}

		if(gmeTextNoraml != null)
		{
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}

		// While the object is dragged from the LeftUIModel layer, or while isTalmeRel is set, the
		// rigidbody is put to sleep with zero velocity and gravity off. The floating text is
		// destroyed unless the ctrl flag is set.
		if((gmeObjMain.layer == LayerMask.NameToLayer("LeftUIModel") && Lab3D.mouseState == MouseState.MouseDown)
			|| labObj.labRongQi.isTalmeRel)
		{
			if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}

			if(!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
				Destroy(gmeTextNoraml);
		}
		else if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0);
		}

		for (int i = 0; i < labObj.linkByPropertys.Count; i++) 
		{
			// Link-by slots accept links only while isDaoZhi is set.
			labObj.linkByPropertys[i].isEnable = labObj.labRongQi.isDaoZhi;
		}

		// Shadows are on when the global flag is set or the object is in the LeftUIModel layer,
		// and off otherwise.
		if(Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else if(gmeObjMain.layer == LayerMask.NameToLayer("LeftUIModel"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// Clamped again because the forced rotation and the rigidbody changes above may have moved
		// the object.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}




	/// <summary>
	/// Only slot 0 is written; Awake adds exactly one. While isDaoZhi is clear the slot keeps its
	/// last position.
	/// </summary>
	public void UpdateLinkByPropertys()
	{
		if(labObj.labRongQi.isDaoZhi)
		{
			labObj.linkByPropertys[0].position =  gmeLinkedByCenter.transform.position;
		}
	}

	/// <summary>
	/// Each link-to point follows the object's world position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) 
		{
			ltp.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Does nothing while the object is being dragged from the LeftUIModel layer.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		if(gmeObjMain.layer == LayerMask.NameToLayer("LeftUIModel")
			&& Lab3D.mouseState == MouseState.MouseDown)
			return;

		foreach (Lab3D.LinkedTo item in labObj.linkedTos) 
		{
			// While isDaoZhi is set, any link other than "jump" makes the rigidbody kinematic and
			// skips alignment.
			if(item.linkType != "jump" && labObj.labRongQi.isDaoZhi)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				continue;
			}

			// Outside the LeftUIModel layer, alignment happens only when there is exactly one
			// linked-to entry.
			if(labObj.gmeObj.layer != LayerMask.NameToLayer("LeftUIModel")
				&& labObj.linkedTos.Count != 1)
				continue;

			if(Lab3D.FindLabObjectByGuid(item.guid) == null)
				continue;

			GameObject gme = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

			// Only z is copied from the linked object, so both share the same depth while x and y
			// stay unchanged.
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.
				transform.position.x,labObj.gmeObj.transform.position.y,
				gme.transform.position.z);
		}

	}

}
