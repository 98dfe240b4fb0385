/*
 * The message box does its work only when it is destroyed. At that point it puts focus back into
 * its input field, if one is assigned, and sets the Lab3D unlock flag and the main canvas's module
 * flag.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class _SN_MessageBox_S : MonoBehaviour
{
	public GameObject gmeTitle;
	public GameObject gmeMessage;
	public GameObject gmeImageTiShi;
	public GameObject gmeImageJingGao;
	public InputField inputField;
	public int iType;
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
	{
	}

	// Update is called once per frame
	[MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
	{
		if (inputField != null)
		{
			inputField.ActivateInputField();
		}
		Lab3D.isUnlocked = true;
		// This needs an object named CanvasMain, carrying _CanvasMain_S, to exist when the box is
		// destroyed.
		GameObject.Find("CanvasMain").GetComponent<_CanvasMain_S>().isModuleOpened = true;
	}
}
