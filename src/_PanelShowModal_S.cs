/*
 * Keeps a stack of modal panels through shared Lab3D state. Start raises Lab3D.iShowModalLevel by
 * one, saves the panel that had focus in gmeParent, and makes this panel the one in
 * Lab3D.gmePanelControlDown. OnDisable undoes both: it lowers the level, never below zero, and
 * gives focus back to gmeParent. Panels should close in the reverse order they opened, or focus
 * goes back to a panel that is no longer the latest. OnClose and OnCancel destroy the object, and
 * Unity calls OnDisable as part of that.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class _PanelShowModal_S : MonoBehaviour
{
    public int iShowModalLevel;

    public GameObject gmePanelTitle;

    public GameObject gmeParent;

    public GameObject gmePanelLayer;

    private bool bStarted;

	// Use this for initialization
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
	{
		gmePanelTitle = Lab3D.GetChildGameObjectStartsWith(gameObject, "");
		// The depth is taken from the global at start time, so a global of 1 gives this panel 2.
		// The global is then raised to match.
		iShowModalLevel = Lab3D.iShowModalLevel + 1;
		Lab3D.iShowModalLevel = iShowModalLevel;
		if (null != gmePanelLayer)
		{
			gmePanelLayer.SetActive(value: true);
		}
		// Save the panel that had focus before taking it, so OnDisable can hand focus back.
		gmeParent = Lab3D.gmePanelControlDown;
		Lab3D.gmePanelControlDown = gameObject;
		// Unity runs OnEnable before the first Start, so this flag keeps that first enable from
		// raising the depth a second time.
		bStarted = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    void OnEnable()
	{
		// Re-enabling after Start opens the panel again as Start did, raising the depth that
		// OnDisable dropped.
		if (bStarted)
		{
			Start();
		}
	}

	// Update is called once per frame
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
	{
		if (gmePanelTitle != null)
		{
			if (Lab3D.gmePanelControlDown == gameObject)
			{
				// The focused panel gets a fully opaque title colour and any other panel gets the
				// same colour at 0.2 alpha.
				gmePanelTitle.GetComponent<Image>().color = new Color(0.945f, 0.55686f, 0.215686f, 1f);
			}
			else
			{
				gmePanelTitle.GetComponent<Image>().color = new Color(0.945f, 0.55686f, 0.215686f, 0.2f);
			}
		}
		if (Lab3D.isReSized)
		{
			// Every axis gets base divided by current, so a base of 1 and a scale of 2 gives 0.5.
			gameObject.transform.localScale = new Vector3(Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    void OnDisable()
	{
		Lab3D.iShowModalLevel--;
		// This clamp stops extra disables from driving the shared depth negative.
		if (Lab3D.iShowModalLevel < 0)
		{
			Lab3D.iShowModalLevel = 0;
		}
		Lab3D.gmePanelControlDown = gmeParent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void OnMouseDown()
	{
		// A click moves focus here but leaves gmeParent unchanged, so closing still restores the
		// panel saved in Start.
		Lab3D.gmePanelControlDown = gameObject;
		Lab3D.isPanelControlDown = true;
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
