/*
 * Decides, each time ShowPopMenu is called, whether the shared pop-up menu panel is opened, moved
 * or hidden for lab objects on the "Player" layer. It first turns single-finger touch input into a
 * tap flag and a moved flag. It then raycasts from the pointer to record where on a player object
 * a press landed. Next it hides the panel when menus are globally disabled, or when mouseState 1
 * or 2 finds no auto-controlled player menu. Finally it runs a show-type 2 pass on mouseState 2 or
 * 3 or a tap, and falls back to a show-type 1 pass for a mouse-selected object; placement depends
 * on Is3D and IsVR. The touch fields, hitoffset and tmpPopMenuPosition keep their values between
 * calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Valve.VR;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using System.Runtime.CompilerServices;


public partial class CameraMain_S : MonoBehaviour {

    /// <summary>
    /// Returns early in three cases: menus are globally disabled, a touch that began over UI
    /// reaches the popup pass, or the popup pass handled a menu.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowPopMenu()
    {
        RaycastHit hit;
        // Set when the popup pass handles any player menu; it suppresses the PlayerControllers
        // fallback and the whole selection pass below.
        bool bIsHaveShowing = false;

        // Keeps the flat panel active while the VR panel is active, so the activeSelf checks
        // further down see the menu as open.
        if (IsVR && gmePanelPopMenu_VR.activeSelf)
        {
            gmePanelPopMenu.SetActive(true);
        }

        // Only a single-finger touch feeds tap detection. Any other count, including zero during
        // plain mouse use, goes to the else branch, which resets the timer and the moved flag.
        if (Input.touchCount == 1)
        {
            #region 处理移动端触击事件

            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // The start position lets the distance check below measure the drag. The tap flag
                // is cleared only when a new touch begins, so after a tap it stays true until the
                // next touch starts.
                vctTouchPosition = Input.GetTouch(0).position;
                is_LeftButtonUp_By_Touch = false;
                // A touch that starts on a UI element counts as a UI click: it cannot produce a
                // tap, and it makes the popup pass return early.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isFirstClickUI = true;
                }
                else
                {
                    isFirstClickUI = false;
                }
            }
            else
            {
                touch = Input.GetTouch(0);
                // A release counts as a tap only if it did not start on UI, the finger never moved
                // more than 10 pixels, and more than 0.5 s passed since fTouchTime was last reset.
                // fTouchTime is refreshed on every frame without a single touch, so the timer
                // effectively starts at touch-down. A finger down at 10.0 s and lifted at 10.3 s
                // is not a tap; lifted at 10.7 s it is.
                if (touch.phase == TouchPhase.Ended && !isFirstClickUI
                    && Time.realtimeSinceStartup - fTouchTime > 0.5 && !isTouchMoved)
                {
                    is_LeftButtonUp_By_Touch = true;
                    fTouchTime = Time.realtimeSinceStartup;
                }
            }

            // Checked on every frame of the touch; on the Began frame the distance is 0. Once the
            // finger strays more than 10 pixels, isTouchMoved stays true until the touch count
            // leaves 1, and the timer keeps restarting.
            float posDis = Vector2.Distance(vctTouchPosition, Input.GetTouch(0).position);
            if (posDis > 10.0f)
            {
                fTouchTime = Time.realtimeSinceStartup;
                isTouchMoved = true;
            }
            #endregion
        }
        else
        {
            // Restarting here makes the 0.5 s window above count from the last frame that had no
            // single touch.
            fTouchTime = Time.realtimeSinceStartup;
            isTouchMoved = false;
        }

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        LayerMask TutorialGuideLayer = 1 << LayerMask.NameToLayer("TutorialGuide");
        LayerMask ParticleLayer = 1 << LayerMask.NameToLayer("ParticleEffect");
        // Excludes the TutorialGuide and ParticleEffect layers from the ray, which reaches 100
        // units. If a layer name is unknown, NameToLayer returns -1, and C# masks the shift count
        // so that 1 << -1 equals 1 << 31.
        int mask = ~((int)TutorialGuideLayer | (int)ParticleLayer);
        if (Physics.Raycast(ray, out hit, 100, mask))//射线检测场景中的物体
        {
            foreach (GameObject go in Lab3D.Players)
            {
                if (go == null)
                    continue;
                if (hit.transform != go.transform)
                    continue;
                if (Lab3D.mouseState != 1 && Lab3D.mouseState != 2)
                    continue;
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    // Captured only on a left or right button press during mouseState 1 or 2. It
                    // is the hit point relative to the object's pivot: an object at (1,0,2) hit at
                    // (1.2,0.5,2) gives (0.2,0.5,0). The 3D placement below adds it back, so the
                    // menu appears where the object was pressed.
                    hitoffset = hit.point - go.transform.position;
                }
            }
        }

        // With menus globally disabled, an open panel is closed, menuLabObject is cleared and
        // every menu's isShowing flag is reset, so the next enabled pass takes the open branch
        // again. The method returns whether or not the panel was open.
        if (!Lab3D.isMenuEnable)
        {
            if (gmePanelPopMenu.activeSelf)
            {
                Lab3D.menuLabObject = null;
                gmePanelPopMenu.SetActive(false);
                if (IsVR)
                {
                    gmePanelPopMenu_VR.gameObject.SetActive(false);
                    gmePanelPopMenu_VR_2.gameObject.SetActive(false);
                }
                foreach (LabObject lab3d in Lab3D.labObjs)
                {
                    if (lab3d.labMenu == null)
                        continue;
                    lab3d.labMenu.isShowing = false;
                }
            }
            return;
        }

        // In mouseState 1 or 2, non-player menus are marked hidden. The panel stays open only if
        // some enabled player menu is auto-controlled.
        if (Lab3D.mouseState == 1 || Lab3D.mouseState == 2)
        {
            bool isPlayerMenuAuto = false;
            // Non-player objects always lose their showing state here. isPlayerMenuAuto ends up
            // true when any player object that has a menu is auto-controlled.
            foreach (LabObject lab3d in Lab3D.labObjs)
            {
                if (lab3d.labMenu == null)
                    continue;
                if (lab3d.gmeObj.layer != LayerMask.NameToLayer("Player"))
                {
                    lab3d.labMenu.isShowing = false;
                    continue;
                }
                isPlayerMenuAuto |= lab3d.isMenuEnable && lab3d.isMenuAutoControl;
            }

            if (!isPlayerMenuAuto && gmePanelPopMenu.activeSelf)
            {
                Lab3D.menuLabObject = null;
                gmePanelPopMenu.SetActive(false);
                if (IsVR)
                {
                    gmePanelPopMenu_VR.gameObject.SetActive(false);
                    gmePanelPopMenu_VR_2.gameObject.SetActive(false);
                }
            }
        }

        // The popup pass uses show type 2 and runs on mouseState 3 or 2 or on a touch tap, but
        // only when no modal level is open.
        if (Lab3D.mouseState == 3 || Lab3D.mouseState == 2 || is_LeftButtonUp_By_Touch)
        {
            if (Lab3D.iShowModalLevel == 0)
            {
                // Leaving here also skips the selection pass and the final VR move at the end of
                // the method.
                if (isFirstClickUI)
                    return;

                #region 对象菜单弹出

                // Candidates are top-level Players on the Player layer that have an enabled menu.
                // Every candidate is processed, so with several of them the last one sets the
                // panel's target object and position.
                foreach (GameObject go in Lab3D.Players)
                {
                    if (go == null)
                        continue;
                    if (go.layer != LayerMask.NameToLayer("Player"))
                        continue;
                    if (go.transform.parent != null)
                        continue;

                    LabObject labObj = Lab3D.FindLabObjectByGameObject(go);
                    if (labObj == null)
                        continue;
                    if (labObj.labMenu == null)
                        continue;
                    if (!labObj.isMenuEnable)
                        continue;

                    bIsHaveShowing = true;
                    // Switching a menu from another show type forces isShowing to false, so the
                    // open branch below rebinds and resizes the panel.
                    if (labObj.labMenu.iShowType != 2)
                    {
                        labObj.labMenu.iShowType = 2;
                        labObj.labMenu.isShowing = false;
                    }

                    // The open branch binds the panel to the object, resizes it, activates it and
                    // places it. Later calls only reposition the panel.
                    if (!labObj.labMenu.isShowing)
                    {
                        Lab3D.menuLabObject = labObj;
                        _PanelPopMenu_S panelPopMenu = gmePanelPopMenu.GetComponent<_PanelPopMenu_S>();
                        panelPopMenu.labObj = labObj;
                        panelPopMenu.ReSetRect();
                        gmePanelPopMenu.SetActive(true);
                        labObj.labMenu.isShowing = true;
                        if (Is3D)
                        {
                            // The object point, plus hitoffset and a 0.03 x nudge, is projected to
                            // screen through L_E. It is shifted by the world offset between L_E
                            // and L_UI, then unprojected through the L_UI camera at the same
                            // depth.
                            Vector3 vctWorld = L_E.WorldToScreenPoint(labObj.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                            Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                            Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                            Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                            gmePanelPopMenu.transform.position = vctUi;
                            // The scale is 0.6 × (UI camera to panel distance) / (UI camera to
                            // canvas distance), clamped to 0..0.8. A panel 2 units away with the
                            // canvas 3 away gives 0.4; a panel 5 away gives 1.0, which is clamped
                            // to 0.8.
                            float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                            gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                        }
                        else
                        {
                            // In 2D the panel opens 15 pixels right of the pointer.
                            // tmpPopMenuPosition keeps its screen offset from the object. A
                            // pointer at (400,300) and an object at screen (380,290) give a panel
                            // at (415,300) and an offset of (35,10), which later calls re-add so
                            // the panel follows the object.
                            gmePanelPopMenu.transform.position = Input.mousePosition + new Vector3(15, 0, 0);
                            tmpPopMenuPosition = gmePanelPopMenu.transform.position - cameraMain.WorldToScreenPoint(labObj.gmeObj.transform.position);
                        }
                    }
                    else if (Is3D)
                    {
                        Vector3 vctWorld = L_E.WorldToScreenPoint(labObj.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                        Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                        Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                        Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                        gmePanelPopMenu.transform.position = vctUi;
                        float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                        gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                    }
                    else
                    {
                        gmePanelPopMenu.transform.position = cameraMain.WorldToScreenPoint(labObj.gmeObj.transform.position) + tmpPopMenuPosition;
                    }

                    // In VR the flat panel stays active but is moved far off screen after each
                    // placement.
                    if (IsVR)
                    {
                        gmePanelPopMenu.transform.position = new Vector3(10000, 10000, 0);
                    }
                }

                // Fallback when no Player qualified. Each controller is mapped to its root object
                // with GetRootGameObjectFormChild(controller, 1). The same checks apply except the
                // parent test, and the open and reposition steps are the same.
                if (!bIsHaveShowing)
                {
                    foreach (GameObject controller in Lab3D.PlayerControllers)
                    {
                        if (controller.layer != LayerMask.NameToLayer("Player"))
                            continue;

                        LabObject labObj = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(controller, 1));
                        if (labObj == null)
                            continue;
                        if (labObj.labMenu == null)
                            continue;
                        if (!labObj.isMenuEnable)
                            continue;

                        bIsHaveShowing = true;
                        if (labObj.labMenu.iShowType != 2)
                        {
                            labObj.labMenu.iShowType = 2;
                            labObj.labMenu.isShowing = false;
                        }

                        if (!labObj.labMenu.isShowing)
                        {
                            Lab3D.menuLabObject = labObj;
                            _PanelPopMenu_S panelPopMenu = gmePanelPopMenu.GetComponent<_PanelPopMenu_S>();
                            panelPopMenu.labObj = labObj;
                            panelPopMenu.ReSetRect();
                            gmePanelPopMenu.SetActive(true);
                            labObj.labMenu.isShowing = true;
                            if (Is3D)
                            {
                                Vector3 vctWorld = L_E.WorldToScreenPoint(labObj.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                                Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                                Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                                Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                                gmePanelPopMenu.transform.position = vctUi;
                                float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                                gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                            }
                            else
                            {
                                gmePanelPopMenu.transform.position = Input.mousePosition + new Vector3(15, 0, 0);
                                tmpPopMenuPosition = gmePanelPopMenu.transform.position - cameraMain.WorldToScreenPoint(labObj.gmeObj.transform.position);
                            }
                        }
                        else if (Is3D)
                        {
                            Vector3 vctWorld = L_E.WorldToScreenPoint(labObj.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                            Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                            Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                            Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                            gmePanelPopMenu.transform.position = vctUi;
                            float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                            gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                        }
                        else
                        {
                            gmePanelPopMenu.transform.position = cameraMain.WorldToScreenPoint(labObj.gmeObj.transform.position) + tmpPopMenuPosition;
                        }

                        if (IsVR)
                        {
                            gmePanelPopMenu.transform.position = new Vector3(10000, 10000, 0);
                        }
                    }
                }
                #endregion
            }
        }

        // Once a popup menu was handled, the selection pass and the final VR move are skipped; the
        // VR move already happened inside the pass.
        if (bIsHaveShowing)
            return;

        // The selection pass uses show type 1. It walks labObjs directly and handles every enabled
        // player menu while an object is mouse-selected and no modal level is open.
        if (Lab3D.iShowModalLevel == 0 && Lab3D.isMouseSelected)
        {
            foreach (LabObject lab3d in Lab3D.labObjs)
            {
                if (lab3d.gmeObj.layer != LayerMask.NameToLayer("Player"))
                    continue;
                if (lab3d.labMenu == null)
                    continue;
                if (!lab3d.isMenuEnable)
                    continue;

                if (lab3d.labMenu.iShowType != 1)
                {
                    lab3d.labMenu.iShowType = 1;
                    lab3d.labMenu.isShowing = false;
                }

                // Set only in the 2D reposition branch; the VR block below reads it to decide
                // whether to resize the VR canvases.
                bool isMenuOverflow = false;
                if (!lab3d.labMenu.isShowing)
                {
                    Lab3D.menuLabObject = lab3d;
                    _PanelPopMenu_S panelPopMenu = gmePanelPopMenu.GetComponent<_PanelPopMenu_S>();
                    panelPopMenu.labObj = lab3d;
                    panelPopMenu.ReSetRect();
                    gmePanelPopMenu.SetActive(true);
                    lab3d.labMenu.isShowing = true;
                    if (Is3D)
                    {
                        Vector3 vctWorld = L_E.WorldToScreenPoint(lab3d.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                        Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                        Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                        Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                        gmePanelPopMenu.transform.position = vctUi;
                        float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                        gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                    }
                    else
                    {
                        gmePanelPopMenu.transform.position = Input.mousePosition + new Vector3(15, 0, 0);
                        tmpPopMenuPosition = gmePanelPopMenu.transform.position - cameraMain.WorldToScreenPoint(lab3d.gmeObj.transform.position);
                    }
                }
                else if (Is3D)
                {
                    Vector3 vctWorld = L_E.WorldToScreenPoint(lab3d.gmeObj.transform.position + hitoffset + new Vector3(0.03f, 0, 0));
                    Vector3 vctVrUi = L_E.transform.position - L_UI.transform.position;
                    Vector3 vctWorld2UiPos = vctWorld - vctVrUi;
                    Vector3 vctUi = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(vctWorld2UiPos.x, vctWorld2UiPos.y, vctWorld.z));
                    gmePanelPopMenu.transform.position = vctUi;
                    float scale = Mathf.Clamp(0.6f * Vector3.Distance(L_UI.transform.position, gmePanelPopMenu.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position), 0.0f, 0.8f);
                    gmePanelPopMenu.transform.localScale = new Vector3(scale, scale, 1f);
                }
                else
                {
                    // Counts the enabled entries among the first iCount menu states. If they
                    // outnumber the panel's children (5 enabled against 4 children, say), the
                    // panel is rebound and resized with ReSetRect before it is repositioned.
                    int numMenu = 0;
                    for (int i = 0; i < lab3d.labMenu.iCount; i++)
                    {
                        if (lab3d.labMenu.iMenuState[i] == LabMenu.MENU_STATE_ENABLE)
                            numMenu++;
                    }
                    isMenuOverflow = numMenu > gmePanelPopMenu.transform.childCount;
                    if (isMenuOverflow)
                    {
                        _PanelPopMenu_S panelPopMenu = gmePanelPopMenu.GetComponent<_PanelPopMenu_S>();
                        panelPopMenu.labObj = lab3d;
                        panelPopMenu.ReSetRect();
                    }
                    gmePanelPopMenu.transform.position = cameraMain.WorldToScreenPoint(lab3d.gmeObj.transform.position) + tmpPopMenuPosition;
                }

                if (IsVR)
                {
                    gmePanelPopMenu.transform.position = new Vector3(10000, 10000, 0);
                    if (isMenuOverflow)
                    {
                        gmePanelPopMenu_VR.GetComponent<Canvas3Script>().Rerect();
                        gmePanelPopMenu_VR_2.GetComponent<Canvas3Script>().Rerect();
                    }
                }
            }
        }

        // Final off-screen move for VR, reached only when no popup menu was handled.
        if (IsVR)
        {
            gmePanelPopMenu.transform.position = new Vector3(10000, 10000, 0);
        }
    }
}
