/*
 * Deletes the lab object that was selected last when its menu's delete button is pressed, unless a
 * dialog is showing. It then hides whichever menu layer holds the button and clears the shared
 * selection state in Lab3D and CameraMain_S.
 */
using UnityEngine;

public class PanelButtonDelete_S : MonoBehaviour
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
    public void OnButtonDeleteDown()
    {
        //域初始化
        LabObject labObject;
            
        if(Lab3D.isShowingDialog)
        {
            return;
        }
        else
        {
            //查找最近选择的LabObject
            labObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);
            if(labObject != null)
            {
                Lab3D.DeleteLabObject(Lab3D.lastSelectedGmeObjName);
            }
            //设置配置菜单隐藏
            if (gameObject.transform.parent.name == "实验仪器第一层")
            {
                GameObject.Find("实验仪器第一层").SetActive(false);
            }
            else
            {
                GameObject.Find("实验仪器第二层").SetActive(false);
            }
            // The reference is fetched before DeleteLabObject runs, so it can still be used here
            // to clear that object's menu flag.
            if (labObject != null)
            {
                labObject.labMenu.isShowing = false;
            }
            Lab3D.isMouseSelected = false;
            //清空
            CameraMain_S.hitObjByMouse = null;
            Lab3D.isMouseCtrlButton = true;
        }
    }
}
