/*
 * Registers its GameObject as a lab chemistry object and keeps that object's physics, menu and
 * link state up to date each frame. Awake builds a LabObjectChem with the start transform,
 * rigidbody flags, desktop movement limits, one "Point_Center" link point and a seven-item menu,
 * then adds it to Lab3D.labObjs. Start fills the container's shape and volume tables, sets the
 * maximum volume, restores the saved transform and runs one Update right away. Every Update clamps
 * position and velocity, works out isMiFeng, menu states and total mass, switches the rigidbody
 * between frozen and normal, sets shadows and re-syncs link positions. labObj is created in Awake,
 * so every other method depends on Awake having run first.
 */
using UnityEngine;

public class _QiQiu_S : MonoBehaviour{
	
	private GameObject gmeObjMain;
	
	private GameObject gmeBody;
	
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	
	private GameObject linkByCenter;
	
	private GameObject gmeLiquidMesh;
	/// <summary>
	/// Multiplies every table height and the menu position below. It is fixed at 1 in Awake, so the
	/// tables are used exactly as written.
	/// </summary>
	private float initMeshScale;
	private GameObject gmeGasMesh;
	private GameObject gmeRongQi;
	
	/// <summary>
	/// Shared state for the whole component: created in Awake, registered with Lab3D, then read and
	/// written by Start, Update and the link methods.
	/// </summary>
	LabObjectChem labObj;
	
	void Awake () {
		
		gmeObjMain = this.gameObject;
		
		gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Body");
		
		gmeRongQi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "RongQi");
		
		gmeObjMain.name = "Chemist_Qiqiu_S01_" + Lab3D.ObjNameNO ++;
		
		gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Point_Text");
		
		linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Point_Center");
		
		gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshLiquid");
		
		gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "MeshGas");
		
		initMeshScale = 1;
		
		//##################################################################
		//以下为所有类公用的设置
		
		labObj = new LabObjectChem();
		
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		
		labObj.showName = "瓶子编号" + (Lab3D.ObjNameNO - 1);
		
		labObj.parentName = "";
		
		// Start writes this starting transform back onto the object.
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;
		labObj.scale0 = this.transform.localScale;
		
		labObj.isCastShadows = true;
		labObj.isRigidbody = true;
		labObj.isUseGravity = true;
		labObj.isKinematic = true;
		
		// A Rigidbody must already be attached here; GetComponent returns null otherwise and
		// reading mass throws.
		labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
		
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		
		//移动范围
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.01235f, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		
		var linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Point_Center";
		linkToProperty.linkNameSW = "Point_Center";
		// This zero position is overwritten by UpdateLinkToPropertys in Start and on every Update.
		linkToProperty.position = new Vector3(0f, 0, 0); 
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0;
		linkToProperty.rangeMin.y = 0;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add(linkToProperty); 
		
		Lab3D.AddTCBoxA(labObj,"Box_X250");
		
		labObj.isMenuEnable = true;
		
		labObj.labMenu = new LabMenu();
		
		labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
		
		// iCount and both arrays must all be length 7, because Update indexes items 0 and 1
		// directly.
		labObj.labMenu.iCount = 7;
		
		labObj.labMenu.strMenu = new string[7];
		labObj.labMenu.iMenuState = new int[7];
		
		labObj.labMenu.strMenu[0] = "透明度";
		// Items 0 to 2 start hidden. Update only adjusts items 0 and 1 when they are not Hide, so
		// with these values its menu logic leaves them alone unless other code changes them.
		labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
		
		labObj.labMenu.strMenu[1] = "阴影";
		labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
		
		labObj.labMenu.strMenu[2] = "受力";
		labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
		
		labObj.labMenu.strMenu[3] = "组合";
		// Items 3 to 6 use raw state numbers instead of EnumMenuState names.
		labObj.labMenu.iMenuState[3] = 2;
		
		labObj.labMenu.strMenu[4] = "物性";
		labObj.labMenu.iMenuState[4] = 2;
		
		labObj.labMenu.strMenu[5] = "翻动";
		labObj.labMenu.iMenuState[5] = 2;
		
		labObj.labMenu.strMenu[6] = "绳子";
		labObj.labMenu.iMenuState[6] = 0;
		
		labObj.settingDialogName = "PanelSetting";
		
		//添加到管理器
		Lab3D.labObjs.Add(labObj);
	}
	
	void Start () {
		// The variable i is reused as the row cursor for each table and reset to 0 before the next
		// one.
		int i = 0;
		
		//环位置和高度
		labObj.labRongQi.HRCount = 9;
		labObj.labRongQi.degStep = 3;
		labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
		
		labObj.labRongQi.HRStep[i, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0197f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.0044f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0241f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.0197f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0365f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.035f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0438f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.045f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.045f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.0656f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0394f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.0758f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0336f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.086f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0.0189f * initMeshScale;
		i++;
		
		labObj.labRongQi.HRStep[i, 0] = 0.09f * initMeshScale;
		labObj.labRongQi.HRStep[i, 1] = 0f * initMeshScale;
		i++;
		
		// The ring table must be completely filled before this call, which happens before any of
		// the later tables are built.
		labObj.labRongQi.CreatInitMesh(true, true, true);
		
		//腔体高度，标注value是体积，单位毫升
		labObj.labRongQi.HVCount = 10;
		// Ten rows in which column 1 rises from 0 to 580. The final row sets the container's
		// maximum volume.
		labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
		i = 0;
		
		labObj.labRongQi.HVStep[i, 0] = 0.002f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 0f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0203f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 100f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0372f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 200f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0474f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 250f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0603f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 300f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0732f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 350f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.0889f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 400f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.1041f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 450f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.1232f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 500f;
		i++;
		
		labObj.labRongQi.HVStep[i, 0] = 0.172f * initMeshScale;
		labObj.labRongQi.HVStep[i, 1] = 580f;
		i++;
		
		// Seven rows of three values. Column 1 follows the volumes 0 to 500 in steps of 100, then
		// 580, while column 0 falls from 105 to 30 and column 2 is always 0.
		labObj.labRongQi.QDCount = 7;
		labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
		i = 0;
		
		labObj.labRongQi.QDStep[i, 0] = 105f;
		labObj.labRongQi.QDStep[i, 1] = 0f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 92f;
		labObj.labRongQi.QDStep[i, 1] = 100f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 83.43069f;
		labObj.labRongQi.QDStep[i, 1] = 200f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 76.8317f;
		labObj.labRongQi.QDStep[i, 1] = 300f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 70.9f;
		labObj.labRongQi.QDStep[i, 1] = 400f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 61f;
		labObj.labRongQi.QDStep[i, 1] = 500f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		i++;
		
		labObj.labRongQi.QDStep[i, 0] = 30f;
		labObj.labRongQi.QDStep[i, 1] = 580f;
		labObj.labRongQi.QDStep[i, 2] = 0f;
		
		labObj.labRongQi.QDSolidCount = 3;
		// Three rows set out symmetrically: -105 with 0.04, 0 with 0, and 105 with -0.04.
		labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
		i = 0;
		
		labObj.labRongQi.QDSolidStep[i, 0] = -105f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0.04f;
		i++;
		
		labObj.labRongQi.QDSolidStep[i, 0] = 0f;
		labObj.labRongQi.QDSolidStep[i, 1] = 0f;
		i++;
		
		labObj.labRongQi.QDSolidStep[i, 0] = 105f;
		labObj.labRongQi.QDSolidStep[i, 1] = -0.04f;
		
		// The axis starts at y 0.002, the same height as the first HRStep and HVStep rows.
		labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f, 0);
		labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f, 0);
		labObj.labRongQi.daoGuanAxisR = 0.016f;
		
		// Converts the last HVStep volume from millilitres to cubic metres: 580 × 1e-06 = 0.00058.
		// HVStep must be filled before this line, and initGasDX receives the container with fMaxV
		// already set.
		labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
		LabRongQi.initGasDX(labObj.chemContainer);
		
		labObj.gmeObj.transform.position = labObj.position0;
		// Resetting to identity and then calling Rotate gives the saved Euler angles as the
		// absolute rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		}
		
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		
		// Syncs the link point before calling Update directly, so the first frame's state is
		// applied without waiting for Unity's own Update.
		UpdateLinkToPropertys();
		
		Update();
	}
	
	void LateUpdate(){
	}
	
	void Update () {
		// Position and velocity are clamped both at the start and the end of each frame.
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		
		// Reset every frame, so isMiFeng is true only while some linkedTos entry has the
		// "Point_Center" link type.
		labObj.chemContainer.isMiFeng = false;
		for(int i = 0; i < labObj.linkedTos.Count; i++) {
			if (labObj.linkedTos[i].linkType == "Point_Center") {
				labObj.chemContainer.isMiFeng = true;
			}
		}
		
		//菜单初始化
		if (labObj.isMenuEnable && labObj.isMenuAutoControl) {
			if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
				if (labObj.chemContainer.isMiFeng) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.labRongQi.isDaoZhi) {
					labObj.labMenu.iMenuState[0] = 0;
				}
				if (labObj.linkedBys.Count > 0) {
					labObj.labMenu.iMenuState[0] = 0;
				}
			}
			
			if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide) {
				labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
				if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel) {
					labObj.labMenu.iMenuState[1] = 0;
				}
			}
		}
		
		labObj.labRongQi.DealYiChu(labObj);
		
		// Mass is rebuilt from scratch each frame. For example, a rigidbody mass of 0.2 plus 50 ×
		// 0.001 minus an all_fuli of 0.01 gives 0.24.
		labObj.mass = 0;
		Rigidbody productObj = labObj.gmeObj.GetComponent<Rigidbody>();
		if (productObj != null) {
			labObj.mass = productObj.mass;
		}
		labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
		
		// Adds the mass of every object linked to this one, except objects on the "ui" layer while
		// the mouse is down.
		foreach (var linkedBy in labObj.linkedBys) {
			LabObject labObjLinkedBy = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
			if ((Lab3D.mouseState == MouseState.MouseDown) && (labObjLinkedBy.gmeObj.layer == LayerMask.NameToLayer("ui"))) continue;
			labObj.mass += labObjLinkedBy.mass;
		}
		
		if (gmeTextNoraml != null) {
			// Moves the label to the screen point of the Point_Text child every frame.
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
		}
		
		// Physics is frozen while the vessel is dragged on the "ui" layer or while isTalmeRel is
		// set: no gravity, no motion, and velocity is zeroed so it does not drift.
		if (((gmeObjMain.layer == LayerMask.NameToLayer("ui")) && (Lab3D.mouseState == MouseState.MouseDown)) || labObj.labRongQi.isTalmeRel) {
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
			}
			
			// The label is destroyed only when the control button is not held.
			if (!Lab3D.isMouseCtrlButton && (gmeTextNoraml != null)) {
				Destroy(gmeTextNoraml);
			}
		} else {
			// Restores the configured gravity and kinematic flags and keeps only vertical
			// velocity, so any horizontal drift is cleared every frame.
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
				labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,labObj.gmeObj.GetComponent<Rigidbody>().velocity.y,0);
			}
		}
		
		// Shadows stay off unless the global always-show flag is set or the object is on the "ui"
		// layer.
		UnityEngine.Rendering.ShadowCastingMode shadowMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		if (Lab3D.isAlwaysShowShadow || (gmeObjMain.layer == LayerMask.NameToLayer("ui"))) {
			shadowMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		
		// Only one branch is applied: Body_Out when it is active, otherwise the three inner
		// renderers. The named children must exist, because Find returns null for a missing child.
		if (gmeBody.transform.Find("Body_Out").gameObject.activeInHierarchy) {
			gmeBody.transform.Find("Body_Out").GetComponent<Renderer>().shadowCastingMode = shadowMode;
		} else if (gmeBody.transform.Find("Body_Inner").gameObject.activeInHierarchy) {
			gmeBody.transform.Find("Body_Inner").Find("Body_Inner_Up_Shui").GetComponent<Renderer>().shadowCastingMode = shadowMode;
			gmeBody.transform.Find("Body_Inner").Find("Body_Inner_Up_You").GetComponent<Renderer>().shadowCastingMode = shadowMode;
			gmeBody.transform.Find("Body_Inner").Find("Body_Inner_Up_Gas").Find("Body_Out_Gas_Cap").GetComponent<Renderer>().shadowCastingMode = shadowMode;
		}
		
		// First refresh the link point, then let Lab3D update the links, then snap to them and
		// clamp. The final refresh makes the link point match the position after clamping.
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		
		UpdateLinkToPropertys();
	}
	
	/// <summary>
	/// Writes element 0, so linkByPropertys must already hold at least one entry. Nothing in this
	/// class calls this method.
	/// </summary>
	public void UpdateLinkByPropertys(){
		//以下实现为设置点centerPoint的坐标位置
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}
	
	/// <summary>
	/// Every link-to point takes the Point_Center child's current world position.
	/// </summary>
	public void UpdateLinkToPropertys(){
		foreach(var linkToProperty in labObj.linkToPropertys)
			{
				linkToProperty.position = linkByCenter.transform.position;
			}
	}
	
	public void UpdateTransFormForLink(){
		// Does nothing while the object is being dragged on the "ui" layer.
		if((gmeObjMain.layer == LayerMask.NameToLayer("ui"))
		 && Lab3D.mouseState == MouseState.MouseDown)
			return;

		foreach(var linkedToObj in labObj.linkedTos)
			{
				// Any link other than "Wire0_1" makes the body kinematic and places it at the link
				// point plus its relativePosition. When there are several such links, the last one
				// wins.
				if(linkedToObj.linkType != "Wire0_1"){
					labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
					labObj.gmeObj.transform.position = linkedToObj.linkByProperty.position + linkedToObj.relativePosition;
					continue;
				}

				// A "Wire0_1" link is applied only when this object is on the "ui" layer or it is
				// the single link, and only when its target object is found.
				if((labObj.gmeObj.layer != LayerMask.NameToLayer("ui")) && (labObj.linkedTos.Count != 1))
					continue;

				if(Lab3D.FindLabObjectByGuid(linkedToObj.guid) == null)
					continue;

				var productObj = Lab3D.FindLabObjectByGuid(linkedToObj.guid).gmeObj;
				
				// Copies only the target's z. For example, an own position of (1,2,3) with a
				// target z of 5 becomes (1,2,5).
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, productObj.transform.position.z);
			}
	}
}
