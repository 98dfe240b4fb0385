/*
 * Manages a lab object with a root and two movable end objects, linkToCenter1 and linkToCenter2,
 * joined by shape children that are stretched to span them, and it drives two particle emitters at
 * the ends. Awake sorts the object by name prefix into a type, registers translate controls, and
 * builds a LabObject with its limits, link properties and saved data. Start restores the saved
 * transform and ends, then runs Update once. Each Update keeps the ends above the floor, snaps,
 * stretches and recenters the shapes, applies links, and refreshes link properties in a fixed
 * order. LateUpdate saves the ends and emits and confines particles for each
 * ChemCommon.logicDaoGuans entry that names this object.
 */
using UnityEngine;

public class _DaoGuan_S : MonoBehaviour
{
    /// <summary>
    /// Root object cached in Awake. Every rename, move and recentering in this class acts on it,
    /// and labObj.gmeObj points to the same object.
    /// </summary>
    GameObject gmeObjMain;

    /// <summary>
    /// Stretched children whose localScale encodes leg length at 100 scale units per world unit
    /// (Update multiplies lengths by 100 and divides by 100 to rebuild end positions). shapesH is
    /// found for every 2.5 prefix, shapesV only for JiGuan_2.5; for other names both stay null.
    /// </summary>
    GameObject shapesH;
    GameObject shapesV;
    /// <summary>
    /// Mesh children whose renderers Update shows or hides together with the
    /// Lab3D.isAlwaysShowShadow setting; shapeV is found only for JiGuan_2.5.
    /// </summary>
    GameObject shapeH;
    GameObject shapeV;

    /// <summary>
    /// End objects found by the prefixes PropinLink and ForetopLink. Their local positions are
    /// saved in vector3Dates[0] and [1]. They match linkByPropertys[0] and [1] and
    /// linkToPropertys[1] and [2].
    /// </summary>
    GameObject linkToCenter1;
    GameObject linkToCenter2;

    /// <summary>
    /// Renderers on these are switched on and off in Update according to which end is linked; for
    /// JiGuan_2.5 the cylinders are also moved to the side the legs point to.
    /// </summary>
    GameObject cylinder1;
    GameObject cylinder2;

    GameObject sphere1;
    GameObject sphere2;
    /// <summary>
    /// Found only for JiGuan_2.5; Update turns it to face the quadrant given by the signs of the
    /// two leg lengths.
    /// </summary>
    GameObject sphereHalf;

    /// <summary>
    /// Emitter children whose local positions copy the ends' local positions at the end of every
    /// Update. C1 serves link number 1, and C2 serves any other link number.
    /// </summary>
    GameObject gmeParticleQiPaoTypeC1;
    GameObject gmeParticleQiPaoTypeC2;

    ParticleSystem psQiPaoTypeC1;
    ParticleSystem psQiPaoTypeC2;

    /// <summary>
    /// Unity emission modules are handles into their particle systems, so setting rate on these
    /// stored copies in LateUpdate changes the systems themselves.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    ParticleSystem.EmissionModule emQiPaoTypeC2;

    /// <summary>
    /// Shared record registered in Lab3D.labObjs; other code reads its link lists, limits and data
    /// lists, and this class indexes those lists by position.
    /// </summary>
    LabObject labObj;
    /// <summary>
    /// Set to "DaoGuan_2.5" for both the DaoGuan_2.5 and ZhiDaoGuan_2.5 prefixes, or to
    /// "JiGuan_2.5". It stays null for any other name, and then the type-specific branches
    /// throughout the class are skipped.
    /// </summary>
    string mlType;

    /// <summary>
    /// True only for the DaoGuan_2.5 prefix. It sets the ends ±0.05 from the root in Awake and
    /// raises the root's floor to 0.05 in Start.
    /// </summary>
    bool isHV;

    /// <summary>
    /// Forces the recentering step on the first Update run, which Start triggers, even when the
    /// shape already sits at the root.
    /// </summary>
    bool isFirstUpdate;

    /// <summary>
    /// Runs before Start. It builds everything the other methods index by position, so the order of
    /// the Add calls below must not change.
    /// </summary>
    void Awake()
    {
        isHV = false;
        isFirstUpdate = true;

        // The counter suffix in the rename below makes each instance's name unique.
        gmeObjMain = gameObject;

        // The particle children are used without null checks, so every prefab using this script
        // needs both ParticleQiPaoTypeC1 and ParticleQiPaoTypeC2 children.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ParticleQiPaoTypeC1");
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ParticleQiPaoTypeC2");
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        // The tests run in order. Names starting "DaoGuan_2.5" also start with "DaoGuan_", so that
        // test must come before the plain "DaoGuan_" branch, which only logs an error and leaves
        // mlType null. "ZhiDaoGuan_2.5" does not start with "DaoGuan_", so it reaches its own
        // branch and shares the DaoGuan_2.5 type without isHV.
        if (gmeObjMain.name.StartsWith("DaoGuan_2.5"))
        {
            mlType = "DaoGuan_2.5";
            // The new name keeps the prefix, so the StartsWith test used for prefabName later in
            // Awake still picks DaoGuan_2.5.
            gmeObjMain.name = "DaoGuan_2.5" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");

            isHV = true;
        }
        else if (gmeObjMain.name.StartsWith("ZhiDaoGuan_2.5"))
        {
            mlType = "DaoGuan_2.5";
            gmeObjMain.name = "ZhiDaoGuan_2.5" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");
        }
        else if (gmeObjMain.name.StartsWith("DaoGuan_"))
        {
            Debug.LogError("命名方式错误");
        }
        else if (gmeObjMain.name.StartsWith("JiGuan_2.5"))
        {
            mlType = "JiGuan_2.5";
            gmeObjMain.name = "JiGuan_2.5" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");
            // Only JiGuan_2.5 looks up the vertical shapes and sphereHalf; for the other types
            // these fields stay null, and only JiGuan_2.5 code paths touch them.
            shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesV");
            shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeV");
            sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "sphereHalf");
        }

        // The ends are looked up for every name, including unrecognized ones, because all later
        // methods dereference them unconditionally.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "PropinLink");
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ForetopLink");

