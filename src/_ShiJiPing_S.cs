/*
 * Turns a container prefab into a registered LabObjectChem and keeps it in step with the
 * simulation each frame. Awake finds the named child meshes and particle objects, reads the
 * capacity from the object's name prefix and renames the object with the shared Lab3D.ObjNameNO
 * counter. It then fills the limit, link and menu settings and adds the object to Lab3D.labObjs.
 * Start depends on mlType, initMeshScale and those children, and from them builds the labRongQi
 * height, volume and pouring tables. Update recomputes limits, sealing, menu states, mass,
 * rigidbody and shadow state, applies link positions, and then clamps; LateUpdate adjusts the
 * particle systems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Runtime.CompilerServices;

public class _ShiJiPing_S : MonoBehaviour
{
	GameObject gmeObjMain;

	//根部物体
	GameObject gmeBody;
	/// <summary>
	/// Child whose world position is copied into linkByPropertys[0] by UpdateLinkByPropertys, so
	/// that list needs its first entry before the first call.
	/// </summary>
	GameObject linkByCenter;
	/// <summary>
	/// Not assigned in this class; while non-null, Update moves it to the screen point of
	/// gmePointText and destroys it while the bottle is held or in the isTalmeRel state.
	/// </summary>
	GameObject gmeTextNoraml;
	GameObject gmePointText;

	//三种物态物体
	GameObject gmeLiquidMesh;
	/// <summary>
	/// Body x scale divided by 1.3, used to scale the lower heights and the radius table; a body
	/// scale of 2.6 gives 2, so every table value is doubled.
	/// </summary>
	float initMeshScale;
	/// <summary>
	/// Same formula as initMeshScale, but used for the upper heights, the pouring point and the
	/// tube axis.
	/// </summary>
	float initOtherScale;
	GameObject gmeGasMesh;
	GameObject gmeSolidMesh;
	GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten granule objects, filled in Awake from children whose names end in 0 to 9.
	/// </summary>
	GameObject[] gmeSolidMeshKeLi;

	//三种物态气泡物体
	GameObject gmePSQiPaoTypeA;
	GameObject gmePSQiPaoTypeB;

	GameObject gmePSChenDianTypeA;
	GameObject gmePSChenDianTypeB;

	//实验对象
	LabObjectChem labObj;
	/// <summary>
	/// Capacity text such as "250mL", taken from the name prefix; it picks the prefab name, halfR
	/// and link type, and Start parses its number. If no prefix matches it stays null and the
	/// switch logs an error.
	/// </summary>
	string mlType;

	/// <summary>
	/// Margin taken off the desktop bounds in x and z; set per capacity in the switch.
	/// </summary>
	float halfR;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		//加载时清除附属物体
		if (Lab3D.isLoading)
		{
			// While loading, the first child whose name contains "TC" or "镜" is removed from
			// labObjs and destroyed; the break stops after that one match.
			IEnumerator e = this.transform.GetEnumerator();
			while (e.MoveNext())
			{
				Transform child = (Transform)e.Current;
				if (child.gameObject.name.IndexOf("TC") != -1 || child.gameObject.name.IndexOf("镜") != -1)
				{
					Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(child.gameObject));
					DestroyImmediate(child.gameObject);
					break;
				}
			}
		}

		//对象赋初值
		gmeObjMain = this.gameObject;

		// All child lookups go by name prefix under this object.
		gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "实验20*9*4_瓶身");
		//三种物态气泡物体
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "实验20*9*4_气泡_站位粉末");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "实验20*9*4_气泡_上浮水");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "实验20*9*4_沉淀_粉末沉淀");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "实验20*9*4_沉淀_沉淀_液体混合");
		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "试剂瓶连接中心点");

		//根据名字确定规格
		if (gmeObjMain.name.StartsWith("实验器材_试剂瓶60mL"))
		{
			// A match renames the object to the "实验_" form plus the counter, which is then
			// post-incremented; with the counter at 5 the name ends in "60mL5" and the counter
			// becomes 6.
			mlType = "60mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶60mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶100mL"))
		{
			mlType = "100mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶100mL" + Lab3D.ObjNameNO++;
		}

		if (gmeObjMain.name.StartsWith("实验器材_试剂瓶125mL"))
		{
			mlType = "125mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶125mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶250mL"))
		{
			mlType = "250mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶250mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶350mL"))
		{
			mlType = "350mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶350mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶500mL"))
		{
			mlType = "500mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶500mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶1000mL"))
		{
			mlType = "1000mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶1000mL" + Lab3D.ObjNameNO++;
		}
		else if (gmeObjMain.name.StartsWith("实验器材_试剂瓶2500mL"))
		{
			mlType = "2500mL";
			//标记一下对象，方便恢复
			gmeObjMain.name = "实验_试剂瓶2500mL" + Lab3D.ObjNameNO++;
		}

		//液体
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "液体20*9*4_液体Mesh");
		//气体
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "气体20*9*4_气体Mesh");

		if (gmeBody == null)
		{
			Debug.Log(this.gameObject.name);
		}
		//计算静态数据
		initMeshScale = gmeBody.transform.localScale.x / 1.3f;
		initOtherScale = gmeBody.transform.localScale.x / 1.3f;

		//固体
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体20*9*4_粉末Mesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体20*9*4_粉末Mesh_粉末Mesh");
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Slot i takes the child whose name starts with the granule prefix followed by i.
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "固体20*9*4_粉末Mesh_可粒" + i);
		}

		//给脚本赋值
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;

		//名字
		labObj.name = gmeObjMain.name;
		// Uses ObjNameNO - 1 because the rename above already incremented the counter, so the
		// display number matches the name's suffix.
		labObj.showName = "波尔天" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		// Back-reference so the container can reach its owning lab object.
		labObj.chemContainer.labObj = labObj;

		// Each capacity sets the prefab name used to recreate the object, its type string and
		// halfR; 60mL and 100mL get their own type strings.
		switch (mlType)
		{
			case "60mL":
				labObj.prefabName = "实验_试剂瓶60mL";
				labObj.type = "solution";
				//限定位置
				halfR = 0.02f;
				break;
			case "100mL":
				labObj.prefabName = "实验_试剂瓶100mL";
				labObj.type = "solid";
				//限定位置
				halfR = 0.02f;
				break;
			case "125mL":
				labObj.prefabName = "实验_试剂瓶125mL";
				labObj.type = "试剂瓶125mL";
				//限定位置
				halfR = 0.02f;
				break;
			case "250mL":
				labObj.prefabName = "实验_试剂瓶250mL";
				labObj.type = "试剂瓶250mL";
				//限定位置
				halfR = 0.02f;
				break;
			case "350mL":
				labObj.prefabName = "实验_试剂瓶350mL";
				labObj.type = "试剂瓶350mL";
				//限定位置
				halfR = 0.03f;
				break;
			case "500mL":
				labObj.prefabName = "实验_试剂瓶500mL";
				labObj.type = "试剂瓶500mL";
				//限定位置
				halfR = 0.03f;
				break;
			case "1000mL":
				labObj.prefabName = "实验_试剂瓶1000mL";
				labObj.type = "试剂瓶1000mL";
				//限定位置
				halfR = 0.04f;
				break;
			case "2500mL":
				labObj.prefabName = "实验_试剂瓶2500mL";
				labObj.type = "试剂瓶2500mL";
				//限定位置
				halfR = 0.04f;
				break;
			default:
				Debug.LogError("试剂瓶参数错误！");
				break;
		}

		//实验对象数据
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;

		labObj.isCastShadows = true; //投影显示
		labObj.isRigidbody = true;	//刚体属性
		labObj.isUseGravity = true; //重力
		labObj.isKinematic = false; //物理引擎控制位置属性

		// Reads the prefab's Rigidbody mass here; Update later recomputes mass with the contents
		// added.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Only x and z are inset by halfR; y keeps the desktop limits. Example: desktopMin.x =
		// -0.5 with halfR 0.03 gives -0.47.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);

		// Rotation about x and y is fixed at the zero minimum below, while z is left unlimited.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// One link-by point at the connection-center child, accepting one link; capacities are
		// paired into four link types whose range boxes grow with size, e.g. 500mL gives x and z
		// ±0.03 and y -0.1 to 0.03.
		Lab3D.LinkByProperty link = new Lab3D.LinkByProperty();
		link.linkNameSW = "试剂瓶连接中心点";
		link.maxLinkCount = 1;
		if (mlType == "60mL" || mlType == "100mL")
		{
			link.linkType = "试剂瓶口1";
			link.rangeMin.x = -0.02f; link.rangeMax.x = 0.02f;
			link.rangeMin.y = -0.08f; link.rangeMax.y = 0.02f;
			link.rangeMin.z = -0.02f; link.rangeMax.z = 0.02f;
		}
		else if (mlType == "125mL" || mlType == "250mL")
		{
			link.linkType = "试剂瓶口2";
			link.rangeMin.x = -0.02f; link.rangeMax.x = 0.02f;
			link.rangeMin.y = -0.08f; link.rangeMax.y = 0.02f;
			link.rangeMin.z = -0.02f; link.rangeMax.z = 0.02f;
		}
		else if (mlType == "350mL" || mlType == "500mL")
		{
			link.linkType = "试剂瓶口3";
			link.rangeMin.x = -0.03f; link.rangeMax.x = 0.03f;
			link.rangeMin.y = -0.1f; link.rangeMax.y = 0.03f;
			link.rangeMin.z = -0.03f; link.rangeMax.z = 0.03f;
		}
		else if (mlType == "1000mL" || mlType == "2500mL")
		{
			link.linkType = "试剂瓶口4";
			link.rangeMin.x = -0.04f; link.rangeMax.x = 0.04f;
			link.rangeMin.y = -0.12f; link.rangeMax.y = 0.03f;
			link.rangeMin.z = -0.04f; link.rangeMax.z = 0.04f;
		}
		// Added first, so it sits at index 0, where UpdateLinkByPropertys writes.
		labObj.linkByPropertys.Add(link);

		// Four link-to entries follow, all on the same named point with y set to RevType.DingDian;
		// their positions are overwritten with the object position on every sync.
		Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "放置";
		linkTo.linkNameSW = "瓶口";
		linkTo.position = new Vector3(0, 0, 0);
		linkTo.xRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.x = 0;
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		linkTo.zRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkTo);

		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "倾倒";
		linkTo.linkNameSW = "瓶口";
		linkTo.position = new Vector3(0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		// Only this second entry also sets ryRevType and ry.
		linkTo.ryRevType = 1;
		linkTo.rangeMin.y = 0;
		linkTo.ry = 0.02f;
		labObj.linkToPropertys.Add(linkTo);

		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "夹持";
		linkTo.linkNameSW = "瓶口";
		linkTo.position = new Vector3(0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkTo);

		linkTo = new Lab3D.LinkToProperty();
		linkTo.linkType = "盖塞";
		linkTo.linkNameSW = "瓶口";
		linkTo.position = new Vector3(0, 0, 0);
		linkTo.yRevType = Lab3D.RevType.DingDian;
		linkTo.rangeMin.y = 0;
		labObj.linkToPropertys.Add(linkTo);

		//瓶盖赋值
		Lab3D.AddTCBoxA(labObj, "瓶口");

		//菜单
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		// Menu offset scales with size: initMeshScale 1 gives (30, 30, 0).
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
		// Six entries: 0 and 1 start enabled, 2 and 5 start at state 0, 3 and 4 are hidden; Update
		// only changes entries 0 and 1.
		labObj.labMenu.iCount = 6;
		labObj.labMenu.strMenu = new string[6];
		labObj.labMenu.iMenuState = new int[6];
		labObj.labMenu.strMenu[0] = "清倒";
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[1] = "沉淀";
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
		labObj.labMenu.strMenu[2] = "干燥";
		labObj.labMenu.iMenuState[2] = 0;
		labObj.labMenu.strMenu[3] = "震荡";
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[4] = "震摇";
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
		labObj.labMenu.strMenu[5] = "密封";
		labObj.labMenu.iMenuState[5] = 0;
		labObj.settingDialogName = "试剂瓶设置";

		//把脚本添加到列表
		Lab3D.labObjs.Add(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start()
	{
		int i;

		// Reading .material gives this renderer its own material instance before the queue is
		// raised by 10.
		gmeBody.GetComponent<MeshRenderer>().material.renderQueue += 10;

		//人工添加的东西仍然属性的
		if (!Lab3D.isLoading)
		{
			// When not loading, the first child named with "TC" or "镜" is moved to this object's
			// parent and its lab object gets this object's name as parentName.
			IEnumerator e = this.transform.GetEnumerator();
			while (e.MoveNext())
			{
				Transform child = (Transform)e.Current;
				if (child.gameObject.name.IndexOf("TC") != -1 || child.gameObject.name.IndexOf("镜") != -1)
				{
					child.SetParent(this.gameObject.transform.parent);
					Lab3D.FindLabObjectByGameObject(child.gameObject).parentName = labObj.name;
					break;
				}
			}
		}

		//算法数据
		labObj.labRongQi.HRCount = 18;
		//转速
		labObj.labRongQi.degStep = 6;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		float[,] hrTable = new float[,]
		{
			{ 0.002f, 0.0145f },
			{ 0.003f, 0.0153f },
			{ 0.004f, 0.0156f },
			{ 0.02f, 0.01715f },
			{ 0.031f, 0.0178f },
			{ 0.0484f, 0.0189f },
			{ 0.0544f, 0.0189f },
			{ 0.056f, 0.0186f },
			{ 0.0575f, 0.0179f },
			{ 0.058f, 0.0172f },
			{ 0.0585f, 0.0161f },
			{ 0.059f, 0.0154f },
			{ 0.06f, 0.0123f },
			{ 0.061f, 0.0093f },
			{ 0.062f, 0.0077f },
			{ 0.063f, 0.0068f },
			{ 0.0717f, 0.0069f },
			{ 0.0773f, 0.0089f }
		};
		for (i = 0; i < labObj.labRongQi.HRCount; i++)
		{
			// Both columns are scaled by initMeshScale; row {0.0484, 0.0189} at scale 2 becomes
			// {0.0968, 0.0378}.
			labObj.labRongQi.HRStep[i, 0] = hrTable[i, 0] * initMeshScale;
			labObj.labRongQi.HRStep[i, 1] = hrTable[i, 1] * initMeshScale;
		}

		// Called after HRStep is filled, so the initial meshes are built from the scaled table.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		//体积数据
		labObj.labRongQi.HVCount = 3;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep[0, 1] = 0;
		labObj.labRongQi.HVStep[1, 0] = 0.0582f * initOtherScale;
		// Capacity comes from mlType minus its trailing "mL", so "250mL" gives 250.
		labObj.labRongQi.HVStep[1, 1] = (60 * float.Parse(mlType.Substring(0, mlType.Length - 2))) / 60;
		labObj.labRongQi.HVStep[2, 0] = 0.07719f * initOtherScale;
		labObj.labRongQi.HVStep[2, 1] = (62 * float.Parse(mlType.Substring(0, mlType.Length - 2))) / 60;

		//倾倒有关参数
		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		labObj.labRongQi.QDStep[0, 0] = 105;
		labObj.labRongQi.QDStep[0, 1] = 0;
		labObj.labRongQi.QDStep[0, 2] = 0;
		labObj.labRongQi.QDStep[1, 0] = 30;
		labObj.labRongQi.QDStep[1, 1] = (62 * float.Parse(mlType.Substring(0, mlType.Length - 2))) / 60;
		labObj.labRongQi.QDStep[1, 2] = 0;

		//固体有关参数
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -105;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.013f;
		labObj.labRongQi.QDSolidStep[1, 0] = 0;
		labObj.labRongQi.QDSolidStep[1, 1] = 0;
		labObj.labRongQi.QDSolidStep[2, 0] = 105;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.013f;

		// Pouring point and tube axis use initOtherScale, except the axis bottom, which matches
		// HVStep[0, 0].
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.01f * initOtherScale, 0.07719f * initOtherScale);
		labObj.labRongQi.yBottomQD = 0.002f;
		labObj.labRongQi.maxHeightQD = 0.07719f * initOtherScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.07719f * initOtherScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.005f * initOtherScale;

		// Maximum volume is the last HVStep value times 1e-6; 250mL gives about 2.58e-4. It must
		// follow the HVStep setup.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

		// For each of the three systems, its emission and shape modules are cached and the system
		// is stopped; each object needs a ParticleSystem component.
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

		// Applies the gravity and kinematic flags chosen in Awake.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Ends by clamping, syncing links and running one Update pass directly, so per-frame state
		// is set up within Start.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void LateUpdate()
	{
		// Bubble systems pass 0 and the sediment system passes 1, each with its object's local
		// position.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		//限定位置
		if (labObj.labRongQi.isTalmeRel)
		{
			// In the isTalmeRel state the lower y limit is raised 0.015 above the desktop.
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.015f, Lab3D.labScene.desktopMin.z + halfR);
		}
		else
		{
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		}

		//密封
		labObj.chemContainer.isMiFeng = false;
		if (labObj.linkedBys.Count > 0)
		{
			labObj.chemContainer.isMiFeng = true;
		}

		//菜单
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			// Unless hidden, entry 0 is reset to enabled and then set to 0 when sealed, in
			// isTalmeRel, in isDaoZhi, or linked.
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
				// Unless hidden, entry 1 stays enabled only while isDaoZhi or isTalmeRel holds.
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
				{
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}

		// Drawing, bubbles, sediment and overflow are handled after limits and menus are set.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		//重量
		labObj.mass = 0;
		Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
		if (body != null)
		{
			labObj.mass = body.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
		{
			if (Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid) == null)
			{
				continue;
			}
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			// A linked object on this layer is left out while the mouse is down.
			if (Lab3D.mouseState == MouseState.MouseDown && linkedByObj.gmeObj.layer == LayerMask.NameToLayer("Cell_20_30_2_12_1"))
			{
				continue;
			}
			labObj.mass += linkedByObj.mass;
		}

		if (gmeTextNoraml != null)
		{
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}

		//刚体状态
		if ((gmeObjMain.layer == LayerMask.NameToLayer("Cell_20_30_2_12_1") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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
				// Otherwise the flags from labObj come back and horizontal velocity is cleared,
				// keeping only y.
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		//投影显示
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Cell_20_30_2_12_1"))
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		//连接开关
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				if (linkTo.linkType != "连接")
				{
					linkTo.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkBy in labObj.linkByPropertys)
			{
				linkBy.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
			{
				linkTo.isEnable = true;
			}
		}

		// Order: sync positions, let Lab3D resolve link-tos, move by links, clamp, then sync again
		// so the stored link positions match the final transform.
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
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkTo in labObj.linkToPropertys)
		{
			// Every link-to position is the object's root position.
			linkTo.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Nothing moves while the object is held on this layer with the mouse down.
		if (gmeObjMain.layer == LayerMask.NameToLayer("Cell_20_30_2_12_1") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		GameObject tempWhoGme = null;
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "连接")
			{
				// Non-"连接" links make the body kinematic and place it at the link-by position plus
				// the offset; with several, the last in the list wins.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}

			// "连接" links copy only z from the linked object, and only when the object is on this
			// layer or has exactly one linkedTo.
			if (labObj.gmeObj.layer != LayerMask.NameToLayer("Cell_20_30_2_12_1") && labObj.linkedTos.Count != 1)
			{
				continue;
			}
			if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
			{
				continue;
			}

			tempWhoGme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
			labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tempWhoGme.transform.position.z);
		}
	}
}
