/*
 * Drives a test-paper lab object: Awake builds its LabObjectChem record and registers it with
 * Lab3D, Start sets up its chemistry container and pose, and Update runs each frame. Each frame it
 * reads the container's pH and blends a color from a 16-entry table. It animates two dot surfaces,
 * which start when intDates[0] is set to 1. It then switches physics between dragging and resting,
 * and reruns the link and clamping calls in a fixed order so the object follows its links and
 * stays inside the desktop limits.
 */
using UnityEngine;

public class _ShiRuiBlueTestPaper_S : MonoBehaviour
{
	private LabObjectChem labObj;

	public GameObject gmeSurfaceTop;

	public GameObject gmeSurfaceBottom;

	public GameObject gmeTestPaper;

	private Material dotMaterialTop;

	private Material dotMaterialBottom;

	private float oldMouseX;

	private float oldMouseY;

	/// <summary>
	/// One color per whole pH unit from 0 to 15. Entries 0–4 share one color and 5–15 another, so
	/// the blend in Update changes color only between pH 4 and 5.
	/// </summary>
	private Color[] colPHS = new Color[16];

	/// <summary>
	/// Scale driver for the top texture. A value of 0 means the top animation is idle; a trigger
	/// restarts it at 1.
	/// </summary>
	private float baseScaleTop;

	private float baseScaleBottom;

	private float col_aTop;

	private float col_aBottom;

	private Color colorTop;

	private Color colorBottom;

	/// <summary>
	/// Set by the first trigger and never cleared here, so the bottom surface keeps animating from
	/// then on.
	/// </summary>
	private bool isBottomEnabled;

	private void Awake()
	{
		Lab3D.LinkToProperty linkToProperty;
		colPHS[0] = new Color(0.7372549f, 0.31764707f, 0.38039216f);
		colPHS[1] = new Color(0.7372549f, 0.31764707f, 0.38039216f);
		colPHS[2] = new Color(0.7372549f, 0.31764707f, 0.38039216f);
		colPHS[3] = new Color(0.7372549f, 0.31764707f, 0.38039216f);
		colPHS[4] = new Color(0.7372549f, 0.31764707f, 0.38039216f);
		colPHS[5] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[6] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[7] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[8] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[9] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[10] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[11] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[12] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[13] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[14] = new Color(0.36078432f, 0.70980394f, 1f);
		colPHS[15] = new Color(0.36078432f, 0.70980394f, 1f);
		dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
		// This is a post-increment. With ObjNameNO at 3 the name ends in 3 and the counter becomes
		// 4, so showName subtracts 1 to reuse the same number.
		base.gameObject.name = "ShiRuiBlueTestPaper_S" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "ShiRuiBlueTestPaper" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "ShiRuiBlueTestPaper_S";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position is held inside the desktop box, inset 0.005 on x and z.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinVelocity = Vector3.zero;
		linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "Point";
		linkToProperty.linkNameSW = "TC_Terminal";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(labObj, "TC_Terminal");
		// intDates[0] is the trigger slot that Update watches; setting it to 1 starts the dot
		// animation.
		labObj.intDates.Add(0);
		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		labObj.labMenu.iCount = 3;
		labObj.labMenu.strMenu = new string[3];
		labObj.labMenu.iMenuState = new int[3];
		labObj.labMenu.strMenu[0] = "关闭可视区域";
		labObj.labMenu.iMenuState[0] = 2;
		labObj.labMenu.strMenu[1] = "恢复初始状态";
		labObj.labMenu.iMenuState[1] = 2;
		labObj.labMenu.strMenu[2] = "设置";
		labObj.labMenu.iMenuState[2] = 2;
		labObj.settingDialogName = "ShiRuiBlueTestPaperSettingDialog";
		Lab3D.labObjs.Add(labObj);
	}

	private void Start()
	{
		labObj.labRongQi.cutPlanePosition = Vector3.zero;
		labObj.labRongQi.maxHeightQD = 0.1f;
		labObj.chemContainer.fMaxV = 1E-06f;
		labObj.chemContainer.isAutoFanYing = true;
		labObj.chemContainer.fanYingSpeed = 1f;
		labObj.chemContainer.isHydrogenion = true;
		labObj.chemContainer.isDissolving = false;
		labObj.gmeObj.transform.position = labObj.position0;
		labObj.gmeObj.transform.rotation = Quaternion.identity;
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
		// Calling Update directly applies collider, color and link state before the first frame
		// tick.
		Update();
	}

