/*
 * Drives a pH test paper object in the 3D lab. Awake registers it with Lab3D as a chemistry lab
 * object with desk-bound position limits, a link point and a three-entry menu. Start sets up its
 * small chemical container and restores its initial transform. Each Update reads the container's
 * pH and turns it into a colour blended across a 16-entry table. When intDates[0] is set to 1,
 * Update animates a coloured dot on the top and bottom surfaces, shrinking their texture tiling
 * and fading them in. Update then adjusts the rigidbody for dragging and runs the link refresh
 * sequence, so the paper follows what it is linked to and stays inside the desk limits.
 */
using UnityEngine;

public class _ShiRuiRedTestPaper_S : MonoBehaviour
{
	private void Awake()
	{
		// Entries stand for integer pH values 0 to 15. Indices 0 to 8 share one reddish colour and
		// 9 to 15 one bluish colour, so blending in Update only changes the hue between pH 8 and
		// 9.
		this.colPHS[0] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[1] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[2] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[3] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[4] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[5] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[6] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[7] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[8] = new Color(236f / 255f, 132f / 255f, 138f / 255f);
		this.colPHS[9] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[10] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[11] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[12] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[13] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[14] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		this.colPHS[15] = new Color(121f / 255f, 138f / 255f, 229f / 255f);
		// MeshRenderer.material gives this renderer its own material instance, so the colour and
		// tiling changes below affect only this paper.
		this.dotMaterialTop = this.gmeSurfaceTop.GetComponent<MeshRenderer>().material;
		this.dotMaterialBottom = this.gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
		// The global counter is read for the name and then incremented, so showName uses ObjNameNO
		// - 1 to get the same number. For example, counter 7 gives 物体7 and 实验对象7 and leaves the
		// counter at 8.
		base.gameObject.name = "物体" + Lab3D.ObjNameNO++;
		this.labObj = new LabObjectChem();
		this.labObj.gmeObj = base.gameObject;
		this.labObj.name = base.gameObject.name;
		this.labObj.showName = "实验对象" + (Lab3D.ObjNameNO - 1);
		this.labObj.parentName = "";
		this.labObj.prefabName = "ShiRuiRedTestPaper_S";
		this.labObj.position0 = base.transform.position;
		this.labObj.eulerAngles0 = base.transform.eulerAngles;
		this.labObj.scale0 = base.transform.localScale;
		this.labObj.isCastShadows = true;
		this.labObj.isRigidbody = false;
		this.labObj.isUseGravity = false;
		this.labObj.isKinematic = false;
		this.labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		this.labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Position may range over the desktop bounds, pulled in by 0.005 on x and z but not on y.
		this.labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
		this.labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);
		this.labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitEZType = ConstLimit.LIMIT_NONE;
		this.labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		this.labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitVZType = ConstLimit.LIMIT_FIXED;
		this.labObj.limitMinVelocity = Vector3.zero;
		// Link point other objects can attach to; UpdateLinkToPropertys copies this object's
		// position into it every frame.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = "位置关联";
		linkToProperty.linkNameSW = "试纸显示平面";
		linkToProperty.position = new Vector3(0f, 0f, 0f);
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		this.labObj.linkToPropertys.Add(linkToProperty);
		Lab3D.AddTCBoxA(this.labObj, "试纸显示平面");
		// intDates[0] is the dot request flag: Update starts the dot animation when it finds 1 and
		// writes 0 back, so each request is handled once.
		this.labObj.intDates.Add(0);
		this.labObj.isMenuEnable = true;
		this.labObj.labMenu = new LabMenu();
		this.labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
		this.labObj.labMenu.iCount = 3;
		this.labObj.labMenu.strMenu = new string[3];
		this.labObj.labMenu.iMenuState = new int[3];
		this.labObj.labMenu.strMenu[0] = "转动";
		this.labObj.labMenu.iMenuState[0] = 2;
		this.labObj.labMenu.strMenu[1] = "讲解";
		this.labObj.labMenu.iMenuState[1] = 2;
		this.labObj.labMenu.strMenu[2] = "中扭";
		this.labObj.labMenu.iMenuState[2] = 2;
		this.labObj.settingDialogName = "物体设置窗";
		Lab3D.labObjs.Add(this.labObj);
	}

	private void Start()
	{
		this.labObj.labRongQi.cutPlanePosition = Vector3.zero;
		this.labObj.labRongQi.maxHeightQD = 0.1f;
		this.labObj.chemContainer.fMaxV = 0.000001f;
		this.labObj.chemContainer.isAutoFanYing = true;
		this.labObj.chemContainer.fanYingSpeed = 1f;
		this.labObj.chemContainer.isHydrogenion = true;
		this.labObj.chemContainer.isDissolving = false;
		this.labObj.gmeObj.transform.position = this.labObj.position0;
		// Rotation is rebuilt from identity plus the saved Euler angles, so any rotation applied
		// before Start is discarded.
		this.labObj.gmeObj.transform.rotation = Quaternion.identity;
		this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
		this.labObj.gmeObj.transform.localScale = this.labObj.scale0;
		// Awake sets isRigidbody to false, so this block runs only if that flag is changed before
		// Start.
		if (this.labObj.isRigidbody)
		{
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
		}
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		// Unity calls Start before the first Update, so on the first frame the per-frame steps,
		// including the Time.deltaTime based ones, run twice.
		this.Update();
	}

	private void Update()
	{
		// The collider is solid by default and becomes a trigger while any link of type 位置关联 is
		// attached.
		this.gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;
		for (int i = 0; i < this.labObj.linkedTos.Count; i++)
		{
			if (this.labObj.linkedTos[i].linkType == "位置关联")
			{
				this.gmeTestPaper.GetComponent<BoxCollider>().isTrigger = true;
				break;
			}
		}
		// Caps the liquid held by the paper at 0.05 by scaling every species by the same factor,
		// so the ratios and the pH are unchanged. For example, 0.2 of liquid gives capScale = 0.25.
		if (this.labObj.chemContainer.all_yeti_tiji > 0.05f)
		{
			float capScale = 0.05f / this.labObj.chemContainer.all_yeti_tiji;
			for (int j = 0; j < this.labObj.chemContainer.yp.Count; j++)
			{
				this.labObj.chemContainer.yp_mol[j] = this.labObj.chemContainer.yp_mol[j] * capScale;
				this.labObj.chemContainer.yp_zhiliang[j] = this.labObj.chemContainer.yp_zhiliang[j] * capScale;
				this.labObj.chemContainer.yp_tiji[j] = this.labObj.chemContainer.yp_tiji[j] * capScale;
			}
		}
		float pH = this.labObj.chemContainer.GetPH();
		Color color = Color.black;
		// A NaN pH fails every comparison here and in the loop, leaving color black, which the
		// check below logs.
		if (pH <= 0f)
		{
			color = this.colPHS[0];
		}
		else if (pH >= 15f)
		{
			color = this.colPHS[15];
		}
		else
		{
			// Linear blend between neighbouring pH colours: pH 8.5 gives colPHS[8] + 0.5 *
			// (colPHS[9] - colPHS[8]), halfway from red to blue. Values from 0 up to 15 reach this
			// loop, so i + 1 never passes index 15.
			for (int i = 0; i < 15; i++)
			{
				if (pH >= (float)i && pH < (float)(i + 1))
				{
					float blend = pH - (float)i;
					color = new Color(this.colPHS[i].r + blend * (this.colPHS[i + 1].r - this.colPHS[i].r), this.colPHS[i].g + blend * (this.colPHS[i + 1].g - this.colPHS[i].g), this.colPHS[i].b + blend * (this.colPHS[i + 1].b - this.colPHS[i].b));
					break;
				}
			}
		}
		if (color == Color.black)
		{
			global::UnityEngine.Debug.Log("*****  WakeUp");
		}
		if (this.labObj.intDates[0] == 1)
		{
			this.labObj.intDates[0] = 0;
			this.colorTop = color;
			this.col_aTop = 0f;
			// An animation already running keeps its current scale; only its alpha restarts from
			// 0.
			if (this.baseScaleTop == 0f)
			{
				this.baseScaleTop = 1f;
				this.col_aTop = 0f;
			}
			// Only the first request starts the bottom dot, which then stays enabled; later
			// requests leave it to drift toward the new colour.
			if (!this.isBottomEnabled)
			{
				this.isBottomEnabled = true;
				this.baseScaleBottom = 1f;
				this.colorBottom = color;
				this.col_aBottom = 0f;
			}
		}
		if (this.baseScaleTop > 0f)
		{
			// The scale shrinks each frame by the fraction deltaTime of itself, roughly an
			// exponential decay. From 1 it reaches the 0.25 floor after about 1.4 seconds (ln 4),
			// while alpha reaches 1 after one second.
			this.baseScaleTop -= this.baseScaleTop * Time.deltaTime;
			if (this.baseScaleTop < 0.25f)
			{
				this.baseScaleTop = 0.25f;
			}
			this.col_aTop += 1f * Time.deltaTime;
			if (this.col_aTop > 1f)
			{
				this.col_aTop = 1f;
			}
			// Tiling is (s, 8s) and the offset is 0.5 - half the tiling, so the texture scales
			// about its centre. s = 1 gives tiling (1, 8) and offset (0, -3.5); s = 0.25 gives
			// (0.25, 2) and (0.375, -0.5).
			float scaleTopY = 8f * this.baseScaleTop;
			// The top dot uses the live pH colour each frame, dimmed to 90 percent.
			this.dotMaterialTop.color = new Color(color.r * 0.9f, color.g * 0.9f, color.b * 0.9f, this.col_aTop);
			this.dotMaterialTop.SetTextureScale("_MainTex", new Vector2(this.baseScaleTop, scaleTopY));
			this.dotMaterialTop.SetTextureOffset("_MainTex", new Vector2(-this.baseScaleTop / 2f + 0.5f, -scaleTopY / 2f + 0.5f));
			// Reaching the floor ends the animation by zeroing the scale. The material keeps the
			// last frame's values, and the next request restarts from 1.
			if (this.baseScaleTop == 0.25f)
			{
				this.baseScaleTop = 0f;
			}
		}
		if (this.isBottomEnabled)
		{
			// The bottom animation never stops; once the scale reaches 0.25 the clamp holds it
			// there.
			this.baseScaleBottom -= this.baseScaleBottom * Time.deltaTime;
			if (this.baseScaleBottom < 0.25f)
			{
				this.baseScaleBottom = 0.25f;
			}
			this.col_aBottom += 1f * Time.deltaTime;
			if (this.col_aBottom > 1f)
			{
				this.col_aBottom = 1f;
			}
			float scaleBottomY = 8f * this.baseScaleBottom;
			// colorBottom moves toward the live colour at half the difference per second. For
			// example, a red difference of 0.4 at deltaTime 0.02 moves it by 0.004 that frame.
			float diffR = color.r - this.colorBottom.r;
			float diffG = color.g - this.colorBottom.g;
			float diffB = color.b - this.colorBottom.b;
			this.colorBottom = new Color(this.colorBottom.r + diffR / 2f * Time.deltaTime, this.colorBottom.g + diffG / 2f * Time.deltaTime, this.colorBottom.b + diffB / 2f * Time.deltaTime);
			this.dotMaterialBottom.color = new Color(this.colorBottom.r * 0.9f, this.colorBottom.g * 0.9f, this.colorBottom.b * 0.9f, this.col_aBottom);
			this.dotMaterialBottom.SetTextureScale("_MainTex", new Vector2(this.baseScaleBottom, scaleBottomY));
			this.dotMaterialBottom.SetTextureOffset("_MainTex", new Vector2(-this.baseScaleBottom / 2f + 0.5f, -scaleBottomY / 2f + 0.5f));
		}
		// While the mouse is down on an object on the 桌面物品 layer, the body is held still with
		// gravity off, asleep and at zero velocity.
		if (base.gameObject.layer == LayerMask.NameToLayer("桌面物品") && Lab3D.mouseState == MouseState.MouseDown)
		{
			if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			}
		}
		else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
		{
			// Otherwise the record's gravity and kinematic flags are restored, the body is woken,
			// and horizontal velocity is cleared while vertical velocity is kept.
			this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
			this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
			this.labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}
		// Link properties are refreshed before and after the link move and the Fix clamps, so the
		// link point ends the frame at the final clamped position.
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(this.labObj);
		this.UpdateTransFormForLink();
		Lab3D.FixPosition(this.labObj);
		Lab3D.FixVelocity(this.labObj);
		this.UpdateLinkByPropertys();
		this.UpdateLinkToPropertys();
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
		// Copies the current world position into every link-to property, so objects attached here
		// read where this paper is now.
		foreach (Lab3D.LinkToProperty linkToProperty in this.labObj.linkToPropertys)
		{
			linkToProperty.position = this.labObj.gmeObj.transform.position;
		}
	}

	public void UpdateTransFormForLink()
	{
		// No link placement happens while the paper is being dragged on the desk layer.
		if (base.gameObject.layer == LayerMask.NameToLayer("桌面物品") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in this.labObj.linkedTos)
		{
			// Links of any other type make the body kinematic and place the paper at the linked
			// point plus its relative offset. With several links, the last one processed sets the
			// position.
			if (linkedTo.linkType != "LINK_TYPE_PLACEHOLDER")
			{
				this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				this.labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (this.labObj.gmeObj.layer == LayerMask.NameToLayer("桌面物品") || this.labObj.linkedTos.Count == 1)
			{
				// In the other case the paper only takes the linked object's z coordinate, keeping
				// its own x and y.
				GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				this.labObj.gmeObj.transform.position = new Vector3(this.labObj.gmeObj.transform.position.x, this.labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Lab record created in Awake and shared with Lab3D through labObjs; every method here reads
	/// or writes it.
	/// </summary>
	private LabObjectChem labObj;

	public GameObject gmeSurfaceTop;

	public GameObject gmeSurfaceBottom;

	public GameObject gmeTestPaper;

	private Material dotMaterialTop;

	private Material dotMaterialBottom;

	private float oldMouseX;

	private float oldMouseY;

	/// <summary>
	/// Colours indexed by integer pH, filled in Awake.
	/// </summary>
	private Color[] colPHS = new Color[16];

	/// <summary>
	/// Top dot tiling scale: 0 means idle, and between 0.25 and 1 while animating.
	/// </summary>
	private float baseScaleTop;

	private float baseScaleBottom;

	/// <summary>
	/// Top dot alpha, raised by 1 per second up to 1.
	/// </summary>
	private float col_aTop;

	private float col_aBottom;

	private Color colorTop;

	/// <summary>
	/// Bottom dot colour, lagging toward the live pH colour.
	/// </summary>
	private Color colorBottom;

	/// <summary>
	/// Set by the first dot request and never cleared.
	/// </summary>
	private bool isBottomEnabled;
}
