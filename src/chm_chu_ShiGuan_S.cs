/*
 * Builds one lab container object from a prefab, registers it with Lab3D and drives its contents,
 * shaking and link placement every frame. Awake picks a size variant from the GameObject name
 * prefix, renames the object, and fills a LabObjectChem with motion limits, link points and a menu
 * before adding it to Lab3D.labObjs. Start depends on the values Awake set: it builds the
 * labRongQi profile tables scaled by the body size, sets the container's maximum volume, stops
 * every particle system and restores the starting pose. Update recomputes isMiFeng and the menu
 * states, applies forced tilts, draws the contents, runs the shake through a temporary parent,
 * toggles the link points and then moves the object to its links. The trigger callbacks keep
 * labObj.gmeLinkByColliders current, and LateUpdate passes each particle system's local position
 * to LabRongQi.PSXiuZheng.
 */
using UnityEngine;

public partial class chm_chu_ShiGuan_S : MonoBehaviour
{
    /// <summary>
    /// Body child. Its localScale, divided by fixed base values, gives both initMeshScale factors,
    /// and Update switches its renderer's shadow casting.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Child whose world position feeds link-to entries 0, 1 and 3. Its local position is also the
    /// offset removed when UpdateTransFormForLink places the object on a link.
    /// </summary>
    private GameObject linkToCenter;
    /// <summary>
    /// Child whose world position is copied into linkByPropertys[0]. Update also measures from it
    /// when deciding isMiFeng.
    /// </summary>
    private GameObject linkByCenterShiGuanKou;
    /// <summary>
    /// Parent instantiated only while shaking. The object is re-parented to it each shaking frame,
    /// and it is destroyed when the shake time runs out.
    /// </summary>
    private GameObject gmeShake;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Body scale relative to the base sizes. For example, a body x scale of 0.048 gives 0.048 /
    /// 0.024 = 2, which doubles every radius Start writes into the labRongQi tables.
    /// </summary>
    private float initMeshScaleX;
    private float initMeshScaleY;
    /// <summary>
    /// Capacity relative to the largest variant: 98.125 gives 1 and 6.28 gives 0.064. Start
    /// multiplies every volume entry by it.
    /// </summary>
    private float initmlScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children, looked up in Awake by one prefix plus the index 0 to 9, and passed by ref to
    /// DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned from outside this class. Start calls Stop on it without a null check, so it must be
    /// set before Start runs.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Set by the first matching name prefix in Awake and compared again to pick prefabName, type
    /// and rangeY. Update parses its first two characters as a float. It stays null when no prefix
    /// matches.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Capacity of the chosen variant, from 6.28 up to 98.125. It stays 0 when no prefix matches.
    /// </summary>
    private float fml;
    /// <summary>
    /// Inset applied to the x and z desktop bounds so the object stays inside the desk edges. Every
    /// known variant uses 0.03, and it stays 0 on the error branch.
    /// </summary>
    private float halfR;
    /// <summary>
    /// Time.time when the current shake began, compared against labRongQi.lifeTimeZD.
    /// </summary>
    private float startTimeZD;
    private bool isShaking;
    /// <summary>
    /// World pose saved when a shake starts and written back when it ends, so the shake leaves no
    /// drift.
    /// </summary>
    Vector3 backupPosition;
    Vector3 backupeulerAngles;

