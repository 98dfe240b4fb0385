/*
 * Registers the game object as a lab item in Lab3D's shared list, holding a sealed amount of "肉桂酸"
 * whose remaining quantity sets the object's height. Awake builds the LabObjectChem record with
 * position limits, a three-entry menu and two link properties tied to "TCBoxColl". Start then
 * restores the saved transform and rigidbody flags and fills the container. Each Update finds the
 * container the object sits in, rescales by remaining "肉桂酸", rebuilds mass, switches physics while
 * the object is dragged, and runs the link passes around Lab3D's position and velocity fixes. All
 * methods share labObj, so Awake must run before the others.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using DG.Tweening;
using Valve.VR;
using UnityEngine.SceneManagement;

public class _ZH_TongPian_S052 : MonoBehaviour
{

    Mesh mesh;

    public GameObject gmeMeiTiao;
    public GameObject gmeIn;
    /// <summary>
    /// Scaled together with this object in Update, so it must be assigned before the first frame.
    /// </summary>
    public GameObject gmeCollider;
    /// <summary>
    /// Created in Awake and read by every other method; the same instance is added to
    /// Lab3D.labObjs.
    /// </summary>
    LabObjectChem labObj;

    void Awake()
    {
        // The counter is read, then incremented, so showName below uses ObjNameNO - 1 to get the
        // same number: a counter of 7 gives "LabObject_7" and "项目7".
        gameObject.name = "LabObject_" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        // Position is limited to an interval on each axis, while rotation is fixed on each axis.
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.parentName = "";
        labObj.isMenuEnable = false;
        labObj.settingDialogName = "";
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 3;
        // The array length matches iCount of 3.
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = "选择";
        labObj.labMenu.strMenu[1] = "复制";
        labObj.labMenu.strMenu[2] = "z";
        Rigidbody rigidbody;
        // The rigidbody settings are saved so Start and the non-drag branch of Update can restore
        // them; without a rigidbody, mass defaults to 1.
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rigidbody.useGravity;
            labObj.isKinematic = rigidbody.isKinematic;
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1;
        }
        labObj.isFreeObject = true;
        labObj.name = gameObject.name;
        labObj.showName = "项目" + (Lab3D.ObjNameNO - 1);
        labObj.chemContainer.isShowWDAndQY = false;
        labObj.isCastShadows = true;
        labObj.eulerAngles0 = gameObject.transform.eulerAngles;
        labObj.position0 = gameObject.transform.position;
        labObj.scale0 = gameObject.transform.localScale;
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0f,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0f);
        // The minimum y is raised 0.005 above the desktop so the object rests just above the
        // surface.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0f,
            Lab3D.labScene.desktopMin.y + 0.005f,
            Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMinEulerAngles = gameObject.transform.localEulerAngles;
        Lab3D.LinkToProperty linkToProperty;
        linkToProperty = new Lab3D.LinkToProperty();
        // Both link properties start at the origin; UpdateLinkToPropertys moves them to the
        // object's position every frame.
        linkToProperty.linkType = "++虚拟移动";
        linkToProperty.linkNameSW = "TCBoxColl";
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0.03f;
        linkToProperty.rangeMin.y = 0.0011f;
        linkToProperty.rangeMin.z = 0f;
        linkToProperty.position = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "方向引导";
        linkToProperty.linkNameSW = "TCBoxColl";
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0.003f;
        linkToProperty.rangeMin.z = 0f;
        linkToProperty.position = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.AddTCBoxA(labObj, "TCBoxColl");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity before Rotate, so the saved Awake angles are applied once
        // and not added to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        // This value only lasts until the first Update, which rebuilds mass from scratch.
        labObj.mass = 0.01f;
        // 0.05 is the reference amount: Update divides the current mol by 0.05, so a full load
        // gives a y scale of 1.
        labObj.chemContainer.AddYP("肉桂酸", 0.05f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("肉桂酸")] = 1;
    }

    void Update()
    {
        // The previous parent is kept so a change of container can be detected below.
        string parentName = labObj.parentName;
        float zhiliang = 0f;
        LabObjectChem parentLiquid = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj,
             gameObject.transform.position, out zhiliang);
        if (parentLiquid != null)
        {
            labObj.parentName = parentLiquid.name;
            labObj.chemContainer.parentLabObj = parentLiquid;
            parentLiquid.chemContainer.sonLabObj = labObj;
            // A positive zhiliang marks the object as not in the parent's liquid; zero or less
            // marks it as in the liquid.
            if (zhiliang > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            parentLiquid = null;
        }
        if (parentName != labObj.parentName)
        {
            // The flag is raised only when the parent changes, such as when the object is moved
            // into another container or taken out.
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        float rouGuiSuanMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("肉桂酸")];
        // At 0.025 mol, the y scale is 0.025 / 0.05 = 0.5; the collider is scaled the same way so
        // the physics matches the visible height.
        gameObject.transform.localScale = new Vector3(1f, rouGuiSuanMol / 0.05f, 1f);
        gmeCollider.transform.localScale = new Vector3(1f, rouGuiSuanMol / 0.05f, 1f);
        // Mass is rebuilt from the rigidbody mass, plus solid amounts times 0.001, plus linked
        // masses; for example 0.01 + 50 * 0.001 = 0.06.
        labObj.mass = 0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        for (int i = 0; i < labObj.chemContainer.yp.Count; ++i)
        {
            if (labObj.chemContainer.yp[i].wutai == "固体")
            {
                labObj.chemContainer.iType[i] = 1;
                labObj.mass += labObj.chemContainer.yp_zhiliang[i] * 0.001f;
            }
        }
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject linkByObject = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // While the mouse is held, an object linked to this one that is in the UIMenu layer is
            // being dragged, so its mass is left out.
            if (Lab3D.mouseState == MouseState.MouseDown && linkByObject.gmeObj.layer == LayerMask.NameToLayer("UIMenu"))
                continue;
            labObj.mass += linkByObject.mass;
        }
        // While the object is dragged, gravity is turned off and motion is stopped. Otherwise the
        // saved settings are restored and only vertical velocity is kept, which cancels horizontal
        // drift.
        if (gameObject.layer == LayerMask.NameToLayer("UIMenu") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }
        // The link passes run before and after FixPosition and FixVelocity, so the link positions
        // reflect the corrected transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
    }

    /// <summary>
    /// Has an empty body, although Update calls it twice per frame.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Each link property follows the object's position, so items linked to it track where
            // it is.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Skipped while the object is dragged, so link snapping does not override the drag.
        if (gameObject.layer == LayerMask.NameToLayer("UIMenu") && Lab3D.mouseState == MouseState.MouseDown)
            return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link type other than "-虚拟移动" snaps the object to the linker's position plus its
            // offset and makes it kinematic; "++虚拟移动" also forces an orientation of (90, 0, 90).
            // This path assumes a Rigidbody is attached.
            if (linkedTo.linkType != "-虚拟移动")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                if (linkedTo.linkType == "++虚拟移动")
                {
                    labObj.gmeObj.transform.localEulerAngles = new Vector3(90, 0, 90);
                }
                continue;
            }
            // For "-虚拟移动", only the z coordinate is copied from the linked object, and only when
            // the object is in the UIMenu layer or has exactly one link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("UIMenu") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeSetup = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeSetup.transform.position.z);
            }
        }
    }
}
