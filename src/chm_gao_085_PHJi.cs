/*
 * Registers this object as a free lab object held within the desktop bounds, then each frame finds
 * which container its check point sits in and derives a reading from two species' mole amounts
 * there. The reading is shown as text and by switching on one object in each of two digit arrays.
 * Awake builds the record and link property, Start restores the stored transform and runs Update
 * once, and Update recomputes limits, the reading and link positions in a fixed order.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_gao_085_PHJi : MonoBehaviour
{
	private LabObject labObj;

	public GameObject[] xiaoShu;

	public GameObject[] geWei;

	private GameObject checkPoint;

	private bool isInWater;

	private float ph;

	public TextMesh text;

	private float fWater;

	private LabObjectChem labParent;

	private string strHint;

	private int ge;

	private int xs;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		checkPoint = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114610));
		// The counter is read for the name and then incremented, so showName subtracts one to
		// reuse the same number: if ObjNameNO was 5, the name ends in 5, the counter becomes 6 and
		// showName also ends in 5.
		base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114598) + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114634) + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.isFreeObject = true;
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
		// The lowest allowed y sits 0.003 above the desktop minimum. Update may later replace this
		// bound.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
		labObj.limitEXType = ConstLimit.LIMIT_NONE;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		// Only one link is accepted, inside a box around this object that reaches 0.025 down but
		// only 0.012 up.
		Lab3D.LinkByProperty item = new Lab3D.LinkByProperty();
		item.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114598);
		item.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);
		item.maxLinkCount = 1;
		item.rangeMin.x = -0.025f;
		item.rangeMax.x = 0.025f;
		item.rangeMin.y = -0.025f;
		item.rangeMax.y = 0.012f;
		item.rangeMin.z = -0.1f;
		item.rangeMax.z = 0.1f;
		labObj.linkByPropertys.Add(item);
		Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114598));
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		strHint = Lab3D.languagesDic[vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114644)];
		labObj.gmeObj.transform.position = labObj.position0;
		// The rotation is reset to identity before Rotate, so the stored Euler angles are applied
		// from zero rather than added to the current rotation.
		labObj.gmeObj.transform.rotation = Quaternion.identity;
		labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
		labObj.gmeObj.transform.localScale = labObj.scale0;
		Lab3D.FixPosition(labObj);
		Lab3D.FixVelocity(labObj);
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		// Runs one Update straight away, so the display and position are set before the first
		// frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// The first time the object is on the named layer, the X-rotation limit switches from
		// LIMIT_NONE to LIMIT_FIXED, so this block runs once.
		if (labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		}
		if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
		{
			if (labObj.linkedBys.Count > 0)
			{
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
			}
			else
			{
				// With nothing linked to it, the object may sink 0.006 below the desktop minimum.
				labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y - 0.006f, Lab3D.labScene.desktopMin.z);
			}
		}
		fWater = 0f;
		labParent = LabRongQi.WorldPositionInWitchRongQi(checkPoint.transform.position, out fWater);
		if (labParent == null)
		{
			isInWater = false;
			ph = 0f;
		}
		else if (fWater <= 0f)
		{
			// When fWater is zero or less and something is linked to this object, a warning is
			// shown and isInWater keeps its value from the previous frame.
			if (labObj.linkedBys.Count != 0)
			{
				WaringMessage._instance.ShowWarningMesssage(strHint, 0, 2f);
			}
			else
			{
				isInWater = true;
			}
		}
		else
		{
			isInWater = false;
			ph = 0f;
		}
		if (isInWater)
		{
			int yPIndex = labParent.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82120));
			int yPIndex2 = labParent.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92956));
			if (yPIndex != -1 && yPIndex2 != -1)
			{
				float totalMol = labParent.chemContainer.yp_mol[yPIndex] + labParent.chemContainer.yp_mol[yPIndex2];
				// The reading is a mole-weighted blend between 0 and 2.4. For example, 1 mol of
				// the first species and 3 mol of the second give 2.4 × 3/4 = 1.8.
				ph = 0f * labParent.chemContainer.yp_mol[yPIndex] / totalMol + 2.4f * labParent.chemContainer.yp_mol[yPIndex2] / totalMol;
			}
			else if (yPIndex != -1)
			{
				ph = 0f;
			}
			else if (yPIndex2 != -1)
			{
				ph = 2.4f;
			}
		}
		else
		{
			ph = 0f;
		}
		if (isInWater)
		{
			text.gameObject.SetActive(true);
			text.text = ph.ToString(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114662));
		}
		else
		{
			text.gameObject.SetActive(false);
			ph = 0f;
		}
		ShowPH(ph);
		// Link positions are refreshed before and after the position fixes, so linked objects read
		// this frame's final position.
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
	public void UpdateLinkByPropertys()
	{
		// Index 0 is the single link property added in Awake.
		labObj.linkByPropertys[0].position = base.gameObject.transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys()
	{
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
		{
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// While the object is on the named layer and the mouse is down, it is not moved to follow
		// its links.
		if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				// For this link type, the rigidbody is made kinematic and the object is placed at
				// the linked property's position plus the stored offset.
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
			{
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				// For the other type, only z follows the linked object, and only on the named
				// layer or when this is the only link.
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ShowPH(float pH)
	{
		string text = pH.ToString(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114662));
		// Subtracting 48, the code of '0', turns a digit character into its value. If the
		// formatted text is "1.8", ge becomes 1 and xs becomes 8, taken from index 2, past the
		// separator.
		ge = text[0] - 48;
		xs = text[2] - 48;
		// Exactly the object whose index matches the digit is switched on. If the digit is beyond
		// the array, every object in it is switched off.
		for (int i = 0; i < geWei.Length; i++)
		{
			if (i == ge)
			{
				geWei[i].SetActive(value: true);
			}
			else
			{
				geWei[i].SetActive(value: false);
			}
		}
		for (int j = 0; j < xiaoShu.Length; j++)
		{
			if (j == xs)
			{
				xiaoShu[j].SetActive(value: true);
			}
			else
			{
				xiaoShu[j].SetActive(value: false);
			}
		}
	}
}
