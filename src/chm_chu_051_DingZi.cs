/*
 * Gives a lab object that joins the Lab3D scene as a "Chemical" item, draws two bars between three
 * child marker dots, and changes its material once liquid in a linked container covers it. Start
 * registers a LabObject with desktop position limits and one link-to property. Each Update looks
 * at linked containers, moves Dot2 up with the liquid surface, and steps Hstate from 0 to 3: it
 * waits for the panel, starts iTween colour and material tweens, then swaps to a grey textured
 * look once the tween reaches brown. Every frame it then places and stretches the bars and syncs
 * link positions.
 */
using UnityEngine;

public class chm_chu_051_DingZi : MonoBehaviour
{
	private GameObject gmeObjMain;

	private GameObject gmeDingMao;

	private GameObject gmeDingDi;

	private LabObject labObj;

	/// <summary>
	/// Public, but Start overwrites all three dots with child objects found by name prefix.
	/// </summary>
	public GameObject Dot1;

	public GameObject Dot2;

	public GameObject Dot3;

	/// <summary>
	/// Source material; Awake reads its values as tween targets and as the final texture.
	/// </summary>
	public Material MXiu;

	public GameObject gmePanel;

	private GameObject HuaHeng1;

	private GameObject HuaHeng2;

	private float _ScaleZ1;

	private float _ScaleZ2;

	/// <summary>
	/// Reaction stage: 0 lets Dot2 follow the liquid, 1 starts the tweens, 2 waits for the brown
	/// colour to be reached, 3 is finished and stays there.
	/// </summary>
	private int Hstate;

	private Color _ColorMain;

	private Color _Emission;

	private float _Metallic;

	private float _Smoothness;

	private Texture _Albedotexture;

	private Texture _NormalMap;

	/// <summary>
	/// Runs before Start, so the target values are ready before the first Update can start tweens.
	/// </summary>
	private void Awake()
	{
		_ColorMain = MXiu.color;
		_Metallic = MXiu.GetFloat("_Metallic");
		_Smoothness = MXiu.GetFloat("_GlossMapScale");
		_Emission = MXiu.GetColor("_EmissionColor");
		_Albedotexture = MXiu.GetTexture("_MainTex");
		_NormalMap = MXiu.GetTexture("_BumpMap");
		Hstate = 0;
	}

