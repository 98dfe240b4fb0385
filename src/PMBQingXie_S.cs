/*
 * Button handler that closes the object menu for the last selected lab object. It hides the menu
 * panel holding the button, forgets the remembered selection, moves the object back to the Default
 * layer and returns mouse control to the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PMBQingXie_S : MonoBehaviour
{    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog) return;

        LabObject labObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);        
        
        if (Lab3D.GetChildGameObjectStartsWith(labObject.gmeObj, CHMConst.CHM_YP_PREFIX_NAME) != null)
        {
            LabObjectChem labObjectChem = Lab3D.FindLabObjectByGameObject(Lab3D.GetChildGameObjectStartsWith(labObject.gmeObj, CHMConst.CHM_YP_PREFIX_NAME)) as LabObjectChem;
            if (labObjectChem != null)
            {
                float list = labObjectChem.chemContainer.all_yeti_tiji;
            }
        }

        if (transform.gameObject.transform.parent.name == "PMBInfos") GameObject.Find("PMBInfos").SetActive(false);
        else
        {
            GameObject.Find("PMBInfosChmYp").SetActive(false);
        }

        // After this, lookups by lastSelectedGmeObjName no longer find this object; labObject is
        // already held locally, so the steps below still reach it.
        Lab3D.lastSelectedGmeObjName = ""; 
            
        labObject.labMenu.isShowing = false;
        labObject.gmeObj.layer = LayerMask.NameToLayer("Default");
        
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseCtrlButton = true;
    }
}
