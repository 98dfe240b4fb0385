/*
 * Keeps a simulated reading that drifts toward the liquid value of whatever container the object
 * sits in, or toward ambient when it is outside one, and shows it as a scaled bar and on-screen
 * text. Awake registers the object with Lab3D (limits, two link points, a one-entry menu). Update
 * then advances the reading, drives the shared chm_gao_043_S state and table, and re-runs the link
 * and position fixing that Lab3D expects each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Valve.VR;//SteamVR_Controller

public class chm_gao_043_WenDuJi_S : MonoBehaviour
{
	public GameObject gmeLinkToCenter;

	public GameObject gmeKeDu;
	public GameObject gmeCamera;
	public GameObject gmeShow;
	private RenderTexture renderTexture;
	private GameObject gmeTextNoraml;
	private GameObject gmePointText;
	private LabObject labObj;
	float halfR;
	private float fWenDu  = 17.5f;
	public Text textZhongHe;
	public Text textNaOH;
	public Text textHCl;
	float zhongHeWenDu = 0;
	int index;
	float maxNaCl;
	float timer = 0f;
	LabObjectChem tmpLabObj = null;
	float fWaterDistance;

	void Awake () {
		if (gmeCamera != null) {
			// The camera's target texture is copied so that each instance renders into its own
			// texture and not into the shared asset.
			renderTexture = Instantiate (gmeCamera.GetComponent<Camera> ().targetTexture) as RenderTexture;
			gmeCamera.GetComponent<Camera> ().targetTexture = renderTexture;
		}
		if (gmeShow != null) {
			if (renderTexture != null) {
				Lab3D.GetChildGameObjectStartsWith (gmeShow, "ZhongHe").GetComponent<RawImage> ().texture = renderTexture;
			}
			gmeShow.SetActive (false);
		}
		gmeLinkToCenter = Lab3D.GetChildGameObjectStartsWith (gameObject, "LinkToCenter");
		// Post-increment: showName below uses ObjNameNO-1 so it carries the same number as this
		// name.
		gameObject.name = "_" + Lab3D.ObjNameNO++;
		labObj = new LabObject ();
		labObj.gmeObj = gameObject;
		labObj.name = gameObject.name;
		labObj.showName = "灌装机"+(Lab3D.ObjNameNO-1);
		labObj.parentName ="";
		labObj.prefabName = Lab3D.LABNAME_TCBOX_A;
		labObj.type = Lab3D.LABTYPE_TCBOX_A;
		labObj.position0=gameObject.transform.position;
		labObj.eulerAngles0 = gameObject.transform.eulerAngles;
		labObj.scale0 = gameObject.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isSeparateXZ = false;

		Rigidbody rgd = labObj.gmeObj.GetComponent<Rigidbody> ();
		if (rgd != null) {
			labObj.isRigidbody = true;
			labObj.isUseGravity = rgd.useGravity;
			labObj.isKinematic = rgd.isKinematic;
			labObj.mass = rgd.mass;
		} else {
			labObj.isRigidbody = false;
			labObj.isUseGravity = false;
			labObj.isKinematic = false;
			labObj.mass = 0.03f;
		}

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		//在墙内不允许乱动
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x-halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z-halfR);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3 (0, 0, 0);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		// With x and z fixed and y limited to [-10, 0], the object can only fall or stay still.
		labObj.limitMinVelocity = new Vector3 (0, -10f, 0);
		labObj.limitMaxVelocity = new Vector3 (0, 0, 0);

		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = Lab3D.ObjectProperty_Node;
		linkToProperty.linkNameSW = Lab3D.LABTYPE_TCBOX_A;
		linkToProperty.position = new Vector3(0,0,0);
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.HuaDong;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		//限制关节运动范围
		linkToProperty.rangeMin.x = 0; 
		// Link 0 slides along y within ±0.13 and is fixed on x and z.
		linkToProperty.rangeMin.y = -0.13f;
		linkToProperty.rangeMax.y = 0.13f;
		linkToProperty._rangeMin.y = -0.13f;
		linkToProperty._rangeMax.y = 0.13f;
		linkToProperty.rangeMin.z = 0;
		labObj.linkToPropertys.Add (linkToProperty);

		// A separate LinkToProperty instance is used for the second entry, so the two list
		// slots keep their own values.
		linkToProperty = new Lab3D.LinkToProperty ();
		linkToProperty.linkType = "";
		linkToProperty.linkNameSW = "";
		linkToProperty.position =  gameObject.transform.position;
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin = new Vector3(0,0,0);
		linkToProperty.isCheckByColliderTrigger = false;
		// UpdateLinkToPropertys relies on this order: entry 0 follows the LinkToCenter child,
		// entry 1 the object itself.
		labObj.linkToPropertys.Add (linkToProperty);
		Lab3D.AddTCBoxA (labObj, Lab3D.LABTYPE_TCBOX_A);

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu ();
		labObj.labMenu.menuPosition = new Vector3 (30f,30f,0f);
		labObj.labMenu.iCount =1;
		labObj.labMenu.strMenu = new string[1];
		labObj.labMenu.iMenuState = new int[1];
		labObj.labMenu.strMenu [0] = "显示/隐藏溶液温度";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.settingDialogName = "";
		Lab3D.labObjs.Add (labObj);
	}

	// Use this for initialization
	void Start () {
		// Restores the transform recorded in Awake and reapplies the rigidbody flags before the
		// first position fix.
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
		}
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Running Update once here sets the reading, bar and links before the first rendered
		// frame.
		Update ();
	}

	// Update is called once per frame
	void Update () {
		// Runs once: the first frame the object is on the ray-target layer, rotation about x is
		// locked and the local rotation is reset.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && gameObject.layer == LayerMask.NameToLayer (LabObject.RAY_TARGET)) {
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
		}
		tmpLabObj = LabRongQi.WorldPositionInWitchRongQi (gameObject.transform.position, out fWaterDistance);
		if (tmpLabObj == null) {
			//慢慢恢复到环境温度值
			fWenDu += (Lab3D.environmentT - Lab3D.standardT - fWenDu) / 7f * Time.deltaTime;
			if (gmeShow.activeSelf) {
				gmeShow.SetActive (false);
			}
		} else if (fWaterDistance < -0.005f) {
			// Fully submerged: approaches the container value at half the gap per second. Any
			// positive rate below 3 is raised to 3, so 20 vs 17.5 climbs at 3/s, not 1.25/s.
			float v = (tmpLabObj.chemContainer.wendu - fWenDu) / 2;
			if (v < 3f && v > 0f) {
				v = 3f;
			}
			fWenDu += v * Time.deltaTime;

			if (tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaCl) == -1 && tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_HCl) != -1
				&& (tmpLabObj.name.StartsWith (LabObject.PREFABNAME_CHEM_HUNHEQI_A) || tmpLabObj.name.StartsWith (LabObject.PREFABNAME_CHM_GAO_043_SHUCHU_A))) {
				//浓盐酸HCl
				if (chm_gao_043_S._instance.tableState == chm_gao_043_S.TableState.up && textHCl.GetComponent<Text>().text == "") {
					chm_gao_043_S._instance.Click_TableMove ();
				}
				textHCl.GetComponent<Text>().text = fWenDu.ToString("0.000");
				// istate only advances in order: HCl moves it 0→1 and NaOH moves it 1→2, so NaOH
				// first leaves it at 0.
				if (chm_gao_043_S._instance.istate == 0) {
					chm_gao_043_S._instance.istate = 1;
				}
			} else if (tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaCl) == -1 && tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaOH) != -1
				&& (tmpLabObj.name.StartsWith (LabObject.PREFABNAME_CHEM_HUNHEQI_A) || tmpLabObj.name.StartsWith (LabObject.PREFABNAME_CHM_GAO_043_SHUCHU_A))) {
				//浓氢氧化钠NaOH
				if (chm_gao_043_S._instance.tableState == chm_gao_043_S.TableState.up && textNaOH.GetComponent<Text>().text == "") {
					chm_gao_043_S._instance.Click_TableMove ();
				}
				textNaOH.GetComponent<Text>().text = fWenDu.ToString("0.000");
				if (chm_gao_043_S._instance.istate == 1) {
					chm_gao_043_S._instance.istate = 2;
				}
			} else if (tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaCl) != -1) {
				index = tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaCl);
				float tmpForMaxNaCl = tmpLabObj.chemContainer.yp_mol [tmpLabObj.chemContainer.GetYPIndex (LabObject.YP_NaCl)];
				if (timer < 10f) {
					// Heat is added for the rise over the largest amount seen so far. maxNaCl is
					// updated below, so later frames add zero until the amount grows again. E.g.
					// +0.01 mol in a volume of 100 adds 57.3*0.01/4.18/100*1000 ≈ 1.371.
					tmpLabObj.chemContainer.wendu +=57.3f * (tmpForMaxNaCl-maxNaCl)/4.18f/tmpLabObj.chemContainer.all_yeti_tiji*1000;
				} else if (tmpLabObj.chemContainer.wendu > 20f) {
					// After 10 s with no rise in the amount, the container cools at 0.3 per
					// second, but not below 20.
					tmpLabObj.chemContainer.wendu -= 0.3f * Time.deltaTime;
				}
				if (maxNaCl < tmpLabObj.chemContainer.yp_mol [index]) {
					maxNaCl = tmpLabObj.chemContainer.yp_mol [index];
					// Each rise restarts the 10 s window.
					timer = 0f;
				} else {
					timer += Time.deltaTime;
				}
				if (tmpLabObj.name.StartsWith (LabObject.PREFABNAME_CHEM_HUNHEQI_A)) {
					// Only the peak reading is kept and shown for this container type.
					if (zhongHeWenDu < fWenDu) {
						zhongHeWenDu = fWenDu;
					}
					if (chm_gao_043_S._instance.tableState == chm_gao_043_S.TableState.up && textZhongHe.GetComponent<Text>().text == "") {
						chm_gao_043_S._instance.Click_TableMove ();
					}
					textZhongHe.GetComponent<Text>().text = zhongHeWenDu.ToString("0.000");
				}
			}
			// The display is shown only while submerged in an unsealed container.
			if (!gmeShow.activeSelf && !tmpLabObj.chemContainer.isMiFeng) {
				gmeShow.SetActive (true);
			}
		} else if (tmpLabObj.chemContainer.isMiFeng) {
			if (gmeShow.activeSelf) {
				gmeShow.SetActive (false);
			}
		} else {
			// endPos is taken as 1.2 times the last HVStep row's first value.
			float endPos = tmpLabObj.labRongQi.HVStep[tmpLabObj.labRongQi.HVCount-1,0]*1.2f;
			// Partly immersed: the target blends linearly from the container value at the surface
			// toward ambient (environmentT minus 273.15) as fWaterDistance+0.005 grows toward
			// endPos minus cutPlanePosition.y. The reading approaches it at a fifth of the gap per
			// second, with positive rates raised to at least 2.
			float v = (tmpLabObj.chemContainer.wendu - (fWaterDistance+0.005f)/(endPos - tmpLabObj.labRongQi.cutPlanePosition.y)
				* (tmpLabObj.chemContainer.wendu - (Lab3D.environmentT - 273.15f)) - fWenDu)/5;
			if (v < 2f && v > 0f) {
				v = 2f;
			}
			fWenDu += v * Time.deltaTime;
			if (gmeShow.activeSelf) {
				gmeShow.SetActive (false);
			}
		}

		// The bar height is 4.25 + reading*0.05958, e.g. 17.5 gives about 5.293. Once the scale
		// has reached 10.2028 it stays pinned there.
		if (gmeKeDu.transform.localScale.y < 10.2028f) {
			gmeKeDu.transform.localScale = new Vector3 (1, 4.25f + fWenDu * 5.958f / 100f, 1);
		} else {
			gmeKeDu.transform.localScale = new Vector3 (1, 10.2028f, 1);
		}
		// The camera rides up with the bar's world height, so the rendered view follows its top.
		gmeCamera.transform.localPosition =  new Vector3 (0, 0.01116f + 0.20416f * (gmeKeDu.transform.lossyScale.y / 10.208f), -0.0247f);
		if (gmeShow != null) {
			// The display follows the camera height and the object's z, keeping its own x.
			gmeShow.transform.position = new Vector3 (gmeShow.transform.position.x, gmeCamera.transform.position.y, gameObject.transform.position.z);
		}
		if (gmeTextNoraml != null) {
			gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint (gmePointText.transform.position);
		}

		// While the object is held with the mouse down, gravity is off and the body sleeps with
		// zero velocity, so dragging is not fought by physics.
		if (gameObject.layer == LayerMask.NameToLayer (LabObject.RAY_TARGET) && Lab3D.mouseState == MouseState.MouseDown) {
			Rigidbody rgd = labObj.gmeObj.GetComponent<Rigidbody> ();
			if (rgd != null) {
				rgd.useGravity = false;
				rgd.isKinematic = false;
				rgd.Sleep ();
				rgd.velocity = new Vector3 (0f, 0f, 0f);
			}
			if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null) {
				// Grabbing removes the floating label unless the control button is held.
				Destroy (gmeTextNoraml);
			}
		} else if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
			// When not held, the Awake settings are restored and horizontal velocity is cleared,
			// so only vertical motion remains.
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
			labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0f);
		}

		// Link points are refreshed before Lab3D resolves the links. They are refreshed again
		// after snapping and limit fixing so that the stored positions match the final transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

	/// <summary>
	/// Has no body; it is still called each frame alongside UpdateLinkToPropertys.
	/// </summary>
	public void UpdateLinkByPropertys() {
	}

	public void UpdateLinkToPropertys() {
		labObj.linkToPropertys [0].position = gmeLinkToCenter.transform.position;
		labObj.linkToPropertys [1].position = labObj.gmeObj.transform.position;
	}

	/// <summary>
	/// Skipped while held so that dragging is not overridden by the link snap.
	/// </summary>
	public void UpdateTransFormForLink(){
		if (gameObject.layer == LayerMask.NameToLayer (LabObject.RAY_TARGET) && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}

		foreach (Lab3D.LinkedTo o in labObj.linkedTos) {
			if (o.linkType != Lab3D.ObjectProperty_Shell) {
				if (o.linkToProperty.linkType == Lab3D.ObjectProperty_Node) {
					// For node links, subtracting the center child's local offset places that
					// child, not the pivot, on the linked point.
					labObj.gmeObj.transform.position = o.linkByProperty.position + o.relativePosition - gmeLinkToCenter.transform.localPosition;
				} else {
					labObj.gmeObj.transform.position = o.linkByProperty.position + o.relativePosition;
				}
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer (LabObject.RAY_TARGET) || labObj.linkedTos.Count == 1) {
				GameObject obj = Lab3D.FindLabObjectByGuid (o.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, obj.transform.position.z);
			}
		}
	}

}
