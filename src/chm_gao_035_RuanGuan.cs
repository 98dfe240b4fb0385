/*
 * Runs a two-ended lab object drawn either as one straight segment between its ends (type "竖") or
 * as an L of a horizontal and a vertical arm meeting at the root (type "横"). Awake picks the type
 * from the root's name prefix, renames the root, finds the child parts and registers a LabObject
 * with link points, translate controls and saved vectors in Lab3D's shared lists. Start restores
 * the saved transform and runs one Update. Each Update then clamps the ends above the floor,
 * rebuilds segment scale and angle from the end positions, syncs link points, applies link-driven
 * moves and toggles renderers. LateUpdate writes the end positions back into labObj and, for each
 * ChemCommon.logicDaoGuans entry naming this object, turns the volume stored in labObj.floatDates
 * into particles at the matching end and keeps them inside the connected container.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the root object; every other part is a child found by name prefix in Awake, and the
/// LabObject it adds to Lab3D.labObjs carries the state that Lab3D helpers read and change each
/// frame.
/// </summary>
public class chm_gao_035_RuanGuan : MonoBehaviour
{

    /// <summary>
    /// The root GameObject; Awake also stores it in labObj.gmeObj, so both refer to the same object
    /// throughout.
    /// </summary>
    private GameObject gmeObjMain;

    /// <summary>
    /// shapesH and shapesV are the arm parents whose local scale is set to 100 times a length (x
    /// for shapesH, y for shapesV); shapesV, shapeV and sphereHalf are looked up only for the "横"
    /// type and stay null otherwise.
    /// </summary>
    private GameObject shapesH;
    private GameObject shapesV;
    /// <summary>
    /// shapeH and shapeV hold the MeshRenderers that the shadow rule near the end of Update
    /// switches on and off.
    /// </summary>
    private GameObject shapeH;
    private GameObject shapeV;
    /// <summary>
    /// The two end points; their positions drive the segment geometry, the link points and the
    /// particle emitters, and their local positions are saved in vector3Dates[0] and [1].
    /// </summary>
    private GameObject linkToCenter1, linkToCenter2;
    /// <summary>
    /// Per-end parts whose renderers show according to that end's links; for the "横" type the
    /// cylinders also flip position with the sign of the end's offset.
    /// </summary>
    private GameObject cylinder1, cylinder2;
    /// <summary>
    /// sphereHalf sits at the corner of the "横" type and is turned to one of four fixed
    /// orientations by the signs of the two arm lengths.
    /// </summary>
    private GameObject sphere1, sphere2, sphereHalf;

    /// <summary>
    /// Update keeps each emitter at its end's local position; LateUpdate sets their start speed and
    /// emits by explicit count while the emission rate is held at zero.
    /// </summary>
    private GameObject gmeParticleQiPaoTypeC1, gmeParticleQiPaoTypeC2;
    private GameObject gmeDot1, gmeDot2;
    private ParticleSystem psQiPaoTypeC1, psQiPaoTypeC2;
    /// <summary>
    /// Cached once in Awake; setting rate through these modules in LateUpdate changes the particle
    /// systems they were taken from.
    /// </summary>
    private ParticleSystem.EmissionModule emQiPaoTypeC1, emQiPaoTypeC2;

    /// <summary>
    /// Registered in Lab3D.labObjs; its link points, limits, vector3Dates and floatDates are read
    /// and rewritten by this script and by Lab3D helpers every frame.
    /// </summary>
    private LabObject labObj;

    /// <summary>
    /// "竖" or "横" after Awake; when the root name matches none of the prefixes, or hits the error
    /// branch, it stays null and every type-specific branch in the file is skipped.
    /// </summary>
    private string mlType;

    /// <summary>
    /// True only for roots named with the "ShuGuan" prefix; it gives a narrower scale and closer
    /// ends in Awake, a higher floor in Start and its own prefab name.
    /// </summary>
    private bool isHV;
    /// <summary>
    /// True until the end of the first Update, which Start runs; it forces the "竖" recentring step
    /// once even when the segment is already centered.
    /// </summary>
    private bool isFirstUpdate;

    /// <summary>
    /// Classifies the object by root name, gathers children, adds translate controls and builds the
    /// LabObject with its link points and saved data; Start and the per-frame methods index the
    /// lists filled here, so their order must stay fixed.
    /// </summary>
    private void Awake()
    {
        isHV = false;
        isFirstUpdate = true;

        // Each branch below renames the root with a running number.
        gmeObjMain = this.gameObject;

        // Emitter children are found by prefix under the root, and their ParticleSystem and
        // emission module are cached for LateUpdate.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33350));
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;
        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33392));
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        if (gmeObjMain.name.StartsWith("ShuGuan"))
        {
            mlType = "竖";
            // ObjNameNO++ puts the current counter in the name and then advances it: with
            // ObjNameNO at 7 the name ends in 7 and the counter becomes 8.
            gmeObjMain.name = "ShuiPingMiFengShuGuan3D_C_" + Lab3D.ObjNameNO++;//垂直
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");
            // Only this prefix sets isHV; the next branch builds the same "竖" type without it.
            isHV = true;
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33510)))
        {
            mlType = "竖";
            gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33534) + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");
        }
        else if (gmeObjMain.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33558)))
        {
            // This branch logs an error and leaves mlType null, so no type-specific setup follows.
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33582));
        }
        else if (gmeObjMain.name.StartsWith("HengGuan"))
        {
            mlType = "横";
            gmeObjMain.name = "ShuiPingMiFengHengGu3D_C_" + Lab3D.ObjNameNO++;//水平
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesH");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeH");
            shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapesV");
            shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "shapeV");
            // The "横" type also needs the vertical arm and the corner piece, which no other type
            // reads.
            sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33688));
        }

        // Both end children are looked up for every type, since every later method uses them.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "链接到1");
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "链接到2");

        if (isHV)
        {
            // For isHV the root is narrowed to 0.6 in x and z, and the ends are put 0.05 above and
            // below the center (times the y scale of 1), each turned -90 degrees about z.
            gameObject.transform.localScale = new Vector3(0.6f, 1f, 0.6f);
            linkToCenter1.transform.localPosition = new Vector3(0, 0.05f * gameObject.transform.localScale.y, 0);
            linkToCenter1.transform.Rotate(0f, 0f, -90f);
            linkToCenter2.transform.localPosition = new Vector3(0, -0.05f * gameObject.transform.localScale.y, 0);
            linkToCenter2.transform.Rotate(0f, 0f, -90f);
        }

        cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20362));
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33772));
        sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20384));
        sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33794));

        // Each end gets a Lab3D.TranslateControl in the shared Lab3D.tranCtrls list; Update finds
        // them again with FindTCByGameObject to switch their type between 1 and 2.
        Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter1;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.position = new Vector3(0, 0, 0);
        // For "竖" both controls run along the y line from -1 to 1.
        if (mlType == "竖")
        {
            tranCtrl.lineBegin = new Vector3(0, -1, 0);
            tranCtrl.lineEnd = new Vector3(0, 1, 0);
            tranCtrl.rotate = new Vector3(90, 0, 0);
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33812))
        {
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33582));
        }
        else if (mlType == "横")
        {
            // For "横" end 1 moves along the x line of the horizontal arm, while end 2 below gets
            // the y line of the vertical arm.
            tranCtrl.lineBegin = new Vector3(-1, 0, 0);
            tranCtrl.lineEnd = new Vector3(1, 0, 0);
            tranCtrl.rotate = new Vector3(90, 0, 0);
        }
        Lab3D.tranCtrls.Add(tranCtrl);

        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter2;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.position = new Vector3(0, 0, 0);
        if (mlType == "竖")
        {
            tranCtrl.lineBegin = new Vector3(0, -1, 0);
            tranCtrl.lineEnd = new Vector3(0, 1, 0);
            tranCtrl.rotate = new Vector3(90, 0, 0);
        }
        else if (mlType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33812))
        {
            Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33582));
        }
        else if (mlType == "横")
        {
            tranCtrl.lineBegin = new Vector3(0, -1, 0);
            tranCtrl.lineEnd = new Vector3(0, 1, 0);
            tranCtrl.rotate = new Vector3(90, 0, 0);
        }
        Lab3D.tranCtrls.Add(tranCtrl);

        labObj = new LabObject();

        labObj.gmeObj = gmeObjMain;
        // Copies the name after renaming, so labObj.name carries the running number.
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        // The prefab name depends on type and, for "竖", on isHV; a null mlType leaves it unset.
        if (mlType == "竖")
        {
            if (isHV)
            {
                labObj.prefabName = "LsRuanGuan3DModelA02";
            }
            else
            {
                labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33894);
            }
        }
        else if (mlType == "横")
        {
            labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33968);
        }

        // "可格" is also the linkType of the third link-by point and the linkNameSW of the first
        // link-to point below.
        labObj.type = "可格";

        // Snapshot of the spawn transform, taken after the isHV scale change above; Start writes
        // these back onto the root.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;//影子
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.mass = 0;

        labObj.limitPXType = ConstLimit.LIMIT_NONE; //0--可移动，1--不可移动
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;

        // Position limits are the desktop bounds inset 0.03 in x and z and raised 0.005 at the
        // floor: a desktop minimum of (-1, 0, -1) gives (-0.97, 0.005, -0.97).
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        // Rotation and velocity axes use LIMIT_FIXED with a zero minimum, while the position axes
        // above use LIMIT_NONE.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // Link-by points go in a fixed order, 0 for end 1, 1 for end 2 and 2 for the root, which
        // UpdateLinkByPropertys relies on; each end accepts one link within 0.01 in x and y and
        // 0.0001 in z.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
        linkByProperty.linkNameSW = "链接到1";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
        linkByProperty.linkNameSW = "链接到2";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        // The root point accepts one link of type "可格", with a narrow 0.005 window in x and a
        // wider 0.03 window in y.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "可格";
        linkByProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(84396);
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.005f;
        linkByProperty.rangeMax.x = 0.005f;
        linkByProperty.rangeMin.y = -0.03f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Link-to index 0 attaches the whole object to a "可格" target with link type "x": x and z
        // use DingDian, y uses HuaDong over 0 to 0.03, and isStrong is set; Update later rewrites
        // the y range from the end positions.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "x";
        linkToProperty.linkNameSW = "可格";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        // rangeMin/rangeMax and _rangeMin/_rangeMax get the same values here, as they do in every
        // later update of this range.
        if (mlType == "竖" || mlType == "横")
        {
            linkToProperty.rangeMin.y = 0;
            linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = 0;
            linkToProperty._rangeMax.y = 0.03f;
        }
        linkToProperty.rangeMin.z = 0;
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Link-to indices 1 and 2 let end 1 and end 2 attach elsewhere with all axes DingDian;
        // UpdateLinkToPropertys turns them off while something links into the same end.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
        linkToProperty.linkNameSW = "链接到1";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
        linkToProperty.linkNameSW = "链接到2";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // Called after the three link-to points exist; UpdateLinkToPropertys also writes a fourth
        // link-to position at index 3.
        Lab3D.AddTCBoxA(labObj, "可格");

        // One int and four floats start at zero; floatDates[0] and [1] hold the volume that
        // LateUpdate turns into particles at end 1 and end 2.
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);

        // vector3Dates order is fixed: 0 and 1 hold end local positions, and 2 and 3 hold the arm
        // scales for "横" only; Start and LateUpdate use the same indices.
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);//0
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);//1
        if (mlType == "横")
        {
            labObj.vector3Dates.Add(shapesH.transform.localScale);//2
            labObj.vector3Dates.Add(shapesV.transform.localScale);//3
        }

        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Rebuilds the transform from labObj, so a change to its saved fields between Awake and Start
    /// takes effect; then clamps height, refreshes link points and runs Update once so the geometry
    /// is built before the first frame.
    /// </summary>
    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset first so Rotate applies eulerAngles0 as an absolute orientation
        // instead of adding it to the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];
        if (mlType == "横")
        {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }
        // Awake sets isRigidbody to false, so this block runs only if labObj was changed after
        // Awake.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Floor clamp: isHV roots keep y at 0.05 or above, matching their ends 0.05 from center,
        // and others keep y at 0.005 or above; an isHV root at y 0.02 moves to 0.05.
        if (isHV)
        {
            if (gameObject.transform.position.y < 0.05f)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z);
            }
        }
        else
        {
            if (gameObject.transform.position.y < 0.005f)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.005f, gameObject.transform.position.z);
            }
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Running Update here performs the first-update recentring and geometry build right away;
        // isFirstUpdate is cleared at its end.
        Update();
    }

    /// <summary>
    /// Runs each frame in a fixed order: rigidbody handling, type-specific geometry from the end
    /// positions, renderer toggles, link syncing and limit fixes, and finally placing the emitters
    /// on the ends.
    /// </summary>
    private void Update()
    {
        // While the root is on the 鼠标检测层 layer with the mouse down, any Rigidbody is put to sleep
        // with zero velocity; otherwise its saved gravity and kinematic flags return and only its
        // vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        if (mlType == "竖")
        {
            // With an "x" attachment both end controls switch to type 2; without one, any control
            // that is found goes back to type 1.
            if (Lab3D.FindLinkedToByType(labObj, "x") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else
            {
                if (Lab3D.FindTCByGameObject(linkToCenter1) != null)
                {
                    Lab3D.FindTCByGameObject(linkToCenter1).type = 1;
                }
                if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
                {
                    Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
                }
            }

            // A dragged end is kept at y 0.005 or above; if the root is dragged and an end reaches
            // the floor, the root is lifted by the lower end's gap, so ends at 0.001 and 0.02 lift
            // it by 0.004.
            if (linkToCenter1.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if ((linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f) && gmeObjMain.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown)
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

            // Length has a floor of 0.03, so ends closer than that are pushed apart by the end
            // placement below.
            float length = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (length < 0.03f)
            {
                length = 0.03f;
            }
            // The angle is taken from end 2 to end 1 in the xy plane and converted to degrees; z
            // is ignored.
            float rad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            float deg = 57.295776f * rad;

            // Snapping applies only when at least one end is free: an angle within 3 degrees of 0,
            // 90, 180, 270 or 360 is set to that value, so 88.5 becomes 90 and 358 becomes 0.
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到1") == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到2") == null)
            {
                if (Mathf.Abs(deg - 0f) < 3f)
                {
                    deg = 0f;
                }
                else if (Mathf.Abs(deg - 90f) < 3f)
                {
                    deg = 90f;
                }
                else if (Mathf.Abs(deg - 180f) < 3f)
                {
                    deg = 180f;
                }
                else if (Mathf.Abs(deg - 270f) < 3f)
                {
                    deg = 270f;
                }
                else if (Mathf.Abs(deg - 360f) < 3f)
                {
                    deg = 0f;
                }
            }
            // rad is recomputed from the snapped degrees so the end placement below follows the
            // snap.
            rad = deg / 180f * Mathf.PI;

            // Scale x is 100 times the length, so ends 0.05 apart give a scale of 5; rotation is
            // reset before Rotate so deg acts as an absolute angle.
            shapesH.transform.localScale = new Vector3(length * 100f, 1f, 1f);
            shapesH.transform.rotation = Quaternion.identity;
            shapesH.transform.Rotate(0f, 0f, deg);

            // The dragged end is put back at exactly length along rad from the other end, unless a
            // "链接到1中心" or "链接到2中心" link exists: end 2 at (0, 0) and end 1 dragged to (0.01,
            // 0.0005) give length 0.03 and deg 0 after snapping, so end 1 lands at (0.03, 0).
            if (linkToCenter1.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到1中心") == null)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + length * Mathf.Cos(rad), linkToCenter2.transform.position.y + length * Mathf.Sin(rad), linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到2中心") == null)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - length * Mathf.Cos(rad), linkToCenter1.transform.position.y - length * Mathf.Sin(rad), linkToCenter2.transform.position.z);
            }

            // The segment is placed at the midpoint of the ends, at end 2's z.
            shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2f, (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2f, linkToCenter2.transform.position.z);

            // Recentring: if the midpoint is more than 1e-5 off the root in x or y, the ends are
            // shifted back by that offset and the root moved forward by it, so the root returns to
            // the middle; both ends are turned to deg - 90 and their local z is set to 0.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 1e-05 || Mathf.Abs(shapesH.transform.localPosition.y) > 1e-05)
            {
                Vector3 offset = shapesH.transform.localPosition;
                linkToCenter1.transform.localPosition -= offset;
                linkToCenter2.transform.localPosition -= offset;
                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0f, 0f, deg - 90f);
                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0f, 0f, deg - 90f);
                gmeObjMain.transform.position += offset;
                shapesH.transform.localPosition = Vector3.zero;
                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0f);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0f);

                // "x" attachments store the root relative to their target; adding the same offset
                // stops UpdateTransFormForLink from pulling the root back to its old spot.
                for (int f = 0; f < labObj.linkedTos.Count; f++)
                {
                    if (labObj.linkedTos[f].linkToProperty.linkType == "x")
                    {
                        labObj.linkedTos[f].relativePosition += offset;
                    }
                }
            }

            // When the ends share x within 1e-5, the "x" attachment is enabled with a y range from
            // the lower end's local y to the upper end's, so local y values of 0.03 and -0.03 give
            // -0.03 to 0.03; at any other angle it is disabled.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 1e-05)
            {
                Lab3D.LinkToProperty xProperty = Lab3D.FindLinkedToPropertyByType(labObj, "x");
                xProperty.isEnable = true;
                if (linkToCenter1.transform.position.y > linkToCenter2.transform.position.y)
                {
                    xProperty.rangeMin.y = linkToCenter2.transform.localPosition.y;
                    xProperty._rangeMin.y = linkToCenter2.transform.localPosition.y;
                    xProperty.rangeMax.y = linkToCenter1.transform.localPosition.y;
                    xProperty._rangeMax.y = linkToCenter1.transform.localPosition.y;
                }
                else
                {
                    xProperty.rangeMin.y = linkToCenter1.transform.localPosition.y;
                    xProperty._rangeMin.y = linkToCenter1.transform.localPosition.y;
                    xProperty.rangeMax.y = linkToCenter2.transform.localPosition.y;
                    xProperty._rangeMax.y = linkToCenter2.transform.localPosition.y;
                }
            }
            else
            {
                Lab3D.FindLinkedToPropertyByType(labObj, "x").isEnable = false;
            }
        }
        else if (mlType == "横")
        {
            // In the "横" L the root is the corner, end 1 sits at local (lengthH, 0, 0) and end 2
            // at (0, lengthV, 0), with lengthH = end1.x - end2.x and lengthV = end2.y - end1.y.
            float lengthH = 0f;
            float lengthV = 0f;

            // Only end 2's control is switched by the "x" attachment; end 1's control is left as
            // it is.
            if (Lab3D.FindLinkedToByType(labObj, "x") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            // Unlike the "竖" checks, these floor checks ignore the mouse state: an end on the
            // layer is raised to 0.005, and otherwise the root is lifted until the lower end
            // reaches 0.005.
            if (linkToCenter1.layer == LayerMask.NameToLayer("鼠标检测层") && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("鼠标检测层") && linkToCenter2.transform.position.y < 0.005f)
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

            // The ends' world positions are kept so they can be restored after the root moves,
            // because moving the root carries its children.
            Vector3 position1 = linkToCenter1.transform.position;
            Vector3 position2 = linkToCenter2.transform.position;

            // While end 1 is dragged, each arm length keeps its sign but has a magnitude of at
            // least 0.03, with zero counted as negative: lengthH 0.01 becomes 0.03 and 0 becomes
            // -0.03.
            if (linkToCenter1.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown)
            {
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(lengthH) < 0.03f)
                {
                    if (lengthH > 0f)
                    {
                        lengthH = 0.03f;
                    }
                    else
                    {
                        lengthH = -0.03f;
                    }
                }
                shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);

                // If the vertical arm is too short, the root drops to lengthV below end 2 and both
                // ends return to their saved world positions; otherwise the root's y follows end
                // 1, the ends are set from the lengths, and "x" attachments move with the root.
                if (Mathf.Abs(lengthV) < 0.03f)
                {
                    if (lengthV > 0f)
                    {
                        lengthV = 0.03f;
                    }
                    else
                    {
                        lengthV = -0.03f;
                    }
                    shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                    // With end 2 at y 0.1 and lengthV clamped to 0.03, the root goes to y 0.07.
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - lengthV, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = position1;
                    linkToCenter2.transform.position = position2;
                }
                else
                {
                    shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                    // oldPosition measures how far the root moves so that "x" attachment offsets
                    // can follow it.
                    Vector3 oldPosition = gmeObjMain.transform.position;
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(lengthH, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, lengthV, 0f);

                    for (int n = 0; n < labObj.linkedTos.Count; n++)
                    {
                        if (labObj.linkedTos[n].linkToProperty.linkType == "x")
                        {
                            labObj.linkedTos[n].relativePosition += gmeObjMain.transform.position - oldPosition;
                        }
                    }
                }
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown)
            {
                // Dragging end 2 mirrors the end 1 case: the horizontal arm is the one clamped,
                // and the root's x, not its y, follows the dragged end.
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(lengthV) < 0.03f)
                {
                    if (lengthV > 0f)
                    {
                        lengthV = 0.03f;
                    }
                    else
                    {
                        lengthV = -0.03f;
                    }
                }
                shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);

                if (Mathf.Abs(lengthH) < 0.03f)
                {
                    if (lengthH > 0f)
                    {
                        lengthH = 0.03f;
                    }
                    else
                    {
                        lengthH = -0.03f;
                    }
                    shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                    // With end 1 at x 0.2 and lengthH clamped to -0.03, the root goes to x 0.23.
                    gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - lengthH, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = position1;
                    linkToCenter2.transform.position = position2;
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
                // With neither end dragged, the arm scales are the source: each end is set to its
                // scale divided by 100, so a shapesH x scale of -5 puts end 1 at local x -0.05;
                // lengthH and lengthV still come from the world positions before this reset.
                lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100f, 0f, 0f);
                linkToCenter2.transform.localPosition = new Vector3(0f, shapesV.transform.localScale.y / 100f, 0f);
            }

            // The "x" attachment's y range covers the vertical arm from the corner: a shapesV y
            // scale of -5 gives 0 to 0.05, and a scale of 5 gives -0.05 to 0.
            foreach (var item in labObj.linkToPropertys)
            {
                if (item.linkType == "x")
                {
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
            }

            // The corner piece takes one of four orientations from the signs of the arm lengths;
            // if either length is exactly 0, no case matches and it keeps its last rotation. Two
            // cases reset the world rotation and two the local rotation before Rotate.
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

        // An end with an outgoing link shows its cylinder and sphere, otherwise both are hidden;
        // the checks after that only enable cylinders, so an end that another object links into
        // shows its cylinder even without an outgoing link.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到1") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }

        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到2") != null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "链接到1") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "链接到2") != null)
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // For "横" each cylinder sits at +0.667 or -0.667 on its local y, flipped by the sign of
        // its end's offset from the corner.
        if (mlType == "横")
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

        // shapeH and shapeV render only when Lab3D.isAlwaysShowShadow is set or the root is on the
        // 鼠标检测层 layer.
        if (!Lab3D.isAlwaysShowShadow && gmeObjMain.layer != LayerMask.NameToLayer("鼠标检测层"))
        {
            if (mlType == "竖")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            }
            else if (mlType == "横")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
                shapeV.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else
        {
            if (mlType == "竖")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else if (mlType == "横")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        }

        // Order matters: link points take this frame's positions before Lab3D.UpdateLinkTos,
        // link-driven moves and limit fixes follow, and the points are refreshed again so they
        // match the final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // The emitters copy the ends' local positions, so particles start at the ends.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;

        isFirstUpdate = false;
    }

    /// <summary>
    /// Applies links that move this object, and does nothing while the root is held on the 鼠标检测层
    /// layer with the mouse down. End colliders are re-enabled first and turned off again below for
    /// each linked end, so a collider stays off only while its link exists. With both ends linked
    /// the result depends on the order of labObj.linkedTos.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("鼠标检测层") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;
        foreach (var item in labObj.linkedTos)
        {
            if (item.linkToProperty.linkNameSW == "可格")
            {
                // An "x" attachment pins the root at the target's link-by position plus
                // relativePosition; a "肢" link only copies the other object's z, and only when
                // Lab3D finds that object by guid.
                if (item.linkType == "x")
                {
                    labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
                }
                else if (item.linkType == "肢")
                {
                    if (Lab3D.FindLabObjectByGuid(item.guid) != null)
                    {
                        GameObject otherObj = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherObj.transform.position.z);
                    }
                }
            }
            else if (item.linkToProperty.linkNameSW == "链接到1")
            {
                // With end 1 linked and end 2 free, the "竖" type moves the whole root by the gap
                // between end 1 and its target, keeping its shape.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到2") == null)
                {
                    if (mlType == "竖")
                    {
                        Vector3 oldPosition = linkToCenter1.transform.position;
                        Vector3 newPosition = item.linkByProperty.position + item.relativePosition;
                        gmeObjMain.transform.position += newPosition - oldPosition;
                    }
                    else if (mlType == "横")
                    {
                        // For "横" with an "x" attachment, end 1 is moved onto its target instead
                        // and the L is rebuilt around it: arm scales from the new lengths, root y
                        // at end 1, end 2 at (0, lengthV, 0), and the attachment's
                        // relativePosition recomputed from the new root position.
                        Lab3D.LinkedTo linkedToX = Lab3D.FindLinkedToByType(labObj, "x");
                        if (linkedToX != null)
                        {
                            linkToCenter1.transform.position = item.linkByProperty.position + item.relativePosition;
                            float lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                            float lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                            shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                            shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                            gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                            linkToCenter2.transform.localPosition = new Vector3(0f, lengthV, 0f);
                            linkedToX.relativePosition = gmeObjMain.transform.position - linkedToX.linkByProperty.position;
                        }
                        else
                        {
                            Vector3 oldPosition = linkToCenter1.transform.position;
                            Vector3 newPosition = item.linkByProperty.position + item.relativePosition;
                            gmeObjMain.transform.position += newPosition - oldPosition;
                        }
                    }
                }
                else if (mlType == "横")
                {
                    // With both ends linked, the "横" type only rebuilds the L from where the ends
                    // already are; end 1 itself is not moved in this case.
                    float lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                    float lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                    shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                    shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter2.transform.localPosition = new Vector3(0f, lengthV, 0f);
                }

                // If end 1 was on the 鼠标检测层 layer, Lab3D.isMouseCtrlButton is set; its collider is
                // then turned off and it moves to a layer looked up by name.
                if (linkToCenter1.layer == LayerMask.NameToLayer("鼠标检测层"))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
            }
            else if (item.linkToProperty.linkNameSW == "链接到2")
            {
                // With end 2 linked and end 1 free, the whole root is translated; with both
                // linked, end 2 is moved onto its target and, for "横", the L is rebuilt with the
                // root's x at end 2 and end 1 at (lengthH, 0, 0).
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "链接到1") == null)
                {
                    Vector3 oldPosition = linkToCenter2.transform.position;
                    Vector3 newPosition = item.linkByProperty.position + item.relativePosition;
                    gmeObjMain.transform.position += newPosition - oldPosition;
                }
                else
                {
                    linkToCenter2.transform.position = item.linkByProperty.position + item.relativePosition;
                    if (mlType == "横")
                    {
                        float lengthH = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float lengthV = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesV.transform.localScale = new Vector3(1f, lengthV * 100f, 1f);
                        shapesH.transform.localScale = new Vector3(lengthH * 100f, 1f, 1f);
                        gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter1.transform.localPosition = new Vector3(lengthH, 0f, 0f);
                    }
                }

                if (linkToCenter2.layer == LayerMask.NameToLayer("鼠标检测层"))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
            }
        }
    }

    /// <summary>
    /// Copies end and root world positions into link-by points 0 to 2, the order Awake added them;
    /// an end accepts incoming links only while this object has no outgoing link from it, so with
    /// end 1 linked out, point 0 is disabled.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
        labObj.linkByPropertys[2].position = gameObject.transform.position;

        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;

        foreach (var item in labObj.linkedTos)
        {
            if (item.linkToProperty.linkNameSW == "链接到1")
            {
                labObj.linkByPropertys[0].isEnable = false;
            }

            if (item.linkToProperty.linkNameSW == "链接到2")
            {
                labObj.linkByPropertys[1].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Moves link-to points 0 to 3 onto the root, end 1, end 2 and the root, and re-enables the end
    /// points each call before the rules below may turn them off again.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = gmeObjMain.transform.position;

        labObj.linkToPropertys[1].isEnable = true;
        labObj.linkToPropertys[2].isEnable = true;

        // If another object links into an end, this object's outgoing link from that end is
        // removed and the point disabled, so an end is never a target and a source at once.
        foreach (var item in labObj.linkedBys)
        {
            if (item.linkNameSW == "链接到1")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }

            if (item.linkNameSW == "链接到2")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }

        // Under an "x" attachment the "竖" type gives up both end links, and the "横" type gives up
        // only end 2's.
        if (Lab3D.FindLinkedToByType(labObj, "x") != null)
        {
            if (mlType == "竖")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
            else if (mlType == "横")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Corrects the live particles of ps inside otherLabObj in that object's local space: each
    /// drifts outward from the emitter in x and z, is removed above y 0.056, and is kept within x
    /// of ±0.092, z of ±0.063 and above y 0.005, with a 0.0025 margin.
    /// </summary>
    void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        Vector3 emitterPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // The array is sized to the current particle count, and GetParticles returns how many it
        // filled, which bounds the loop and SetParticles.
        UnityEngine.ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];

        int numParticlesAlive = ps.GetParticles(particles);

        for (int j = 0; j < numParticlesAlive; j++)
        {
            Vector3 am = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[j].position);

            float y = am.y;
            float x = am.x;
            float z = am.z;
            float i = 0.0025f;

            // Radius and angle are measured from the emitter in the x-z plane; adding 0.01 ×
            // deltaTime pushes each particle outward, about 0.000167 per frame at 60 frames per
            // second.
            float dx = x - emitterPosition.x;
            float dz = z - emitterPosition.z;
            float radius = Mathf.Sqrt(dx * dx + dz * dz);
            float angle = Math3D.XYToRad(dx, dz);
            radius += 0.01f * Time.deltaTime;
            x = emitterPosition.x + radius * Mathf.Cos(angle);
            z = emitterPosition.z + radius * Mathf.Sin(angle);

            // Particles above 0.056 are sent to (0, 1000, 0) with no lifetime left, so the system
            // drops them once the array is written back.
            if (y > 0.056f)
            {
                particles[j].position = new Vector3(0f, 1000f, 0f);
                particles[j].remainingLifetime = 0;
                continue;
            }

            // Out-of-bounds coordinates are clamped 0.0025 inside the bound, so x 0.1 becomes
            // 0.0895.
            if (x < -0.092f)
            {
                x = -0.092f + i;
            }
            else if (x > 0.092f)
            {
                x = 0.092f - i;
            }

            if (z < -0.063f)
            {
                z = -0.063f + i;
            }
            else if (z > 0.063f)
            {
                z = 0.063f - i;
            }

            // The floor is 0.0075 (0.005 plus the margin), and vertical velocity is zeroed there.
            if (y < 0.005f + i)
            {
                y = 0.005f + i;
                particles[j].velocity = new Vector3(particles[j].velocity.x, 0f, particles[j].velocity.z);
            }

            particles[j].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
        }

        ps.SetParticles(particles, numParticlesAlive);
    }

    /// <summary>
    /// Does the same for a container given by otherLabobj.labRongQi: after the outward drift,
    /// particles outside the liquid are removed, particles at the end row are flattened onto it,
    /// and the rest are held within a wall radius read from HRStep rows of (y, radius), with a
    /// margin m of 0.0025.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        var labRongQi = otherLabobj.labRongQi;

        Vector3 emitterPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        UnityEngine.ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];

        int numParticlesAlive = ps.GetParticles(particles);

        // isDaoZhi chooses between a plane tilted by oldTalmeRelDeg and a flat one; the tilt is
        // converted to radians once per call.
        bool isDaoZhi = labRongQi.isDaoZhi;
        float talmeRelRad = 0f;
        if (!isDaoZhi)
        {
            talmeRelRad = labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }

        for (int j = 0; j < numParticlesAlive; j++)
        {
            Vector3 am = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[j].position);

            float y = am.y;
            float x = am.x;
            float z = am.z;
            float l = 0f;
            float m = 0.0025f;

            float dx = x - emitterPosition.x;
            float dz = z - emitterPosition.z;
            float radius = Mathf.Sqrt(dx * dx + dz * dz);
            float angle = Math3D.XYToRad(dx, dz);
            radius += 0.01f * Time.deltaTime;
            x = emitterPosition.x + radius * Mathf.Cos(angle);
            z = emitterPosition.z + radius * Mathf.Sin(angle);

            bool isOutOfLiquid;
            bool isAtEdge;
            float edgeY;
            if (!isDaoZhi)
            {
                // For the tilted plane, a particle is out when its projection on the normal (sin,
                // cos) lies beyond cutPlanePosition's projection minus m; with zero tilt this is y
                // > cutPlanePosition.y - m. The edge row is the first HRStep row.
                isOutOfLiquid = x * Mathf.Sin(talmeRelRad) + y * Mathf.Cos(talmeRelRad) > -m + labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);
                isAtEdge = y < labRongQi.HRStep[0, 0] + m;
                edgeY = labRongQi.HRStep[0, 0] + m;
            }
            else
            {
                // For isDaoZhi, out means y - m below cutPlanePosition.y, and the edge is the last
                // HRStep row, with edgeY m below it.
                isOutOfLiquid = y - m < labRongQi.cutPlanePosition.y;
                isAtEdge = y + m > labRongQi.HRStep[labRongQi.HRCount - 1, 0];
                edgeY = labRongQi.HRStep[labRongQi.HRCount - 1, 0] - m;
            }

            if (isOutOfLiquid)
            {
                particles[j].position = new Vector3(0f, 1000f, 0f);
                particles[j].remainingLifetime = 0;
                continue;
            }

            // r and o are radius and angle around the container's own axis, not around the
            // emitter.
            float r = Mathf.Sqrt(x * x + z * z);
            float o = Math3D.XYToRad(x, z);

            // At the edge the particle is set to edgeY, pulled in to the first row's radius minus
            // m if it lies beyond it, and its vertical velocity is zeroed.
            if (isAtEdge)
            {
                l = labRongQi.HRStep[0, 1] - m;

                Vector3 n;
                if (r > l)
                {
                    n = new Vector3(l * Mathf.Cos(o), edgeY, l * Mathf.Sin(o));
                }
                else
                {
                    n = new Vector3(x, edgeY, z);
                }
                particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(n);
                particles[j].velocity = new Vector3(particles[j].velocity.x, 0f, particles[j].velocity.z);
                continue;
            }

            bool isMoved = false;
            // Finds the pair of rows whose y values bracket the particle, which needs rows in
            // ascending y, and interpolates the wall radius: rows (0, 0.03) and (0.1, 0.05) at y
            // 0.025 give 0.03 + 0.25 × 0.02 - 0.0025 = 0.0325; a particle beyond it goes onto the
            // wall at the same angle and height.
            for (int k = 0; k < labRongQi.HRCount - 1; k++)
            {
                if (y >= labRongQi.HRStep[k, 0] && y < labRongQi.HRStep[k + 1, 0])
                {
                    l = labRongQi.HRStep[k, 1] + (1 - (labRongQi.HRStep[k + 1, 0] - y) / (labRongQi.HRStep[k + 1, 0] - labRongQi.HRStep[k, 0])) * (labRongQi.HRStep[k + 1, 1] - labRongQi.HRStep[k, 1]) - m;

                    if (r > l)
                    {
                        particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(l * Mathf.Cos(o), y, l * Mathf.Sin(o)));
                        isMoved = true;
                    }
                    break;
                }
            }

            // Particles inside the wall, or outside every pair of rows, keep the drifted x and z.
            if (!isMoved)
            {
                particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }

        ps.SetParticles(particles, numParticlesAlive);
    }

    /// <summary>
    /// Saves end positions and arm scales into vector3Dates for Start to restore, sets particle
    /// start speed from the emitters' angle, and runs emission for each ChemCommon.logicDaoGuans
    /// entry that names this object as daoGuan1 or daoGuan2.
    /// </summary>
    private void LateUpdate()
    {
        labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;
        if (mlType == "横")
        {
            labObj.vector3Dates[2] = shapesH.transform.localScale;
            labObj.vector3Dates[3] = shapesV.transform.localScale;
        }

        // Both emitters get a start speed of -0.05 times the sine of the angle between them in the
        // xy plane: 0 at angle 0 and -0.05 at π/2.
        float rad = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(rad);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(rad);

        List<ChemCommon.LogicDaoGuan> logicDaoGuans = ChemCommon.logicDaoGuans;//不用建变量new了，直接static引用实例数据

        foreach (var item in logicDaoGuans)
        {
            ParticleSystem ps;
            ParticleSystem.EmissionModule em;

            // For side 1, a daoGuan1LinkNO of 1 uses end 1's emitter and floatDates[0]; any other
            // value uses end 2's emitter and floatDates[1].
            if (item.daoGuan1 == labObj)
            {
                // as yields null when labObj1 is not a LabObjectChem, which sends the entry on to
                // the null and ShuiCao checks.
                LabObjectChem labObjChem1 = item.labObj1 as LabObjectChem;
                if (item.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                }

                if (labObjChem1 != null)
                {
                    // Outside iEditStation 1 the emitter is paused.
                    if (Lab3D.iEditStation == 1)
                    {
                        // Under liquid with more than 0.1 of liquid volume, stored volume becomes
                        // particles; with 0.1 or less the emitter is stopped and cleared; when not
                        // under liquid it is stopped, but its remaining particles are still
                        // corrected.
                        if (item.isUnderLiquid1)
                        {
                            if (labObjChem1.chemContainer.all_yeti_tiji > 0.1f)
                            {
                                float volume;
                                if (item.daoGuan1LinkNO == 1)
                                {
                                    volume = labObj.floatDates[0];
                                }
                                else
                                {
                                    volume = labObj.floatDates[1];
                                }
                                // Volume scales with the container's temperature over
                                // Lab3D.standardT and inversely with its pressure over
                                // Lab3D.standardAP, so twice the standard temperature at standard
                                // pressure doubles it.
                                volume = volume * (labObjChem1.chemContainer.wenduK / Lab3D.standardT) / (labObjChem1.chemContainer.fPa / Lab3D.standardAP);
                                // Each whole multiple of 0.06544985 is one particle and the
                                // fraction stays stored: volume 0.2 gives a count of about 3.056,
                                // emitCount 3 and about 0.00365 left. A count of 1 or less emits
                                // nothing and keeps the whole volume.
                                float count = volume / 0.06544985f;
                                int emitCount = (int)count;
                                if (count > 1f)
                                {
                                    if (item.daoGuan1LinkNO == 1)
                                    {
                                        labObj.floatDates[0] = labObj.floatDates[0] * (count - emitCount) / count;
                                    }
                                    else
                                    {
                                        labObj.floatDates[1] = labObj.floatDates[1] * (count - emitCount) / count;
                                    }
                                    // At most six particles are emitted per frame; the stored
                                    // remainder was already computed from the full count.
                                    if (emitCount > 6)
                                    {
                                        emitCount = 6;
                                    }
                                    // Math3D.intVar1 accumulates the number of particles emitted.
                                    Math3D.intVar1 += emitCount;
                                    ps.Emit(emitCount);
                                }
                                // The rate is held at zero so only the explicit Emit calls add
                                // particles, while Play keeps the system simulating.
                                em.rate = new ParticleSystem.MinMaxCurve(0f);
                                ps.Play();
                                QiPaoXiuZhengDG(ps, labObjChem1);
                            }
                            else
                            {
                                ps.Stop();
                                ps.Clear();
                            }
                        }
                        else
                        {
                            ps.Stop();
                            QiPaoXiuZhengDG(ps, labObjChem1);
                        }
                    }
                    else
                    {
                        ps.Pause();
                    }
                }
                else if (item.labObj1 == null)
                {
                    // With no object on this side, the emitter is stopped and cleared.
                    ps.Stop();
                    ps.Clear();
                }
                else if (item.labObj1.name.StartsWith("ShuiCao"))
                {
                    // A target named with the "ShuiCao" prefix uses only the environment
                    // temperature ratio, with no pressure term, and the box correction.
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else
                    {
                        float volume;
                        if (item.daoGuan1LinkNO == 1)
                        {
                            volume = labObj.floatDates[0];
                        }
                        else
                        {
                            volume = labObj.floatDates[1];
                        }
                        volume *= Lab3D.environmentT / Lab3D.standardT;
                        float count = volume / 0.06544985f;
                        int emitCount = (int)count;
                        if (count > 1f)
                        {
                            if (item.daoGuan1LinkNO == 1)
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
                        QiPaoXiuZhengDGInShuiCao(ps, item.labObj1);
                    }
                }
            }

            // Side 2 repeats side 1 with daoGuan2LinkNO, labObj2 and isUnderLiquid2; an entry
            // naming this object on both sides is handled twice in one frame.
            if (item.daoGuan2 != labObj)
            {
                continue;
            }

            LabObjectChem labObjChem2 = item.labObj2 as LabObjectChem;
            if (item.daoGuan2LinkNO == 1)
            {
                ps = psQiPaoTypeC1;
                em = emQiPaoTypeC1;
            }
            else
            {
                ps = psQiPaoTypeC2;
                em = emQiPaoTypeC2;
            }

            if (labObjChem2 != null)
            {
                if (Lab3D.iEditStation == 1)
                {
                    if (item.isUnderLiquid2)
                    {
                        if (labObjChem2.chemContainer.all_yeti_tiji > 0.1f)
                        {
                            float volume;
                            if (item.daoGuan2LinkNO == 1)
                            {
                                volume = labObj.floatDates[0];
                            }
                            else
                            {
                                volume = labObj.floatDates[1];
                            }
                            // Same temperature and pressure scaling as side 1, using the side 2
                            // container.
                            volume = volume * (labObjChem2.chemContainer.wenduK / Lab3D.standardT) / (labObjChem2.chemContainer.fPa / Lab3D.standardAP);
                            float count = volume / 0.06544985f;
                            int emitCount = (int)count;
                            if (count > 1f)
                            {
                                if (item.daoGuan2LinkNO == 1)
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
                            QiPaoXiuZhengDG(ps, labObjChem2);
                        }
                        else
                        {
                            ps.Stop();
                            ps.Clear();
                        }
                    }
                    else
                    {
                        ps.Stop();
                        QiPaoXiuZhengDG(ps, labObjChem2);
                    }
                }
                else
                {
                    ps.Pause();
                }
            }
            else if (item.labObj2 == null)
            {
                ps.Stop();
                ps.Clear();
            }
            else if (item.labObj2.name.StartsWith("ShuiCao"))
            {
                if (Lab3D.iEditStation != 1)
                {
                    ps.Pause();
                }
                else
                {
                    float volume;
                    if (item.daoGuan2LinkNO == 1)
                    {
                        volume = labObj.floatDates[0];
                    }
                    else
                    {
                        volume = labObj.floatDates[1];
                    }
                    // Same environment temperature scaling as side 1's ShuiCao case.
                    volume *= Lab3D.environmentT / Lab3D.standardT;
                    float count = volume / 0.06544985f;
                    int emitCount = (int)count;
                    if (count > 1f)
                    {
                        if (item.daoGuan2LinkNO == 1)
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
                    QiPaoXiuZhengDGInShuiCao(ps, item.labObj2);
                }
            }
        }
    }
}
