/*
 * Registers its GameObject as a chemistry lab object in the shared Lab3D lists and then keeps its
 * physics and link state up to date each frame. Awake builds labObj with desktop position limits,
 * two link properties, a box and a two-entry menu, and must run before Start and Update, which
 * read labObj. Start fills the chemical container, restores the saved transform and physics flags,
 * and runs one Update pass directly. Each Update applies the Lab3D fixes, derives mass, freezes
 * physics while the object is held, and then moves it to match whatever it is linked to.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using vJiGl01UUJfXfNWas3;

public class TieDing_S : MonoBehaviour
{
    private GameObject gmeBody;
    LabObjectChem labObj;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Starts true so the rotation lock in Update happens only on the first mouse-down that
        // selects this object.
        isFirstSelect = true;
        // The counter is post-incremented, so if ObjNameNO is 5 the name ends in 5 and the counter
        // becomes 6; the showName below uses ObjNameNO - 1, which is 5 again, so both carry the
        // same number.
        gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(102146) + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // These saved values are written back onto the transform in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        // Requires a Rigidbody on this GameObject; otherwise GetComponent returns null and this
        // line throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // Position is held to the interval spanned by the lab desktop bounds, while rotation stays
        // unrestricted until the first selection.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0,
            Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0,
            Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // First link property: x is HuaDong within -0.028 to 0.028, and y and z are DingDian with
        // only rangeMin set (0.011 and 0.04).
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.HuaDong;
        linkToProperty.rangeMin.x = -0.028f;
        linkToProperty.rangeMax.x = 0.028f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0.011f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0.04f;
        labObj.linkToPropertys.Add(linkToProperty);


        // Second link property reuses the variable. All three axes are DingDian at 0, and its
        // linkType is the same string passed for showName and AddTCBoxA.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946));

        // Only the first menu state is set, so the second element keeps the int default of 0.
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        // Adds the object to the shared list that Lab3D lookups search.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        gmeBody = Lab3D.GetChildGameObjectByName(gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102));

        // The container gets an amount of 1 through AddYP and an fMaxV of 1.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP(DyyVDbaRvM1YfIq9il.KX0HrYNeb(47924), 1);
        labObj.chemContainer.fMaxV = 1;

        // Resetting to identity before Rotate rebuilds the saved orientation, rather than adding
        // it on top of the current one.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }//以上一定要
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Calling Update here applies the first frame's state before the engine's first Update
        // call.
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
        Update();
    }


    bool isFirstSelect;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // On the first mouse-down while the object is on the named layer, all three rotation axes
        // are fixed at zero euler angles, and isFirstSelect stops this from repeating.
        if (gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && isFirstSelect)
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
            isFirstSelect = false;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        // Mass is reset from the Rigidbody first, so the container share is not added again each
        // frame; for example, 0.1 plus all_zhi_liang 50 × 0.001 gives 0.15.
        labObj.mass = labObj.mass + labObj.chemContainer.all_zhi_liang * 1E-3F;

        // While held, or when isTalmeRel is set, gravity is off and the body is put to sleep at
        // rest. Otherwise the flags are restored and only vertical velocity is kept.
        if ((gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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

        // Links are refreshed first, then the property positions, and then the transform snaps to
        // the updated links.
        Lab3D.UpdateLinkTos(labObj);
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty tmpLinkToProperty in labObj.linkToPropertys)
        {
            // Every link property takes this object's current world position.
            tmpLinkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While the object is being held, snapping is skipped so the drag controls its position.
        if (gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo tmpLinkedTo in labObj.linkedTos)
        {
            // For this link type, only z is copied from the linked object, and only when this
            // object is on the named layer or has exactly one link.
            if (tmpLinkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(tmpLinkedTo.guid) != null)
                    {
                        GameObject linkedGameObj = Lab3D.FindLabObjectByGuid(tmpLinkedTo.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedGameObj.transform.position.z);
                    }
                }
            }
            else
            {
                // Other link types make the body kinematic and place it at the linker's property
                // position plus the relative offset. With several such links, the last one in the
                // list wins.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = tmpLinkedTo.linkByProperty.position + tmpLinkedTo.relativePosition;

                if (tmpLinkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002))
                {
                    labObj.gmeObj.transform.eulerAngles = new Vector3(-90, 0, 0);
                }
                else if (tmpLinkedTo.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946))
                {
                    labObj.gmeObj.transform.eulerAngles = new Vector3(0, 0, 5);
                }
            }
        }
    }
}
