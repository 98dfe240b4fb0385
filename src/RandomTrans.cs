/*
 * Bobs the object endlessly between its start position and a point 0.02–0.03 higher and up to 0.01
 * off in z, using DOTween moves of random 0.8–1.5 s length.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

public partial class RandomTrans : MonoBehaviour
{
	private Vector3 startPos;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		this.startPos = base.transform.position;
		this.PingPong(this.startPos, new Vector3(base.transform.position.x, base.transform.position.y + Random.Range(0.02f, 0.03f), base.transform.position.z + Random.Range(-0.01f, 0.01f)));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void PingPong(Vector3 from, Vector3 to)
	{
		base.transform.DOMove(to, Random.Range(0.8f, 1.5f), false).OnComplete(delegate
		{
			// Swapping the ends makes each finished move start the reverse one.
			this.PingPong(to, from);
		});
	}
}
