/*
 * Manages a lab object that has two input connection points and two bubble particle emitters.
 * Awake registers the object with Lab3D: it sets the connection ports, position and rotation
 * limits and the starting transform, and Start applies that transform again. Each frame, Update
 * clamps the position, switches any Rigidbody between a dragged state and a resting state, follows
 * the objects it is linked to, and keeps the connection positions current. LateUpdate then goes
 * through ChemCommon.logicDaoGuans. For each entry that names this object, it picks the emitter on
 * the linked end and turns a stored gas amount in floatDates into whole bubbles. It then pushes
 * those bubbles outward and keeps them inside either a profiled container or a box-shaped trough.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Valve.VR;
/// <summary>
/// 湾导管
/// </summary>
public class chm_gao_WanDaoGuan : MonoBehaviour
{
    /// <summary>
    /// The record shared with Lab3D. Its lists are read by index (linkByPropertys, floatDates,
    /// vector3Dates), so the order in which Awake fills them is part of the contract with Update
    /// and LateUpdate.
    /// </summary>
    LabObject labObj;
    GameObject gmeBody;

    /// <summary>
    /// The world position of this child becomes linkByPropertys[0], which is the ToolConn13 port.
    /// Its local position is mirrored into vector3Dates[0] every LateUpdate.
    /// </summary>
    public GameObject linkByCenter1;
    /// <summary>
    /// Same role as linkByCenter1, but for linkByPropertys[1] (ToolConn14) and vector3Dates[1].
    /// </summary>
    public GameObject linkByCenter2;

    /// <summary>
    /// Update shows this object's renderer only while something is linked at ToolConn13.
    /// </summary>
    public GameObject Cylinder;

    /// <summary>
    /// Awake finds both emitters by child-name prefix. LateUpdate uses C1 for a link number of 1
    /// and C2 for any other link number.
    /// </summary>
    GameObject gmeParticleQiPaoTypeC1;
    GameObject gmeParticleQiPaoTypeC2;

    ParticleSystem psQiPaoTypeC1;
    ParticleSystem psQiPaoTypeC2;

    /// <summary>
    /// These are cached emission modules. Setting rate through them in LateUpdate changes the
    /// emission of the underlying particle system.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    ParticleSystem.EmissionModule emQiPaoTypeC2;

    private void Awake()
    {
        Lab3D.LinkByProperty labP;//用于与其他物体链接的属性

        labObj = new LabObject();

        labObj.gmeObj = this.gameObject;
        // The counter is post-incremented, and showName subtracts one, so both names carry the
        // same number. For example, with a counter of 7 the object becomes WanDaoGuan7, showName
        // becomes objWanDaoGuan7, and the counter is left at 8.
        labObj.gmeObj.name = "WanDaoGuan" + Lab3D.ObjNameNO++;

        labObj.isCastShadows = true;
        labObj.showName = "objWanDaoGuan" + (Lab3D.ObjNameNO - 1);

        // The result is dereferenced on the next line, so the prefab must contain a child whose
        // name starts with this prefix.
        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "ParticleQiPaoTypeC2");
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "ParticleQiPaoTypeC1");
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        //添加linkBy属性
        labP = new Lab3D.LinkByProperty();
        // Port tolerance is ±0.01 in x and y but only ±0.0001 in z, and the port accepts one link.
        labP.linkType = "input";
        labP.rangeMax.x = 0.01f;
        labP.rangeMin.x = -0.01f;
        labP.rangeMax.y = 0.01f;
        labP.rangeMin.y = -0.01f;
        labP.rangeMax.z = 0.0001f;
        labP.rangeMin.z = -0.0001f;
        labP.maxLinkCount = 1;
        labP.linkNameSW = "ToolConn13";
        labObj.linkByPropertys.Add(labP);

        //添加linkBy属性
        labP = new Lab3D.LinkByProperty();
        labP.linkType = "input";
        labP.rangeMax.x = 0.01f;
        labP.rangeMin.x = -0.01f;
        labP.rangeMax.y = 0.01f;
        labP.rangeMin.y = -0.01f;
        labP.rangeMax.z = 0.0001f;
        labP.rangeMin.z = -0.0001f;
        labP.maxLinkCount = 1;
        labP.linkNameSW = "ToolConn14";
        labObj.linkByPropertys.Add(labP);
        // The second port starts disabled. Index 1 refers to the ToolConn14 property only because
        // it was added second.
        labObj.linkByPropertys[1].isEnable = false;

        Lab3D.AddTCBoxA(labObj, "WanDaoGuan");

        #region float的变量
        // LateUpdate reads floatDates[0] and floatDates[1] as the pending gas amounts for the C1
        // end and the C2 end. Indices 2 and 3 are not read in this class.
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        labObj.floatDates.Add(0);
        #endregion

        #region int的变量
        labObj.intDates.Add(0);
        #endregion

        #region Vector3的变量
        // These two entries are overwritten every LateUpdate with the current local positions of
        // the link centres.
        labObj.vector3Dates.Add(linkByCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkByCenter2.transform.localPosition);
        #endregion

        // A minimum angle is set, but all three rotation axes are frozen. Update switches only the
        // X axis to INTERVAL, and only once.
        labObj.limitMinEulerAngles = new Vector3(-90, 0, 0);
        labObj.limitEXType = TRANSFORM_LIMIT.FREEZE;
        labObj.limitEYType = TRANSFORM_LIMIT.FREEZE;
        labObj.limitEZType = TRANSFORM_LIMIT.FREEZE;

        // The movement box is the desktop, lifted 0.005 in y and inset 0.05 at both z ends. Update
        // replaces limitMaxPosition every frame.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);
        labObj.limitPXType = TRANSFORM_LIMIT.MIN_INTERVAL_EXTENSION;
        labObj.limitPYType = TRANSFORM_LIMIT.MIN_INTERVAL_EXTENSION;
        labObj.limitPZType = TRANSFORM_LIMIT.MIN_INTERVAL_EXTENSION;

        // Because isRigidbody is false, the Rigidbody block in Start is skipped. Update still
        // adjusts a Rigidbody whenever one is attached.
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.mass = 0;
        labObj.name = gameObject.name;
        labObj.parentName = "";

        // Start restores these captured values.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotating from identity by the stored Euler angles applies z, then x, then y, which
        // rebuilds the rotation Awake captured.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamping happens after the transform is restored, so a starting pose outside the limits
        // is pulled back in before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update here sets the position limits, link positions and Rigidbody state
        // immediately, without waiting for the first frame.
        Update();
    }

    /// <summary>
    /// 修正容器中气泡粒子的位置，使其留在容器的内壁之内
    /// </summary>
    private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        // Spreads each bubble outward and keeps it inside the container's profile. The container
        // is described by HRStep rows of height and radius plus a cut plane. Bubbles past the cut
        // plane are removed, and bubbles past the wall or end are clamped back inside it.
        Vector3 tPositionA;
        Vector3 tPosition;
        ParticleSystem.Particle[] ps1;
        int numParticles;

        bool isDaoZhi;
        float tDeg = 0;
        float tOffset;

        float tX, tY, tZ;
        float tDeltaX, tDeltaZ;
        float tMoveR, tMoveAngle;
        float tR, tAngle;
        float tRadius;
        float tDuanMianY;

        bool isXiaoShi;
        bool isChaoChu;
        bool isXiuZheng;

        //计算转换点1的位置
        tPositionA = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // The buffer is sized to the current particle count. GetParticles returns how many entries
        // it filled, and that number bounds both the loop and the SetParticles write-back.
        ps1 = new ParticleSystem.Particle[ps.particleCount];

        //得到粒子发射器中所有粒子的当前信息
        numParticles = ps.GetParticles(ps1);

        // tDeg is only needed for the tilted cut-plane test, so it stays 0 when isDaoZhi is set.
        isDaoZhi = otherLabobj.labRongQi.isDaoZhi;
        if (!isDaoZhi)
        {
            tDeg = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }

        for (int i = 0; i < numParticles; i++)
        {
            // Each particle is moved into the container's local space, so its coordinates compare
            // directly with HRStep and cutPlanePosition.
            tPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(ps1[i].position);
            tX = tPosition.x;
            tY = tPosition.y;
            tZ = tPosition.z;
            // This 0.0025 margin keeps bubbles slightly inside every boundary they are clamped to
            // or tested against.
            tOffset = 0.0025f;

            //气泡沿水平方向从发射点向外扩散
            tDeltaX = tX - tPositionA.x;
            // The horizontal distance from the emitter grows by 0.01 per second. For example, at
            // 60 fps a bubble 0.02 from the emitter moves to about 0.020167, keeping its angle.
            tDeltaZ = tZ - tPositionA.z;
            tMoveR = Mathf.Sqrt(tDeltaX * tDeltaX + tDeltaZ * tDeltaZ);
            tMoveAngle = Math3D.XYToRad(tDeltaX, tDeltaZ);
            tMoveR += 0.01f * Time.deltaTime;
            tX = tPositionA.x + tMoveR * Mathf.Cos(tMoveAngle);
            tZ = tPositionA.z + tMoveR * Mathf.Sin(tMoveAngle);

            isXiuZheng = false;

            if (isDaoZhi)
            {
                // When isDaoZhi is set, a bubble is removed below the cut plane, and it is out of
                // range above the last HRStep height. It is then clamped to that height minus the
                // margin.
                isXiaoShi = tY - tOffset < otherLabobj.labRongQi.cutPlanePosition.y;
                isChaoChu = tY + tOffset > otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0];
                tDuanMianY = otherLabobj.labRongQi.HRStep[otherLabobj.labRongQi.HRCount - 1, 0] - tOffset;
            }
            else
            {
                // This is a cut-plane test along the direction (sin tDeg, cos tDeg). With tDeg = 0
                // it reduces to tY > cutPlanePosition.y − 0.0025. A tilt moves the threshold by
                // tX·sin tDeg.
                isXiaoShi = tX * Mathf.Sin(tDeg) + tY * Mathf.Cos(tDeg) > -tOffset + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos(tDeg) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin(tDeg);
                // In this branch the out-of-range end is the bottom. A bubble below HRStep[0,0]
                // plus the margin is lifted to that height.
                isChaoChu = tY < otherLabobj.labRongQi.HRStep[0, 0] + tOffset;
                tDuanMianY = otherLabobj.labRongQi.HRStep[0, 0] + tOffset;
            }

            if (isXiaoShi)
            {
                //到达液面，气泡消失
                ps1[i].position = new Vector3(0, 1000, 0);
                // Zero remaining lifetime lets the system discard the particle. Moving it far away
                // keeps it from showing for the rest of this frame.
                ps1[i].remainingLifetime = 0;
                isXiuZheng = true;
            }
            else if (isChaoChu)
            {
                tR = Mathf.Sqrt(tX * tX + tZ * tZ);
                tAngle = Math3D.XYToRad(tX, tZ);
                // At the clamped end, the allowed radius comes from HRStep[0,1] minus the margin.
                // A bubble outside that radius is moved onto the circle at the same angle.
                tRadius = otherLabobj.labRongQi.HRStep[0, 1] - tOffset;
                if (tR > tRadius)
                {
                    tPosition = new Vector3(tRadius * Mathf.Cos(tAngle), tDuanMianY, tRadius * Mathf.Sin(tAngle));
                }
                else
                {
                    tPosition = new Vector3(tX, tDuanMianY, tZ);
                }
                ps1[i].position = otherLabobj.gmeObj.transform.TransformPoint(tPosition);
                // Vertical velocity is zeroed so the bubble does not keep pushing against the end
                // it was clamped to.
                ps1[i].velocity = new Vector3(ps1[i].velocity.x, 0, ps1[i].velocity.z);
                isXiuZheng = true;
            }
            else
            {
                tR = Mathf.Sqrt(tX * tX + tZ * tZ);
                tAngle = Math3D.XYToRad(tX, tZ);
                // The rows are treated as (height, radius) pairs. The loop takes the first segment
                // whose heights bracket tY, with the lower bound inclusive and the upper bound
                // exclusive.
                for (int j = 0; j < otherLabobj.labRongQi.HRCount - 1; j++)
                {
                    if (tY >= otherLabobj.labRongQi.HRStep[j, 0] && tY < otherLabobj.labRongQi.HRStep[j + 1, 0])
                    {
                        // The radius is linearly interpolated between the two rows, then reduced
                        // by the margin. For example, rows (0, 0.03) and (0.1, 0.05) with tY =
                        // 0.025 give a fraction of 0.25, a radius of 0.035, and a limit of 0.0325.
                        tRadius = otherLabobj.labRongQi.HRStep[j, 1] + (1 - (otherLabobj.labRongQi.HRStep[j + 1, 0] - tY) / (otherLabobj.labRongQi.HRStep[j + 1, 0] - otherLabobj.labRongQi.HRStep[j, 0])) * (otherLabobj.labRongQi.HRStep[j + 1, 1] - otherLabobj.labRongQi.HRStep[j, 1]) - tOffset;
                        if (tR > tRadius)
                        {
                            tPosition = new Vector3(tRadius * Mathf.Cos(tAngle), tY, tRadius * Mathf.Sin(tAngle));
                            ps1[i].position = otherLabobj.gmeObj.transform.TransformPoint(tPosition);
                            isXiuZheng = true;
                        }
                        // Only the matched segment is checked. If no segment brackets tY, the
                        // bubble keeps its outward-spread position unchanged.
                        break;
                    }
                }
            }

            // Any bubble that was not corrected still gets its new outward-spread position written
            // back in world space.
            if (!isXiuZheng)
            {
                ps1[i].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(tX, tY, tZ));
            }
        }

        // Only the first numParticles entries are written back, which matches what GetParticles
        // filled.
        ps.SetParticles(ps1, numParticles);
    }

    /// <summary>
    /// 修正水槽中气泡粒子的位置
    /// </summary>
    private void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        Vector3 tPositionA;
        Vector3 tPosition;
        ParticleSystem.Particle[] ps1;
        int numParticles;

        float tX, tY, tZ;
        float tOffset;
        float tDeltaX, tDeltaZ;
        float tMoveR, tMoveAngle;

        //计算转换点1的位置
        tPositionA = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        // The buffer is sized to the particle count. The returned count limits the loop and the
        // write-back.
        ps1 = new ParticleSystem.Particle[ps.particleCount];

        numParticles = ps.GetParticles(ps1);

        for (int i = 0; i < numParticles; i++)
        {
            #region 获取粒子的坐标
            // Converting to the trough's local space lets the constant box bounds below apply
            // whatever the trough's pose.
            tPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps1[i].position);
            tY = tPosition.y;
            tX = tPosition.x;
            tZ = tPosition.z;
            tOffset = 0.0025f;
            #endregion

            //气泡沿水平方向从发射点向外扩散
            tDeltaX = tX - tPositionA.x;
            tDeltaZ = tZ - tPositionA.z;
            tMoveR = Mathf.Sqrt(tDeltaX * tDeltaX + tDeltaZ * tDeltaZ);
            tMoveAngle = Math3D.XYToRad(tDeltaX, tDeltaZ);
            // The outward spread is the same as in the container case: 0.01 per second added to
            // the horizontal distance from the emitter.
            tMoveR += 0.01f * Time.deltaTime;
            tX = tPositionA.x + tMoveR * Mathf.Cos(tMoveAngle);
            tZ = tPositionA.z + tMoveR * Mathf.Sin(tMoveAngle);

            // Above a local height of 0.056 the bubble counts as surfaced and is removed in the
            // same way as in the container case.
            if (tY > 0.056f)
            {
                //到达水面，气泡消失
                ps1[i].position = new Vector3(0, 1000, 0);
                ps1[i].remainingLifetime = 0;
            }
            else
            {
                // Crossing a wall snaps the bubble to 0.0025 inside it. For example, x = 0.095
                // becomes 0.0895. A value between 0.0895 and 0.092 is left where it is.
                if (tX < -0.092f)
                {
                    tX = -0.092f + tOffset;
                }
                else if (tX > 0.092f)
                {
                    tX = 0.092f - tOffset;
                }

                if (tZ < -0.063f)
                {
                    tZ = -0.063f + tOffset;
                }
                else if (tZ > 0.063f)
                {
                    tZ = 0.063f - tOffset;
                }

                // The floor is 0.005 plus the margin, which is 0.0075. A bubble below it is lifted
                // there and its vertical velocity is cleared.
                if (tY < 0.005f + tOffset)
                {
                    tY = 0.005f + tOffset;
                    ps1[i].velocity = new Vector3(ps1[i].velocity.x, 0, ps1[i].velocity.z);
                }

                ps1[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(tX, tY, tZ));
            }
        }

        ps.SetParticles(ps1, numParticles);
    }

    /// <summary>
    /// This runs after every Update in the frame, so the emitters and the linked objects are
    /// already in their final positions when bubbles are emitted and corrected.
    /// </summary>
    void LateUpdate()
    {
        ParticleSystem tPs;
        ParticleSystem.EmissionModule tEm;
        LabObjectChem tLabObjChem;

        float tQiPaoMinSpeed;

        float tQiPaoCount;
        float tQiPaoCount2;

        int iEmisstionRate;

        // Both emitters get the same start speed: −0.05 times the sine of the angle Math3D.XYToRad
        // returns for the x and y separation between the two emitters.
        var dVector3 = gmeParticleQiPaoTypeC1.transform.position - gmeParticleQiPaoTypeC2.transform.position;
        var deg = Math3D.XYToRad(dVector3.x, dVector3.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(deg);

        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(deg);
        // Keeps vector3Dates in step with the link centres for anything that reads them from
        // labObj.
        labObj.vector3Dates[0] = linkByCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkByCenter2.transform.localPosition;

        // An entry can name this object as daoGuan1, daoGuan2 or both. Each match is handled
        // separately against the object on that side.
        foreach (ChemCommon.LogicDaoGuan logicDaoGuan in ChemCommon.logicDaoGuans)
        {
            if (logicDaoGuan.daoGuan1 == labObj)
            {
                tLabObjChem = logicDaoGuan.labObj1 as LabObjectChem;
                // A link number of 1 selects the C1 emitter and floatDates[0]. Any other link
                // number selects C2 and floatDates[1].
                if (logicDaoGuan.daoGuan1LinkNO == 1)
                {
                    tPs = psQiPaoTypeC1;
                    tEm = emQiPaoTypeC1;
                }
                else
                {
                    tPs = psQiPaoTypeC2;
                    tEm = emQiPaoTypeC2;
                }

                if (tLabObjChem != null)
                {
                    // Unless iEditStation is 1, the emitter is paused, which freezes its bubbles
                    // in place instead of removing them.
                    if (Lab3D.iEditStation != 1)
                    {
                        tPs.Pause();
                    }
                    else if (!logicDaoGuan.isUnderLiquid1)
                    {
                        // When the end is not under liquid, emission stops, but bubbles already
                        // alive are still spread and constrained until they expire.
                        tPs.Stop();
                        QiPaoXiuZhengDG(tPs, tLabObjChem);
                    }
                    else if (tLabObjChem.chemContainer.all_yeti_tiji > 0.1f)
                    {
                        #region 处理气泡的发射
                        // Reads the gas amount pending for the selected end.
                        tQiPaoCount = labObj.floatDates[0];
                        if (logicDaoGuan.daoGuan1LinkNO != 1)
                        {
                            tQiPaoCount = labObj.floatDates[1];
                        }

                        // The amount is scaled by temperature over standard temperature, and
                        // divided by pressure over standard pressure. At double the standard
                        // temperature and standard pressure, the amount doubles.
                        tQiPaoCount = tQiPaoCount * (tLabObjChem.chemContainer.wenduK / Lab3D.standardT) / (tLabObjChem.chemContainer.fPa / Lab3D.standardAP);

                        tQiPaoMinSpeed = 0.06544985f;

                        // The amount is divided by a fixed per-bubble value to get bubbles. The
                        // whole part becomes the emission count for this frame.
                        tQiPaoCount2 = tQiPaoCount / tQiPaoMinSpeed;
                        iEmisstionRate = (int)tQiPaoCount2;

                        // Nothing is emitted unless the bubble count exceeds 1. Below that,
                        // floatDates is left untouched.
                        if (tQiPaoCount2 > 1)
                        {
                            if (logicDaoGuan.daoGuan1LinkNO == 1)
                            {
                                // Only the fractional bubble is kept, in unscaled units. For
                                // example, an amount of 0.2 gives 3.0558 bubbles: 3 are emitted
                                // and 0.2 × 0.0558 / 3.0558 ≈ 0.00365 is left.
                                labObj.floatDates[0] = labObj.floatDates[0] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }

                            // At most six bubbles are emitted per frame. The count above six is
                            // not added back into floatDates.
                            if (iEmisstionRate > 6)
                            {
                                iEmisstionRate = 6;
                            }
                            // Adds the emitted count to the shared Math3D.intVar1 counter.
                            Math3D.intVar1 += iEmisstionRate;
                            tPs.Emit(iEmisstionRate);
                        }

                        // Rate-based emission is set to zero, so the explicit Emit calls are the
                        // only source of bubbles.
                        tEm.rate = new ParticleSystem.MinMaxCurve(0);
                        tPs.Play();
                        QiPaoXiuZhengDG(tPs, tLabObjChem);
                        #endregion
                    }
                    else
                    {
                        // With 0.1 or less liquid volume, existing bubbles are removed at once,
                        // not left to drift.
                        tPs.Stop();
                        tPs.Clear();
                    }
                }
                else if (logicDaoGuan.labObj1 == null)
                {
                    // When the entry has no object on this side, the emitter is stopped and
                    // cleared. A non-chemistry object whose name does not start with ShuiCao is
                    // left alone.
                    tPs.Stop();
                    tPs.Clear();
                }
                else if (logicDaoGuan.labObj1.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        tPs.Pause();
                    }
                    else
                    {
                        #region 处理水槽中气泡的发射
                        tQiPaoCount = labObj.floatDates[0];
                        if (logicDaoGuan.daoGuan1LinkNO != 1)
                        {
                            tQiPaoCount = labObj.floatDates[1];
                        }

                        // Same emission steps as the container case, but scaled only by
                        // environment temperature over standard temperature, with no pressure
                        // term.
                        tQiPaoCount *= Lab3D.environmentT / Lab3D.standardT;

                        tQiPaoMinSpeed = 0.06544985f;

                        tQiPaoCount2 = tQiPaoCount / tQiPaoMinSpeed;
                        iEmisstionRate = (int)tQiPaoCount2;

                        if (tQiPaoCount2 > 1)
                        {
                            if (logicDaoGuan.daoGuan1LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }

                            if (iEmisstionRate > 6)
                            {
                                iEmisstionRate = 6;
                            }
                            Math3D.intVar1 += iEmisstionRate;
                            tPs.Emit(iEmisstionRate);
                        }

                        tEm.rate = new ParticleSystem.MinMaxCurve(0);
                        tPs.Play();
                        QiPaoXiuZhengDGInShuiCao(tPs, logicDaoGuan.labObj1);
                        #endregion
                    }
                }
            }

            // The second end repeats the first using labObj2, isUnderLiquid2 and daoGuan2LinkNO.
            // In this branch, emitted counts are not added to Math3D.intVar1.
            if (logicDaoGuan.daoGuan2 == labObj)
            {
                tLabObjChem = logicDaoGuan.labObj2 as LabObjectChem;
                if (logicDaoGuan.daoGuan2LinkNO == 1)
                {
                    tPs = psQiPaoTypeC1;
                    tEm = emQiPaoTypeC1;
                }
                else
                {
                    tPs = psQiPaoTypeC2;
                    tEm = emQiPaoTypeC2;
                }

                if (tLabObjChem != null)
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        tPs.Pause();
                    }
                    else if (!logicDaoGuan.isUnderLiquid2)
                    {
                        tPs.Stop();
                        QiPaoXiuZhengDG(tPs, tLabObjChem);
                    }
                    else if (tLabObjChem.chemContainer.all_yeti_tiji > 0.1f)
                    {
                        #region 处理气泡的发射
                        tQiPaoCount = labObj.floatDates[0];
                        if (logicDaoGuan.daoGuan2LinkNO != 1)
                        {
                            tQiPaoCount = labObj.floatDates[1];
                        }

                        tQiPaoCount = tQiPaoCount * (tLabObjChem.chemContainer.wenduK / Lab3D.standardT) / (tLabObjChem.chemContainer.fPa / Lab3D.standardAP);

                        tQiPaoMinSpeed = 0.06544985f;

                        tQiPaoCount2 = tQiPaoCount / tQiPaoMinSpeed;
                        iEmisstionRate = (int)tQiPaoCount2;

                        if (tQiPaoCount2 > 1)
                        {
                            if (logicDaoGuan.daoGuan2LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }

                            if (iEmisstionRate > 6)
                            {
                                iEmisstionRate = 6;
                            }
                            tPs.Emit(iEmisstionRate);
                        }

                        tEm.rate = new ParticleSystem.MinMaxCurve(0);
                        tPs.Play();
                        QiPaoXiuZhengDG(tPs, tLabObjChem);
                        #endregion
                    }
                    else
                    {
                        tPs.Stop();
                        tPs.Clear();
                    }
                }
                else if (logicDaoGuan.labObj2 == null)
                {
                    tPs.Stop();
                    tPs.Clear();
                }
                else if (logicDaoGuan.labObj2.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        tPs.Pause();
                    }
                    else
                    {
                        #region 处理水槽中气泡的发射
                        tQiPaoCount = labObj.floatDates[0];
                        if (logicDaoGuan.daoGuan2LinkNO != 1)
                        {
                            tQiPaoCount = labObj.floatDates[1];
                        }

                        tQiPaoCount *= Lab3D.environmentT / Lab3D.standardT;

                        tQiPaoMinSpeed = 0.06544985f;

                        tQiPaoCount2 = tQiPaoCount / tQiPaoMinSpeed;
                        iEmisstionRate = (int)tQiPaoCount2;

                        if (tQiPaoCount2 > 1)
                        {
                            if (logicDaoGuan.daoGuan2LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (tQiPaoCount2 - iEmisstionRate) / tQiPaoCount2;
                            }

                            if (iEmisstionRate > 6)
                            {
                                iEmisstionRate = 6;
                            }
                            tPs.Emit(iEmisstionRate);
                        }

                        tEm.rate = new ParticleSystem.MinMaxCurve(0);
                        tPs.Play();
                        QiPaoXiuZhengDGInShuiCao(tPs, logicDaoGuan.labObj2);
                        #endregion
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The first time the object is dragged on the XiaHuaLiuTi layer, the X rotation limit
        // becomes INTERVAL and the minimum position is raised. After that the FREEZE check fails,
        // so this runs once.
        if (labObj.limitEXType == TRANSFORM_LIMIT.FREEZE && gameObject.layer == LayerMask.NameToLayer("XiaHuaLiuTi") && Lab3D.mouseState == MouseState.MouseDown)
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y + 0.02f, Lab3D.labScene.desktopMin.z + 0.05f);
            labObj.limitEXType = TRANSFORM_LIMIT.INTERVAL;
        }

        // With exactly one object linked to it, this object's top limit sits 0.08 below that
        // object's y. Otherwise the top limit is the desktop maximum lifted 0.005 and inset 0.05
        // in z.
        if (labObj.linkedBys.Count == 1)
        {
            LabObject otherLabObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, otherLabObj.gmeObj.transform.position.y - 0.08f, Lab3D.labScene.desktopMax.z);
        }
        else
        {
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y + 0.005f, Lab3D.labScene.desktopMax.z - 0.05f);
        }

        // While the object is being dragged, gravity is turned off, the body sleeps and its
        // velocity is zeroed, so physics does not fight the drag.
        if (gameObject.layer == LayerMask.NameToLayer("XiaHuaLiuTi") && Lab3D.mouseState == MouseState.MouseDown)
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
            // When not dragged, the stored flags are restored and the body wakes. Only vertical
            // velocity is kept, so the object can fall but not slide.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // The Cylinder is visible only while a link exists at the ToolConn13 port.
        if(Lab3D.FindLinkedByByLinkNameSW(labObj, "ToolConn13") != null)
        {
            Cylinder.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            Cylinder.GetComponent<Renderer>().enabled = false;
        }

        // Order matters: link positions are refreshed, links are resolved, the object follows its
        // parent, and then it is clamped. Link positions are refreshed again so they match the
        // clamped transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //将linkByProperty更新至其正确位置
    public void UpdateLinkByPropertys()
    {
        // The mapping of index 0 to linkByCenter1 and index 1 to linkByCenter2 relies on the order
        // of the Add calls in Awake.
        labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
    }

    /// <summary>
    /// 更新那些链接到该物体的linkTo属性的position
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Every linkTo property is placed at this object's origin, not at a separate anchor
            // point.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 根据那些链接到该物体的linkTo信息更新transform信息
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // While the object is being dragged on the XiaHuaLiuTi layer, following links is skipped
        // so the drag is not overridden.
        if(Lab3D.mouseState == MouseState.MouseDown && gameObject.layer == LayerMask.NameToLayer("XiaHuaLiuTi"))
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // A non-landscape link makes the body kinematic and snaps the object to the port
            // position plus the stored offset. If several such links exist, the last one wins.
            if (linkedTo.linkType != "landscape")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // A landscape link only copies the other object's z coordinate. It applies when the
            // object is on the XiaHuaLiuTi layer or has a single linkedTo entry, and keeps its own
            // x and y.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("XiaHuaLiuTi") || labObj.linkedTos.Count == 1)
            {
                LabObject otherLabObj = Lab3D.FindLabObjectByGuid(linkedTo.guid);
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherLabObj.gmeObj.transform.position.z);
            }
        }
    }
}
