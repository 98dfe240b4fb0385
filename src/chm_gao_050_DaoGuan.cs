/*
 * Builds a two-ended connector piece in the Lab3D scene, registers it as a LabObjectChem with link
 * rules and saved state, and keeps its shape, end handles and two particle emitters in step every
 * frame. Awake chooses one of two layouts from the object's name prefix and stores it in mlType,
 * then fills the translate controls, link properties and the floatDates/vector3Dates slots in a
 * fixed index order. Start applies the saved transform and slot values and then runs Update once.
 * Update snaps and re-centres the handles, recomputes slider ranges and calls the link helpers in
 * a set order. LateUpdate turns the flow stored in floatDates into emitted particles, which
 * QiPaoXiuZhengDG or QiPaoXiuZhengDGInShuiCao then keeps inside the linked object.
 */
using UnityEngine;

/// <summary>
/// Keeps its per-instance state in private fields. Other objects reach it only through the shared
/// Lab3D and ChemCommon lists and the three public link-update methods.
/// </summary>
public class chm_gao_050_DaoGuan : MonoBehaviour {

    /// <summary>
    /// Root object for every child lookup. Awake renames it, adding a counter suffix.
    /// </summary>
    private GameObject gmeObjMain;

    /// <summary>
    /// Parents of the horizontal and vertical segment meshes. In the "Shape_HV_(1)" layout their
    /// localScale holds segment length times 100, which UpdateTransFormForLink writes and the
    /// KongZhi36 y range in Update reads. In the "Shape_+_(1)" layout, Update folds any local
    /// offset of shapesH into the root position.
    /// </summary>
    private GameObject shapesH;
    private GameObject shapesV;

    /// <summary>
    /// Meshes whose renderers Update turns on only while the object is dragged or
    /// Lab3D.isAlwaysShowShadow is set.
    /// </summary>
    private GameObject shapeH;
    private GameObject shapeV;

    /// <summary>
    /// The two end handles. Their world positions feed the link properties, and their local
    /// positions are saved in vector3Dates[0] and [1].
    /// </summary>
    private GameObject linkToCenter1;
    private GameObject linkToCenter2;

    /// <summary>
    /// End decorations. Update shows a cylinder and sphere for each end that is linked outward, and
    /// only the cylinder when another object links to that end.
    /// </summary>
    private GameObject cylinder1;
    private GameObject cylinder2;

    private GameObject sphere1;
    private GameObject sphere2;

    //半球
    private GameObject sphereHalf;

    /// <summary>
    /// Emitter objects that Update moves onto the handles each frame. C1 belongs to end 1 and C2 to
    /// end 2.
    /// </summary>
    private GameObject gmeParticleQiPaoTypeC1;
    private GameObject gmeParticleQiPaoTypeC2;

    private ParticleSystem psQiPaoTypeC1;
    private ParticleSystem psQiPaoTypeC2;

    /// <summary>
    /// EmissionModule is a handle onto its particle system, so setting rate on these stored copies
    /// in LateUpdate changes the live emitters.
    /// </summary>
    private ParticleSystem.EmissionModule emQiPaoTypeC1;
    private ParticleSystem.EmissionModule emQiPaoTypeC2;

    private LabObject labObj;

    /// <summary>
    /// Either "Shape_+_(1)" or "Shape_HV_(1)". It stays null for any other name prefix, and then
    /// every mlType branch in Awake, Start and Update is skipped.
    /// </summary>
    private string mlType;

    /// <summary>
    /// Set only for the "DaoGuanZhiXu_+_(1)" prefix. It drives the 0.6 x/z scale and the handle
    /// rotation in Awake, and the 0.05 minimum height in Start instead of 0.005.
    /// </summary>
    private bool isHV;

    /// <summary>
    /// Forces the re-centring block in Update to run on its first call even when shapesH has no
    /// offset. Start's direct call to Update is that first call.
    /// </summary>
    private bool isFirstUpdate;

    /// <summary>
    /// In the "Shape_+_(1)" layout, Update copies dot2's world position onto linkToCenter2 every
    /// frame unless that handle is being dragged.
    /// </summary>
    private GameObject dot1;
    private GameObject dot2;

    /// <summary>
    /// Order matters here. Children are found and the object is renamed first, then translate
    /// controls are made, then labObj is filled. The lists are filled in the index order that
    /// Start, Update and the link-update methods read by position. Registration in Lab3D.labObjs
    /// comes last.
    /// </summary>
    private void Awake() {
        isHV = false;
        isFirstUpdate = true;

        gmeObjMain = gameObject;

        dot1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Dot1");
        dot2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Dot2");

        // Both emitters are looked up for every prefix, before the layout is chosen.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "psQiPaoTypeC1");
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "psQiPaoTypeC2");
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        // The renamed object keeps its prefix, so the StartsWith test on the prefab name further
        // down still matches. For example, with Lab3D.ObjNameNO at 7 the name becomes
        // "DaoGuanZhiXu_+_(1)_7" and the counter moves to 8.
        if (gmeObjMain.name.StartsWith("DaoGuanZhiXu_+_(1)")) {
            mlType = "Shape_+_(1)";

            gmeObjMain.name = "DaoGuanZhiXu_+_(1)_" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapesH");

            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapeH");

            isHV = true;
        } else if (gmeObjMain.name.StartsWith("ShuiCao_Yuan_(1)")) {
            mlType = "Shape_+_(1)";

            gmeObjMain.name = "ShuiCao_Yuan_(1)_" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapesH");

            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapeH");
        } else if (gmeObjMain.name.StartsWith("ShuiPen_1")) {
            Debug.LogError("DaoGuan type is not supported");
        } else if (gmeObjMain.name.StartsWith("StandTube_J_50_1_(1)")) {
            mlType = "Shape_HV_(1)";

            gmeObjMain.name = "StandTube_J_50_1_(1)_" + Lab3D.ObjNameNO++;

            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapesH");

            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapeH");

            shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapesV");

            shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "ShapeV");

            sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SphereHalf");
        }

        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter1");

        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter2");

        // Scales the root to (0.6, 1, 0.6) and moves each handle's local x onto y, multiplied by
        // localScale.y, which is 1 at this point. Each handle is then turned −90° about z. For
        // example, a handle at local (0.05, 0, 0) ends at (0, 0.05, 0).
        if (isHV) {
            gameObject.transform.localScale = new Vector3(0.6f, 1, 0.6f);

            linkToCenter1.transform.localPosition = new Vector3(0, linkToCenter1.transform.localPosition.x * gameObject.transform.localScale.y, 0);
            linkToCenter1.transform.Rotate(0, 0, -90);

            linkToCenter2.transform.localPosition = new Vector3(0, linkToCenter2.transform.localPosition.x * gameObject.transform.localScale.y, 0);
            linkToCenter2.transform.Rotate(0, 0, -90);
        }

        cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder1");

        cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder2");

        sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "New_Sphere1");

        sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "New_Sphere11");

        {
            // One translate control per handle, added to the shared Lab3D.tranCtrls list. Update
            // finds it again through FindTCByGameObject and switches type between 1 and 2
            // depending on whether a KongZhi36 link exists.
            Lab3D.TranslateControl tc = new Lab3D.TranslateControl();
            tc.gameObject = linkToCenter1;
            tc.type = 1;
            tc.isCheckMinMax = false;
            tc.position = new Vector3(0, 0, 0);

            // In the "Shape_+_(1)" layout both handles slide along local y from −1 to 1. In the HV
            // layout the first handle uses x, as set here, and the second uses y.
            if (mlType == "Shape_+_(1)") {
                tc.lineBegin = new Vector3(0, -1, 0);
                tc.lineEnd = new Vector3(0, 1, 0);
                tc.rotate = new Vector3(90, 0, 0);
            } else if (mlType == "Shape_0_(1)") {
                Debug.LogError("DaoGuan type is not supported");
            } else if (mlType == "Shape_HV_(1)") {
                tc.lineBegin = new Vector3(-1, 0, 0);
                tc.lineEnd = new Vector3(1, 0, 0);
                tc.rotate = new Vector3(90, 0, 0);
            }

            Lab3D.tranCtrls.Add(tc);
        }

        {
            Lab3D.TranslateControl tc = new Lab3D.TranslateControl();
            tc.gameObject = linkToCenter2;
            tc.type = 1;
            tc.isCheckMinMax = false;
            tc.position = new Vector3(0, 0, 0);

            if (mlType == "Shape_+_(1)") {
                tc.lineBegin = new Vector3(0, -1, 0);
                tc.lineEnd = new Vector3(0, 1, 0);
                tc.rotate = new Vector3(90, 0, 0);
            } else if (mlType == "Shape_0_(1)") {
                Debug.LogError("DaoGuan type is not supported");
            } else if (mlType == "Shape_HV_(1)") {
                tc.lineBegin = new Vector3(0, -1, 0);
                tc.lineEnd = new Vector3(0, 1, 0);
                tc.rotate = new Vector3(90, 0, 0);
            }

            Lab3D.tranCtrls.Add(tc);
        }

        // The name is copied after the rename, so it carries the counter suffix and differs
        // between instances.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        // Any "Shape_+_(1)" object whose name does not start with the DaoGuanZhiXu prefix, which
        // here means the ShuiCao_Yuan prefix, gets "ShuiCaoDaoGuan".
        if (mlType == "Shape_+_(1)") {
            if (gmeObjMain.name.StartsWith("DaoGuanZhiXu_+_(1)")) {
                labObj.prefabName = "DaoLingGuanZhiXu";
            } else {
                labObj.prefabName = "ShuiCaoDaoGuan";
            }
        } else if (mlType == "Shape_HV_(1)") {
            labObj.prefabName = "StandTube";
        }

        // The same "TC_Mouse" string names the box added by AddTCBoxA and the switch name of the
        // KongZhi36 link property below.
        labObj.type = "TC_Mouse";

        // These are captured after the isHV rescale, so Start reapplies the 0.6 x/z scale.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = false;

        labObj.isUseGravity = false;

        labObj.isKinematic = false;

        labObj.mass = 0;

        labObj.limitPXType = ConstLimit.LIMIT_NONE;
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;

        // The position box is the desktop inset by 0.03 on x and z, and raised by 0.005 at the
        // bottom; the top y is not inset. For example, desktopMin.x = −0.5 gives −0.47.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // All three velocity axes use LIMIT_FIXED with a zero minimum.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = Vector3.zero;

        {
            // Link-by index 0 belongs to end 1 and index 1 to end 2. UpdateLinkByPropertys
            // addresses them by index, so this order must not change. Each accepts within ±0.01 on
            // x and y and ±0.0001 on z. End 1 allows one link; end 2 has maxLinkCount 0.
            Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();

            lp.linkType = "PS";

            lp.linkNameSW = "LinkToCenter1";

            lp.maxLinkCount = 1;

            lp.rangeMin.x = -0.01f;
            lp.rangeMax.x = 0.01f;
            lp.rangeMin.y = -0.01f;
            lp.rangeMax.y = 0.01f;

            lp.rangeMin.z = -0.0001f;
            lp.rangeMax.z = 0.0001f;

            labObj.linkByPropertys.Add(lp);
        }

        {
            Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();

            lp.linkType = "PS";

            lp.linkNameSW = "LinkToCenter2";

            lp.maxLinkCount = 0;

            lp.rangeMin.x = -0.01f;
            lp.rangeMax.x = 0.01f;
            lp.rangeMin.y = -0.01f;
            lp.rangeMax.y = 0.01f;

            lp.rangeMin.z = -0.0001f;
            lp.rangeMax.z = 0.0001f;

            labObj.linkByPropertys.Add(lp);
        }

        {
            // Link-to index 0 is the KongZhi36 slider through TC_Mouse. Only y uses HuaDong; x and
            // z use DingDian. The 0 to 0.03 y range set here is overwritten by Update in both
            // layouts. _rangeMin and _rangeMax are kept equal to rangeMin and rangeMax here and in
            // Update.
            Lab3D.LinkToProperty lp = new Lab3D.LinkToProperty();

            lp.linkType = "KongZhi36";

            lp.linkNameSW = "TC_Mouse";

            lp.position = new Vector3(0, 0, 0);

            lp.xRevType = Lab3D.RevType.DingDian;
            lp.yRevType = Lab3D.RevType.HuaDong;
            lp.zRevType = Lab3D.RevType.DingDian;

            lp.rangeMin.x = 0;

            if (mlType == "Shape_+_(1)") {
                lp.rangeMin.y = 0;
                lp.rangeMax.y = 0.03f;
                lp._rangeMin.y = 0;
                lp._rangeMax.y = 0.03f;
            } else if (mlType == "Shape_HV_(1)") {
                lp.rangeMin.y = 0;
                lp.rangeMax.y = 0.03f;
                lp._rangeMin.y = 0;
                lp._rangeMax.y = 0.03f;
            }

            lp.rangeMin.z = 0;

            lp.isStrong = true;

            labObj.linkToPropertys.Add(lp);
        }

        {
            // Link-to index 1 attaches end 1 with all axes DingDian. UpdateLinkToPropertys moves
            // it onto linkToCenter1 each frame.
            Lab3D.LinkToProperty lp = new Lab3D.LinkToProperty();

            lp.linkType = "PS";

            lp.linkNameSW = "LinkToCenter1";

            lp.position = new Vector3(0, 0, 0);

            lp.xRevType = Lab3D.RevType.DingDian;
            lp.yRevType = Lab3D.RevType.DingDian;
            lp.zRevType = Lab3D.RevType.DingDian;

            lp.rangeMin.x = 0;
            lp.rangeMin.y = 0;
            lp.rangeMin.z = 0;

            labObj.linkToPropertys.Add(lp);
        }

        Lab3D.AddTCBoxA(labObj, "TC_Mouse");

        // floatDates[0] and [1] hold the flow gathered for end 1 and end 2. LateUpdate reads them
        // and removes the part it has emitted.
        labObj.intDates.Add(0);

        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);

        // vector3Dates[0] and [1] are the handle local positions after the isHV adjustment. [2]
        // and [3] are the shapesH and shapesV scales, stored only for the HV layout. Start reads
        // them back by these indexes.
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);

        if (mlType == "Shape_HV_(1)") {
            labObj.vector3Dates.Add(shapesH.transform.localScale);
            labObj.vector3Dates.Add(shapesV.transform.localScale);
        }

        Lab3D.labObjs.Add(labObj);
    }


    #region 粒子水草到管道
    /// <summary>
    /// Works in the other object's local space, where HRStep rows are taken as [height, radius]
    /// pairs. Each live particle is first pushed outward from the emitter horizontally, then
    /// killed, pinned to a boundary row, or squeezed inside the interpolated radius. The whole
    /// array is written back at the end.
    /// </summary>
    private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj) {
        Vector3 v3_local = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // Sized from particleCount, but the loop uses the count that GetParticles actually copied.
        ParticleSystem.Particle[] aaa = new ParticleSystem.Particle[ps.particleCount];

        int liveCount = ps.GetParticles(aaa);

        for (int i = 0; i < liveCount; i++) {
            Vector3 v3 = otherLabobj.gmeObj.transform.InverseTransformPoint(aaa[i].position);

            float heighth = v3.y;
            float x = v3.x;
            float z = v3.z;

            float radius_typeC_hou = 0;
            // Margin kept between particles and every wall or plane in both branches.
            float juLi = 0.0025f;

            //向外扩散
            {
                // Polar step around the emitter's local position. With dis = 0.02 and deltaTime =
                // 0.02, dis becomes 0.0202 and the angle is kept.
                float dx = x - v3_local.x;
                float dz = z - v3_local.z;
                float dis = Mathf.Sqrt(dx * dx + dz * dz);
                float rad = Math3D.XYToRad(dx, dz);

                dis += 0.01f * Time.deltaTime;

                x = v3_local.x + dis * Mathf.Cos(rad);
                z = v3_local.z + dis * Mathf.Sin(rad);
            }

            bool is_changed = false;

            // When the container is upright, the bubbles rise toward the last HRStep row, the top.
            // Otherwise, the cut plane is tilted by oldTalmeRelDeg and the bubbles are pressed
            // against the first row.
            if (otherLabobj.labRongQi.isDaoZhi) {
                float heighthF = otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0];

                // Tested against the raw local height. Killed particles are moved far away with
                // zero lifetime, and SetParticles drops them.
                if (heighth - juLi < otherLabobj.labRongQi.cutPlanePosition.y) {
                    aaa[i].position = new Vector3(0, 1000, 0);
                    aaa[i].remainingLifetime = 0;

                    is_changed = true;
                } else if (heighth + juLi > heighthF) {
                    float radius_now = Mathf.Sqrt(x * x + z * z);
                    float rad_now = Math3D.XYToRad(x, z);

                    radius_typeC_hou = otherLabobj.labRongQi.HRStep[0, 1] - juLi;

                    Vector3 toCenter;
                    if (radius_now > radius_typeC_hou) {
                        toCenter = new Vector3(radius_typeC_hou * Mathf.Cos(rad_now), heighthF - juLi, radius_typeC_hou * Mathf.Sin(rad_now));
                    } else {
                        toCenter = new Vector3(x, heighthF - juLi, z);
                    }

                    aaa[i].position = otherLabobj.gmeObj.transform.TransformPoint(toCenter);
                    aaa[i].velocity = new Vector3(aaa[i].velocity.x, 0, aaa[i].velocity.z);

                    is_changed = true;
                } else {
                    float radius_now = Mathf.Sqrt(x * x + z * z);
                    float rad_now = Math3D.XYToRad(x, z);

                    // Linear interpolation between the bracketing rows. With rows (0, 0.03) and
                    // (0.02, 0.05) and height 0.01, the fraction is 1 − 0.01/0.02 = 0.5, so the
                    // cap is 0.03 + 0.5·0.02 − 0.0025 = 0.0375. A height outside every interval
                    // gets no cap.
                    for (int index = 0; index < otherLabobj.labRongQi.HRCount - 1; index++) {
                        if (heighth >= otherLabobj.labRongQi.HRStep[index, 0] && heighth < otherLabobj.labRongQi.HRStep[index + 1, 0]) {
                            radius_typeC_hou = otherLabobj.labRongQi.HRStep[index, 1] + (1 - (otherLabobj.labRongQi.HRStep[index + 1, 0] - heighth) / (otherLabobj.labRongQi.HRStep[index + 1, 0] - otherLabobj.labRongQi.HRStep[index, 0])) * (otherLabobj.labRongQi.HRStep[index + 1, 1] - otherLabobj.labRongQi.HRStep[index, 1]) - juLi;

                            if (radius_now > radius_typeC_hou) {
                                Vector3 toCenter = new Vector3(radius_typeC_hou * Mathf.Cos(rad_now), heighth, radius_typeC_hou * Mathf.Sin(rad_now));

                                aaa[i].position = otherLabobj.gmeObj.transform.TransformPoint(toCenter);

                                is_changed = true;
                            }
                            // Only the first interval that contains the height is used.
                            break;
                        }
                    }
                }
            } else {
                // Projects both the particle and cutPlanePosition onto the tilt direction (sin,
                // cos of oldTalmeRelDeg). A particle whose projection passes the plane's by more
                // than −juLi is killed.
                float talmeRelRad = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

                if (x * Mathf.Sin(talmeRelRad) + heighth * Mathf.Cos(talmeRelRad) > -juLi + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad)) {
                    aaa[i].position = new Vector3(0, 1000, 0);
                    aaa[i].remainingLifetime = 0;

                    is_changed = true;
                } else if (heighth < otherLabobj.labRongQi.HRStep[0, 0] + juLi) {
                    float radius_now = Mathf.Sqrt(x * x + z * z);
                    float rad_now = Math3D.XYToRad(x, z);

                    radius_typeC_hou = otherLabobj.labRongQi.HRStep[0, 1] - juLi;

                    Vector3 toCenter;
                    if (radius_now > radius_typeC_hou) {
                        toCenter = new Vector3(radius_typeC_hou * Mathf.Cos(rad_now), otherLabobj.labRongQi.HRStep[0, 0] + juLi, radius_typeC_hou * Mathf.Sin(rad_now));
                    } else {
                        toCenter = new Vector3(x, otherLabobj.labRongQi.HRStep[0, 0] + juLi, z);
                    }

                    aaa[i].position = otherLabobj.gmeObj.transform.TransformPoint(toCenter);
                    aaa[i].velocity = new Vector3(aaa[i].velocity.x, 0, aaa[i].velocity.z);

                    is_changed = true;
                } else {
                    float radius_now = Mathf.Sqrt(x * x + z * z);
                    float rad_now = Math3D.XYToRad(x, z);

                    for (int index = 0; index < otherLabobj.labRongQi.HRCount - 1; index++) {
                        if (heighth >= otherLabobj.labRongQi.HRStep[index, 0] && heighth < otherLabobj.labRongQi.HRStep[index + 1, 0]) {
                            radius_typeC_hou = otherLabobj.labRongQi.HRStep[index, 1] + (1 - (otherLabobj.labRongQi.HRStep[index + 1, 0] - heighth) / (otherLabobj.labRongQi.HRStep[index + 1, 0] - otherLabobj.labRongQi.HRStep[index, 0])) * (otherLabobj.labRongQi.HRStep[index + 1, 1] - otherLabobj.labRongQi.HRStep[index, 1]) - juLi;

                            if (radius_now > radius_typeC_hou) {
                                Vector3 toCenter = new Vector3(radius_typeC_hou * Mathf.Cos(rad_now), heighth, radius_typeC_hou * Mathf.Sin(rad_now));

                                aaa[i].position = otherLabobj.gmeObj.transform.TransformPoint(toCenter);

                                is_changed = true;
                            }
                            break;
                        }
                    }
                }
            }

            // Particles not clamped still take the outward-spread x and z, with their height
            // unchanged.
            if (!is_changed) {
                aaa[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, heighth, z));
            }
        }

        ps.SetParticles(aaa, liveCount);
    }

    /// <summary>
    /// Same pattern as QiPaoXiuZhengDG, but against a fixed box in the other object's local space:
    /// x within ±0.092, z within ±0.063, a floor at 0.005 and a kill height of 0.056, all with a
    /// 0.0025 margin.
    /// </summary>
    private void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj) {
        Vector3 v3_local = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        ParticleSystem.Particle[] aaa = new ParticleSystem.Particle[ps.particleCount];

        int liveCount = ps.GetParticles(aaa);

        for (int i = 0; i < liveCount; i++) {
            Vector3 v3 = otherLabObj.gmeObj.transform.InverseTransformPoint(aaa[i].position);

            float heighth = v3.y;
            float x = v3.x;
            float z = v3.z;

            float tubeHeigth = 0.005f;
            float tubeHeigthTop = 0.056f;
            float tubeHRX = 0.092f;
            float tubeHRZ = 0.063f;
            float juLi = 0.0025f;

            //向外扩散
            {
                float dx = x - v3_local.x;
                float dz = z - v3_local.z;
                float dis = Mathf.Sqrt(dx * dx + dz * dz);
                float rad = Math3D.XYToRad(dx, dz);

                dis += 0.01f * Time.deltaTime;

                x = v3_local.x + dis * Mathf.Cos(rad);
                z = v3_local.z + dis * Mathf.Sin(rad);
            }

            // Tested before the spread result is written. continue skips the clamps, so the
            // particle keeps the far-away position.
            if (heighth > tubeHeigthTop) {
                aaa[i].position = new Vector3(0, 1000, 0);
                aaa[i].remainingLifetime = 0;
                continue;
            }

            // Only values outside a wall are moved, and they land inside it by the margin. For
            // example, x = −0.1 becomes −0.0895, while x = −0.091 is left alone.
            if (x < -tubeHRX) {
                x = -tubeHRX + juLi;
            } else if (x > tubeHRX) {
                x = tubeHRX - juLi;
            }

            if (heighth < tubeHeigth + juLi) {
                heighth = tubeHeigth + juLi;
            }

            if (z < -tubeHRZ) {
                z = -tubeHRZ + juLi;
            } else if (z > tubeHRZ) {
                z = tubeHRZ - juLi;
            }

            // Vertical velocity is cleared only when the floor clamp above lifted the particle
            // this frame; a particle already resting on the floor keeps its velocity. The equality
            // holds exactly because heighth was assigned that same sum.
            if (heighth == tubeHeigth + juLi && v3.y < tubeHeigth + juLi) {
                aaa[i].velocity = new Vector3(aaa[i].velocity.x, 0, aaa[i].velocity.z);
            }

            aaa[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, heighth, z));
        }

        ps.SetParticles(aaa, liveCount);
    }
    #endregion

    /// <summary>
    /// Both emitters get the same start speed, −0.05 times the sine of the angle that
    /// Math3D.XYToRad returns for the offset between them in x and y. Its magnitude is therefore at
    /// most 0.05.
    /// </summary>
    private void LateUpdate() {
        float rad = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);

        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(rad);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(rad);

        // This object may be end daoGuan1 or daoGuan2 of any entry. The two blocks below mirror
        // each other, using the fields with the matching number.
        foreach (var daoGuan in ChemCommon.logicDaoGuans) {
            if (labObj == daoGuan.daoGuan1) {
                LabObjectChem otherLabObj = daoGuan.labObj1 as LabObjectChem;

                // Link number 1 uses floatDates[0] and emitter C1. Any other number uses
                // floatDates[1] and emitter C2.
                int index = daoGuan.daoGuan1LinkNO == 1 ? 0 : 1;

                ParticleSystem psP;
                ParticleSystem.EmissionModule em;

                if (daoGuan.daoGuan1LinkNO == 1) {
                    psP = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                } else {
                    psP = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                }

                // The as cast yields null both when labObj1 is null and when it is not a
                // LabObjectChem. The branches below tell these two cases apart.
                if (otherLabObj != null) {
                    if (Lab3D.iEditStation == 1) {
                        if (daoGuan.isUnderLiquid1) {
                            // Emits only while the other container holds more than 0.1 liquid
                            // volume. Otherwise the emitter is stopped and cleared.
                            if (otherLabObj.chemContainer.all_yeti_tiji > 0.1f) {
                                float flow = labObj.floatDates[index];
                                // Scales the stored flow by wenduK / standardT and divides by fPa
                                // / standardAP. For example, 0.2 at 1.1 times standard temperature
                                // and standard pressure gives 0.22.
                                flow = flow * (otherLabObj.chemContainer.wenduK / Lab3D.standardT) / (otherLabObj.chemContainer.fPa / Lab3D.standardAP);

                                // Whole multiples of 0.06544985 become particles. The stored flow
                                // keeps only the fractional share: with flowFT = 2.5, two
                                // particles are emitted and floatDates is multiplied by 0.5 / 2.5
                                // = 0.2. The share is computed before the cap of 6, so for flowFT
                                // = 9.3 only 6 are emitted and 0.3 / 9.3 of the flow is kept.
                                float flowFT = flow / 0.06544985f;
                                int emNum = (int)flowFT;

                                if (flowFT > 1f) {
                                    labObj.floatDates[index] = labObj.floatDates[index] * (flowFT - emNum) / flowFT;

                                    //超界
                                    if (emNum > 6) {
                                        emNum = 6;
                                    }

                                    // The shared counter Math3D.intVar1 adds each count emitted
                                    // through daoGuan1. The daoGuan2 block does not add to it.
                                    Math3D.intVar1 += emNum;

                                    psP.Emit(emNum);
                                }

                                // A zero rate leaves explicit Emit calls as the only source of
                                // particles. Play keeps the system simulating so existing
                                // particles still move.
                                em.rate = new ParticleSystem.MinMaxCurve(0);
                                psP.Play();

                                QiPaoXiuZhengDG(psP, otherLabObj);
                            } else {
                                psP.Stop();
                                psP.Clear();
                            }
                        } else {
                            // Not under liquid: emission stops, but existing particles keep being
                            // clamped inside the container.
                            psP.Stop();

                            QiPaoXiuZhengDG(psP, otherLabObj);
                        }
                    } else {
                        // Outside edit station 1, the particles are frozen in place rather than
                        // cleared.
                        psP.Pause();
                    }
                } else if (daoGuan.labObj1 == null) {
                    psP.Stop();
                    psP.Clear();
                } else if (daoGuan.labObj1.name.StartsWith("ShuiCao")) {
                    if (Lab3D.iEditStation != 1) {
                        psP.Pause();
                    } else {
                        //管道-》水草
                        float flow = labObj.floatDates[index];
                        flow *= Lab3D.environmentT / Lab3D.standardT;

                        float flowFT = flow / 0.06544985f;
                        int emNum = (int)flowFT;

                        if (flowFT > 1f) {
                            labObj.floatDates[index] = labObj.floatDates[index] * (flowFT - emNum) / flowFT;

                            //超界
                            if (emNum > 6) {
                                emNum = 6;
                            }

                            Math3D.intVar1 += emNum;

                            psP.Emit(emNum);
                        }

                        em.rate = new ParticleSystem.MinMaxCurve(0);
                        psP.Play();

                        // Receives the plain LabObject, since this target failed the LabObjectChem
                        // cast.
                        QiPaoXiuZhengDGInShuiCao(psP, daoGuan.labObj1);
                    }
                }
            }

            // Mirror of the daoGuan1 block, using labObj2, daoGuan2LinkNO and isUnderLiquid2.
            if (daoGuan.daoGuan2 == labObj) {
                LabObjectChem otherLabObj = daoGuan.labObj2 as LabObjectChem;

                int index = daoGuan.daoGuan2LinkNO == 1 ? 0 : 1;

                ParticleSystem psP;
                ParticleSystem.EmissionModule em;

                if (daoGuan.daoGuan2LinkNO == 1) {
                    psP = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                } else {
                    psP = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                }

                if (otherLabObj != null) {
                    if (Lab3D.iEditStation == 1) {
                        if (daoGuan.isUnderLiquid2) {
                            if (otherLabObj.chemContainer.all_yeti_tiji > 0.1f) {
                                float flow = labObj.floatDates[index];
                                flow = flow * (otherLabObj.chemContainer.wenduK / Lab3D.standardT) / (otherLabObj.chemContainer.fPa / Lab3D.standardAP);

                                float flowFT = flow / 0.06544985f;
                                int emNum = (int)flowFT;

                                if (flowFT > 1f) {
                                    labObj.floatDates[index] = labObj.floatDates[index] * (flowFT - emNum) / flowFT;

                                    //超界
                                    if (emNum > 6) {
                                        emNum = 6;
                                    }

                                    psP.Emit(emNum);
                                }

                                em.rate = new ParticleSystem.MinMaxCurve(0);
                                psP.Play();

                                QiPaoXiuZhengDG(psP, otherLabObj);
                            } else {
                                psP.Stop();
                                psP.Clear();
                            }
                        } else {
                            psP.Stop();

                            QiPaoXiuZhengDG(psP, otherLabObj);
                        }
                    } else {
                        psP.Pause();
                    }
                } else if (daoGuan.labObj2 == null) {
                    psP.Stop();
                    psP.Clear();
                } else if (daoGuan.labObj2.name.StartsWith("ShuiCao")) {
                    if (Lab3D.iEditStation != 1) {
                        psP.Pause();
                    } else {
                        //管道-》水草
                        float flow = labObj.floatDates[index];
                        flow *= Lab3D.environmentT / Lab3D.standardT;

                        float flowFT = flow / 0.06544985f;
                        int emNum = (int)flowFT;

                        if (flowFT > 1f) {
                            labObj.floatDates[index] = labObj.floatDates[index] * (flowFT - emNum) / flowFT;

                            //超界
                            if (emNum > 6) {
                                emNum = 6;
                            }

                            psP.Emit(emNum);
                        }

                        em.rate = new ParticleSystem.MinMaxCurve(0);
                        psP.Play();

                        QiPaoXiuZhengDGInShuiCao(psP, daoGuan.labObj2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the values stored on labObj: the rotation is reset before Rotate(eulerAngles0) so
    /// the angles are not added to the prefab's rotation. Handle positions and, in the HV layout,
    /// segment scales come from vector3Dates.
    /// </summary>
    private void Start() {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];

        if (mlType == "Shape_HV_(1)") {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }

        // Awake sets isRigidbody false, so this runs only if that flag is changed after Awake.
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Raises the root to a minimum world height of 0.05 for isHV objects and 0.005 otherwise,
        // before the general position fix.
        if (isHV) {
            if (gameObject.transform.position.y < 0.05f) {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z);
            }
        } else {
            if (gameObject.transform.position.y < 0.005f) {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.005f, gameObject.transform.position.z);
            }
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs one full frame's logic now, so handles, renderers and link properties are set
        // before the first rendered frame; it also clears isFirstUpdate.
        Update();
    }

    // Update is called once per frame
    private void Update() {
        // While the object is dragged, any rigidbody has gravity off, is put to sleep and has zero
        // velocity. Otherwise its stored flags are restored and only its vertical velocity is
        // kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer") && Lab3D.mouseState == MouseState.MouseDown) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        } else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        if (mlType == "Shape_+_(1)") {
            // With a KongZhi36 link, both handle controls switch to type 2; without it they return
            // to type 1.
            if (Lab3D.FindLinkedToByType(labObj, "KongZhi36") != null) {
                Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            } else {
                if (linkToCenter1 != null) {
                    Lab3D.FindTCByGameObject(linkToCenter1).type = 1;
                }
                if (linkToCenter2 != null) {
                    Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
                }
            }

            // Handle distance and direction in the x/y plane. The distance vec is kept when handle
            // 2 is repositioned below.
            float vec = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);

            float rad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);

            float deg = 57.295776f * rad;

            //吸附到整角度
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") == null) {
                if (Mathf.Abs(deg - 0) < 3) {
                    deg = 0;
                } else if (Mathf.Abs(deg - 90) < 3) {
                    deg = 90;
                } else if (Mathf.Abs(deg - 180) < 3) {
                    deg = 180;
                } else if (Mathf.Abs(deg - 270) < 3) {
                    deg = 270;
                } else if (Mathf.Abs(deg - 360) < 3) {
                    deg = 0;
                }
            }

            // Rebuilt from the possibly snapped degrees, so the placement below follows the snap.
            rad = deg / 180f * Mathf.PI;

            // While handle 2 is dragged and there is no TC_Mouse link, the root turns to deg − 180
            // about z. Handle 2 is then placed vec away from handle 1 along the snapped direction,
            // keeping its own z. Otherwise handle 2 follows dot2.
            if (linkToCenter2.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer") && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TC_Mouse") == null) {
                gameObject.transform.rotation = Quaternion.identity;
                gameObject.transform.Rotate(0, 0, deg - 180);

                float x = linkToCenter1.transform.position.x - vec * Mathf.Cos(rad);
                float y = linkToCenter1.transform.position.y - vec * Mathf.Sin(rad);
                linkToCenter2.transform.position = new Vector3(x, y, linkToCenter2.transform.position.z);
            } else {
                linkToCenter2.transform.position = dot2.transform.position;
            }

            // Folds any local x/y offset of shapesH into the root position and subtracts it from
            // both handles. The handles are rotated to deg − 90 with local z zeroed, and KongZhi36
            // relative positions shift by the same offset so that link does not pull the root
            // back.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 0.00001f || Mathf.Abs(shapesH.transform.localPosition.y) > 0.00001f) {
                Vector3 pvec3 = shapesH.transform.localPosition;

                linkToCenter1.transform.localPosition -= pvec3;
                linkToCenter2.transform.localPosition -= pvec3;

                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0, 0, deg - 90);

                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0, 0, deg - 90);

                gmeObjMain.transform.position += pvec3;

                shapesH.transform.localPosition = Vector3.zero;

                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0);

                for (int i = 0; i < labObj.linkedTos.Count; i++) {
                    if (labObj.linkedTos[i].linkToProperty.linkType == "KongZhi36") {
                        labObj.linkedTos[i].relativePosition += pvec3;
                    }
                }
            }

            // The slider is enabled only when the handles share an x within 1e-5. Its y range runs
            // from the lower handle's local y to the higher one's; for example, handles at local y
            // 0.04 and 0 give 0 to 0.04.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 0.00001f) {
                Lab3D.LinkToProperty linkToProperty = Lab3D.FindLinkedToPropertyByType(labObj, "KongZhi36");

                linkToProperty.isEnable = true;

                if (linkToCenter1.transform.position.y > linkToCenter2.transform.position.y) {
                    linkToProperty.rangeMin.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty._rangeMin.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty.rangeMax.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty._rangeMax.y = linkToCenter1.transform.localPosition.y;
                } else {
                    linkToProperty.rangeMin.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty._rangeMin.y = linkToCenter1.transform.localPosition.y;
                    linkToProperty.rangeMax.y = linkToCenter2.transform.localPosition.y;
                    linkToProperty._rangeMax.y = linkToCenter2.transform.localPosition.y;
                }
            } else {
                // Any tilt disables the KongZhi36 link property until the handles line up
                // vertically again.
                Lab3D.FindLinkedToPropertyByType(labObj, "KongZhi36").isEnable = false;
            }
        } else if (mlType == "Shape_HV_(1)") {
            if (Lab3D.FindLinkedToByType(labObj, "KongZhi36") != null) {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            } else if (Lab3D.FindTCByGameObject(linkToCenter2) != null) {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                if (linkToProperty.linkType == "KongZhi36") {
                    // The y range spans the vertical segment's length, which is
                    // shapesV.localScale.y / 100. A scale of −5 gives 0 to 0.05, and a scale of 5
                    // gives −0.05 to 0.
                    if (shapesV.transform.localScale.y < 0) {
                        linkToProperty.rangeMin.y = 0;
                        linkToProperty.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                        linkToProperty._rangeMin.y = 0;
                        linkToProperty._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                    } else {
                        linkToProperty.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                        linkToProperty.rangeMax.y = 0;
                        linkToProperty._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                        linkToProperty._rangeMax.y = 0;
                    }
                }
            }
        }

        // The outward-link check runs first. The linked-by check below can only turn a cylinder
        // back on, never off.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") != null) {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        } else {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }

        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") != null) {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        } else {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkToCenter1") != null) {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkToCenter2") != null) {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // Shape meshes show while the root is on IgnoreCameraHitLayer or while
        // Lab3D.isAlwaysShowShadow is set.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer")) {
            if (mlType == "Shape_+_(1)") {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            } else if (mlType == "Shape_HV_(1)") {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        } else {
            if (mlType == "Shape_+_(1)") {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            } else if (mlType == "Shape_HV_(1)") {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
                shapeV.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        // Link properties are refreshed before UpdateLinkTos reads them. The transform is then
        // moved to its links and fixed, and the properties are refreshed again so they hold this
        // frame's final positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // The emitters take the handles' local positions, so each one starts at its handle after
        // any handle moved this frame.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;

        isFirstUpdate = false;
    }

    /// <summary>
    /// Both link-by points sit on the handles' world positions. An end is closed to incoming links
    /// while this object itself holds a link through that end.
    /// </summary>
    public void UpdateLinkByPropertys() {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;

        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter1") {
                labObj.linkByPropertys[0].isEnable = false;
            }
            if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter2") {
                labObj.linkByPropertys[1].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Index 0 and index 2 sit at the root and index 1 at handle 1. Only index 1 is re-enabled at
    /// the start of each call. A link made to an end from outside removes the matching link-to
    /// entry and its current links.
    /// </summary>
    public void UpdateLinkToPropertys() {
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;

        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;

        labObj.linkToPropertys[2].position = gmeObjMain.transform.position;

        labObj.linkToPropertys[1].isEnable = true;

        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys) {
            if (linkedBy.linkNameSW == "LinkToCenter1") {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }

            if (linkedBy.linkNameSW == "LinkToCenter2") {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }

        // With the KongZhi36 slider in use, the "Shape_+_(1)" layout drops entries 1 and 2, while
        // the HV layout drops only entry 2.
        if (Lab3D.FindLinkedToByType(labObj, "KongZhi36") != null) {
            if (mlType == "Shape_+_(1)") {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;

                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            } else if (mlType == "Shape_HV_(1)") {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Does nothing while the root is being dragged. Otherwise both end colliders are turned back
    /// on, and each end that holds a link turns its collider off again and moves to the IgnoreMouse
    /// layer.
    /// </summary>
    public void UpdateTransFormForLink() {
        if (gmeObjMain.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }

        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            if (linkedTo.linkToProperty.linkNameSW == "TC_Mouse") {
                if (linkedTo.linkType == "KongZhi36") {
                    // KongZhi36 places the root at the link point plus its stored relative offset.
                    // BGJD_Key copies only the z of the object found by guid.
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                } else if (linkedTo.linkType == "BGJD_Key") {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null) {
                        GameObject linkedToObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedToObj.transform.position.z);
                    }
                }
            } else if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter1") {
                // When both ends are linked, handle 1 moves to its link point. In the HV layout
                // the segments are then rescaled to the new spans: dx = 0.08 and dy = 0.05 give a
                // shapesH x scale of 8 and a shapesV y scale of 5. Handle 2 is kept at local (0,
                // dy, 0).
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") != null) {
                    linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                    if (mlType == "Shape_HV_(1)") {
                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);

                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);

                        linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);
                    }
                } else if (mlType == "Shape_+_(1)") {
                    // With one end linked in the "Shape_+_(1)" layout, the whole root is
                    // translated so handle 1 lands on its link point.
                    Vector3 v3 = linkToCenter1.transform.position;

                    gmeObjMain.transform.position += linkedTo.linkByProperty.position + linkedTo.relativePosition - v3;
                } else if (mlType == "Shape_HV_(1)") {
                    Lab3D.LinkedTo mouseLinkedTo = Lab3D.FindLinkedToByType(labObj, "KongZhi36");

                    if (mouseLinkedTo != null) {
                        linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);

                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);

                        linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);

                        // Recomputed so that the KongZhi36 placement in the next call keeps the
                        // root where this stretch left it.
                        mouseLinkedTo.relativePosition = gmeObjMain.transform.position - mouseLinkedTo.linkByProperty.position;
                    } else {
                        Vector3 v3 = linkToCenter1.transform.position;

                        gmeObjMain.transform.position += linkedTo.linkByProperty.position + linkedTo.relativePosition - v3;
                    }
                }

                //碰撞
                if (linkToCenter1.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer")) {
                    Lab3D.isMouseCtrlButton = true;
                }

                // A linked end cannot be clicked or grabbed again until its link is gone.
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer("IgnoreMouse");
            } else if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter2") {
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") != null) {
                    // Mirror of the end 1 case. In the HV layout the root's x follows handle 2
                    // instead of its y, and handle 1 is kept at local (dx, 0, 0).
                    linkToCenter2.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                    if (mlType == "Shape_HV_(1)") {
                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;

                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);

                        gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);

                        linkToCenter1.transform.localPosition = new Vector3(dx, 0, 0);
                    }
                } else {
                    // With only end 2 linked, the root is translated so handle 2 lands on its link
                    // point, in either layout.
                    Vector3 v3 = linkToCenter2.transform.position;

                    gmeObjMain.transform.position += linkedTo.linkByProperty.position + linkedTo.relativePosition - v3;
                }

                //碰撞
                if (linkToCenter2.layer == LayerMask.NameToLayer("IgnoreCameraHitLayer")) {
                    Lab3D.isMouseCtrlButton = true;
                }

                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer("IgnoreMouse");
            }
        }
    }
}
