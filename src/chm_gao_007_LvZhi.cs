/*
 * Sets up a lab container object and keeps it in step with the shared Lab3D scene state. Awake
 * finds the child meshes, gives the object a numbered name, and builds a LabObjectChem record with
 * movement limits, a three-item menu and one link point, then registers it. Start fills the
 * container's lookup tables and maximum volume, restores the saved transform, clamps it, and runs
 * one Update by hand. Each frame, Update redraws the contents and recomputes mass from the
 * contents and from linked objects. It then moves the object along with its links and clamps
 * position and velocity again, refreshing the link points before and after each move.
 */
using UnityEngine;

public class chm_gao_007_LvZhi : MonoBehaviour
{
	private GameObject gmeObjMain;            //主gme(4个容器最外面的壳)
	private GameObject gmeBody;               //主gme(4个容器最外面的壳) 下面的 body ,是个 Quad.
	private GameObject gmeBoLiBang;           //主gme(4个容器最外面的壳)内部嵌入的玻璃支架，是个 Cube.
	/// <summary>
	/// Passed by ref to DrawAll every frame, so that call may replace the object this field holds.
	/// </summary>
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Set to 1 in Awake and multiplied into the first column of the HVStep table in Start; at 1 it
	/// leaves those heights unchanged.
	/// </summary>
	private float initMeshScale;
	private GameObject gmeGasMesh;
	private GameObject gmeSolidMesh;
	private GameObject gmeSolidMeshFenMo;
	private GameObject[] gmeSolidMeshKeLi;
	private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB, gmePSChenDianTypeA, gmePSChenDianTypeB;
	private LabObjectChem labObj;
	private bool isStartDiJia = false;
	private bool isFirstDiJia = false;

	private float old_H2OMass;
	private float new_H2OMass;

	// Use this for initialization
	void Awake()
	{
		//-----拆分子gmeObjChild的关联
		gmeObjMain = gameObject;
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "body"); //找到下面的body
        objMainMat = gmeBody.GetComponent<MeshRenderer>().material;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquidMeshOfLv");

		initMeshScale = 1f;
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gasMeshOfLv");

		gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshOfLv");
		gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshOfLvFenMo");

		// Ten slots, filled by prefixes ending in 0 to 9.
		gmeSolidMeshKeLi = new GameObject[10];
		for (int i = 0; i < 10; i++)
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshOfLvKeLi" + i);

		// Post-increment on the shared counter gives each instance its own number: a counter of 5
		// yields "LvZhi5" and leaves 6 for the next one.
		gameObject.name = "LvZhi" + Lab3D.ObjNameNO++;

