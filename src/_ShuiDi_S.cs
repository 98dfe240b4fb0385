/*
 * Behaves as a falling drop: it waits until its height falls below endPosition.y, then sends 0.05
 * of a substance from the source container to the target and destroys itself.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class _ShuiDi_S : MonoBehaviour
{
	public LabObjectChem from = null;

	public LabObjectChem to = null;

	public Vector3 startPosition;

	public Vector3 endPosition;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (base.gameObject.transform.position.y >= endPosition.y)
		{
			return;
		}
		LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242), from.chemContainer, to.chemContainer, 0.05f);
		if (to.name.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30854)) != -1)
		{
			// A target whose name contains the looked-up text gets its first int entry set to 1.
			to.intDates[0] = 1;
		}
		Object.DestroyImmediate(base.gameObject);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDestroy()
	{
		// Reading .material creates a per-renderer copy, which is destroyed here along with the
		// object.
		Object.DestroyImmediate(base.gameObject.GetComponent<MeshRenderer>().material);
	}
}
