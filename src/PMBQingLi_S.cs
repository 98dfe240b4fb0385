/*
 * Button handler that empties the chemical container of the last selected lab object and sets
 * isQingLi on the first of four known components it carries. It then hides the menu panel holding
 * the button and returns mouse control to the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBQingLi_S : MonoBehaviour
{
    public Sprite buttonQingLi;
    public Sprite buttonQingLi_Eng;
    Image image;

    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();

        // The sprite is chosen only once, in Start, from Lab3D.languageStr; later changes to
        // languageStr do not update the image.
        if ("" == Lab3D.languageStr)
        {
            image.sprite = buttonQingLi;
        }
        else
        {
            image.sprite = buttonQingLi_Eng;
        }
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog) return;

        LabObject labObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);

        // Objects whose name starts with CHM_YP_PREFIX_NAME skip the clearing step but still have
        // their menu closed below.
        if (!labObject.gmeObj.name.StartsWith(CHMConst.CHM_YP_PREFIX_NAME))
        {
            (labObject as LabObjectChem).chemContainer.ClearYP();

            // Only the first matching component, in the order checked here, gets isQingLi set.
            if (null != labObject.gmeObj.GetComponent<chm_YaoChi_S>()) labObject.gmeObj.GetComponent<chm_YaoChi_S>().isQingLi = true;
            else if (null != labObject.gmeObj.GetComponent<chm_gao_058_YaoChi>()) labObject.gmeObj.GetComponent<chm_gao_058_YaoChi>().isQingLi = true;
            else if (null != labObject.gmeObj.GetComponent<_BoLiBang_087>()) labObject.gmeObj.GetComponent<_BoLiBang_087>().isQingLi = true;
            else if (null != labObject.gmeObj.GetComponent<_BoLiBang_073>()) labObject.gmeObj.GetComponent<_BoLiBang_073>().isQingLi = true;
        }

        if (transform.gameObject.transform.parent.name == "PMB") GameObject.Find("PMB").SetActive(false);
        else
        {
            GameObject.Find("PMBInfosChmYp").SetActive(false);
        }

        labObject.labMenu.isShowing = false;
        
        Lab3D.isMouseSelected = false;
        Lab3D.isMouseCtrlButton = true;
        CameraMain_S.hitObjByMouse = null;
    }
}
