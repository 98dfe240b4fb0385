/*
 * Makes one list entry in a scrollable UI behave as a button that can also scroll its list. Start
 * looks the object's name up in Chm_Chu_Labs and stores whether it is enabled, greying out and
 * making unclickable the entries that are not. OnEnter and OnExit apply and undo a hover effect,
 * while the drag handlers move the content holder of otherScript vertically with the pointer. A
 * click opens the entry only if it is enabled, no drag is running, and the press and release hit
 * the same object; it then records the name in Chm_Chu_Labs.currentScene and hands control back to
 * _CanvasHomeTongBu_S.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextTongBuShiYanName_S : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerClickHandler, IPointerDownHandler {

    public GameObject GmeCanvasHomeTongBu;
    /// <summary>
    /// Supplies the viewports, content holders, panel and arrow buttons that the drag and click
    /// handlers use.
    /// </summary>
    public _CanvasHomeTongBu_S otherScript;

    /// <summary>
    /// Stays false when no name in Chm_Chu_Labs.strUnityNO matches, which blocks hover effects and
    /// clicks for this entry.
    /// </summary>
    bool isLabEnable;
	//用于判断是否允许拖拽

	bool isDrag;
	
	/// <summary>
	/// Press and current pointer positions, both in the local space of the active viewport, so
	/// their difference is a distance in the content's space.
	/// </summary>
	Vector2 downPos;
	Vector2 movePos;
	
	/// <summary>
	/// Content holder's local y when the drag began; each drag frame offsets from it rather than
	/// adding to the current position.
	/// </summary>
	float startValue;

    /// <summary>
    /// The click handler also requires this flag.
    /// </summary>
    bool canLoadScene;
    //鼠标按下时选中的物体
    GameObject downGameObj;
    void Start() {

        isLabEnable = false;

        // Only the first matching entry is used. Disabled entries get darker text and lose
        // raycastTarget, so the Image stops receiving pointer events.
        if (_CanvasHomeTongBu_S._style == 1) {
            for (int i = 0; i < Chm_Chu_Labs.labCount; i++) {

                //判断添加到面板中的按钮的text
                if (this.name == Chm_Chu_Labs.strUnityNO[i]) {
                    isLabEnable = Chm_Chu_Labs.isDemo[i];
                    if (isLabEnable) {
                        Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("Text_NameNO")).
                            GetComponent<Text>().color = new Color(148.0f / 255.0f, 148.0f / 255.0f, 148.0f / 255.0f);
                    } else {
                        Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("Text_NameNO")).
                            GetComponent<Text>().color = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);
                        transform.GetComponent<Image>().raycastTarget = false;
                    }
                    return;
                }
            }
        } else if (_CanvasHomeTongBu_S._style == 0) {
            for (int i = 0; i < Chm_Chu_Labs.labCount; i++) {
                if (this.name == Chm_Chu_Labs.strUnityNO[i]) {
                    isLabEnable = Chm_Chu_Labs.isDemo[i];
                    // In style 0 an enabled entry keeps its prefab look, and only a disabled one
                    // gets the loaded sprite and the 0.6 grey tint.
                    if (isLabEnable) {
                        return;
                    }
                    Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("ImgLab")).
                        GetComponent<Image>().overrideSprite = Resources.Load("Image/strecthRoundCorners", (typeof(Sprite))) as Sprite;
                    Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("ImgLab")).
                        GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("RawImage")).
                        GetComponent<RawImage>().color = new Color(0.6f, 0.6f, 0.6f);
                    Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("Text_NameNO")).
                        GetComponent<Text>().color = new Color(0.6f, 0.6f, 0.6f);
                    this.gameObject.GetComponent<Image>().raycastTarget = false;
                    return;
                }
            }
        }
    }

    public void OnEnter() {
        // Set before the enabled check, so disabled entries still set it.
        canLoadScene = true;

        if (!isLabEnable) {
            return;
        }

        if (_CanvasHomeTongBu_S._style == 1) {

            Lab3D.GetChildGameObjectStartsWith(this.gameObject,("Text_NameNO")).GetComponent<Text>().color = Lab3D.colorOrange;
        } else if (_CanvasHomeTongBu_S._style == 0)
        {
            this.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            // Needs an Outline component on this object; OnExit turns it off again and resets the
            // scale.
            transform.GetComponent<Outline>().enabled = true;
        }
    }

    //鼠标移走回复原样
    public void OnExit() {
        if (!isLabEnable) {
            return;
        }

        if (_CanvasHomeTongBu_S._style == 1) {
            // Same grey as the enabled colour in Start, so leaving restores the idle look.
            Lab3D.GetChildGameObjectStartsWith(this.gameObject, ("Text_NameNO")).GetComponent<Text>().color = new Color(148.0f / 255.0f, 148.0f / 255.0f, 148.0f / 255.0f);
        } else if (_CanvasHomeTongBu_S._style == 0)
        {
            this.gameObject.transform.localScale = Vector3.one;
            transform.GetComponent<Outline>().enabled = false;
        }
    }

    public void OnClick() {
       
    }

    //拖拽开始的时候，设置物体为可拖拽状态
    public void OnBeginDrag(PointerEventData eventData) {
        if (CameraMain_S.IsChange) return;

        // Style 1 drags the list holder; every other style value drags the _Pic holder, matching
        // OnDrag.
        if (_CanvasHomeTongBu_S._style == 1) {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(otherScript.gmeViewPort.GetComponent<RectTransform>(),
                eventData.position, eventData.pressEventCamera, out downPos);
            startValue = otherScript.gmeContentItems.transform.localPosition.y;
        } else {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(otherScript.gmeViewPort_Pic.GetComponent<RectTransform>(),
                eventData.position, eventData.pressEventCamera, out downPos);
            startValue = otherScript.gmeContentItems_Pic.transform.localPosition.y;
        }
        isDrag = true;
    }

    //拖拽进行中
    public void OnDrag(PointerEventData eventData) {
        if (CameraMain_S.IsChange) return;

        if(_CanvasHomeTongBu_S._style == 1)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(otherScript.gmeViewPort.GetComponent<RectTransform>(),
                   eventData.position, eventData.pressEventCamera, out movePos);
            // New y = startValue - (downPos.y - movePos.y). With startValue 100, press at y 50 and
            // pointer now at 80, the holder moves to 130, following the pointer up by 30.
            otherScript.gmeContentItems.transform.localPosition = new Vector3(otherScript.gmeContentItems.transform.localPosition.x, startValue - (downPos.y - movePos.y), otherScript.gmeContentItems.transform.localPosition.z);
        }
        else
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(otherScript.gmeViewPort_Pic.GetComponent<RectTransform>(),
                 eventData.position, eventData.pressEventCamera, out movePos);
            otherScript.gmeContentItems_Pic.transform.localPosition = new Vector3(otherScript.gmeContentItems_Pic.transform.localPosition.x, startValue - (downPos.y - movePos.y), otherScript.gmeContentItems_Pic.transform.localPosition.z);
        }
    }

    //拖拽停止
    public void OnEndDrag(PointerEventData eventData) {
        isDrag = false;
    }

    //点击进入实验界面
    public void OnPointerClick(PointerEventData eventData) {
        // Comparing downGameObj stops a press on one object and release on another from counting
        // as a click.
        if (isLabEnable && !isDrag && canLoadScene && downGameObj == eventData.pointerCurrentRaycast.gameObject) {
            Chm_Chu_Labs.currentScene = transform.gameObject.name;
            if(_CanvasHomeTongBu_S._style == 1)
            {
                otherScript.gmePanelItems.SetActive(false);
                otherScript.RefreshNotes();
                otherScript.gmeArrowRight.GetComponent<Button>().interactable = true;
                otherScript.gmeArrowLeft.GetComponent<Button>().interactable = true;
            }
            else
            {
                otherScript.OnButtonRunDown();
            }
            // The scene index comes from the name just stored in currentScene.
            transform.root.GetComponent<_CanvasHomeTongBu_S>().ChangeL_R(Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene));
        }
        canLoadScene = true;
        
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Records the object under the pointer at press time for the same-object test in
        // OnPointerClick.
        downGameObj = eventData.pointerCurrentRaycast.gameObject;
    }
}
