/*
 * Registers this object as a constrained lab object and, each frame, raycasts straight down to
 * move tieDing between itself and an object whose root name starts with "JuZhiShiGuan". Awake
 * builds the LabObject and its limits, and Start reads text by key and finds the LabObject for
 * gmeXiangPiSai. When holding, Update plays a DOTween drop onto the target and runs Putdown, which
 * reparents tieDing to that target. When not holding, it plays a four-point path down to the
 * target and runs GetChild, which reparents tieDing to this object. Each frame ends by syncing
 * link data and clamping position and velocity through Lab3D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_gao_086_NieZi : MonoBehaviour {

	private LabObject labObj;
	public GameObject bigNieZi, smallNieZi, tieDing;
	[HideInInspector]public bool isHaveChild = false;
	public GameObject gmeXiangPiSai;
	private LabObject labXiangPiSai;

	bool canGetChild = false;
	GameObject child;
	GameObject otherParent;


	//放下相关
	bool hadPut =  false;
	bool isMoving = false;
	 
	string strStep3;
	string strBuZhou3;
	string strHint1;
	string strHint2;
	string strHint3;

	private Ray ray;
	private RaycastHit hit;

	void Awake () {//在脚本Awake时把本物体加入列表

		gameObject.name = "NieZi" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.parentName = "";

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;


		labObj.limitMinVelocity = Vector3.zero;
		// X and z are inset 0.08 and 0.04 from the desktop edges; the y maximum sits 2000 above,
		// so height is effectively only bounded from below.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 2000, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0045f, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);



		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		labObj.name = gameObject.name;
		labObj.prefabName = "";

		labObj.gmeObj = gameObject;
		labObj.showName = "镊子" + (Lab3D.ObjNameNO - 1);

		labObj.isKinematic = false;
		labObj.isUseGravity = false;

		labObj.isCastShadows = true;
		labObj.isRigidbody = false;

		Lab3D.AddTCBoxA(labObj, "NieZi");

		labObj.settingDialogName = "";

		Lab3D.labObjs.Add(labObj);
	}

	void Start () {//在所有Awake()执行完成后执行

		strStep3 = Lab3D.languagesDic["4"];
		strBuZhou3 = Lab3D.languagesDic["5"];
		strHint1 = Lab3D.languagesDic["6"];
		strHint2 =  Lab3D.languagesDic["7"];
		strHint3 =  Lab3D.languagesDic["8"];

		// If several entries share gmeXiangPiSai, the last match is kept.
		foreach (LabObject labxi in Lab3D.labObjs){
			if (labxi.gmeObj == gmeXiangPiSai){
				labXiangPiSai = labxi;
			}
		}
		labObj.gmeObj.transform.position = labObj.position0;

		// Resets to identity before Rotate so the stored Euler angles are applied absolutely, not
		// added to the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

		labObj.gmeObj.transform.localScale = labObj.scale0;


		if (labObj.isRigidbody){
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;//是否使用重力
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;//物理模式
		}

		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();

		// Runs one Update pass so the limits and links apply before the first frame.
		Update();
	}

	void Update () {//refresh by main
		// The first time the object is dragged (UseObj layer, mouse down), X rotation is locked
		// and canGetChild is set; neither is reverted here.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE){//vibrating friction
			if (base.gameObject.layer == LayerMask.NameToLayer("UseObj") && Lab3D.mouseState == MouseState.MouseDown){
				labObj.limitEXType = ConstLimit.LIMIT_FIXED;
				canGetChild = true;
			}
		}

		// Minimum height depends on state: 0.044 above the desktop while holding, which leaves
		// room for tieDing at local y -0.041, the desktop itself once picking is allowed, and
		// 0.0045 otherwise.
		if (isHaveChild) {
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.044f, Lab3D.labScene.desktopMin.z + 0.04f);
		} else if (canGetChild) {
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		} else {
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.0045f, Lab3D.labScene.desktopMin.z + 0.04f);
		}

		// During a scripted move the object is kept on the UseObj layer.
		if (isMoving) {
			base.gameObject.layer = LayerMask.NameToLayer("UseObj");
			if (ShowLine.UseObj == gameObject){
				ShowLine.IsResUse = true;
			}
		}

		ray.origin = base.transform.position;
		ray.direction = Vector3.down;
		// The mask hits every layer except "MouseCanNotTouch", within 0.2 below the object.
		int layerMask = 1 << LayerMask.NameToLayer("MouseCanNotTouch");
		layerMask = ~layerMask;
		if (Physics.Raycast(ray, out hit, 0.2f, layerMask))
		{
			GameObject Tem = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
			if (isHaveChild == true)
			{
				//移动时向底面模型脚本发射射线
				if (Tem.name.StartsWith("JuZhiShiGuan"))
				{
					if (tieDing.GetComponent<chm_gao_086_TieDing>().canFuShi == true)
					{
						// Dropping is refused with strHint2 while the gmeXiangPiSai object has
						// more than one link.
						if (labXiangPiSai.linkedTos.Count > 1)
						{
							WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 4f);
						}
						else
						{
							otherParent = Tem;
							isHaveChild = false;
							// Snaps 0.2 above the target, then eases down to 0.05 over 1 s;
							// Putdown waits the same 1 s before reparenting.
							base.gameObject.transform.position = Tem.transform.position + new Vector3(0, 0.2f, 0);
							base.gameObject.transform.DOMove(Tem.transform.position + new Vector3(0, 0.05f, 0), 1f);
							isMoving = true;
							StartCoroutine(Putdown());
						}
					}
					else
					{
						WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 4f);
					}
				}
			}
			else
			{
				// Pickup only proceeds when tieDing is currently parented to the hit root and that
				// root has no LabObjectChem linkedBys.
				if (Tem.name.StartsWith("JuZhiShiGuan") && tieDing.transform.parent == Tem.transform)//判断射线碰到的是否是自己的父物体
				{
					//判断射线碰到的物体在另外的列表中
					LabObjectChem lc = Lab3D.FindLabObjectByGameObject(Tem) as LabObjectChem;
					//如果不为空
					if (lc != null && lc.linkedBys.Count == 0)
					{
						if (!tieDing.GetComponent<chm_gao_086_TieDing>().isReady)
						{
							WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 4f);
						}
						else if (canGetChild)
						{
							otherParent = Tem;
							isHaveChild = true;
							// The path rises to the target height plus 0.1, crosses to the
							// target's x and descends to 0.041 above it; points 1 and 2 set z to
							// 0.
							Vector3[] Vecpos = new Vector3[4];
							Vecpos[0] = transform.position;
							Vecpos[1] = new Vector3(transform.position.x, Tem.transform.position.y + 0.1f, 0);
							Vecpos[2] = new Vector3(Tem.transform.position.x, Tem.transform.position.y + 0.1f, 0);
							Vecpos[3] = Tem.transform.position + new Vector3(0, 0.041f, 0);
							//dotween移动
							transform.DOPath(Vecpos, 2f);
							isMoving = true;
							// GetChild waits 2 s to match the DOPath duration.
							StartCoroutine(GetChild());
						}
					}
				}
			}
		}

		// While dragging, the rigidbody is put to sleep with zero velocity; otherwise the
		// configured settings return and only vertical velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("UseObj") && Lab3D.mouseState == MouseState.MouseDown)//Moving
		{
			if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;//是否使用重力
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Position is clamped after links move the object, and link properties are refreshed again
		// so children read the clamped position.
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	IEnumerator Putdown() {//延迟
		yield return new WaitForSeconds(1);
		// After the descent, tieDing is moved to the target with a fixed local pose.
		tieDing.transform.SetParent(otherParent.transform);
		tieDing.transform.localEulerAngles = new Vector3(0, 0, 10f);
		this.tieDing.transform.localPosition = new Vector3(0.0045f,0.0027f,0);

		// isMoving clears only when the 0.12 lift finishes, so the layer stays forced until then.
		base.transform.DOMove(transform.position + new Vector3(0, 0.12f, 0), 1f).OnComplete(() => isMoving = false);//飘起完成后开启位置同步
		_MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
		hadPut = true;
	}

	IEnumerator GetChild() {//延迟
		yield return new WaitForSeconds(2);

		tieDing.transform.SetParent(this.gameObject.transform);//将铁钉重新设为部件
		tieDing.transform.localEulerAngles = new Vector3(0, 0, 0);
		// The local offset of -0.041 cancels the 0.041 path end, so tieDing keeps its world
		// position when reparented.
		tieDing.transform.localPosition = new Vector3(0, -0.041f, 0);

		base.transform.DOMove(otherParent.transform.position + new Vector3(0, 0.1f, 0), 1f).OnComplete(() => isMoving = false);//飘起完成后开启位置同步
	}

	//刷新链接主体的位置
	public void UpdateLinkByPropertys() {}
	//刷新链接子体的位置
	public void UpdateLinkToPropertys(){
		// Each linked child's property receives this object's current world position.
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)	{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	//刷新链接对象的位置
	public void UpdateTransFormForLink()  {
		// While dragging, links are not applied, so the user's drag takes precedence.
		if (base.gameObject.layer == LayerMask.NameToLayer("UseObj") && Lab3D.mouseState == MouseState.MouseDown){
			return;
		}

		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos){

			if (linkedTo.linkType != "LimitY"){
				// Non-"LimitY" links make the body kinematic and pin the position to the link
				// source plus the stored offset.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true; 

				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

			}else{
				// "LimitY" links copy only the linked object's z, and only while dragging or when
				// it is the sole link.
				if (labObj.gmeObj.layer == LayerMask.NameToLayer("UseObj") || labObj.linkedTos.Count == 1) {
					GameObject TGO;
					TGO = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, TGO.transform.position.z);
				}
			}
		}
	}
}
