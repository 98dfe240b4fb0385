/*
 * On wake, clears shared Lab3D scene state and sets LabModel from a string fetched from
 * vJiGl01UUJfXfNWas3. On the first Update only, it hides every child of a GameObject found by
 * name.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class Chm_Discovery_S : MonoBehaviour
{
	private bool isFirstUpdate = true;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		Lab3D.isCanvasHomeTongBu = false;
		Lab3D.currentSceneNotesName = "";
		Lab3D.LabModel = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(9488);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (!isFirstUpdate)
		{
			return;
		}
		GameObject gmeParent = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(60542));
		// If the object is not found, nothing is hidden, but the flag below is still cleared, so
		// the search is never retried.
		if (gmeParent != null)
		{
			for (int i = 0; i < gmeParent.transform.childCount; i++)
			{
				gmeParent.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		isFirstUpdate = false;
	}
}
