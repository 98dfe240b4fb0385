/*
 * Localized popup-menu button that stands the selected chemistry vessel upright. It does nothing
 * to a ShiGuan_ tube that has a "yaoguan" link. Otherwise it sets isTalmeRel, clears isDaoZhi,
 * removes the rotation, resets the stored tilt, requests a full redraw and re-aims the BiaoQian
 * label. In every case where a vessel was found, the menu is then hidden and the mouse-selection
 * state is reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBTalmeRel_S : MonoBehaviour
{

	public Sprite buttonTalmeRel;
	public Sprite buttonTalmeRel_Eng;
	private Image image;
	/// <summary>
	/// Set on each click; true when the selected tube is found in a holder, so that click
	/// leaves the vessel as it is.
	/// </summary>
	private bool isShiGuanInZhiJia;
    // Use this for initialization
    void Start()
    {
		isShiGuanInZhiJia = false;
		image = this.transform.GetChild(0).GetComponent<Image>();
		if (Lab3D.languageStr == "") {
			image.sprite = buttonTalmeRel;
		} else {
			image.sprite = buttonTalmeRel_Eng;
		}
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        LabObjectChem labObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem;
        if (labObj == null)
        {
            return;
        }
        isShiGuanInZhiJia = false;
        // Only objects whose names start with ShiGuan_ have their links checked, and the first
        // "yaoguan" link found ends the search.
        if (Lab3D.lastSelectedGmeObjName.StartsWith("ShiGuan_") == true)
        {
            for (int intLi = 0; intLi < labObj.linkedTos.Count; intLi++)
            {
                if (labObj.linkedTos[intLi].linkType == "yaoguan")
                {
                    isShiGuanInZhiJia = true;
                    break;
                }
            }
        }
        if (isShiGuanInZhiJia == false)
        {
            labObj.labRongQi.isTalmeRel = true;
            labObj.labRongQi.isDaoZhi = false;
            if (labObj.name.StartsWith("ShiGuan_") == false)
            {
                // Vessels that are not tubes snap to identity, which clears the tilt on all three
                // axes.
                labObj.gmeObj.transform.rotation = Quaternion.identity;
            }
            else
            {
                // A tube pivots about a local point halfway up to talmeRelPoint.y, by minus its z
                // Euler angle around world z. For example, z = 30 gives a -30 degree turn, and z =
                // 330 gives -330, which matches +30; both end at 0.
                Vector3 vectorTemp = new Vector3(0.0f, labObj.labRongQi.talmeRelPoint.y / 2, 0.0f);
                Vector3 v3PreWorldPosition = labObj.gmeObj.transform.TransformPoint(vectorTemp);
                labObj.gmeObj.transform.RotateAround(v3PreWorldPosition, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.intDates[0] = 0;
            }
            // Zeroing the stored tilt angle and setting isReDrawAll keep the vessel's state in
            // line with the upright pose.
            labObj.labRongQi.oldTalmeRelDeg = 0.0f;
            labObj.labRongQi.isReDrawAll = true;

            GameObject go = Lab3D.GetChildGameObjectStartsWith(labObj.gmeObj, "BiaoQian");
            if (go != null)
            {
                // Every label faces 270 degrees on local y; HuaXueQiPingGaiDi vessels also get a
                // -4 degree x tilt.
                if (labObj.name.StartsWith("HuaXueQiPingGaiDi") == true)
                {
                    go.transform.localEulerAngles = new Vector3(-4.0f, 270.0f, 0.0f);
                }
                else
                {
                    go.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
                }
            }
        }
        // This part runs even when the tube was left unchanged, so the menu always closes.
        if (this.gameObject.transform.parent.name == "PMB")
        {
            GameObject.Find("PMB").SetActive(false);
        }
        else
        {
            GameObject.Find("PMBShiKuai").SetActive(false);
        }
        labObj.labMenu.isShowing = false;
        Lab3D.isMouseSelected = false;
        CameraMain_S.hitObjByMouse = null;
        Lab3D.isMouseCtrlButton = true;
    }
}
