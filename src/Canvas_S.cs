/*
 * Strips a fixed list of buttons and panels from the loaded scene as soon as this component wakes.
 * Each object is looked up by name or hierarchy path and destroyed at once. Any that are not found
 * are skipped, so the scene may lack any of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_S : MonoBehaviour
{
	private void Awake()
	{
		GameObject gameObject;
		// GameObject.Find matches only active objects, so an inactive target stays in the scene.
		gameObject = GameObject.Find("Button-~~MoreSetting");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		// Removes the child before its parent. If the order were reversed, this lookup would
		// return null after the immediate destroy and simply be skipped.
		gameObject = GameObject.Find("Canvas/Introduce/Introduce");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Canvas/Introduce");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Canvas/Panel_Float/Button_Mode");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Canvas/Information");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		// A bare name with no path matches the first active object anywhere in the scene called
		// GameObject.
		gameObject = GameObject.Find("GameObject");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Button-Ball");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Button-BallCenter");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Button-Ca");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Button-Gun");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Button-GunP2");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
		gameObject = GameObject.Find("Canvas/Aim/UIAirGesture_~~Follow/UIButtinL/Button-OpenVRMode");
		if (gameObject != null)
		{
			Object.DestroyImmediate(gameObject);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
