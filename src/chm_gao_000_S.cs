/*
 * On wake, enables the standalone input module, stores a scene name string from vJiGl01UUJfXfNWas3
 * in Lab3D.currentSceneName, and loads languages for the active scene's name.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class chm_gao_000_S : MonoBehaviour
{
	public GameObject _canvas_tongbu;

	public GameObject _event;

	public Camera cam;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		_event.GetComponent<StandaloneInputModule>().enabled = true;
		Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(5562);
		Scene activeScene = SceneManager.GetActiveScene();
		Lab3D.LoadLanguages(activeScene.name);
	}
}
