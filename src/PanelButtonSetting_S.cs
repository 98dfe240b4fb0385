/*
 * Opens a settings dialog when the settings button is pressed, reusing one already under the
 * chosen canvas or loading it from Resources. If an object was selected last, it opens the dialog
 * named by Lab3D.menuLabObject.settingDialogName, hides the menu layer holding the button and
 * clears the selection. Otherwise it opens the general _Setting_DraggableWindow and returns.
 * Nothing happens while Lab3D.isShowingDialog is set.
 */
using UnityEngine;

public class PanelButtonSetting_S : MonoBehaviour
{
    // 鼠标抬起
    public void OnButtonSettingDown()
    {
        GameObject gmeSetting;
        GameObject gmeSettingCanvas;
        string settingName;
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        // The two lab models checked below have their own canvas; any other model opens the dialog
        // on the form canvas, where the lab's message boxes open too.
        gmeSettingCanvas = GameObject.Find("CanvasForm");
        if(Lab3D.LabModel == "检电器")
        {
            gmeSettingCanvas = GameObject.Find("_GUI2D/INFO_DianZhong");
        }
        if(Lab3D.LabModel == "验电器")
        {
            gmeSettingCanvas = GameObject.Find("_GUI2D/INFO_YanDraw"); 
        }
        if (Lab3D.lastSelectedGmeObjName != null)
        {
            // Keeps the text after the last slash of the resource path, so "Prefabs/UI/Foo" gives
            // "Foo". With no slash, LastIndexOf returns -1, the start becomes 0 and the whole path
            // is kept.
            settingName = Lab3D.menuLabObject.settingDialogName.Substring(Lab3D.menuLabObject.settingDialogName.LastIndexOf("/") + 1,
                Lab3D.menuLabObject.settingDialogName.Length - Lab3D.menuLabObject.settingDialogName.LastIndexOf("/")-1);
            // Unity names instances with a "(Clone)" suffix, so a prefix match finds a dialog
            // already opened from this prefab and reuses it.
            gmeSetting = Lab3D.GetChildGameObjectStartsWith(gmeSettingCanvas, settingName);
            if (gmeSetting == null)
            {
                gmeSetting = Instantiate(Resources.Load(Lab3D.menuLabObject.settingDialogName), Vector3.zero, Quaternion.identity) as GameObject;
                gmeSetting.transform.SetParent(gmeSettingCanvas.transform);
                gmeSetting.transform.localScale = new Vector3(1, 1, 1);
                // In 2D the dialog is centred in screen pixels. In 3D or VR it is placed at the
                // canvas position, with z set to 0 in both world and local space. Any other
                // showModel keeps the position given by Instantiate and SetParent.
                if (Lab3D.showModel == "2D")
                {
                    gmeSetting.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                }
                else if (Lab3D.showModel == "3D" || Lab3D.showModel == "VR")
                {
                    gmeSetting.transform.position = new Vector3(gmeSettingCanvas.transform.position.x, gmeSettingCanvas.transform.position.y, 0);
                    gmeSetting.transform.localPosition = new Vector3(gmeSetting.transform.localPosition.x, gmeSetting.transform.localPosition.y, 0);
                }
            }
            LabObject lastLabObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);
            //设置配置菜单隐藏
            if (gameObject.transform.parent.name == "实验仪器第一层")
            {
                GameObject.Find("实验仪器第一层").SetActive(false);
            }
            else
            {
                GameObject.Find("实验仪器第二层").SetActive(false);
            }
            lastLabObject.labMenu.isShowing = false;
            Lab3D.isMouseSelected = false;
            //清空
            CameraMain_S.hitObjByMouse = null;
        }
        else
        {
            // With nothing selected, the general settings window goes through the same
            // reuse-or-create and placement steps.
            gmeSetting = Lab3D.GetChildGameObjectStartsWith(gmeSettingCanvas, "_Setting_DraggableWindow");
            if (gmeSetting == null)
            {
                gmeSetting = Instantiate(Resources.Load("Prefabs/GameUIPrefab/_Setting_DraggableWindow"), Vector3.zero, Quaternion.identity) as GameObject;
                gmeSetting.transform.SetParent(gmeSettingCanvas.transform);
                gmeSetting.transform.localScale = new Vector3(1, 1, 1);
                if (Lab3D.showModel == "2D")
                {
                    gmeSetting.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                }
                else if (Lab3D.showModel == "3D" || Lab3D.showModel == "VR")
                {
                    gmeSetting.transform.position = new Vector3(gmeSettingCanvas.transform.position.x, gmeSettingCanvas.transform.position.y, 0);
                    gmeSetting.transform.localPosition = new Vector3(gmeSetting.transform.localPosition.x, gmeSetting.transform.localPosition.y, 0);
                }
            }
            return;
        }
        // Only reached on the selected-object path, since the other branch returns first.
        Lab3D.isMouseCtrlButton = true;

    }
}
