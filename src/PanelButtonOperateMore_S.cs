using UnityEngine;

/// <summary>
/// Switches the selected chemical instrument's menu to show type 2 and hides the settings menu.
/// </summary>
public class PanelButtonOperateMore_S : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 鼠标抬起
    public void OnPointDown()
    {
        // The button is ignored while a dialog is open.
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        else
        {
            Lab3D.isMouseCtrlButton = true;
            LabObjectChem labObjectChem = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
            labObjectChem.labMenu.iShowType = 2;
            //设置配置菜单隐藏
            Lab3D.menuLabObject.labMenu.isShowing = false;
        }
    }
}
