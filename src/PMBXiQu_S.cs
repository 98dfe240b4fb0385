/*
 * Button handler that sets isXiQu on the script of the selected chemistry object and casts a short
 * ray straight down from it to find a container on layer LayerGmeFirst. If the object is below
 * that container's world-space cut plane, it calls LabRongQi.SendYaoPin with both chemContainers
 * and marks both objects for a full redraw. It then hides the hosting menu panel and resets the
 * shared selection flags in Lab3D and CameraMain_S.
 */
using UnityEngine;


public class PMBXiQu_S : MonoBehaviour

{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        Lab3D.isMouseCtrlButton = true;
        LabObjectChem gmeObjInfo = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        Vector3 gmeObj_v3 = gmeObjInfo.gmeObj.transform.position;
        // The name prefix of the object decides which component gets isXiQu. Any name that matches
        // neither prefix is expected to carry _ShiJiPingDiGuan_S.
        if (gmeObjInfo.gmeObj.name.StartsWith("JiaoTouDi"))
        {
            // Only for the JiaoTouDi case, the ray origin and the cut-plane comparison point are
            // raised 0.005 units above the pivot.
            gmeObj_v3 += new Vector3(0, 0.005f, 0);
            gmeObjInfo.gmeObj.GetComponent<_JiaoTouDiGuan_S>().isXiQu = true;
        }
        else if (gmeObjInfo.gmeObj.name.StartsWith("MaoXiGuanZhongAll"))
        {
            gmeObjInfo.gmeObj.GetComponent<_MaoXiGuan_S>().isXiQu = true;
        }
        else
        {
            gmeObjInfo.gmeObj.GetComponent<_ShiJiPingDiGuan_S>().isXiQu = true;
        }

        Ray ray1 = new Ray(gmeObj_v3, Vector3.down);
        // The mask has only the LayerGmeFirst bit set, so the ray ignores all other layers. The
        // cast reaches at most 0.5 units.
        int layerMask = 1 << LayerMask.NameToLayer("LayerGmeFirst");
        RaycastHit hit;
        float DelV;
        if (Physics.Raycast(ray1, out hit, 0.5f, layerMask))
        {   //检测下方是否有容器
            Debug.Log("PMBXiQu_S==inXiQu Up");
            // The hit object goes through Lab3D.GetRootGameObjectFormChild before its lab record
            // is looked up.
            GameObject gmeObjDown = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);
            LabObjectChem gmeObjInfoDown = Lab3D.FindLabObjectByGameObject(gmeObjDown) as LabObjectChem;
            gmeObjDown.transform.TransformPoint(0, gmeObjInfoDown.labRongQi.yBottomQD, 0);
            //容器能再容纳多少
            DelV = gmeObjInfo.chemContainer.fMaxV * 1000000 - 0.0103f - gmeObjInfo.chemContainer.all_yeti_tiji;
            // DelV is the selected object's fMaxV times 1,000,000, minus 0.0103, minus its
            // all_yeti_tiji. For example, fMaxV 0.00005 and all_yeti_tiji 20 give 50 − 0.0103 − 20
            // = 29.9897. A negative result is clamped to 0.
            if (DelV < 0)
            {
                DelV = 0;
            }
            // If the point is at or above the cut plane, nothing is transferred, but the menu
            // still closes below.
            if (gmeObj_v3.y < gmeObjInfoDown.gmeObj.transform.TransformPoint(gmeObjInfoDown.labRongQi.cutPlanePosition).y)
            {
                LabRongQi.SendYaoPin(LabWenJian.wenJianName, gmeObjInfoDown.chemContainer, gmeObjInfo.chemContainer, DelV);
                gmeObjInfo.labRongQi.isReDrawAll = true;
                gmeObjInfoDown.labRongQi.isReDrawAll = true;
            }
        }

        // Here the parent name is checked against PanelPopMenu, not PMB.
        if (gameObject.transform.parent.name == "PanelPopMenu")
            GameObject.Find("PanelPopMenu").SetActive(false);
        else
        {
            GameObject.Find("PanelPopMenuRotateCtrl").SetActive(false);
        }
        gmeObjInfo.labMenu.isShowing = false;
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseSelected = false;
        Lab3D.isMouseCtrlButton = true;
    }
}
