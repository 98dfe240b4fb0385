/*
 * Sets up and runs a Lab3D lab object with two coloured spot surfaces. Awake registers it in
 * Lab3D.labObjs with desktop position limits, one link property of type "滴管用", a three-item menu
 * and a one-slot intDates flag. Start fills in chemContainer settings and restores the saved
 * transform. Each frame, Update sets the collider mode from the current links, caps the liquid
 * volume and turns pH into a colour. When intDates[0] is set to 1 it starts the spot animations,
 * then handles the rigidbody while held and refreshes link positions in a fixed order.
 */
using UnityEngine;

public class _FenTaiTestPaper_S : MonoBehaviour
{
	private LabObjectChem labObj;

	public GameObject gmeSurfaceTop;

	public GameObject gmeSurfaceBottom;

	private Material dotMaterialTop;

	private Material dotMaterialBottom;

	private float oldMouseX;

	private float oldMouseY;

	/// <summary>
	/// Starts at 0, so the colour is first computed only once GetPH differs from 0 by more than
	/// 0.01; until then colorPH keeps its default of (0,0,0,0).
	/// </summary>
	private float fOldPH;

	private Color colorPH;

	/// <summary>
	/// One colour per integer pH from 0 to 15; Update blends the two entries on either side of a
	/// fractional pH.
	/// </summary>
	private Color[] colPHS = new Color[16];

	private float baseScaleTop;

	private float baseScaleBottom;

	private float col_aTop;

	private float col_aBottom;

	private Color colorTop;

	private Color colorBottom;

	private bool isBottomEnabled;

	public GameObject gmeTestPaper;

