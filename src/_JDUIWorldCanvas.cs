/*
 * Pops a world-space canvas open beside its parent object and closes it again. It starts hidden at
 * zero scale; opening grows it to 1.2 times its stored scale and eases back down to that scale,
 * while closing shrinks it to zero. Update picks the raycaster and view transform for the camera
 * mode, then moves between closed, opening, opened and closing from Lab3D's mouse state and the
 * parent's layer. LateUpdate keeps the panel at a fixed distance along the camera's right axis,
 * turned like the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class _JDUIWorldCanvas : MonoBehaviour {

	private _JDUICanvasRayCast curRayCast;
	private GraphicRaycaster graphicRaycaster;
	private WorldCanvasRaycast worldCanvasRaycast;
	private Canvas canvas;
	private Transform mainCamera;
	private bool isOpened;
	private bool isOpening;
	private bool isClosed;
	private bool isClosing;
	private bool isTouchMax;

	private bool isClicked;
	private float maxScale;
	private float lerpSpeed;
	private float offsetScale;
	private Vector3 localScale;
	private Vector3 offsetWorld;
	private Vector3 beforeClickPos;
	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.transform;
		canvas = GetComponent<Canvas>();
		canvas.enabled = true;
		if (GetComponent<GraphicRaycaster> () == null) {
			gameObject.AddComponent<GraphicRaycaster> ();
		}
		graphicRaycaster = GetComponent<GraphicRaycaster>();
		if (GetComponent<WorldCanvasRaycast> () == null) {	
			gameObject.AddComponent<WorldCanvasRaycast> ();
		}
		worldCanvasRaycast = GetComponent<WorldCanvasRaycast>();
		worldCanvasRaycast.enabled=false;

		localScale = transform.localScale;
		transform.localScale = Vector3.zero;
		maxScale = 1.2f;
		// The snap threshold and the Lerp factor both scale with the stored X scale. For 0.01 they
		// are 0.00004 and 0.08, so each frame covers 8% of the remaining gap. From 0.125 up, the
		// clamped factor is 1 and the scale jumps at once.
		offsetScale = localScale.x/250;
		lerpSpeed = localScale.x*8;
		isClosed = true;
		isClosing = isOpening = isOpened = false;
		offsetWorld = transform.position - transform.parent.position;

	}
	
	// Update is called once per frame
	void Update () {
		//先给可能的相机做一次射线绑定
		if (CameraMain_S.IsChange) {
			SelectRayCast (_JDUICanvasRayCast.World);
			mainCamera = ShowLine.VR_Head.transform;
		}else{
			SelectRayCast (_JDUICanvasRayCast.Graphic);
			mainCamera = Camera.main.transform;
		}

		if (Lab3D.mouseState == (int)MouseState.Up) {
			// A mouse Up with the parent off layer 8 closes an open panel. On layer 8 it opens a
			// closed panel at once in VR mode, and otherwise arms isClicked for the next Down.
			if (transform.parent.gameObject.layer != 8) {
				if (isOpened) {
					isClosing = true;
					isClosed = isOpened = isOpening = isTouchMax = false;
				}
			}else{
				if (CameraMain_S.IsChange && isClosed) {
					isOpening = true;
					isClosing = isClosed = isOpened = false;
				}
				isClicked = true;
			}
		}else if (Lab3D.mouseState == (int)MouseState.Down) {
			// Outside VR mode, a Down opens the panel only if the last Up armed isClicked and the
			// parent has not moved since the previous Down, so moving the parent between clicks
			// does not open it.
			if (!CameraMain_S.IsChange && beforeClickPos == transform.parent.position && isClicked && isClosed) {
				isOpening = true;
				isClosing = isClosed = isOpened = false;
			}
			isClicked = false;
			beforeClickPos = transform.parent.position;
		}
		//打开
		if (isOpening) {
			OpenWorldCanvasAnimation ();
			return;
		}
		//关闭
		if (isClosing) {
			CloseWorldCanvasAnimation ();
		}

	}
	void LateUpdate(){
		//确保位置在摄像机前方
		transform.position = transform.parent.position + offsetWorld.magnitude*mainCamera.right;
		transform.rotation = mainCamera.rotation;

	}

	/// <summary>
	/// 世界射线或者GramphicCanvas射线
	/// </summary>
	/// <param name="rayCast">Ray cast.</param>
	void SelectRayCast(_JDUICanvasRayCast rayCast){
		if (rayCast == curRayCast)
			return;
		curRayCast = rayCast; 
		DisPoseCanvasRayCast ();
	}
	/// <summary>
	/// 根据当前射线类型启用对应的射线组件
	/// </summary>
	void DisPoseCanvasRayCast(){
		if (curRayCast == _JDUICanvasRayCast.Graphic) {
			GetComponent<Canvas>().worldCamera = null;
			graphicRaycaster.enabled = true;	
			worldCanvasRaycast.enabled = false;
		} else if (curRayCast == _JDUICanvasRayCast.World) {
			graphicRaycaster.enabled = false;
			worldCanvasRaycast.enabled = true;
		}
	}
	/// <summary>
	/// 打开动画
	/// </summary>
	void OpenWorldCanvasAnimation(){
		if (!isTouchMax) {//未达到最大值
			transform.localScale = Vector3.one*Mathf.Lerp(transform.localScale.x,localScale.x * maxScale,lerpSpeed);
			// Lerp only approaches the target, so the scale snaps to it once it is within
			// offsetScale.
			if(Mathf.Abs(transform.localScale.x - localScale.x*maxScale)< offsetScale){
				transform.localScale = localScale*maxScale;
				isTouchMax = true;
			}
		} else {//达到了
			transform.localScale = Vector3.one*Mathf.Lerp(transform.localScale.x,localScale.x,lerpSpeed);
			if(Mathf.Abs(transform.localScale.x - localScale.x) <offsetScale){
				isOpening = false;
				isOpened = true;
				transform.localScale = localScale;
			}
		}
	}

	void CloseWorldCanvasAnimation(){
		transform.localScale = Vector3.one*Mathf.Lerp(transform.localScale.x,0,lerpSpeed);
		if(Mathf.Abs(transform.localScale.x - 0) <offsetScale){
			transform.localScale = Vector3.zero;
			isClosing = false;
			isClosed = true;
		}
	}
}
