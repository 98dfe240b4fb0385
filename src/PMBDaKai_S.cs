/*
 * On press, and only when no dialog is showing, this acts on the selected lab object. If its name
 * starts with "ShiJi" and isSongKaiIng is not yet set, it finds a child whose name starts with
 * "ChemicalText", adds an empty "daqi" child, detaches the text object, and sets isSongKaiIng.
 * That flag makes later presses skip this step. The menu is then hidden and the shared selection
 * flags are reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBDaKai_S : MonoBehaviour
{
    private GameObject gmeLeft;
    private GameObject gmeRight;

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void OnPointDown()
    {
        {
            if (Lab3D.isShowingDialog) { return; }

            LabObject labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);

            // Without the isSongKaiIng check, a second press would add another "daqi" child.
            if (labObj.name.StartsWith("ShiJi") && !labObj.isSongKaiIng)
            {
                GameObject gmeObjChemicalText = Lab3D.GetChildGameObjectStartsWith(labObj.gmeObj, "ChemicalText");
                if (gmeObjChemicalText != null)
                {
                    GameObject daqi = new GameObject("daqi");
                    daqi.transform.parent = labObj.gmeObj.transform;
                    {
                        // Setting parent to null moves the text object to the scene root while
                        // keeping its world position.
                        gmeObjChemicalText.transform.parent = null;
                    }
                    labObj.isSongKaiIng = true;
                }
            }

            //关闭百叶窗
            if (gameObject.transform.parent.name == "PanelLeftLab")
            {
                GameObject.Find("PanelLeftLab").SetActive(false);
            }
            else
            {
                GameObject.Find("PanelBtnLabLeftShell").SetActive(false);
            }

            {
                labObj.labMenu.isShowing = false;
            }
            {
                Lab3D.isMouseSelected = false;
            }
            {
                CameraMain_S.hitObjByMouse = null;
            }

            Lab3D.isMouseCtrlButton = true;
        }
    }
}
