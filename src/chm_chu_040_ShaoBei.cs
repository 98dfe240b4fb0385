/*
 * Sets up and runs one lab vessel object in a 3D lab scene. The prefix of the prefab's name
 * selects one of five size variants. Awake reads that prefix, picks the variant string mlType and
 * an edge inset, renames the object from a shared counter, and registers a LabObjectChem with
 * movement limits, link slots, a collision box and a seven-entry menu. Start then fills the
 * labRongQi shape, volume and pouring tables, scaled from the body's x scale, and hands over the
 * particle systems. Each frame, Update refreshes the menu, draws the contents, handles pouring and
 * overflow, totals mass, switches physics and shadows, runs one ignition check and re-syncs link
 * positions. LateUpdate then adjusts where the particles sit.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_chu_040_ShaoBei : MonoBehaviour
{
    /// <summary>
    /// The GameObject this component is attached to. Awake renames it, and every child lookup
    /// starts from it.
    /// </summary>
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    private GameObject gmeScreen2DCenter;

    private GameObject gmeTextNoraml;
    private GameObject gmePointText;

    /// <summary>
    /// Body x scale divided by 0.3. It scales the HRStep table, the bottom heights and the menu
    /// offset. A body scale of 0.3 gives 1, and 0.513 gives 1.71.
    /// </summary>
    private float initMeshScale;
    /// <summary>
    /// Body x scale divided by 0.513. It scales the fill points, the solid pour offsets and the top
    /// heights. A body scale of 0.513 gives 1, and 0.3 gives about 0.585.
    /// </summary>
    private float initOtherScale;

    private GameObject gmeTalmeRelPoint;
    private GameObject gmeLiquidMesh;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten children, found by one prefix with the digits 0 to 9 appended. Update passes the array
    /// by ref to DrawAll.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Assigned outside this code. Start stops it, and Update passes it to DrawZhengQi only while
    /// isMiFeng stays false.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;

    /// <summary>
    /// The record that registers this object with Lab3D. Awake creates it, Start fills its
    /// labRongQi tables, and Update changes its mass, menu states and positions every frame.
    /// </summary>
    private LabObjectChem labObj;
    /// <summary>
    /// The variant string that Awake picks from the name prefix. Awake and Start compare it to
    /// choose per-variant numbers. Start also runs float.Parse on it to scale QDStep, so each
    /// variant's string must parse as a number.
    /// </summary>
    string mlType;
    /// <summary>
    /// Distance by which the x and z position limits are pulled in from the desktop edges. It runs
    /// from 0.025 for the first variant to 0.0425 for the last, and stays 0 if no prefix matches.
    /// </summary>
    private float halfR;

    /// <summary>
    /// Set outside this code. In the ignition check, Update looks at whichever of Ps1 and Ps2 is
    /// playing, checking Ps1 first.
    /// </summary>
    public ParticleSystem Ps1;
    public ParticleSystem Ps2;

    /// <summary>
    /// Awake resolves the child objects, chooses the variant, builds and configures labObj, and
    /// adds it to Lab3D.labObjs. Start depends on labObj, mlType and both scale factors, so it
    /// needs this method to have run first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        Rigidbody rigidbody;
        Lab3D.LinkByProperty linkByProperty;
        Lab3D.LinkToProperty linkToProperty;

        gmeObjMain = gameObject;

        // Children are found by name prefix. Later code uses these fields directly, so the prefab
        // needs a child matching each prefix.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132));
        gmeScreen2DCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48400));
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35554));

        // The first matching prefix wins. Each branch sets mlType and renames the object with the
        // current Lab3D.ObjNameNO, then increments the counter, so successive instances get
        // distinct names. If no prefix matches, mlType stays null, the name is kept, and the chain
        // below logs an error.
        if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48432)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48462) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48492)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48532) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48562)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48602) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48632)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48662) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48692)))
        {
            mlType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882);
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48722) + Lab3D.ObjNameNO++;
        }

        // Only the x component is read, so scaling y or z unevenly does not change either factor.
        initMeshScale = gmeBody.transform.localScale.x / 0.3f;
        initOtherScale = gmeBody.transform.localScale.x / 0.513f;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        // Exactly ten granule children are expected, with suffixes 0 through 9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Uses ObjNameNO minus 1 because the rename above already incremented the counter. If the
        // counter was 4, the name gets 4, the counter becomes 5, and showName uses 4 again.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48752) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Points the chemistry container back at its owning record.
        labObj.chemContainer.labObj = labObj;

        // Each variant gets its own prefab name, type string and halfR. halfR grows from 0.025 for
        // the first variant to 0.0425 for the fifth. With no match, nothing is set here except the
        // logged error.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48760);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48840);
            halfR = 0.025f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48868);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48948);
            halfR = 0.03f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48976);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49056);
            halfR = 0.0325f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49084);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49164);
            halfR = 0.035f;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49192);
            labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49272);
            halfR = 0.0425f;
        }
        else
        {
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49300));
        }

        // Snapshot of the starting transform. Start writes it back to the transform after the
        // tables are built.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Physics settings are copied from the Rigidbody when one is present. Without one, gravity
        // and kinematic are off and mass defaults to 1. Update recomputes mass every frame in
        // either case.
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

        // Every position axis is an interval. x and z are pulled in by halfR on both sides and y
        // uses the desk limits unchanged. With desktopMin.x of -1 and halfR of 0.03, the minimum x
        // is -0.97.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+halfR, Lab3D.labScene.desktopMin.y,
            Lab3D.labScene.desktopMin.z+halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-halfR, Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z-halfR);
        // Euler x and y are fixed, using the zero vector given as the minimum, and z is
        // unrestricted. Velocity x and z are fixed, and y takes the interval from -10 to 0.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0, -10, 0);
        labObj.limitMaxVelocity = new Vector3(0, 0, 0);

        // First link-by slot. It accepts up to five links, with ranges of ±0.03 in x, 0.105 to
        // 0.14 in y and ±0.055 in z. Its position is refreshed to the object's world position by
        // UpdateLinkByPropertys.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98000);
        linkByProperty.maxLinkCount = 5;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMin.y = 0.105f;
        linkByProperty.rangeMax.y = 0.14f;
        linkByProperty.rangeMin.z = -0.055f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Second link-by slot. It takes a single link in a lower box: ±0.03 in x, 0 to 0.08 in y
        // and -0.01 to 0.055 in z.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(90258);
        linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(98010);
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMin.y = 0;
        linkByProperty.rangeMax.y = 0.08f;
        linkByProperty.rangeMin.z = -0.01f;
        linkByProperty.rangeMax.z = 0.055f;
        labObj.linkByPropertys.Add(linkByProperty);

        // The six link-to entries that follow all use the body's prefix string as linkNameSW and a
        // zero position. UpdateLinkToPropertys writes the world position into each before Start's
        // first use of them.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0;
        // The first variant sets ry to 0.02 on this entry, and every other variant sets it to
        // 0.01.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            linkToProperty.ry = 0.02f;
        }
        else
        {
            linkToProperty.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20844);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
        linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31132));

        labObj.isMenuEnable = true;

        // The menu offset grows with initMeshScale: 30 on x and y at a scale of 1. Entries 0 and 1
        // start enabled and the other five start at state 2. Update re-evaluates only entries 0
        // and 1, and only under auto control.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30*initMeshScale, 30 * initMeshScale, 0);
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32264);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[6] = 2;

        labObj.settingDialogName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);

        // Registration makes the object reachable through Lab3D, including the guid lookups used
        // by linked objects.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Start builds the vessel's geometry and volume tables from the scale factors and mlType. It
    /// then wires the particle systems, restores the snapshot transform, clamps it to the limits
    /// and syncs the links. It ends with one direct Update call, so the first frame gets two Update
    /// passes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        psParticleSteam.Stop();

        // Nine rows of two values, all multiplied by initMeshScale. Column 0 rises from 0.002 to
        // 0.0688, and column 1 from 0.0159 to 0.0267. CreatInitMeshShaoBei reads this table, so
        // the table must be filled before that call.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f*initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0159f*initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f*initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0195f*initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f*initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0213f*initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.006f*initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0229f*initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.008f*initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0236f*initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.01f*initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.024f*initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.056f*initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0249f*initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.064f*initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.026f*initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0688f*initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0267f*initMeshScale;

        labObj.labRongQi.CreatInitMeshShaoBei(true, true, true, initMeshScale);

        // Scaled by initOtherScale. At a factor of 1 this is (-0.06, 0.11752, 0).
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.06f * initOtherScale, 0.11752f * initOtherScale, 0);

        // Three rows. Column 0 holds -90, 0 and 90, and column 1 holds +0.04, 0 and -0.04 times
        // initOtherScale.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 90;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        // The bottom height equals HRStep row 0 and HVStep row 0. maxHeightQD adds a fixed 0.05
        // that is not scaled. The axis runs from that bottom up to 0.123 times initOtherScale.
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.1172f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.123f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.04f * initOtherScale;

        // Rows of height and mark value, with 0 at the bottom height. The last row's value becomes
        // the maximum volume below. The fifth variant has seven rows and ends at an unscaled
        // height of 0.1172 with value 650. The other four end at 0.1172 times body scale over
        // 0.513, which equals 0.1172 times initOtherScale. Their middle heights are not scaled.
        if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            labObj.labRongQi.HVCount = 7;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f*initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0262f;
            labObj.labRongQi.HVStep[1, 1] = 100;
            labObj.labRongQi.HVStep[2, 0] = 0.04419f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.0622f;
            labObj.labRongQi.HVStep[3, 1] = 300;
            labObj.labRongQi.HVStep[4, 0] = 0.0802f;
            labObj.labRongQi.HVStep[4, 1] = 400;
            labObj.labRongQi.HVStep[5, 0] = 0.0982f;
            labObj.labRongQi.HVStep[5, 1] = 500;
            labObj.labRongQi.HVStep[6, 0] = 0.1172f;
            labObj.labRongQi.HVStep[6, 1] = 650;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f*initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.0216f;
            labObj.labRongQi.HVStep[1, 1] = 50;
            labObj.labRongQi.HVStep[2, 0] = 0.0789f;
            labObj.labRongQi.HVStep[2, 1] = 250;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
            labObj.labRongQi.HVStep[3, 1] = 185;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48592))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f*initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01937f;
            labObj.labRongQi.HVStep[1, 1] = 40;
            labObj.labRongQi.HVStep[2, 0] = 0.0724f;
            labObj.labRongQi.HVStep[2, 1] = 200;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
            labObj.labRongQi.HVStep[3, 1] = 250;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(48522))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f*initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01882f;
            labObj.labRongQi.HVStep[1, 1] = 30;
            labObj.labRongQi.HVStep[2, 0] = 0.06692f;
            labObj.labRongQi.HVStep[2, 1] = 150;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
            labObj.labRongQi.HVStep[3, 1] = 185;
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(40562))
        {
            labObj.labRongQi.HVCount = 4;
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.002f*initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;
            labObj.labRongQi.HVStep[1, 0] = 0.01475f;
            labObj.labRongQi.HVStep[1, 1] = 20;
            labObj.labRongQi.HVStep[2, 0] = 0.05693f;
            labObj.labRongQi.HVStep[2, 1] = 100;
            labObj.labRongQi.HVStep[3, 0] = 0.1172f*gmeBody.transform.localScale.x/0.513f;
            labObj.labRongQi.HVStep[3, 1] = 125;
        }
        else
        {
            // No variant matched, so the error is logged and HVStep is left unassigned here.
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49322));
        }

        // Eight rows. Column 0 steps down from 90 to 15. Column 1 is k times the parsed mlType
        // divided by 500, for k from 20 to 650. For a parsed value P, row 1 is 0.04P, row 6 is
        // exactly P and row 7 is 1.3P. Column 2 is 0 in every row.
        labObj.labRongQi.QDCount = 8;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 70;
        labObj.labRongQi.QDStep[1, 1] = 20*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 60;
        labObj.labRongQi.QDStep[2, 1] = 100*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 50;
        labObj.labRongQi.QDStep[3, 1] = 250*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 40;
        labObj.labRongQi.QDStep[4, 1] = 350*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 400*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[5, 2] = 0;
        labObj.labRongQi.QDStep[6, 0] = 20;
        labObj.labRongQi.QDStep[6, 1] = 500*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[6, 2] = 0;
        labObj.labRongQi.QDStep[7, 0] = 15;
        labObj.labRongQi.QDStep[7, 1] = 650*float.Parse(mlType)/500f;
        labObj.labRongQi.QDStep[7, 2] = 0;

        // Takes the last HVStep row's value times 1e-6. For the fifth variant, 650 becomes
        // 0.00065.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1]*0.000001f; //最大体积

        // Called after fMaxV is set, with the same container.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0, 0.05f, 0);
        labObj.labRongQi.psChenDianTypeBPosition = new Vector3(0, 0.05f, 0);

        // For each of the four systems, this keeps the emission and shape module handles on
        // labRongQi and stops the system. Update later passes the owning GameObjects to DrawQiPao
        // and DrawChenDian.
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

        // Puts back the Awake snapshot. Rotation is reset to identity before the stored Euler
        // angles are applied, so any earlier rotation is discarded.
        labObj.gmeObj.transform.position = labObj.position0;

        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Reapplies the gravity and kinematic flags captured in Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamps position and velocity to the Awake limits before the link slots are synced, so
        // the slots receive the clamped position.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one Update pass immediately. Unity also calls Update this frame, so the first frame
        // is processed twice.
        Update();
    }

    /// <summary>
    /// Runs after every Update. Each particle system is adjusted using its own child's local
    /// position, with mode 0 for both bubble systems and 1 and 2 for the two ChenDian systems.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    /// <summary>
    /// Copies the current world position into every link-by slot. Update calls it both before and
    /// after the position clamps, so slots track the final transform.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        foreach (Lab3D.LinkByProperty lbp in labObj.linkByPropertys)
        {
            lbp.position = labObj.gmeObj.transform.position;
        }
    }


    /// <summary>
    /// Same as UpdateLinkByPropertys, but for the link-to entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }


    //它被连接至哪些对象
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While the object is on the named layer and the mouse is down, it returns early. Linked
        // objects then do not move it, and screen2DCenterPosition is not updated here. Update sets
        // that position again at its end anyway.
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) &&
            Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            GameObject gmeTemp;

            // For every link type except the one named string, the body becomes kinematic and
            // snaps to the linker's position plus the stored offset. If several links qualify, the
            // last one processed sets the final position.
            if (lt.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) ||
                     labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
                {
                    gmeTemp = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                        labObj.gmeObj.transform.position.y, gmeTemp.transform.position.z);
                }
            }
        }


        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }

    /// <summary>
    /// The per-frame pass, in order: menu states, drawing contents, pouring and overflow, mass
    /// total, physics mode, shadows, the ignition check, then link sync and clamping. Later steps
    /// read state set by earlier ones in the same frame, so reordering them changes behaviour.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        Rigidbody rigidbody;
        LabObject labObjTemp;
        ParticleSystem ps;
        ParticleSystem.Particle[] particles;
        bool isQidi;
        int count;
        int i;

        // Cleared at the start of each frame. The steam drawing below runs only if the flag is
        // still false after the draw calls.
        labObj.chemContainer.isMiFeng = false;

        // Entries in the Hide state are left alone. Entry 0 starts enabled and drops to 0 if
        // isTalmeRel or isDaoZhi is set, or if anything is linked onto this object. Entry 1 is
        // enabled only while isDaoZhi or isTalmeRel is set.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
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
            }

            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        // The contents are drawn before pouring and overflow are handled. DealTalmeRel and
        // DealYiChu then act on this frame's state.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo,
            ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from the Rigidbody mass (0 without one) plus all_zhi_liang times 0.001,
        // minus all_fuli. A Rigidbody mass of 0.2, all_zhi_liang of 100 and all_fuli of 0.02 give
        // 0.28.
        labObj.mass = 0;
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }

        labObj.mass += labObj.chemContainer.all_zhi_liang*0.001f - labObj.chemContainer.all_fuli;
        // Adds the mass of each object linked onto this one, skipping a linker that is on the
        // named layer while the mouse is down. Each linker's mass is whatever it last computed, so
        // it may come from this frame or the previous one, depending on Update order.
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            labObjTemp = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown &&
                labObjTemp.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
            {
                continue;
            }

            labObj.mass += labObjTemp.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = UnityEngine.Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While the object is being held on the layer, or isTalmeRel is set, gravity is turned
        // off, the body is made non-kinematic, put to sleep and given zero velocity. Otherwise the
        // Awake flags return, the body wakes, and only vertical velocity is kept.
        if ((gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) &&
             Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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
            labObj.gmeObj.GetComponent<Rigidbody>().velocity =
                new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on when the global flag is set or the object is on the named layer, and off
        // otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Runs only when the species for the first string is present with more than zero mol and
        // wendu is above 40. If the second species is at or below 0.21 of all_qiti_mol, the rate
        // is set to 0. With all_qiti_mol at 1.0, 0.21 stays at 0 and 0.3 moves on to the particle
        // test.
        if (labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97700)) != -1)
        {
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97700))] > 0)
            {
                if (labObj.chemContainer.wendu > 40)
                {
                    if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238))] <=
                        0.21f*labObj.chemContainer.all_qiti_mol)
                    {
                        labObj.chemContainer.fanYingSpeed = 0;
                    }

                    if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(38238))] >
                        0.21f*labObj.chemContainer.all_qiti_mol)
                    {
                        // Ps1 is preferred when both are playing. If neither is playing, the rate
                        // is set to 0 and the named child's particle system is stopped.
                        ps = null;
                        if (Ps1.isPlaying)
                        {
                            ps = Ps1;
                        }
                        else if (Ps2.isPlaying)
                        {
                            ps = Ps2;
                        }

                        if (ps != null)
                        {
                            isQidi = false;
                            // The buffer is sized to the live particle count, and only the count
                            // GetParticles reports is scanned. A single particle within 0.1 of
                            // this object sets isQidi, and the loop continues to the end without
                            // breaking.
                            particles = new ParticleSystem.Particle[ps.particleCount];
                            count = ps.GetParticles(particles);

                            for (i = 0; i < count; i++)
                            {
                                if (Vector3.Distance(gameObject.transform.position, particles[i].position) < 0.1f)
                                {
                                    isQidi = true;
                                }
                            }

                            // A nearby particle sets the rate to 0.1 and starts the named child's
                            // system if it is idle. No nearby particle sets the rate to 0 and
                            // stops that system.
                            if (isQidi)
                            {
                                labObj.chemContainer.fanYingSpeed = 0.1f;
                                if (!Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                    .isPlaying)
                                {
                                    Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                        .Play();
                                }
                            }
                            else
                            {
                                labObj.chemContainer.fanYingSpeed = 0;
                                if (Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                    .isPlaying)
                                {
                                    Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                        .Stop();
                                }
                            }
                        }
                        else
                        {
                            labObj.chemContainer.fanYingSpeed = 0;
                            if (Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                .isPlaying)
                            {
                                Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                                    .Stop();
                            }
                        }
                    }
                    else if (Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                        .isPlaying)
                    {
                        Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                            .Stop();
                    }
                }
            }
            else if (Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                .isPlaying)
            {
                Lab3D.GetChildGameObjectByName(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(97720)).GetComponent<ParticleSystem>()
                    .Stop();
            }
        }

        // The slots are synced first so Lab3D.UpdateLinkTos and UpdateTransFormForLink read this
        // frame's position. After clamping, they are synced again so the stored positions match
        // the final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Refreshed last, after all moves, which also covers frames where UpdateTransFormForLink
        // returned early.
        labObj.labMenu.screen2DCenterPosition = gmeScreen2DCenter.transform.position;
    }
}
