/*
 * Drives a Rigidbody at constant speed in a random direction whose axes each have a magnitude of
 * 0.5–1 and a random sign, picking a new direction each time its timer exceeds a 3–5 s interval.
 * While garvetec_gao_weiguan_070.isTongDian is set, the body is held still.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ZiYouLiZiMove : MonoBehaviour
{
	private Rigidbody rigidbody;

	public float speed;

	private float timer;

	/// <summary>
	/// Random.Range(0, 2) on ints excludes 2, so indexing here yields -1 or 1.
	/// </summary>
	private int[] zf = new int[] { -1, 1 };

	private int x;

	private int y;

	private int z;

	private float time;

	private Collider[] colliders;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		this.x = this.zf[Random.Range(0, 2)];
		this.y = this.zf[Random.Range(0, 2)];
		this.z = this.zf[Random.Range(0, 2)];
		this.rigidbody = base.GetComponent<Rigidbody>();
		this.rigidbody.AddForce(new Vector3(Random.Range(0.5f, 1f) * (float)this.x, Random.Range(0.5f, 1f) * (float)this.y, Random.Range(0.5f, 1f) * (float)this.z) * this.speed);
		// Drawn once, so each object keeps its own fixed interval.
		this.time = Random.Range(3f, 5f);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (garvetec_gao_weiguan_070.isTongDian)
		{
			this.rigidbody.velocity = Vector3.zero;
			return;
		}
		this.timer += Time.deltaTime;
		if (this.timer > this.time)
		{
			this.rigidbody.velocity = Vector3.zero;
			// Velocity is cleared first so the new force alone sets the direction.
			this.rigidbody.AddForce(new Vector3(Random.Range(0.5f, 1f) * (float)this.zf[Random.Range(0, 2)], Random.Range(0.5f, 1f) * (float)this.zf[Random.Range(0, 2)], Random.Range(0.5f, 1f) * (float)this.zf[Random.Range(0, 2)]) * this.speed);
			this.timer = 0f;
			return;
		}
		// Renormalizing each frame keeps speed constant after collisions; a zero velocity stays
		// zero.
		this.rigidbody.velocity = this.rigidbody.velocity.normalized * this.speed;
	}
}
