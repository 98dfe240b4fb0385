/*
 * Sets up and runs one lab object that has a chemContainer and a labRongQi. Awake matches the
 * object's name prefix to choose mlType, renames the object, finds its child objects, and builds a
 * LabObjectChem with position limits, link points and an eight-item menu, then adds it to
 * Lab3D.labObjs. Start fills the labRongQi step tables from the body scale and the numeric value
 * of mlType, and attaches the particle systems. Each Update sets isMiFeng from what sits on
 * linkByCenter, redraws the contents and effects, recomputes mass, switches rigidbody and shadow
 * state, runs the shake animation and re-snaps links. LateUpdate then passes each particle system
 * to LabRongQi.PSXiuZheng.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

public partial class _ZhuiXingPing_S : MonoBehaviour {

	/// <summary>
	/// The GameObject this component is attached to; Awake renames it, and Update checks its layer
	/// to detect dragging.
	/// </summary>
	GameObject gmeObjMain;
	GameObject gmeBody;
	/// <summary>
	/// World position and euler angles saved when a shake starts, and restored when the shake ends.
	/// </summary>
	Vector3 backupPosition, backupeulerAngles;
	/// <summary>
	/// Screen-space text object. Update only moves it to the screen point of gmePointText or
	/// destroys it; no assignment to it appears here.
	/// </summary>
	GameObject gmeTextNoraml;
	GameObject gmePointText;
	/// <summary>
	/// Child object whose world position becomes linkByPropertys[0].position, and against which
	/// linked objects are tested for isMiFeng.
	/// </summary>
	GameObject linkByCenter;
	
	GameObject gmeLiquidMesh;
	/// <summary>
	/// initMeshScale and initOtherScale are both derived from gmeBody's x scale in Awake and scale
	/// every length table built in Start.
	/// </summary>
	float initMeshScale;
	float initOtherScale;

	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten child objects whose names are a shared prefix followed by the digit 0 to 9; DrawAll
	/// receives them by ref.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;

	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	private LabObjectChem labObj;
	/// <summary>
	/// Set only in Awake from the name prefix. Start and Update parse it as a number, and the shake
	/// code uses its first two characters.
	/// </summary>
	private string mlType;
	/// <summary>
	/// Margin subtracted from each side of the desktop bounds on x and z, so the object stays that
	/// far inside the edges.
	/// </summary>
	private float halfR;

	//ZhenDang
	private GameObject gmeShake;
	/// <summary>
	/// Time.time when the shake began; the shake ends once the elapsed time exceeds
	/// labRongQi.lifeTimeZD.
	/// </summary>
	private float startTimeZD;
	/// <summary>
	/// Guards against starting a second shake while one is running; it is true from setup until the
	/// timeout restores the pose.
	/// </summary>
	private bool isShaking;

	/// <summary>
	/// Marker child used in Update to keep the object from sinking below y = 0.
	/// </summary>
	GameObject flagPoint;

	[MethodImpl(MethodImplOptions.NoInlining)]
	// Use this for initialization
	void Awake () 
	{
		// Collects child references, works out mlType and the per-type halfR, and registers a
		// fully described LabObjectChem. Start reads initMeshScale, mlType and labObj, so Awake
		// must run before it, as Unity guarantees.
		Lab3D.LinkByProperty linkByProperty;
		Lab3D.LinkToProperty linkToProperty;

		flagPoint = Lab3D.GetChildGameObjectStartsWith(gameObject, MyCommon.KX0Str(0xE59A));
		gmeObjMain = gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0xCFE2));
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, MyCommon.KX0Str(0x7BE4));
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, MyCommon.KX0Str(0x7C0C));
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, MyCommon.KX0Str(0x7C34));
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, MyCommon.KX0Str(0x7C62));
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x8AE2));
		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x98CA));

		// Each branch takes the next number from Lab3D.ObjNameNO and then increments it. With
		// ObjNameNO at 5, the new name ends in 5, the counter becomes 6, and showName below also
		// ends in 5 because it uses ObjNameNO - 1.
		if (gmeObjMain.name.StartsWith(MyCommon.KX0Str(0xE5B0)))
		{
			mlType = MyCommon.KX0Str(0x9E72);
			// The new name no longer begins with the matched prefix, so matching has to happen
			// here, before any later code reads gmeObjMain.name.
			gmeObjMain.name = MyCommon.KX0Str(0xE5D8) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(MyCommon.KX0Str(0xE600)))
		{
			mlType = MyCommon.KX0Str(0xBD8A);
			gmeObjMain.name = MyCommon.KX0Str(0xE628) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(MyCommon.KX0Str(0xE650)))
		{
			mlType = MyCommon.KX0Str(0x8A08);
			gmeObjMain.name = MyCommon.KX0Str(0xE678) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(MyCommon.KX0Str(0xE6A0)))
		{
			mlType = MyCommon.KX0Str(0x8C2A);
			gmeObjMain.name = MyCommon.KX0Str(0xE6C8) + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith(MyCommon.KX0Str(0xE6F0)))
		{
			mlType = MyCommon.KX0Str(0xE716);
			gmeObjMain.name = MyCommon.KX0Str(0xE720) + Lab3D.ObjNameNO++;
		}

		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x7CAC));
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x7CC4));

		// Worked example: a body x scale of 5.503556 gives initMeshScale 2 and initOtherScale
		// about 1.1695.
		initMeshScale = gmeBody.transform.localScale.x / 2.751778f; //气泡是Body.scale/2.751778
		initOtherScale = gmeBody.transform.localScale.x / 4.70577f; //喷雾是Body.scale/4.70577

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x7CD6));
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x7CEC));

		// The loop always fills all ten slots, whether or not each lookup finds a child.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, MyCommon.KX0Str(0x7D0C) + i);
		}

		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		// ObjNameNO - 1 is the number just given to the new name, so name and showName share the
		// same suffix.
		labObj.showName = MyCommon.KX0Str(0xE746) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";

		// This second chain must match the five mlType values set above. Any other value only logs
		// an error and leaves halfR at 0.
		if (mlType == MyCommon.KX0Str(0x9E72))
		{
			labObj.prefabName = MyCommon.KX0Str(0xE750);
			labObj.type = MyCommon.KX0Str(0x5E30);
			halfR = 0.03f;
		}
		else if (mlType == MyCommon.KX0Str(0xBD8A))
		{
			labObj.prefabName = MyCommon.KX0Str(0xE7AA);
			labObj.type = MyCommon.KX0Str(0x5E56);
			halfR = 0.034f;
		}
		else if (mlType == MyCommon.KX0Str(0x8A08))
		{
			labObj.prefabName = MyCommon.KX0Str(0xE804);
			labObj.type = MyCommon.KX0Str(0x5E7C);
			halfR = 0.04f;
		}
		else if (mlType == MyCommon.KX0Str(0x8C2A))
		{
			labObj.prefabName = MyCommon.KX0Str(0xE85E);
			labObj.type = MyCommon.KX0Str(0xE6A0);
			halfR = 0.05f;
		}
		else if (mlType == MyCommon.KX0Str(0xE716))
		{
			labObj.prefabName = MyCommon.KX0Str(0xE8B8);
			labObj.type = MyCommon.KX0Str(0xE910);
			halfR = 0.023f;
		}
		else
		{
			Debug.LogError(MyCommon.KX0Str(0xE934));
		}

		// The starting pose recorded here is applied again by Start before the first FixPosition.
		labObj.position0 = gameObject.transform.position;
		labObj.eulerAngles0 = gameObject.transform.eulerAngles;
		labObj.scale0 = gameObject.transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = false;
		// Read from the object's Rigidbody, so the prefab must carry one. Update later replaces
		// this value with the Rigidbody mass plus the contents.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType =ConstLimit.LIMIT_INTERVAL;

		// The desktop box is shrunk by halfR on x and z only; y keeps the full desktop range. For
		// example, desktopMin.x = -1 with halfR 0.03 gives -0.97.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// X and Y rotation use LIMIT_FIXED with limitMinEulerAngles at zero, while Z is left free,
		// which the shake rotation around z relies on.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// The single link-by point. It accepts one object whose position falls within ±0.03 on x
		// and z and ±0.05 on y of the point that UpdateLinkByPropertys sets.
		linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = MyCommon.KX0Str(0x5C8E);
		linkByProperty.linkNameSW = MyCommon.KX0Str(0x98CA);
		linkByProperty.maxLinkCount = 1;
		linkByProperty.rangeMin.x = -0.03f;
		linkByProperty.rangeMax.x = 0.03f;
		linkByProperty.rangeMin.y = -0.05f;
		linkByProperty.rangeMax.y = 0.05f;
		linkByProperty.rangeMin.z = -0.03f;
		linkByProperty.rangeMax.z = 0.03f;
		labObj.linkByPropertys.Add(linkByProperty);

		// Seven link-to entries follow, each sharing the same linkNameSW and starting at the
		// origin. UpdateLinkToPropertys moves them all to the object's position every frame.
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x4CC0);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x4A3A);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		// This entry differs from the others by ry, which is 0.02 for the first mlType and 0.01
		// for every other one.
		linkToProperty.ryRevType = 1;
		linkToProperty.rangeMin.y = 0;
		if (mlType == MyCommon.KX0Str(0x9E72))
		{
			linkToProperty.ry = 0.02f;
		}
		else
		{
			linkToProperty.ry = 0.01f;
		}
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x4C9A);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x514C);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x516C);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x4EEE);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = MyCommon.KX0Str(0x4CB0);
		linkToProperty.linkNameSW = MyCommon.KX0Str(0x796A);
		linkToProperty.position = new Vector3(0, 0, 0);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkToProperty);

		Lab3D.AddTCBoxA(labObj, MyCommon.KX0Str(0x796A));

		labObj.isMenuEnable = true;

		labObj.labMenu = new LabMenu(); //必须使用new创建新的；labObj.labMenu.iCount = 8会导致所有ZhengQi对象的菜单文本都改变(LabAppCaoZuo.cs)
		// The menu offset grows with initMeshScale: with initMeshScale 2 it is (60, 60, 0).
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0); 
		labObj.labMenu.iCount = 8;

		labObj.labMenu.strMenu = new string[8];
		labObj.labMenu.iMenuState = new int[8];

		// Items 0 to 2 start enabled and items 3 to 7 start in state 2. Update later recomputes
		// only items 0 and 1, and only when isMenuAutoControl is set.
		labObj.labMenu.strMenu[0] = MyCommon.KX0Str(0x7D9C);
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = MyCommon.KX0Str(0x7E08);
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = MyCommon.KX0Str(0xC56C);
		labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[3] = MyCommon.KX0Str(0x7E76);
		labObj.labMenu.iMenuState[3] = 2;
		labObj.labMenu.strMenu[4] = MyCommon.KX0Str(0x7EDE);
		labObj.labMenu.iMenuState[4] = 2;
		labObj.labMenu.strMenu[5] = MyCommon.KX0Str(0x7F48);
		labObj.labMenu.iMenuState[5] = 2;
		labObj.labMenu.strMenu[6] = MyCommon.KX0Str(0x5348);
		labObj.labMenu.iMenuState[6] = 2;
		labObj.labMenu.strMenu[7] = MyCommon.KX0Str(0x4BAA);
		labObj.labMenu.iMenuState[7] = 2;

		labObj.settingDialogName = MyCommon.KX0Str(0x7FB4);

		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	// Use this for initialization
	void Start () 
	{
		// Builds labRongQi's tables from initMeshScale, initOtherScale and mlType, attaches the
		// four particle systems, resets the transform and rigidbody to the recorded start values,
		// and ends with one Update pass.
		int i;

		psParticleSteam.Stop();

		// Nine rows of two values, both scaled by initMeshScale. The first column rises from 0.002
		// to 0.1005, so CreatInitMesh is called only after every row is filled.
		labObj.labRongQi.HRCount = 9; //Only Use 9
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

		labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep[0, 1] = 0.0241f * initMeshScale;

		labObj.labRongQi.HRStep[1, 0] = 0.004f * initMeshScale;
		labObj.labRongQi.HRStep[1, 1] = 0.0272f * initMeshScale;

		labObj.labRongQi.HRStep[2, 0] = 0.006f * initMeshScale;
		labObj.labRongQi.HRStep[2, 1] = 0.0286f * initMeshScale;

		labObj.labRongQi.HRStep[3, 0] = 0.008f * initMeshScale;
		labObj.labRongQi.HRStep[3, 1] = 0.0298f * initMeshScale;

		labObj.labRongQi.HRStep[4, 0] = 0.01f * initMeshScale;
		labObj.labRongQi.HRStep[4, 1] = 0.0305f * initMeshScale;

		labObj.labRongQi.HRStep[5, 0] = 0.012f * initMeshScale;
		labObj.labRongQi.HRStep[5, 1] = 0.0308f * initMeshScale;

		labObj.labRongQi.HRStep[6, 0] = 0.0783f * initMeshScale;
		labObj.labRongQi.HRStep[6, 1] = 0.011f * initMeshScale;

		labObj.labRongQi.HRStep[7, 0] = 0.095f * initMeshScale;
		labObj.labRongQi.HRStep[7, 1] = 0.011f * initMeshScale;

		labObj.labRongQi.HRStep[8, 0] = 0.1005f * initMeshScale;
		labObj.labRongQi.HRStep[8, 1] = 0.0125f * initMeshScale;

		labObj.labRongQi.CreatInitMesh(true, true, true);

		labObj.labRongQi.HVCount = 10; //Only Use 10
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		// Column 0 of each row is a height and column 1 is a share of the numeric mlType. Row 0
		// uses initMeshScale with volume 0, and the other rows use initOtherScale. Example: if
		// mlType parses to 250, row 1 gets 100 * 250 / 500 = 50 and row 9 gets 580 * 250 / 500 =
		// 290.
		for (i = 0; i < labObj.labRongQi.HVCount; i++)
		{
			if (i == 0)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
				labObj.labRongQi.HVStep[i, 1] = 0;
			}
			else if (i == 1)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0203f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 100 * float.Parse(mlType) / 500;
			}
			else if (i == 2)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0372f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 200 * float.Parse(mlType) / 500;
			}
			else if (i == 3)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0474f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 250 * float.Parse(mlType) / 500;
			}
			else if (i == 4)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0603f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 300 * float.Parse(mlType) / 500;
			}
			else if (i == 5)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0732f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 350 * float.Parse(mlType) / 500;
			}
			else if (i == 6)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.0889f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 400 * float.Parse(mlType) / 500;
			}
			else if (i == 7)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.1041f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 450 * float.Parse(mlType) / 500;
			}
			else if (i == 8)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.1232f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 500 * float.Parse(mlType) / 500;
			}
			else if (i == 9)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.172f * initOtherScale;
				labObj.labRongQi.HVStep[i, 1] = 580 * float.Parse(mlType) / 500;
			}
		}

		labObj.labRongQi.QDCount = 7; //Only Use 7
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		// Seven rows. Column 0 falls from 105 to 30, column 1 uses the same k * value / 500 rule
		// as HVStep (with k from 0 to 580), and column 2 is always 0.
		for (i = 0; i < labObj.labRongQi.QDCount; i++)
		{
			if (i == 0)
			{
				labObj.labRongQi.QDStep[i, 0] = 105;
				labObj.labRongQi.QDStep[i, 1] = 0;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 1)
			{
				labObj.labRongQi.QDStep[i, 0] = 92;
				labObj.labRongQi.QDStep[i, 1] = 100 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 2)
			{
				labObj.labRongQi.QDStep[i, 0] = 83.43069f;
				labObj.labRongQi.QDStep[i, 1] = 200 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 3)
			{
				labObj.labRongQi.QDStep[i, 0] = 76.8317f;
				labObj.labRongQi.QDStep[i, 1] = 300 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 4)
			{
				labObj.labRongQi.QDStep[i, 0] = 70.9f;
				labObj.labRongQi.QDStep[i, 1] = 400 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 5)
			{
				labObj.labRongQi.QDStep[i, 0] = 61;
				labObj.labRongQi.QDStep[i, 1] = 500 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 6)
			{
				labObj.labRongQi.QDStep[i, 0] = 30;
				labObj.labRongQi.QDStep[i, 1] = 580 * float.Parse(mlType) / 500;
				labObj.labRongQi.QDStep[i, 2] = 0;
			}
		}

		labObj.labRongQi.QDSolidCount = 3;
		// Three rows pairing -105, 0 and 105 with offsets of +0.04, 0 and -0.04 times
		// initOtherScale; the offset changes sign with the first value.
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -105;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		labObj.labRongQi.QDSolidStep[2, 0] = 105;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0218f * initOtherScale, 0.1715f * initOtherScale);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
		// The top of HVStep (0.172 * initOtherScale) plus a fixed 0.05. The bottom values here
		// match HRStep[0,0] and HVStep[0,0].
		labObj.labRongQi.maxHeightQD = 0.172f * initOtherScale + 0.05f;

		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f * initOtherScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.016f * initOtherScale;

		// The largest table volume scaled by 1e-06. For a value of 250 this is 290 * 1e-06 =
		// 0.00029.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

		// For each particle system, the emission and shape module handles are stored in labRongQi
		// and the system is stopped, so nothing plays until the draw methods in Update start it.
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

		// Resets the pose to the values recorded in Awake. Rotate from identity applies
		// eulerAngles0 as a fresh rotation instead of adding it to the current one.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Runs one full frame of logic right away, so flags, mass, menu and link positions are set
		// before Unity's first regular Update call.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	// Update is called once per frame
	void LateUpdate ()
	{
		// Runs after every Update in the frame. Each particle system is passed with its child's
		// local position and a mode (0 for both bubble systems, 1 and 2 for the two other
		// systems).
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	// Update is called once per frame
	void Update () 
	{
		// If the marker has dropped below y = 0, the object is raised by that depth. For example,
		// a marker at y = -0.004 lifts the object by 0.004.
		if (flagPoint)
		{
			if (flagPoint.transform.position.y < 0)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y - flagPoint.transform.position.y, transform.position.z);
			}
		}

		// FixPosition and FixVelocity run at the start and again near the end of Update, so later
		// moves in this frame are also clamped.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// Cleared every frame and set again only from objects sitting within 0.001 of
		// linkByCenter. The first such object with one of the four name prefixes ends the search.
		labObj.chemContainer.isMiFeng = false;
		for (int i = 0; i < labObj.linkedBys.Count; i++)
		{
			LabObject linkObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
			if (Vector3.Distance(linkObj.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
			{
				if (linkObj.name.StartsWith(MyCommon.KX0Str(0x8F18)))
				{
					labObj.chemContainer.isMiFeng = true;
					break;
				}
				else if (linkObj.name.StartsWith(MyCommon.KX0Str(0x8F34)))
				{
					// The last three prefixes need more stacked objects to count: at least 1, 2 or
					// 3 entries in that object's own linkedBys.
					if (linkObj.linkedBys.Count > 0)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				else if (linkObj.name.StartsWith(MyCommon.KX0Str(0x8F50)))
				{
					if (linkObj.linkedBys.Count > 1)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
				else if (linkObj.name.StartsWith(MyCommon.KX0Str(0x8F6C)))
				{
					if (linkObj.linkedBys.Count > 2)
					{
						labObj.chemContainer.isMiFeng = true;
					}
					break;
				}
			}
		}

		// Item 0 is enabled unless isMiFeng, isTalmeRel or isDaoZhi is set or something is linked
		// on top. Item 1 is enabled only while isDaoZhi or isTalmeRel is set. Hidden items are
		// left as they are.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

				if (labObj.chemContainer.isMiFeng)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0)
				{
					labObj.labMenu.iMenuState[0] = 0;
				}
			}

			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;

				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

		// Steam is stopped while isMiFeng is set; otherwise DrawZhengQi drives psParticleSteam.
		if (labObj.chemContainer.isMiFeng)
		{
			psParticleSteam.Stop();
		}
		else
		{
			labObj.labRongQi.DrawZhengQi(psParticleSteam);
		}

		labObj.labRongQi.DealTalmeRel(labObj, 0);
		labObj.labRongQi.DealYiChu(labObj);

		// Example: a Rigidbody mass of 0.2 with all_zhi_liang 100 and all_fuli 0.05 gives 0.2 +
		// 0.1 - 0.05 = 0.25. Masses of objects linked on top are then added, which already include
		// anything stacked on them.
		labObj.mass = 0;
		Rigidbody linkBodyRigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
		if (linkBodyRigidbody != null)
		{
			labObj.mass = linkBodyRigidbody.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

		foreach (Lab3D.LinkedBy xOwner in labObj.linkedBys)
		{
			LabObject ownerObj = Lab3D.FindLabObjectByGuid(xOwner.linkByGuid);
			// While the mouse is held, an owner on the layer named by KX0Str(0xAFC) is skipped, so
			// the object being dragged adds no weight.
			if (Lab3D.mouseState == MouseState.MouseDown)
			{
				if (ownerObj.gmeObj.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)))
				{
					continue;
				}
			}

			labObj.mass += ownerObj.mass;
		}

		if (gmeTextNoraml != null)
		{
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}

		// While dragged, shaking or in isTalmeRel, gravity is turned off, the body is put to sleep
		// and its velocity is zeroed, so physics does not fight the scripted motion.
		if ((gmeObjMain.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)) && Lab3D.mouseState == MouseState.MouseDown)
			|| labObj.labRongQi.isZhenDang || labObj.labRongQi.isTalmeRel)
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			}

			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
			{
				Destroy(gmeTextNoraml);
			}
		}
		else
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				// Keeps only the vertical velocity, so after release the object can fall but
				// cannot slide sideways.
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		// Shadows stay on when Lab3D.isAlwaysShowShadow is set; otherwise they are on only while
		// the object is on the KX0Str(0xAFC) layer.
		if (Lab3D.isAlwaysShowShadow)
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else if (gmeObjMain.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		//Shake
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A shake requested while something is linked on top is cancelled. Otherwise the
			// object is detached from its links when it has more than one, and lifted by 0.01.
			if (labObj.linkedBys.Count != 0)
			{
				labObj.labRongQi.isZhenDang = false;
				isShaking = false;
			}
			else
			{
				if (labObj.linkedTos.Count > 1)
				{
					Lab3D.RemoveLinkTos(labObj, true);
					transform.position = transform.position + new Vector3(0, 0.01f, 0);
				}

				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;

				// The pivot sits above the object by the first two characters of mlType times
				// 0.0075. For example, "25" gives 0.1875.
				Vector3 vPT = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);
				gmeShake = Instantiate(Resources.Load(MyCommon.KX0Str(0xC7B2)), vPT, Quaternion.identity) as GameObject;

				// Parenting before rotating gmeShake makes the object swing around the pivot
				// instead of turning in place.
				gameObject.transform.parent = gmeShake.transform;
				isShaking = true;
				startTimeZD = Time.time;
			}
		}

		if (isShaking)
		{
			if (gameObject.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)))
			{
				gameObject.layer = LayerMask.NameToLayer(MyCommon.KX0Str(0xB36));
			}

			// When the shake ends, the saved pose is restored. The object is unparented at the end
			// of every shake frame, so destroying gmeShake does not take the object with it.
			if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
			{
				isShaking = false;
				gameObject.transform.position = backupPosition;
				gameObject.transform.eulerAngles = backupeulerAngles;
				Destroy(gmeShake);
				labObj.labRongQi.isZhenDang = false;
			}
			else
			{
				gameObject.transform.parent = gmeShake.transform;

				// boolZD gives the direction of swing. currentRadZD moves by speedZD * deltaTime
				// toward maxRadZD and then back toward minRadZD. With speedZD 90 at 50 fps, it
				// moves 1.8 per frame.
				if (labObj.labRongQi.boolZD)
				{
					if (labObj.labRongQi.currentRadZD > 180)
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

				// Order matters here: rotate the pivot, zero the child's local rotation so it
				// matches the pivot, then unparent. Unparenting keeps the world pose, so the swing
				// persists without lasting parenting.
				gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
				gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
				gameObject.transform.parent = null;
			}
		}

		// While in isTalmeRel or shaking, nothing can link onto this object, and only link-to
		// entries of type KX0Str(0xB7C) stay usable.
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty xOwner in labObj.linkByPropertys)
			{
				xOwner.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty xTo in labObj.linkToPropertys)
			{
				if (xTo.linkType != MyCommon.KX0Str(0xB7C))
				{
					xTo.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty xOwner in labObj.linkByPropertys)
			{
				xOwner.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty xTo in labObj.linkToPropertys)
			{
				xTo.isEnable = true;
			}
		}

		// Link points are refreshed, links are applied and snapped, and the pose is clamped. The
		// points are then refreshed again so other objects read positions from after the snapping.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		// Only index 0 is updated because Awake adds exactly one link-by property.
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty xTo in labObj.linkToPropertys)
		{
			// Every link-to point follows the object's world position, matching the zero offsets
			// set in Awake.
			xTo.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While this object is being dragged, its links do not move it.
		if(gmeObjMain.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo xLink in labObj.linkedTos)
		{
			// Links of any other type make the body kinematic and pin it at the linked point plus
			// relativePosition. Type KX0Str(0xB7C) only aligns z, and only when the object is on
			// the drag layer or has exactly one link.
			if (xLink.linkType != MyCommon.KX0Str(0xB7C))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = xLink.linkByProperty.position + xLink.relativePosition;
				continue;
			}

			if (labObj.gmeObj.layer == LayerMask.NameToLayer(MyCommon.KX0Str(0xAFC)) || labObj.linkedTos.Count == 1)
			{
				if(Lab3D.FindLabObjectByGuid(xLink.guid) != null)
				{
					GameObject sdeLinkBy = Lab3D.FindLabObjectByGuid(xLink.guid).gmeObj;

					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, sdeLinkBy.transform.position.z);
				}
			}
		}
	}
}
