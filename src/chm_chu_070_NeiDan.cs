/*
 * Sets up and runs one 内胆 container in the lab scene. Awake reads the size variant from the
 * object's name, renames the object, builds a LabObjectChem with its limits and link properties,
 * and registers it in Lab3D.labObjs. Start fills the labRongQi height, radius, volume and pouring
 * tables, scaling them from the body mesh and the variant's capacity. It then wires up the
 * particle systems and calls Update once directly. Each Update detects sealing, refreshes the menu
 * states, applies the tilt command in intDates[0], draws the contents, drives the shake animation
 * and snaps the object to its links. The trigger callbacks keep labObj.gmeLinkByColliders in step
 * with overlapping objects, and LateUpdate corrects the four child particle systems.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public partial class chm_chu_070_NeiDan : MonoBehaviour
{
	// 声明本实例内所有Private的引用游戏物件
	private GameObject gmeBody;
	private GameObject linkToCenter;
	private GameObject linkByCenterShiGuanKou;
	private GameObject gmeShake;
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Ratios of the body's local scale to 0.024 (x) and 0.02146 (y). Start multiplies every table
	/// radius by the x ratio and every height by the y ratio, so a body at exactly those scales
	/// gives 1.
	/// </summary>
	private float initMeshScaleX;
	private float initMeshScaleY;
	/// <summary>
	/// Capacity relative to the largest variant, fml / 98.125: 06型 gives 1 and 01型 gives 6.28 /
	/// 98.125 ≈ 0.064.
	/// </summary>
	private float initmlScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA;
	private GameObject gmePSQiPaoTypeB;
	public ParticleSystem psParticleSteam;
	private GameObject gmePSChenDianTypeA;
	private GameObject gmePSChenDianTypeB;
	private LabObjectChem labObj;
	private string mlType;
	/// <summary>
	/// Capacity figure of the variant chosen in Awake. It stays 0 if the name matches no variant,
	/// which makes initmlScale 0.
	/// </summary>
	private float fml;
	/// <summary>
	/// Inset applied to the desktop x and z bounds, so the position is clamped halfR inside each
	/// edge.
	/// </summary>
	private float halfR;
	/// <summary>
	/// Time.time when shaking began. Update compares it with labRongQi.lifeTimeZD to end the shake.
	/// </summary>
	private float startTimeZD;
	/// <summary>
	/// True while the object is swung by the temporary pivot in gmeShake. Only Update sets or
	/// clears it.
	/// </summary>
	private bool isShaking;
	/// <summary>
	/// World position and Euler angles captured when shaking starts and written back when it ends,
	/// undoing the swing.
	/// </summary>
	private Vector3 backupPosition, backupeulerAngles;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// {{BEGINSCRIPT(脚本创建)

		Lab3D.LinkByProperty linkByProperty_01;
		Lab3D.LinkToProperty linkToProperty_01, linkToProperty_02, linkToProperty_03;
		Rigidbody rgb_Obj;
		float linkRange = 0f;

		// 获取各个子物件
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_Body");
		gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_气泡_TypeA");
		gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_气泡_TypeB");
		gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_冲击_TypeA");
		gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_冲击_TypeB");
		linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_LinkToCenter");
		linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_LinkByShiGuanKou");

		// 根据对象名称确定规格并重命名
		if (name.StartsWith("对象内胆01"))
		{
			mlType = "01型";
			fml = 6.28f;
			gameObject.name = "内胆01_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("对象内胆02"))
		{
			mlType = "02型";
			fml = 10.85f;
			gameObject.name = "内胆02_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("对象内胆03"))
		{
			mlType = "03型";
			fml = 21.2f;
			gameObject.name = "内胆03_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("对象米与水"))
		{
			mlType = "04型";
			fml = 36.6f;
			gameObject.name = "米与水_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("对象内胆05"))
		{
			mlType = "05型";
			fml = 50.24f;
			gameObject.name = "内胆05_" + Lab3D.ObjNameNO++;
		}
		else if (name.StartsWith("对象内胆06"))
		{
			mlType = "06型";
			fml = 98.125f;
			gameObject.name = "内胆06_" + Lab3D.ObjNameNO++;
		}

		// 获取各个网格
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_LiquidMesh");
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_GasMesh");
		// Needs gmeBody found above. Both ratios are consumed in Start, which Unity runs after
		// Awake.
		initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
		initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
		initmlScale = fml / 98.125f;
		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_SolidMesh");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_SolidMeshFenMo");
		// Ten slots are looked up as 对象_SolidMeshKeli0 through 对象_SolidMeshKeli9 and are passed by
		// ref to DrawAll each Update.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int c = 0; c < 10; c++)
		{
			gmeSolidMeshKeLi[c] = Lab3D.GetChildGameObjectStartsWith(gameObject, "对象_SolidMeshKeli" + c);
		}

		// 创建化学仪器类并初始化基本信息
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		// ObjNameNO was already incremented during the rename, so subtracting 1 recovers the
		// number used there; 内胆01_5 gets showName 内胆5.
		labObj.showName = "内胆" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		// Back-reference from the chemical container to the LabObjectChem that owns it.
		labObj.chemContainer.labObj = labObj;

		// 根据规格设置预制体、类型与连接范围
		switch (mlType)
		{
			case "01型":
				labObj.prefabName = "内胆预制体01";
				labObj.type = "#仪器_内胆01";
				// halfR is 0.03 for every variant. Only linkRange grows with capacity, from 0.04
				// for 01型 to 0.1 for 06型.
				halfR = 0.03f;
				linkRange = 0.04f;
				break;
			case "02型":
				labObj.prefabName = "内胆预制体02";
				labObj.type = "#仪器_内胆02";
				halfR = 0.03f;
				linkRange = 0.048f;
				break;
			case "03型":
				labObj.prefabName = "内胆预制体03";
				labObj.type = "#仪器_内胆03";
				halfR = 0.03f;
				linkRange = 0.06f;
				break;
			case "04型":
				labObj.prefabName = "内胆预制体04";
				labObj.type = "#仪器_米与水";
				halfR = 0.03f;
				linkRange = 0.072f;
				break;
			case "05型":
				labObj.prefabName = "内胆预制体05";
				labObj.type = "#仪器_内胆05";
				halfR = 0.03f;
				linkRange = 0.08f;
				break;
			case "06型":
				labObj.prefabName = "内胆预制体06";
				labObj.type = "#仪器_内胆06";
				halfR = 0.03f;
				linkRange = 0.1f;
				break;
			default:
				Debug.LogError("内胆类型未知");
				break;
		}

		// 保存初始位置...
		{
			// 保存初始化的坐标位置
			labObj.position0 = transform.position;
			// 保存初始化的欧拉角位置
			labObj.eulerAngles0 = transform.eulerAngles;
			// 保存初始化比例
			labObj.scale0 = transform.localScale;
		}

		// These flags are only recorded here. Start copies isUseGravity and isKinematic onto the
		// Rigidbody, and Update reapplies them whenever the object is not being dragged.
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		// 获取自身对象所属刚体
		{
			// Mass falls back to 1 when the object has no Rigidbody.
			rgb_Obj = labObj.gmeObj.GetComponent<Rigidbody>();
			// 提取质量
			if (rgb_Obj != null) labObj.mass = rgb_Obj.mass;
			else labObj.mass = 1f;
		}

		// 位置、角度与速度限制
		{
			// Position stays inside the desktop box shrunk by halfR on x and z (desktopMin.x +
			// 0.03 to desktopMax.x − 0.03), while y uses the raw bounds. x and y rotation,
			// velocity and angular velocity use LIMIT_FIXED with zero min vectors. z rotation is
			// LIMIT_NONE, leaving tilt about z as the free rotation that Update drives.
			labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
			labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
			labObj.limitVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitVYType = ConstLimit.LIMIT_FIXED;
			labObj.limitVZType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinVelocity = Vector3.zero;
			labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
			labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinAngleVelocity = Vector3.zero;
		}

		// 唯一的连接属性，---连接轴中心
		{
			// The single link-by point, of type 牛角, accepts one partner within the offset box from
			// (−0.02, −0.05, −0.02) to (0.02, 0.03, 0.02). UpdateLinkByPropertys moves it onto the
			// 对象_LinkByShiGuanKou child each frame.
			linkByProperty_01 = new Lab3D.LinkByProperty();

			// 连接能力类型
			linkByProperty_01.linkType = "牛角";
			// 匹配的连接属性名
			linkByProperty_01.linkNameSW = "对象_LinkByShiGuanKou";
			linkByProperty_01.maxLinkCount = 1;
			// 最小允许连接位移/角位移(默认为0)
			linkByProperty_01.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
			// 最大允许连接位移/角位移(默认为0)
			linkByProperty_01.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);

			// 将连接属性添加到labObj
			labObj.linkByPropertys.Add(linkByProperty_01);
		}

		// 第一个连接响应属性
		{
			// Index 0 in linkToPropertys, and the one Update disables whenever intDates[0] is
			// neither 0 nor 180. It slides along y (HuaDong) within ±linkRange, for example ±0.04
			// for 01型, written to both the plain and underscore range fields.
			linkToProperty_01 = new Lab3D.LinkToProperty();

			// 连接能力类型
			linkToProperty_01.linkType = "连接属性类型_内胆A";
			// 匹配的连接属性名
			linkToProperty_01.linkNameSW = "对象_LinkToCenter";
			linkToProperty_01.position = gameObject.transform.position;
			linkToProperty_01.yRevType = Lab3D.RevType.HuaDong;
			// With an unknown variant linkRange stays 0 and the y ranges keep their defaults.
			if (linkRange > 0f)
			{
				linkToProperty_01.rangeMin.y = -linkRange;
				linkToProperty_01.rangeMax.y = linkRange;
				linkToProperty_01._rangeMin.y = -linkRange;
				linkToProperty_01._rangeMax.y = linkRange;
			}
			linkToProperty_01.ryRevType = 1;
			linkToProperty_01.ry = 0f;
			linkToProperty_01.isCheckByColliderTrigger = true;

			// 将连接属性添加到labObj
			labObj.linkToPropertys.Add(linkToProperty_01);
		}

		// 第二个连接响应属性
		{
			// Index 1 shares the center and slide range of index 0 but has type 内胆B. It is not
			// subject to the tilt check, so it stays enabled at any tilt whenever linking is
			// enabled.
			linkToProperty_02 = new Lab3D.LinkToProperty();

			// 连接能力类型
			linkToProperty_02.linkType = "连接属性类型_内胆B";
			// 匹配的连接属性名
			linkToProperty_02.linkNameSW = "对象_LinkToCenter";
			linkToProperty_02.position = gameObject.transform.position;
			linkToProperty_02.yRevType = Lab3D.RevType.HuaDong;
			if (linkRange > 0f)
			{
				linkToProperty_02.rangeMin.y = -linkRange;
				linkToProperty_02.rangeMax.y = linkRange;
				linkToProperty_02._rangeMin.y = -linkRange;
				linkToProperty_02._rangeMax.y = linkRange;
			}
			linkToProperty_02.ryRevType = 1;
			linkToProperty_02.ry = 0f;
			linkToProperty_02.isCheckByColliderTrigger = true;

			// 将连接属性添加到labObj
			labObj.linkToPropertys.Add(linkToProperty_02);
		}

		// 第三个连接响应属性
		{
			// Index 2 is a fixed-point link (DingDian on all three axes) of type 错支. Its position
			// tracks the object's own origin rather than the link center, and
			// UpdateTransFormForLink places the origin directly for this type.
			linkToProperty_03 = new Lab3D.LinkToProperty();

			// 连接能力类型
			linkToProperty_03.linkType = "连接属性类型_错支";
			// 匹配的连接属性名
			linkToProperty_03.linkNameSW = "对象_LinkToNeiDan";
			linkToProperty_03.position = gameObject.transform.position;
			linkToProperty_03.xRevType = Lab3D.RevType.DingDian;
			linkToProperty_03.yRevType = Lab3D.RevType.DingDian;
			linkToProperty_03.zRevType = Lab3D.RevType.DingDian;
			linkToProperty_03.rangeMin = new Vector3(0f, 0f, 0f);
			linkToProperty_03.isCheckByColliderTrigger = false;

			// 将连接属性添加到labObj
			labObj.linkToPropertys.Add(linkToProperty_03);
		}

		Lab3D.AddTCBoxA(labObj, "对象_LinkToCenter");
		// intDates[0] holds the tilt command read by Update. It starts at 0 here, and Start sets
		// it to 90 after its own direct Update call.
		labObj.intDates.Add(0);

		// 是否显示菜单
		labObj.isMenuEnable = false;

		// Added only after every field and link property above has been set.
		Lab3D.labObjs.Add(labObj);


		// }}ENDSCRIPT(脚本创建)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Start()
	{
		// {{BEGINSCRIPT(脚本可视化初始化)


		int i;
		// Ten profile points pair a height with a radius: heights climb to 0.1991, and radii level
		// off at 0.0113. The loop below scales each by initMeshScaleY or initMeshScaleX, so both
		// arrays need at least HRCount entries.
		float[] hrHeights = { 0.002f, 0.003f, 0.004f, 0.005f, 0.006f, 0.007f, 0.008f, 0.009f, 0.01f, 0.1991f };
		float[] hrRadius = { 0.0031f, 0.0062f, 0.0075f, 0.0085f, 0.00935f, 0.01f, 0.0106f, 0.0111f, 0.0113f, 0.0113f };
		// Pouring table pairs a tilt angle with a volume threshold. At 30 degrees the threshold is
		// 98 × initmlScale: 98 for 06型, about 6.27 for 01型.
		float[] qdAngles = { 90f, 85f, 80f, 75f, 70f, 30f };
		float[] qdVolumes = { 0f, 30f, 60f, 80f, 90f, 98f };

		// Steam starts stopped. Update draws it only while the container is not sealed.
		psParticleSteam.Stop();

		// 水平分布数据点数量
		labObj.labRongQi.HRCount = 10;
		// 搅拌时候的偏转
		labObj.labRongQi.degStep = 3f;

		// 每个分布点的高度与半径
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		for (i = 0; i < labObj.labRongQi.HRCount; i++)
		{
			labObj.labRongQi.HRStep[i, 0] = hrHeights[i] * initMeshScaleY;
			labObj.labRongQi.HRStep[i, 1] = hrRadius[i] * initMeshScaleX;
		}

		// 生成网格
		labObj.labRongQi.CreatInitMesh(true, true, true);

		// 竖直分布数据点数
		labObj.labRongQi.HVCount = 2;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		labObj.labRongQi.HVStep[0, 0] = 0.001f * initMeshScaleY;
		labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.198f * initMeshScaleY;
		labObj.labRongQi.HVStep[1, 1] = 98f * initmlScale;

		// 倾倒步序表
		labObj.labRongQi.QDCount = 6;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		for (i = 0; i < labObj.labRongQi.QDCount; i++)
		{
			labObj.labRongQi.QDStep[i, 0] = qdAngles[i];
			labObj.labRongQi.QDStep[i, 1] = qdVolumes[i] * initmlScale;
			labObj.labRongQi.QDStep[i, 2] = 0f;
		}

		// 实体的倾倒点数
		labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		labObj.labRongQi.QDSolidStep[0, 0] = -95.1f;
		labObj.labRongQi.QDSolidStep[0, 1] = 0.0115f * initMeshScaleX;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;
		labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 95.1f;
		labObj.labRongQi.QDSolidStep[2, 1] = -0.0115f * initMeshScaleX;

		// 倾倒点与高度参数
		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
		labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
		labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
		labObj.labRongQi.SQXb2 = 0.2f;
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
		labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;
		// Maximum volume is the top HVStep volume times 1e-6, e.g. 98e-6 for 06型. initGasDX is
		// called only after this is assigned.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
		LabRongQi.initGasDX(labObj.chemContainer);

		// 粒子位置
		labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
		labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
		labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

		// 粒子-气泡-固态
		labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
		labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
		labObj.labRongQi.psSolidQiPao.Stop();

		// 粒子-气泡-液体
		labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
		labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
		labObj.labRongQi.psLiquidQiPao.Stop();

		// 粒子-冲击-TypeA
		labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
		labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
		labObj.labRongQi.psChenDianTypeA.Stop();

		// 粒子-冲击-TypeB
		labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
		labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
		labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
		labObj.labRongQi.psChenDianTypeB.Stop();

		// 还原初始位置、旋转与大小
		{
			// The transform is rebuilt from the values saved in Awake. Rotating from identity by
			// eulerAngles0 reproduces the saved orientation.
			labObj.gmeObj.transform.position = labObj.position0;
			labObj.gmeObj.transform.rotation = Quaternion.identity;
			labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
			labObj.gmeObj.transform.localScale = labObj.scale0;
		}

		// 刚体参数
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		// 强制对齐
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Update is called by hand so that sealing, contents and link snapping are evaluated
		// before the first frame. That call runs while intDates[0] is still 0; only afterwards is
		// the command set to 90.
		Update();

		labObj.intDates[0] = 90;


		// }}ENDSCRIPT(脚本可视化初始化)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void OnTriggerEnter(Collider other)
	{
		// {{BEGINSCRIPT(碰撞区_进入)

		if(other.gameObject.layer == LayerMask.NameToLayer("NoColliderPickUpAndOthTrue"))
		{
			// 添加
			labObj.gmeLinkByColliders.Add(other.gameObject);
		}


		// }}ENDSCRIPT(碰撞区_进入)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void OnTriggerExit(Collider other)
	{
		// {{BEGINSCRIPT(碰撞区_离开)

		if(other.gameObject.layer == LayerMask.NameToLayer("NoColliderPickUpAndOthTrue"))
		{
			// Removes only the first matching entry and returns, so each exit cancels one earlier
			// enter.
			for(int a = 0; a < labObj.gmeLinkByColliders.Count; a++)
			{
				if(labObj.gmeLinkByColliders[a] == other.gameObject)
				{
					// 移除
					labObj.gmeLinkByColliders.RemoveAt(a);
					return;
				}
			}
		}


		// }}ENDSCRIPT(碰撞区_离开)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void LateUpdate()
	{
		// {{BEGINSCRIPT(每次渲染后)

		// 修正粒子-气泡-TypeA
		LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
		// 修正粒子-气泡-TypeB
		LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
		// 修正粒子-冲击-TypeA
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
		// 修正粒子-冲击-TypeB
		LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);


		// }}ENDSCRIPT(每次渲染后)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Update()
	{
		// {{BEGINSCRIPT(固定频率更新)

		LabObject linkByObj;
		Vector3 rPoint;
		Vector3 shakePosition;
		Rigidbody rgb_Obj;
		int deg;


		// 检查管口是否被封住
		labObj.chemContainer.isMiFeng = false;
		// isMiFeng is recomputed every frame. It becomes true only when the first linked 对象封口物
		// that itself has link-bys sits within 0.001 of the mouth. The loop stops at that first
		// such object whether or not it is close enough.
		for (int a = 0; a < labObj.linkedBys.Count; a++)
		{
			linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[a].linkByGuid);
			if (linkByObj.name.StartsWith("对象封口物") && linkByObj.linkedBys.Count > 0)
			{
				if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, linkByObj.gmeObj.transform.position) < 0.001f)
				{
					labObj.chemContainer.isMiFeng = true;
				}
				break;
			}
		}

		// Any tilt other than 0 or 180 disables the first link-to property. The enable loops at
		// the end of Update disable it again after turning the others on.
		if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
		{
			labObj.linkToPropertys[0].isEnable = false;
		}

		// 菜单状态
		if (labObj.isMenuEnable && labObj.isMenuAutoControl)
		{
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng) labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[0] = 0;
				if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedBys.Count > 0) labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[0] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "连接属性类型_吸力以") labObj.labMenu.iMenuState[0] = 0;
			}

			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) labObj.labMenu.iMenuState[1] = 0;
			}

			if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
			{
				labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.linkedTos.Count > 1) labObj.labMenu.iMenuState[2] = 0;
				if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "连接属性类型_吸力以") labObj.labMenu.iMenuState[2] = 0;
			}
		}

		// 倾倒角度
		if (labObj.labRongQi.isTalmeRel)
		{
			// While pouring, the forced tilt is released and forceDeg is set to 180.
			labObj.labRongQi.isForceDeg = false;
			labObj.labRongQi.forceDeg = 180f;
		}
		else if (!labObj.labRongQi.isZhenDang)
		{
			// Only the commands 0, −45 and −95 force a rotation, and only when forceDeg differs
			// from the command by more than 1 degree. A command is therefore applied once and then
			// left alone, and 90 or 180 never rotate here. Example: intDates[0] = −45 with
			// forceDeg 0 sets forceDeg to −45 and tilts the object.
			deg = labObj.intDates[0];
			if ((deg == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
				|| (deg == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
				|| (deg == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f))
			{
				labObj.labRongQi.isForceDeg = true;
				labObj.labRongQi.forceDeg = labObj.intDates[0];

				// 绕容器中部旋转到指定角度
				rPoint = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f, 0);
				rPoint = gameObject.transform.TransformPoint(rPoint);
				labObj.gmeObj.transform.RotateAround(rPoint, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
				labObj.gmeObj.transform.rotation = Quaternion.identity;
				labObj.gmeObj.transform.RotateAround(rPoint, Vector3.forward, labObj.intDates[0]);
			}
		}

		// 倒空时清除液体
		if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
		{
			labObj.chemContainer.ClearLiquid();
		}

		// 绘制网格与粒子
		labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
		labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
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

		// 刚体状态
		rgb_Obj = labObj.gmeObj.GetComponent<Rigidbody>();
		// While being dragged (PickingUp layer with the mouse down), gravity is off, the body
		// sleeps and its velocity is zeroed. Otherwise the Awake flags are restored, the body is
		// woken, and x and z velocity are zeroed every frame, leaving only vertical motion.
		if (gameObject.layer == LayerMask.NameToLayer("PickingUp") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (rgb_Obj != null)
			{
				rgb_Obj.useGravity = false;
				rgb_Obj.isKinematic = false;
				rgb_Obj.Sleep();
				rgb_Obj.velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (rgb_Obj != null)
		{
			rgb_Obj.useGravity = labObj.isUseGravity;
			rgb_Obj.isKinematic = labObj.isKinematic;
			rgb_Obj.WakeUp();
			rgb_Obj.velocity = new Vector3(0f, rgb_Obj.velocity.y, 0f);
		}

		// 阴影
		if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("PickingUp"))
		{
			// The body casts shadows when the global flag is on or while it is picked up.
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}

		// 开始振荡
		if (labObj.labRongQi.isZhenDang && !isShaking)
		{
			// A shake starts only when nothing is linked onto the object and it has no link, or a
			// single 吸力以 link. Otherwise the request is dropped by clearing isZhenDang.
			if (labObj.linkedBys.Count == 0
				&& (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "连接属性类型_吸力以")))
			{
				backupPosition = gameObject.transform.position;
				backupeulerAngles = gameObject.transform.eulerAngles;
				// Pivot height comes from the variant digits. "06型" parses to 6 and puts the pivot
				// 6 × 0.0075 = 0.045 above the object; 01型 gives 0.0075.
				shakePosition = gameObject.transform.position + new Vector3(0f, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0f);
				gmeShake = Instantiate(Resources.Load("预制体/振荡中心"), shakePosition, Quaternion.identity) as GameObject;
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

		// Once lifeTimeZD seconds have passed, the saved transform is restored and the pivot
		// destroyed.
		if (isShaking)
		{
			// 振荡时间到了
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
				// Each frame the object is parented to the pivot, and the pivot is turned to
				// currentRadZD about z. The object's local rotation is then zeroed so it takes the
				// pivot's rotation, and it is unparented again, keeping that world pose.
				gameObject.transform.parent = gmeShake.transform;

				// 摆动动画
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

		// 倾倒或振荡时禁用连接属性
		if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
		{
			// While pouring or shaking, every link-by is disabled, as is every link-to except
			// those of type 吸力以.
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = false;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				if (linkToProperty.linkType != "连接属性类型_吸力以")
				{
					linkToProperty.isEnable = false;
				}
			}
		}
		else
		{
			foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
			{
				linkByProperty.isEnable = true;
			}
			foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
			{
				linkToProperty.isEnable = true;
			}
			if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
			{
				labObj.linkToPropertys[0].isEnable = false;
			}
		}

		// 更新连接属性
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();

		// 强制对齐
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);

		// 更新连接属性
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();


		// }}ENDSCRIPT(固定频率更新)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys()
	{
		// {{BEGINSCRIPT(连接触发属性0帧更新)

		if(linkByCenterShiGuanKou != null)
		{
			// 连接属性位置跟随管口
			labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
		}


		// }}ENDSCRIPT(连接触发属性0帧更新)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		// {{BEGINSCRIPT(连接响应属性0帧更新)

		// 连接属性位置跟随连接中心
		labObj.linkToPropertys[0].position = linkToCenter.transform.position;
		labObj.linkToPropertys[1].position = linkToCenter.transform.position;
		labObj.linkToPropertys[2].position = gameObject.transform.position;
		labObj.linkToPropertys[3].position = linkToCenter.transform.position;


		// }}ENDSCRIPT(连接响应属性0帧更新)
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// {{BEGINSCRIPT(连接属性按连接关系调整物件标的)

		// 鼠标拖动时不进行连接校准
		if(gameObject.layer == LayerMask.NameToLayer("PickingUp") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		// 迭代匹配的对象
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Any link other than 吸力以 makes the body kinematic and moves it so its link point
			// meets the partner's link-by point plus relativePosition. For 错支 the object origin is
			// used directly. Otherwise the link center's local offset, converted to world by
			// TransformVector, is subtracted so the center lands there.
			if (linkedTo.linkType != "连接属性类型_吸力以")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

				if (linkedTo.linkType == "连接属性类型_错支")
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				}
				else
				{
					labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition
						- gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
				}
			}
			else
			{
				// 吸力以 links only adjust z, and only while the object is picked up or this is its
				// sole link. The object keeps its own x and y and takes the target's z.
				if (labObj.gmeObj.layer != LayerMask.NameToLayer("PickingUp") && labObj.linkedTos.Count != 1) continue;

				// 匹配对象不存在
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

				// 获取标的对象
				var targetObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

				// 与标的对象保持同一z坐标
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, targetObj.transform.position.z);
			}
		}


		// }}ENDSCRIPT(连接属性按连接关系调整物件标的)
	}
}
