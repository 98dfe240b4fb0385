/*
 * Hides this object's mesh and clears the parent container's isMiFeng flag when a collider whose
 * name starts with one of two prefixes enters while labRongQi.isDaoZhi is set; it reverses this
 * when such a collider leaves. Only the first prefix also toggles isDaoZhiAndInWater.
 */
using System;
using UnityEngine;
using Valve.VR;
using DG.Tweening;

public class BoLiPianInJiQiPing_S : MonoBehaviour
{
	public LabObjectChem labObjParent;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		// The match is by name prefix, so numbered or suffixed copies of the object also count.
		if (labObjParent.labRongQi.isDaoZhi && other.gameObject.name.StartsWith("Gobj_Beaker_MC_BoLiPianInJiQiPing_Short"))
		{
			GetComponent<MeshRenderer>().enabled = false;
			// Sets local x to zero while keeping y and z.
			base.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
			labObjParent.chemContainer.isMiFeng = false;
			labObjParent.labRongQi.isDaoZhiAndInWater = true;
		}
		if (labObjParent.labRongQi.isDaoZhi && other.gameObject.name.StartsWith("Gobj_Beaker_MC_Glasscover_Round"))
		{
			GetComponent<MeshRenderer>().enabled = false;
			labObjParent.chemContainer.isMiFeng = false;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Exit does not check isDaoZhi, so leaving turns the mesh back on and sets isMiFeng true
		// even if entering changed nothing.
		if (other.gameObject.name.StartsWith("Gobj_Beaker_MC_BoLiPianInJiQiPing_Short"))
		{
			GetComponent<MeshRenderer>().enabled = true;
			base.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
			labObjParent.chemContainer.isMiFeng = true;
			labObjParent.labRongQi.isDaoZhiAndInWater = false;
		}
		if (other.gameObject.name.StartsWith("Gobj_Beaker_MC_Glasscover_Round"))
		{
			GetComponent<MeshRenderer>().enabled = true;
			base.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
			labObjParent.chemContainer.isMiFeng = true;
		}
	}
}