	private void Awake()
	{
		// Indices 0–8 share one colour and 9–15 another, so blending gives a constant colour up to
		// pH 8, a mix between 8 and 9, and the second colour from 9 up.
		colPHS[0] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[1] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[2] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[3] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[4] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[5] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[6] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[7] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[8] = new Color(0.8901961f, 0.8901961f, 0.8901961f);
		colPHS[9] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[10] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[11] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[12] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[13] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[14] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		colPHS[15] = new Color(0.9019608f, 0.39215687f, 0.5058824f);
		// Reading .material gives this renderer its own material instance, so the colour and
		// texture changes below stay on this object only.
		dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
		// The counter is post-incremented here, so showName uses ObjNameNO - 1 to carry the same
		// number.
		base.name = "_Fentai_S" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		LabObject labObject = labObj;
		labObject.showName = "分石灰(碱片)" + (Lab3D.ObjNameNO - 1);
		labObject.parentName = "";
		labObject.prefabName = "_FenTaiTestPaper_S";
		labObject.position0 = base.transform.position;
		labObject.eulerAngles0 = base.transform.eulerAngles;
		labObject.scale0 = base.transform.localScale;
		labObject.isCastShadows = true;
		labObject.isRigidbody = false;
		labObject.isUseGravity = false;
		labObject.isKinematic = false;
		labObject.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObject.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObject.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position limits come from the desktop bounds, pulled in by 0.005 on x and z.
		labObject.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObject.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		// X and y rotation are fixed and z is left free.
		labObject.limitEXType = ConstLimit.LIMIT_FIXED;
		labObject.limitEYType = ConstLimit.LIMIT_FIXED;
		labObject.limitEZType = ConstLimit.LIMIT_NONE;
		labObject.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObject.limitVXType = ConstLimit.LIMIT_FIXED;
		labObject.limitVYType = ConstLimit.LIMIT_FIXED;
		labObject.limitVZType = ConstLimit.LIMIT_FIXED;
		labObject.limitMinVelocity = Vector3.zero;
		// Its position is overwritten with the object's world position by UpdateLinkToPropertys on
		// every frame.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "滴管用";
		linkToProperty.linkNameSW = "PengTongInPenShui";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObject.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "PengTongInPenShui");
		// intDates[0] works as a one-shot trigger: Update reacts to a value of 1 and resets it to
		// 0.
		labObject.intDates.Add(0);
		labObject.isMenuEnable = true;
		labObject.labMenu = new LabMenu();
		labObject.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		// iCount and both array lengths are all 3 and must stay in step.
		labObject.labMenu.iCount = 3;
		labObject.labMenu.strMenu = new string[3];
		labObject.labMenu.iMenuState = new int[3];
		labObject.labMenu.strMenu[0] = "取走";
		labObject.labMenu.iMenuState[0] = 2;
		labObject.labMenu.strMenu[1] = "打开区域外属性表";
		labObject.labMenu.iMenuState[1] = 2;
		labObject.labMenu.strMenu[2] = "打开理论用量相关表格";
		labObject.labMenu.iMenuState[2] = 2;
		labObject.settingDialogName = "ChemSendBox";
		Lab3D.labObjs.Add(labObject);
	}

	private void Start()
	{
		labObj.labRongQi.cutPlanePosition = Vector3.zero;
		labObj.labRongQi.maxHeightQD = 0.1f;
		// Sets the container's maximum volume to 1E-06 and turns on automatic reactions at speed
		// 1.
		labObj.chemContainer.fMaxV = 1E-06f;
		labObj.chemContainer.isAutoFanYing = true;
		labObj.chemContainer.fanYingSpeed = 1f;
		labObj.chemContainer.isHydrogenion = true;
		labObj.chemContainer.isDissolving = false;
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		// Rotation is rebuilt from identity so eulerAngles0 is applied once and not stacked on the
		// prefab's rotation.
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
		// Runs one Update pass at once, so colour, collider and links are set before the first
		// rendered frame.
		Update();
	}

	private void Update()
	{
		// The collider is solid by default and becomes a trigger while any linkedTos entry has
		// link type "滴管用".
		gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;
		for (int i = 0; i < labObj.linkedTos.Count; i++)
		{
			if (labObj.linkedTos[i].linkType == "滴管用")
			{
				gmeTestPaper.GetComponent<BoxCollider>().isTrigger = true;
				break;
			}
		}
		// Above 0.05 total liquid volume, every component is scaled by 0.05 / total. For example,
		// a total of 0.2 gives a factor of 0.25, which keeps the proportions and leaves 0.05.
		if (labObj.chemContainer.all_yeti_tiji > 0.05f)
		{
			float factor = 0.05f / labObj.chemContainer.all_yeti_tiji;
			for (int j = 0; j < labObj.chemContainer.yp.Count; j++)
			{
				labObj.chemContainer.yp_mol[j] = labObj.chemContainer.yp_mol[j] * factor;
				labObj.chemContainer.yp_zhiliang[j] = labObj.chemContainer.yp_zhiliang[j] * factor;
				labObj.chemContainer.yp_tiji[j] = labObj.chemContainer.yp_tiji[j] * factor;
			}
		}
		float phvalue = labObj.chemContainer.GetPH();
		// The colour is recomputed only when pH has moved by more than 0.01 since the last
		// recomputation.
		if (Mathf.Abs(fOldPH - phvalue) > 0.01f)
		{
			fOldPH = phvalue;
			// Black is used as a no-match marker; no table entry is black.
			colorPH = Color.black;
			if (phvalue <= 0f)
			{
				colorPH = colPHS[0];
			}
			else if (phvalue >= 15f)
			{
				colorPH = colPHS[15];
			}
			else
			{
				// Example with pH 8.25: index 8, fraction 0.25, r = 0.8902 + 0.25·(0.9020 −
				// 0.8902) ≈ 0.8931 and g ≈ 0.8902 − 0.25·0.4980 ≈ 0.7657.
				for (int index = 0; index < 15; index++)
				{
					if (phvalue >= (float)index && phvalue < (float)(index + 1))
					{
						float fraction = phvalue - (float)index;
						float r = colPHS[index].r + fraction * (colPHS[index + 1].r - colPHS[index].r);
						float g = colPHS[index].g + fraction * (colPHS[index + 1].g - colPHS[index].g);
						float b = colPHS[index].b + fraction * (colPHS[index + 1].b - colPHS[index].b);
						colorPH = new Color(r, g, b);
						break;
					}
				}
			}
			if (colorPH == Color.black)
			{
				Debug.Log("pH color not found");
			}
		}
		// A trigger restarts the top fade from alpha 0. Its scale returns to 1 only if the
		// previous animation has finished (0). The bottom spot starts only on the first trigger.
		if (labObj.intDates[0] == 1)
		{
			labObj.intDates[0] = 0;
			colorTop = colorPH;
			col_aTop = 0f;
			if (baseScaleTop == 0f)
			{
				baseScaleTop = 1f;
				col_aTop = 0f;
			}
			if (!isBottomEnabled)
			{
				isBottomEnabled = true;
				baseScaleBottom = 1f;
				colorBottom = colorPH;
				col_aBottom = 0f;
			}
		}
		if (baseScaleTop > 0f)
		{
			// The scale drops by the fraction deltaTime each frame, falling from 1 to the 0.25
			// floor in about 1.4 seconds.
			baseScaleTop -= baseScaleTop * Time.deltaTime;
			if (baseScaleTop < 0.25f)
			{
				baseScaleTop = 0.25f;
			}
			col_aTop += 1f * Time.deltaTime;
			if (col_aTop > 1f)
			{
				col_aTop = 1f;
			}
			float scaleX = baseScaleTop;
			float scaleY = baseScaleTop * 8f;
			// The top spot uses the live pH colour at 90% brightness, with alpha rising to 1 over
			// one second.
			dotMaterialTop.color = new Color(colorPH.r * 0.9f, colorPH.g * 0.9f, colorPH.b * 0.9f, col_aTop);
			dotMaterialTop.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
			// The offset 0.5 − scale/2 keeps the texture centred. For example, scale 0.25 on x
			// gives offset 0.375, and 2 on y gives −0.5.
			dotMaterialTop.SetTextureOffset("_MainTex", new Vector2((0f - scaleX) / 2f + 0.5f, (0f - scaleY) / 2f + 0.5f));
			// Reaching the floor sets the scale to 0, which ends the top animation after this
			// frame.
			if (baseScaleTop == 0.25f)
			{
				baseScaleTop = 0f;
			}
		}
		if (isBottomEnabled)
		{
			// Unlike the top spot, the bottom spot stays at the 0.25 floor and keeps updating
			// every frame.
			baseScaleBottom -= baseScaleBottom * Time.deltaTime;
			if (baseScaleBottom < 0.25f)
			{
				baseScaleBottom = 0.25f;
			}
			col_aBottom += 1f * Time.deltaTime;
			if (col_aBottom > 1f)
			{
				col_aBottom = 1f;
			}
			float scaleX = baseScaleBottom;
			float scaleY = baseScaleBottom * 8f;
			float gapR = colorPH.r - colorBottom.r;
			float gapG = colorPH.g - colorBottom.g;
			float gapB = colorPH.b - colorBottom.b;
			// The bottom colour closes half its gap to the pH colour per second, so it trails pH
			// changes instead of jumping.
			colorBottom = new Color(colorBottom.r + gapR / 2f * Time.deltaTime, colorBottom.g + gapG / 2f * Time.deltaTime, colorBottom.b + gapB / 2f * Time.deltaTime);
			dotMaterialBottom.color = new Color(colorBottom.r * 0.9f, colorBottom.g * 0.9f, colorBottom.b * 0.9f, col_aBottom);
			dotMaterialBottom.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
			dotMaterialBottom.SetTextureOffset("_MainTex", new Vector2((0f - scaleX) / 2f + 0.5f, (0f - scaleY) / 2f + 0.5f));
		}
		// While the object is on the "Hand" layer and the mouse is down, physics is frozen.
		// Otherwise gravity and kinematic settings come back from labObj and horizontal velocity
		// is cleared while vertical velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("Hand") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if ((bool)labObj.gmeObj.GetComponent<Rigidbody>())
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if ((bool)labObj.gmeObj.GetComponent<Rigidbody>())
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Order: publish the current position, let Lab3D update linkedTos, move to the link, clamp
		// position and velocity, then publish again so the link data holds the final position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Copies the current world position into every link property so linked objects read an
	/// up-to-date position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// Does nothing while the object is being held.
		if (base.gameObject.layer == LayerMask.NameToLayer("Hand") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType == "滴管用")
			{
				// For "滴管用" links, only z is matched to the linked object, and only on the Hand
				// layer or when that is the sole link.
				if (labObj.gmeObj.layer == LayerMask.NameToLayer("Hand") || labObj.linkedTos.Count == 1)
				{
					GameObject gmeDropper = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeDropper.transform.position.z);
				}
			}
			else
			{
				// Other link types make the body kinematic and snap it to the linking property's
				// position plus the stored offset; this needs a Rigidbody.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
		}
	}
}