	private void Update()
	{
		// The collider is reset every frame and turned back on if any link has type Point, so it
		// is a trigger only while such a link exists.
		gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;
		for (int i2 = 0; i2 < labObj.linkedTos.Count; i2++)
		{
			if (labObj.linkedTos[i2].linkType == "Point")
			{
				gmeTestPaper.GetComponent<BoxCollider>().isTrigger = true;
				break;
			}
		}
		// Caps the liquid total at 0.05 by scaling each entry's three quantities by one factor. A
		// total of 0.2 gives a factor of 0.25, which brings it back to 0.05.
		if (labObj.chemContainer.all_yeti_tiji > 0.05f)
		{
			float shrinkFactor = 0.05f / labObj.chemContainer.all_yeti_tiji;
			for (int k = 0; k < labObj.chemContainer.yp.Count; k++)
			{
				labObj.chemContainer.yp_mol[k] *= shrinkFactor;
				labObj.chemContainer.yp_zhiliang[k] *= shrinkFactor;
				labObj.chemContainer.yp_tiji[k] *= shrinkFactor;
			}
		}
		// A pH outside the range takes the end colors. Inside it, the loop blends the two
		// neighbouring entries linearly: pH 4.5 gives i = 4 and t = 0.5, halfway between colPHS[4]
		// and colPHS[5].
		float pH = labObj.chemContainer.GetPH();
		Color phColor = Color.black;
		if (pH <= 0f)
		{
			phColor = colPHS[0];
		}
		else if (pH >= 15f)
		{
			phColor = colPHS[15];
		}
		else
		{
			for (int i = 0; i < 15; i++)
			{
				if (pH >= (float)i && pH < (float)(i + 1))
				{
					float t = pH - (float)i;
					phColor = new Color(colPHS[i].r + t * (colPHS[i + 1].r - colPHS[i].r), colPHS[i].g + t * (colPHS[i + 1].g - colPHS[i].g), colPHS[i].b + t * (colPHS[i + 1].b - colPHS[i].b));
					break;
				}
			}
		}
		// Black is the starting value, so it remains only if no branch set a color, for example
		// with a NaN pH, which fails every comparison.
		if (phColor == Color.black)
		{
			Debug.Log("PH color error");
		}
		// Consumes the trigger and restarts the top fade. On the first trigger only, it also
		// enables the bottom surface at full scale with the current color.
		if (labObj.intDates[0] == 1)
		{
			labObj.intDates[0] = 0;
			colorTop = phColor;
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
				colorBottom = phColor;
				col_aBottom = 0f;
			}
		}
		if (baseScaleTop > 0f)
		{
			// Each frame the scale shrinks by scale times deltaTime, roughly dividing it by e each
			// second. Alpha rises by 1 per second up to 1.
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
			float x = baseScaleTop;
			float x2 = baseScaleTop * 8f;
			dotMaterialTop.color = new Color(phColor.r * 0.9f, phColor.g * 0.9f, phColor.b * 0.9f, col_aTop);
			// Tiling is (scale, 8 × scale), and an offset of 0.5 minus half the tiling keeps the
			// texture centered. At a scale of 0.25 that gives tiling (0.25, 2) and offset (0.375,
			// -0.5).
			dotMaterialTop.SetTextureScale("_MainTex", new Vector2(x, x2));
			dotMaterialTop.SetTextureOffset("_MainTex", new Vector2((0f - x) / 2f + 0.5f, (0f - x2) / 2f + 0.5f));
			// Reaching the clamp ends the top animation by zeroing the scale. The material keeps
			// its last color and tiling, because the block above no longer runs.
			if (baseScaleTop == 0.25f)
			{
				baseScaleTop = 0f;
			}
		}
		if (isBottomEnabled)
		{
			// Uses the same decay and fade as the top, but never stops. Its color moves toward the
			// live pH color by half the gap per second: a gap of 0.4 over a 0.02 s frame moves
			// each channel 0.004.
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
			float y = baseScaleBottom;
			float y2 = baseScaleBottom * 8f;
			colorBottom = new Color(colorBottom.r + (phColor.r - colorBottom.r) / 2f * Time.deltaTime, colorBottom.g + (phColor.g - colorBottom.g) / 2f * Time.deltaTime, colorBottom.b + (phColor.b - colorBottom.b) / 2f * Time.deltaTime);
			dotMaterialBottom.color = new Color(colorBottom.r * 0.9f, colorBottom.g * 0.9f, colorBottom.b * 0.9f, col_aBottom);
			dotMaterialBottom.SetTextureScale("_MainTex", new Vector2(y, y2));
			dotMaterialBottom.SetTextureOffset("_MainTex", new Vector2((0f - y) / 2f + 0.5f, (0f - y2) / 2f + 0.5f));
		}
		// On the desktop layer with the mouse down, the rigidbody is stilled and its velocity
		// zeroed. Otherwise the stored gravity and kinematic flags return, and horizontal velocity
		// is cleared while vertical velocity is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("lab3ddessktop") && Lab3D.mouseState == MouseState.MouseDown)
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
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// The order matters. Link positions are refreshed, Lab3D resolves the links, the transform
		// follows them, the limits clamp it, and the links are refreshed again so they carry the
		// clamped position.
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

	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			// Every outgoing link point is placed at the object's current world position.
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Moves the object onto its links. A link that is not constant-force makes the object
	/// kinematic and snaps it to the partner's position plus the stored offset. A constant-force
	/// link only copies the partner's z, and only on the desktop layer or when it is the sole link.
	/// </summary>
	public void UpdateTransFormForLink()
	{
		// Returns early while the object is being dragged, so the drag sets the position.
		if (base.gameObject.layer == LayerMask.NameToLayer("lab3ddessktop") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "By_Rigidbody_ConstantForce")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("lab3ddessktop") || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
