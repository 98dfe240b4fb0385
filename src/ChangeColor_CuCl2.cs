/*
 * While touching the "beyca1sf" collider, blends the material colour from a start colour to a
 * target colour over five accumulated seconds.
 */
using UnityEngine;

public class ChangeColor_CuCl2 : MonoBehaviour
{
	private Material material;

	private float timer;

	private void Start()
	{
		material = GetComponent<MeshRenderer>().material;
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == "beyca1sf")
		{
			timer += Time.deltaTime;
			material.color = Color.Lerp(new Color(0.74509805f, 0.75686276f, 0.5058824f, 1f), new Color(0f, 0.1764706f, 0.9254902f, 1f), timer / 5f);
		}
	}
}
