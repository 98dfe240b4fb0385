/*
 * Pushes a rigidbody around at random: one force at start and another every half second. While
 * chm_gao_092_S._instance.isLinked is true it stops all motion instead, and above height 0.06 any
 * upward motion is turned downward.
 */
using UnityEngine;

public class FreeMove_092S : MonoBehaviour
{
	private Rigidbody rigidbody;

	private float speed;

	private float timer;

	private void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
		rigidbody.AddForce((new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), Random.Range(-1, 1))) * speed);
	}

	private void Update()
	{
        if (chm_gao_092_S._instance.isLinked)
        {
			// Clearing velocity and returning also stops the push timer while linked.
			rigidbody.velocity = Vector3.zero;//取消下落速度。
			return;
		}
		timer += Time.deltaTime;
		if (timer > 0.5f)
		{
			rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-0.9f, 0.9f), UnityEngine.Random.Range(-0.9f, 0.9f), UnityEngine.Random.Range(-0.9f, 0.9f)) * speed);
			// Resetting after each push keeps the spacing near 0.5 s of unlinked time.
			timer = 0;
		}
		if (transform.position.y > 0.06f)
		{
			// Keeps only the size of the vertical speed and makes it negative.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, -Mathf.Abs(rigidbody.velocity.y), rigidbody.velocity.z);
		}
	}
}
