/*
 * Registers one of four object variants with the shared Lab3D object list and keeps its link
 * points, scale, mass, physics and shadows in step every frame. Awake picks the variant from the
 * GameObject's name prefix, renames the object, finds its link-point children and builds a
 * LabObject with limits and link slots before adding it to Lab3D.labObjs. Start restores the
 * recorded transform and clamps it. Update resizes the object to suit what it is linked to, totals
 * the mass resting on it, sets rigidbody state from layer and mouse state, then moves it to follow
 * its links and clamps it again.
 */
using UnityEngine;

public class _XiangPiSai_S : MonoBehaviour {

	private GameObject gmeObjMain;

	private GameObject linkByCenter1; 
	private GameObject linkByCenter2;
	private GameObject linkByCenter3; 

	private GameObject gmeShape;
	private MeshRenderer meshRenderShapeXiangPiSai;
	private string mlType;

	LabObject labObj;

    void Awake()
    {
		gmeObjMain = gameObject;

		gmeShape = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabShape);
		meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();

		linkByCenter1 = null;
		linkByCenter2 = null;
		linkByCenter3 = null;

        // Prefixes are tested in this order and the first match wins. A name matching none of them
        // leaves mlType null, so no link-by slots are added, prefabName and type stay unset, and
        // UpdateLinkByPropertys does nothing.
        if (gmeObjMain.name.StartsWith(Lab3D.LabTZXiangPiSai2))
        {
			mlType = Lab3D.Lab1DLUOSiTongMLTaoShu;
			// The post-increment uses the shared counter's current value as the suffix and then
			// advances it, so each object created after this one gets a different number.
			gmeObjMain.name = "TaoShuXiangPiShuangFengHeTLab" + Lab3D.ObjNameNO++;
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter1);
            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter2);
            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter3);
        }
        else if (gmeObjMain.name.StartsWith(Lab3D.LabXiangPiSai2))
        {
			mlType = Lab3D.Lab1DLUOSiTongMLXiangPiSaiZLabel;
			gmeObjMain.name = "DanGuanXiangPiShuangFengLab" + Lab3D.ObjNameNO++;
            // This variant has no centre-1 child, so its two link-by slots end up at indexes 0 and
            // 1, holding centre 2 and centre 3.
            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter2);
            linkByCenter3 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter3);
        }
        else if (gmeObjMain.name.StartsWith(Lab3D.LabXiangPiSai1))
        {
			mlType = Lab3D.Lab1DLUOSiTongMLYeXinDSPXSaiZLabel;
			gmeObjMain.name = "YeXingXiangPiDanFengHeTLab" + Lab3D.ObjNameNO++;
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter1);
        }
        else if (gmeObjMain.name.StartsWith(Lab3D.LabXiangPiSai3))
        {
			mlType = Lab3D.Lab1DLUOSiTongMLXiangPiSai3ZLabel;
			gmeObjMain.name = "XiangPiSaiLab" + Lab3D.ObjNameNO++;
            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Lab3D.LabLinkByCenter1);
        }

		labObj = new LabObject();

		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";

		if (mlType == Lab3D.Lab1DLUOSiTongMLTaoShu)
		{
			labObj.prefabName = Lab3D.LabTZXiangPiSai2Prefab;
			labObj.type = Lab3D.LabTypeTZXiangPiSai2;
		}
		else if (mlType == Lab3D.Lab1DLUOSiTongMLXiangPiSaiZLabel)
		{
			labObj.prefabName = Lab3D.LabXiangPiSai2Prefab;
			labObj.type = Lab3D.LabTypeXiangPiSai2;
		}
		else if (mlType == Lab3D.Lab1DLUOSiTongMLYeXinDSPXSaiZLabel)
		{
			labObj.prefabName = Lab3D.LabXiangPiSai1Prefab;
			labObj.type = Lab3D.LabTypeXiangPiSai1;
		}
		else if (mlType == Lab3D.Lab1DLUOSiTongMLXiangPiSai3ZLabel)
		{
			labObj.prefabName = Lab3D.LabXiangPiSai3Prefab;
			labObj.type = Lab3D.LabTypeXiangPiSai3;
		}

		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;

		labObj.scale0 = transform.localScale;

		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0.02f;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// X and Z are kept 0.04 inside the desktop edges. The lowest Y grows with the object's own
		// Y scale: at scale 0.5 it is desktopMin.y + 0.0065.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.013f * gameObject.transform.localScale.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f);
		// X and Y rotation are fixed; only Z may vary, here within 0 to 360, and Update narrows
		// that range when the object has fewer than two links.
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 360f);

		//linkByPropertys
		if (linkByCenter1 != null)
		{
			var linkByProperty = new Lab3D.LinkByProperty ();
			linkByProperty.linkType = Lab3D.LabNoName;
			linkByProperty.linkNameSW = Lab3D.LabXPSCenter1;
			// Each slot takes one link, accepted within ±0.005 in X and Z with no Y tolerance.
			linkByProperty.maxLinkCount = 1;
			linkByProperty.rangeMin.x = -0.005f;
			linkByProperty.rangeMax.x = 0.005f;
			linkByProperty.rangeMin.y = 0;
			linkByProperty.rangeMax.y = 0;
			linkByProperty.rangeMin.z = -0.005f;
			linkByProperty.rangeMax.z = 0.005f;
			labObj.linkByPropertys.Add (linkByProperty);
		}

		if (linkByCenter2 != null)
		{
			var linkByProperty_ = new Lab3D.LinkByProperty ();
			linkByProperty_.linkType = Lab3D.LabNoName;
			linkByProperty_.linkNameSW = Lab3D.LabXPSCenter2;
			linkByProperty_.maxLinkCount = 1;
			linkByProperty_.rangeMin.x = -0.005f;
			linkByProperty_.rangeMax.x = 0.005f;
			linkByProperty_.rangeMin.y = 0;
			linkByProperty_.rangeMax.y = 0;
			linkByProperty_.rangeMin.z = -0.005f;
			linkByProperty_.rangeMax.z = 0.005f;
			labObj.linkByPropertys.Add (linkByProperty_);
		}

		if (linkByCenter3 != null)
		{
			var linkByProperty2 = new Lab3D.LinkByProperty ();
			linkByProperty2.linkType = Lab3D.LabNoName;
			linkByProperty2.linkNameSW = Lab3D.LabXPSCenter3;
			linkByProperty2.maxLinkCount = 1;
			linkByProperty2.rangeMin.x = -0.005f;
			linkByProperty2.rangeMax.x = 0.005f;
			linkByProperty2.rangeMin.y = 0;
			linkByProperty2.rangeMax.y = 0;
			linkByProperty2.rangeMin.z = -0.005f;
			linkByProperty2.rangeMax.z = 0.005f;
			labObj.linkByPropertys.Add (linkByProperty2);
		}

		//linkToPropertys
		var linkToProperty1 = new Lab3D.LinkToProperty ();
		linkToProperty1.linkType = Lab3D.LabXPSLinkTo;
		linkToProperty1.linkNameSW = Lab3D.LabNoName;
		linkToProperty1.position = gmeObjMain.transform.position;
		linkToProperty1.xRevType = Lab3D.RevType.DingDian;
		linkToProperty1.yRevType = Lab3D.RevType.DingDian;
		linkToProperty1.zRevType = Lab3D.RevType.DingDian;

		linkToProperty1.rangeMin.x = 0;
		linkToProperty1.rangeMin.y = 0;
		linkToProperty1.rangeMin.z = 0;

		linkToProperty1.isStrong = true;

		labObj.linkToPropertys.Add (linkToProperty1);

		var linkToProperty2 = new Lab3D.LinkToProperty ();
		linkToProperty2.linkType = Lab3D.LabXXXX;
		linkToProperty2.linkNameSW = Lab3D.LabNoName;
		linkToProperty2.position = gmeObjMain.transform.position;
		linkToProperty2.xRevType = Lab3D.RevType.DingDian;
		linkToProperty2.yRevType = Lab3D.RevType.DingDian;
		linkToProperty2.zRevType = Lab3D.RevType.DingDian;

		linkToProperty2.rangeMin.x = 0;
		linkToProperty2.rangeMin.y = 0;
		linkToProperty2.rangeMin.z = 0;

		linkToProperty2.isStrong = true;

		labObj.linkToPropertys.Add (linkToProperty2);

		Lab3D.AddTCBoxA(labObj, Lab3D.LabNoName);

		labObj.isMenuEnable = true;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(20f, 14f, 0f);

		// The object joins the shared list only after all of its properties and link slots are
		// set.
		Lab3D.labObjs.Add(labObj);
    }

	// Use this for initialization
	void Start () 
	{
		labObj.gmeObj.transform.position = labObj.position0;

		// The rotation is reset before Rotate so the result equals the recorded angles rather than
		// adding them to whatever rotation the object already had.
		labObj.gmeObj.transform.rotation = Quaternion.identity;

		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0); 

		labObj.gmeObj.transform.localScale = labObj.scale0;

		// Awake sets isRigidbody to false, so this runs only if the flag is changed before Start.
		if (labObj.isRigidbody)
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
		} 

		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		// Link positions are refreshed after clamping, so they match the final position.
		UpdateLinkByPropertys ();

		UpdateLinkToPropertys ();
	}

	// Update is called once per frame
	void Update () {

		//resize
		if (labObj.linkedTos.Count > 1)
		{
			labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 360f);

			for (int i = 0; i < labObj.linkedTos.Count; i++)
			{
				if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null)
				{
					continue;
				}

				string linkToName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;

				if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget1)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget2)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget3))
				{
					gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget4)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget5)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget6))
				{
					gameObject.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget7)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget8)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget9))
				{
					gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget10)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget11)
					|| linkToName.StartsWith(Lab3D.LabXPSLinkTarget12))
				{
					gameObject.transform.localScale = new Vector3(1.03f, 1.03f, 1.03f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget13))
				{
					gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget14))
				{
					gameObject.transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget15))
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget16))
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gmeShape.transform.localScale = new Vector3(0.195f, 0.195f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget17))
				{
					gameObject.transform.localScale = new Vector3(1f, 0.8f, 1f);
					gmeShape.transform.localScale = new Vector3(0.13f, 0.13f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget18))
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gmeShape.transform.localScale = new Vector3(0.17f, 0.17f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget19))
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gmeShape.transform.localScale = new Vector3(0.21f, 0.21f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget20))
				{
					gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					gmeShape.transform.localScale = new Vector3(0.175f, 0.175f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget21))
				{
					gameObject.transform.localScale = new Vector3(0.58f, 0.58f, 0.58f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget22))
				{
					gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else if (linkToName.StartsWith(Lab3D.LabXPSLinkTarget23))
				{
					gameObject.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
					gmeShape.transform.localScale = new Vector3(0.148125f, 0.148125f, 0.2664f);
				}
				else
				{
					continue;
				}

				break;
			}
		}
		else if (Lab3D.currentSceneName != Lab3D.LabXPSScene)
		{
			// With at most one link, Z rotation is limited to 0 to 180 outside the named scene and
			// is locked at 0 inside it.
			labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 180f);
		}
		else
		{
			labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 0f);
		}

		// Mass is reset to the base value before the loop so linked masses do not pile up frame
		// after frame. Example: two objects of 0.05 linked onto this one give 0.12.
		labObj.mass = 0.02f;

		foreach (Lab3D.LinkedBy linkBy in labObj.linkedBys)
		{
			LabObject linkByObj = Lab3D.FindLabObjectByGuid(linkBy.linkByGuid);

			// While the mouse is down, linked objects on the 3D world layer are left out of the
			// total.
			if (Lab3D.mouseState == MouseState.MouseDown && linkByObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.Layer3DWorld))
			{
				continue;
			}

			labObj.mass += linkByObj.mass;
		}

		// While this object is on the 3D world layer and the mouse is down, any rigidbody stops
		// falling and is put to sleep with zero velocity. Otherwise gravity comes back from
		// isUseGravity and only vertical velocity is kept, so the object can fall but not slide.
		if (gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.Layer3DWorld) && Lab3D.mouseState == MouseState.MouseDown)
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
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
		}

		// Shadows are cast when the global flag is set or the object is on the 3D world layer;
		// otherwise they are switched off.
		if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.Layer3DWorld))
		{
			meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		}
		else
		{
			meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// Link points are refreshed before Lab3D.UpdateLinkTos, then the object follows its links
		// and is clamped, then the points are refreshed again. This way other objects read
		// positions from after this frame's move.
		UpdateLinkByPropertys ();

		UpdateLinkToPropertys ();

		Lab3D.UpdateLinkTos(labObj);

		UpdateTransFormForLink ();

		Lab3D.FixPosition(labObj);

		Lab3D.FixVelocity(labObj);

		UpdateLinkByPropertys ();

		UpdateLinkToPropertys ();

		// The menu anchor follows the object's world position every frame.
		labObj.labMenu.screen2DCenterPosition = gmeObjMain.transform.position;
	}

	/// <summary>
	/// Copies the child link points' world positions into the link-by slots by index. The indexes
	/// match the order in which Awake added the slots for each variant.
	/// </summary>
	public void UpdateLinkByPropertys()
	{ 
		if (mlType == Lab3D.Lab1DLUOSiTongMLTaoShu)
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;

			labObj.linkByPropertys[1].position = linkByCenter2.transform.position;

			labObj.linkByPropertys[2].position = linkByCenter3.transform.position;
        }
        else if (mlType == Lab3D.Lab1DLUOSiTongMLXiangPiSaiZLabel)
        {
            labObj.linkByPropertys[0].position = linkByCenter2.transform.position;

            labObj.linkByPropertys[1].position = linkByCenter3.transform.position;
        }
        else if (mlType == Lab3D.Lab1DLUOSiTongMLYeXinDSPXSaiZLabel)
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        } 
        else if (mlType == Lab3D.Lab1DLUOSiTongMLXiangPiSai3ZLabel)
        {
            labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        }
    }

	/// <summary>
	/// Every link-to entry is placed at the object's own world position.
	/// </summary>
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty lToPro in labObj.linkToPropertys)
		{
			lToPro.position = labObj.gmeObj.transform.position;
		}
	}

	/// <summary>
	/// Places the object relative to what it is linked to. It does nothing while the object is on
	/// the 3D world layer with the mouse down.
	/// </summary>
	public void UpdateTransFormForLink()
	{ 
		if (gmeObjMain.layer == LayerMask.NameToLayer(Lab3D.Layer3DWorld) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}

		foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
		{
			// For this link type only the Z coordinate is copied from the linked object. That
			// happens only while this object is on the 3D world layer or has exactly one link, and
			// only if the linked object still exists.
			if (linkTo.linkType == Lab3D.LabXPSIsLink)
			{
				if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.Layer3DWorld) || labObj.linkedTos.Count == 1)
				{
					if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
					{
						GameObject effGameObjLoookAt = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;

						labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, effGameObjLoookAt.transform.position.z);
					}
				}
			}
			else
			{
				// For other link types the object is snapped to the linked slot's position plus
				// the stored offset.
				labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;

				Vector3 effgmeobjEulerAngles = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj.transform.eulerAngles;

				// The linked object's full rotation is copied only when the Z angles differ by
				// more than 1 degree, which leaves small differences alone.
				if (Mathf.Abs(effgmeobjEulerAngles.z - transform.eulerAngles.z) > 1f)
				{
					labObj.gmeObj.transform.eulerAngles = effgmeobjEulerAngles;
				}
			}
		}
	}
}
