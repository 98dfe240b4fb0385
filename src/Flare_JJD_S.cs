/*
 * Changes the attached particle system when trigger colliders enter or leave: entry shortens
 * lifetime and strengthens upward drift, and exit restores a slightly random longer lifetime with
 * weaker drift.
 */
using UnityEngine;
using Strings = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class Flare_JJD_S : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		// One collider name, looked up from the string table, is ignored on entry, but exit has no
		// such check.
		if (other.name != Strings.KX0HrYNeb(2736))
		{
			base.gameObject.GetComponent<ParticleSystem>().startLifetime = 0.3f;
			base.gameObject.GetComponent<ParticleSystem>().gravityModifier = -0.08f;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		base.gameObject.GetComponent<ParticleSystem>().startLifetime = Random.Range(0.61f, 0.66f);
		base.gameObject.GetComponent<ParticleSystem>().gravityModifier = -0.032f;
	}
}
