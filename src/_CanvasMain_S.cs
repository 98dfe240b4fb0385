/*
 * Runs the main on-screen toolbar: it wires button events to shared Lab3D state, to the
 * CameraMain_S script and to the RunChemLab_S script found under "_LabScript_". Three dropdown
 * panels (view mode, file operations, settings) follow one pattern: a pointer-down handler sets a
 * flag, the click handler toggles the panel and clears the flag, and Update closes any panel whose
 * flag is clear when Lab3D reports a mouse-up. Update also hides the warning panel two seconds
 * after fTimeWaring is set and shows an average frame rate every 100 sampled frames. Most handlers
 * return early unless isModuleOpened is true, which Start sets.
 */
using System;
using UnityEngine.EventSystems;//触发监听事件命名空间
using UnityEngine.UI;
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Lab3D.showModel holds the view mode as a string ("2D", "3D", "VR", "MixA"), and
/// CameraMain_S.UpdateShowModel is called after each change.
/// </summary>
public class _CanvasMain_S : MonoBehaviour {

	// 警告面板
	public GameObject gmePanelWaring;
	// 帧率文本
	public Text textFrameNumber;
	// 警告文本
	public Text textWaring;
	// 警告背景
	public Image imageWaring;
	//提示背景
	public Image imageTiShi;
	// 时间
	public float fTimeWaring = 0f;

	// 显示logo图像
	public GameObject gmeImageLogoDemo;
	public GameObject gmeImageLogoZenvoBexDemo;

	// 模型面板
	public GameObject gmePanelShowModels;

	public GameObject gmePanelShowModel_3D;
	public GameObject gmePanelShowModel_VR;
	public GameObject gmePanelShowModel_MIX;

	// 文件面板
	public GameObject gmePanelFilesOperate;

	// 设置面板
	public GameObject gmePanelSetting;

	private GameObject gmeCameraMain;
	private CameraMain_S scriptCameraMain;
	public GameObject gmeTextS;
	public GameObject gmeTextFN;

	// 显示模型按下
	private bool isSettingShowModelDown = false;
	// 文件操作按下
	private bool isFileoOperateDown = false;
	// 设置按下
	private bool isShowSettingDown = false;
	// 第一次刷新
	private bool isFirstUpdate = true;
	// 模块是否已经打开
	public bool isModuleOpened = false;

	/// <summary>
	/// These two fields accumulate instantaneous frame rates until 100 samples are taken, and
	/// Update then shows their mean.
	/// </summary>
	private float fAddedFrameConut = 0f;
	private int iAddedCount = 0;

	void Start () {

		// ShowHideLogo and OnSettingClick look the canvas up by this name to parent the logo
		// canvas, so they rely on Start having run first.
		gameObject.name = "___RuntimeObj___";
		gmeCameraMain = GameObject.Find("_CameraMain_");

		// 相机初始化
		scriptCameraMain = gmeCameraMain.GetComponent<CameraMain_S>();

		//警告面板
		gmePanelWaring.SetActive(false);

		//是否使用真实3d
		Lab3D.is3DEnabled = false;

		//VR模式是否已初始化
		Lab3D.isVREnabled = false;

		//显示模型面板、文件面板、设置面板
		gmePanelShowModels.SetActive(false);
		gmePanelFilesOperate.SetActive(false);
		gmePanelSetting.SetActive(false);

		//相机是否可控制
		Lab3D.isCameraLocked = false;

		//dll大小
		Lab3D.iDllSize = int.Parse(gmeTextS.GetComponent<Text>().text);

		//dll名称
		Lab3D.strDllPath = gmeTextFN.GetComponent<Text>().text;

		gmeImageLogoZenvoBexDemo.SetActive(false);

		//logo图片
		gmeImageLogoDemo.SetActive(true);

		// Most handlers check this flag first; until it is set they do nothing (OnCameraLockClick
		// instead calls Application.Quit).
		isModuleOpened = true;
	}

