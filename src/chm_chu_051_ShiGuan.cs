/*
 * Sets up and runs one of six size variants of a lab container. Awake picks the variant from the
 * object's name prefix and renames the object using the global Lab3D.ObjNameNO counter. It then
 * builds a LabObjectChem with physics limits, link points and a menu, and registers it in
 * Lab3D.labObjs. Start scales the labRongQi profile tables by the body's scale, hooks up the
 * particle systems and runs one Update pass. Each frame, Update mirrors the tilt state onto the
 * companion gmeFenCeng/LabFenCeng, draws the contents, drives shaking and link availability, and
 * finally settles the position. Awake must run before Start, because Start reads labObj, the scale
 * factors and mlType.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class chm_chu_051_ShiGuan : MonoBehaviour
{
	/// <summary>
	/// Its localScale sets initMeshScaleX/Y for every mesh dimension, and Update switches its
	/// Renderer's shadow mode.
	/// </summary>
	GameObject gmeBody;
	// 中心点
	GameObject linkToCenter;
	// 连接中心
	GameObject linkByCenterShiGuanKou;
	/// <summary>
	/// Created from Resources when a shake starts. The object is rotated through it and the
	/// instance is destroyed when the shake time ends.
	/// </summary>
	GameObject gmeShake;
	// 气泡
	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	GameObject gmeLiquidMesh, gmeLiquidMesh2;
	/// <summary>
	/// Ratio of the body's x scale to 0.024, multiplied into every radius in Start; a localScale.x
	/// of 0.048 gives 2.0.
	/// </summary>
	float initMeshScaleX;
	float initMeshScaleY;
	/// <summary>
	/// fml relative to 98.125, so the largest variant gets 1.0 and the 6.28 variant about 0.064; it
	/// scales all volume entries in Start.
	/// </summary>
	float initmlScale;
	GameObject gmeGasMesh, gmeGasMesh2;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Filled in Awake by a name prefix plus the index 0–9, then passed by ref to DrawAll every
	/// frame.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi = new GameObject[10];
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;
	public ParticleSystem psParticleSteam;
	LabObjectChem labObj;
	/// <summary>
	/// Chosen from the name prefix in Awake. Awake and GetRangeYByMlType compare it, and a shake
	/// start parses its first two characters as a float.
	/// </summary>
	string mlType;
	float fml;
	/// <summary>
	/// Inset from the desktop bounds on x and z. Every matched variant sets 0.03; it stays 0 when
	/// no variant matches.
	/// </summary>
	float halfR;
	float startTimeZD;
	bool isShaking;
	/// <summary>
	/// Pose saved when a shake starts and restored when it ends.
	/// </summary>
	Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Awake searches this object's children, so it must already hold a value when Awake runs.
	/// </summary>
	public GameObject gmeFenCeng;
	/// <summary>
	/// Resolved from gmeFenCeng in Start. Update copies the tilt state into it and moves one
	/// species into its chemContainer.
	/// </summary>
	public LabObjectChem LabFenCeng;
	public GameObject GmeTalmeRelBottom;
	/// <summary>
	/// Each frame Update sets its active state to the opposite of GmeTalmeRelBottom's.
	/// </summary>
	public GameObject GmeTalmeRelBottomGenCeng;
	void Awake () {
		///////////////////////////////////////////////////////
		// 子物体信息
		///////////////////////////////////////////////////////
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390));
		// Each child is found by name prefix under this object.
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418));
		GmeTalmeRelBottom = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));
		// Searched under gmeFenCeng, not under this object.
		GmeTalmeRelBottomGenCeng = Lab3D.GetChildGameObjectStartsWith(gmeFenCeng, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4508));

		// The first matching prefix wins. If none matches, mlType stays null, fml stays 0 and the
		// name is unchanged. The type branch below then logs an error, and GetRangeYByMlType
		// returns 0.
		if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49488)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518);
			fml = 6.28f;
			// Post-increment: if ObjNameNO is 4, the new name ends in 4 and the counter becomes 5.
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49532) + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49562)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592);
			fml = 10.85f;
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49606) + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49636)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668);
			fml = 21.2f;
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49684) + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49716)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748);
			fml = 36.6f;
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49764) + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49796)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828);
			fml = 50.24f;
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49844) + Lab3D.ObjNameNO++;
		}
		else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49876)))
		{
			mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908);
			fml = 98.125f;
			gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49924) + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeLiquidMesh2 = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		gmeGasMesh2 = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
		// 缩放比例
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		// For the 50.24 variant this gives about 0.512, so the 98 volume entries in Start become
		// about 50.2.
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
		// Ten lookups by prefix plus the index, such as the prefix followed by 0, then by 1, and
		// so on.
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
		}

		///////////////////////////////////////////////////////
		// 实验室物体
		///////////////////////////////////////////////////////
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		// Reuses the number just given in the rename, since the counter was already advanced.
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49956) + (Lab3D.ObjNameNO-1);
		labObj.parentName = "";
		///////////////////////////////////////////////////////
		// 实验室容器信息
		///////////////////////////////////////////////////////
		labObj.chemContainer.labObj = labObj;

		// A second branch on the same strings as the name match. It sets prefabName, type and
		// halfR for each variant.
		string f = mlType;
		if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49964);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24382);
			halfR = 0.03f;
		}
		else if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50044);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24410);
			halfR = 0.03f;
		}
		else if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50124);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20664);
			halfR = 0.03f;
		}
		else if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50206);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20634);
			halfR = 0.03f;
		}
		else if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50288);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20604);
			halfR = 0.03f;
		}
		else if (f == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
		{
			labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50370);
			labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20574);
			halfR = 0.03f;
		}
		else
		{
			// Unmatched variant: the error is logged, halfR stays 0, and the desktop limits below
			// are not inset.
			UnityEngine.Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50452));
		}

		///////////////////////////////////////////////////////
		// 物理
		///////////////////////////////////////////////////////
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody>();
		// Uses the Rigidbody's mass, or 1.0 when there is none.
		labObj.mass = rgb == null ? 1.0f: rgb.mass;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The position is boxed to the desktop, inset by halfR on x and z only. A desktopMin.x of
		// -0.5 becomes -0.47, while y uses the full desktop range.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// Euler x and y are fixed at 0 and z is left free, so the only rotation the limits allow
		// is tilting about z.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		// Linear and angular velocities are both fixed to zero.
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinAngleVelocity = Vector3.zero;

		///////////////////////////////////////////////////////
		// 物理连接
		///////////////////////////////////////////////////////
		Lab3D.LinkByProperty lB = new Lab3D.LinkByProperty();
		lB.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20550);
		lB.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418);
		lB.maxLinkCount = 3;
		lB.rangeMin = new Vector3(-0.03f, -0.06f, -0.03f);
		lB.rangeMax = new Vector3(0.03f, 0.04f, 0.03f);
		labObj.linkByPropertys.Add(lB);

		lB = new Lab3D.LinkByProperty();
		lB.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866);
		lB.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(99734);
		lB.maxLinkCount = 3;
		lB.rangeMin = new Vector3(-0.03f, -0.205f, -0.03f);
		lB.rangeMax = new Vector3(0.03f, 0f, 0.03f);
		labObj.linkByPropertys.Add(lB);

		///////////////////////////////////////////////////////
		// 关联
		///////////////////////////////////////////////////////
		float rangeY = GetRangeYByMlType();

		// LinkTo entry 0 slides in y within ±rangeY. Update disables it whenever intDates[0] is
		// neither 0 nor 180.
		Lab3D.LinkToProperty lP = new Lab3D.LinkToProperty();
		lP.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21152);
		lP.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		lP.position = gameObject.transform.position;
		lP.yRevType = Lab3D.RevType.HuaDong;
		if (rangeY > 0f)
		{
			lP.rangeMin.y = -rangeY;
			lP.rangeMax.y = rangeY;
			lP._rangeMin.y = -rangeY;
			lP._rangeMax.y = rangeY;
		}
		lP.ryRevType = 1;
		lP.ry = 0;
		lP.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(lP);

		lP = new Lab3D.LinkToProperty();
		lP.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776);
		lP.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
		lP.position = gameObject.transform.position;
		lP.yRevType = Lab3D.RevType.HuaDong;
		if (rangeY > 0f)
		{
			lP.rangeMin.y = -rangeY;
			lP.rangeMax.y = rangeY;
			lP._rangeMin.y = -rangeY;
			lP._rangeMax.y = rangeY;
		}
		lP.ryRevType = 1;
		lP.ry = 0;
		lP.isCheckByColliderTrigger = true;
		labObj.linkToPropertys.Add(lP);

		// Entry 2 is a fixed point on all axes and is not checked by trigger.
		// UpdateLinkToPropertys places it at the object's own position instead of at linkToCenter.
		lP = new Lab3D.LinkToProperty();
		lP.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258);
		lP.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866);
		lP.position = gameObject.transform.position;
		lP.xRevType = Lab3D.RevType.DingDian;
		lP.yRevType = Lab3D.RevType.DingDian;
		lP.zRevType = Lab3D.RevType.DingDian;
		lP.rangeMin = new Vector3(0, 0, 0);
		lP.isCheckByColliderTrigger = false;
		labObj.linkToPropertys.Add(lP);

		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
		// intDates[0] is the angle in degrees that Update rotates the object to about z. It starts
		// at 0, meaning upright.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = false;

		///////////////////////////////////////////////////////
		// 界面显示菜单
		///////////////////////////////////////////////////////
		labObj.labMenu = new LabMenu();
		// The menu offset grows with the body's x scale.
		labObj.labMenu.menuPosition = new Vector3(30*initMeshScaleX, 30*initMeshScaleX, 0);
		labObj.labMenu.iCount = 10;
		// Ten slots with the last one null, which matches iCount.
		labObj.labMenu.strMenu = new string[10] {
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50540),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50650),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50766),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50884),
			vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320),
			null};
		// Items 0–2 start enabled, 3–8 are set to state 2, and item 9 stays 0. Update recalculates
		// only items 0–2, and only while the menu is enabled and auto-controlled.
		labObj.labMenu.iMenuState = new int[10];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.iMenuState[4] = 2;
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.iMenuState[7] = 2;
		labObj.labMenu.iMenuState[8] = 2;
		labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

		Lab3D.labObjs.Add(labObj);
	}
	/// <summary>
	/// Y sliding half-range per variant, growing from 0.04 to 0.1 with size; unmatched mlType gives
	/// 0.
	/// </summary>
	float GetRangeYByMlType()
	{
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
			return 0.04f;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
			return 0.048f;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
			return 0.06f;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
			return 0.072f;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
			return 0.08f;
		if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
			return 0.1f;
		return 0f;
	}
	void Start()
	{
		// The body part starts active; Update deactivates nothing here but reactivates it whenever
		// there is no liquid.
		GmeTalmeRelBottom.SetActive(true);
		// The 'as' cast yields null when the found object is not a LabObjectChem.
		LabFenCeng = Lab3D.FindLabObjectByGameObject(gmeFenCeng) as LabObjectChem;
		psParticleSteam.Stop();

		int i = 0;
		// Ten rows of [height, radius] describing the inner profile. Heights rise 0.002…0.01 and
		// then jump to the top at 0.1991, while the radius widens to 0.0113 and stays there. All
		// values are scaled and must be filled before CreatInitMesh.
		labObj.labRongQi.HRCount = 10;
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[i, 0] = 0.002f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0031f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.003f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0062f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.004f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0075f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.005f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0085f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.006f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.00935f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.007f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.01f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.008f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0106f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.009f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0111f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.01f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0113f*initMeshScaleX;
		i++;
		labObj.labRongQi.HRStep[i, 0] = 0.1991f*initMeshScaleY;
		labObj.labRongQi.HRStep[i, 1] = 0.0113f*initMeshScaleX;
		i++;

		labObj.labRongQi.CreatInitMesh(true, true, true);

		// Two rows of [height, volume]. The bottom at 0.001 holds 0, and the top at 0.198 holds
		// 98*initmlScale; for the largest variant that is 98.
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		i = 0;
		labObj.labRongQi.HVStep[i, 0] = 0.001f*initMeshScaleY;
		labObj.labRongQi.HVStep[i, 1] = 0;
		i++;
		labObj.labRongQi.HVStep[i, 0] = 0.198f*initMeshScaleY;
		labObj.labRongQi.HVStep[i, 1] = 98*initmlScale;
		i++;

		// Six rows of [angle, volume, 0]: the fuller the vessel, the smaller the angle in that
		// row. For the largest variant, 30 maps to 85, 90 maps to 70 and 98 maps to 30.
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		i = 0;
		labObj.labRongQi.QDStep[i, 0] = 90;
		labObj.labRongQi.QDStep[i, 1] = 0;
		labObj.labRongQi.QDStep[i, 2] = 0;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 85;
		labObj.labRongQi.QDStep[i, 1] = 30*initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 80;
		labObj.labRongQi.QDStep[i, 1] = 60*initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 75;
		labObj.labRongQi.QDStep[i, 1] = 80*initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 70;
		labObj.labRongQi.QDStep[i, 1] = 90*initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0;
		i++;
		labObj.labRongQi.QDStep[i, 0] = 30;
		labObj.labRongQi.QDStep[i, 1] = 98*initmlScale;
		labObj.labRongQi.QDStep[i, 2] = 0;

		///////////////////////////////////////////////////////
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		i = 0;
		labObj.labRongQi.QDSolidStep[i, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0.0115f*initMeshScaleX;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 0f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0f;
		i++;
		labObj.labRongQi.QDSolidStep[i, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[i, 1] = -0.0115f*initMeshScaleX;

		// 倾倒
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f*initMeshScaleX, 0.1991f*initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f*initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f*initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f*initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f*initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f*initMeshScaleX;

		// Uses the volume in the last HVStep row times 1e-6, so it must follow the HVStep fill. 98
		// gives 9.8e-5, and the 6.28 variant gives about 6.27e-6. initGasDX runs after this value
		// is set.
		labObj.chemContainer.fMaxV = 
			labObj.labRongQi.HVStep[labObj.labRongQi.HVCount-1, 1] * 0.000001f;
		LabRongQi.initGasDX(labObj.chemContainer);

		// 汽泡
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

		// Each of the four systems caches its emission and shape modules and is stopped, so
		// nothing emits until the Draw calls start it.
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// Restores the pose captured in Awake: the rotation is reset to identity and then rotated
		// by eulerAngles0.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody)
		{
			// Awake set isRigidbody true, so these flags (no gravity, not kinematic) are applied
			// here.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Clamps, refreshes the link points and runs one Update pass right away.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}
	void OnTriggerEnter( Collider other ) {
		// Only colliders on this one layer are tracked. Every enter adds an entry, duplicates
		// included.
		if(other.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
			labObj.gmeLinkByColliders.Add(other.gameObject);
	}
	void OnTriggerExit( Collider other ) {
		if (other.gameObject.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
		{
			return;
		}
		int i = 0;
		// Removes only the first matching entry, so a collider added twice needs two exits to be
		// removed.
		for (i = 0; i < labObj.gmeLinkByColliders.Count; i ++ )
		{
			if (labObj.gmeLinkByColliders[i] == other.gameObject)
			{
				labObj.gmeLinkByColliders.RemoveAt(i);
				return;
			}
		}
	}
	/// <summary>
	/// Runs after Update's Draw calls and corrects each particle system's placement from its
	/// child's local position. The last argument is 0 for both bubble systems, 1 and 2 for the two
	/// sediment systems.
	/// </summary>
	private void LateUpdate()
	{
		// ps位置调整
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao,
			labObj,
			gmePSQiPaoTypeA.transform.localPosition,
			0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao,
			labObj,
			gmePSQiPaoTypeB.transform.localPosition,
			0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA,
			labObj,
			gmePSChenDianTypeA.transform.localPosition,
			1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB,
			labObj,
			gmePSChenDianTypeB.transform.localPosition,
			2);
	}
	void Update () {
		// While isTalmeRel is set, LabFenCeng is forced to the same angle from intDates[0] and
		// told to redraw everything.
		LabFenCeng.labRongQi.isTalmeRel = labObj.labRongQi.isTalmeRel;
		if (labObj.labRongQi.isTalmeRel)
		{
			LabFenCeng.labRongQi.isForceDeg = true;
			LabFenCeng.intDates[0] = labObj.intDates[0];
			LabFenCeng.labRongQi.forceDeg = labObj.intDates[0];
			LabFenCeng.labRongQi.isReDrawAll = true;
		}
		GmeTalmeRelBottomGenCeng.SetActive(!GmeTalmeRelBottom.activeSelf);

		// While this object is on that layer and the mouse is down, gmeFenCeng is parented here
		// with local x and z zeroed, so it follows horizontally. Otherwise it is detached.
		if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			gmeFenCeng.transform.parent = transform;
			gmeFenCeng.transform.localPosition = new Vector3(0f, gmeFenCeng.transform.localPosition.y, 0f);
		}
		else
		{
			gmeFenCeng.transform.parent = null;
		}

		if (labObj.labRongQi.liquidHeight > 0f)
		{
			// With liquid present, if the first species has positive mol and the second exists,
			// the second species' full mol is sent to LabFenCeng's container.
			if (labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698)) != -1
				&& labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))] > 0f
				&& labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(99716)) != -1)
			{
				float mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(99716))];
				if (mol > 0f)
				{
					LabRongQi.SendYPBySymbol(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(99716), labObj.chemContainer, LabFenCeng.chemContainer, mol, true);
				}
			}
		}
		else
		{
			GmeTalmeRelBottom.SetActive(true);
		}

		// Reset every frame, then set only when an attached object matching the prefix, itself
		// with attachments, sits within 0.001 of the mouth point. The loop stops at the first
		// prefix match whatever the distance.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject lb = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (lb.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20480)) && lb.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, lb.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		// Hidden items keep their state. Item 0 (value 0) is disabled when the container is
		// sealed, tilted by isTalmeRel, isDaoZhi, has attached objects, has more than one link-to,
		// or has a single link-to not of the listed type. Item 1 is enabled only when isDaoZhi or
		// isTalmeRel is set. Item 2 follows item 0's link-to rules.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isTalmeRel)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isDaoZhi)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedBys.Count > 0)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
					labObj.labMenu.iMenuState[0] = 0;
			}
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
					labObj.labMenu.iMenuState[1] = 0;
			}
			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1)
					labObj.labMenu.iMenuState[2] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
					labObj.labMenu.iMenuState[2] = 0;
			}
		}

		// isTalmeRel pins forceDeg to 180. Otherwise, when not shaking, only the angles 0, -45 and
		// -95 are snapped. If intDates[0] is -45 and forceDeg is 0, the gap of 45 exceeds 1: the z
		// rotation is undone about the pivot, reset, and redone at -45, and the next frame then
		// skips this.
		if (labObj.labRongQi.isTalmeRel)
		{
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			int deg = labObj.intDates[0];
			if ((deg == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (deg == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
				|| (deg == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f))
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates[0];
				// The pivot is on the local y axis at half of talmeRelPoint.y, converted to world
				// space.
				Vector3 relPos = new Vector3(0f, labObj.labRongQi.talmeRelPoint.y / 2f, 0f);
				Vector3 center = gameObject.transform.TransformPoint(relPos);
				labObj.gmeObj.transform.RotateAround(center, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround(center, Vector3.forward, (float)labObj.intDates[0]);
			}
		}

		// At -95 with nothing attached, the liquid is cleared every frame.
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		// Contents, bubbles and sediment are drawn every frame; the mesh references are passed by
		// ref.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		// No steam while sealed.
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody>();
		// While dragged, the body has no gravity, is not kinematic, is put to sleep and has zero
		// velocity. Once released, the labObj flags are restored, the body is woken and only
		// vertical velocity is kept, so horizontal drift stops.
		if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (rgb != null)
			{
				rgb.useGravity = false;
				rgb.isKinematic = false;
				rgb.Sleep();
				rgb.velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (rgb != null)
		{
			rgb.useGravity = labObj.isUseGravity;
			rgb.isKinematic = labObj.isKinematic;
			rgb.WakeUp();
			rgb.velocity = new Vector3(0f, rgb.velocity.y, 0f);
		}

		// Shadows are on if globally forced or while on that layer, and off otherwise.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A shake is allowed only with nothing attached and at most one link-to of the listed
			// type; otherwise the request is cancelled.
			bool canShake = labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0
					|| (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940)));
			if (canShake)
			{
				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;
				// The shake pivot sits above the object by 0.0075 per unit of the number parsed
				// from mlType's first two characters.
				Vector3 shakePosition = gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
				gmeShake = UnityEngine.Object.Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51122)), shakePosition, Quaternion.identity) as GameObject;
				gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = Time.time;
			}
			else
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
		}

		if (isShaking)
		{
			// After lifeTimeZD seconds, the saved pose is restored, the shake object destroyed and
			// isZhenDang cleared.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				gameObject.transform.position = backupPosition;
				gameObject.transform.eulerAngles = backupeulerAngles;
				UnityEngine.Object.Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				// currentRadZD sweeps up to maxRadZD and back down to minRadZD at speedZD degrees
				// per second, flipping sign above 180. The object is parented, its local rotation
				// zeroed so it takes gmeShake's swing, then detached again.
				gameObject.transform.parent = gmeShake.transform;
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180f)
					{
						labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
					}
					if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
					{
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					}
					else
					{
						labObj.labRongQi.boolZD = false;
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					}
				}
				else
				{
					if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
					{
						labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
					}
					else
					{
						labObj.labRongQi.boolZD = true;
						labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
					}
				}
				gmeShake.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
				gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				gameObject.transform.parent = null;
			}
		}

		// While isTalmeRel or shaking is active, every attach point is disabled, and every link-to
		// except the listed type. Otherwise all are re-enabled, and entry 0 is disabled again for
		// angles other than 0 or 180.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty li in labObj.linkByPropertys)
			{
				li.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty lj in labObj.linkToPropertys)
			{
				if (lj.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
				{
					lj.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty li in labObj.linkByPropertys)
			{
				li.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty lj in labObj.linkToPropertys)
			{
				lj.isEnable = true;
			}
			if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
			{
				labObj.linkToPropertys[0].isEnable = false;
			}
		}

		// Link points are refreshed before Lab3D.UpdateLinkTos reads them and again after the
		// position fixes, so the stored points match the final pose.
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
	/// Both attach points follow the mouth child; the update is skipped if that child was not
	/// found.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys() {
		if (linkByCenterShiGuanKou != null)
		{
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
			labObj.linkByPropertys[1].position = linkByCenterShiGuanKou.transform.position;
		}
	}
	/// <summary>
	/// Entries 0, 1 and 3 follow linkToCenter, and entry 2 follows the object's own position.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys() {
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;
	}
	/// <summary>
	/// Skipped while dragged. Any other link-to type makes the body kinematic and snaps it to the
	/// target. Type 31258 uses relativePosition directly; the rest also subtract linkToCenter's
	/// world offset so that point lands on the target. The listed type copies only the linked
	/// object's z, and only on that layer or when it is the sole link.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink() {
		if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo current in labObj.linkedTos)
		{
			if (current.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				if (current.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258))
				{
					labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
				}
				else
				{
					labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(current.guid) != null)
				{
					GameObject linkedObj = Lab3D.FindLabObjectByGuid(current.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
				}
			}
		}
	}
}
