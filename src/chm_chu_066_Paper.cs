/*
 * Runs a paper object in a chemistry lab scene. Awake registers it with Lab3D, and each frame a
 * glass rod touching it draws a trail while drops from another object spawn spreading spots.
 * OnTriggerEnter and OnTriggerExit set getBLB. While the rod is held and touching, Update spends
 * the rod's liquid and extends a LineRenderer. When intDates[0] reads 1, Update spawns a spot
 * under gmeDiGuan, unless the rod drew that frame. Every Update then ends with the same link and
 * limit synchronization sequence.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

public class chm_chu_066_Paper : MonoBehaviour {
	//自定义变量
	LabObjectChem labObj;
	public GameObject SurfaceBottom;
	GameObject gmeSurfaceBottom;
	public GameObject gmeTestPaper;
	public GameObject gmeDiGuan;
	public GameObject gmeBoLiBang;
	public GameObject Line;
	LineRenderer lineRender;
	/// <summary>
	/// True only between trigger enter and exit with gmeBoLiBang, or until the rod is found empty.
	/// </summary>
	bool getBLB;
	/// <summary>
	/// Accumulates frame time while drawing; a vertex is added each time it reaches 0.1 s.
	/// </summary>
	float moveTimeByBLB;
	float timeAttachPaper;
	/// <summary>
	/// Count of spots created and also the next free slot in gmeSurface; new spots stop once it
	/// passes 20.
	/// </summary>
	int DianDiCount;
	/// <summary>
	/// Filled front to back, so the duplicate scan in Update stops at the first null.
	/// </summary>
	GameObject[] gmeSurface;
	int DGOrBLB;//1底罐，2玻璃棒
	LabObjectChem labBoLiBang;
	Material dotMaterialBottom;
	/// <summary>
	/// Countdown that starts at 1 and falls at 1 per second; spot growth runs until it drops below
	/// 0.1, about 0.9 s.
	/// </summary>
	float baseScaleBottom;
	bool isBottomEnabled;
	int count;
	/// <summary>
	/// Set true on every frame without drawing, so each new stroke gets its own LineRenderer
	/// object.
	/// </summary>
	bool isAddLine;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake() {
		//基本属性
		labObj = new LabObjectChem();//定义物体类型
		labObj.gmeObj = gameObject;//指向物体模型
		labObj.prefabName = "检修室066/chm_chu_066_Paper";//预设文件名，供复制粘贴
		// The counter is read and then incremented, so showName uses ObjNameNO - 1 to repeat the
		// same number: a counter of 5 gives HX5 twice and leaves 6.
		gameObject.name = "HX" + Lab3D.ObjNameNO ++;//按自定义编号规则重命名
		labObj.name = gameObject.name;//物体名称，在场景中唯一，慎改！
		labObj.showName = "HX" + (Lab3D.ObjNameNO - 1);//界面中显示的名字
		labObj.parentName = "";
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isRigidbody = false;
		labObj.isMenuEnable = true;//启用菜单

		//查看设置参数时是否弹出加工设置窗口，留空或“Canvas”为只看不改，设置名称为“SettingMachiningDialog”时可以设置加工参数
		labObj.settingDialogName = "SettingChemContainerDialog";

		Lab3D.LinkToProperty link;
		link = new Lab3D.LinkToProperty();//创建一条链接关系
		link.linkType = "Revolute2";
		link.linkNameSW = "TCBox_A_Wulihuaxue";
		link.position = new Vector3(0f, 0f, 0f);
		//旋转设置
		link.yRevType = Lab3D.RevType.DingDian;
		link.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(link);

		//自动创建托筐，留空时不创建
		Lab3D.AddTCBoxA(labObj, "TCBox_A_Wulihuaxue");

		labObj.labMenu = new LabMenu();//打开菜单
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);//菜单默认3D坐标
		labObj.labMenu.iMenuState = new int[3];//弹出菜单项状态 0:隐藏 1:无效 2:有效
		labObj.labMenu.strMenu = new string[3];//弹出菜单项文本，"-"为分隔符
		labObj.labMenu.strMenu[0] = "重置";
		labObj.labMenu.iMenuState[0] = (int) Menu.State.Enable;
		labObj.labMenu.strMenu[1] = "设置参数";
		labObj.labMenu.iMenuState[1] = (int) Menu.State.Enable;
		labObj.labMenu.strMenu[2] = "帮助";
		labObj.labMenu.iMenuState[2] = (int) Menu.State.Enable;
		labObj.labMenu.iCount = 3;//弹出菜单项个数

		//Vx/cVy/cVz/c限制类型 0:自由 1:不可手动改变 2:允许手动微调
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;

		//Px/cPy/cPz/c限制类型 0:自由 1:不可手动改变 2:允许手动微调
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		//Px/cPy/cPz/c限制最大最小值
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);

		//Ex/cEy/cEz/c限制类型 0:自由 1:不可手动改变 2:允许手动微调
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		//Ex/cEy/cEz/c限制最大最小值
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

		labObj.isUseGravity = false;//刚体使用重力
		labObj.isKinematic = false;//松手后不掉落
		labObj.isCastShadows = true;//投射影子
		// Slot 0 is the drop flag that Update tests for 1 and then resets to 0.
		labObj.intDates.Add (0);
		// 21 slots match the DianDiCount <= 20 test, which allows indices 0 to 20.
		gmeSurface = new GameObject[21];
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start() {
		if (labObj.isRigidbody) labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
		if (labObj.isRigidbody) labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		// Rotation is reset to identity before Rotate(eulerAngles0), so the orientation recorded
		// in Awake is applied once and not added onto the current one.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.localScale = labObj.scale0;
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkToPropertys();
		UpdateLinkByPropertys();
		labObj.chemContainer.fanYingSpeed = 1f;
		labObj.chemContainer.isAutoFanYing = true;
		labObj.chemContainer.isHydrogenion = true;
		labObj.labRongQi.maxHeightQD = 0.03f;
		labObj.labRongQi.cutPlanePosition = Vector3.zero;
		labObj.chemContainer.isDissolving = false;
		labObj.chemContainer.fMaxV = 0.000001f;
		// Update dereferences this record whenever the rod touches the paper.
		labBoLiBang = Lab3D.FindLabObjectByGameObject(gmeBoLiBang) as LabObjectChem;
		// Calling Update here sets isAddLine and applies the link and limit sequence before the
		// first frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update() {
		GameObject lineObj;
		float lineX;
		float lineY;
		float scale;
		int index;
		Vector3 dropPosition;
		bool hasSurface;
		int surfaceIndex;

		if (getBLB && (Lab3D.mouseState == MouseState.MouseDown) && (gmeBoLiBang.layer == LayerMask.NameToLayer("JiGong"))) {
			labObj.intDates[0] = 0;
			// An empty rod clears the contact flag, so drawing stays off until the rod re-enters
			// the trigger.
			if (!(labBoLiBang.chemContainer.all_yeti_tiji > 0f)) {
				getBLB = false;
				return;
			}
			timeAttachPaper = 3f;
			// Marks this frame as a drawing frame, so a pending drop below is consumed without
			// creating a spot.
			DGOrBLB = 1;
			// Every drawing frame takes 0.0005 from the rod, whether or not a vertex is added.
			labBoLiBang.chemContainer.all_yeti_tiji -= 0.0005f;
			timeAttachPaper -= Time.deltaTime;
			if (isAddLine) {
				// A new line object is created per stroke and parented to the paper, so it moves
				// with it.
				lineObj = Instantiate(Line, Line.transform.position, Quaternion.identity);
				lineObj.transform.SetParent(base.transform);
				lineRender = lineObj.GetComponent<LineRenderer>();
				count = 0;
				isAddLine = false;
			}
			moveTimeByBLB += Time.deltaTime;
			if ((moveTimeByBLB >= 0.1f)) {
				count ++;
				moveTimeByBLB = 0f;
				// Grows the line by one vertex; that last index, count - 1, is set below.
				lineRender.SetVertexCount(count);
				// Clamps the vertex to ±0.046 in x around the paper: with the paper at x 1.0, a
				// rod at 1.06 gives 1.046, and a rod at 0.98 gives 0.98.
				if ((Mathf.Abs((gmeBoLiBang.transform.position.x - base.transform.position.x)) > 0.046f)) {
					if ((gmeBoLiBang.transform.position.x < base.transform.position.x)) {
						lineX = base.transform.position.x - 0.046f;
					} else {
						lineX = base.transform.position.x + 0.046f;
					}
				} else {
					lineX = gmeBoLiBang.transform.position.x;
				}
				if ((Mathf.Abs((gmeBoLiBang.transform.position.y - base.transform.position.y)) > 0.032f)) {
					if ((gmeBoLiBang.transform.position.y < base.transform.position.y)) {
						lineY = base.transform.position.y - 0.032f;
					} else {
						lineY = base.transform.position.y + 0.032f;
					}
				} else {
					lineY = gmeBoLiBang.transform.position.y;
				}
				// Vertices use a fixed world z of -0.001.
				lineRender.SetPosition((count - 1), new Vector3(lineX, lineY, -0.001f));
			}
		} else {
			moveTimeByBLB = 0f;
			isAddLine = true;
		}
		// Caps the content at 0.05 by scaling each substance's moles, mass and volume: a total of
		// 0.08 gives a scale of 0.625.
		if ((labObj.chemContainer.all_yeti_tiji > 0.05f)) {
			scale = 0.05f / labObj.chemContainer.all_yeti_tiji;
			for (index = 0; index < (labObj.chemContainer.yp.Count); index++) {
				labObj.chemContainer.yp_mol[index] = (labObj.chemContainer.yp_mol[index] * scale);
				labObj.chemContainer.yp_zhiliang[index] = (labObj.chemContainer.yp_zhiliang[index] * scale);
				labObj.chemContainer.yp_tiji[index] = (labObj.chemContainer.yp_tiji[index] * scale);
			}
		}
		if (labObj.intDates[0] == 1) {
			if (DGOrBLB == 1) {
				DGOrBLB = 0;
			} else if (DianDiCount <= 20) {
				// The spot goes under gmeDiGuan's x, 0.001 above the paper, at world z 0.
				dropPosition = new Vector3(gmeDiGuan.transform.position.x, (base.transform.position.y + 0.001f), 0f);
				hasSurface = false;
				for (surfaceIndex = 0; surfaceIndex < gmeSurface.Length; surfaceIndex ++) {
					if (gmeSurface[surfaceIndex] == null) {
						break;
					}
					// A drop within 0.004 in x of an existing spot reuses that spot instead of
					// making another.
					if (Mathf.Abs((gmeSurface[surfaceIndex].transform.position.x - dropPosition.x)) < 0.004f) {
						hasSurface = true;
					}
				}
				if (!hasSurface) {
					gmeSurfaceBottom = Instantiate(SurfaceBottom);
					gmeSurface[DianDiCount] = gmeSurfaceBottom;
					DianDiCount ++;
					gmeSurfaceBottom.transform.SetParent(base.transform);
					gmeSurfaceBottom.transform.position = new Vector3(gmeDiGuan.transform.position.x, (base.transform.position.y + 0.001f), 0f);
					gmeSurfaceBottom.transform.localRotation = Quaternion.identity;
					// Starts at zero size and grows in the block below.
					gmeSurfaceBottom.transform.localScale = new Vector3(0f, 0f, 0f);
					dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
					if (!isBottomEnabled) {
						isBottomEnabled = true;
						baseScaleBottom = 1f;
					}
				}
			}
			labObj.intDates[0] = 0;
		}
		if (isBottomEnabled) {
			baseScaleBottom -= Time.deltaTime;
			// Grows by (3, 0.4, 0.2) per second, then snaps to that full size once the countdown
			// ends.
			gmeSurfaceBottom.transform.localScale += (new Vector3(3f, 0.4f, 0.2f) * Time.deltaTime);
			if ((baseScaleBottom < 0.1f)) {
				isBottomEnabled = false;
				gmeSurfaceBottom.transform.localScale = new Vector3(3f, 0.4f, 0.2f);
			}
		}
		// While the paper is dragged, its rigidbody is stopped; on release, the stored settings
		// come back and x and z velocity are cleared.
		if ((gameObject.layer == LayerMask.NameToLayer("JiGong")) && (Lab3D.mouseState == MouseState.MouseDown)) {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		} else {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
			}
		}
		// Links are refreshed, followed, clamped to limits, then refreshed again, so the stored
		// link positions match the final clamped transform.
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
	public void UpdateLinkByPropertys() {

	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys() {
		// Every outgoing link takes the paper's current world position.
		foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys) {
			link.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink() {
		GameObject linkedObj;
		// Links are not followed while the paper is being dragged.
		if ((gameObject.layer == LayerMask.NameToLayer("JiGong")) && (Lab3D.mouseState == MouseState.MouseDown)) {
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Non-placeholder links make the paper kinematic and pin it to the linked object's
			// position plus the stored offset.
			if (linkedTo.linkType != "LinkTypePlaceholder") {
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			} else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("JiGong")) || (labObj.linkedTos.Count == 1)) {
				linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerEnter(Collider other) {
		// Only the assigned rod counts; other colliders are ignored.
		if (other.gameObject == gmeBoLiBang) {
			getBLB = true;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnTriggerExit(Collider other) {
		if (other.gameObject == gmeBoLiBang) {
			getBLB = false;
		}
	}
}
