/*
 * Scrolls this object's mesh material texture every frame, tiling it ten times per unit of local
 * scale.
 */
using UnityEngine;

public class _LiuShui_S : MonoBehaviour
{
	private Material material;

	private float fTextureOffsetX;

	private float fTextureOffsetY;

	private void Awake()
	{
		material = base.gameObject.GetComponent<MeshRenderer>().material;
	}

	private void Start()
	{
		// Applies tiling and offset before the first frame renders.
		Update();
	}

	private void Update()
	{
		fTextureOffsetX += 0.2f * Time.deltaTime;
		// Vertical scroll runs five times faster than horizontal.
		fTextureOffsetY += 1f * Time.deltaTime;
		material.SetTextureScale(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34576), new Vector2(base.gameObject.transform.localScale.x * 10f, base.gameObject.transform.localScale.y * 10f));
		material.SetTextureOffset(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34576), new Vector2(fTextureOffsetX, fTextureOffsetY));
	}
}
