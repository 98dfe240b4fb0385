/*
 * Four button handlers that write a preset value into intDates[0] of the last selected chemistry
 * object, clear isTalmeRel, raise isForceDeg and request a full redraw through isReDrawAll, then
 * close the PMBInfos panel. The handlers differ only in the value written (0, -45, -95, 180), and
 * OnPointDown180 also sets isDaoZhi.
 */
using UnityEngine;

public class PMBShiGuanDeg : MonoBehaviour
{  
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointDown0()
    {
        LabObjectChem obj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        
        LabRongQi labRongQi = obj.labRongQi;
        labRongQi.isTalmeRel = false;
        // Since isTalmeRel was just set false, isForceDeg always ends up true here.
        labRongQi.isForceDeg = !labRongQi.isTalmeRel;
        // Written after both flags are set; the value matches the method name's suffix.
        obj.intDates[0] = 0;
        obj.labRongQi.isReDrawAll = true;
        Lab3D.isMouseCtrlButton = true;
        // GameObject.Find returns only active objects, so the panel is found because it is still
        // shown when its own button is clicked.
        GameObject.Find("PMBInfos").SetActive(false);
        obj.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
    }

    public void OnPointDown45()
    {
        LabObjectChem obj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;

        LabRongQi labRongQi = obj.labRongQi;
        labRongQi.isTalmeRel = false;
        labRongQi.isForceDeg = !labRongQi.isTalmeRel;
        // Negative counterpart of the 45 in the method name.
        obj.intDates[0] = -45;
        obj.labRongQi.isReDrawAll = true;
        Lab3D.isMouseCtrlButton = true;
        GameObject.Find("PMBInfos").SetActive(false);
        obj.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
    }
    
    public void OnPointDown95()
    {
        LabObjectChem obj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;

        LabRongQi labRongQi = obj.labRongQi;
        labRongQi.isTalmeRel = false;
        labRongQi.isForceDeg = !labRongQi.isTalmeRel;
        // Same steps as OnPointDown45, with -95.
        obj.intDates[0] = -95;
        obj.labRongQi.isReDrawAll = true;
        Lab3D.isMouseCtrlButton = true;
        GameObject.Find("PMBInfos").SetActive(false);
        obj.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
    }

    public void OnPointDown180()
    {
        LabObjectChem obj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;

        LabRongQi labRongQi = obj.labRongQi;
        labRongQi.isTalmeRel = false;
        // isDaoZhi is set only in this handler; the other three leave whatever value it already
        // holds.
        obj.labRongQi.isDaoZhi = true;
        labRongQi.isForceDeg = !labRongQi.isTalmeRel;
        obj.intDates[0] = 180;
        obj.labRongQi.isReDrawAll = true;
        Lab3D.isMouseCtrlButton = true;
        GameObject.Find("PMBInfos").SetActive(false);
        obj.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
    }
}
