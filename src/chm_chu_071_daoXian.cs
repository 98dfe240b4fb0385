/*
 * Makes the object rigid and gravity-free while it is dragged, and lets it fall otherwise. At or
 * below y 0.06 it is clamped there with Z set to 0, and both foot colliders are enabled.
 */
using UnityEngine;

public class chm_chu_071_daoXian : MonoBehaviour
{
	public GameObject oneFoot;
	public GameObject twoFoot;
	private void Start()
	{

	}
	private void Update()
	{
		if (base.gameObject.layer == LayerMask.NameToLayer("TransparentFX") && Lab3D.mouseState == MouseState.MouseDown)
		{
			base.transform.GetComponent<Rigidbody>().useGravity = false;
			base.transform.GetComponent<Rigidbody>().isKinematic = true;
		}
		else
		{
			base.transform.GetComponent<Rigidbody>().useGravity = true;
			base.transform.GetComponent<Rigidbody>().isKinematic = false;
		}
		if (base.transform.position.y <= 0.06f)
		{
			base.transform.position = new Vector3(base.transform.position.x, 0.06f, 0f);
			oneFoot.GetComponent<BoxCollider>().enabled = true;
			twoFoot.GetComponent<BoxCollider>().enabled = true;
		}
	}
	private void OnCollisionEnter(Collision other)
	{
		// Touching anything whose name does not start with 加液 turns both foot colliders off, until
		// the floor clamp turns them back on.
		if (!other.gameObject.name.StartsWith("加液"))
		{
			oneFoot.GetComponent<BoxCollider>().enabled = false;
			twoFoot.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