    void Awake()
    {
        // Each child is found by name prefix under this GameObject, so the prefab's child names
        // must begin with these keys.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390));
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
        linkByCenterShiGuanKou = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418));

        // Prefixes are tested in order and the first match wins. Each branch sets mlType and fml
        // and renames the object with the post-incremented Lab3D.ObjNameNO. With a counter of 5,
        // the name ends in 5 and the counter becomes 6.
        if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49488)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518);
            fml = 6.28f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49532) + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49562)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592);
            fml = 10.85f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49606) + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49636)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668);
            fml = 21.2f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49684) + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49716)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748);
            fml = 36.6f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49764) + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49796)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828);
            fml = 50.24f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49844) + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49876)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908);
            fml = 98.125f;
            gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49924) + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        // Both factors are read before any tables are built. Start relies on them, so this scale
        // must already be on the prefab body.
        initMeshScaleX = gmeBody.transform.localScale.x / 0.024f;
        initMeshScaleY = gmeBody.transform.localScale.y / 0.02146f;
        initmlScale = fml / 98.125f;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));


        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        // Fills all ten slots, with lookup keys built as prefix plus n, for example prefix + "3"
        // for slot 3.
        for (int n = 0; n < 10; n++)
        {
            gmeSolidMeshKeLi[n] = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + n);
        }


        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // Uses ObjNameNO - 1 so the shown number matches the one just appended to the name. If no
        // prefix matched, the counter was not incremented, and this repeats the previous object's
        // number.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49956) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Back-reference so the chemistry container can reach its owning lab object.
        labObj.chemContainer.labObj = labObj;

        // Second mapping from mlType to prefab name and object type. Any unmatched mlType logs an
        // error and leaves prefabName, type and halfR at their defaults.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49964);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24382);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50044);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(24410);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50124);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20664);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50206);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20634);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50288);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20604);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50370);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20574);
            halfR = 0.03f;
        }
        else
        {
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50452));
        }

        // Start pose recorded here. Start writes it back onto the transform after the tables are
        // built.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        // Gravity off and non-kinematic at rest. Update reapplies these flags every frame the
        // mouse is not held.
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass is copied from an attached Rigidbody when there is one, and otherwise defaults to
        // 1.
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        }
        else
        {
            labObj.mass = 1;
        }

        // Position is clamped to the desktop box, shrunk by halfR on x and z only. With
        // desktopMin.x = -0.5, the lowest allowed x is -0.47, while y keeps the full desk range.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is fixed and z is left free, so only tilts about the z axis can
        // happen. Linear and angular velocity are fixed, with the minimum vectors set to zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, 0, 0);
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = new Vector3(0, 0, 0);


        // Single link-by point with at most one link. It accepts partners inside a box from -0.02
        // to 0.02 on x and z and from -0.05 to 0.03 on y around it. Its position is refreshed from
        // linkByCenterShiGuanKou.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20550);
        linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49418);
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        linkByProperty.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);

        labObj.linkByPropertys.Add(linkByProperty);


        // The sliding range on y grows with capacity, from 0.04 for the 6.28 variant to 0.1 for
        // the 98.125 variant. It stays 0 when mlType is unknown, and the y ranges then keep their
        // defaults.
        float rangeY = 0f;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49518))
        {
            rangeY = 0.04f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49592))
        {
            rangeY = 0.048f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49668))
        {
            rangeY = 0.06f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49748))
        {
            rangeY = 0.072f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49828))
        {
            rangeY = 0.08f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49908))
        {
            rangeY = 0.1f;
        }

        // Link-to entries 0 and 1 differ only in linkType. Both use the centre child's name
        // prefix, HuaDong on y, ry fixed at 0 and trigger-based checking.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21152);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty.position = gameObject.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (rangeY > 0f)
        {
            // The ranges and their underscore copies both get the same y span, so each pair starts
            // equal.
            linkToProperty.rangeMin.y = -rangeY;
            linkToProperty.rangeMax.y = rangeY;
            linkToProperty._rangeMin.y = -rangeY;
            linkToProperty._rangeMax.y = rangeY;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        linkToProperty.isCheckByColliderTrigger = true;

        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.LinkToProperty linkToProperty2 = new Lab3D.LinkToProperty();
        linkToProperty2.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776);
        linkToProperty2.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty2.position = gameObject.transform.position;
        linkToProperty2.yRevType = Lab3D.RevType.HuaDong;
        if (rangeY > 0f)
        {
            linkToProperty2.rangeMin.y = -rangeY;
            linkToProperty2.rangeMax.y = rangeY;
            linkToProperty2._rangeMin.y = -rangeY;
            linkToProperty2._rangeMax.y = rangeY;
        }
        linkToProperty2.ryRevType = 1;
        linkToProperty2.ry = 0;
        linkToProperty2.isCheckByColliderTrigger = true;

        labObj.linkToPropertys.Add(linkToProperty2);

        // Entry 2 is pinned as DingDian on all three axes with a zero range and no trigger check.
        // UpdateLinkToPropertys places it at the object's own position, not the centre child.
        Lab3D.LinkToProperty linkToProperty3 = new Lab3D.LinkToProperty();
        linkToProperty3.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258);
        linkToProperty3.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21866);
        linkToProperty3.position = gameObject.transform.position;
        linkToProperty3.xRevType = Lab3D.RevType.DingDian;
        linkToProperty3.yRevType = Lab3D.RevType.DingDian;
        linkToProperty3.zRevType = Lab3D.RevType.DingDian;
        linkToProperty3.rangeMin = new Vector3(0, 0, 0);
        linkToProperty3.isCheckByColliderTrigger = false;

        labObj.linkToPropertys.Add(linkToProperty3);

        // Called with the centre child's name. UpdateLinkToPropertys later writes
        // linkToPropertys[3], so the list must hold at least four entries by then.
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
        // intDates[0] holds the tilt angle that Update reads. It starts at 0, upright. Update
        // snaps the object only for 0, -45 and -95, and also treats 180 as untilted for link
        // enabling.
        labObj.intDates.Add(0);


        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body's x factor, so larger bodies place it further out.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScaleX, 30f * initMeshScaleX, 0f);
        labObj.labMenu.iCount = 10;

        labObj.labMenu.strMenu = new string[10];
        labObj.labMenu.iMenuState = new int[10];
        // Only entries 0, 1 and 2 are recomputed in Update under auto control. The states of the
        // other entries are set once here.
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50540);
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50650);
        labObj.labMenu.iMenuState[5] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[6] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50766);
        labObj.labMenu.iMenuState[6] = 2;
        labObj.labMenu.strMenu[7] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(50884);
        labObj.labMenu.iMenuState[7] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[8] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.iMenuState[8] = 2;

        labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

        // Registration must come last, after every property is filled, so other code never sees a
        // half-built labObj.
        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Steam starts stopped. From here on, Update either stops it again or hands it to
        // DrawZhengQi.
        psParticleSteam.Stop();

        // Ten-row profile of height and radius, both scaled by body size. Heights climb from 0.002
        // to 0.01 and then jump to 0.1991, the same height as talmeRelPoint.y. Radii widen from
        // 0.0031 to 0.0113 and stay there for the last two rows.
        labObj.labRongQi.HRCount = 10;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int n = 0; n < labObj.labRongQi.HRCount; n++)
        {
            if (n == 0)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.002f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0031f * initMeshScaleX;
            }
            else if (n == 1)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.003f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0062f * initMeshScaleX;
            }
            else if (n == 2)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.004f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0075f * initMeshScaleX;
            }
            else if (n == 3)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.005f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0085f * initMeshScaleX;
            }
            else if (n == 4)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.006f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.00935f * initMeshScaleX;
            }
            else if (n == 5)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.007f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.01f * initMeshScaleX;
            }
            else if (n == 6)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.008f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0106f * initMeshScaleX;
            }
            else if (n == 7)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.009f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0111f * initMeshScaleX;
            }
            else if (n == 8)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.01f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0113f * initMeshScaleX;
            }
            else if (n == 9)
            {
                labObj.labRongQi.HRStep[n, 0] = 0.1991f * initMeshScaleY;
                labObj.labRongQi.HRStep[n, 1] = 0.0113f * initMeshScaleX;
            }
        }

        // The mesh is built from HRStep, so the height and radius table must be complete before
        // this call.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Two-row table of height against volume. It runs from 0 at the base height to 98 *
        // initmlScale at 0.198 scaled height, which gives about 6.27 for the smallest variant and
        // 98 for the largest.
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int n = 0; n < labObj.labRongQi.HVCount; n++)
        {
            if (n == 0)
            {
                labObj.labRongQi.HVStep[n, 0] = 0.002f * initMeshScaleY;
                labObj.labRongQi.HVStep[n, 1] = 0;
            }
            else if (n == 1)
            {
                labObj.labRongQi.HVStep[n, 0] = 0.198f * initMeshScaleY;
                labObj.labRongQi.HVStep[n, 1] = 98 * initmlScale;
            }
        }

        // Six rows pairing an angle with a scaled volume. The angle falls from 90 to 30 as the
        // value rises from 0 to 98 * initmlScale, and the third column is always 0.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int n = 0; n < labObj.labRongQi.QDCount; n++)
        {
            if (n == 0)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 90f;
                labObj.labRongQi.QDStep[n, 1] = 0f;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
            else if (n == 1)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 85f;
                labObj.labRongQi.QDStep[n, 1] = 30f * initmlScale;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
            else if (n == 2)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 80f;
                labObj.labRongQi.QDStep[n, 1] = 60f * initmlScale;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
            else if (n == 3)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 75f;
                labObj.labRongQi.QDStep[n, 1] = 80f * initmlScale;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
            else if (n == 4)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 70f;
                labObj.labRongQi.QDStep[n, 1] = 90f * initmlScale;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
            else if (n == 5)
            {
                //qdstep
                labObj.labRongQi.QDStep[n, 0] = 30f;
                labObj.labRongQi.QDStep[n, 1] = 98f * initmlScale;
                labObj.labRongQi.QDStep[n, 2] = 0f;
            }
        }

        // Three symmetric rows: -95.1 with +0.0115 scaled, 0 with 0, and 95.1 with -0.0115 scaled.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (int n = 0; n < labObj.labRongQi.QDSolidCount; n++)
        {
            if (n == 0)
            {
                //qdstep
                labObj.labRongQi.QDSolidStep[n, 0] = -95.1f;
                labObj.labRongQi.QDSolidStep[n, 1] = 0.0115f * initMeshScaleX;
            }
            else if (n == 1)
            {
                //qdstep
                labObj.labRongQi.QDSolidStep[n, 0] = 0f;
                labObj.labRongQi.QDSolidStep[n, 1] = 0f;
            }
            else if (n == 2)
            {
                //qdstep
                labObj.labRongQi.QDSolidStep[n, 0] = 95.1f;
                labObj.labRongQi.QDSolidStep[n, 1] = -0.0115f * initMeshScaleX;
            }
        }

        // The y value, 0.1991, equals the top row of HRStep. Update rotates about half this height
        // when it snaps the object to a forced angle.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0111f * initMeshScaleX, 0.1991f * initMeshScaleY);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScaleY;
        labObj.labRongQi.maxHeightQD = 0.25f * initMeshScaleY;
        labObj.labRongQi.SQXb2 = 0.2f;

        // Axis runs from the base height 0.002 to 0.1988 with radius 0.009, all scaled by body
        // size.
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1988f * initMeshScaleY, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initMeshScaleX;

        // The top HVStep volume is multiplied by 1e-06, so 98 becomes 9.8e-05. It must run after
        // HVStep is filled, and before initGasDX, which receives this container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.01f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.01f, 0);

        // Each system's emission and shape modules are cached before it is stopped. Every particle
        // child looked up in Awake must therefore carry a ParticleSystem.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Rotation is reset to identity and then rotated by eulerAngles0, restoring the pose Awake
        // recorded.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // isRigidbody is set true in Awake, so this branch needs a Rigidbody on the object.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link positions are refreshed and Update is called once directly, so the container is
        // drawn and placed before the first rendered frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders on the layer named by key 2988 are tracked. Every enter adds an entry, so
        // repeated enters by the same object add duplicates.
        if (other.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
        {
            labObj.gmeLinkByColliders.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Removes only the first matching entry per exit, pairing one exit with one earlier enter.
        if (other.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2988)))
        {
            for (int n = 0; n < labObj.gmeLinkByColliders.Count; n++)
            {
                if (labObj.gmeLinkByColliders[n] == other.gameObject)
                {
                    labObj.gmeLinkByColliders.RemoveAt(n);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs after Update has moved the object. Each particle system is passed its child's local
    /// position, bubbles with mode 0 and the two chendian systems with modes 1 and 2.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);


        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj,  gmePSChenDianTypeB.transform.localPosition, 2);

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pivot;

        // isMiFeng is cleared each frame and recomputed. It turns true only when the first
        // linked-by object whose name has prefix 20480 and which itself has links sits within
        // 0.001 of linkByCenterShiGuanKou. The loop stops at that first such object whether or not
        // it is close enough.
        labObj.chemContainer.isMiFeng = false;
        for (int n = 0; n < labObj.linkedBys.Count; n++)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[n].linkByGuid) != null)
            {
                LabObject labObjLinkedBy = Lab3D.FindLabObjectByGuid(labObj.linkedBys[n].linkByGuid);
                if (labObjLinkedBy.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20480)) && labObjLinkedBy.linkedBys.Count > 0)
                {
                    if (Vector3.Distance(linkByCenterShiGuanKou.transform.position, labObjLinkedBy.gmeObj.transform.position) < 0.001f)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
            }
        }

        // Any tilt other than 0 or 180 disables the first centre link. It stays off further down,
        // where the other links are turned back on.
        if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
        {
            labObj.linkToPropertys[0].isEnable = false;
        }

        // Applies only under menu auto control, and entries already hidden are left hidden.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            // Entry 0 starts enabled and is disabled by any one blocking condition. A single
            // outgoing link of the 2940 type does not block it, but any other link does.
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }

            // Entry 1 is enabled only while isDaoZhi or isTalmeRel holds.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }

            // Entry 2 is disabled by the same outgoing-link rule as entry 0, and ignores the other
            // conditions.
            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.linkedTos.Count > 1)
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
                if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
                {
                    labObj.labMenu.iMenuState[2] = 0;
                }
            }
        }

        // While isTalmeRel holds, forceDeg is held at 180 with isForceDeg off, and the snap below
        // is skipped.
        if (labObj.labRongQi.isTalmeRel)
        {
            labObj.labRongQi.isForceDeg = false;
            labObj.labRongQi.forceDeg = 180f;
        }
        else if (!labObj.labRongQi.isZhenDang)
        {
            // The snap runs only for 0, -45 or -95, and only when forceDeg is more than 1 degree
            // away. For example, intDates[0] = -45 with forceDeg 0 gives a difference of 45, so
            // forceDeg becomes -45 and the object turns to -45. In later frames the difference is
            // 0, so it does not repeat.
            if ((labObj.intDates[0] == 0 && Mathf.Abs(labObj.labRongQi.forceDeg - 0f) > 1f)
                || (labObj.intDates[0] == -45 && Mathf.Abs(labObj.labRongQi.forceDeg - -45f) > 1f)
                || (labObj.intDates[0] == -95 && Mathf.Abs(labObj.labRongQi.forceDeg - -95f) > 1f))
            {
                labObj.labRongQi.isForceDeg = true;
                labObj.labRongQi.forceDeg = labObj.intDates[0];
                // The pivot sits halfway up talmeRelPoint.y in local space. Undoing the current z
                // rotation about it, then resetting to identity, then rotating to the target keeps
                // that pivot point fixed in world space.
                pivot = gameObject.transform.TransformPoint(new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2, 0));
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, labObj.intDates[0]);
            }
        }

        // While forced to -95 degrees with nothing linked by, not under isTalmeRel, the liquid is
        // cleared again every frame.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.forceDeg == -95f && labObj.linkedBys.Count == 0)
        {
            labObj.chemContainer.ClearLiquid();
        }

        // Contents, bubbles and chendian are redrawn after tilt handling, so they use this frame's
        // orientation.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        // Steam is suppressed while isMiFeng is true. Otherwise DrawZhengQi decides what it does.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // While on the layer named by key 2812 with the mouse down, physics is paused: gravity
        // off, body asleep, velocity zero. Otherwise the flags from labObj are reapplied and
        // horizontal velocity is zeroed while vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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

        // Shadows are on when Lab3D.isAlwaysShowShadow is set or the object is on that same layer,
        // and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // A shake request starts only when nothing is linked by this object and at most a single
        // 2940-type link goes out. Any other case cancels the request at once.
        if (labObj.labRongQi.isZhenDang && !isShaking)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;

                // The shake parent is raised by the number in mlType's first two characters times
                // 0.0075. A prefix reading 10 lifts it by 0.075.
                Vector3 f = gameObject.transform.position + new Vector3(0, float.Parse(mlType.Substring(0, 2)) * 0.0075f, 0);

                // The object is parented to the loaded prefab's instance, so rotating that
                // instance swings the object around the raised point.
                gmeShake = Instantiate(Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(51122)), f, Quaternion.identity) as GameObject;
                gameObject.transform.parent = gmeShake.transform;

                isShaking = true;
                startTimeZD = Time.time;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if (isShaking)
        {
            // After lifeTimeZD seconds, the saved pose is written back, the parent is destroyed
            // and isZhenDang is cleared. The request can only start again once isZhenDang is set
            // anew.
            if (Time.time - startTimeZD > labObj.labRongQi.lifeTimeZD)
            {
                isShaking = false;
                gameObject.transform.position = backupPosition;
                gameObject.transform.eulerAngles = backupeulerAngles;
                Destroy(gmeShake);
                labObj.labRongQi.isZhenDang = false;
            }
            else
            {
                // Each frame the object is re-parented, the parent's z angle moves, the local
                // rotation is zeroed so the object takes the parent's angle, and it is unparented
                // again, keeping its world pose.
                gameObject.transform.parent = gmeShake.transform;

                // The angle sweeps up to maxRadZD, then down to minRadZD, at speedZD degrees per
                // second. With speedZD 100 and a 0.02 s frame, each step is 2 degrees. Any value
                // above 180 is first flipped to its negative.
                if (labObj.labRongQi.boolZD)
                {
                    if (labObj.labRongQi.currentRadZD > 180f)
                    {
                        labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
                    }
                    if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
                    {
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = false;
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                else
                {
                    if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
                    {
                        labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                    else
                    {
                        labObj.labRongQi.boolZD = true;
                        labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                    }
                }
                gmeShake.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.transform.parent = null;
            }
        }

        // While pouring or shaking, every link point is turned off except the exempt link type.
        // Once neither is active, all are turned back on, except the first centre link while the
        // tube is tilted.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            for (int n = 0; n < labObj.linkByPropertys.Count; n++)
            {
                labObj.linkByPropertys[n].isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            for (int n = 0; n < labObj.linkByPropertys.Count; n++)
            {
                labObj.linkByPropertys[n].isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
            if (labObj.intDates[0] != 0 && labObj.intDates[0] != 180)
            {
                labObj.linkToPropertys[0].isEnable = false;
            }
        }

        // Link points are refreshed before resolving links, and again after the object has been
        // moved and clamped, so they match the final pose of the frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }


    /// <summary>
    /// The guard covers a prefab without the mouth child. Entry 0 then keeps its previous position.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        if (linkByCenterShiGuanKou != null)
        {
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou.transform.position;
        }

    }

    /// <summary>
    /// Entries 0, 1 and 3 follow the centre child and entry 2 follows the object's own origin.
    /// Index 3 has to exist by the time this first runs.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = gameObject.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        GameObject gme;

        // Link placement is skipped while the object is on the layer named by key 2812 with the
        // mouse down, leaving the pointer in control.
        if (gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Every link other than the 2940 type makes the body kinematic, so physics no longer
            // moves it.
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                // For the 31258 link type, a frame that finds a tilt only resets the rotation. The
                // position snaps to the link-by point plus the stored offset once the tilt is
                // zero, which happens in a later frame.
                if (linkedTo.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31258))
                {
                    if (transform.localEulerAngles.z != 0)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    }
                }
                else
                {
                    // Other link types subtract the centre child's world-space offset, so the
                    // centre child, not the origin, lands on the target.
                    labObj.gmeObj.transform.position = 
                        linkedTo.linkByProperty.position 
                        + linkedTo.relativePosition
                        - gameObject.transform.TransformVector(linkToCenter.transform.localPosition);
                }
            }
            else
            {
                // For the 2940 type, only z is copied from the linked object. When the object is
                // off the 2812 layer with more than one outgoing link, that copy is skipped.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                {
                    if (labObj.linkedTos.Count != 1)
                    {
                        continue;
                    }
                }

                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    gme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(
                        labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y,
                        gme.transform.position.z);
                }
            }
        }
    }
}
