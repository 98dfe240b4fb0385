/*
 * Registers its game object as a lab vessel with the shared Lab3D scene, sets up its menu,
 * movement limits, link points and container geometry, then redraws and constrains it every frame.
 * Awake builds the LabObjectChem record, adds it to Lab3D.labObjs and finds child meshes and
 * particle systems by name. Start runs after Awake: it restores the saved transform, fills the
 * labRongQi step tables, caches particle modules and calls Update once. Update switches body and
 * geometry on labRongQi.isTalmeRel, redraws contents, recomputes mass, freezes or releases the
 * rigidbody and follows links. LateUpdate passes the four particle systems to
 * LabRongQi.PSXiuZheng, and all methods share state through labObj.
 */
using UnityEngine;


public class _LvZhiPian_S : MonoBehaviour
{
	/// <summary>
	/// Multiplier applied to the geometry values. Awake sets it to 1, so every scaled value equals
	/// its literal, for example 0.04f * 1 = 0.04.
	/// </summary>
	private float initMeshScale;
	private GameObject gmeTalmeRelPoint;
	private GameObject gmeLiquidMesh;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	/// <summary>
	/// Ten slots, filled in Awake from children whose names start with "MKeLi0" to "MKeLi9", and
	/// passed by ref to DrawAll each frame.
	/// </summary>
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	/// <summary>
	/// Record shared with Lab3D through which every method reads and writes state. It is null until
	/// Awake runs.
	/// </summary>
	private LabObjectChem labObj;
	private string mlType;
	/// <summary>
	/// Inset taken off each x and z edge of the desktop bounds, so the allowed x range is
	/// desktopMin.x + 0.05 to desktopMax.x - 0.05.
	/// </summary>
	private float halfR;
	/// <summary>
	/// Update makes "MMain" active whenever isTalmeRel is clear, and activates "MWQ" in its place
	/// only while the flag is set and all_guti_tiji is below 9.
	/// </summary>
	private GameObject gmeMainBody;
	private GameObject gmeWQBody;

	// Use this for initialization
	void Awake()
	{
		// （1）定义物体的连接主/被动参数
		Lab3D.LinkToProperty lt;

		// Must be set before any geometry value below is multiplied by it.
		initMeshScale = 1f;

		// （2）生成物体，修改属性。
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.type = "_LvZhiPian_S";
		// ObjNameNO is post-incremented here, so showName subtracts 1 to reuse the same number. If
		// the counter was 4, name and showName both end in 4 and the counter becomes 5.
		gameObject.name = this.GetType().ToString() + Lab3D.ObjNameNO++;
		labObj.prefabName = "_LvZhiPian_S";
		labObj.showName = this.GetType().ToString() + (Lab3D.ObjNameNO - 1);
		labObj.settingDialogName = "_LvZhiPian_S";
		labObj.name = gameObject.name;
		// Back reference so the container can reach its owning object.
		labObj.chemContainer.labObj = labObj;
		// Physics flags are copied from the Rigidbody if one exists, so Start and Update can
		// reapply them later; without one, fixed defaults are used.
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rb != null)
		{
			labObj.isRigidbody = true;
			labObj.mass = rb.mass;
			labObj.isUseGravity = rb.useGravity;
			labObj.isKinematic = rb.isKinematic;
		}
		else
		{
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			//记得修改mass，参数为克，也就是g。
			labObj.mass = 1;
		}
		labObj.isCastShadows = true;

