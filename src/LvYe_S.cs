/*
 * Keeps an object on the Z = 0 plane and at or above Y = 0, and attaches it to the first collider
 * whose name starts with "SuiYe", setting that collider's rigidbody mass and its chm_gao_SuiYe
 * reference.
 */
using System;
using UnityEngine;

public class LvYe_S : MonoBehaviour
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void LateUpdate()
	{
		if (base.transform.parent == null)
		{
			base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y, 0f);
		}
		if (base.gameObject.transform.position.y < 0f)
		{
			// Also zeroes Z, even while parented.
			base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0f, 0f);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void OnTriggerEnter(Collider other)
	{
		if (base.transform.parent != null)
		{
			return;
		}
		if (!other.name.StartsWith("SuiYe"))
		{
			return;
		}
		// Once parented, later triggers return early, so the object stays on this first match.
		base.transform.SetParent(other.transform);
		base.transform.localPosition = Vector3.zero;
		other.GetComponent<Rigidbody>().mass = 0.006f;
		other.GetComponent<chm_gao_SuiYe>().suiYe = this.gameObject;
	}
}
