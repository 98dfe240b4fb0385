/*
 * Start runs Update once; Update has an empty body.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class _BodyTieSi_S : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start()
	{
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update()
	{
		
	}
}