	void Update () {
		//点击其他地方，关闭查看模型
		if (Lab3D.mouseState == (int)MouseState.MouseUp) {
			// The flag is set only between a pointer-down on the dropdown's own button and its
			// click handler, so a mouse-up anywhere else closes the panel.
			if (!isSettingShowModelDown) {
				gmePanelShowModels.SetActive(false);
			}
		}
		// 点击其他地方，关闭文件操作
		if (Lab3D.mouseState == (int)MouseState.MouseUp) {
			if (!isFileoOperateDown) {
				gmePanelFilesOperate.SetActive(false);
			}
		}
		// 点击其他地方，关闭设置
		if (Lab3D.mouseState == (int)MouseState.MouseUp) {
			if (!isShowSettingDown) {
				gmePanelSetting.SetActive(false);
			}
		}
		// 初始化
		if (isFirstUpdate) {
			// This block runs once, on the first frame after Start, and unlocks the lab.
			isFirstUpdate = false;
			// 解锁实验室
			Lab3D.isUnlocked = true;
			isModuleOpened = true;
		}
		// 显示警告面板背景
		if (gmePanelWaring.activeSelf) {
			// A zero fTimeWaring means no timer is running, so the panel stays visible until
			// something else hides it; otherwise it closes once more than 2 seconds have passed
			// since that time.
			if (fTimeWaring != 0 && Time.time - fTimeWaring > 2.0f) {
				gmePanelWaring.SetActive (false);
				fTimeWaring = 0;
			}
		}

		// The frame that shows the result takes no sample. For example, 100 frames with deltaTime
		// 0.02 each add 50 apiece, giving 5000 / 100 = 50.
		if (iAddedCount >= 100) {
			iAddedCount = 0;
			textFrameNumber.text = (fAddedFrameConut / 100.0f).ToString();
			fAddedFrameConut = 0;
		} else {
			fAddedFrameConut += 1.0f / Time.deltaTime;
			iAddedCount += 1;
		}
	}

	//初始化相机
	/**
     * InitCamera
     * Method级别。
     * 作用：初始化相机
     */
	public void InitCamera() {
		if (!isModuleOpened) {
			return;
		}

		// Flags this input as a UI button press for code that reads Lab3D.isMouseCtrlButton.
		Lab3D.isMouseCtrlButton = true;

		Lab3D.isCameraInit = true;

		//图示
		GameObject notesObject = GameObject.Find("Notes");

		if(notesObject != null) {
			// DestroyImmediate removes the "Notes" object at once, so a GameObject.Find for it
			// later in the same frame will not return it.
			DestroyImmediate (notesObject);
		}
	}

	//图示
	public void ShowNotes() {
		if (!isModuleOpened) {
			return;
		}

		GameObject gmeCamera = GameObject.Find("_CameraMain_");

		// Falls back to the default "Main Camera" name when "_CameraMain_" is absent; if neither
		// exists, the GetComponent call below throws.
		if (gmeCamera == null) {
			gmeCamera = GameObject.Find ("Main Camera");
		}

		// In "3D" mode the camera sits at the origin at height 0.7 with a 60° field of view. Every
		// other mode uses height 0.8, z 1.26 and 78.54°. Lab3D.labScene.lookAtPositionNow1 is set
		// to the same point passed to LookAt, so both stay in step.
		if (Lab3D.showModel == "3D") {
			gmeCamera.GetComponent<Camera> ().fieldOfView = 60f;

			gmeCamera.transform.position = new Vector3 (0, 0.7f, 0f);
			gmeCamera.transform.LookAt (new Vector3 (0, 0.7f, 3f));

			Lab3D.labScene.lookAtPositionNow1 = new Vector3 (0, 0.7f, 3f);
		} else {
			gmeCamera.GetComponent<Camera> ().fieldOfView = 78.54f;

			gmeCamera.transform.position = new Vector3 (0, 0.8f, 1.26f);

			gmeCamera.transform.LookAt (new Vector3 (0, 0.8f, 3f));

			Lab3D.labScene.lookAtPositionNow1 = new Vector3 (0, 0.8f, 3f);
		}
	}

	//显示/隐藏logo
	public void ShowHideLogo() {
		//执行隐藏logo操作
		Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName);

		//弹出logo
		GameObject insObject = (GameObject)Instantiate (Resources.Load ("_CanvasLogo_"), new Vector3 (0, 0, 0), Quaternion.identity);

		// Same steps as OnSettingClick: spawn the "_CanvasLogo_" prefab under this canvas at scale
		// 1, then close the settings panel.
		GameObject gmeCanvasMain = GameObject.Find ("___RuntimeObj___");
		insObject.transform.SetParent (gmeCanvasMain.transform);

		insObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		Rect rCM = gmeCanvasMain.GetComponent<RectTransform>().rect;
		// Moves the logo left by half the canvas width. For a 1920-wide canvas the anchored x is
		// -960.
		insObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-rCM.width / 2.0f, 0f);

		isShowSettingDown = false;
		gmePanelSetting.SetActive (false);
	}

	//回到主菜单
	public void OnHomeClick() {

		//关闭声音
		AudioListener.pause = true;

		// Tweens are stopped and linked objects removed before labObjs is cleared and the view is
		// reset to "3D".
		iTween.Stop ();

		Lab3D.RemoveAllLinkeds ();

		Lab3D.labObjs.Clear();

		Lab3D.UpdatePlayerAndPlayerControl ();

		Lab3D.showModel = "3D";

		GameObject.Find ("_CameraMain_").GetComponent<CameraMain_S>().UpdateShowModel();

		// In the "模拟演示" mode the scene is kept, and the "__Image__" overlay is reused or loaded
		// from Resources, then shown. In the "现实定位" mode the "_Main_" scene is reloaded on its own
		// instead.
		if (Lab3D.LabModel == "模拟演示") {
			GameObject gmeImage = GameObject.Find ("__Image__");
			if (gmeImage == null) {
				gmeImage = (GameObject)Instantiate (Resources.Load ("__Image__"), Vector3.zero, Quaternion.identity);
			}
			gmeImage.name = "__Image__";
			gmeImage.SetActive (true);
			return;
		}

		if (Lab3D.LabModel == "现实定位") {
			UnityEngine.SceneManagement.SceneManager.LoadScene("_Main_", UnityEngine.SceneManagement.LoadSceneMode.Single);
		}
	}

	//退出程序
	public void Quit() {
		// ExternalCall asks a hosting web page to run its "ExitPage" function; Application.Quit
		// then closes a standalone player.
		Application.ExternalCall ("ExitPage", "");
		Application.Quit ();
	}

	// 按钮按下
	public void OnButtonDown() {
		Lab3D.isMouseCtrlButton = true;
	}

	//相机锁状态
	public void OnCameraLockClick() {
		if (!isModuleOpened) {
			Application.Quit ();
		}

		// The lock button's sprite is swapped by copying the sprite from hidden child template
		// buttons named "CameraLockUnlocked" or "CameraLockLocked", so both of those children must
		// exist.
		GameObject gmeCameraLock = Lab3D.GetChildGameObjectByName(gameObject, "CameraLock");
		if (gmeCameraLock == null) {
			Debug.LogError ("请将图片标记设置为：CameraLock");
			return;
		}

		if (Lab3D.isCameraLocked) {
			Lab3D.isCameraLocked = false;

			GameObject gmeCameraLockUnlocked = Lab3D.GetChildGameObjectByName (gameObject, "CameraLockUnlocked");
			gmeCameraLock.GetComponent<Button> ().GetComponent<Image> ().sprite = gmeCameraLockUnlocked.GetComponent<Button> ().GetComponent<Image> ().sprite;
		} else {
			Lab3D.isCameraLocked = true;

			GameObject gmeCameraLockLocked = Lab3D.GetChildGameObjectByName (gameObject, "CameraLockLocked");
			gmeCameraLock.GetComponent<Button> ().GetComponent<Image> ().sprite = gmeCameraLockLocked.GetComponent<Button> ().GetComponent<Image> ().sprite;
		}
	}

	//设置显示模型下拉面板按下
	public void OnSettingShowModelDown() {
		Lab3D.isMouseCtrlButton = true;
		isSettingShowModelDown = true;
	}

	//设置显示模型下拉面板按下
	public void OnShowModelSettingClick() {
		//结束；
		if (!isModuleOpened) {
			return;
		}

		if (gmePanelShowModels.activeSelf) {
			gmePanelShowModels.SetActive (false);
		} else {
			gmePanelShowModels.SetActive (true);
			// Moving the panel to the last sibling draws it above the other children of its
			// parent.
			gmePanelShowModels.transform.SetAsLastSibling ();
		}

		isSettingShowModelDown = false;
	}

	//设置显示查看模型--普通
	public void SetShowModel_Normal() {
		if (!isModuleOpened) {
			return;
		}
		Lab3D.showModel = "2D";

		isSettingShowModelDown = false;
		gmePanelShowModels.SetActive (false);
		// Calls the camera script only after showModel is set, because UpdateShowModel applies the
		// mode that is current at that moment.
		scriptCameraMain.UpdateShowModel ();
	}

	//设置显示查看模型--真实3D
	public void SetShowModel_3D() {
		//结束；
		if (!isModuleOpened) {
			return;
		}

		Lab3D.showModel = "3D";

		isSettingShowModelDown = false;
		gmePanelShowModels.SetActive (false);
		scriptCameraMain.UpdateShowModel ();
	}

	//设置显示查看模型--VR
	public void SetShowModel_VR() {
		//结束；
		if (!isModuleOpened) {
			return;
		}

		Lab3D.showModel = "VR";

		isSettingShowModelDown = false;
		gmePanelShowModels.SetActive (false);
		scriptCameraMain.UpdateShowModel ();
	}

	//设置显示查看模型--混合
	public void SetShowModel_MixA() {
		//结束；
		if (!isModuleOpened) {
			return;
		}

		Lab3D.showModel = "MixA";

		isSettingShowModelDown = false;
		gmePanelShowModels.SetActive (false);
		scriptCameraMain.UpdateShowModel ();
	}

	//====================================================================
	//文件操作按下
	public void OnFileDown() {
		Lab3D.isMouseCtrlButton = true;
		isFileoOperateDown = true;
	}

	//文件操作
	public void OnFileClick() {
		if (!isModuleOpened) {
			return;
		}

		if (gmePanelFilesOperate.activeSelf) {
			gmePanelFilesOperate.SetActive (false);
		} else {
			gmePanelFilesOperate.SetActive (true);
		}

		isFileoOperateDown = false;
	}

	public void OnFileNewClick() {
		if (!isModuleOpened) {
			return;
		}

		// The lab script is looked up on every click, so "_LabScript_" must exist whenever a file
		// menu item is used.
		RunChemLab_S gmeRunChemLab = GameObject.Find ("_LabScript_").GetComponent<RunChemLab_S> ();

		isFileoOperateDown = false;

		gmePanelFilesOperate.SetActive (false);

		// ClearAll is called with 0 to start a new, empty lab.
		gmeRunChemLab.ClearAll (0);
	}

	public void OnFileOpenClick() {
		if (!isModuleOpened) {
			return;
		}

		RunChemLab_S gmeRunChemLab = GameObject.Find ("_LabScript_").GetComponent<RunChemLab_S> ();

		isFileoOperateDown = false;

		gmePanelFilesOperate.SetActive (false);

		gmeRunChemLab.LoadFromFile();
	}

	public void OnFileSaveClick() {
		if (!isModuleOpened) {
			return;
		}

		RunChemLab_S gmeRunChemLab = GameObject.Find ("_LabScript_").GetComponent<RunChemLab_S> ();

		isFileoOperateDown = false;

		gmePanelFilesOperate.SetActive (false);

		gmeRunChemLab.SaveToFile();
	}

	public void OnFileSaveAsClick() {
		if (!isModuleOpened) {
			return;
		}

		RunChemLab_S gmeRunChemLab = GameObject.Find ("_LabScript_").GetComponent<RunChemLab_S> ();

		isFileoOperateDown = false;

		gmePanelFilesOperate.SetActive (false);

		gmeRunChemLab.SaveAsToFile();
	}
	//logo图片
	public void OnImageLogoDemoPointEnter() {
		gmeImageLogoDemo.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
	}
	public void OnImageLogoDemoPointExit() {
		// Alpha 0.7529412 (about 75%) dims the logo when the pointer leaves; entering restores
		// full opacity.
		gmeImageLogoDemo.GetComponent<Image> ().color = new Color (1, 1, 1, 0.7529412f);
	}
	public void OnImageLogoDemoPointClick () {
		Application.OpenURL("http://www.labvendor.example/Product/chemistry.html");
	}

	//设置按下
	public void OnShowSettingDown() {
		Lab3D.isMouseCtrlButton = true;
		isShowSettingDown = true;
	}

	//设置
	public void OnShowSettingClick() {
		if (!isModuleOpened) {
			return;
		}

		if (gmePanelSetting.activeSelf) {
			gmePanelSetting.SetActive (false);
		} else {
			gmePanelSetting.SetActive (true);
		}

		isShowSettingDown = false;
	}

	//设置面板关于按钮
	public void OnSettingClick() {
		//执行隐藏logo操作
		Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName);

		//弹出logo
		GameObject insObject = (GameObject)Instantiate (Resources.Load ("_CanvasLogo_"), new Vector3 (0, 0, 0), Quaternion.identity);

		GameObject gmeCanvasMain = GameObject.Find ("___RuntimeObj___");
		insObject.transform.SetParent (gmeCanvasMain.transform);

		insObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		Rect rCM = gmeCanvasMain.GetComponent<RectTransform>().rect;
		insObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-rCM.width / 2.0f, 0f);

		isShowSettingDown = false;
		gmePanelSetting.SetActive (false);
	}

	//设置面板显示切换QJX按钮
	public void OnShowQJXClick() {
		// Toggles the "CIFQJ" child if one exists; in every case the settings panel then closes.
		GameObject gmeCIFQJ = Lab3D.GetChildGameObjectByName(gameObject, "CIFQJ");

		if (gmeCIFQJ != null) {
			gmeCIFQJ.SetActive(!gmeCIFQJ.activeSelf);
		}

		isShowSettingDown = false;

		gmePanelSetting.SetActive(false);
	}
	//设置按下
	public void OnShowQJXDown() {
		// Sets the same flag as OnShowSettingDown, so pressing this button inside the settings
		// panel keeps Update from closing that panel on mouse-up.
		Lab3D.isMouseCtrlButton = true;
		isShowSettingDown = true;
	}
}