        // For isHV the root scale is reset to 1. Each end is placed 0.05 above or below the root
        // and turned -90 degrees about z, so the ends start 0.10 apart along a vertical line.
        if (isHV)
        {
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            linkToCenter1.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            linkToCenter1.transform.Rotate(0f, 0f, -90f);

            linkToCenter2.transform.localPosition = new Vector3(0f, -0.05f, 0f);
            linkToCenter2.transform.Rotate(0f, 0f, -90f);
        }

        cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "cylinder1");
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "cylinder2");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "sphere1");
        sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "sphere2");

        //--------------------------TranslateControl--------------------------
        //
        Lab3D.TranslateControl tranCtrl;

        // Each end gets a translate control in the global Lab3D.tranCtrls list. Update finds these
        // by GameObject and changes type from 1 to 2 while the root is linked to a PropinLinkBox.
        // End 1 moves along a local y line for DaoGuan types and along an x line for JiGuan; end 2
        // moves along y for both.
        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter1;
        tranCtrl.type = 1;
        tranCtrl.position = new Vector3(0f, 0f, 0f);
        tranCtrl.isCheckMinMax = false;
        if (mlType == "DaoGuan_2.5")
        {
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
            tranCtrl.lineBegin = new Vector3(0f, -1f, 0f);
            tranCtrl.lineEnd = new Vector3(0f, 1f, 0f);
        }
        else if (mlType == "JiGuan_2.5")
        {
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
            tranCtrl.lineBegin = new Vector3(-1f, 0f, 0f);
            tranCtrl.lineEnd = new Vector3(1f, 0f, 0f);
        }
        // When mlType is null neither branch runs, so rotate and the line ends keep the
        // TranslateControl defaults.
        Lab3D.tranCtrls.Add(tranCtrl);

        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter2;
        tranCtrl.type = 1;
        tranCtrl.position = new Vector3(0f, 0f, 0f);
        tranCtrl.isCheckMinMax = false;
        if (mlType == "DaoGuan_2.5" || mlType == "JiGuan_2.5")
        {
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
            tranCtrl.lineBegin = new Vector3(0f, -1f, 0f);
            tranCtrl.lineEnd = new Vector3(0f, 1f, 0f);
        }
        Lab3D.tranCtrls.Add(tranCtrl);

        //------------------gme与labObj--------------------------------
        //
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        // Copied after the rename, so the record's name includes the numeric suffix.
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        // prefabName comes from the renamed prefix, and null mlType leaves it unset. The two
        // DaoGuan prefixes share one type but keep separate prefab names.
        if (mlType == "DaoGuan_2.5")
        {
            if (gmeObjMain.name.StartsWith("DaoGuan_2.5"))
            {
                labObj.prefabName = "DaoGuan_2.5";
            }
            else
            {
                labObj.prefabName = "ZhiDaoGuan_2.5";
            }
        }
        else if (mlType == "JiGuan_2.5")
        {
            labObj.prefabName = "JiGuan_2.5";
        }

        labObj.type = "ProPin";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;

        // All three position limit types are LIMIT_NONE. The box set below is still stored: it is
        // inset 0.03 from the desktop edges in x and z, sits 0.005 above the desktop's minimum y,
        // and reaches the desktop's maximum y.
        labObj.limitPXType = ConstLimit.LIMIT_NONE;
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        // Only rotation about X is left free; Y and Z are LIMIT_FIXED with a minimum of zero. All
        // velocity axes are fixed at zero.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = Vector3.zero;

        //-------------------------LinkByProperty------------------------------
        //
        Lab3D.LinkByProperty linkByProperty;

        // Index 0 is end 1 (PropinLink) and index 1 is end 2 (ForetopLink); UpdateLinkByPropertys
        // writes them by index. The catch box is ±0.01 in x and y but only ±0.0001 in z, so a
        // partner must sit almost exactly in the same depth plane to match.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "DaoGuanLinkBox";
        linkByProperty.linkNameSW = "PropinLink";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "DaoGuanLinkBox";
        linkByProperty.linkNameSW = "ForetopLink";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        //--------------------------LinkToPropertys-----------------------------
        //
        Lab3D.LinkToProperty linkToProperty;

        // Outgoing links in index order: 0 carries the root to a PropinLinkBox, 1 is end 1 and 2
        // is end 2. For index 0 only y is HuaDong, with a starting y range of 0 to 0.03. Update
        // later rewrites that range: for DaoGuan when its ends line up vertically, and for JiGuan
        // from the vertical leg's scale.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "PropinLinkBox";
        linkToProperty.linkNameSW = "ProPin";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        if (mlType == "DaoGuan_2.5" || mlType == "JiGuan_2.5")
        {
            linkToProperty.rangeMin.y = 0f;
            linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = 0f;
            linkToProperty._rangeMax.y = 0.03f;
        }
        linkToProperty.rangeMin.z = 0f;
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // The end links have all axes DingDian and no y range; UpdateLinkToPropertys keeps their
        // positions on the ends and disables them when the end is occupied.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "DaoGuanLinkBox";
        linkToProperty.linkNameSW = "PropinLink";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "DaoGuanLinkBox";
        linkToProperty.linkNameSW = "ForetopLink";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        // UpdateLinkToPropertys writes linkToPropertys[3], so after this call the list must hold a
        // fourth entry beyond the three added above.
        Lab3D.AddTCBoxA(labObj, "ProPin");

        //------------------LabObject--------------------------------
        //
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);

        // Layout of vector3Dates: [0] and [1] are the end local positions; [2] and [3] are the
        // shapesH and shapesV scales, present only for JiGuan_2.5. LateUpdate writes these and
        // Start reads them back, so the layout must match in all three places.
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);

        if (mlType == "JiGuan_2.5")
        {
            labObj.vector3Dates.Add(shapesH.transform.localScale);
            labObj.vector3Dates.Add(shapesV.transform.localScale);
        }

        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Re-applies the values stored in labObj, which other code may have replaced after Awake, then
    /// settles the object and runs one Update. It needs Awake's setup and registration to have run
    /// first.
    /// </summary>
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;

        // Rotation is reset before Rotate because Rotate adds to the current rotation; this
        // applies eulerAngles0 as an absolute orientation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];

        // Only JiGuan_2.5 stored entries [2] and [3], so other types must not read them.
        if (mlType == "JiGuan_2.5")
        {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }

        // Rigidbody flags are copied only when labObj says a body exists; Awake sets isRigidbody
        // false, so this runs only if the record was changed afterwards.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Floor for the root: 0.05 for isHV, so the lower end placed 0.05 below the root starts at
        // y 0 or above; 0.005 for all other types.
        if (isHV)
        {
            if (gameObject.transform.position.y < 0.05f)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z);
            }
        }
        else if (gameObject.transform.position.y < 0.005f)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.005f, gameObject.transform.position.z);
        }

        // Properties are synced and Update is called directly, so the shapes are stretched and
        // recentered (isFirstUpdate is still true) before the first rendered frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Update();
    }

    /// <summary>
    /// Keeps the live particles of ps inside the container profile of otherLabobj. It works in the
    /// container's local frame and reads the cut plane and the HRStep table from labRongQi. Each
    /// particle drifts outward from the emitter. A particle past the cut plane is removed, one at
    /// the edge row is pinned to that row, and any other particle is pulled inside the wall radius
    /// interpolated for its height.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        // The emitter's position in container space; the outward drift is measured from this point
        // in the XZ plane.
        Vector3 pDaoGuanXYZ = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // The buffer is sized to particleCount, and the alive count returned here bounds both the
        // loop and SetParticles.
        var particles = new ParticleSystem.Particle[ps.particleCount];
        // 获取所有粒子的原始属性。 
        int numParticlesAlive = ps.GetParticles(particles);

        var labRongQi = otherLabobj.labRongQi;
        bool isDaoZhi = labRongQi.isDaoZhi;
        // HRStep is read with column 0 as a height and column 1 as a wall radius, with heights
        // compared as increasing by row; topIndex is its last row.
        float radDaoGuan = labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        int topIndex = labRongQi.HRCount - 1;

        // 更改所有粒子属性 
        float radius = 0.0025f;
        for (int i = 0; i < numParticlesAlive; i++)
        {
            Vector3 xyz = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            float x = xyz.x;
            float y = xyz.y;
            float z = xyz.z;

            // Pushes the particle outward from the emitter axis at 0.01 units per second: the
            // offset is turned into an angle with Math3D.XYToRad and rebuilt with cos and sin at
            // the larger distance. With deltaTime 0.02 it moves 0.0002 further out.
            float dx = x - pDaoGuanXYZ.x;
            float dz = z - pDaoGuanXYZ.z;
            float distance = Mathf.Sqrt(dx * dx + dz * dz);
            float rad = Math3D.XYToRad(dx, dz);
            distance += 0.01f * Time.deltaTime;
            x = pDaoGuanXYZ.x + distance * Mathf.Cos(rad);
            z = pDaoGuanXYZ.z + distance * Mathf.Sin(rad);

            bool isFixed = false;

            bool isOut;
            // With isDaoZhi set, a particle counts as out once its bottom (y minus radius) drops
            // below the cut plane's y.
            if (isDaoZhi)
            {
                isOut = y - radius < labRongQi.cutPlanePosition.y;
            }
            else
            {
                // For a tilted vessel, projects the particle onto the tilt direction
                // (oldTalmeRelDeg converted to radians) and compares it with the cut-plane point
                // projected the same way. A bubble past the plane, less its radius, counts as out.
                isOut = x * Mathf.Sin(radDaoGuan) + y * Mathf.Cos(radDaoGuan) > -radius + labRongQi.cutPlanePosition.y * Mathf.Cos(radDaoGuan) + labRongQi.cutPlanePosition.x * Mathf.Sin(radDaoGuan);
            }

            bool isAtEdge;
            float yEdge;
            // With isDaoZhi the edge is the top row's height, and the particle is held one radius
            // below it. Otherwise the edge is the first row's height, and the particle is held one
            // radius above it.
            if (isDaoZhi)
            {
                isAtEdge = y + radius > labRongQi.HRStep[topIndex, 0];
                yEdge = labRongQi.HRStep[topIndex, 0] - radius;
            }
            else
            {
                isAtEdge = y < labRongQi.HRStep[0, 0] + radius;
                yEdge = labRongQi.HRStep[0, 0] + radius;
            }

            // The particle is moved far away and given zero remaining lifetime, so the system
            // drops it instead of drawing it at its old spot.
            if (isOut)
            {
                particles[i].position = new Vector3(0f, 1000f, 0f);
                particles[i].remainingLifetime = 0f;
                isFixed = true;
            }
            else if (isAtEdge)
            {
                // At the edge the XZ limit is the first row's radius minus the particle radius,
                // measured from the container's local origin rather than from the emitter.
                // Vertical velocity is zeroed so the particle stays on yEdge.
                float distanceXZ = Mathf.Sqrt(x * x + z * z);
                float radXZ = Math3D.XYToRad(x, z);
                float maxRadius = labRongQi.HRStep[0, 1] - radius;

                if (distanceXZ > maxRadius)
                {
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(maxRadius * Mathf.Cos(radXZ), yEdge, maxRadius * Mathf.Sin(radXZ)));
                }
                else
                {
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, yEdge, z));
                }

                isFixed = true;
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
            }
            else
            {
                float distanceXZ = Mathf.Sqrt(x * x + z * z);
                float radXZ = Math3D.XYToRad(x, z);

                // Finds the band with HRStep[j,0] ≤ y < HRStep[j+1,0] and interpolates the wall
                // radius linearly. With rows (0, 0.02) and (0.04, 0.03) and y 0.01: 1 - 0.03/0.04
                // = 0.25, so 0.02 + 0.25·0.01 - 0.0025 = 0.02. A y outside every band gets only
                // the drift.
                for (int j = 0; j < labRongQi.HRCount - 1; j++)
                {
                    if (y >= labRongQi.HRStep[j, 0] && y < labRongQi.HRStep[j + 1, 0])
                    {
                        float maxRadius = labRongQi.HRStep[j, 1] + (1f - (labRongQi.HRStep[j + 1, 0] - y) / (labRongQi.HRStep[j + 1, 0] - labRongQi.HRStep[j, 0])) * (labRongQi.HRStep[j + 1, 1] - labRongQi.HRStep[j, 1]) - radius;

                        if (distanceXZ > maxRadius)
                        {
                            particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(maxRadius * Mathf.Cos(radXZ), y, maxRadius * Mathf.Sin(radXZ)));
                            isFixed = true;
                        }

                        break;
                    }
                }
            }

            // Particles not already placed still get their drifted position written back.
            if (!isFixed)
            {
                particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }

        // 设置粒子属性 
        ps.SetParticles(particles, numParticlesAlive);
    }
    /// <summary>
    /// The same outward drift as QiPaoXiuZhengDG, but bounded by a fixed box in the other object's
    /// local frame: ±0.092 in x, ±0.063 in z, a top at 0.056 and a floor at 0.005. Particles above
    /// the top are removed, and the rest are pushed back inside.
    /// </summary>
    void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        float len = 0.092f;
        float width = 0.063f;
        float height = 0.056f;
        float bottom = 0.005f;

        Vector3 pDaoGuanXYZ = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // 所有粒子 
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];

        int numParticlesAlive = ps.GetParticles(particles);

        // 更改所有粒子属性 
        float radius = 0.0025f;
        for (int i = 0; i < numParticlesAlive; i++)
        {
            Vector3 xyz = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            float x = xyz.x;
            float y = xyz.y;
            float z = xyz.z;

            float dx = x - pDaoGuanXYZ.x;
            float dz = z - pDaoGuanXYZ.z;
            float distance = Mathf.Sqrt(dx * dx + dz * dz);
            float rad = Math3D.XYToRad(dx, dz);
            distance += 0.01f * Time.deltaTime;
            x = pDaoGuanXYZ.x + distance * Mathf.Cos(rad);
            z = pDaoGuanXYZ.z + distance * Mathf.Sin(rad);

            // Particles above the top height are sent away with zero lifetime, and continue skips
            // the clamping below.
            if (y > height)
            {
                particles[i].position = new Vector3(0f, 1000f, 0f);
                particles[i].remainingLifetime = 0f;
                continue;
            }

            // The floor is held one radius up, at 0.0075, with vertical velocity cleared so the
            // particle does not sink again.
            if (y < bottom + radius)
            {
                y = bottom + radius;
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
            }

            // A particle is clamped only once it passes the wall itself, and is then placed one
            // radius inside. For example, x = -0.095 becomes -0.0895, while a particle between
            // 0.0895 and 0.092 is left where it is.
            if (x < -len)
            {
                x = -len + radius;
            }
            else if (x > len)
            {
                x = len - radius;
            }

            if (z < -width)
            {
                z = -width + radius;
            }
            else if (z > width)
            {
                z = width - radius;
            }

            particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
        }

        // 设置粒子属性 
        ps.SetParticles(particles, numParticlesAlive);
    }

    /// <summary>
    /// Runs after every Update, so the saved data and the emitter speed use the ends' final
    /// positions for the frame.
    /// </summary>
    void LateUpdate()
    {
        // Saves the current shape into vector3Dates so Start can restore it.
        labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;

        if (mlType == "JiGuan_2.5")
        {
            labObj.vector3Dates[2] = shapesH.transform.localScale;
            labObj.vector3Dates[3] = shapesV.transform.localScale;
        }

        // Both emitters get a start speed of -0.05 times the sine of the angle from emitter C2 to
        // C1 in the XY plane. With C1 straight above C2 the speed is -0.05; with them level it is
        // 0.
        float radQiPao = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(radQiPao);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(radQiPao);

        // Each entry has two sides. Side 1 is handled if daoGuan1 is this object, and side 2 if
        // daoGuan2 is. Both can run for one entry.
        foreach (var daoGuan in ChemCommon.logicDaoGuans)
        {
            ParticleSystem ps;
            ParticleSystem.EmissionModule em;
            float volume;
            float count;
            int emitCount;

            // The cast to object makes == a reference comparison, so any operator overload on
            // these types is bypassed.
            if ((object)daoGuan.daoGuan1 == labObj)
            {
                LabObjectChem otherLabobj = daoGuan.labObj1 as LabObjectChem;

                // Link number 1 uses emitter C1 and floatDates[0]; any other number uses C2 and
                // floatDates[1].
                if (daoGuan.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                }

                if (otherLabobj != null)
                {
                    // When Lab3D.iEditStation is not 1, the particles are paused in place and no
                    // emission or confinement runs.
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else if (!daoGuan.isUnderLiquid1)
                    {
                        ps.Stop();
                        QiPaoXiuZhengDG(ps, otherLabobj);
                    }
                    else if (otherLabobj.chemContainer.all_yeti_tiji > 0.1f)
                    {
                        // The stored amount is scaled by wenduK/standardT and divided by
                        // fPa/standardAP. Dividing by 0.06544985 gives a particle count, and the
                        // whole part is emitted. For example, 0.2 at standard conditions gives a
                        // count of about 3.056, so 3 are emitted and the stored value becomes
                        // 0.2·0.056/3.056 ≈ 0.0037.
                        volume = daoGuan.daoGuan1LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                        volume = volume * (otherLabobj.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj.chemContainer.fPa / Lab3D.standardAP);
                        count = volume / 0.06544985f;
                        emitCount = (int)count;

                        if (count > 1f)
                        {
                            if (daoGuan.daoGuan1LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (count - emitCount) / count;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (count - emitCount) / count;
                            }

                            // At most six particles are emitted per frame and side.
                            if (emitCount > 6)
                            {
                                emitCount = 6;
                            }

                            // Adds the emitted count to the shared counter Math3D.intVar1.
                            Math3D.intVar1 += emitCount;
                            ps.Emit(emitCount);
                        }

                        // The emission rate is set to zero so only the explicit Emit calls add
                        // particles; Play keeps the system simulating the ones already emitted.
                        em.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps.Play();
                        QiPaoXiuZhengDG(ps, otherLabobj);
                    }
                    else
                    {
                        // At or below 0.1 liquid volume, all particles on this side are stopped
                        // and removed.
                        ps.Stop();
                        ps.Clear();
                    }
                }
                else if (daoGuan.labObj1 == null)
                {
                    ps.Stop();
                    ps.Clear();
                }
                else if (daoGuan.labObj1.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else
                    {
                        volume = daoGuan.daoGuan1LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                        volume *= Lab3D.environmentT / Lab3D.standardT;
                        count = volume / 0.06544985f;
                        emitCount = (int)count;

                        if (count > 1f)
                        {
                            if (daoGuan.daoGuan1LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (count - emitCount) / count;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (count - emitCount) / count;
                            }

                            if (emitCount > 6)
                            {
                                emitCount = 6;
                            }

                            Math3D.intVar1 += emitCount;
                            ps.Emit(emitCount);
                        }

                        em.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps.Play();
                        QiPaoXiuZhengDGInShuiCao(ps, daoGuan.labObj1);
                    }
                }
            }

            // Side 2 runs the same steps with daoGuan2LinkNO, isUnderLiquid2 and labObj2, but only
            // when this object is daoGuan2.
            if ((object)daoGuan.daoGuan2 != labObj)
            {
                continue;
            }

            LabObjectChem otherLabobj2 = daoGuan.labObj2 as LabObjectChem;

            if (daoGuan.daoGuan2LinkNO == 1)
            {
                ps = psQiPaoTypeC1;
                em = emQiPaoTypeC1;
            }
            else
            {
                ps = psQiPaoTypeC2;
                em = emQiPaoTypeC2;
            }

            if (otherLabobj2 != null)
            {
                if (Lab3D.iEditStation != 1)
                {
                    ps.Pause();
                }
                else if (!daoGuan.isUnderLiquid2)
                {
                    ps.Stop();
                    QiPaoXiuZhengDG(ps, otherLabobj2);
                }
                else if (otherLabobj2.chemContainer.all_yeti_tiji > 0.1f)
                {
                    volume = daoGuan.daoGuan2LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                    volume = volume * (otherLabobj2.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj2.chemContainer.fPa / Lab3D.standardAP);
                    count = volume / 0.06544985f;
                    emitCount = (int)count;

                    if (count > 1f)
                    {
                        if (daoGuan.daoGuan2LinkNO == 1)
                        {
                            labObj.floatDates[0] = labObj.floatDates[0] * (count - emitCount) / count;
                        }
                        else
                        {
                            labObj.floatDates[1] = labObj.floatDates[1] * (count - emitCount) / count;
                        }

                        if (emitCount > 6)
                        {
                            emitCount = 6;
                        }

                        ps.Emit(emitCount);
                    }

                    em.rate = new ParticleSystem.MinMaxCurve(0f);
                    ps.Play();
                    QiPaoXiuZhengDG(ps, otherLabobj2);
                }
                else
                {
                    ps.Stop();
                    ps.Clear();
                }
            }
            else if (daoGuan.labObj2 == null)
            {
                ps.Stop();
                ps.Clear();
            }
            else if (daoGuan.labObj2.name.StartsWith("ShuiCao"))
            {
                if (Lab3D.iEditStation != 1)
                {
                    ps.Pause();
                }
                else
                {
                    volume = daoGuan.daoGuan2LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                    volume *= Lab3D.environmentT / Lab3D.standardT;
                    count = volume / 0.06544985f;
                    emitCount = (int)count;

                    if (count > 1f)
                    {
                        if (daoGuan.daoGuan2LinkNO == 1)
                        {
                            labObj.floatDates[0] = labObj.floatDates[0] * (count - emitCount) / count;
                        }
                        else
                        {
                            labObj.floatDates[1] = labObj.floatDates[1] * (count - emitCount) / count;
                        }

                        if (emitCount > 6)
                        {
                            emitCount = 6;
                        }

                        ps.Emit(emitCount);
                    }

                    em.rate = new ParticleSystem.MinMaxCurve(0f);
                    ps.Play();
                    QiPaoXiuZhengDGInShuiCao(ps, daoGuan.labObj2);
                }
            }
        }
    }

    /// <summary>
    /// Per-frame shape logic. It settles the Rigidbody, keeps the ends above the floor, and
    /// stretches the shapes to match the ends per type. It then applies links and position fixes,
    /// with link-property refreshes before and after so the properties match the final positions.
    /// </summary>
    void Update()
    {
        float distanceH;
        float rad;
        float deg;
        float lengthH = 0f;
        float lengthV = 0f;
        Vector3 offset;
        Vector3 posLinkToCenter1;
        Vector3 posLinkToCenter2;
        Vector3 posGmeObjTemp;

        // Looked up each frame; the layer name must exist in the project for the comparisons below
        // to match.
        int layerOutdesktop = LayerMask.NameToLayer("Outdesktop");

        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();

        // While the root is on Outdesktop with the mouse down, gravity is off and the body sleeps
        // with zero velocity. Otherwise the labObj flags are restored and only vertical velocity
        // is kept, which stops horizontal sliding.
        if (gmeObjMain.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                rb.Sleep();
                rb.velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (rb != null)
        {
            rb.useGravity = labObj.isUseGravity;
            rb.isKinematic = labObj.isKinematic;
            rb.WakeUp();
            rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
        }

        // A JiGuan_2.5 within 3 degrees of X = 90 that has any part on Outdesktop gets its X
        // rotation fixed and is lifted 0.03 in every frame the condition holds.
        if (mlType == "JiGuan_2.5" && Mathf.Abs(labObj.gmeObj.transform.eulerAngles.x - 90f) < 3f)
        {
            if (gameObject.layer == layerOutdesktop || linkToCenter1.layer == layerOutdesktop || linkToCenter2.layer == layerOutdesktop)
            {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                gmeObjMain.transform.position += new Vector3(0f, 0.03f, 0f);
            }
        }

        if (mlType == "DaoGuan_2.5")
        {
            // While the root is linked to a PropinLinkBox, both ends' translate controls are
            // switched to type 2.
            if (Lab3D.FindLinkedToByType(labObj, "PropinLinkBox") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }

            // At most one of the three floor rules runs per frame. An end held by the mouse is
            // kept at y 0.005. When the root is held instead, the whole body is raised.
            if (linkToCenter1.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if ((linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f) && gmeObjMain.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown)
            {
                if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
                {
                    gmeObjMain.transform.position += new Vector3(0f, -linkToCenter1.transform.position.y + 0.005f, 0f);
                }
                else
                {
                    gmeObjMain.transform.position += new Vector3(0f, -linkToCenter2.transform.position.y + 0.005f, 0f);
                }
            }

            // The span is measured in world space and kept at least 0.03, so a 0.02 gap is treated
            // as 0.03 when the ends are re-placed.
            distanceH = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (distanceH < 0.03f)
            {
                distanceH = 0.03f;
            }

            // Angle of the vector from end 2 to end 1 in the XY plane, converted to degrees at
            // 57.295776 per radian.
            rad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            deg = rad * 57.295776f;

            // Within 1.5 degrees of a right angle the direction snaps. End 1 moves when its own
            // link is free; otherwise end 2 moves when its link is free; with both linked there is
            // no snapping. For example, 88.9 is 1.1 from 90, so end 1 takes end 2's x. Values near
            // 360 become 0.
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "PropinLink") == null)
            {
                if (Mathf.Abs(deg - 0) < 1.5f)
                {
                    deg = 0f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(deg - 90) < 1.5f)
                {
                    deg = 90f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(deg - 180) < 1.5f)
                {
                    deg = 180f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(deg - 270) < 1.5f)
                {
                    deg = 270f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(deg - 360) < 1.5f)
                {
                    deg = 0f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
            }
            else if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "ForetopLink") == null)
            {
                if (Mathf.Abs(deg - 0) < 1.5f)
                {
                    deg = 0f;
                    linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                }
                else if (Mathf.Abs(deg - 90) < 1.5f)
                {
                    deg = 90f;
                    linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter2.transform.position.z);
                }
                else if (Mathf.Abs(deg - 180) < 1.5f)
                {
                    deg = 180f;
                    linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                }
                else if (Mathf.Abs(deg - 270) < 1.5f)
                {
                    deg = 270f;
                    linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter2.transform.position.z);
                }
                else if (Mathf.Abs(deg - 360) < 1.5f)
                {
                    deg = 0f;
                    linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                }
            }

            // The angle is rebuilt from the snapped degrees, so the placement and rotation below
            // use the snapped direction.
            rad = deg / 180f * Mathf.PI;

            // Horizontal scale is span·100, so a 0.05 span gives scale 5. The rotation is reset
            // before Rotate so the angle is absolute.
            shapesH.transform.localScale = new Vector3(distanceH * 100f, 1, 1);
            shapesH.transform.rotation = Quaternion.identity;
            shapesH.transform.Rotate(0, 0, deg);

            // The end held by the mouse is re-placed at exactly the span from the other end along
            // the snapped angle; this enforces both the 0.03 minimum and the snap. It is skipped
            // while a DaoGuanLink (end 1) or JiGuanLink (end 2) link exists.
            if (linkToCenter1.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "DaoGuanLink") == null)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + distanceH * Mathf.Cos(rad), linkToCenter2.transform.position.y + distanceH * Mathf.Sin(rad), linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "JiGuanLink") == null)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - distanceH * Mathf.Cos(rad), linkToCenter1.transform.position.y - distanceH * Mathf.Sin(rad), linkToCenter2.transform.position.z);
            }

            // The shape goes to the midpoint of the ends in x and y, taking end 2's z.
            shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2,
                        (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2,
                        linkToCenter2.transform.position.z);

            // Recentering runs when the midpoint drifts more than 0.00001 from the root. The
            // offset is added to the root and subtracted from both ends, so the ends keep their
            // places while the root returns to the middle. Links to a PropinLinkBox get the same
            // offset added to relativePosition.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 0.00001 || Mathf.Abs(shapesH.transform.localPosition.y) > 0.00001)
            {
                offset = shapesH.transform.localPosition;

                linkToCenter1.transform.localPosition -= offset;
                linkToCenter2.transform.localPosition -= offset;

                // The end rotations are reset so each end stays turned 90 degrees back from the
                // span direction.
                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0, 0, deg - 90);

                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0, 0, deg - 90);

                gmeObjMain.transform.position += offset;

                shapesH.transform.localPosition = Vector3.zero;

                // The ends' local z is zeroed so they stay in the root's plane.
                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0f);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0f);

                for (int i = 0; i < labObj.linkedTos.Count; i++)
                {
                    if (labObj.linkedTos[i].linkToProperty.linkType == "PropinLinkBox")
                    {
                        labObj.linkedTos[i].relativePosition += offset;
                    }
                }
            }

            // When the ends line up vertically (x within 0.00001), the PropinLinkBox link is
            // enabled and its y range spans the ends' local heights, lower to higher. Ends at
            // +0.03 and -0.03 give -0.03 to 0.03. Any other orientation disables that link.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 0.00001)
            {
                Lab3D.LinkToProperty linkToProperty = Lab3D.FindLinkedToPropertyByType(labObj, "PropinLinkBox");
                linkToProperty.isEnable = true;

                if (linkToCenter1.transform.position.y > linkToCenter2.transform.position.y)
                {
                    linkToProperty.rangeMin.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty._rangeMin.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty.rangeMax.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty._rangeMax.y = linkToCenter1.transform.localPosition.y;
                }
                else
                {
                    linkToProperty.rangeMin.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty._rangeMin.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty.rangeMax.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty._rangeMax.y = linkToCenter2.transform.localPosition.y;
                }
            }
            else
            {
                Lab3D.FindLinkedToPropertyByType(labObj, "PropinLinkBox").isEnable = false;
            }
        }
        else if (mlType == "JiGuan_2.5")
        {
            // The root sits at the corner, taking end 2's x and end 1's y. End 1 lies along local
            // x at lengthH and end 2 along local y at lengthV.
            lengthH = 0f;
            lengthV = 0f;

            // End 2's translate control uses type 2 while the root is on a PropinLinkBox and type
            // 1 otherwise; end 1's control is left as Awake set it.
            if (Lab3D.FindLinkedToByType(labObj, "PropinLinkBox") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            // Unlike DaoGuan, these floor rules do not check the mouse state.
            if (linkToCenter1.layer == layerOutdesktop && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == layerOutdesktop && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if (linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f)
            {
                if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
                {
                    gmeObjMain.transform.position += new Vector3(0f, -linkToCenter1.transform.position.y + 0.005f, 0f);
                }
                else
                {
                    gmeObjMain.transform.position += new Vector3(0f, -linkToCenter2.transform.position.y + 0.005f, 0f);
                }
            }

            // World positions are saved so the short-leg cases can put the ends back after the
            // root moves.
            posLinkToCenter1 = linkToCenter1.transform.position;
            posLinkToCenter2 = linkToCenter2.transform.position;

            // While end 1 is held, each leg below 0.03 in magnitude is raised to 0.03 with its
            // sign kept, and zero becomes -0.03. End 1 at (0.10, 0.02) with end 2 at (0.05, 0.08)
            // gives lengthH 0.05 and lengthV 0.06, so the scales are 5 and 6.
            if (linkToCenter1.layer == layerOutdesktop && Lab3D.mouseState == MouseState.MouseDown)
            {
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                if (Mathf.Abs(lengthH) < 0.03f)
                {
                    lengthH = lengthH > 0f ? 0.03f : -0.03f;
                }

                shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);

                // When the vertical leg is too short, the root is held lengthV below end 2 and
                // both ends return to their saved world positions.
                if (Mathf.Abs(lengthV) < 0.03f)
                {
                    lengthV = lengthV > 0f ? 0.03f : -0.03f;

                    shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - lengthV, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = posLinkToCenter1;
                    linkToCenter2.transform.position = posLinkToCenter2;
                }
                else
                {
                    shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);

                    // Otherwise the root drops to end 1's height and the ends are rebuilt in local
                    // space. PropinLinkBox links move by the root's shift so their stored offsets
                    // follow it.
                    posGmeObjTemp = gmeObjMain.transform.position;
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(lengthH, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, lengthV, 0f);

                    for (int i = 0; i < labObj.linkedTos.Count; i++)
                    {
                        if (labObj.linkedTos[i].linkToProperty.linkType == "PropinLinkBox")
                        {
                            labObj.linkedTos[i].relativePosition += gmeObjMain.transform.position - posGmeObjTemp;
                        }
                    }
                }
            }
            else if (linkToCenter2.layer == layerOutdesktop)
            {
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                if (Mathf.Abs(lengthV) < 0.03f)
                {
                    lengthV = lengthV > 0f ? 0.03f : -0.03f;
                }

                shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);

                if (Mathf.Abs(lengthH) < 0.03f)
                {
                    lengthH = lengthH > 0f ? 0.03f : -0.03f;

                    shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - lengthH, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = posLinkToCenter1;
                    linkToCenter2.transform.position = posLinkToCenter2;
                }
                else
                {
                    shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(lengthH, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, lengthV, 0f);
                }
            }
            else
            {
                // With neither end on Outdesktop, the ends are rebuilt from the stored scales. The
                // lengths are still measured because the sphereHalf step below needs their signs.
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100f, 0f, 0f);
                linkToCenter2.transform.localPosition = new Vector3(0f, shapesV.transform.localScale.y / 100f, 0f);
            }

            // The PropinLinkBox y range runs along the vertical leg's scale. A scale of -6 gives 0
            // to 0.06, and a scale of 6 gives -0.06 to 0.
            foreach (var item in labObj.linkToPropertys)
            {
                if (item.linkType != "PropinLinkBox")
                {
                    continue;
                }

                if (shapesV.transform.localScale.y < 0f)
                {
                    item.rangeMin.y = 0f;
                    item.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                    item._rangeMin.y = 0f;
                    item._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                }
                else
                {
                    item.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    item.rangeMax.y = 0f;
                    item._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    item._rangeMax.y = 0f;
                }
            }

            // sphereHalf is turned to match the signs of the two legs. If either length is exactly
            // zero no branch matches and the previous rotation stays. Two branches reset world
            // rotation and two reset local rotation.
            if (lengthH > 0f && lengthV < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(-90f, 0f, 0f);
            }
            else if (lengthH > 0f && lengthV > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 0f, 0f);
            }
            else if (lengthH < 0f && lengthV < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(0f, 90f, -90f);
            }
            else if (lengthH < 0f && lengthV > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 180f, 0f);
            }
        }

        // Each end's cylinder and sphere are shown only while that end's own outgoing link exists.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "PropinLink") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }

        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "ForetopLink") != null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }

        // A link coming into an end also shows its cylinder, but not its sphere.
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "PropinLink") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "ForetopLink") != null)
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // For JiGuan_2.5 the cylinders are placed at ±0.667 local y according to the side each leg
        // points to.
        if (mlType == "JiGuan_2.5")
        {
            if (linkToCenter1.transform.localPosition.x > 0f)
            {
                cylinder1.transform.localPosition = new Vector3(0f, 0.667f, 0f);
            }
            else
            {
                cylinder1.transform.localPosition = new Vector3(0f, -0.667f, 0f);
            }

            if (linkToCenter2.transform.localPosition.y > 0f)
            {
                cylinder2.transform.localPosition = new Vector3(0f, -0.667f, 0f);
            }
            else
            {
                cylinder2.transform.localPosition = new Vector3(0f, 0.667f, 0f);
            }
        }

        // The shape meshes are visible while Lab3D.isAlwaysShowShadow is set or the root is on
        // Outdesktop, and hidden otherwise.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == layerOutdesktop)
        {
            if (mlType == "DaoGuan_2.5")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else if (mlType == "JiGuan_2.5")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        else
        {
            if (mlType == "DaoGuan_2.5")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            }
            else if (mlType == "JiGuan_2.5")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
                shapeV.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        // Order matters here. Properties are refreshed so Lab3D.UpdateLinkTos sees the current
        // ends. Links then move the parts, FixPosition and FixVelocity run, and the properties are
        // refreshed again to match the final positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // The emitters follow the ends; both share the root as parent with the ends, so copying
        // local positions places them on the ends.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;

        // Cleared only after the first full run, which Start triggers, so the forced recentering
        // happens exactly once.
        isFirstUpdate = false;
    }

    /// <summary>
    /// 更新LinkByPropertys
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        // Puts link-by entries 0 and 1 at the ends' world positions and re-enables both every
        // call, so an end accepts links again once freed. An end is then closed to incoming links
        // while its own outgoing link of the same name exists.
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;

        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;

        foreach (var link in labObj.linkedTos)
        {
            if (link.linkToProperty.linkNameSW == "PropinLink")
            {
                labObj.linkByPropertys[0].isEnable = false;
            }

            if (link.linkToProperty.linkNameSW == "ForetopLink")
            {
                labObj.linkByPropertys[1].isEnable = false;
            }
        }
    }

    /// <summary>
    /// 更新LinkToPropertys
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Entries 0 and 3 follow the root and entries 1 and 2 follow the ends. Both end entries
        // are re-enabled first so a freed end can link again.
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = gmeObjMain.transform.position;

        labObj.linkToPropertys[1].isEnable = true;
        labObj.linkToPropertys[2].isEnable = true;

        // When another object links into an end, that end's own outgoing links are removed and
        // disabled. An end is therefore either receiving or linking out, never both.
        foreach (var itemLinkedBy in labObj.linkedBys)
        {
            if (itemLinkedBy.linkNameSW == "PropinLink")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);

                //设置不可用
                labObj.linkToPropertys[1].isEnable = false;
            }

            if (itemLinkedBy.linkNameSW == "ForetopLink")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);

                labObj.linkToPropertys[2].isEnable = false;
            }
        }

        // While the root is on a PropinLinkBox, DaoGuan_2.5 drops both ends' outgoing links, and
        // JiGuan_2.5 drops only end 2's, so its end 1 can still attach.
        if (Lab3D.FindLinkedToByType(labObj, "PropinLinkBox") != null)
        {
            if (mlType == "DaoGuan_2.5")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;

                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
            else if (mlType == "JiGuan_2.5")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
    }

    public void UpdateTransFormForLink()
    {
        // Moves the root and ends to follow their current links, for each entry in
        // labObj.linkedTos in order. Each linked end loses its collider and moves to the ToCenter
        // layer.
        var newPosition = Vector3.zero;

        // Skipped while the root is on Outdesktop with the mouse down, so the link targets do not
        // override the position for that time.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Outdesktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        // Colliders are re-enabled every call. Each linked end turns its own off again below, so
        // an unlinked end gets its collider back on the next call.
        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;

        foreach (var link in labObj.linkedTos)
        {
            var lengthShapeH = 0f;
            var lengthShapeV = 0f;

            switch (link.linkToProperty.linkNameSW)
            {
                // On a PropinLinkBox the root sits at the target plus the stored relative
                // position. A TCK link copies only z from the object with that guid, and the entry
                // is skipped when no such object exists.
                case "ProPin":
                    if (link.linkType == "PropinLinkBox")
                    {
                        labObj.gmeObj.transform.position = link.linkByProperty.position + link.relativePosition;
                    }
                    else if (link.linkType == "TCK")
                    {
                        if (Lab3D.FindLabObjectByGuid(link.guid) == null)
                        {
                            continue;
                        }
                        GameObject gmeObjGuid = Lab3D.FindLabObjectByGuid(link.guid).gmeObj;

                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjGuid.transform.position.z);
                    }
                    break;

                case "PropinLink":
                    // With both ends linked, end 1 simply follows its target. For JiGuan_2.5 the
                    // legs are rebuilt from the two ends, with the root on end 1's height.
                    if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "ForetopLink") != null)
                    {
                        linkToCenter1.transform.position = link.linkByProperty.position + link.relativePosition;

                        if (mlType == "JiGuan_2.5")
                        {
                            lengthShapeH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                            lengthShapeV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                            shapesH.transform.localScale = new Vector3(lengthShapeH * 100f, 1f, 1f);
                            shapesV.transform.localScale = new Vector3(1f, lengthShapeV * 100f, 1f);

                            gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                            linkToCenter2.transform.localPosition = new Vector3(0f, lengthShapeV, 0f);
                        }
                    }
                    else if (mlType == "DaoGuan_2.5")
                    {
                        // With only end 1 linked, the whole DaoGuan root is shifted by the gap
                        // between the target and end 1, so the shape keeps its form.
                        newPosition = link.linkByProperty.position + link.relativePosition;

                        gmeObjMain.transform.position += newPosition - linkToCenter1.transform.position;
                    }
                    else if (mlType == "JiGuan_2.5")
                    {
                        // A JiGuan_2.5 not on a PropinLinkBox is shifted whole. Otherwise end 1 is
                        // stretched to its target, and the PropinLinkBox relative position is
                        // recomputed from the moved root so the ProPin case places it
                        // consistently.
                        Lab3D.LinkedTo linkedTo = Lab3D.FindLinkedToByType(labObj, "PropinLinkBox");

                        if (linkedTo == null)
                        {
                            newPosition = link.linkByProperty.position + link.relativePosition;

                            gmeObjMain.transform.position += newPosition - linkToCenter1.transform.position;
                        }
                        else
                        {
                            linkToCenter1.transform.position = link.linkByProperty.position + link.relativePosition;

                            lengthShapeH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                            lengthShapeV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                            shapesH.transform.localScale = new Vector3(lengthShapeH * 100f, 1f, 1f);
                            shapesV.transform.localScale = new Vector3(1f, lengthShapeV * 100f, 1f);

                            gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                            linkToCenter2.transform.localPosition = new Vector3(0f, lengthShapeV, 0f);

                            linkedTo.relativePosition = gmeObjMain.transform.position - linkedTo.linkByProperty.position;
                        }
                    }

                    // A linked end that is still on the Outdesktop layer sets
                    // Lab3D.isMouseCtrlButton.
                    if (linkToCenter1.layer == LayerMask.NameToLayer("Outdesktop"))
                    {
                        Lab3D.isMouseCtrlButton = true;
                    }

                    // Moving the end to the ToCenter layer takes it out of the Outdesktop checks
                    // in Update.
                    linkToCenter1.GetComponent<Collider>().enabled = false;
                    linkToCenter1.layer = LayerMask.NameToLayer("ToCenter");
                    break;

                case "ForetopLink":
                    if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "PropinLink") != null)
                    {
                        // With both ends linked, end 2 follows its target. For JiGuan_2.5 the root
                        // then takes end 2's x and end 1 is rebuilt along local x.
                        linkToCenter2.transform.position = link.linkByProperty.position + link.relativePosition;

                        if (mlType == "JiGuan_2.5")
                        {
                            lengthShapeH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                            lengthShapeV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                            shapesV.transform.localScale = new Vector3(1f, lengthShapeV * 100f, 1f);
                            shapesH.transform.localScale = new Vector3(lengthShapeH * 100f, 1f, 1f);

                            gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                            linkToCenter1.transform.localPosition = new Vector3(lengthShapeH, 0f, 0f);
                        }
                    }
                    else
                    {
                        // With only end 2 linked, the root is shifted by the gap to the target for
                        // every mlType, so the shape keeps its form.
                        newPosition = link.linkByProperty.position + link.relativePosition;

                        gmeObjMain.transform.position += newPosition - linkToCenter2.transform.position;
                    }

                    if (linkToCenter2.layer == LayerMask.NameToLayer("Outdesktop"))
                    {
                        Lab3D.isMouseCtrlButton = true;
                    }

                    linkToCenter2.GetComponent<Collider>().enabled = false;
                    linkToCenter2.layer = LayerMask.NameToLayer("ToCenter");
                    break;
            }
        }
    }

}