		// （3）设定菜单，弹出菜单相对于物体的位置、状态信息。
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);// 位移
		// iMenuState, strMenu and iCount all describe seven entries, and their indices must stay
		// aligned. Only entries 0 and 1 start enabled, and Update may swap those two.
		labObj.labMenu.iMenuState = new int[7];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;// 料
		labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;// 液
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;// 气
		labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
		labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;// 排液
		labObj.labMenu.iMenuState[5] = (int)EnumMenuState.Hide;// 排气
		labObj.labMenu.iMenuState[6] = (int)EnumMenuState.Hide;// 换瓶
		labObj.labMenu.iCount = 7;
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.strMenu[0] = "加 料";                     // 1-加料
		labObj.labMenu.strMenu[1] = "加 液";                     // 2-加液
		labObj.labMenu.strMenu[2] = "通 氢";                     // 3-气氢
		labObj.labMenu.strMenu[3] = "降 温";
		labObj.labMenu.strMenu[4] = "排 液";                     // 排液
		labObj.labMenu.strMenu[5] = "排 气";                     // 排气
		labObj.labMenu.strMenu[6] = "换 瓶";                     // 换瓶

		// （5）设定物体运动轨迹限定值，x、z轴请设值0。
		// 最大速度
		labObj.limitMaxVelocity = new Vector3(0, 0, 0);
		// 最小速度
		labObj.limitMinVelocity = new Vector3(0, -10, 0);

		// 物体位置和缩放
		labObj.position0 = transform.position;
		// Start resets the transform to these snapshots before physics is applied.
		labObj.scale0 = transform.localScale;
		labObj.eulerAngles0 = transform.eulerAngles;

		halfR = 0.05f;

		// 物体最小位置
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		// 物体最大位置
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
		// 物体最小欧拉角
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// Positions are tagged LIMIT_INTERVAL on all three axes, velocity only on Y, using the
		// limitMin/Max pairs above. Rotation is fixed on X and Y, while Z has LIMIT_NONE.
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;

		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;

		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.parentName = @"";

		// （6）定义物体主/被动参数。
		lt = new Lab3D.LinkToProperty();
		// Five link properties are added in order, differing only in rangeMin.y (0, 0.002, 0,
		// 0.0005, 0) and the rev types; the second also sets ryRevType to 1. UpdateLinkToPropertys
		// overwrites every position with the object's world position.
		lt.linkType = @"float";
		lt.linkNameSW = @"_LvZhiPian_S";
		lt.position = new Vector3(0, 0, 0);
		lt.xRevType = Lab3D.RevType.DingDian; lt.yRevType = Lab3D.RevType.DingDian; lt.zRevType = Lab3D.RevType.DingDian;
		lt.rangeMin.x = 0; lt.rangeMin.y = 0; lt.rangeMin.z = 0;
		labObj.linkToPropertys.Add(lt);

		lt = new Lab3D.LinkToProperty();
		lt.linkType = @"float";
		lt.linkNameSW = @"_LvZhiPian_S";
		lt.position = new Vector3(0, 0, 0);
		lt.yRevType = Lab3D.RevType.DingDian; lt.ryRevType = 1;
		lt.rangeMin.y = 0.002f;
		labObj.linkToPropertys.Add(lt);

		lt = new Lab3D.LinkToProperty();
		lt.linkType = @"float";
		lt.linkNameSW = @"_LvZhiPian_S";
		lt.position = new Vector3(0, 0, 0);
		lt.yRevType = Lab3D.RevType.DingDian;
		lt.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(lt);

		lt = new Lab3D.LinkToProperty();
		lt.linkType = @"float";
		lt.linkNameSW = @"_LvZhiPian_S";
		lt.position = new Vector3(0, 0, 0);
		lt.xRevType = Lab3D.RevType.DingDian; lt.yRevType = Lab3D.RevType.DingDian; lt.zRevType = Lab3D.RevType.DingDian;
		lt.rangeMin.x = 0; lt.rangeMin.y = 0.0005f; lt.rangeMin.z = 0;
		labObj.linkToPropertys.Add(lt);

		lt = new Lab3D.LinkToProperty();
		lt.linkType = @"float";
		lt.linkNameSW = @"_LvZhiPian_S";
		lt.position = new Vector3(0, 0, 0);
		lt.yRevType = Lab3D.RevType.DingDian;
		lt.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(lt);

		Lab3D.AddTCBoxA(labObj, "_LvZhiPian_S");

		// 初始化网格
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "MKeLi" + i);
		}

		// 获得特效
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PQiPaoSolid");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PQiPaoLiquid");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "PChenDianPSolid");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "PChenDianPLiquid");
		// Looked up by exact name. Update calls SetActive on both every frame, so both children
		// must exist.
		gmeMainBody = Lab3D.GetChildGameObjectByName(gameObject, "MMain");
		gmeWQBody = Lab3D.GetChildGameObjectByName(gameObject, "MWQ");
		// 获得Mesh网格（料、液、气、刻度,方便以后做动画）
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "MSolid");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "MSolidFenMo");
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "MLiquid");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "MGas");

		// Registers the record in the shared scene list.
		Lab3D.labObjs.Add(labObj);

		// 更新链接连接
		UpdateLinkByPropertys();
		// UpdateLinkByPropertys is empty, so only the second call has an effect: it gives each
		// link property the current position.
		UpdateLinkToPropertys();
	}

	// Use this for initialization
	void Start()
	{

		// *** 修改物理状态
		labObj.gmeObj.transform.position = labObj.position0;
		// Rotation is reset to identity before Rotate because Rotate is relative; together they
		// reproduce the saved orientation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.localScale = labObj.scale0;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		if (labObj.isRigidbody)
		{
			// Reapplied only if a Rigidbody was found in Awake.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// Capacity values are set before the container is passed to initGasDX.
		labObj.chemContainer.fMaxV = 1e-07f;
		labObj.chemContainer.fMaxSolidV = 0.00005f;
		LabRongQi.initGasDX(labObj.chemContainer);

		// 水平方向玻璃管
		labObj.labRongQi.HRCount = 3;
		labObj.labRongQi.degStep = 3f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		for (int i = 0; i < labObj.labRongQi.HRCount; i++)
		{
			if (i == 0)
			{
				labObj.labRongQi.HRStep[i, 0] = 0.00005f * initMeshScale;
				labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
			}
			else if (i == 1)
			{
				labObj.labRongQi.HRStep[i, 0] = 0.00006f * initMeshScale;
				labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
			}
			else
			{
				labObj.labRongQi.HRStep[i, 0] = 0.00007f * initMeshScale;
				labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
			}
		}

		// Called only after HRStep is filled; Update repeats the call after its own rebuild.
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// The x of -0.04 has the same magnitude as the 0.04 in HRStep's second column.
		labObj.labRongQi.talmeRelPoint = new Vector3(-0.04f * initMeshScale, 0.00005f * initMeshScale, 0);

		// 圆形气泡的圆环部分
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
		{
			if(i == 0)
			{
				labObj.labRongQi.QDSolidStep[i, 0] = -30f; labObj.labRongQi.QDSolidStep[i, 1] = 0.02f * initMeshScale;
			}
			else if (i == 1)
			{
				labObj.labRongQi.QDSolidStep[i, 0] = 0f; labObj.labRongQi.QDSolidStep[i, 1] = 0f;
			}
			else if (i == 2)
			{
				labObj.labRongQi.QDSolidStep[i, 0] = 30f; labObj.labRongQi.QDSolidStep[i, 1] = -0.02f * initMeshScale;
			}
		}

		// yBottomQD equals HVStep[0,0] (0.00105), and maxHeightQD adds 0.05, the last HV radius.
		// daoGuanAxisMax.y equals HVStep[6,0], and daoGuanAxisR equals the HR width of 0.04.
		labObj.labRongQi.yBottomQD = 0.00105f * initMeshScale;
		labObj.labRongQi.maxHeightQD = 0.00105f * initMeshScale + 0.05f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.007185f * initMeshScale, 0);
		labObj.labRongQi.daoGuanAxisR = 0.04f * initMeshScale;

		// 垂直方向玻璃管
		labObj.labRongQi.HVCount = 8;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		for (int i = 0; i < labObj.labRongQi.HVCount; i++)
		{
			if (i == 0)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.00105f * initMeshScale; // 各段半径
				labObj.labRongQi.HVStep[i, 1] = 0.00f; // 本段长度
			}
			else if (i == 1)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 1f;
			}
			else if (i == 2)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.003f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 2f;
			}
			else if (i == 3)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.004f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 5f;
			}
			else if (i == 4)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.005f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 8f;
			}
			else if (i == 5)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.006f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 10f;
			}
			else if (i == 6)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.007185f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 15.05f;
			}
			else if (i == 7)
			{
				labObj.labRongQi.HVStep[i, 0] = 0.05f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 200f;
			}
		}

		// 圆环形玻璃管
		labObj.labRongQi.QDCount = 5;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		for (int i = 0; i < labObj.labRongQi.QDCount; i++)
		{
			if(i == 0)
			{
				labObj.labRongQi.QDStep[i, 0] = 30f; labObj.labRongQi.QDStep[i, 1] = 0.02f; labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 1)
			{
				labObj.labRongQi.QDStep[i, 0] = 24f; labObj.labRongQi.QDStep[i, 1] = 0.04f; labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 2)
			{
				labObj.labRongQi.QDStep[i, 0] = 18f; labObj.labRongQi.QDStep[i, 1] = 0.06f; labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 3)
			{
				labObj.labRongQi.QDStep[i, 0] = 12f; labObj.labRongQi.QDStep[i, 1] = 0.08f; labObj.labRongQi.QDStep[i, 2] = 0;
			}
			else if (i == 4)
			{
				labObj.labRongQi.QDStep[i, 0] = 6f; labObj.labRongQi.QDStep[i, 1] = 0.10f; labObj.labRongQi.QDStep[i, 2] = 0;
			}
		}

		// 特效赋初值
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;

		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;

		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;

		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;

		// 沉淀平面坐标
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.005f, 0);
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.004f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.004f, 0);

		// Applied after all limits are set, so the starting position and velocity fall within
		// them.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// 更新链接连接
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Runs one full frame pass inside Start. Unity then calls Update again on the first frame,
		// so that frame's logic runs twice.
		Update();
	}

	void Update()
	{
		// Cleared at the start of every frame.
		labObj.chemContainer.isMiFeng = false;

		// When menu auto control is on, the first two entries are swapped by isTalmeRel: "加 料" is
		// enabled when the flag is clear, and "加 液" is enabled when it is set.
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labRongQi.isTalmeRel)
			{
				labObj.labMenu.iMenuState[0] = 0;
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
			}
			else
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				labObj.labMenu.iMenuState[1] = 0;
			}
		}

		if (labObj.labRongQi.isTalmeRel)
		{
			// While isTalmeRel is set, the lowest allowed height is raised by 0.02 above the
			// desktop. Line 497 restores the normal floor once the flag clears.
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z + halfR);

			// While isTalmeRel is set and there are two or more links, every link whose type is not
			// "Mesh" is removed. This leaves the vessel held only by mesh links.
			if (labObj.linkedTos.Count >= 2)
			{
				for (int i = 0; i < labObj.linkedTos.Count; i++)
				{
					if (labObj.linkedTos[i].linkType != "Mesh")
					{
						Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkedTos[i].linkToProperty);
					}
				}
			}

			// The geometry below is rebuilt only on the frame MWQ turns from inactive to active,
			// so qdOffset uses the volume at that moment. For all_guti_tiji = 5, qdOffset = 5 *
			// 0.0032 - 0.03 = -0.014, giving rows (-30, 0.014) and (30, -0.014).
			if (labObj.chemContainer.all_guti_tiji < 9f)
			{
				gmeMainBody.SetActive(false);
				if (!gmeWQBody.activeSelf)
				{
					gmeWQBody.SetActive(true);

					// In this state HRStep and HVStep shrink to two rows each.
					labObj.labRongQi.HRCount = 2;
					labObj.labRongQi.degStep = 3f;
					labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
					labObj.labRongQi.HRStep[0, 0] = 0f * initMeshScale; labObj.labRongQi.HRStep[0, 1] = 1f;
					labObj.labRongQi.HRStep[1, 0] = 0.027f * initMeshScale; labObj.labRongQi.HRStep[1, 1] = 1f;

					labObj.labRongQi.HVCount = 2;
					labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
					labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale; labObj.labRongQi.HVStep[0, 1] = 0f;
					labObj.labRongQi.HVStep[1, 0] = 0.027f; labObj.labRongQi.HVStep[1, 1] = 30f;

					labObj.labRongQi.SQXb2 = 1.5f;
					float qdOffset = labObj.chemContainer.all_guti_tiji * 0.0032f - 0.03f;

					labObj.labRongQi.QDSolidCount = 3;
					labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
					labObj.labRongQi.QDSolidStep[0, 0] = -30f; labObj.labRongQi.QDSolidStep[0, 1] = -qdOffset * initMeshScale;
					labObj.labRongQi.QDSolidStep[1, 0] = 0f; labObj.labRongQi.QDSolidStep[1, 1] = 0f;
					labObj.labRongQi.QDSolidStep[2, 0] = 30f; labObj.labRongQi.QDSolidStep[2, 1] = qdOffset * initMeshScale;
				}
			}
		}
		else
		{
			// MWQ is hidden every frame the flag is clear. The main geometry is rebuilt only on
			// the frame MMain becomes active again; otherwise the tables from Start persist.
			gmeWQBody.SetActive(false);

			// 主体显示
			if (!gmeMainBody.activeSelf)
			{
				gmeMainBody.SetActive(true);

				labObj.labRongQi.HRCount = 3;
				labObj.labRongQi.degStep = 3f;
				labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
				for (int i = 0; i < labObj.labRongQi.HRCount; i++)
				{
					if (i == 0)
					{
						labObj.labRongQi.HRStep[i, 0] = 0.00005f * initMeshScale;
						labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
					}
					else if (i == 1)
					{
						labObj.labRongQi.HRStep[i, 0] = 0.00006f * initMeshScale;
						labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
					}
					else
					{
						labObj.labRongQi.HRStep[i, 0] = 0.00007f * initMeshScale;
						labObj.labRongQi.HRStep[i, 1] = 0.04f * initMeshScale;
					}
				}

				labObj.labRongQi.CreatInitMesh(true, true, true);

				labObj.labRongQi.HVCount = 8;
				labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
				for (int i = 0; i < labObj.labRongQi.HVCount; i++)
				{
					if (i == 0)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.00105f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 0f;
					}
					else if (i == 1)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 1f;
					}
					else if (i == 2)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.003f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 2f;
					}
					else if (i == 3)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.004f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 5f;
					}
					else if (i == 4)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.005f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 8f;
					}
					else if (i == 5)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.006f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 10f;
					}
					else if (i == 6)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.007185f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 15.05f;
					}
					else if (i == 7)
					{
						labObj.labRongQi.HVStep[i, 0] = 0.05f * initMeshScale; labObj.labRongQi.HVStep[i, 1] = 200f;
					}
				}
			}

			// Restores the floor without the 0.02 raise used while isTalmeRel is set.
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		}

		// Contents, bubbles, precipitate, DealTalmeRel and DealYiChu run every frame in this
		// order, whatever the flag.
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
		labObj.labRongQi.DealTalmeRel(labObj, 0f);
		labObj.labRongQi.DealYiChu(labObj);

		// 计算此物体所具备的质量，为固体、液体、气体的和。
		labObj.mass = 0;
		Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
		if (rb != null)
		{
			labObj.mass = rb.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		// Each object linked to this one adds its mass, except one on the MachineSetObject layer
		// while the mouse is down.
		foreach (var g in labObj.linkedBys)
		{
			LabObject to = Lab3D.FindLabObjectByGuid(g.linkByGuid);
			if (Lab3D.mouseState == MouseState.MouseDown && to.gmeObj.layer == LayerMask.NameToLayer("MachineSetObject"))
				continue;
			labObj.mass += to.mass;
		}

		// The body is frozen while it is being set up with the mouse on the MachineSetObject
		// layer, or while isTalmeRel is set. Gravity is turned off and the body is put to sleep
		// with zero velocity.
		if ((gameObject.layer == LayerMask.NameToLayer("MachineSetObject") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
		{
			// Besides the freeze, isKinematic is forced to false.
			if (rb != null)
			{
				rb.useGravity = false;
				rb.isKinematic = false;
				rb.Sleep();
				rb.velocity = new Vector3(0, 0, 0);
			}
		}
		else if (rb != null)
		{
			// Outside the freeze, the stored flags are restored, the body is woken and horizontal
			// velocity is zeroed, keeping only y.
			rb.useGravity = labObj.isUseGravity;
			rb.isKinematic = labObj.isKinematic;
			rb.WakeUp();
			rb.velocity = new Vector3(0, rb.velocity.y, 0);
		}

		// Link points are refreshed before links are followed, and again after FixPosition so they
		// match this frame's final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Link targets are not followed while isTalmeRel is set, so the tilted state is not pulled
		// back by a linked object.
		if (!labObj.labRongQi.isTalmeRel)
		{
			Lab3D.UpdateLinkTos(labObj);
		}
		// Runs even while isTalmeRel is set, unlike UpdateLinkTos.
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	void LateUpdate()
	{
		// Each system is passed with its object's local position; the last argument is 0 for both
		// bubble systems and 1 or 2 for the precipitate systems.
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
	}

	// 更新物体的主动参数。
	public void UpdateLinkByPropertys()
	{

	}

	// 更新物体的被动参数。
	public void UpdateLinkToPropertys()
	{
		// Every entry gets the same world position, with no per-entry offset.
		foreach (Lab3D.LinkToProperty lt in labObj.linkToPropertys)
		{
			lt.position = labObj.gmeObj.transform.position;
		}
	}

	// 更新其连接目标的TransForm值。
	public void UpdateTransFormForLink()
	{
		// Skipped under the same mouse-down MachineSetObject condition that freezes the body in
		// Update.
		if (gameObject.layer == LayerMask.NameToLayer("MachineSetObject") && Lab3D.mouseState == MouseState.MouseDown) return;
		foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
		{
			GameObject gme;
			// A non-Mesh link snaps the object to the linked property's position plus
			// relativePosition and sets it kinematic. Update's rigidbody step reassigns
			// isKinematic on the next frame.
			if (lt.linkType != "Mesh")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("MachineSetObject") || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
				{
					// 设定以Z方向为连接目标
					gme = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;

					// 插入坐标相等
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
				}
			}
		}
	}
}
