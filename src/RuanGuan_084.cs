/*
 * Runs a two-ended connector piece in the Lab3D scene. Awake records it as a LabObject with link
 * points, slide controls and data slots, and Start restores the saved pose. Update reshapes the
 * piece around its two endpoint children, and LateUpdate emits and confines particles at any end
 * that ChemCommon reports as sitting inside another object. Two forms are handled: a straight form
 * (mlType KX0HrYNeb(33460)), whose shapesH bar spans the endpoints at a snapped angle, and a
 * corner form (mlType KX0HrYNeb(33624)), whose shapesH and shapesV legs run from the object's
 * origin across to endpoint 1 and up or down to endpoint 2. Each Update copies link1 and link2
 * onto the endpoints, fixes the geometry, refreshes the labObj link properties, lets Lab3D apply
 * links, snaps transforms to linked targets, clamps, and then refreshes the properties again.
 * labObj.vector3Dates carries endpoint positions and leg scales from LateUpdate, which writes
 * them, to Start, which reads them back.
 */
using UnityEngine;
using static Lab3D;
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class RuanGuan_084 : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject shapesH;
    GameObject shapesV;
    GameObject shapeH;
    GameObject shapeV;
    /// <summary>
    /// The two endpoint children. They are moved every frame, and their local positions are what
    /// vector3Dates saves and restores.
    /// </summary>
    GameObject linkToCenter1;
    GameObject linkToCenter2;
    GameObject cylinder1;
    GameObject cylinder2;
    GameObject sphere1;
    GameObject sphere2;
    GameObject sphereHalf;
    /// <summary>
    /// Particle children, one per end. Update copies each endpoint's local position onto its
    /// emitter, so each emitter follows its end.
    /// </summary>
    GameObject gmeParticleQiPaoTypeC1;
    GameObject gmeParticleQiPaoTypeC2;
    GameObject gmeDot1;
    GameObject gmeDot2;
    ParticleSystem psQiPaoTypeC1;
    ParticleSystem psQiPaoTypeC2;
    /// <summary>
    /// Emission modules are kept so LateUpdate can set the rate to zero; then only explicit Emit
    /// calls add particles.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    ParticleSystem.EmissionModule emQiPaoTypeC2;
    LabObject labObj;
    /// <summary>
    /// Selects the geometry form, set in Awake from the object's name prefix. It stays unset for
    /// the third prefix, and then none of the form-specific branches run.
    /// </summary>
    string mlType;
    /// <summary>
    /// True only for the first name prefix. It changes the initial endpoint layout in Awake and the
    /// minimum height applied in Start.
    /// </summary>
    bool isHV;
    /// <summary>
    /// Forces the straight form's recentering step on the first Update, even when the bar offset is
    /// below the threshold. Start calls Update directly, so that call is the first one.
    /// </summary>
    bool isFirstUpdate;
    #region "可设置的"
    /// <summary>
    /// Update moves the endpoints onto these every frame, so both must be assigned before Start
    /// runs, because Start already calls Update.
    /// </summary>
    public GameObject link1;
    public GameObject link2;
    #endregion

    void Awake()
    {
        TranslateControl tc;
        LinkByProperty linkByProperty;
        LinkToProperty linkToProperty;

        isHV = false;
        isFirstUpdate = true;
        gmeObjMain = this.gameObject;

        // The particle children are looked up before the form branch, so every form needs them.
        gmeParticleQiPaoTypeC1 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33350));
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;
        gmeParticleQiPaoTypeC2 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33392));
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        // The name prefix picks the form. The object is renamed with Lab3D.ObjNameNO as a suffix
        // and the counter is post-incremented, so a counter of 7 gives suffix 7 and leaves 8 for
        // the next instance.
        if (gmeObjMain.name.StartsWith(KX0HrYNeb(33434)))
        {
            mlType = KX0HrYNeb(33460);
            gmeObjMain.name = KX0HrYNeb(33466) + Lab3D.ObjNameNO++;
            shapesH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33492));
            shapeH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(20402));
            isHV = true;
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(33510)))
        {
            mlType = KX0HrYNeb(33460);
            gmeObjMain.name = KX0HrYNeb(33534) + Lab3D.ObjNameNO++;
            shapesH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33492));
            shapeH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(20402));
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(33558)))
        {
            // For this prefix only an error is logged, and mlType, shapesH and shapeH remain null.
            Debug.LogError(KX0HrYNeb(33582));
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(33600)))
        {
            // The corner form also fetches the vertical leg, its mesh child and sphereHalf, which
            // only corner-form code uses.
            mlType = KX0HrYNeb(33624);
            gmeObjMain.name = KX0HrYNeb(33630) + Lab3D.ObjNameNO++;
            shapesH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33492));
            shapeH = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(20402));
            shapesV = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33654));
            shapeV = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33672));
            sphereHalf = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33688));
        }

        linkToCenter1 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33712));
        linkToCenter2 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33742));
        // Layout for the isHV variant: the scale is reset to 1 and the endpoints are placed 0.05
        // above and 0.05 below the origin, 0.1 apart vertically, each turned -90 degrees about z.
        if (isHV)
        {
            base.gameObject.transform.localScale = new Vector3(1, 1, 1);
            linkToCenter1.transform.localPosition = new Vector3(0, 0.05f, 0);
            linkToCenter1.transform.Rotate(0, 0, -90);
            linkToCenter2.transform.localPosition = new Vector3(0, -0.05f, 0);
            linkToCenter2.transform.Rotate(0, 0, -90);
        }
        cylinder1 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(20362));
        cylinder2 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33772));
        sphere1 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(20384));
        sphere2 = GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(33794));

        // First translate control, for endpoint 1, added to tranCtrls. Its type starts at 1;
        // Update switches it between 1 and 2 depending on whether the piece is attached by a
        // KX0HrYNeb(22362) link.
        tc = new TranslateControl
        {
            gameObject = linkToCenter1,
            type = 1,
            isCheckMinMax = false,
            position = new Vector3(0, 0, 0)
        };
        // In the straight form endpoint 1 slides along local y from -1 to 1. In the corner form it
        // slides along x, matching the horizontal leg it ends.
        if (mlType == KX0HrYNeb(33460))
        {
            tc.lineBegin = new Vector3(0, -1, 0);
            tc.lineEnd = new Vector3(0, 1, 0);
            tc.rotate = new Vector3(90, 0, 0);
        }
        else if (mlType == KX0HrYNeb(33812))
        {
            Debug.LogError(KX0HrYNeb(33582));
        }
        else if (mlType == KX0HrYNeb(33624))
        {
            tc.lineBegin = new Vector3(-1, 0, 0);
            tc.lineEnd = new Vector3(1, 0, 0);
            tc.rotate = new Vector3(90, 0, 0);
        }
        tranCtrls.Add(tc);

        // Second control, for endpoint 2. Both forms use the y line, which in the corner form is
        // the vertical leg's direction.
        tc = new TranslateControl
        {
            gameObject = linkToCenter2,
            type = 1,
            isCheckMinMax = false,
            position = new Vector3(0, 0, 0)
        };
        if (mlType == KX0HrYNeb(33460))
        {
            tc.lineBegin = new Vector3(0, -1, 0);
            tc.lineEnd = new Vector3(0, 1, 0);
            tc.rotate = new Vector3(90, 0, 0);
        }
        else if (mlType == KX0HrYNeb(33812))
        {
            Debug.LogError(KX0HrYNeb(33582));
        }
        else if (mlType == KX0HrYNeb(33624))
        {
            tc.lineBegin = new Vector3(0, -1, 0);
            tc.lineEnd = new Vector3(0, 1, 0);
            tc.rotate = new Vector3(90, 0, 0);
        }
        tranCtrls.Add(tc);

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        // The prefab name depends on the form and, for the straight form, on the prefix of the
        // already-renamed object name.
        if (mlType == KX0HrYNeb(33460))
        {
            if (gmeObjMain.name.StartsWith(KX0HrYNeb(33434)))
                labObj.prefabName = KX0HrYNeb(33818);
            else
                labObj.prefabName = KX0HrYNeb(33894);
        }
        else if (mlType == KX0HrYNeb(33624))
        {
            labObj.prefabName = KX0HrYNeb(33968);
        }
        labObj.type = KX0HrYNeb(34042);
        // The pose captured here is what Start reapplies, unless other code changes these fields
        // in between.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;
        labObj.limitPXType = ConstLimit.LIMIT_NONE;
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;
        // The position box is inset 0.03 from the desktop bounds in x and z, and its floor is
        // 0.005 above the desktop's minimum y. For example, desktopMin (-0.6, 0.8, -0.4) gives a
        // minimum of (-0.57, 0.805, -0.37).
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // Link-by point that accepts at most one link of this object's own type key, within ±0.03
        // in x and y and ±0.0001 in z. UpdateLinkByPropertys later treats entries 0 to 2 as
        // endpoint 1, endpoint 2 and the main object, so the list must hold at least three entries
        // before Start runs.
        linkByProperty = new LinkByProperty
        {
            linkType = KX0HrYNeb(34042),
            linkNameSW = KX0HrYNeb(84396),
            maxLinkCount = 1,
            rangeMin = new Vector3(-0.03f, -0.03f, -0.0001f),
            rangeMax = new Vector3(0.03f, 0.03f, 0.0001f)
        };
        labObj.linkByPropertys.Add(linkByProperty);

        // Link-to entry 0 attaches the main object through KX0HrYNeb(22362) links, with DingDian
        // on x and z and HuaDong on y. Its y range starts at 0 to 0.03, written to both the plain
        // and underscore range fields, and Update later rewrites it per form.
        linkToProperty = new LinkToProperty
        {
            linkType = KX0HrYNeb(22362),
            linkNameSW = KX0HrYNeb(34042),
            position = new Vector3(0, 0, 0),
            xRevType = Lab3D.RevType.DingDian,
            yRevType = Lab3D.RevType.HuaDong,
            zRevType = Lab3D.RevType.DingDian
        };
        // The y range is set only when mlType holds one of the two forms; for the logged-error
        // prefix it keeps its default.
        linkToProperty.rangeMin.x = 0;
        if (mlType == KX0HrYNeb(33460) || mlType == KX0HrYNeb(33624))
        {
            linkToProperty.rangeMin.y = 0;
            linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = 0;
            linkToProperty._rangeMax.y = 0.03f;
        }
        linkToProperty.rangeMin.z = 0;
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Entries 1 and 2 let each endpoint link to KX0HrYNeb(20524) points with zero range on
        // every axis. UpdateLinkToPropertys keeps their positions on the endpoints and may disable
        // them. It also writes an entry 3, so the list needs four entries by then.
        linkToProperty = new LinkToProperty
        {
            linkType = KX0HrYNeb(20524),
            linkNameSW = KX0HrYNeb(33712),
            position = new Vector3(0, 0, 0),
            xRevType = Lab3D.RevType.DingDian,
            yRevType = Lab3D.RevType.DingDian,
            zRevType = Lab3D.RevType.DingDian,
            rangeMin = new Vector3(0, 0, 0)
        };
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new LinkToProperty
        {
            linkType = KX0HrYNeb(20524),
            linkNameSW = KX0HrYNeb(33742),
            position = new Vector3(0, 0, 0),
            xRevType = Lab3D.RevType.DingDian,
            yRevType = Lab3D.RevType.DingDian,
            zRevType = Lab3D.RevType.DingDian,
            rangeMin = new Vector3(0, 0, 0)
        };
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, KX0HrYNeb(34042));

        // Data slots: one int and four floats. floatDates 0 and 1 are the per-end amounts that
        // LateUpdate turns into particles. vector3Dates 0 and 1 hold the endpoint local positions,
        // and in the corner form 2 and 3 hold the leg scales.
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);
        if (mlType == KX0HrYNeb(33624))
        {
            labObj.vector3Dates.Add(shapesH.transform.localScale);
            labObj.vector3Dates.Add(shapesV.transform.localScale);
        }

        // The record is added to Lab3D.labObjs only after all of its lists are filled.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Keeps the live particles of ps inside the container described by otherLabobj.labRongQi,
    /// working in the container's local space. Each particle first drifts outward in the xz plane
    /// from the emitter at 0.01 units per second. It is then removed past the cut plane, pinned at
    /// the floor or ceiling, or pulled in to the interpolated wall radius.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        Vector3 p0;
        ParticleSystem.Particle[] particles;
        int particlesAlive, i;
        float labAngle;
        float x, y, z, r, rMax, angle;
        float tmpR, tmpAngle;
        float offset = 0.0025f;
        int step;
        bool isStop;
        Vector3 position;

        // The emitter position in container space; the outward drift is measured from this point,
        // not from the container axis.
        p0 = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        // The array is sized to the current particle count. Only the alive count returned by
        // GetParticles is processed and written back.
        particles = new ParticleSystem.Particle[ps.particleCount];
        particlesAlive = ps.GetParticles(particles);

        // isDaoZhi selects between two cases. When false, a tilted cut plane caps the top and
        // profile row 0 is the floor. When true, a horizontal cut plane is the lower limit and the
        // last profile row is the ceiling.
        if (!otherLabobj.labRongQi.isDaoZhi)
        {
            labAngle = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
            for (i = 0; i < particlesAlive; i++)
            {
                position = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
                y = position.y;
                x = position.x;
                z = position.z;

                // Drift example: a particle 0.01 from the emitter with deltaTime 0.02 moves out to
                // 0.0102 along the same angle.
                tmpR = Mathf.Sqrt((x - p0.x) * (x - p0.x) + (z - p0.z) * (z - p0.z));
                tmpAngle = Math3D.XYToRad((x - p0.x), (z - p0.z));
                tmpR += 0.01f * Time.deltaTime;
                x = p0.x + tmpR * Mathf.Cos(tmpAngle);
                z = p0.z + tmpR * Mathf.Sin(tmpAngle);

                isStop = false;
                // The test projects the point onto the direction (sin a, cos a) in the xy plane
                // and compares it with the cut plane's point projected the same way, minus the
                // 0.0025 margin. At a = 0 this reduces to y > cutPlanePosition.y - 0.0025. A
                // removed particle is parked at world y 1000 with zero remaining lifetime.
                if (x * Mathf.Sin(labAngle) + y * Mathf.Cos(labAngle) > -offset + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(labAngle) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(labAngle))
                {
                    particles[i].position = new Vector3(0, 1000, 0);
                    particles[i].remainingLifetime = 0;
                    isStop = true;
                }
                else if (y < otherLabobj.labRongQi.HRStep[0, 0] + offset)
                {
                    // This radius is measured from the container's local axis, unlike tmpR, which
                    // is measured from the emitter.
                    r = Mathf.Sqrt(x * x + z * z);
                    angle = Math3D.XYToRad(x, z);
                    rMax = otherLabobj.labRongQi.HRStep[0, 1] - offset;
                    if (r > rMax)
                        position = new Vector3(rMax * Mathf.Cos(angle), otherLabobj.labRongQi.HRStep[0, 0] + offset, rMax * Mathf.Sin(angle));
                    else
                        position = new Vector3(x, otherLabobj.labRongQi.HRStep[0, 0] + offset, z);
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position);
                    isStop = true;
                    particles[i].velocity = new Vector3(particles[i].velocity.x, 0, particles[i].velocity.z);
                }
                else
                {
                    // HRStep rows are read as (height, radius) pairs. The loop looks for
                    // consecutive rows whose heights bracket y, which only works when the heights
                    // ascend.
                    r = Mathf.Sqrt(x * x + z * z);
                    angle = Math3D.XYToRad(x, z);
                    for (step = 0; step < otherLabobj.labRongQi.HRCount - 1; step++)
                    {
                        if (y >= otherLabobj.labRongQi.HRStep[step, 0] && y < otherLabobj.labRongQi.HRStep[step + 1, 0])
                        {
                            // Linear interpolation of the wall radius, less the margin. For rows
                            // (0, 0.02) and (0.04, 0.03) at y 0.01, the fraction is 1 - 0.03/0.04
                            // = 0.25, giving 0.02 + 0.25 × 0.01 - 0.0025 = 0.02.
                            rMax = otherLabobj.labRongQi.HRStep[step, 1] + (1 - (otherLabobj.labRongQi.HRStep[step + 1, 0] - y) / (otherLabobj.labRongQi.HRStep[step + 1, 0] - otherLabobj.labRongQi.HRStep[step, 0])) * (otherLabobj.labRongQi.HRStep[step + 1, 1] - otherLabobj.labRongQi.HRStep[step, 1]) - offset;
                            if (r > rMax)
                            {
                                position = new Vector3(rMax * Mathf.Cos(angle), y, rMax * Mathf.Sin(angle));
                                particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position);
                                isStop = true;
                            }
                            // Only the first matching band is used. At or above the last row's
                            // height no band matches, and the particle keeps its drifted position
                            // without a radius limit.
                            break;
                        }
                    }
                }

                // Particles that were not removed or clamped take the drifted x and z with y
                // unchanged.
                if (!isStop)
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }
        else
        {
            for (i = 0; i < particlesAlive; i++)
            {
                position = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[i].position);
                y = position.y;
                x = position.x;
                z = position.z;

                tmpR = Mathf.Sqrt((x - p0.x) * (x - p0.x) + (z - p0.z) * (z - p0.z));
                tmpAngle = Math3D.XYToRad((x - p0.x), (z - p0.z));
                tmpR += 0.01f * Time.deltaTime;
                x = p0.x + tmpR * Mathf.Cos(tmpAngle);
                z = p0.z + tmpR * Mathf.Sin(tmpAngle);

                isStop = false;
                // In the inverted case a particle is removed once it comes within the margin of
                // dropping below the cut plane's y.
                if (y - offset < otherLabobj.labRongQi.cutPlanePosition.y)
                {
                    particles[i].position = new Vector3(0, 1000, 0);
                    particles[i].remainingLifetime = 0;
                    isStop = true;
                }
                else if (y + offset > otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0])
                {
                    r = Mathf.Sqrt(x * x + z * z);
                    angle = Math3D.XYToRad(x, z);
                    rMax = otherLabobj.labRongQi.HRStep[0, 1] - offset;
                    if (r > rMax)
                        position = new Vector3(rMax * Mathf.Cos(angle), otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0] - offset, rMax * Mathf.Sin(angle));
                    else
                        position = new Vector3(x, otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0] - offset, z);
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position);
                    isStop = true;
                    particles[i].velocity = new Vector3(particles[i].velocity.x, 0, particles[i].velocity.z);
                }
                else
                {
                    r = Mathf.Sqrt(x * x + z * z);
                    angle = Math3D.XYToRad(x, z);
                    for (step = 0; step < otherLabobj.labRongQi.HRCount - 1; step++)
                    {
                        if (y >= otherLabobj.labRongQi.HRStep[step, 0] && y < otherLabobj.labRongQi.HRStep[step + 1, 0])
                        {
                            rMax = otherLabobj.labRongQi.HRStep[step, 1] + (1 - (otherLabobj.labRongQi.HRStep[step + 1, 0] - y) / (otherLabobj.labRongQi.HRStep[step + 1, 0] - otherLabobj.labRongQi.HRStep[step, 0])) * (otherLabobj.labRongQi.HRStep[step + 1, 1] - otherLabobj.labRongQi.HRStep[step, 1]) - offset;
                            if (r > rMax)
                            {
                                position = new Vector3(rMax * Mathf.Cos(angle), y, rMax * Mathf.Sin(angle));
                                particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(position);
                                isStop = true;
                            }
                            break;
                        }
                    }
                }

                if (!isStop)
                    particles[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }
        // Writing back the alive count applies every position, lifetime and velocity change made
        // above.
        ps.SetParticles(particles, particlesAlive);
    }

    /// <summary>
    /// Same outward drift as QiPaoXiuZhengDG, but confined to a fixed box in otherLabObj's local
    /// space: x within ±0.092, z within ±0.063, a floor at 0.005 and removal above 0.056. Clamped
    /// coordinates are pulled 0.0025 inside each limit.
    /// </summary>
    void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        ParticleSystem.Particle[] particles;
        int particlesAlive, i;
        float y, x, z;
        float offset;
        float r1, angle1;
        bool isStop;

        Vector3 p0 = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        particles = new ParticleSystem.Particle[ps.particleCount];
        particlesAlive = ps.GetParticles(particles);
        i = 0;
        while (i < particlesAlive)
        {
            Vector3 tmpP = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            y = tmpP.y;
            x = tmpP.x;
            z = tmpP.z;
            offset = 0.0025f;

            r1 = Mathf.Sqrt((x - p0.x) * (x - p0.x) + (z - p0.z) * (z - p0.z));
            angle1 = Math3D.XYToRad((x - p0.x), (z - p0.z));
            r1 += 0.01f * Time.deltaTime;
            x = p0.x + r1 * Mathf.Cos(angle1);
            z = p0.z + r1 * Mathf.Sin(angle1);

            isStop = false;
            // Particles above local y 0.056 are parked at world y 1000 with zero lifetime.
            if (y > 0.056f)
            {
                particles[i].position = new Vector3(0, 1000, 0);
                particles[i].remainingLifetime = 0;
                isStop = true;
            }
            else if (y < 0.005f + offset)
            {
                if (x < -0.092f)
                    x = -0.092f + offset;
                else if (x > 0.092f)
                    x = 0.092f - offset;
                y = 0.005f + offset;
                if (z < -0.063f)
                    z = -0.063f + offset;
                else if (z > 0.063f)
                    z = 0.063f - offset;
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0, particles[i].velocity.z);
                particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                isStop = true;
            }
            else
            {
                // Between floor and top, only the side walls act. A particle outside them is moved
                // inside and keeps its y.
                if (x < -0.092f)
                {
                    x = -0.092f + offset;
                    isStop = true;
                }
                else if (x > 0.092f)
                {
                    x = 0.092f - offset;
                    isStop = true;
                }
                if (z < -0.063f)
                {
                    z = -0.063f + offset;
                    isStop = true;
                }
                else if (z > 0.063f)
                {
                    z = 0.063f - offset;
                    isStop = true;
                }
                if (isStop)
                    particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }

            if (!isStop)
            {
                particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
            i++;
        }
        ps.SetParticles(particles, particlesAlive);
    }

    void Start()
    {
        // Rotation is reset and then turned by the saved Euler angles, so the result depends only
        // on eulerAngles0 and not on the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Restores endpoint positions and corner leg scales from vector3Dates, so values written
        // there after Awake override the defaults recorded then.
        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];
        if (mlType == KX0HrYNeb(33624))
        {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }
        // Awake sets isRigidbody false, so this block runs only if something changes it before
        // Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Minimum world height: 0.05 for the isHV variant, otherwise 0.005. An isHV piece at y
        // 0.02 is lifted to 0.05.
        if (isHV)
        {
            if (base.gameObject.transform.position.y < 0.05f)
                base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0.05f, base.gameObject.transform.position.z);
        }
        else if (base.gameObject.transform.position.y < 0.005f)
        {
            base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0.005f, base.gameObject.transform.position.z);
        }

        // The pose is clamped and the link properties refreshed, then Update is called directly.
        // The shape, renderers and links are therefore laid out once in Start, in addition to the
        // regular per-frame Update.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    void Update()
    {
        float length, rad, deg;
        Vector3 offset;
        float dx, dy;
        Vector3 p1, p2, mainPosition;
        LinkToProperty linkToProperty;

        // The endpoints follow link1 and link2 first; all geometry below works from these
        // positions.
        linkToCenter1.transform.position = link1.transform.position;
        linkToCenter2.transform.position = link2.transform.position;

        // While the main object is on layer KX0HrYNeb(2812) with the mouse down, any Rigidbody is
        // frozen: no gravity, asleep, zero velocity. Otherwise the saved flags are restored and
        // horizontal velocity is cleared, keeping only y.
        if (gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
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

        if (mlType == KX0HrYNeb(33460))
        {
            // When the piece is attached by a KX0HrYNeb(22362) link, both endpoint controls switch
            // to type 2; otherwise they go back to 1. Only the else path checks for a missing
            // control.
            if (Lab3D.FindLinkedToByType(labObj, KX0HrYNeb(22362)) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else
            {
                if (Lab3D.FindTCByGameObject(linkToCenter1) != null)
                    Lab3D.FindTCByGameObject(linkToCenter1).type = 1;
                if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
                    Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            // Ground clamp. A dragged endpoint below 0.005 is lifted. Otherwise, if either
            // endpoint is at or below 0.005 while the whole piece is dragged, the piece is raised
            // by the lower endpoint's shortfall; an endpoint at 0.002 raises it by 0.003.
            if (linkToCenter1.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if (linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f)
            {
                if (gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
                {
                    if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
                        gmeObjMain.transform.position += new Vector3(0, -linkToCenter1.transform.position.y + 0.005f, 0);
                    else
                        gmeObjMain.transform.position += new Vector3(0, -linkToCenter2.transform.position.y + 0.005f, 0);
                }
            }

            // The length is floored at 0.03, so the bar's x scale never drops below 3.
            length = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (length < 0.03f)
                length = 0.03f;
            // Angle of the line from endpoint 2 to endpoint 1, converted to degrees. While at
            // least one end is unlinked it snaps to a multiple of 90 within 3 degrees: 88.5
            // becomes 90, 358 becomes 0.
            rad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            deg = 57.295776f * rad;
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33712)) == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33742)) == null)
            {
                if (Mathf.Abs(deg - 0) < 3)
                    deg = 0;
                else if (Mathf.Abs(deg - 90) < 3)
                    deg = 90;
                else if (Mathf.Abs(deg - 180) < 3)
                    deg = 180;
                else if (Mathf.Abs(deg - 270) < 3)
                    deg = 270;
                else if (Mathf.Abs(deg - 360) < 3)
                    deg = 0;
            }
            // rad is rebuilt from the possibly snapped angle, so the drag correction below follows
            // the snapped direction.
            rad = deg / 180f * Mathf.PI;
            // The bar is stretched to length × 100 (0.12 gives 12), its rotation reset, and then
            // turned about z by the angle.
            shapesH.transform.localScale = new Vector3(length * 100, 1, 1);
            shapesH.transform.rotation = Quaternion.identity;
            shapesH.transform.Rotate(0, 0, deg);

            // A dragged endpoint is placed at the snapped angle and kept length away from the
            // other end, keeping its own z. For example, with the other end at (0, 0), length 0.1
            // and angle 90, it goes to (0, 0.1). This is skipped when the end is linked under
            // KX0HrYNeb(34060) or KX0HrYNeb(34090).
            if (linkToCenter1.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(34060)) == null)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + length * Mathf.Cos(rad), linkToCenter2.transform.position.y + length * Mathf.Sin(rad), linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(34090)) == null)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - length * Mathf.Cos(rad), linkToCenter1.transform.position.y - length * Mathf.Sin(rad), linkToCenter2.transform.position.z);
            }

            // The bar sits at the midpoint of the endpoints, at endpoint 2's z.
            shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2, (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2, linkToCenter2.transform.position.z);

            // Recentering. When the bar is more than 1e-5 off the local origin in x or y, or on
            // the first Update, the main object moves by that offset and the endpoints move back
            // by it, so their world positions stay put. The bar returns to local zero.
            // KX0HrYNeb(22362) link offsets shift by the same amount so UpdateTransFormForLink
            // does not pull the piece back.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 1e-05 || Mathf.Abs(shapesH.transform.localPosition.y) > 1e-05)
            {
                offset = shapesH.transform.localPosition;
                linkToCenter1.transform.localPosition -= offset;
                linkToCenter2.transform.localPosition -= offset;
                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0, 0, deg - 90);
                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0, 0, deg - 90);
                gmeObjMain.transform.position += offset;
                shapesH.transform.localPosition = Vector3.zero;
                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0);
                for (int f = 0; f < labObj.linkedTos.Count; f++)
                {
                    if (labObj.linkedTos[f].linkToProperty.linkType == KX0HrYNeb(22362))
                        labObj.linkedTos[f].relativePosition += offset;
                }
            }

            // Only a vertical bar, with endpoint x equal within 1e-5, enables the KX0HrYNeb(22362)
            // link-to. Its y range spans the endpoints' local y, lower end first: local ys of
            // -0.05 and 0.05 give -0.05 to 0.05. A tilted bar disables it.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 1e-05)
            {
                linkToProperty = Lab3D.FindLinkedToPropertyByType(labObj, KX0HrYNeb(22362));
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
                Lab3D.FindLinkedToPropertyByType(labObj, KX0HrYNeb(22362)).isEnable = false;
            }
        }
        else if (mlType == KX0HrYNeb(33624))
        {
            dx = 0;
            dy = 0;
            // In the corner form only endpoint 2's control switches type on attachment.
            if (Lab3D.FindLinkedToByType(labObj, KX0HrYNeb(22362)) != null)
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;

            // Same ground clamp as the straight form, but the endpoint checks do not require the
            // mouse to be down.
            if (linkToCenter1.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if (linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f)
            {
                if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
                    gmeObjMain.transform.position += new Vector3(0, -linkToCenter1.transform.position.y + 0.005f, 0);
                else
                    gmeObjMain.transform.position += new Vector3(0, -linkToCenter2.transform.position.y + 0.005f, 0);
            }

            // World endpoint positions are saved so they can be restored after the main object
            // moves.
            p1 = linkToCenter1.transform.position;
            p2 = linkToCenter2.transform.position;
            // Endpoint 1 dragged. The leg spans keep their sign but have magnitude at least 0.03:
            // dx 0.01 becomes 0.03, and -0.01 or exactly 0 becomes -0.03.
            if (linkToCenter1.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
            {
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(dx) < 0.03f)
                {
                    if (dx > 0)
                        dx = 0.03f;
                    else
                        dx = -0.03f;
                }
                shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                // When the vertical span is too short, the leg is set to ±3 and the corner is
                // moved so it sits dy below endpoint 2. Then p1 and p2 are written back, undoing
                // any shift the endpoints picked up from the main object's move.
                if (Mathf.Abs(dy) < 0.03f)
                {
                    if (dy > 0)
                        dy = 0.03f;
                    else
                        dy = -0.03f;
                    shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - dy, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = p1;
                    linkToCenter2.transform.position = p2;
                }
                else
                {
                    // Otherwise the corner moves to endpoint 1's height and the endpoints are
                    // placed at the leg ends. For example, p1 (0.10, 0.02) and p2 (0.02, 0.12)
                    // give dx 0.08 and dy 0.10. KX0HrYNeb(22362) link offsets follow the corner's
                    // movement.
                    shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                    mainPosition = gmeObjMain.transform.position;
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(dx, 0, 0);
                    linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);
                    for (int n = 0; n < labObj.linkedTos.Count; n++)
                    {
                        if (labObj.linkedTos[n].linkToProperty.linkType == KX0HrYNeb(22362))
                            labObj.linkedTos[n].relativePosition += gmeObjMain.transform.position - mainPosition;
                    }
                }
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
            {
                // Endpoint 2 dragged mirrors the case above: the corner follows endpoint 2's x.
                // This path does not adjust link offsets.
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(dy) < 0.03f)
                {
                    if (dy > 0)
                        dy = 0.03f;
                    else
                        dy = -0.03f;
                }
                shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                if (Mathf.Abs(dx) < 0.03f)
                {
                    if (dx > 0)
                        dx = 0.03f;
                    else
                        dx = -0.03f;
                    shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                    gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - dx, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = p1;
                    linkToCenter2.transform.position = p2;
                }
                else
                {
                    shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                    gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(dx, 0, 0);
                    linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);
                }
            }
            else
            {
                // With neither end dragged, the endpoints are put back at the leg ends from the
                // current scales; a shapesH x scale of 8 puts endpoint 1 at (0.08, 0, 0). dx and
                // dy are taken from positions before this reset and are used only for sphereHalf.
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100, 0, 0);
                linkToCenter2.transform.localPosition = new Vector3(0, shapesV.transform.localScale.y / 100, 0);
            }

            // The KX0HrYNeb(22362) y range follows the vertical leg: scale y -10 gives 0 to 0.1,
            // and scale y 10 gives -0.1 to 0.
            foreach (LinkToProperty ltp in labObj.linkToPropertys)
            {
                if (ltp.linkType != KX0HrYNeb(22362))
                    continue;
                if (shapesV.transform.localScale.y < 0)
                {
                    ltp.rangeMin.y = 0;
                    ltp.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                    ltp._rangeMin.y = 0;
                    ltp._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                }
                else
                {
                    ltp.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    ltp.rangeMax.y = 0;
                    ltp._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    ltp._rangeMax.y = 0;
                }
            }

            // sphereHalf's orientation is chosen from the signs of dx and dy. When either is zero
            // no branch matches and its rotation is left as it was. Two branches reset world
            // rotation and two reset local rotation.
            if (dx > 0 && dy < 0)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(-90, 0, 0);
            }
            else if (dx > 0 && dy > 0)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90, 0, 0);
            }
            else if (dx < 0 && dy < 0)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(0, 90, -90);
            }
            else if (dx < 0 && dy > 0)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90, 180, 0);
            }
        }

        // Each end's cylinder and sphere show only while that end is linked to something. The
        // cylinder also shows while something is linked onto that end.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33712)) != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33742)) != null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, KX0HrYNeb(33712)) != null)
            cylinder1.GetComponent<Renderer>().enabled = true;
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, KX0HrYNeb(33742)) != null)
            cylinder2.GetComponent<Renderer>().enabled = true;

        // In the corner form each cylinder sits at +0.667 or -0.667 local y, depending on which
        // side its leg runs.
        if (mlType == KX0HrYNeb(33624))
        {
            if (linkToCenter1.transform.localPosition.x > 0)
                cylinder1.transform.localPosition = new Vector3(0, 0.667f, 0);
            else
                cylinder1.transform.localPosition = new Vector3(0, -0.667f, 0);
            if (linkToCenter2.transform.localPosition.y > 0)
                cylinder2.transform.localPosition = new Vector3(0, -0.667f, 0);
            else
                cylinder2.transform.localPosition = new Vector3(0, 0.667f, 0);
        }

        // The form's shapeH and shapeV meshes render when Lab3D.isAlwaysShowShadow is set or the
        // object is on layer KX0HrYNeb(2812).
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)))
        {
            if (mlType == KX0HrYNeb(33460))
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else if (mlType == KX0HrYNeb(33624))
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        else
        {
            if (mlType == KX0HrYNeb(33460))
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            }
            else if (mlType == KX0HrYNeb(33624))
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
                shapeV.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        // Order matters here. The properties are refreshed, Lab3D applies links,
        // UpdateTransFormForLink snaps to targets, position and velocity are clamped, and the
        // properties are refreshed again so the stored positions match the final transforms.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Emitters take the endpoints' local positions, so particles start at the ends as they
        // stand after this frame's changes.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;
        isFirstUpdate = false;
    }

    void LateUpdate()
    {
        float z;
        ParticleSystem ps;
        ParticleSystem.EmissionModule em;
        LabObjectChem chemObj1, chemObj2;
        float n, r, m;
        int o;

        // Current endpoint positions and leg scales are saved for Start to restore.
        labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;
        if (mlType == KX0HrYNeb(33624))
        {
            labObj.vector3Dates[2] = shapesH.transform.localScale;
            labObj.vector3Dates[3] = shapesV.transform.localScale;
        }

        // Both emitters get a start speed of -0.05 times the sine of the angle from emitter 2 to
        // emitter 1, so its magnitude is at most 0.05.
        z = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(z);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(z);

        // Each logicDaoGuans entry is handled once for each side whose daoGuan is this object;
        // both halves can run for one entry.
        foreach (ChemCommon.LogicDaoGuan ldg in ChemCommon.logicDaoGuans)
        {
            if (ldg.daoGuan1 == labObj)
            {
                chemObj1 = ldg.labObj1 as LabObjectChem;
                // Link number 1 selects the first emitter; any other value selects the second.
                if (ldg.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                }

                if (chemObj1 != null)
                {
                    // Particles run only while Lab3D.iEditStation is 1; otherwise the emitter is
                    // paused in place.
                    if (Lab3D.iEditStation == 1)
                    {
                        if (ldg.isUnderLiquid1)
                        {
                            // Emission needs the end under liquid and all_yeti_tiji above 0.1.
                            if (chemObj1.chemContainer.all_yeti_tiji > 0.1f)
                            {
                                if (ldg.daoGuan1LinkNO == 1)
                                    n = labObj.floatDates[0];
                                else
                                    n = labObj.floatDates[1];
                                // The stored amount is multiplied by wenduK / standardT and
                                // divided by fPa / standardAP. For example, 0.2 at standard values
                                // gives m ≈ 3.056 and o = 3: three particles are emitted and the
                                // stored amount drops to 0.2 × 0.056 / 3.056 ≈ 0.0037.
                                n = n * (chemObj1.chemContainer.wenduK / Lab3D.standardT) / (chemObj1.chemContainer.fPa / Lab3D.standardAP);
                                r = 0.06544985f;
                                m = n / r;
                                o = (int)m;
                                if (m > 1)
                                {
                                    if (ldg.daoGuan1LinkNO == 1)
                                        labObj.floatDates[0] = labObj.floatDates[0] * (m - o) / m;
                                    else
                                        labObj.floatDates[1] = labObj.floatDates[1] * (m - o) / m;
                                    // The cap of six is applied after the stored amount is
                                    // reduced, so the reduction counts every whole unit even when
                                    // fewer are emitted.
                                    if (o > 6)
                                        o = 6;
                                    Math3D.intVar1 += o;
                                    ps.Emit(o);
                                }
                                // With the rate at zero only Emit adds particles. Play keeps
                                // existing ones moving, and they are then confined to the
                                // container.
                                em.rate = new ParticleSystem.MinMaxCurve(0f);
                                ps.Play();
                                QiPaoXiuZhengDG(ps, chemObj1);
                            }
                            else
                            {
                                // With too little liquid the emitter is stopped and its particles
                                // removed.
                                ps.Stop();
                                ps.Clear();
                            }
                        }
                        else
                        {
                            // Not under liquid: spawning stops, but existing particles are still
                            // confined.
                            ps.Stop();
                            QiPaoXiuZhengDG(ps, chemObj1);
                        }
                    }
                    else
                    {
                        ps.Pause();
                    }
                }
                else if (ldg.labObj1 != null)
                {
                    // A non-chem object is handled only when its name starts with "ShuiCao". The
                    // amount is scaled by environmentT / standardT alone, and particles use the
                    // fixed-box confinement. For any other name this half leaves the emitter
                    // untouched.
                    if (ldg.labObj1.name.StartsWith("ShuiCao"))
                    {
                        if (Lab3D.iEditStation != 1)
                            ps.Pause();
                        else
                        {
                            if (ldg.daoGuan1LinkNO == 1)
                                n = labObj.floatDates[0];
                            else
                                n = labObj.floatDates[1];
                            n *= Lab3D.environmentT / Lab3D.standardT;
                            r = 0.06544985f;
                            m = n / r;
                            o = (int)m;
                            if (m > 1)
                            {
                                if (ldg.daoGuan1LinkNO == 1)
                                    labObj.floatDates[0] = labObj.floatDates[0] * (m - o) / m;
                                else
                                    labObj.floatDates[1] = labObj.floatDates[1] * (m - o) / m;
                                if (o > 6)
                                    o = 6;
                                Math3D.intVar1 += o;
                                ps.Emit(o);
                            }
                            em.rate = new ParticleSystem.MinMaxCurve(0f);
                            ps.Play();
                            QiPaoXiuZhengDGInShuiCao(ps, ldg.labObj1);
                        }
                    }
                }
                else
                {
                    // With no object on this side, the emitter is stopped and cleared.
                    ps.Stop();
                    ps.Clear();
                }
            }

            // The daoGuan2 half mirrors the daoGuan1 half with the side-2 fields. Unlike the first
            // half, it does not add its emitted count to Math3D.intVar1.
            if (ldg.daoGuan2 != labObj)
                continue;

            chemObj2 = ldg.labObj2 as LabObjectChem;
            if (ldg.daoGuan2LinkNO == 1)
            {
                ps = psQiPaoTypeC1;
                em = emQiPaoTypeC1;
            }
            else
            {
                ps = psQiPaoTypeC2;
                em = emQiPaoTypeC2;
            }

            if (chemObj2 != null)
            {
                if (Lab3D.iEditStation == 1)
                {
                    if (ldg.isUnderLiquid2)
                    {
                        if (chemObj2.chemContainer.all_yeti_tiji > 0.1f)
                        {
                            if (ldg.daoGuan2LinkNO == 1)
                                n = labObj.floatDates[0];
                            else
                                n = labObj.floatDates[1];
                            n = n * (chemObj2.chemContainer.wenduK / Lab3D.standardT) / (chemObj2.chemContainer.fPa / Lab3D.standardAP);
                            r = 0.06544985f;
                            m = n / r;
                            o = (int)m;
                            if (m > 1)
                            {
                                if (ldg.daoGuan2LinkNO == 1)
                                    labObj.floatDates[0] = labObj.floatDates[0] * (m - o) / m;
                                else
                                    labObj.floatDates[1] = labObj.floatDates[1] * (m - o) / m;
                                if (o > 6)
                                    o = 6;
                                ps.Emit(o);
                            }
                            em.rate = new ParticleSystem.MinMaxCurve(0f);
                            ps.Play();
                            QiPaoXiuZhengDG(ps, chemObj2);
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
                        QiPaoXiuZhengDG(ps, chemObj2);
                    }
                }
                else
                {
                    ps.Pause();
                }
            }
            else if (ldg.labObj2 != null)
            {
                if (ldg.labObj2.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                        ps.Pause();
                    else
                    {
                        if (ldg.daoGuan2LinkNO == 1)
                            n = labObj.floatDates[0];
                        else
                            n = labObj.floatDates[1];
                        n *= Lab3D.environmentT / Lab3D.standardT;
                        r = 0.06544985f;
                        m = n / r;
                        o = (int)m;
                        if (m > 1)
                        {
                            if (ldg.daoGuan2LinkNO == 1)
                                labObj.floatDates[0] = labObj.floatDates[0] * (m - o) / m;
                            else
                                labObj.floatDates[1] = labObj.floatDates[1] * (m - o) / m;
                            if (o > 6)
                                o = 6;
                            ps.Emit(o);
                        }
                        em.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps.Play();
                        QiPaoXiuZhengDGInShuiCao(ps, ldg.labObj2);
                    }
                }
            }
            else
            {
                ps.Stop();
                ps.Clear();
            }
        }
    }

    /// <summary>
    /// Keeps link-by entries 0 to 2 on endpoint 1, endpoint 2 and the main object. An endpoint's
    /// entry is disabled while that endpoint is itself linked to something, so an end that has
    /// attached stops accepting links.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
        labObj.linkByPropertys[2].position = base.gameObject.transform.position;
        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;
        foreach (LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkToProperty.linkNameSW == KX0HrYNeb(33712))
                labObj.linkByPropertys[0].isEnable = false;
            if (linkedTo.linkToProperty.linkNameSW == KX0HrYNeb(33742))
                labObj.linkByPropertys[1].isEnable = false;
        }
    }

    /// <summary>
    /// Keeps link-to entries 0 and 3 on the main object and entries 1 and 2 on the endpoints. An
    /// endpoint that something is linked onto has its own link-tos removed and its entry disabled.
    /// While the piece is attached by KX0HrYNeb(22362), the straight form disables both endpoint
    /// entries and the corner form only endpoint 2's.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].isEnable = true;
        labObj.linkToPropertys[2].isEnable = true;
        foreach (LinkedBy linkedBy in labObj.linkedBys)
        {
            if (linkedBy.linkNameSW == KX0HrYNeb(33712))
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }
            if (linkedBy.linkNameSW == KX0HrYNeb(33742))
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }

        if (Lab3D.FindLinkedToByType(labObj, KX0HrYNeb(22362)) != null)
        {
            if (mlType == KX0HrYNeb(33460))
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
            else if (mlType == KX0HrYNeb(33624))
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Moves transforms to satisfy current links. It does nothing while the main object is being
    /// dragged with the mouse down.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        GameObject gmeOther;
        Vector3 oldPosition, newPosition;
        LinkedTo linkedToTC;
        float dx, dy;

        if (gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
            return;

        // Colliders are re-enabled first and then disabled again for each endpoint still linked.
        // An endpoint whose link has ended is pickable again from the next call.
        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;
        foreach (LinkedTo linkedTo in labObj.linkedTos)
        {
            // Main link. A KX0HrYNeb(22362) link places the main object at the target plus
            // relativePosition. A KX0HrYNeb(2940) link copies only the z of the object found by
            // guid.
            if (linkedTo.linkToProperty.linkNameSW == KX0HrYNeb(34042))
            {
                if (linkedTo.linkType == KX0HrYNeb(22362))
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (linkedTo.linkType == KX0HrYNeb(2940) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    gmeOther = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeOther.transform.position.z);
                }
            }
            else if (linkedTo.linkToProperty.linkNameSW == KX0HrYNeb(33712))
            {
                // With both ends linked, only endpoint 1 moves, so the piece stretches. In the
                // corner form the legs are rebuilt from the new gap and the corner follows
                // endpoint 1's height.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33742)) != null)
                {
                    linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == KX0HrYNeb(33624))
                    {
                        dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);
                    }
                }
                else if (mlType == KX0HrYNeb(33460))
                {
                    // With only end 1 linked, the straight piece is translated by the delta. An
                    // endpoint at (0.1, 0.2, 0) with target (0.12, 0.2, 0) moves the main object
                    // +0.02 in x.
                    oldPosition = linkToCenter1.transform.position;
                    newPosition = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += newPosition - oldPosition;
                }
                else if (mlType == KX0HrYNeb(33624))
                {
                    // If the corner piece is also attached by KX0HrYNeb(22362), it stretches
                    // instead. That link's relativePosition is then rewritten to the main object's
                    // new offset, so the main-link pass keeps it in place.
                    linkedToTC = Lab3D.FindLinkedToByType(labObj, KX0HrYNeb(22362));
                    if (linkedToTC != null)
                    {
                        linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0, dy, 0);
                        linkedToTC.relativePosition = gmeObjMain.transform.position - linkedToTC.linkByProperty.position;
                    }
                    else
                    {
                        oldPosition = linkToCenter1.transform.position;
                        newPosition = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        gmeObjMain.transform.position += newPosition - oldPosition;
                    }
                }

                // A linked endpoint that was on layer KX0HrYNeb(2812) sets
                // Lab3D.isMouseCtrlButton. It then loses its collider and moves to layer
                // KX0HrYNeb(2870).
                if (linkToCenter1.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)))
                    Lab3D.isMouseCtrlButton = true;
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer(KX0HrYNeb(2870));
            }
            else if (linkedTo.linkToProperty.linkNameSW == KX0HrYNeb(33742))
            {
                // Endpoint 2 mirrors endpoint 1: with both ends linked it stretches, and in the
                // corner form the corner follows endpoint 2's x.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, KX0HrYNeb(33712)) != null)
                {
                    linkToCenter2.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == KX0HrYNeb(33624))
                    {
                        dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesV.transform.localScale = new Vector3(1, dy * 100, 1);
                        shapesH.transform.localScale = new Vector3(dx * 100, 1, 1);
                        gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter1.transform.localPosition = new Vector3(dx, 0, 0);
                    }
                }
                else
                {
                    // With only end 2 linked, both forms translate the whole piece by the delta.
                    oldPosition = linkToCenter2.transform.position;
                    newPosition = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += newPosition - oldPosition;
                }

                if (linkToCenter2.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)))
                    Lab3D.isMouseCtrlButton = true;
                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer(KX0HrYNeb(2870));
            }
        }
    }
}
