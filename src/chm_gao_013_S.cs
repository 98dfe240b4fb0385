/*
 * Prepares a lab scene when it loads. Awake loads the language strings for the active scene. Start
 * begins in state 0 and, depending on Lab3D.hasMyLabIntroduce, either places the main camera for
 * the lab introduction or records the experiment scene name. CXSY, a public handler, resets Lab3D
 * and loads whatever scene Lab3D.currentSceneName then holds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class chm_gao_013_S : MonoBehaviour {

	int istate;
	public GameObject buttonCXSY;

	void Awake ()
	{
        // The scene name is read at runtime, so the strings loaded follow whichever scene this
        // component sits in.
        Lab3D.LoadLanguages (SceneManager.GetActiveScene ().name);
	}

	IEnumerator ChangeViewPos() {
		yield return new WaitForSeconds (0.1f);
	}
	// Use this for initialization
	void Start () {
		istate = 0;
		switch (istate) {
		case 0:
			if (Lab3D.hasMyLabIntroduce) {
				Lab3D.labScene.initCameraPosition1 = new Vector3 (0.020f, 0.29f, -0.61f);//实验初始位置
				Lab3D.labScene.initLookAtPosition1 = new Vector3 (0.02f, 0.22f, 0);//实验视角初始位置
				Lab3D.labScene.initfieldOfView1 = 60;
                // initCamrea takes the position, look-at point and field of view set just above.
                // GameObject.Find returns null when nothing exists at that path, and GetComponent
                // would then throw.
                Lab3D.labScene.initCamrea(GameObject.Find("MainCameraForPC_VR/Camera").GetComponent<Camera>(), 1);
				istate = 7;
			} else {//没有实验室介绍时直接进入实验
				Lab3D.mouseState = MouseState.None;

                Lab3D.isXiaoke = false;
                // Start only records the name here and loads nothing. The load happens later in
                // CXSY.
                Lab3D.currentSceneName = "chm_gao_016_S";
                istate = 15;

                // This assignment overwrites the 15 above, so this branch ends with istate at 9.
                istate = 9;
			}
			break;
		case 1:
			if (Lab3D.hasMyLabIntroduce) {
				Lab3D.labScene.initCameraPosition1 = new Vector3 (0.020f, 0.29f, -0.61f);//实验初始位置
				Lab3D.labScene.initLookAtPosition1 = new Vector3 (0.02f, 0.22f, 0f);//实验视角初始位置
				Lab3D.labScene.initfieldOfView1 = 60;
                Lab3D.labScene.initCamrea(GameObject.Find("MainCameraForPC_VR/Camera").GetComponent<Camera>(), 1);
                Lab3D.isXiaoke = false;
                Lab3D.currentSceneName = "chm_gao_016_S";
                istate = 15;
			} else {//没有实验室介绍时直接进入实验
				Lab3D.mouseState = MouseState.None;

                Lab3D.isXiaoke = false;
                Lab3D.currentSceneName = "chm_gao_016_S";
                istate = 15;
            }
            break;
		case 2:
			_MessageTiShi_S._instance.ShowMessage (Lab3D.languagesDic["chm_gao_013_String_11"], Lab3D.languagesDic["chm_gao_013_String_12"]);
			break;
		case 3:
			buttonCXSY.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-46.6f, 0f);
			buttonCXSY.GetComponentInChildren<Text> ().text = Lab3D.languagesDic ["chm_gao_013_String_10"];
			break;
		case 4:
			Lab3D.RemoveAllLinkeds ();
			Lab3D.Init1 ();
			UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
			break;
		case 5:
			UnityEngine.SceneManagement.SceneManager.LoadScene(Lab3D.currentSceneName);
			break;
		case 6:
			Lab3D.labScene.backGroundColor1 = new Color(0.3137255f,0.3137255f,0.3137255f,1);
			Lab3D.labScene.initCamrea(GameObject.Find("jinggang_051R_shouji_01/Camera").GetComponent<Camera>(), 1);
			break;
		case 7:
			Lab3D.labScene.initfieldOfView1 = 60;
            Lab3D.labScene.initCamrea(GameObject.Find("MainCameraForPC_VR/Camera").GetComponent<Camera>(), 0);
			break;
		}
	}
	// Update is called once per frame
	void Update () {

	}

	public void CXSY ()
	{
		// Links are cleared and Init1 runs before LoadScene, so the scene being loaded begins from
		// reset Lab3D state.
		Lab3D.RemoveAllLinkeds ();
		Lab3D.Init1 ();
		//缺省值实验从不是实验室介绍界面进入进行的初始化过程
		UnityEngine.SceneManagement.SceneManager.LoadScene (Lab3D.currentSceneName);
	}
}
