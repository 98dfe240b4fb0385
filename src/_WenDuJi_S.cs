/*
 * Models a thermometer in the lab scene. Awake registers it with Lab3D as a LabObject with
 * movement limits, a scale link and a one-item menu, and gives its observation camera its own
 * render texture. Start restores the saved transform and rigidbody flags, then runs Update once so
 * the reading and column are set before the first frame. Each Update moves fWenDu toward a
 * temperature chosen from the container it is in, its depth and the scene name. It then scales the
 * liquid column and camera to match, sets the rigidbody for dragging, holding or falling, and
 * syncs link positions with the clamped transform.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class _WenDuJi_S : MonoBehaviour {
	/// <summary>
	/// 连接到液柱，当它与中心相对移动后可使液柱高度改变
	/// </summary>
	public GameObject gmeLinkToCenter;

	/// <summary>
	/// 刻度
	/// </summary>
	public GameObject gmeKeDu;

	/// <summary>
	/// 观测窗摄像机
	/// </summary>
	public GameObject gmeCamera;

	/// <summary>
	/// 观测窗显示
	/// </summary>
	public GameObject gmeShow;

	/// <summary>
	/// 实例化的渲染纹理
	/// </summary>
	private RenderTexture renderTexture;

	/// <summary>
	/// 温度数
	/// </summary>
	private GameObject gmeTextNoraml;

	/// <summary>
	/// 温度显示点
	/// </summary>
	private GameObject gmePointText;

	/// <summary>
	/// 实验对象数据
	/// </summary>
	private LabObject labObj;

	/// <summary>
	/// gmeObj的半径
	/// </summary>
	private float halfR;

	/// <summary>
	/// 温度
	/// </summary>
	[HideInInspector]
	public float fWenDu = 20f;

	/// <summary>
	/// 对象加载时执行
	/// </summary>
	void Awake() {
		if (gmeCamera != null) {
			// Cloning the camera's target texture gives every thermometer instance its own
			// texture, so observation windows of different thermometers do not show the same
			// image.
			renderTexture = Object.Instantiate<RenderTexture>(gmeCamera.GetComponent<Camera>().targetTexture);
			gmeCamera.GetComponent<Camera>().targetTexture = this.renderTexture;
		}
		if (gmeShow != null) {
			if (renderTexture != null) {
				// 获取子对象通过开头名字
				Lab3D.GetChildGameObjectStartsWith(this.gmeShow, "mGuanCeChuang").GetComponent<RawImage>().texture = this.renderTexture;
			}
			// The observation window starts hidden; Update opens it only in the TianPingChengShi
			// scene.
			gmeShow.SetActive(false);
		}
		gmeLinkToCenter = Lab3D.GetChildGameObjectStartsWith (gameObject, "LinkToCenter");

		//添加到场景的实验对象(必加)
		{
			//引擎自动重新GameObject名字以免名字重复
			gameObject.name = "LabObject" + Lab3D.ObjNameNO++;
			// ObjNameNO is read after the post-increment above, so showName carries the same
			// number as the name, e.g. LabObject5 and 第5.
			labObj = new LabObject();
			//一个好名字(必加) Awake()的第一行是很合适的
			labObj.gmeObj = gameObject;
			//在场景中的名字(必加)
			labObj.name = gameObject.name;
			//固定显示的名字
			labObj.showName = "第" + (Lab3D.ObjNameNO - 1);
			//父对象名
			labObj.parentName = "";
			//名字前缀(必加)
			labObj.prefabName = "WenDuJi_S";
			//类型(必加)
			labObj.type = "温度计";
			//初始位置
			labObj.position0 = gameObject.transform.position;
			//初始方向即世界方向(如果该对象挂在盒子下要减去盒子的方向)
			labObj.eulerAngles0 = gameObject.transform.eulerAngles;
			//初始缩放
			labObj.scale0 = gameObject.transform.localScale;
			labObj.isCastShadows = true;
			labObj.isSeparateXZ = false;
			Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody> ();
			if (rgb != null) {
				//是否可运动
				labObj.isRigidbody = true;
				labObj.isUseGravity = rgb.useGravity;
				labObj.isKinematic = rgb.isKinematic;
				labObj.mass = rgb.mass;
			} else {
				labObj.isRigidbody = false;
				labObj.isUseGravity = false;
				labObj.isKinematic = false;
				labObj.mass = 0.03f;
			}
			//限制类型
			labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
			labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
			labObj.limitEXType = ConstLimit.LIMIT_NONE;
			labObj.limitEYType = ConstLimit.LIMIT_NONE;
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitMinEulerAngles=new Vector3(0f,0f,0);
			// X and Z velocity are fixed and Y is limited to -10..0, so only downward motion up to
			// 10 units per second is allowed.
			labObj.limitVXType = ConstLimit.LIMIT_FIXED;
			labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitVZType = ConstLimit.LIMIT_FIXED;
			// 会根据这个自动设置每个轴的约束
			labObj.limitMinVelocity=new Vector3(0f,-10f,0);
			labObj.limitMaxVelocity=new Vector3(0,0f,0);
		}

		//连接属性
		{
			// The scale link lets a linked object slide along Y within ±0.13 while X and Z stay
			// fixed.
			Lab3D.LinkToProperty p = new Lab3D.LinkToProperty();
			p.linkType = "quanxiangKD";
			p.linkNameSW = "KD";
			p.position  = new Vector3 (0f, 0f, 0);
			p.xRevType = Lab3D.RevType.DingDian;
			p.yRevType = Lab3D.RevType.HuaDong;
			p.zRevType = Lab3D.RevType.DingDian;
			//位置线性约束间距离0 表示无限制
			p.rangeMin.x = 0;
			p.rangeMin.y = -0.13f;
			p.rangeMax.y = 0.13f;
			p._rangeMin.y = -0.13f;
			p._rangeMax.y = 0.13f;
			p.rangeMin.z = 0;
			labObj.linkToPropertys.Add (p);
		}
		//添加TCBoxA
		{
			Lab3D.AddTCBoxA (labObj, "KD");
		}
		//菜单
		{
			labObj.isMenuEnable = true;
			labObj.labMenu = new LabMenu();
			//和规定的菜单不同的设置低位距离
			labObj.labMenu.menuPosition =new Vector3 (30f, 30f, 0);
			labObj.labMenu.iCount = 1;
			labObj.labMenu.strMenu = new string[1];
			labObj.labMenu.iMenuState = new int[1];
			labObj.labMenu.strMenu[0] = "读数";
			labObj.labMenu.iMenuState[0] = 2;
		}
		//设置对话框名
		labObj.settingDialogName = "";
		//增加到实验对象列表
		{
			Lab3D.labObjs.Add(labObj);
		}
	}
	/// <summary>
	/// 第一帧到来之前执行，它与Awake()的区别是它总是在你看到的第一个Update()之前，且执行时GameObject已归位
	/// </summary>
	void Start() {
		// Rotation is reset to identity before Rotate, so eulerAngles0 is applied from scratch
		// rather than added to the current rotation.
		labObj.gmeObj.transform.position =  labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		// Running Update once here sets the column, camera and link positions before the first
		// rendered frame.
		Update ();
	}
	/// <summary>
	/// 每帧到来时执行
	/// </summary>
	void Update() {
		// While the object is in the UI layer, X rotation is locked and zeroed; changing
		// limitEXType makes this happen only once.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && gameObject.layer == LayerMask.NameToLayer (MaterialConst.LAYERMASK_UI)) {
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
		}
		// 所在容器及液面下深度
		float fDepth = 0;
		LabObjectChem chem = LabRongQi.WorldPositionInWitchRongQi (gameObject.transform.position, out fDepth);
		if (chem != null) {
			// In this scene the reading jumps straight to the container temperature instead of
			// easing toward it.
			if (Lab3D.currentSceneName == "NaiGaoWenFenJieShi") {
				fWenDu = chem.chemContainer.wendu;
			} else if (fDepth < -0.005f || Lab3D.currentSceneName == "ZhengQiJinChuShui") {
				// Immersed reading: it closes half the gap per second, at least 3 degrees per
				// second when rising. E.g. container 80, reading 20 gives speed 30; container 24
				// gives 2, raised to 3. A falling reading has no floor.
				float speed = (chem.chemContainer.wendu - fWenDu) / 2f;
				if (speed < 3f && speed > 0f) {
					speed = 3f;
				}
				fWenDu += speed * Time.deltaTime;
				if (Lab3D.currentSceneName == "TianPingChengShi" && !gmeShow.activeSelf && !chem.chemContainer.isMiFeng) {
					gmeShow.SetActive (true);
				}
			} else if (chem.chemContainer.isMiFeng) {
				float speed = 0f;
				float h = chem.labRongQi.HVStep [chem.labRongQi.HVCount - 1, 0] * 1.2f;
				// Sealed container above the liquid: the target drops by up to 10 degrees from the
				// liquid temperature as height rises toward h, which is 1.2 times the last HVStep
				// height.
				float fTarget = chem.chemContainer.wendu - (fDepth + 0.005f) / (h - chem.labRongQi.cutPlanePosition.y) * 10f;
				// At a target of 20 or below, speed stays 0 and the reading holds still.
				if (fTarget > 20f) {
					speed = (fTarget - fWenDu) / 3f;
				}
				if (speed < 2f && speed > 0f) {
					speed = 2f;
				}
				fWenDu += speed * Time.deltaTime;
				if (Lab3D.currentSceneName == "TianPingChengShi" && gmeShow.activeSelf) {
					gmeShow.SetActive (false);
				}
			} else if (Lab3D.currentSceneName != "TianPingChengShi") {
				float h = chem.labRongQi.HVStep [chem.labRongQi.HVCount - 1, 0] * 1.2f;
				// Open container above the liquid: the target moves linearly from the container
				// temperature at the surface toward ambient Celsius at height h, closing a fifth
				// of the gap per second.
				float speed = (chem.chemContainer.wendu - (fDepth + 0.005f) / (h - chem.labRongQi.cutPlanePosition.y) * (chem.chemContainer.wendu - (Lab3D.environmentT - 273.15f)) - fWenDu) / 5f;
				if (speed < 2f && speed > 0f) {
					speed = 2f;
				}
				fWenDu += speed * Time.deltaTime;
			} else if (gmeShow.activeSelf) {
				gmeShow.SetActive (false);
			}
		} else {
			// Outside any container the reading closes a seventh of the gap to environmentT minus
			// standardT per second.
			fWenDu += ((Lab3D.environmentT - Lab3D.standardT) - fWenDu) / 7f * Time.deltaTime;
			if (gmeShow.activeSelf) {
				gmeShow.SetActive (false);
			}
		}
		Rigidbody rgb = labObj.gmeObj.GetComponent<Rigidbody> ();
		bool bFree = false;
		if (fWenDu <= 100f) {
			// The column scale is linear: 0 degrees gives 4.25, 20 gives 5.4416 and 100 gives
			// 10.208. Above 100 it is clamped.
			gmeKeDu.transform.localScale = new Vector3 (1, 4.25f + (this.fWenDu) * 5.958f / 100f, 1);
		} else {
			gmeKeDu.transform.localScale = new Vector3 (1, 10.2028f, 1);
		}
		// The camera follows the column top. A full-scale column of 10.208 world scale puts it at
		// 0.21532.
		gmeCamera.transform.localPosition = new Vector3 (0f, 0.01116f + 0.20416f * (gmeKeDu.transform.lossyScale.y / 10.208f), -0.0247f);
		if (gmeShow != null) {
			gmeShow.transform.position = new Vector3 (gmeShow.transform.position.x, gmeCamera.transform.position.y, gameObject.transform.position.z);
		}
		if (gmeTextNoraml != null) {
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}
		// Inside a container outside TianPingChengShi, the body is stopped and put to sleep so it
		// stays where it was placed.
		if (chem != null && Lab3D.currentSceneName != "TianPingChengShi") {
			rgb.isKinematic = false;
			rgb.Sleep ();
			rgb.velocity = new Vector3 (0, 0, 0);
		} else {
			//判断是否运动中
			if (gameObject.layer == LayerMask.NameToLayer (MaterialConst.LAYERMASK_UI) && Lab3D.mouseState == MouseState.MouseDown) {
				// While dragged in the UI layer, gravity is off and motion is cleared so the drag
				// alone sets the position.
				if (rgb != null) {
					rgb.useGravity = false;
					rgb.isKinematic = false;
					rgb.Sleep ();
					rgb.velocity = new Vector3 (0, 0, 0);
				}
			} else {
				bFree = true;
				if (rgb != null) {
					rgb.useGravity = labObj.isUseGravity;
					rgb.isKinematic = labObj.isKinematic;
					// A free body gets its saved gravity and kinematic flags back and keeps only
					// its vertical velocity.
					rgb.WakeUp ();
					float f = rgb.velocity.y;
					rgb.velocity = new Vector3 (0, f , 0f);
				}
			}
		}
		// The screen label is removed once the thermometer is not free, unless the control button
		// is held.
		if (!bFree && !Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
			Object.Destroy (gmeTextNoraml);
		}
		// Link properties are refreshed, linked transforms are applied, position and velocity are
		// clamped, and the properties are refreshed again so they match the clamped position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos (labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		this.UpdateLinkByPropertys ();
		this.UpdateLinkToPropertys ();
	}
	/// <summary>
	/// 根据独立坐标计算连接到属性
	/// </summary>
	public void UpdateLinkByPropertys() {
	}
	/// <summary>
	/// link物体特性应该退改的地方(设置独立坐标)
	/// </summary>
	public void UpdateLinkToPropertys() {
		// The list must hold at least two entries by now; Awake adds only the first itself. Entry
		// 0 tracks the LinkToCenter child and entry 1 the thermometer root.
		labObj.linkToPropertys [0].position = gmeLinkToCenter.transform.position;
		labObj.linkToPropertys [1].position = labObj.gmeObj.transform.position;
	}

	/// <summary>
	/// 根据已连接的物体与它的实际位置更新自己的位置(和方向)
	/// </summary>
	public void UpdateTransFormForLink() {
		// Skipped while dragged, so the drag position is not overridden by links.
		if (gameObject.layer == LayerMask.NameToLayer (MaterialConst.LAYERMASK_UI) && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		// 根据连接设置自己的物体坐标
		foreach (Lab3D.LinkedTo lt in labObj.linkedTos) {
			// Later links in the list overwrite the position set by earlier ones. A duiyingLZ link
			// copies only Z, and only while dragged or when it is the sole link. A scale link
			// subtracts the LinkToCenter offset so that child, not the root, lands on the linked
			// point.
			if (lt.linkType == "duiyingLZ") {
				if (labObj.gmeObj.layer == LayerMask.NameToLayer (MaterialConst.LAYERMASK_UI) || labObj.linkedTos.Count == 1) {
					GameObject linkByGmeObj = Lab3D.FindLabObjectByGuid (lt.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkByGmeObj.transform.position.z);
				}
			} else if (lt.linkToProperty.linkType == "quanxiangKD") {
				// 连接同位置
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition - gmeLinkToCenter.transform.localPosition;
			} else {
				labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
			}
		}
	}
}
