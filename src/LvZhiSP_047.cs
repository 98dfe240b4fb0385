/*
 * Runs one lab item in a Unity scene: it holds a fixed amount of "Zn", shrinks its body as that
 * amount falls, and shows fire or smoke depending on heat and oxygen. Awake builds the
 * LabObjectChem record and adds it to the shared Lab3D.labObjs list. Start then sets up its
 * chemContainer and caches the fire particles' start size. Update runs each frame: it finds the
 * container under the fire point, sets the flame by O2 fraction, handles dragging, and takes
 * temperature from what the desktop sits on. OnTriggerStay lights the fire after contact with an
 * object named "Fire".
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LvZhiSP_047 : MonoBehaviour
{
	public LabObjectChem labObj;

	public Material MatBody;

	public GameObject gmeBodyCube;

	public GameObject gmeFire;

	private GameObject gmeSmoke;

	private GameObject gmeGanGuoQian;

	private float _KongQiStartSize;

	private float smokeTime;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		// The counter is read and then incremented, so showName subtracts 1 to reuse that number;
		// with a counter of 5, both names end in 5 and the counter becomes 6.
		base.gameObject.name = "LvZhiSP-047" + Lab3D.ObjNameNO++;
		labObj = new LabObjectChem();
		labObj.gmeObj = base.gameObject;
		labObj.name = base.gameObject.name;
		labObj.showName = "LvZhiSP-047" + (Lab3D.ObjNameNO - 1);
		labObj.parentName = "";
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
		// Position is kept inside the desktop bounds, with the minimum height raised by 0.017; the
		// rotation limits fix every angle at zero.
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.017f, Lab3D.labScene.desktopMin.z + 0f);
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
		Lab3D.AddTCBoxA(labObj, "LvZhiSP-047");
		labObj.isMenuEnable = false;
		labObj.labMenu = new LabMenu();
		labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
		labObj.labMenu.iCount = 2;
		labObj.labMenu.strMenu = new string[2];
		labObj.labMenu.strMenu[0] = Lab3D.LabObjMenu;
		labObj.labMenu.iMenuState = new int[2];
		labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
		// Update on this and on other objects iterates this shared list.
		Lab3D.labObjs.Add(labObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		labObj.chemContainer.isMiFeng = true;
		// 0.05 is the full amount; Update divides by it, so a full load gives a scale factor of 1.
		labObj.chemContainer.AddYP("Zn", 0.05f);
		labObj.chemContainer.fMaxV = 1f;
		labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Zn")] = 1;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		gmeGanGuoQian = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "ganguoqian");
		gmeSmoke = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Smoke");
		gmeSmoke.GetComponent<ParticleSystem>().Stop();
		// This baseline flame size is what Update scales when setting the flame size.
		_KongQiStartSize = gmeFire.GetComponent<ParticleSystem>().startSize;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		float znMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Zn")];
		// At znMol 0.025 the factor is 0.5, giving a scale of (0.01, 0.00005, 0.01); at zero the
		// cube collapses.
		gmeBodyCube.transform.localScale = new Vector3(znMol / 0.05f * 0.02f, znMol / 0.05f * 0.0001f, znMol / 0.05f * 0.02f);
		LabObjectChem labObjectChem2 = null;
		// The previous parent name is kept so a change can be detected after the container lookup.
		string parentName = labObj.parentName;
		float depth = 0f;
		// The container is looked up at the fire's position. If depth is greater than zero, the
		// fire is treated as above the liquid. Otherwise it is in the liquid: the fire stops and
		// heating is cleared. Each liquid the parent still holds is then added at 0.01 per second,
		// but only while this object's own liquid volume is zero or less.
		labObjectChem2 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out depth);
		if (labObjectChem2 != null)
		{
			labObj.parentName = labObjectChem2.name;
			labObj.chemContainer.parentLabObj = labObjectChem2;
			if (depth > 0f)
			{
				labObj.chemContainer.isInParentLiquid = false;
			}
			else
			{
				labObj.chemContainer.isInParentLiquid = true;
				gmeFire.GetComponent<ParticleSystem>().Stop();
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				for (int k = 0; k < labObjectChem2.chemContainer.yp.Count; k++)
				{
					if (labObjectChem2.chemContainer.yp[k].wutai == "yeti" && labObjectChem2.chemContainer.yp_mol[k] > 0f && labObj.chemContainer.all_yeti_tiji <= 0f)
					{
						labObj.chemContainer.AddYP(labObjectChem2.chemContainer.yp[k].symbol, 0.01f * Time.deltaTime);
						labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(labObjectChem2.chemContainer.yp[k].symbol)] = 1;
					}
				}
			}
			// Any liquid entry whose mol has reached zero gets its yp_tiji set to 60.
			for (int j = 0; j < labObjectChem2.chemContainer.yp.Count; j++)
			{
				if (labObjectChem2.chemContainer.yp[j].wutai == "yeti" && labObjectChem2.chemContainer.yp_mol[j] == 0f)
				{
					labObjectChem2.chemContainer.yp_tiji[j] = 60f;
				}
			}
		}
		else
		{
			labObj.parentName = "";
			labObj.chemContainer.parentLabObj = null;
			labObj.chemContainer.isInParentLiquid = false;
			labObjectChem2 = null;
		}
		if (parentName != labObj.parentName)
		{
			// Both entering and leaving a container count as a change.
			labObj.chemContainer.isAutoFanYingNeedUpdate = true;
		}
		// The ratio is the O2 share of the parent's gas mol. It is 0 when the parent holds almost
		// no gas, and 0.21 when there is no parent.
		float o2Ratio = 0f;
		if (labObjectChem2 != null)
		{
			float o2Mol = 0f;
			int o2Index = labObjectChem2.chemContainer.GetYPIndex("O2");
			if (o2Index != -1)
			{
				o2Mol = labObjectChem2.chemContainer.yp_mol[o2Index];
			}
			if (labObjectChem2.chemContainer.all_qiti_mol < 1E-10)
			{
				o2Ratio = 0f;
			}
			else
			{
				o2Ratio = o2Mol / labObjectChem2.chemContainer.all_qiti_mol;
			}
		}
		else
		{
			o2Ratio = 0.21f;
		}
		if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
		{
			// Above 0.22 the size is (0.05·(ratio−0.21)+0.1)·factor·base; at ratio 0.5 with full
			// Zn that gives 0.1145·base. Between 0.03 and 0.22 the size is base·factor. At 0.03 or
			// below the flame goes out and smoke starts.
			if (o2Ratio > 0.22)
			{
				gmeFire.GetComponent<ParticleSystem>().startSize = (0.05f * (o2Ratio - 0.21f) + 0.1f) * (znMol / 0.05f) * _KongQiStartSize;
			}
			else if (o2Ratio > 0.03)
			{
				gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize * (znMol / 0.05f);
			}
			else
			{
				gmeSmoke.GetComponent<ParticleSystem>().Play();
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmeFire.GetComponent<ParticleSystem>().Stop();
			}
		}
		// Once the Zn is used up, the fire object is deactivated and heating is cleared.
		if (znMol <= 0f)
		{
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
			gmeFire.SetActive(value: false);
		}
		if (base.gameObject.layer == LayerMask.NameToLayer("FreeObject") && Lab3D.mouseState == MouseState.MouseDown)
		{
			// While being dragged, the item is held at a height of at least 0.0421. A ray is cast
			// 3 units down, and if it hits a collider whose name starts with "Desktop", the item
			// is parented to it at the fixed local offset (0.4, -2, 0).
			if (base.gameObject.transform.position.y < 0.0421f)
			{
				base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0.0421f, base.gameObject.transform.position.z);
			}
			if (!gmeGanGuoQian.activeInHierarchy)
			{
				gmeGanGuoQian.SetActive(value: true);
			}
			if (Physics.Raycast(new Ray(base.gameObject.transform.position, Vector3.down), out var hitInfo, 3f) && hitInfo.collider.name.StartsWith("Desktop"))
			{
				base.gameObject.transform.parent = hitInfo.collider.gameObject.transform;
				base.gameObject.transform.localPosition = new Vector3(0.4f, -2f, 0f);
			}
		}
		else if (gmeFire.activeInHierarchy && base.transform.parent == null)
		{
			// The ganguoqian child stays visible while the fire is active and the item has no
			// parent; in every other case it is hidden.
			if (!gmeGanGuoQian.activeInHierarchy)
			{
				gmeGanGuoQian.SetActive(value: true);
			}
		}
		else
		{
			gmeGanGuoQian.SetActive(value: false);
		}
		// The remaining code runs only when the parent is named exactly "Desktop".
		if (!(base.transform.parent != null) || !(base.transform.parent.gameObject.name == "Desktop"))
		{
			return;
		}
		foreach (LabObject labObject in Lab3D.labObjs)
		{
			LabObjectChem labObjectChem = labObject as LabObjectChem;
			if (labObjectChem == null)
			{
				continue;
			}
			// The temperature is copied from the lab object whose game object is the desktop's own
			// parent.
			if (labObjectChem.gmeObj == base.transform.parent.parent.gameObject)
			{
				labObj.chemContainer.wendu = labObjectChem.chemContainer.wendu;
			}
			// This check runs on every pass of the loop, but once the fire is active, later passes
			// skip it.
			if (labObj.chemContainer.wendu > 220f && !gmeFire.activeInHierarchy)
			{
				gmeFire.SetActive(value: true);
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name.Equals("Fire"))
		{
			// Heating is set on every call. The timer is not reset when contact ends, so time
			// keeps adding up across separate contacts until it passes 1 second.
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			smokeTime += Time.deltaTime;
			if (smokeTime >= 1f && !gmeFire.activeInHierarchy)
			{
				gmeFire.SetActive(value: true);
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
				smokeTime = 0f;
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink()
	{
		// Links are not applied while the item is being dragged.
		if (base.gameObject.layer == LayerMask.NameToLayer("FreeObject") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
		{
			// A link with a type makes the body kinematic and places the item at the linked
			// position plus the stored offset. An untyped link only aligns z, and only for free
			// objects or a single link; links whose guid cannot be found are skipped.
			if (linkedTo.linkType != "")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = (labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition);
			}
			else if (labObj.gmeObj.layer == LayerMask.NameToLayer("FreeObject") || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
				{
					continue;
				}
				GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
			}
		}
	}
}
