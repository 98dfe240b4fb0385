/*
 * Handles pointer-driven UI actions for the main camera and switches between 2D, 3D and VR
 * display. A press on a sub-panel button is tested against each visible button's world rectangle.
 * On a hit it resets players and controllers to the Default layer, clears player-control
 * selection, raises the creation flags and reparents the button to the main canvas, storing its
 * offset from the mouse. Other handlers slide the bottom panel in or out, toggle a test wall, and
 * drag a control panel while clamping it inside the canvas. UpdateShowModel reads Lab3D.showModel
 * and uses Is3D and IsVR as guards, so a mode that is already active only refreshes the LED
 * display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using static LabQJX;
using DG.Tweening;

// 相机main
public partial class CameraMain_S : MonoBehaviour {

    // QJX系列按钮按下方法
    public void OnPanelQJXButtonsMouseDown()
    {
        // No button reacts to the press while any modal level is above zero.
        if (Lab3D.iShowModalLevel > 0) {return;} // 有模态窗口显示时不响应
        Lab3D.isMouseCtrlButton = true;
        // One corner buffer is reused for every button; GetWorldCorners overwrites all four
        // entries each time.
        Vector3[] v3 = new Vector3[4];
        foreach (QJXButton btn in Lab3D.labQJX.buttons)
        {
            if (btn.subPanelQJX == Lab3D.labQJX.currentSubPanelQJX && btn.Count != 0 && btn.type != -1)
            {
                // GameObject.Find only returns active objects, so the named button must exist and
                // be active in the scene.
                GameObject btnObj = GameObject.Find(btn.gmeObjBtnName);
                RectTransform rtTransform = btnObj.GetComponent<RectTransform>();
                rtTransform.GetWorldCorners(v3);
                // 0----左下
                // 1----左上
                // 2----右上
                // 3----右下
                float minX = v3[0].x, maxX = v3[2].x, maxY = v3[2].y, minY = v3[0].y;
                // The test is inclusive on every edge; with corners (100,50) and (180,90), a mouse
                // at (180,70) counts as a hit.
                if(Input.mousePosition.x >= minX && Input.mousePosition.x <= maxX
                    && Input.mousePosition.y >= minY && Input.mousePosition.y <= maxY)
                {
                    foreach (GameObject item in Lab3D.Players)
                    {
                        // Entries may be null, for example after their objects were destroyed, so
                        // they are skipped rather than dereferenced.
                        if (item != null)
                        {
                            item.layer = LayerMask.NameToLayer("Default"); // 设置"默认层"
                        }
                    }
                    foreach (GameObject item in Lab3D.PlayerControllers)
                    {
                        if (item != null) {item.layer = LayerMask.NameToLayer("Default");} // 设置"默认层"
                    }
                    // 清除所有"player受控选定状态"
                    foreach (LabObject lbOjb in Lab3D.labObjs)
                    {
                        lbOjb.isPlayerControlSelected = false;
                    }

                    // Marks both this button and the camera-wide state as being in a create drag.
                    btn.isCreating = true;
                    isGloabCreating = true;

                    // 将按钮（"加球""加墙"）的"父物体"置为Canvas
                    btnObj.transform.SetParent(gme_CanvasMain.transform);
                    // 求面板控件与鼠标之间的"相对位置差值"
                    relativeX = btnObj.transform.position.x - Input.mousePosition.x;
                    // Because offset = button − mouse, mouse + offset gives back the button's
                    // current spot; button (300,200) and mouse (310,195) give (-10, 5).
                    relativeY = btnObj.transform.position.y - Input.mousePosition.y;

                    // Only the first button hit is handled, so overlapping buttons cannot both
                    // start creating.
                    return;
                }
            }
        }
    }
    // 手动控制显示按钮按下方法
    public void OnImagePBManualControlShowDown()
    {
        // This handler and the one below swap the y offsets 37 and -100 between the hide button
        // and the bottom panel.
        isPanelBottomShowed = true;
        GameObject gme2 = GameObject.Find("ImagePBControlHide");
        GameObject gmePanelBottom = GameObject.Find("PanelBottom"); // 获取底部面板
        gme2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, -100);
        gmePanelBottom.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 37);
        Lab3D.isMouseCtrlButton = true;
        Debug.Log("正在开启VR模式");
    }
    // 手动控制显示按钮松开方法
    public void OnImagePBManualControlHideDown()
    {
        isPanelBottomShowed = false;
        GameObject gme2 = GameObject.Find("ImagePBControlHide");
        GameObject gmePanelBottom = GameObject.Find("PanelBottom"); // 获取底部面板
        gme2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 37);
        gmePanelBottom.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, -100);
        Lab3D.isMouseCtrlButton = true;
    }

    // button测试按下方法
    public void OnButtonTestClick()
    {
        // 先试着通过Name和SelfCtrlID找到LabObject
        LabObject labObj = Lab3D.FindLabObjectByNameSW("Wall_0"); // name

        // The test button toggles a wall: it removes "Wall_0" if present, otherwise spawns a new
        // one.
        if (labObj != null) // 墙存在时：删除连线并删除墙
        {
            // Links are cleared before the wall goes, then rebuilt for the remaining objects at
            // the end.
            Lab3D.RemoveAllLinkeds(); // 删除所有连线
            // 将选中labObj的tag设为"deleted"
            labObj.gmeObj.tag = "deleted";
            Destroy(labObj.gmeObj);
            Lab3D.labObjs.Remove(labObj);
        }
        else // 墙不存在时：新建一面预制墙
        {
            // The spawned wall is not added to Lab3D.labObjs here.
            Instantiate(Resources.Load("preGme"), new Vector3(0, -0.0004f, 0), Quaternion.identity);
        }

        // 重新建立连接（即生成线条）
        Lab3D.UpdatePlayerAndPlayerControl();
        // Every remaining object gets its links rebuilt, since all were removed above.
        foreach (LabObject lbOjb in Lab3D.labObjs) {Lab3D.UpdateLinkTos(lbOjb);}
    }

    // 面板"控制面板"的拖拽事件
    public void OnPanelControlMove()
    {
        // Nothing is dragged when no panel is recorded.
        if (Lab3D.gmePanelControlDown == null) {return;}
        _PanelShowModal_S panelShowModal = Lab3D.gmePanelControlDown.GetComponent<_PanelShowModal_S>();
        // A panel without _PanelShowModal_S is always draggable; one whose level is below the
        // current modal level is blocked.
        if (panelShowModal != null && panelShowModal.iShowModalLevel < Lab3D.iShowModalLevel) // 被更上层的"模态窗口"遮挡时，不进行拖拽相关操作
        {
            return;
        }

        RectTransform rt = Lab3D.gmePanelControlDown.GetComponent<RectTransform>();

        // Scaled size, so the clamp below accounts for the panel's local scale.
        float width = rt.rect.width * rt.localScale.x, height = rt.rect.height * rt.localScale.y;

        // 根据鼠标去向进行拖动
        float deltaX = Input.mousePosition.x - Lab3D.mouseX;
        float deltaY = Input.mousePosition.y - Lab3D.mouseY;
        // Moves of at most 1 pixel on both axes skip the translation, but the clamping below still
        // runs.
        if (Mathf.Abs(deltaX) > 1 || Mathf.Abs(deltaY) > 1)
        {
            Vector3 mouseDelta = new Vector3(deltaX, deltaY, 0); // 记录鼠标的"偏移量大小"
            if (Is3D || IsVR)
            {
                // 屏幕与Canvas在x方向的比例
                float rateScreenToCanvasX = Screen.width / gmeCanvas.GetComponent<RectTransform>().rect.width;
                // 屏幕与Canvas在y方向的比例
                float rateScreenToCanvasY = Screen.height / gmeCanvas.GetComponent<RectTransform>().rect.height;

                // Converts pixels through the screen-to-canvas ratio; with screen and canvas both
                // 1920 wide the ratio is 1, so deltaX 100 moves by 100 × 0.0035 = 0.35.
                rt.Translate(new Vector3(deltaX / (rateScreenToCanvasX / 0.0035f), deltaY / (rateScreenToCanvasY / 0.0035f), 0));
            } else
            {
                rt.Translate(mouseDelta); // (因为Canvas的缘故，才会这么做)
            }
        }

        // 限制目标面板相对于"Canvas"的"左右"坐标
        if (rt.anchoredPosition.x > -width / 2 - 1) // 右
        {
            rt.anchoredPosition = new Vector2(-width / 2 - 1, rt.anchoredPosition.y);
        } else if (rt.anchoredPosition.x < -gmeCanvas.GetComponent<RectTransform>().rect.width + width / 2 + 1) // 左
        {
            rt.anchoredPosition = new Vector2(-gmeCanvas.GetComponent<RectTransform>().rect.width + width / 2 + 1, rt.anchoredPosition.y);
        }
        // 限制目标面板相对于"Canvas"的"上下"坐标
        if (rt.anchoredPosition.y > (gmeCanvas.GetComponent<RectTransform>().rect.height - height) / 2) // 上 (Canvas的位置相对于自身坐标系可不是一个点)
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, (gmeCanvas.GetComponent<RectTransform>().rect.height - height) / 2);
        } else if (rt.anchoredPosition.y < (-gmeCanvas.GetComponent<RectTransform>().rect.height + height) / 2) // 下
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, (-gmeCanvas.GetComponent<RectTransform>().rect.height + height) / 2);
        }
    }

    // 生成3D文字
    public GameObject Instantiate3DText()
    {
        // The prefab path ends with Lab3D.str3DText; the object spawns at (0, 0.1, 0) with this
        // camera's rotation, and the as-cast yields null if the asset is not a GameObject.
        return Instantiate(Resources.Load("Prefabs/LabGirl/Emotion/3DText/" + Lab3D.str3DText)
            , new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
    }

    // 显示模式相关变化
    public void UpdateShowModel()
    {
        // 普通模式
        if (Lab3D.showModel == "2D")
        {
            if (Mouse3D) {Mouse3D.SetActive(false);}
            // Is3D and IsVR are not cleared here, so the LED switches to 2D only while one of them
            // is still set.
            if (!Is3D && !IsVR) {return;}
            NowShowModel = "2D";
            ChangeLEDShow(NowShowModel);
        }

        // 3D模式
        if (Lab3D.showModel == "3D")
        {
            if (Mouse3D) {Mouse3D.SetActive(true);}
            // Already in 3D, only the LED display is refreshed.
            if (Is3D)
            {
                NowShowModel = "3D";
                ChangeLEDShow(NowShowModel);
            }
            else
            {
                if (Lab3D.typeOf3D == "normal3D")
                {
                    N3D();
                    Screen.SetResolution(1600, 900, true);
                }
                else if (Lab3D.typeOf3D == "all3D")
                {
                    All3DChange(Lab3D.typeOf3D);
                    Screen.SetResolution(1600, 900, true);
                    Cursor.visible = false;
                }
                else if (Lab3D.typeOf3D == "desktop2") // 需要两块显示器
                {
                    // With fewer than two displays this returns before NowShowModel and Is3D are
                    // set.
                    if (Display.displays.Length < 2) {return;}
                    All3DChange(Lab3D.typeOf3D);
                    if (!Is3D) {Display.displays[1].Activate();}
                    Screen.SetResolution(Display.displays[1].renderingWidth, Display.displays[1].renderingHeight, true);
                }
                else if (Lab3D.typeOf3D == "desktop3") // 需要三块显示器
                {
                    // With fewer than three displays this returns before NowShowModel and Is3D are
                    // set.
                    if (Display.displays.Length < 3) {return;}
                    All3DChange(Lab3D.typeOf3D);
                    if (!Is3D) {Display.displays[1].Activate();}
                    Display.displays[2].Activate();
                    Screen.SetResolution(Display.displays[1].renderingWidth, Display.displays[1].renderingHeight, true);
                }
                NowShowModel = "3D";
                ChangeLEDShow(NowShowModel);
                // Set last, so the next call to UpdateShowModel takes the refresh-only branch
                // above.
                Is3D = true;
            }
        }

        // VR模式
        if (Lab3D.showModel == "VR")
        {
            if (Mouse3D) {Mouse3D.SetActive(false);}
            // Already in VR, only the LED display is refreshed.
            if (IsVR)
            {
                NowShowModel = "VR";
                ChangeLEDShow(NowShowModel);
                return;
            }
            // 使得主相机上listener组件无效化（在"左右眼"多个listener同时起效会出现奇怪的噪音）
            if (gmeCameraMain != null && gmeCameraMain.GetComponent<AudioListener>() != null)
            {
                gmeCameraMain.GetComponent<AudioListener>().enabled = false; // 相机中的"AudioListener"无效化
            }
            // The coroutine runs up to its first yield now and continues in later frames, while
            // ChangeUI and the flags below run immediately.
            if (GameObject.Find("Canvas") == null)
            {
                StartCoroutine(ChangeVRSDK("fullVR"));
            }
            ChangeUI();
            NowShowModel = "VR";
            // Later calls in VR mode take the refresh-only branch above.
            IsVR = true;
        }
    }
}
