/*
 * Shortens and darkens a splint while it sits below the liquid surface of a linked unsealed
 * container, and clears its rotation on mouse-down when it is on one named layer. Start resolves
 * the container's lab object, which OnTriggerStay then reads every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class chm_chu_066_MuTiao : MonoBehaviour
{
	public GameObject gmeXiKouPing;
	private LabObjectChem labXiKouPing;
	public GameObject gmeBodyCube;
	public GameObject gmeCubeXin;
	private void Start()
	{
		labXiKouPing = (Lab3D.FindLabObjectByGameObject(gmeXiKouPing) as LabObjectChem);
	}
	private void Update()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
		{
			if (Lab3D.mouseState == MouseState.MouseDown && base.transform.eulerAngles != Vector3.zero)
			{
				base.transform.eulerAngles = Vector3.zero;
			}
		}
	}
	private void OnTriggerStay(Collider other)
	{
		if (other.transform.parent == null)
		{
			return;
		}
		// Only colliders that are direct children of the container count.
		if (other.transform.parent.gameObject != gmeXiKouPing)
		{
			return;
		}
		if (labXiKouPing.chemContainer.isMiFeng)
		{
			return;
		}
		if (base.transform.position.y > gmeXiKouPing.transform.position.y)
		{
			// The surface is the container's origin height plus its current liquid height.
			float height = base.transform.position.y - (gmeXiKouPing.transform.position.y + labXiKouPing.labRongQi.liquidHeight);
			if (height <= 0f)
			{
				// height ≤ 0 is the depth below the liquid surface; scale y = (0.2 + height) / 0.2, e.g.
				// height = -0.05 gives 0.75. The check only lets the splint shorten, never grow back.
				if (gmeBodyCube.transform.localScale.y >= (0.2f + height) / 0.2f)
				{
					gmeBodyCube.transform.localScale = new Vector3(1f, (0.2f + height) / 0.2f, 1f);
				}
				// Color(1,1,1) has alpha 1, so all four channels, alpha included, fall by 0.1 per
				// second.
				gmeCubeXin.GetComponent<MeshRenderer>().material.color -= new Color(1f, 1f, 1f) * Time.deltaTime * 0.1f;
			}
		}
	}
	private IEnumerator waitFor(float height)
	{
		// After one second, applies the same scale formula and fades the core to 0.9 grey over
		// five seconds.
		yield return new WaitForSeconds(1f);
		gmeBodyCube.transform.localScale = new Vector3(1f, (0.2f + height) / 0.2f, 1f);
		iTween.ColorTo(gmeCubeXin, Color.white - new Color(1f, 1f, 1f) * 0.1f, 5f);
	}
}
