/*
 * Drives a cutting tool in the chemistry lab scene. Awake registers it as a lab object with
 * desktop movement limits and a menu. Update watches for a press-then-release while the object is
 * on the "glass" layer, and on release looks in lvZhi for a target sitting just below the "yagao"
 * child. If it finds one, it snaps the tool beside the target, animates a cut, and starts MoveEnd.
 * MoveEnd swaps the target's mesh, flags it as cut, and parks the tool far away. Link properties
 * are refreshed before and after link positioning and clamping every frame.
 */
#pragma warning disable
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class _JianDao_S : MonoBehaviour
{
    public Mesh newlvzhiRender;
    public List<GameObject> lvZhi;
    /// <summary>
    /// Targets chosen for the cut in progress; filled on release, read by Update and MoveEnd, and
    /// emptied at the end of MoveEnd.
    /// </summary>
    private List<GameObject> lvzhiCJ = new List<GameObject>();
    private bool isCaiJianing;
    /// <summary>
    /// The "yagao" child, used as the reference point when testing whether a target lies under the
    /// tool.
    /// </summary>
    private GameObject CaiJianPos;
    private LabObject labObj;
    private string hint = "火的十字切痕小于刀片的端偱拋¨：";
    /// <summary>
    /// Set on mouse-down on the "glass" layer and consumed on the next release, so each press can
    /// start at most one cut search.
    /// </summary>
    private bool isFirst = false;
    void Awake()
    {
        CaiJianPos = transform.Find("yagao").gameObject;

        gameObject.name = "高中化学_加热高锰酸钾_组合实验" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "玻璃试管" + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";
        labObj.prefabName = "chm_gao_058_1";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody =false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; labObj.limitPYType = ConstLimit.LIMIT_INTERVAL; labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are kept 0.005 inside the desktop bounds, while Y may rise up to 1000 above the
        // desktop maximum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y + 1000, Lab3D.labScene.desktopMax.z - 0.005f);
        // X and Z rotation are fixed and Y rotation is free, so the tool can only turn about the
        // vertical axis.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED; labObj.limitEYType = ConstLimit.LIMIT_NONE; labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        Lab3D.AddTCBoxA(labObj, "TCBOX_NAME");
		 labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        // Only menu entry 0 is filled in here, with state 0.
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.strMenu[0] = "删除";
        labObj.labMenu.iMenuState[0] = 0;
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
		hint = Lab3D.languagesDic["大"+"偱"];
        labObj.gmeObj.transform.position = labObj.position0;
        // Resets rotation to identity before applying the stored Euler angles, so any earlier
        // rotation does not stack with them.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update pass immediately, so links and clamping take effect before the first
        // frame.
        Update();
    }
    void Update()
    {
        // While a cut runs, the tool and its targets are moved to layer 0 so they leave the
        // "glass" handling, and ShowLine.IsResUse is set if any of them is the current
        // ShowLine.UseObj.
        if (isCaiJianing)
        {
            gameObject.layer = 0;
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            for (int i = 0; i < lvzhiCJ.Count; i++)
            {
                if (lvzhiCJ[i].layer == LayerMask.NameToLayer("glass"))
                {
                    lvzhiCJ[i].layer = 0;
                }
                if (ShowLine.UseObj == lvzhiCJ[i])
                    ShowLine.IsResUse = true;
            }
        }
        // This fires on the first frame after release, because isFirst is only set while the mouse
        // is down.
        if (gameObject.layer == LayerMask.NameToLayer("glass") && Lab3D.mouseState == MouseState.None && isFirst)
        {
            for (int i = 0; i < lvZhi.Count; i++)
            {
                if (lvZhi[i] != null)
                {
                    // A target qualifies if it is 0 to 0.04 below the "yagao" point in Y and
                    // within 0.05 in X, is not yet marked isCaiJian, and has its named child
                    // active.
                    if (CaiJianPos.transform.position.y - lvZhi[i].transform.position.y > 0 && CaiJianPos.transform.position.y - lvZhi[i].transform.position.y < 0.04f)
                    {
                        if (Mathf.Abs(CaiJianPos.transform.position.x - lvZhi[i].transform.position.x) < 0.05f)
                        {
                            if (!lvZhi[i].GetComponent<chm_gao_058_isCJ>().isCaiJian && Lab3D.GetChildGameObjectByName(lvZhi[i], "05_flamingXjiayiangmangsuanjia_001").activeSelf)
                            {
                                // If the second target has linkedBys and nothing has been
                                // collected yet, both entries 0 and 1 are cut together and the
                                // scan stops; otherwise it falls through and adds only itself.
                                if (i == 1)
                                {
                                    LabObjectChem labObjectIn1 = Lab3D.FindLabObjectByGameObject(lvZhi[i]) as LabObjectChem;
                                    if (labObjectIn1 != null && labObjectIn1.linkedBys.Count > 0 && lvzhiCJ.Count == 0)
                                    {
                                        lvzhiCJ.Add(lvZhi[0]);
                                        lvzhiCJ.Add(lvZhi[1]);
                                        break;
                                    }
                                }
                                lvzhiCJ.Add(lvZhi[i]);
                            }
                        }
                    }
                }
            }
            isFirst = false;
            if (lvzhiCJ.Count > 0)
            {
                float distance = 0;
                // With two targets, the tool is placed 0.135 right of the larger X and raised
                // 0.003 above target 0; for X values 0.10 and 0.02, it goes to x = 0.235 and
                // distance = 0.08 + 0.04 = 0.12. Z is forced to 0.
                if (lvzhiCJ.Count == 2)
                {
                    if (lvzhiCJ[0].transform.position.x - lvzhiCJ[1].transform.position.x >= 0)
                    {
                        this.transform.position = new Vector3(lvzhiCJ[0].transform.position.x + 0.135f, lvzhiCJ[0].transform.position.y + 0.003f, 0);
                    }
                    else
                    {
                        this.transform.position = new Vector3(lvzhiCJ[1].transform.position.x + 0.135f, lvzhiCJ[0].transform.position.y + 0.003f, 0);
                    }
                    distance = Mathf.Abs(lvzhiCJ[0].transform.position.x - lvzhiCJ[1].transform.position.x) + 0.04f;
                }
                else
                {
                    this.transform.position = new Vector3(lvzhiCJ[0].transform.position.x + 0.135f, lvzhiCJ[0].transform.position.y + 0.003f, 0);
                    distance = 0.02f;
                }

                Hashtable arge = new Hashtable();
                arge.Add("ARG_A", iTween.EaseType.easeInOutQuint);
                arge.Add("time", 1.2f);
                arge.Add("ARG_B", 0.2f);
                arge.Add("ARG_C", "ARG_C_VALUE");
                // The tool slides left by distance while children 0 and 1 rotate to Z -100 and
                // -80, opening the blades.
                arge.Add("position", transform.position + new Vector3(-distance, 0f, 0f));
                iTween.MoveTo(gameObject, arge);
                iTween.RotateTo(transform.GetChild(0).gameObject, iTween.Hash(new object[]
                {
                    "z",
                    -100,
                    "time",
                    1f,
                    "easetype",
                    iTween.EaseType.easeInOutQuint
                }));
                iTween.RotateTo(transform.GetChild(1).gameObject, iTween.Hash(new object[]
                {
                    "z",
                    -80,
                    "time",
                    1f,
                    "easetype",
                    iTween.EaseType.easeInOutQuint
                }));
                isCaiJianing = true;
                // isCaiJianing stays true until MoveEnd clears it, so the layer handling above
                // keeps running during the animation.
                base.StartCoroutine(MoveEnd(distance));
            }
            isFirst = false;
        }
        if (gameObject.layer == LayerMask.NameToLayer("glass") && Lab3D.mouseState == MouseState.MouseDown)
        {
            isFirst = true;
            transform.localRotation = Quaternion.identity;
        }
        // Properties are refreshed both before and after link positioning and clamping, so the
        // stored link positions reflect the final clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
	private System.Collections.IEnumerator MoveEnd(float distance)
	{
		// Waits 1.1 s, just under the 1.2 s slide, then closes the blades to -105 and -75.
		yield return new WaitForSeconds(1.1f);
		iTween.RotateTo(transform.GetChild(0).gameObject, iTween.Hash(new object[]
		{
			"z",
			-105,
			"time",
			1f,
			"easetype",
			iTween.EaseType.easeInOutQuint
		}));
		iTween.RotateTo(transform.GetChild(1).gameObject, iTween.Hash(new object[]
		{
			"z",
			-75,
			"time",
			1f,
			"easetype",
			iTween.EaseType.easeInOutQuint
		}));
		yield return new WaitForSeconds(1f);
		// After the close, each target's first child gets newlvzhiRender as its mesh and is
		// flagged isCaiJian, which excludes it from later searches.
		for (int i = 0; i < lvzhiCJ.Count; i++)
		{
			lvzhiCJ[i].transform.GetChild(0).GetComponent<MeshFilter>().mesh = newlvzhiRender;
			lvzhiCJ[i].GetComponent<chm_gao_058_isCJ>().isCaiJian = true;
		}
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"x",
			transform.position.x + distance,
			"time",
			1f,
			"easetype",
			iTween.EaseType.easeInOutQuint
		}));
		// The hint is shown only when two targets were cut together.
		if (lvzhiCJ.Count == 2)
		{
			WaringMessage._instance.ShowWarningMesssage(hint, 0, 3f);
		}
		lvzhiCJ.Clear();
		isCaiJianing = false;
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.3f);
		// After 0.3 s the tool's links are removed and it is moved to (100, 100, 100), out of the
		// working area.
		Lab3D.RemoveLinkTos(labObj, true);
		labObj.gmeObj.transform.position = new Vector3(100f, 100f, 100f);
	}
    public  void UpdateLinkByPropertys()
    {
    }
	
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
           
            // Each link-to property stores the tool's current world position for the objects that
            // follow it.
            linkToProperty.position = labObj.gmeObj.transform.position;
            
           
        }
    }
    public void UpdateTransFormForLink()
    {
        // While the tool is held with the mouse down, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer("glass") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Link type "3" only aligns Z with the linked object, and only while the tool is on
            // "glass" or has a single link. Any other link type makes the body kinematic and
            // places the tool at the linked property's position plus its stored offset.
            if (linkedTo.linkType == "3")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("glass") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
                }
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }
}
