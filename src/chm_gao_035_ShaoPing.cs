/*
 * Sets up a chemistry container object whose size variant comes from its game object name, and
 * keeps its physics, links and contents display up to date each frame. Awake picks the variant,
 * renames the object and builds a LabObjectChem descriptor. The descriptor holds link points,
 * movement limits, a seven-entry menu and the profile and volume tables of its labRongQi, and is
 * added to Lab3D.labObjs. Start hands the particle systems to labRongQi and reapplies the saved
 * transform and rigidbody settings. Update recomputes sealing, inverted pose, cleared contents,
 * drawing, mass and rigidbody behaviour, then refreshes and applies links and clamps motion.
 */
using System;
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class chm_gao_035_ShaoPing : MonoBehaviour
{
    /// <summary>
    /// The object this component is attached to, cached in Awake; every child lookup below searches
    /// under it.
    /// </summary>
    GameObject gmeObjMain;
    /// <summary>
    /// Anchor whose position is copied into the second and third link-to entries and into the
    /// position fix-up of UpdateTransFormForLink.
    /// </summary>
    GameObject linkToCenter;
    /// <summary>
    /// Anchor whose position feeds linkByPropertys[0]; in Update, a linked object counts toward
    /// sealing only when it sits within 0.001 of this point.
    /// </summary>
    GameObject linkByCenter;
    /// <summary>
    /// Anchor whose position feeds linkByPropertys[1] each time UpdateLinkByPropertys runs.
    /// </summary>
    GameObject linkByMaoJin;

    GameObject gmeShadowCylinder;
    /// <summary>
    /// Renderer source for the shadow toggle in Update, and the x scale that initMeshScale and
    /// initOtherScale are derived from.
    /// </summary>
    GameObject gmeBody;
    /// <summary>
    /// Only moved to a screen point or destroyed here; Update skips both steps while it is null.
    /// </summary>
    GameObject gmeTextNoraml;
    GameObject gmePointText;

    GameObject gmeLiquidMesh;
    /// <summary>
    /// Body x scale divided by 0.92, so a body scale of 0.92 gives 1; it scales the wall profile,
    /// the menu offset and some axis points.
    /// </summary>
    float initMeshScale;
    /// <summary>
    /// Body x scale divided by 2, so a body scale of 2 gives 1; it scales most HVStep heights and
    /// the top and opening points.
    /// </summary>
    float initOtherScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children looked up in Awake with the suffixes 0 to 9, passed by ref to DrawAll each
    /// frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;
    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public so it can be assigned on the component; Start stops it, and Update either stops it or
    /// passes it to DrawZhengQi.
    /// </summary>
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    LabObjectChem labObj;
    /// <summary>
    /// Text chosen from the name prefix in Awake; it is later passed to float.Parse to scale the
    /// volume tables, so it has to hold a number.
    /// </summary>
    string mlType;
    /// <summary>
    /// Per-variant margin that insets the x and z desktop limits so the object stays inside the
    /// desktop edges.
    /// </summary>
    float halfR;

    /// <summary>
    /// Runs once before Start and Update, which both depend on what it builds. It finds the child
    /// objects, picks the variant from the name, and fills labObj with links, limits, menu and
    /// container tables. It registers labObj in Lab3D.labObjs before the tables are built, so they
    /// are filled on the registered object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = gameObject;
        // The body has to be found before the scale ratios below are computed, since both divide
        // its x scale.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42550));

        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));

        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250));
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(39114));
        linkByMaoJin = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(115376));
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35554));

        // The first matching name prefix wins. Each branch sets mlType and renames the object with
        // a fixed prefix plus Lab3D.ObjNameNO, post-incremented, so each instance gets its own
        // number; with the counter at 4 the name ends in 4 and the counter becomes 5. If no prefix
        // matches, mlType stays null and the name is kept.
        if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57394)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40488);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57436) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57478)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57522) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57566)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57610) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57654)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57698) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57742)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42974);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57788) + Lab3D.ObjNameNO++;
        }

        // These two meshes are held in fields because Update passes them by ref to DrawAll every
        // frame.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));

        // For example, a body x scale of 0.46 gives initMeshScale 0.5 and initOtherScale 0.23.
        initMeshScale = gmeBody.transform.localScale.x / 0.92f;
        initOtherScale = gmeBody.transform.localScale.x / 2f;

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));

        gmeSolidMeshKeLi = new GameObject[10];
        // Child names are the lookup prefix followed by the digit, so the slots hold the children
        // ending in 0 through 9 in that order.
        for (int i = 0; i < 10; i++) gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // When one of the rename branches ran, ObjNameNO - 1 is the number just appended to the
        // object name, so showName carries the same number.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57834) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // Matches the mlType values set above and picks the prefab name, type and halfR for each
        // variant; halfR grows from 0.0215 to 0.063 across the five branches. If nothing matches,
        // an error is logged and halfR stays 0, so the limits are not inset.
        if (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40488) == mlType)
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57846);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57938);
            halfR = 0.0215f;
        }
        else if (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562) == mlType)
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(57978);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21486);
            halfR = 0.028f;
        }
        else if (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336) == mlType)
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(58072);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21528);
            halfR = 0.039f;
        }
        else if (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882) == mlType)
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(58166);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21570);
            halfR = 0.05f;
        }
        else if (vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42974) == mlType)
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(58260);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(23976);
            halfR = 0.063f;
        }
        else
        {
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(43554));
        }

        // Start writes these back onto the transform, so the pose captured here is the one the
        // object starts with.
        labObj.position0 = gameObject.transform.position;
        labObj.eulerAngles0 = gameObject.transform.eulerAngles;
        labObj.scale0 = gameObject.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Rigidbody settings are copied so Update can restore them after overriding them. Without
        // a rigidbody the defaults are no gravity, not kinematic and mass 1.
        Rigidbody rgbd = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rgbd != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rgbd.useGravity;
            labObj.isKinematic = rgbd.isKinematic;
            labObj.mass = rgbd.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // Position is limited to the desktop box inset by halfR in x and z; for example
        // desktopMin.x of -0.5 with halfR 0.028 gives a minimum x of -0.472. Rotation x and y use
        // LIMIT_FIXED and z uses LIMIT_NONE. Velocity y is limited to the interval -10 to 0, and x
        // and z use LIMIT_FIXED.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        Lab3D.LinkByProperty linkByProperty;

        // First link-by entry, index 0, with the same lookup key as linkByCenter, so
        // UpdateLinkByPropertys keeps it on that anchor. The first two variants get a smaller
        // capture box, ±0.02 by ±0.03, than the others, which get ±0.03 by ±0.05.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(23694); linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(39114);
        linkByProperty.maxLinkCount = 1;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40488) || mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            linkByProperty.rangeMin.x = -0.02f; linkByProperty.rangeMin.y = -0.03f; linkByProperty.rangeMin.z = -0.02f;
            linkByProperty.rangeMax.x = 0.02f; linkByProperty.rangeMax.y = 0.03f; linkByProperty.rangeMax.z = 0.02f;
        }
        else
        {
            linkByProperty.rangeMin.x = -0.03f; linkByProperty.rangeMin.y = -0.05f; linkByProperty.rangeMin.z = -0.03f;
            linkByProperty.rangeMax.x = 0.03f; linkByProperty.rangeMax.y = 0.05f; linkByProperty.rangeMax.z = 0.03f;
        }
        labObj.linkByPropertys.Add(linkByProperty);

        // Second link-by entry, index 1, kept on linkByMaoJin; its z range is only ±0.0001 against
        // ±0.03 in x and y.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(114972); linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f; linkByProperty.rangeMin.y = -0.03f; linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.x = 0.03f; linkByProperty.rangeMax.y = 0.03f; linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.LinkToProperty linkToProperty;

        // The order of the link-to entries matters: UpdateLinkToPropertys moves entries 1 and 4
        // onward to the object origin and entries 2 and 3 to linkToCenter. Entry 1 is DingDian on
        // all three axes with zero minimum ranges.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 2 is one of the two link types that UpdateTransFormForLink offsets by
        // linkToCenter. It is HuaDong along y, with a symmetric range per variant from ±0.02 to
        // ±0.06, and _rangeMin and _rangeMax hold the same values.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21152); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty.position = linkToCenter.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40488))
        {
            linkToProperty.rangeMin.y = -0.03f; linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = -0.03f; linkToProperty._rangeMax.y = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            linkToProperty.rangeMin.y = -0.02f; linkToProperty.rangeMax.y = 0.02f;
            linkToProperty._rangeMin.y = -0.02f; linkToProperty._rangeMax.y = 0.02f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            linkToProperty.rangeMin.y = -0.03f; linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = -0.03f; linkToProperty._rangeMax.y = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            linkToProperty.rangeMin.y = -0.04f; linkToProperty.rangeMax.y = 0.04f;
            linkToProperty._rangeMin.y = -0.04f; linkToProperty._rangeMax.y = 0.04f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42974))
        {
            linkToProperty.rangeMin.y = -0.06f; linkToProperty.rangeMax.y = 0.06f;
            linkToProperty._rangeMin.y = -0.06f; linkToProperty._rangeMax.y = 0.06f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 3 is built the same way as entry 2, except that for the variant keyed 35336
        // rangeMin and rangeMax are zero while _rangeMin and _rangeMax stay at ±0.03.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22250);
        linkToProperty.position = linkToCenter.transform.position;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40488))
        {
            linkToProperty.rangeMin.y = -0.03f; linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = -0.03f; linkToProperty._rangeMax.y = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            linkToProperty.rangeMin.y = -0.02f; linkToProperty.rangeMax.y = 0.02f;
            linkToProperty._rangeMin.y = -0.02f; linkToProperty._rangeMax.y = 0.02f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            linkToProperty.rangeMin.y = -0f; linkToProperty.rangeMax.y = 0f;
            linkToProperty._rangeMin.y = -0.03f; linkToProperty._rangeMax.y = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            linkToProperty.rangeMin.y = -0.04f; linkToProperty.rangeMax.y = 0.04f;
            linkToProperty._rangeMin.y = -0.04f; linkToProperty._rangeMax.y = 0.04f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42974))
        {
            linkToProperty.rangeMin.y = -0.06f; linkToProperty.rangeMax.y = 0.06f;
            linkToProperty._rangeMin.y = -0.06f; linkToProperty._rangeMax.y = 0.06f;
        }
        linkToProperty.ryRevType = 1;
        linkToProperty.ry = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entry 4 is DingDian on y; ry is 0.02 for the variant keyed 40562 and 0.01 for every
        // other variant.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0;
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
            linkToProperty.ry = 0.02f;
        else
            linkToProperty.ry = 0.01f;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entries 5 and 6 differ only in link type; both are DingDian on y at the origin, with no
        // ry set.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632); linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Uses the same name key as the link entries that follow the object origin.
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56592));

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        // The menu offset scales with initMeshScale, so a scale of 1 gives (30, 30, 0) and 0.5
        // gives (15, 15, 0).
        labObj.labMenu.menuPosition = new Vector3(30F * initMeshScale, 30F * initMeshScale, 0F);
        // iCount has to match the seven-slot arrays below. Entries 0 and 2 share a label string;
        // entry 0 starts hidden, and Update rewrites the states of entries 1 and 2 while auto
        // control is on.
        labObj.labMenu.iCount = 7;

        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(39922);
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(39922);
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.strMenu[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.strMenu[5] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.strMenu[6] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);

        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[3] = 0;
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.iMenuState[6] = 0;

        labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

        // Registered before the container tables are built, so those tables are filled in on the
        // object already in the list.
        Lab3D.labObjs.Add(labObj);

        float r;
        float t;

        // The first 27 rows of the profile trace an arc of radius r = 0.023 * initMeshScale, with
        // t stepping by 0.104719765 rad (6 degrees) up to 156 degrees. Each row is (r - r·cos t +
        // 0.0014·s, r·sin t). With s = 1, row 0 is (0.0014, 0) and row 15, at 90 degrees, is
        // (0.0244, 0.023). Rows 27 to 29 are fixed points.
        labObj.labRongQi.HRCount = 30;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        r = 0.023f * initMeshScale;
        t = 0;
        for (int j = 0; j < 27; j++)
        {
            labObj.labRongQi.HRStep[j, 0] = r - r * Mathf.Cos(t) + 0.0014f * initMeshScale;
            labObj.labRongQi.HRStep[j, 1] = r * Mathf.Sin(t);
            t += 0.104719765f;
        }
        labObj.labRongQi.HRStep[27, 0] = 0.048f * initMeshScale;
        labObj.labRongQi.HRStep[27, 1] = 0.007f * initMeshScale ;
        labObj.labRongQi.HRStep[28, 0] = 0.0509f * initMeshScale;
        labObj.labRongQi.HRStep[28, 1] = 0.0056f * initMeshScale ;
        labObj.labRongQi.HRStep[29, 0] = 0.0934f * initMeshScale;
        labObj.labRongQi.HRStep[29, 1] = 0.0056f * initMeshScale ;

        // Called only after all 30 HRStep rows are filled, since it reads them.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Eight rows of the second table. Column 1 is scaled by mlType / 500, so a mlType of "250"
        // gives 50 in row 1 and 300 in row 7. Row 0 uses initMeshScale and the other rows use
        // initOtherScale.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.0014f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0253f * initOtherScale;
        labObj.labRongQi.HVStep[1, 1] = 100 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[2, 0] = 0.0435f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 200 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[3, 0] = 0.0535f * initOtherScale;
        labObj.labRongQi.HVStep[3, 1] = 250 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[4, 0] = 0.0635f * initOtherScale;
        labObj.labRongQi.HVStep[4, 1] = 300 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[5, 0] = 0.0839f * initOtherScale;
        labObj.labRongQi.HVStep[5, 1] = 400 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[6, 0] = 0.1041f * initOtherScale;
        labObj.labRongQi.HVStep[6, 1] = 500 * float.Parse(mlType) / 500f;
        labObj.labRongQi.HVStep[7, 0] = 0.203f * initOtherScale;
        labObj.labRongQi.HVStep[7, 1] = 600 * float.Parse(mlType) / 500F;

        // Seven rows whose first column falls from 105 to 30. The second column uses the same
        // mlType / 500 scaling as HVStep, and the third column is always 0.
        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 105;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 98;
        labObj.labRongQi.QDStep[1, 1] = 100 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 90;
        labObj.labRongQi.QDStep[2, 1] = 200 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 83;
        labObj.labRongQi.QDStep[3, 1] = 300 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 78;
        labObj.labRongQi.QDStep[4, 1] = 400 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 73;
        labObj.labRongQi.QDStep[5, 1] = 500 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[5, 2] = 0;
        labObj.labRongQi.QDStep[6, 0] = 30;
        labObj.labRongQi.QDStep[6, 1] = 600 * float.Parse(mlType) / 500f;
        labObj.labRongQi.QDStep[6, 2] = 0;

        // Three solid rows at -105, 0 and 105, each with a second value of 0.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -105;
        labObj.labRongQi.QDSolidStep[0, 1] = 0;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 105;
        labObj.labRongQi.QDSolidStep[2, 1] = 0;

        // talmeRelPoint.y, the 0.203 top scaled by initOtherScale, is also the pivot source in
        // Update: half of it minus 0.0006 is where the object turns when inverted. maxHeightQD
        // sits 0.05 above that top.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0115f * initOtherScale, 0.203f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f;
        labObj.labRongQi.maxHeightQD = 0.203f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.203f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initOtherScale;

        // Taken from the last HVStep row, so it has to come after that table is filled; a mlType
        // of "250" gives 300 * 0.000001 = 0.0003.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001F;
    }

    // Use this for initialization
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // Start runs after Awake, so labObj and the child objects found there are already set up.
        psParticleSteam.Stop();

        LabRongQi.initGasDX(labObj.chemContainer);

        // Emitter offsets are set before the particle systems are handed over below.
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);

        // Each particle child is cached in labRongQi together with its emission and shape modules
        // and then stopped. Type A bubbles become the solid bubbles, type B bubbles the liquid
        // bubbles, and the two sediment types keep their names.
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

        // The rotation is reset to identity before Rotate, so the saved Euler angles are applied
        // from a clean orientation and not added to the current one.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Puts back the rigidbody flags captured in Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps the restored pose and velocity to the limits set in Awake.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link points are refreshed first. Update is then called directly so the first drawn and
        // clamped state exists before the engine's own Update calls.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    /// <summary>
    /// Runs after every Update and passes the two bubble systems with mode 0 and sediment type A
    /// with mode 1, along with their local positions, to PSXiuZheng; sediment type B is not passed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

    /// <summary>
    /// Order matters: sealing is worked out before the clearing and steam steps that read it, and
    /// mass is rebuilt before the rigidbody logic. Links are applied before the position clamp, and
    /// link points are refreshed both before the links are used and after the clamp.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        // While inverted, the minimum y is lifted 0.18 above the desktop.
        if (labObj.labRongQi.isDaoZhi)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y + 0.18f, Lab3D.labScene.desktopMin.z + halfR);
        }
        else
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        }

        // Reset every frame and then set from the linked objects, so sealing lasts only while the
        // linking still holds. Only a linked object within 0.001 of linkByCenter is considered.
        // The first prefix it matches decides and ends the loop: prefix one always seals, prefixes
        // two and three need at least one object linked to it, and prefix four needs more than
        // two. Objects that match none of the prefixes do not end the loop.
        labObj.chemContainer.isMiFeng = false;

        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (!(Vector3.Distance(linkByObj.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)) continue;

            if (linkByObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36632)))
            {
                labObj.chemContainer.isMiFeng = true;
                break;
            }
            else if (linkByObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36660)))
            {
                if (linkByObj.linkedBys.Count > 0) labObj.chemContainer.isMiFeng = true;
                break;
            }
            else if (linkByObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36688)))
            {
                if (linkByObj.linkedBys.Count >= 1) labObj.chemContainer.isMiFeng = true;
                break;
            }
            else if (linkByObj.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(36716)))
            {
                if (linkByObj.linkedBys.Count > 2) labObj.chemContainer.isMiFeng = true;
                break;
            }
        }

        // Entry 1 is enabled only while inverted or while isTalmeRel is set, and otherwise set to
        // 0. Entry 2 is enabled unless inverted. A hidden entry is left as it is.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }

            if (labObj.labMenu.iMenuState[2] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[2] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.labRongQi.isDaoZhi) labObj.labMenu.iMenuState[2] = 0;
            }
        }

        // The pivot is computed from the current pose, at half of talmeRelPoint.y minus 0.0006 in
        // local space. The object is first turned back by its current z angle around that pivot,
        // then given identity rotation and turned 180 degrees about world z. A frame that is
        // already at 180 degrees turns back by -180 and forward by 180, so it ends where it
        // started.
        if (!labObj.labRongQi.isTalmeRel && labObj.labRongQi.isDaoZhi)
        {
            labObj.labRongQi.isForceDeg = true;
            labObj.labRongQi.forceDeg = 180;

            Vector3 pivotLocal = new Vector3(0, labObj.labRongQi.talmeRelPoint.y / 2f - 0.0006f, 0);
            Vector3 pivot = gameObject.transform.TransformPoint(pivotLocal);
            labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, -labObj.gmeObj.transform.eulerAngles.z);
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.RotateAround(pivot, Vector3.forward, labObj.labRongQi.forceDeg);
        }

        // Runs only when inverted and unsealed. Entries whose wutai starts with the first prefix
        // are always cleared; the four other prefixes are cleared only when isDaoZhiAndInWater is
        // false. Clearing zeroes or empties the parallel arrays at index i but leaves the yp entry
        // in place, so the count does not change.
        if (labObj.labRongQi.isDaoZhi && !labObj.chemContainer.isMiFeng)
        {
            for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
            {
                if (labObj.chemContainer.yp[i].wutai.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(26180)) ||
                    (!labObj.labRongQi.isDaoZhiAndInWater &&
                     (labObj.chemContainer.yp[i].wutai.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25942)) ||
                      labObj.chemContainer.yp[i].wutai.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25950)) ||
                      labObj.chemContainer.yp[i].wutai.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25958)) ||
                      labObj.chemContainer.yp[i].wutai.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(25918)))))
                {
                    labObj.chemContainer.yp_zhiliang[i] = 0;
                    labObj.chemContainer.yp_tiji[i] = 0;
                    labObj.chemContainer.yp_mol[i] = 0;
                    labObj.chemContainer.yp_zhiliang_bl[i] = "";
                    labObj.chemContainer.yp_mol_bl[i] = "";
                    labObj.chemContainer.iType[i] = 0;
                    labObj.chemContainer.chendian_mol[i] = 0;
                    labObj.chemContainer.chendian_mol_add[i] = 0;
                    labObj.chemContainer.chendian_mol_reduce[i] = 0;
                }
            }
        }

        // The meshes and particle objects go by ref, so these draw calls can replace the
        // references held in the fields.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // Steam is stopped while sealed; otherwise DrawZhengQi controls it.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from zero every frame so it never builds up over frames. It is rigidbody
        // mass plus all_zhi_liang * 0.001 minus all_fuli, plus the mass of each linked object. For
        // example, 0.2 + 100 * 0.001 - 0.01 gives 0.29 before the linked objects are added.
        labObj.mass = 0;
        Rigidbody rgbd = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rgbd != null)
        {
            labObj.mass = rgbd.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy item in labObj.linkedBys)
        {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(item.linkByGuid);
            // A linked object on the isDragged layer while the mouse is down is skipped, so its
            // mass is not counted while it is being moved.
            if (Lab3D.mouseState == MouseState.MouseDown && linkByObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                continue;

            labObj.mass += linkByObj.mass;
        }

        if (gmeTextNoraml != null)
        {
            // Keeps the label at the screen position of gmePointText.
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While dragged, balanced or inverted, gravity is switched off, the body is left
        // non-kinematic, put to sleep and stopped. The label is destroyed unless the ctrl-button
        // flag is set. Otherwise the saved gravity and kinematic flags come back, the body is
        // woken and only its y velocity is kept.
        bool isDragged = gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown;
        if (isDragged || labObj.labRongQi.isTalmeRel || labObj.labRongQi.isDaoZhi)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }

            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are cast only while isAlwaysShowShadow is set or while the object is on the
        // layer tested in isDragged.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The first refresh gives UpdateLinkTos and UpdateTransFormForLink current link points.
        // The second, after FixPosition, makes the stored points match the clamped position.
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
    /// Indices 0 and 1 depend on the order the two link-by entries were added in Awake.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
        labObj.linkByPropertys[1].position = linkByMaoJin.transform.position;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        int counter;

        counter = 0;
        // The second and third link-to entries follow linkToCenter and the rest follow the object
        // origin. This depends on the order entries were added in Awake.
        foreach (var item in labObj.linkToPropertys)
        {
            counter++;
            if (counter > 3 || counter == 1)
            {
                item.position = gameObject.transform.position;
            }
            else
            {
                item.position = linkToCenter.transform.position;
            }
        }
    }

    /// <summary>
    /// Does nothing while the object is dragged. Every linked-to item other than the 2940 type
    /// makes the rigidbody kinematic and snaps the object to the link-by point plus the relative
    /// offset. For the two center link types the linkToCenter local offset is also applied, with
    /// signs flipped when inverted. For example, point y 1, relative 0.05 and local 0.02 give 1.03
    /// upright and 0.97 inverted.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo item in labObj.linkedTos)
        {
            if (item.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (item.linkToProperty.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21152) ||
                    item.linkToProperty.linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21776))
                {
                    if (labObj.labRongQi.isDaoZhi)
                        labObj.gmeObj.transform.position = item.linkByProperty.position - item.relativePosition + linkToCenter.transform.localPosition;
                    else
                        labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition - linkToCenter.transform.localPosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
                }

                // Skips the z alignment below for every snapped item.
                continue;
            }

            // The 2940 type only copies the linked object's z, and does so only on the isDragged
            // layer or when exactly one item is linked.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
                continue;

            GameObject gmeObj;

            gmeObj = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
        }
    }
}