		//-----处理反应容器里面的变量
		labObj = new LabObjectChem();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.parentName = "";
		labObj.prefabName = "chm-gao-007-LvZhi";
		labObj.type = "chm_168";
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		// Both limits pull x and z in by 0.03 from the desktop edges but leave y unchanged; for
		// example, a desktopMin.x of -0.5 becomes -0.47.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
		labObj.limitMinVelocity = Vector3.zero;
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0);    //菜单的位置，偏移的距离。不是[3D空间场景]的绝对坐标
		// iCount must match the lengths of both arrays and the three labels set below.
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;      //把可运动范围限制在可运动空间中
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;      //把可运动范围限制在可运动空间中
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;      //把可运动范围限制在可运动空间中
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;      //把可旋转范围限制（provot属性）
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;      //把可旋转范围限制（provot属性）
		labObj.limitEZType = ConstLimit.LIMIT_NONE;      //不需要把可旋转范围限制（provot属性）
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;      //速度 固定在 vX 限制的地方
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;      //速度 固定在 vY 限制的地方
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;      //速度 固定在 vZ 限制的地方
		labObj.labMenu.strMenu[0] = "标准图像";
		labObj.labMenu.strMenu[1] = "高温分馈";
		labObj.labMenu.strMenu[2] = "清除浮层";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.iMenuState[2] = 2;
		Lab3D.labObjs.Add(labObj);



		#region 处理连线
		Lab3D.LinkToProperty linkToProperty0 = new Lab3D.LinkToProperty();
		linkToProperty0.position = new Vector3(0, 0, 0); //这个 position ,并不会被使用到，而是在 Update 中实时更新的。所以，存储在文件中的值，起不到任何作用( 也就不需要存储了 )。
		linkToProperty0.rangeMin = new Vector3(0f, -0.003f, 0f); //不是绝对坐标，是偏移坐标
        linkToProperty0.xRevType = Lab3D.RevType.DingDian;
		linkToProperty0.yRevType = Lab3D.RevType.DingDian;
		linkToProperty0.zRevType = Lab3D.RevType.DingDian;
		linkToProperty0.linkType = "dangZi";    //连到 挡子 上
		linkToProperty0.linkNameSW = "chm_168";
		labObj.linkToPropertys.Add(linkToProperty0);

		// Uses the same type string as labObj.type and linkNameSW.
		Lab3D.AddTCBoxA(labObj, "chm_168");
		#endregion
	}
	// Use this for initialization
	void Start()
	{
		//-----反应容器里面的结构 init里面
		labObj.labRongQi.HRCount = 3;
		labObj.labRongQi.degStep = 6f;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		labObj.labRongQi.HRStep[0, 0] = 0f;      labObj.labRongQi.HRStep[0, 1] = 0f;
		labObj.labRongQi.HRStep[1, 0] = 0.0268f; labObj.labRongQi.HRStep[1, 1] = 0.0159f;
		labObj.labRongQi.HRStep[2, 0] = 0.0577f; labObj.labRongQi.HRStep[2, 1] = 0.0371f;

		//创建液体和气体
		labObj.labRongQi.CreatInitMesh(true, true, true);

		labObj.labRongQi.HVCount = 4;
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		// The second column runs 0, 1, 5, 10; the last row also sets the container's maximum
		// volume below.
		labObj.labRongQi.HVStep[0, 0] = 0f * initMeshScale;      labObj.labRongQi.HVStep[0, 1] = 0f;
		labObj.labRongQi.HVStep[1, 0] = 0.0169f * initMeshScale; labObj.labRongQi.HVStep[1, 1] = 1f;
		labObj.labRongQi.HVStep[2, 0] = 0.0502f * initMeshScale; labObj.labRongQi.HVStep[2, 1] = 5f;
		labObj.labRongQi.HVStep[3, 0] = 0.0582f * initMeshScale; labObj.labRongQi.HVStep[3, 1] = 10f;

		labObj.labRongQi.QDCount = 2;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		// Two rows of three values each.
		labObj.labRongQi.QDStep[0, 0] = 60f;  labObj.labRongQi.QDStep[0, 1] = 0f;    labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 15f;  labObj.labRongQi.QDStep[1, 1] = 100f;  labObj.labRongQi.QDStep[1, 2] = 0f;

        labObj.labRongQi.QDSolidCount = 3;
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		// Three rows at -90, 0 and 90, each with a zero second value.
		labObj.labRongQi.QDSolidStep[0, 0] = -90f;  labObj.labRongQi.QDSolidStep[0, 1] = 0f;
		labObj.labRongQi.QDSolidStep[1, 0] = 0f;    labObj.labRongQi.QDSolidStep[1, 1] = 0f;
		labObj.labRongQi.QDSolidStep[2, 0] = 90f;   labObj.labRongQi.QDSolidStep[2, 1] = 0f;

		labObj.labRongQi.talmeRelPoint = new Vector2(-0.0434f, 0.1458f);
		labObj.labRongQi.speedXiShuQD = 20f;
		labObj.labRongQi.isFaMenOpen = true;
		labObj.labRongQi.yBottomQD = 0.083f;
        labObj.labRongQi.yRongQi = 0f;

		labObj.labRongQi.maxHeightQD = 0.01f;
		// Takes the last HVStep row (index 3, value 10) times 0.000001, giving 0.00001, so HVStep
		// must be filled before this line.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

		// Runs after fMaxV is set.
		LabRongQi.initGasDX(labObj.chemContainer);

		labObj.gmeObj.transform.position = labObj.position0;                            //这2行不能排在前面，试了，写在前面没有效果，不知道是不是被别的覆盖写了
		labObj.gmeObj.transform.rotation = Quaternion.identity;                         //这2行不能排在前面，试了，写在前面没有效果，不知道是不是被别的覆盖写了
		// Rotation is cleared first, so Rotate leaves exactly the Euler angles saved in Awake.
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;

		// isRigidbody is false from Awake, so with that value the Rigidbody is not touched.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}

		//谁在上面，谁就的物理性质要设置正确（比如 不穿透）
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj); 

		UpdateLinkByPropertys();  //处理被关联
		UpdateLinkToPropertys();  //处理关联

		// Calling Update directly makes the first drawing, mass and link positions ready before
		// the engine's first frame.
		Update();
	}

	private Material objMainMat;

	// Update is called once per frame
	void Update()
	{
		// Cleared every frame before drawing.
		labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
		if (!labObj.labRongQi.isTalmeRel)
		{
			// Runs only while isTalmeRel is false.
			labObj.labRongQi.DealTalmeRel(labObj, 0.005f);
		}
		labObj.labRongQi.DealYiChu(labObj);

		labObj.mass = 0.05f;
		// Base 0.05 plus a thousandth of all_zhi_liang minus all_fuli; for example, 20 and 0.002
		// give 0.05 + 0.02 - 0.002 = 0.068.
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli; //质量进来之后，其他的阻力（比如浮力）也会影响它的质量
		foreach (Lab3D.LinkedBy linkedBys in labObj.linkedBys)
		{
			LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedBys.linkByGuid);
			// While the mouse is down, objects in the "backup2" layer are left out of the total.
			if (Lab3D.mouseState == MouseState.MouseDown && linkedByObj.gmeObj.layer == LayerMask.NameToLayer("backup2"))
				continue;
			labObj.mass += linkedByObj.mass; //必须计算
		}

		UpdateLinkByPropertys();  //处理被关联
        UpdateLinkToPropertys();  //处理关联

		// The link points are refreshed before the moves so UpdateLinkTos and
		// UpdateTransFormForLink read current positions, and again after clamping so they match
		// the final transform.
		Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

		Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();  //处理被关联
		UpdateLinkToPropertys();  //处理关联
	}

    /// <summary>
    /// Empty; it is still called at several points in Start and Update.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
	{
	}
	//-------被连线运动。让连着它的线变成动的
	public void UpdateLinkToPropertys()
	{
		// Both link points follow the object's pivot position every frame.
		labObj.linkToPropertys[0].position = gameObject.transform.position;
		labObj.linkToPropertys[1].position = gameObject.transform.position;
    }
    /// <summary>
    /// This attribute applies to UpdateTransFormForLink below.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public void UpdateTransFormForLink()
	{
		// While the object is in the "backup2" layer and the mouse is down, links do not move it.
		if (gameObject.layer == LayerMask.NameToLayer("backup2") && Lab3D.mouseState == MouseState.MouseDown)
			return;
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "dangZi")
			{
				// For links other than "dangZi", the object snaps to the linked point plus its
				// stored offset; if several such links exist, the last one wins.
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				continue;
			}
			// A "dangZi" link only copies z from the linked object and keeps x and y, and only
			// when the object is in "backup2" or has exactly one link.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer("backup2") || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
