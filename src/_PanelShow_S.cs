/*
 * Manages panel focus like the modal panel but keeps no depth counter. Start saves the previously
 * focused panel from Lab3D.gmePanelControlDown and takes focus. OnDisable hands focus back to that
 * saved panel. Update dims the title when the panel is not focused and rescales it when Lab3D
 * reports a resize. Start runs only once per object, so re-enabling the panel does not take focus
 * back. A click is needed for that.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class _PanelShow_S : MonoBehaviour
{
    public GameObject gmePanelTitle;
    public GameObject gmeParent;

	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
	{
		gmePanelTitle = Lab3D.GetChildGameObjectStartsWith(gameObject, "");
		// Saved here so that OnDisable, which also runs on Destroy from OnClose and OnCancel, can
		// restore it.
		gmeParent = Lab3D.gmePanelControlDown;
		Lab3D.gmePanelControlDown = gameObject;
	}

	// Update is called once per frame
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
	{
		if (gmePanelTitle != null)
		{
			if (Lab3D.gmePanelControlDown == gameObject)
			{
				gmePanelTitle.GetComponent<Image>().color = new Color(0.945f, 0.55686f, 0.215686f, 1f);
			}
			else
			{
				gmePanelTitle.GetComponent<Image>().color = new Color(0.945f, 0.55686f, 0.215686f, 0.2f);
			}
		}
		if (Lab3D.isReSized)
		{
			gameObject.transform.localScale = new Vector3(Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    void OnDisable()
	{
		Lab3D.gmePanelControlDown = gmeParent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void OnMouseDown()
	{
		Lab3D.gmePanelControlDown = gameObject;
		Lab3D.isPanelControlDown = true;
		// This mouse-down also sets isMouseCtrlButton, which the modal panel only does through
		// NoMove.
		Lab3D.isMouseCtrlButton = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void OnMouseUp()
	{
		Lab3D.isPanelControlDown = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void NoMove()
	{
		Lab3D.isMouseCtrlButton = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void OnClose()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void OnCancel()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
