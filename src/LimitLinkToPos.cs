/*
 * Each frame, snaps this object's height onto any upright chemistry container whose tube axis it
 * sits just below, holding it 0.005 above that container's origin.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LimitLinkToPos : MonoBehaviour {
	GameObject gmeLimit;//仪器本身
	LabObjectChem labParent;//仪器关联
	float fWaterDis=0.0f;
	void Start () {
	}
    private void LateUpdate()
    {
		foreach (LabObject labTemp in Lab3D.labObjs)
		{
				LabObjectChem labTemp2 = labTemp as LabObjectChem;
			if (labTemp2 != null)
			{
				if (labTemp2.labRongQi.isDaoZhi || labTemp2.labRongQi.isTalmeRel)
				{
					continue;
				}
				Vector3 localPosition = labTemp2.gmeObj.transform.InverseTransformPoint(gameObject.transform.position);
				// The point must lie under daoGuanAxisMin.y by less than 0.01, and within radius
				// 0.02 of the local y axis (squared 0.0004); e.g. x=0.01, z=0.01 gives 0.0002,
				// inside.
				if (localPosition.y <= labTemp2.labRongQi.daoGuanAxisMax.y &&
					localPosition.y < labTemp2.labRongQi.daoGuanAxisMin.y &&
					localPosition.y > labTemp2.labRongQi.daoGuanAxisMin.y - 0.01f &&
					localPosition.x * localPosition.x + localPosition.z * localPosition.z <= 0.0004f)
				{
					gameObject.transform.position = new Vector3(gameObject.transform.position.x, labTemp2.gmeObj.transform.position.y + 0.005f, gameObject.transform.position.z);
				}
			}
		}
	}



}
