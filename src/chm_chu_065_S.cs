/*
 * Runs a chemistry lab scene with two containers, gmeHCl and gmeH2SO4, which start filled and
 * sealed (isMiFeng true). Each frame, Update checks whether each container has been unsealed.
 * Opening one moves the hand object next to it and starts a timed prompt, and opening gmeHCl also
 * plays its smoke. waitForSec shows the hand and then the prompt text, and CXSY reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class chm_chu_065_S : MonoBehaviour 
{
	public GameObject gmeHCl, gmeH2SO4;
	private LabObjectChem labHCl, labH2SO4;
	private ParticleSystem smoke_HCl;

	public GameObject Message;
	public Text TiShi;
	private MeshRenderer liquid;

	public GameObject shou;
	Vector3 distance;
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start () 
	{
		Lab3D.titleNamePY = "BJJTgiŃmlb KI" ;
		Lab3D.labScene.initfieldOfView1 =60;
		Lab3D.labScene.initCameraPosition1 = new Vector3(0,0.13f,-0.65f);
		Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);

		Lab3D.labScene.initCamrea(GameObject.Find("centerEyeAnchor").GetComponent<Camera>(), 1);
	
		Lab3D.labScene.backGroundColor1 = new Color(80/255.0f, 80/255.0f, 80/255.0f, 1);
		
		Lab3D.mouseState = MouseState.None;
		
		foreach (LabObject obj in Lab3D.labObjs)
		{
			// Containers are matched by their gmeObj. Both must be present in Lab3D.labObjs, or
			// the cached fields stay null.
			if (obj.gmeObj == gmeHCl)
			{
				labHCl = obj as LabObjectChem;
				labHCl.chemContainer.AddYP_By_ml("H2SO4", 90);
				labHCl.chemContainer.AddYP("HCl", 0.1f);
				labHCl.isMenuEnable = false;
			}
			else if (obj.gmeObj == gmeH2SO4)
			{
				labH2SO4 = obj as LabObjectChem;
				labH2SO4.chemContainer.AddYP("H2SO4", 2);
				labH2SO4.chemContainer.AddYP_By_g("H2SO4", 90);
				labH2SO4.isMenuEnable = false;
			}
		}
		
		smoke_HCl = gmeHCl.transform.Find("smoke").GetComponent<ParticleSystem>();
		smoke_HCl.Stop();

		shou.SetActive(false);
		Message.SetActive(false);

		// The offset is taken from the hand's starting position. Update later places the hand at a
		// container's position minus this offset, so it sits beside whichever container was
		// opened.
		distance = gmeHCl.transform.position - shou.transform.position;
		
		Lab3D.currentSceneName = "chm_chu_065_F";

		Lab3D.currentSceneTitleName = "chm_chu_065_C";
		Lab3D.currentSceneNotesName = "chm_chu_065_N";

		labH2SO4.chemContainer.isMiFeng = true;
		labHCl.chemContainer.isMiFeng = true;

		liquid = Lab3D.GetChildGameObjectByName(gmeH2SO4, "liquid").GetComponent<MeshRenderer>();
	}

	bool isFirst = true;
	int icount = 0;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update () 
	{
		if (isFirst)
		{
			isFirst = false;
			return;
		}

		// isPlaying works as the change detector: the hand moves and the coroutine starts only on
		// the first unsealed frame, because later frames see the smoke already playing.
		if (!labHCl.chemContainer.isMiFeng && !smoke_HCl.isPlaying)
		{
			smoke_HCl.Play();
			shou.transform.position = gmeHCl.transform.position - distance;
			StartCoroutine(waitForSec("Nhơ xy lanh chứa HCl rot và o ống nghiệm có chứa 2ml dung dịch H₂SO₄"));
		}
		else if (labHCl.chemContainer.isMiFeng && smoke_HCl.isPlaying)
		{
			smoke_HCl.Stop();
		}

		// icount holds 1 while the H2SO4 container is sealed. On the frame it opens, icount is
		// still 1, so the prompt starts once; resetting it to 0 stops repeats.
		if (labH2SO4.chemContainer.isMiFeng)
		{
			icount = 1;
		}
		else
		{
			if (icount != 0)
			{
				shou.transform.position = gmeH2SO4.transform.position - distance;
				StartCoroutine(waitForSec("Nhơ xy lanh chứa H₂SO₄ rot và o muối(NaCl)"));
			}
			icount = 0;
		}

		// When exactly one container is open, Message is left unchanged, so a prompt set by
		// waitForSec stays visible.
		if (labHCl.chemContainer.isMiFeng && labH2SO4.chemContainer.isMiFeng)
		{
			Message.SetActive(false);
		}
		else if (!labHCl.chemContainer.isMiFeng && !labH2SO4.chemContainer.isMiFeng)
		{
			Message.SetActive(true);
			TiShi.text = "";
		}
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	IEnumerator waitForSec(string tishi)
	{
		// The hand appears after 2 seconds, and the text after 4 seconds, when the hand is hidden
		// again.
		yield return new WaitForSeconds(2);
		shou.SetActive(true);
		yield return new WaitForSeconds(2);
		Message.SetActive(true);
		TiShi.text = tishi;
		shou.SetActive(false);
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CXSY()
	{
		Lab3D.Init1();
		SceneManager.LoadScene("chm_chu_065_F");
	}
}