	private void Start()
	{
		gmeObjMain = base.gameObject;
		// The post-increment on the shared counter gives each instance a unique numbered name.
		base.gameObject.name = "CHM_ZhengFaJiXiChuZhiDingZi" + Lab3D.ObjNameNO++;
		labObj = new LabObject();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.type = "Chemical";
		labObj.position0 = base.transform.position;
		labObj.eulerAngles0 = base.transform.eulerAngles;
		labObj.scale0 = base.transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.02f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// The limits are inset 0.04 from the desktop edges in x and z, and 0.006 above the desktop
		// bottom in y.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_NONE;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;
		labObj.limitMinEulerAngles = new Vector3(0f, 135f, -90f);
		// The position of this link-to property is refreshed from the transform every frame by
		// UpdateLinkToPropertys.
		Lab3D.LinkToProperty linkToPropertyX = new Lab3D.LinkToProperty();
		linkToPropertyX.linkType = "Nothing";
		linkToPropertyX.linkNameSW = "Chemical";
		linkToPropertyX.position = gmeObjMain.transform.position;
		linkToPropertyX.xRevType = Lab3D.RevType.DingDian;
		linkToPropertyX.yRevType = Lab3D.RevType.DingDian;
		linkToPropertyX.zRevType = Lab3D.RevType.DingDian;
		linkToPropertyX.rangeMin.x = 0f;
		linkToPropertyX.rangeMin.y = 0f;
		linkToPropertyX.rangeMin.z = -0.197f;
		linkToPropertyX.isStrong = true;
		labObj.linkToPropertys.Add(linkToPropertyX);
		Lab3D.AddTCBoxA(labObj, "Chemical");
		Lab3D.labObjs.Add(labObj);
		HuaHeng1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "HuaHeng1");
		HuaHeng2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "HuaHeng2");
		Dot1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Dot1");
		Dot2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Dot2");
		Dot3 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Dot3");
		gmeDingMao = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Cylinder");
		gmeDingDi = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Cylinder001");
	}

	private void Update()
	{
		// While the object is dragged on the Mask layer, its orientation is held at (270, 0, 0).
		if (base.gameObject.layer == LayerMask.NameToLayer("Mask") && Lab3D.mouseState == (int)MouseState.Dragging)
		{
			labObj.gmeObj.transform.eulerAngles = new Vector3(270f, 0f, 0f);
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// Only handles links whose type is not "Nothing" and whose target resolves to an
			// object whose name starts with "Nothing".
			if (linkedTo.linkType == "Nothing" || Lab3D.FindLabObjectByGuid(linkedTo.guid) == null || !Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj.name.StartsWith("Nothing"))
			{
				continue;
			}
			LabObjectChem labChem = Lab3D.FindLabObjectByGuid(linkedTo.guid) as LabObjectChem;
			// The layer data comes from the chm_chu_051_ShiGuan component on the linked object, so
			// that object must carry one.
			LabObjectChem labFenCeng = labChem.gmeObj.GetComponent<chm_chu_051_ShiGuan>().LabFenCeng;
			// For example, a layer height of 0.001 gives heightDiff -0.00097. An empty layer gives
			// 0, so only the main liquid counts.
			float heightDiff = labFenCeng.labRongQi.liquidHeight - 0.00197f;
			if (labFenCeng.labRongQi.liquidHeight == 0f)
			{
				heightDiff = 0f;
			}
			float height = labChem.labRongQi.liquidHeight + heightDiff;
			// Goes on only if the combined height is positive, the layer is no taller than
			// 0.00197, and the surface has risen past Dot1's distance from the container origin.
			if (!(height > 0f && heightDiff <= 0f && height > Vector3.Distance(Dot1.transform.position, labChem.gmeObj.transform.position)))
			{
				continue;
			}
			if (Hstate == 0)
			{
				// The check comes before the move, so Dot2 can pass Dot3 for one frame. On the
				// next frame it is snapped back onto Dot3.
				if (Dot2.transform.position.y < Dot3.transform.position.y)
				{
					Dot2.transform.position = new Vector3(Dot2.transform.position.x, labChem.gmeObj.transform.position.y + height, Dot2.transform.position.z);
				}
				else
				{
					Dot2.transform.position = Dot3.transform.position;
				}
			}
			// Dot2 only moves in state 0. From here on its height is fixed, which the tolerance
			// checks below rely on.
			if (!(Dot2.transform.position.y > Dot1.transform.position.y))
			{
				continue;
			}
			// Moving from state 0 to state 1 needs the panel to be visible, so the reaction waits
			// for it.
			if (gmePanel.activeSelf && Hstate == 0)
			{
				Hstate = 1;
			}
			if (Hstate == 1)
			{
				// Dot2 within 0.001 below Dot3 (or above it) means the liquid reached the top, so
				// the cap is tweened as well.
				if (Dot2.transform.position.y - Dot3.transform.position.y >= -0.001f)
				{
					StartBianHua(true);
				}
				else
				{
					StartBianHua(false);
				}
				// Setting state 2 right away makes sure the tweens are started only once.
				Hstate = 2;
			}
			else if (Hstate == 2 && HuaHeng1.GetComponent<MeshRenderer>().material.color == new Color(104f / 255f, 51f / 255f, 32f / 255f, 1f))
			{
				// Reached only when the tween has set HuaHeng1 exactly to the brown target colour,
				// since the check is an exact Color equality. The bar and base then get the source
				// texture and grey tint.
				HuaHeng1.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _Albedotexture);
				HuaHeng1.GetComponent<MeshRenderer>().material.color = new Color(150f / 255f, 150f / 255f, 150f / 255f, 1f);
				gmeDingDi.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _Albedotexture);
				gmeDingDi.GetComponent<MeshRenderer>().material.color = new Color(150f / 255f, 150f / 255f, 150f / 255f, 1f);
				// Uses a 0.01 tolerance, which is looser than the 0.001 used in state 1.
				if (Dot2.transform.position.y - Dot3.transform.position.y > -0.01f)
				{
					gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _Albedotexture);
					gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(150f / 255f, 150f / 255f, 150f / 255f, 1f);
				}
				Hstate = 3;
			}
		}
		// Each bar is centred between its two dots in local space: HuaHeng1 between Dot1 and Dot2,
		// HuaHeng2 between Dot2 and Dot3.
		HuaHeng1.transform.localPosition = new Vector3((Dot1.transform.localPosition.x + Dot2.transform.localPosition.x) * 0.5f, (Dot1.transform.localPosition.y + Dot2.transform.localPosition.y) * 0.5f, (Dot1.transform.localPosition.z + Dot2.transform.localPosition.z) * 0.5f);
		HuaHeng2.transform.localPosition = new Vector3((Dot2.transform.localPosition.x + Dot3.transform.localPosition.x) * 0.5f, (Dot2.transform.localPosition.y + Dot3.transform.localPosition.y) * 0.5f, (Dot2.transform.localPosition.z + Dot3.transform.localPosition.z) * 0.5f);
		// The z scale is the dot distance divided by a fixed length. A distance equal to that
		// constant gives 1, and half of it (for example 0.03995 for the first bar) gives 0.5.
		_ScaleZ1 = 1f * (Vector3.Distance(Dot1.transform.localPosition, Dot2.transform.localPosition) / 0.07989998f);
		_ScaleZ2 = 1f * (Vector3.Distance(Dot2.transform.localPosition, Dot3.transform.localPosition) / 0.04836906f);
		HuaHeng1.transform.localScale = new Vector3(HuaHeng1.transform.localScale.x, HuaHeng1.transform.localScale.y, _ScaleZ1);
		HuaHeng2.transform.localScale = new Vector3(HuaHeng2.transform.localScale.x, HuaHeng2.transform.localScale.y, _ScaleZ2);
		// Link data is synced, Lab3D resolves the links, the transform is moved, and then position
		// and velocity are fixed. The data is synced again so the properties hold the corrected
		// position.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos(labObj);
		UpdateTransFormForLink();
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	/// <summary>
	/// Each call runs an iTween ValueTo on this object at speed 3, and iTween calls the onupdate
	/// methods below by name. Colours head toward brown; metallic, gloss and emission head toward
	/// the values stored in Awake.
	/// </summary>
	private void StartBianHua(bool isTrue)
	{
		iTween.ValueTo(base.gameObject, iTween.Hash("from", HuaHeng1.GetComponent<MeshRenderer>().material.color, "to", new Color(104f / 255f, 51f / 255f, 32f / 255f, 1f), "speed", 3, "onupdate", "fun"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", HuaHeng1.GetComponent<MeshRenderer>().material.GetFloat("_Metallic"), "to", _Metallic, "speed", 3, "onupdate", "funMetallic"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", HuaHeng1.GetComponent<MeshRenderer>().material.GetFloat("_GlossMapScale"), "to", _Smoothness, "speed", 3, "onupdate", "funGlossiness"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", HuaHeng1.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"), "to", _Emission, "speed", 3, "onupdate", "funEmissionColor"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingDi.GetComponent<MeshRenderer>().material.color, "to", new Color(104f / 255f, 51f / 255f, 32f / 255f, 1f), "speed", 3, "onupdate", "funDingZi"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingDi.GetComponent<MeshRenderer>().material.GetFloat("_Metallic"), "to", _Metallic, "speed", 3, "onupdate", "funDingZi_Metallic"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingDi.GetComponent<MeshRenderer>().material.GetFloat("_GlossMapScale"), "to", _Smoothness, "speed", 3, "onupdate", "funDingZi_Glossiness"));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingDi.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"), "to", _Emission, "speed", 3, "onupdate", "funDingZi_EmissionColor"));
		// The cap's renderer is the first child of gmeDingMao and is tweened only when isTrue.
		if (isTrue)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.color, "to", new Color(104f / 255f, 51f / 255f, 32f / 255f, 1f), "speed", 3, "onupdate", "funDingMao"));
			iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetFloat("_Metallic"), "to", _Metallic, "speed", 3, "onupdate", "funDingMao_Metallic"));
			iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetFloat("_GlossMapScale"), "to", _Smoothness, "speed", 3, "onupdate", "funDingMao_Glossiness"));
			iTween.ValueTo(base.gameObject, iTween.Hash("from", gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"), "to", _Emission, "speed", 3, "onupdate", "funDingMao_EmissionColor"));
		}
	}

	/// <summary>
	/// iTween calls this by its string name, so renaming it silently stops the colour tween.
	/// Renderer.material gives this renderer its own material instance.
	/// </summary>
	private void fun(Color value)
	{
		HuaHeng1.GetComponent<MeshRenderer>().material.color = value;
	}

	private void funMetallic(float value)
	{
		HuaHeng1.GetComponent<MeshRenderer>().material.SetFloat("_Metallic", value);
	}

	private void funGlossiness(float value)
	{
		HuaHeng1.GetComponent<MeshRenderer>().material.SetFloat("_GlossMapScale", value);
	}

	private void funEmissionColor(Color value)
	{
		HuaHeng1.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", value);
	}

	private void funDingMao(Color value)
	{
		gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = value;
	}

	private void funDingMao_Metallic(float value)
	{
		gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_Metallic", value);
	}

	private void funDingMao_Glossiness(float value)
	{
		gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_GlossMapScale", value);
	}

	private void funDingMao_EmissionColor(Color value)
	{
		gmeDingMao.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", value);
	}

	private void funDingZi(Color value)
	{
		gmeDingDi.GetComponent<MeshRenderer>().material.color = value;
	}

	private void funDingZi_Metallic(float value)
	{
		gmeDingDi.GetComponent<MeshRenderer>().material.SetFloat("_Metallic", value);
	}

	private void funDingZi_Glossiness(float value)
	{
		gmeDingDi.GetComponent<MeshRenderer>().material.SetFloat("_GlossMapScale", value);
	}

	private void funDingZi_EmissionColor(Color value)
	{
		gmeDingDi.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", value);
	}

	public void UpdateLinkByPropertys()
	{
	}

	/// <summary>
	/// Copies the current world position into each link-to property so that linked objects read
	/// where this one is.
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
		// Skipped while dragging so the drag rotation set in Update is kept.
		if (base.gameObject.layer == LayerMask.NameToLayer("Mask") && Lab3D.mouseState == (int)MouseState.Dragging)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != "Nothing")
			{
				// A real link makes the object kinematic and moves it to the linked property's
				// position plus the stored offset. It also sets a fixed rotation and turns off its
				// collider.
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
				labObj.gmeObj.transform.eulerAngles = new Vector3(273f, 270f, 90f);
				base.transform.GetComponent<BoxCollider>().enabled = false;
			}
			else if ((labObj.gmeObj.layer == LayerMask.NameToLayer("Mask") || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
			{
				// A "Nothing" link, on the Mask layer or as the only link, copies just the linked
				// object's z coordinate and leaves x and y unchanged.
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	private float Angle(Vector2 XiangLiang)
	{
		// Gives the angle from the +x axis in degrees, from 0 to 180. It is negated when y > 0 and
		// x is not zero: (1,1) gives -45, while (0,1) stays 90. A zero vector gives NaN.
		float result = Mathf.Acos(XiangLiang.x / Mathf.Sqrt(XiangLiang.x * XiangLiang.x + XiangLiang.y * XiangLiang.y)) * 57.29578f;
		if (XiangLiang.y > 0f && (XiangLiang.x > 0f || XiangLiang.x < 0f))
		{
			result = -result;
		}
		return result;
	}
}
