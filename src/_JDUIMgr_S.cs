/*
 * Prepares scene-wide UI interaction. Awake finds the CameraMain_S under _CameraEye, stores it in
 * a static field and adds the highlight components to its object if they are absent. Start
 * instantiates a mask panel under the world canvas and attaches click and highlight handlers to
 * every Button and Highlighter in the active scene's root hierarchies, inactive ones included.
 * Update hides the mask once neither camera flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HighlightingSystem;

public class _JDUIMgr_S : MonoBehaviour {
	private GameObject gmeCanvas;
	private GameObject gmeCanvasPanelMask;
	public static CameraMain_S cameraMain_S;

	// Use this for initialization
	void Awake () {
		cameraMain_S = GameObject.Find("_CameraEye/CameraMain").GetComponent<CameraMain_S>();
		if(cameraMain_S.GetComponent<_JDUIHighLightMgr_S>()==null)
			cameraMain_S.gameObject.AddComponent<_JDUIHighLightMgr_S>(); 
		//高光
		if(cameraMain_S.GetComponent<HighlightingRenderer>()==null){
			cameraMain_S.gameObject.AddComponent<HighlightingRenderer>();	
		}
	}

	// Use this for initialization
	void Start () {
		//Canvas蒙版 
		gmeCanvas = GameObject.Find("JDUIWorlCanvas"); 
		gmeCanvasPanelMask = Instantiate(Resources.Load<GameObject>("Prefabs/Ui/CanvasMaskPanel"),gmeCanvas.transform);
		gmeCanvasPanelMask.transform.parent = gmeCanvas.transform;
		gmeCanvasPanelMask.transform.localScale = Vector3.one;
		// Copying sizeDelta makes the mask cover the same rectangle as the canvas.
		gmeCanvasPanelMask.GetComponent<RectTransform>().sizeDelta = gmeCanvas.GetComponent<RectTransform>().sizeDelta;

		//场景中所有Button和高光物体添加组件
		GameObject[] objs;
		Scene scene; 
		int i;
		Button[] buttons;
		Highlighter[] highLight;
		int index;
		int index1;

		scene = SceneManager.GetActiveScene();         
	    objs = scene.GetRootGameObjects();
 		for (i = 0; i < objs.Length; i++) {

			buttons = objs[i].GetComponentsInChildren<Button>(true);
			highLight = objs [i].GetComponentsInChildren<Highlighter>(true);
			for (index = 0; index < buttons.Length; index++) {
				buttons [index].gameObject.AddComponent<_JDUIButtonDown>();
			}

			for (index1 = 0; index1 < highLight.Length; index1++) {
				highLight [index1].gameObject.AddComponent<_JDObjHighLightMgr_S>();
			}
  	 	}
	}

	void Update(){
		if(cameraMain_S.isMengTaiQiing){
			return;
		}
		if(cameraMain_S.isFirstUpdate){
			return;
		}
		// Runs every frame once both flags are false; this class never shows the mask again
		// afterwards.
		gmeCanvasPanelMask.SetActive(false);
	}
}
