/*
 * Registers a slide-like lab object with the shared Lab3D scene and keeps its physics, contents
 * and links in step every frame. Awake builds a LabObjectChem that records the starting transform,
 * rigidbody flags, desktop position limits, two link points and a menu, then adds it to
 * Lab3D.labObjs. Start reapplies that transform and seeds the chemical container with 0.05 of
 * "Air". Update finds the container the object sits in, scales the object vertically by its
 * remaining Air, rebuilds its mass, turns physics off while it is on the UIs layer with the mouse
 * down, and runs the link updates twice around Lab3D's position and velocity fixes.
 */
using UnityEngine;
using UnityEngine.UI;

public class _ZH_LvPian_S052 : MonoBehaviour
{
    Mesh mesh;
    public GameObject gmeMeiTiao;
    public GameObject gmeIn;
    public GameObject gmeCollider;


    private LabObjectChem labObj;

    void Awake()
    {
        Lab3D.LinkToProperty linkToProperty;

        // ObjNameNO is read and then incremented, so showName uses ObjNameNO - 1 to get the same
        // number: with a counter of 4, the name ends in 4, the counter becomes 5, and showName
        // ends in 4.
        gameObject.name = "LvPian_S052" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;

        labObj.showName = "载玻片"+(Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        labObj.prefabName = "LvPian_S052";

        //允许自定义标记
        labObj.isFreeObject = true;

        // These captured values are written back onto the transform in Start.
        labObj.position0 = transform.position;

        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        // The rigidbody flags are stored so Update can restore them after a drag ends; with no
        // rigidbody the entry gets no gravity, no kinematics and mass 1.
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.isRigidbody = true;

            labObj.isUseGravity = rb.useGravity;

            labObj.isKinematic = rb.isKinematic;

            labObj.mass = rb.mass;
        }
        else
        {
            labObj.isRigidbody = false;

            labObj.isUseGravity = false;

            labObj.isKinematic = false;

            labObj.mass = 1;
        }


        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are limited to the desktop bounds exactly, while the minimum Y sits 0.005 above
        // the desktop minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
        // Rotation is fixed on all three axes at the local rotation the object had in Awake.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = transform.localEulerAngles;


        // Link point of type "MeiTiao"; UpdateTransFormForLink also applies a fixed rotation for
        // links of this type.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "MeiTiao";
        linkToProperty.linkNameSW = "ZH_gaiBoLi_SD13";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.rangeMin.x = 0.03f;
        linkToProperty.rangeMin.y = 0.0011f;
        linkToProperty.rangeMin.z = 0.0f;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys.Add(linkToProperty);


        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Parent";
        linkToProperty.linkNameSW = "ZH_Table3Bottom";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.rangeMin.x = 0.0f;
        linkToProperty.rangeMin.y = 0.003f;
        linkToProperty.rangeMin.z = 0.0f;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys.Add(linkToProperty);


        Lab3D.AddTCBoxA(labObj, "ZH_Table3Bottom");


        // The three entries all get state 2, and the menu is switched off through isMenuEnable.
        labObj.isMenuEnable = false;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition=new Vector3(30,30,0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "打开";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "查看";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "对方";
        labObj.labMenu.iMenuState[2] = 2;

        labObj.settingDialogName = "";

        labObj.chemContainer.isShowWDAndQY = false;

        // The entry is added last, after every field above has been filled in.
        Lab3D.labObjs.Add(labObj);
    }


    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;

        // Resetting to identity before Rotate makes the result equal eulerAngles0 instead of
        // adding it to whatever rotation the object already had.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.fMaxV = 1;

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // The container is emptied before Air is added, so Air is its only starting content; 0.05
        // is also the reference amount Update divides by.
        labObj.chemContainer.ClearYP();

        // This mass is rebuilt from scratch in every Update.
        labObj.mass = 0.01f;

        labObj.chemContainer.AddYP("Air", 0.05f);

        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Air")] = 1;
    }

    void Update()
    {
        LabObjectChem lab = null;

        // The previous parent name is kept so a change of container can be detected further down.
        string str = labObj.parentName;

        float IsInLiquid = 0f;

        // IsInLiquid is filled through the out parameter; a null result means the object is not
        // inside any container.
        lab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gameObject.transform.position,out IsInLiquid);



        if (lab != null)
        {


            labObj.parentName = lab.name;
            labObj.chemContainer.parentLabObj = lab;
            lab.chemContainer.sonLabObj =labObj;

            if (IsInLiquid > 0)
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
            lab = null;
        }

        // A change of container, including leaving one, flags the automatic reaction data for an
        // update.
        if (str != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }


        // The vertical scale follows the remaining Air: 0.025 mol left gives a Y scale of 0.025 /
        // 0.05 = 0.5, and no Air gives 0. The collider is scaled the same way so physics matches
        // what is shown.
        float v = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Air")];

        gameObject.transform.localScale = new Vector3(1, v / 0.05f, 1);

        gmeCollider.transform.localScale = new Vector3(1, v / 0.05f, 1);


        // Mass is the rigidbody mass, plus 0.001 times yp_zhiliang for each content whose wutai is
        // "GTF", plus the mass of each object linked to this one. For example, 0.01 plus one "GTF"
        // entry of 2 gives 0.012.
        labObj.mass = 0;

        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }


        for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
        {
            if (labObj.chemContainer.yp[i].wutai == "GTF")
            {
                labObj.chemContainer.iType[i] = 1;

                labObj.mass += labObj.chemContainer.yp_zhiliang[i]*0.001f;
            }
        }


        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject linkQE2 = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);

            // Linked objects on the UIs layer are left out of the sum while the mouse is down.
            if (Lab3D.mouseState == MouseState.MouseDown && linkQE2.gmeObj.layer == LayerMask.NameToLayer("UIs"))
            {
                continue;
            }

            labObj.mass += linkQE2.mass;
        }


        // While held, the body is stopped and put to sleep. Otherwise the stored flags are
        // restored and only vertical velocity is kept, which cancels horizontal drift every frame.
        if (gameObject.layer == LayerMask.NameToLayer("UIs") && Lab3D.mouseState == MouseState.MouseDown)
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


        // The link points and linked transforms are updated both before and after FixPosition and
        // FixVelocity, so they match the clamped position at the end of the frame.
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



    public void UpdateLinkByPropertys()
    {
    }


    /// <summary>
    /// Each link point takes the object's current world position, replacing the zero offsets set in
    /// Awake.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys)
        {
            link.position = labObj.gmeObj.transform.position;
 

        }
    }


    //根据连接坐标 更新连接对象的位置 与 角度
    public void UpdateTransFormForLink()
    {
        // While the object is held on the UIs layer, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer("UIs"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }


        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)

        {

            // "Y" links only copy the linked object's Z, and only when this object is on the UIs
            // layer or has just one link. They do not change the rigidbody.
            if (linkedTo.linkType == "Y")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("UIs") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmePar = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                                        labObj.gmeObj.transform.position.y,
                                                                        gmePar.transform.position.z);
                }

                continue;
            }


            // Other link types make the body kinematic and place it at the linking object's point
            // plus the stored relative offset.
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;


            labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;


            if (linkedTo.linkType != "MeiTiao")
            {
                continue;
            }



            // "MeiTiao" links also force the local rotation to (90, 0, 90).
            labObj.gmeObj.transform.localEulerAngles = new Vector3(90, 0, 90);

        }

    }


}
