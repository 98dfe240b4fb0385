/*
 * Shows each camera's view in the RawImage at the same index, and toggles a panel between a small
 * and an enlarged scale from one button. ShowOrHide decides the direction only by comparing the
 * button's current text with the localized string for key 124752, so the label is the toggle's
 * state; Hide always returns to the small scale and that label.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeiGuanTuShi : MonoBehaviour
{
	public RenderTexture texture;

	public List<Camera> cameras;

	public List<RawImage> rawImages;

	public RectTransform plane_Table;

	public Button buttonShow;

	private Text textButton;

	private Image imageButton;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start()
	{
		this.plane_Table.localScale = new Vector3(0.98f, 0.82f, 1f);
		for (int i = 0; i < this.cameras.Count; i++)
		{
			// Each camera gets its own copy of the template so views don't share one texture;
			// rawImages needs at least as many entries as cameras.
			this.cameras[i].targetTexture = Object.Instantiate<RenderTexture>(this.texture);
			this.rawImages[i].texture = this.cameras[i].targetTexture;
		}
		this.textButton = this.buttonShow.GetComponentInChildren<Text>();
		// GetComponentInChildren also checks the button's own object first.
		this.imageButton = this.buttonShow.GetComponentInChildren<Image>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ShowOrHide()
	{
		if (this.textButton.text == Lab3D.languagesDic["124752"])
		{
			this.imageButton.color = new Color(0.28235295f, 0.35686275f, 0.41568628f);
			this.textButton.text = Lab3D.languagesDic["124764"];
			// Enlarges to 2.5 by 5 over 0.1 s.
			this.plane_Table.DOScale(new Vector3(2.5f, 5f, 1f), 0.1f);
			return;
		}
		this.imageButton.color = new Color(0.8862745f, 0.6627451f, 0.1882353f);
		this.textButton.text = Lab3D.languagesDic["124752"];
		this.plane_Table.DOScale(new Vector3(0.98f, 0.82f, 1f), 0.1f);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Hide()
	{
		this.imageButton.color = new Color(0.8862745f, 0.6627451f, 0.1882353f);
		this.textButton.text = Lab3D.languagesDic["124752"];
		this.plane_Table.DOScale(new Vector3(0.98f, 0.82f, 1f), 0.1f);
	}
}
