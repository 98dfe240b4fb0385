/*
 * Drives one connecting tube in the lab scene. Two handle children mark its ends. Update
 * stretches, rotates or bends the visible shape between them and keeps links to other lab objects
 * in step. LateUpdate emits bubble particles at each end and keeps them inside the container that
 * end sits in. Awake picks a straight point-handle layout or an L-shaped cuboid layout from the
 * name prefix, and registers a LabObject, translate controls and link points in the shared Lab3D
 * lists. Start reapplies the LabObject's stored transform and runs Update once, and the
 * LabObject's vector3Dates and floatDates carry state between these phases.
 */
using UnityEngine;
using static Lab3D;

public class _DaoGuan_066_S : MonoBehaviour
{
    GameObject gmeObjMain;   //管子的主对象
    GameObject shapesH;      //横向的cube
    GameObject shapesV;      //纵向的cube
    /// <summary>
    /// Looked up by the same name prefix as shapesH; only its MeshRenderer is used, switched on or
    /// off near the end of Update.
    /// </summary>
    GameObject shapeH;
    /// <summary>
    /// Cuboid-only counterpart of shapeH; its MeshRenderer follows the same show rule.
    /// </summary>
    GameObject shapeV;
    /// <summary>
    /// End handles: their positions define the tube's ends, they carry the translate controls and
    /// link points, and the bubble emitters are moved onto their local positions at the end of
    /// every Update.
    /// </summary>
    GameObject linkToCenter1;
    GameObject linkToCenter2;
    GameObject cylinder1; //现实圆柱体组件
    GameObject cylinder2;
    GameObject sphere1; //现实球体组件
    GameObject sphere2;
    /// <summary>
    /// Corner piece of the cuboid layout, turned by the quadrant of dx and dy in Update; it is not
    /// looked up for point-handle tubes.
    /// </summary>
    GameObject sphereHalf;

    #region cuizi
    /// <summary>
    /// Bubble emitters, one per end; a chemistry link picks one by its LinkNO, where 1 gives the
    /// first and any other value the second.
    /// </summary>
    GameObject gmeParticleQiPaoTypeC1;
    GameObject gmeParticleQiPaoTypeC2;

    ParticleSystem psQiPaoTypeC1;
    ParticleSystem psQiPaoTypeC2;

    /// <summary>
    /// Cached emission modules; LateUpdate sets their rate to zero so bubbles come only from
    /// explicit Emit calls.
    /// </summary>
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    ParticleSystem.EmissionModule emQiPaoTypeC2;
    #endregion

    /// <summary>
    /// The record this component registers in Lab3D.labObjs; its link lists, limits and data lists
    /// are read and written by shared Lab3D code as well as here.
    /// </summary>
    LabObject labObj;
    /// <summary>
    /// Layout selector set in Awake from the name prefix, either "PointHandle" or "Cuboid"; it
    /// stays null for names that match neither, and then every layout branch below is skipped.
    /// </summary>
    string mlType;
    /// <summary>
    /// True only for the "PL管" prefix; Awake then places the handles at ±0.05 on local y, and Start
    /// uses a 0.05 minimum height instead of 0.005.
    /// </summary>
    bool isHV;
    /// <summary>
    /// Forces one recentering pass in the point-handle layout; it is cleared at the end of every
    /// Update, so after Start's explicit Update call it is already false.
    /// </summary>
    bool isFirstUpdate;

    /// <summary>
    /// Builds the component's state once. It caches the children, renames the object with a running
    /// counter and registers two translate controls in Lab3D.tranCtrls. It then fills and registers
    /// the LabObject with limits, two link-by points, three link-to entries and the initial data
    /// slots. Later methods index these lists by position, so the order of the Add calls here must
    /// be kept.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.TranslateControl tranCtrl;
        Lab3D.LinkByProperty linkByProperty;
        Lab3D.LinkToProperty linkToProperty;

        isHV = false;
        isFirstUpdate = true;
        gmeObjMain = gameObject;

        // The emission modules are cached once here; LateUpdate changes the rate through these
        // copies.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "qipao1");
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;
        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "qipao2");
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        // The prefix is replaced by the same prefix plus Lab3D.ObjNameNO, which is then
        // incremented. For example, with the counter at 7 the object becomes "P管7" and the counter
        // becomes 8, so later prefix tests on the name still match.
        if (gmeObjMain.name.StartsWith("PL管"))
        {
            mlType = "PointHandle";
            gmeObjMain.name = "PL管" + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
            isHV = true;
        }
        else if (gmeObjMain.name.StartsWith("P管"))
        {
            mlType = "PointHandle";
            gmeObjMain.name = "P管" + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
        }
        else if (gmeObjMain.name.StartsWith("一出变多出水口"))
        {
            Debug.LogError("未添加游戏对象的LabObject唯一识别码");
        }
        else if (gmeObjMain.name.StartsWith("Gys_jur76"))
        {
            // The cuboid layout has a horizontal shape, a vertical shape and the corner piece.
            mlType = "Cuboid";
            gmeObjMain.name = "管子护盾" + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Horizontal");
            shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Vertical");
            shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Shape_Vertical");
            sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sphere_Half");
        }

        // The handle lookups are shared by all layouts and must succeed, because every other
        // method uses both handles.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter1");
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter2");
        // For the PL管 variant, the handles are reset to 0.05 above and below the centre and turned
        // −90° about z. The object's own scale is forced to 1 so these local offsets are not
        // scaled by it.
        if (isHV)
        {
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            linkToCenter1.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            linkToCenter1.transform.Rotate(0f, 0f, -90f);
            linkToCenter2.transform.localPosition = new Vector3(0f, -0.05f, 0f);
            linkToCenter2.transform.Rotate(0f, 0f, -90f);
        }
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder1");
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cylinder2");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sphere1");
        sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sphere2");

        // Translate control for the first handle: type 1, with no min/max check. Point handles
        // move along the local y line from −1 to 1. In the cuboid layout the first handle moves
        // along x instead, matching its (dx, 0, 0) offset in Update.
        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter1;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.position = new Vector3(0f, 0f, 0f);
        if (mlType == "PointHandle")
        {
            tranCtrl.lineBegin = new Vector3(0f, -1f, 0f);
            tranCtrl.lineEnd = new Vector3(0f, 1f, 0f);
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
        }
        else if (mlType == "LinkByProperty")
        {
            Debug.LogError("未添加游戏对象的LabObject唯一识别码");
        }
        else if (mlType == "Cuboid")
        {
            tranCtrl.lineBegin = new Vector3(-1f, 0f, 0f);
            tranCtrl.lineEnd = new Vector3(1f, 0f, 0f);
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
        }
        // Added to the global list; Update later finds these controls by handle object through
        // FindTCByGameObject and switches their type to 2 while the body is attached.
        Lab3D.tranCtrls.Add(tranCtrl);

        // Second handle's control; in both layouts it moves along local y, matching the cuboid's
        // (0, dy, 0) offset.
        tranCtrl = new Lab3D.TranslateControl();
        tranCtrl.gameObject = linkToCenter2;
        tranCtrl.type = 1;
        tranCtrl.isCheckMinMax = false;
        tranCtrl.position = new Vector3(0f, 0f, 0f);
        if (mlType == "PointHandle")
        {
            tranCtrl.lineBegin = new Vector3(0f, -1f, 0f);
            tranCtrl.lineEnd = new Vector3(0f, 1f, 0f);
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
        }
        else if (mlType == "LinkByProperty")
        {
            Debug.LogError("未添加游戏对象的LabObject唯一识别码");
        }
        else if (mlType == "Cuboid")
        {
            tranCtrl.lineBegin = new Vector3(0f, -1f, 0f);
            tranCtrl.lineEnd = new Vector3(0f, 1f, 0f);
            tranCtrl.rotate = new Vector3(90f, 0f, 0f);
        }
        Lab3D.tranCtrls.Add(tranCtrl);

        // The LabObject describes the tube to the shared Lab3D code. The name and prefab key are
        // fixed here, and the PL管 variant gets its own prefab key because the renamed object still
        // starts with that prefix.
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        if (mlType == "PointHandle")
        {
            if (gmeObjMain.name.StartsWith("PL管"))
            {
                labObj.prefabName = "JianZu_024_S";
            }
            else
            {
                labObj.prefabName = "DaoGuan_066_S";
            }
        }
        else if (mlType == "Cuboid")
        {
            labObj.prefabName = "GuanDaoShuiCao_0101_S";
        }
        labObj.type = "DaoGuan";
        // The initial transform captured here is what Start writes back.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0f;
        labObj.limitPXType = ConstLimit.LIMIT_NONE;
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;
        // The allowed position box is the desktop bounds shrunk by 0.03 on x and z, with the floor
        // raised by 0.005 and no reduction at the top. For example, desktopMin.x = −0.5 gives a
        // minimum x of −0.47.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        // Rotation is free only about x. The y and z Euler angles and all three velocity
        // components are fixed, with zero as the fixed value.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // Link-by point 0 belongs to the first handle and takes at most one attachment, with a
        // range of ±0.01 in x and y and ±0.0001 in z; UpdateLinkByPropertys keeps index 0 on
        // handle 1 and index 1 on handle 2.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "LinkByProperty";
        linkByProperty.linkNameSW = "LinkToCenter1";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Link-by point 1, with the same limits, belongs to the second handle.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "LinkByProperty";
        linkByProperty.linkNameSW = "LinkToCenter2";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Link-to entry 0 is the body link named "DaoGuan": fixed on x and z, sliding on y. In the
        // cuboid layout its y range starts at 0 to 0.03. Update later rewrites rangeMin, rangeMax
        // and their underscored copies together.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LinkToProperty";
        linkToProperty.linkNameSW = "DaoGuan";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        if (mlType == "Cuboid")
        {
            linkToProperty.rangeMin.y = 0f;
            linkToProperty.rangeMax.y = 0.03f;
            linkToProperty._rangeMin.y = 0f;
            linkToProperty._rangeMax.y = 0.03f;
        }
        linkToProperty.rangeMin.z = 0f;
        // isStrong is set only on this body link.
        linkToProperty.isStrong = true;
        labObj.linkToPropertys.Add(linkToProperty);

        // Link-to entries 1 and 2 let each handle attach to another object's link point of the
        // same name, fixed on every axis; UpdateLinkToPropertys keeps their positions on the
        // handles and switches them off when needed.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LinkByProperty";
        linkToProperty.linkNameSW = "LinkToCenter1";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "LinkByProperty";
        linkToProperty.linkNameSW = "LinkToCenter2";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);

        // After AddTCBoxA, data slots are appended. There is one int and four floats; the first
        // two floats are per-end volume stores that LateUpdate turns into bubbles. The handle
        // local positions go to vector3Dates 0 and 1, and cuboid layouts add the two shape scales
        // at 2 and 3.
        Lab3D.AddTCBoxA(labObj, "DaoGuan");
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);
        if (mlType == "Cuboid")
        {
            labObj.vector3Dates.Add(shapesH.transform.localScale);
            labObj.vector3Dates.Add(shapesV.transform.localScale);
        }
        // The LabObject is registered only after all of its lists are filled.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Runs after every Update. It first saves the handle positions, and the cuboid shape scales,
    /// into the LabObject so Start can restore them, then sets the bubble start speed from the
    /// tube's tilt. Finally, for every chemistry link that names this tube on either side, it turns
    /// the volume stored for that end into emitted bubbles and keeps them inside the linked object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;
        if (mlType == "Cuboid")
        {
            labObj.vector3Dates[2] = shapesH.transform.localScale;
            labObj.vector3Dates[3] = shapesV.transform.localScale;
        }
        // The start speed follows the sine of the direction between the two emitters in the x-y
        // plane. For an angle of π/2 the speed is −0.05, and for an angle of 0 it is 0.
        float angle = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(angle);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(angle);

        // Each link entry pairs up to two tubes with objects. One entry can match this tube as
        // daoGuan1, as daoGuan2 or as both, and each side is handled on its own.
        foreach (ChemCommon.LogicDaoGuan daoGuanChem in ChemCommon.logicDaoGuans) // 所有管道对象
        {
            if (daoGuanChem.daoGuan1 == labObj)
            {
                LabObjectChem chem1 = daoGuanChem.labObj1 as LabObjectChem;
                ParticleSystem ps;
                ParticleSystem.EmissionModule emission;
                // LinkNO 1 selects the first emitter; any other value selects the second.
                if (daoGuanChem.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    emission = emQiPaoTypeC1;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    emission = emQiPaoTypeC2;
                }

                // Chemistry containers: bubbles are paused outside edit station 1. New bubbles
                // come only while the end is under liquid and the container holds more than 0.1 of
                // liquid volume. With too little liquid the bubbles are cleared, and out of the
                // liquid no new ones come while existing ones finish.
                if (chem1 != null)
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else if (daoGuanChem.isUnderLiquid1)
                    {
                        if (chem1.chemContainer.all_yeti_tiji > 0.1f)
                        {
                            // The stored volume is scaled by temperature over standard temperature
                            // and divided by pressure over standard pressure. For example, 0.2
                            // stored at standard conditions gives bubbles = 0.2 / 0.06544985 ≈
                            // 3.056, so 3 bubbles are emitted and 0.2 × 0.056 / 3.056 ≈ 0.0037
                            // stays stored.
                            float volume = daoGuanChem.daoGuan1LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                            volume = volume * (chem1.chemContainer.wenduK / Lab3D.standardT) / (chem1.chemContainer.fPa / Lab3D.standardAP);
                            float bubbleVolume = 0.06544985f;
                            float bubbles = volume / bubbleVolume;
                            int bubbleCount = (int)bubbles;
                            // Nothing is emitted at one bubble or less, so the stored volume keeps
                            // building up across frames until it is worth more than one.
                            if (bubbles > 1f)
                            {
                                if (daoGuanChem.daoGuan1LinkNO == 1)
                                {
                                    // Only the fractional part is kept, scaled back into stored
                                    // units; the whole bubbles leave the store even when the cap
                                    // below emits fewer of them.
                                    labObj.floatDates[0] = labObj.floatDates[0] * (bubbles - bubbleCount) / bubbles;
                                }
                                else
                                {
                                    labObj.floatDates[1] = labObj.floatDates[1] * (bubbles - bubbleCount) / bubbles;
                                }
                                // At most six bubbles leave one end per frame; for example, 10.4
                                // bubbles emits six and keeps only the 0.4 share.
                                if (bubbleCount > 6)
                                {
                                    bubbleCount = 6;
                                }
                                // Counts emitted on this side are also added to the shared
                                // Math3D.intVar1 total.
                                Math3D.intVar1 += bubbleCount;
                                ps.Emit(bubbleCount);
                            }
                            // A zero rate keeps the system playing, so existing bubbles keep
                            // moving, while only Emit creates new ones.
                            emission.rate = new ParticleSystem.MinMaxCurve(0f);
                            ps.Play();
                            // Every frame, after emission, live bubbles are pushed back inside the
                            // container's profile.
                            QiPaoXiuZhengDG(ps, chem1);
                        }
                        else
                        {
                            // Too little liquid: bubbles are stopped and removed at once.
                            ps.Stop();
                            ps.Clear();
                        }
                    }
                    else
                    {
                        // Stop halts only emission; existing bubbles are still kept inside until
                        // they expire.
                        ps.Stop();
                        QiPaoXiuZhengDG(ps, chem1);
                    }
                }
                else if (daoGuanChem.labObj1 != null)
                {
                    // Other linked objects produce bubbles only when their name starts with
                    // "ShuiCao". They use the same arithmetic, but scaled by environment
                    // temperature alone with no pressure term. Objects with other names leave the
                    // emitter untouched.
                    if (daoGuanChem.labObj1.name.StartsWith("ShuiCao"))
                    {
                        if (Lab3D.iEditStation != 1)
                        {
                            ps.Pause();
                        }
                        else
                        {
                            float volume = daoGuanChem.daoGuan1LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                            // If environmentT equals standardT the volume is unchanged; a higher
                            // environment temperature gives proportionally more bubbles from the
                            // same stored volume.
                            volume *= Lab3D.environmentT / Lab3D.standardT;
                            float bubbleVolume = 0.06544985f;
                            float bubbles = volume / bubbleVolume;
                            int bubbleCount = (int)bubbles;
                            if (bubbles > 1f)
                            {
                                if (daoGuanChem.daoGuan1LinkNO == 1)
                                {
                                    labObj.floatDates[0] = labObj.floatDates[0] * (bubbles - bubbleCount) / bubbles;
                                }
                                else
                                {
                                    labObj.floatDates[1] = labObj.floatDates[1] * (bubbles - bubbleCount) / bubbles;
                                }
                                if (bubbleCount > 6)
                                {
                                    bubbleCount = 6;
                                }
                                Math3D.intVar1 += bubbleCount;
                                ps.Emit(bubbleCount);
                            }
                            emission.rate = new ParticleSystem.MinMaxCurve(0f);
                            ps.Play();
                            // The ShuiCao variant keeps bubbles inside a fixed box instead of a
                            // container profile.
                            QiPaoXiuZhengDGInShuiCao(ps, daoGuanChem.labObj1);
                        }
                    }
                }
                else
                {
                    // No linked object on this side: the emitter is stopped and cleared.
                    ps.Stop();
                    ps.Clear();
                }
            }

            // The second side of the entry mirrors the first, using labObj2, isUnderLiquid2 and
            // daoGuan2LinkNO; entries that do not name this tube as daoGuan2 end here.
            if (daoGuanChem.daoGuan2 != labObj)
            {
                continue;
            }
            LabObjectChem chem2 = daoGuanChem.labObj2 as LabObjectChem;
            ParticleSystem ps2;
            ParticleSystem.EmissionModule emission2;
            if (daoGuanChem.daoGuan2LinkNO == 1)
            {
                ps2 = psQiPaoTypeC1;
                emission2 = emQiPaoTypeC1;
            }
            else
            {
                ps2 = psQiPaoTypeC2;
                emission2 = emQiPaoTypeC2;
            }

            if (chem2 != null)
            {
                if (Lab3D.iEditStation != 1)
                {
                    ps2.Pause();
                }
                else if (daoGuanChem.isUnderLiquid2)
                {
                    if (chem2.chemContainer.all_yeti_tiji > 0.1f)
                    {
                        // Same conversion, cap of six and remainder bookkeeping as the first side,
                        // applied to the store picked by daoGuan2LinkNO.
                        float volume = daoGuanChem.daoGuan2LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                        volume = volume * (chem2.chemContainer.wenduK / Lab3D.standardT) / (chem2.chemContainer.fPa / Lab3D.standardAP);
                        float bubbleVolume = 0.06544985f;
                        float bubbles = volume / bubbleVolume;
                        int bubbleCount = (int)bubbles;
                        if (bubbles > 1f)
                        {
                            if (daoGuanChem.daoGuan2LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (bubbles - bubbleCount) / bubbles;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (bubbles - bubbleCount) / bubbles;
                            }
                            if (bubbleCount > 6)
                            {
                                bubbleCount = 6;
                            }
                            ps2.Emit(bubbleCount);
                        }
                        emission2.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps2.Play();
                        QiPaoXiuZhengDG(ps2, chem2);
                    }
                    else
                    {
                        ps2.Stop();
                        ps2.Clear();
                    }
                }
                else
                {
                    ps2.Stop();
                    QiPaoXiuZhengDG(ps2, chem2);
                }
            }
            else if (daoGuanChem.labObj2 != null)
            {
                if (daoGuanChem.labObj2.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        ps2.Pause();
                    }
                    else
                    {
                        float volume = daoGuanChem.daoGuan2LinkNO == 1 ? labObj.floatDates[0] : labObj.floatDates[1];
                        volume *= Lab3D.environmentT / Lab3D.standardT;
                        float bubbleVolume = 0.06544985f;
                        float bubbles = volume / bubbleVolume;
                        int bubbleCount = (int)bubbles;
                        if (bubbles > 1f)
                        {
                            if (daoGuanChem.daoGuan2LinkNO == 1)
                            {
                                labObj.floatDates[0] = labObj.floatDates[0] * (bubbles - bubbleCount) / bubbles;
                            }
                            else
                            {
                                labObj.floatDates[1] = labObj.floatDates[1] * (bubbles - bubbleCount) / bubbles;
                            }
                            if (bubbleCount > 6)
                            {
                                bubbleCount = 6;
                            }
                            ps2.Emit(bubbleCount);
                        }
                        emission2.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps2.Play();
                        QiPaoXiuZhengDGInShuiCao(ps2, daoGuanChem.labObj2);
                    }
                }
            }
            else
            {
                ps2.Stop();
                ps2.Clear();
            }
        }
    }

    /// <summary>
    /// Restores the saved transform, handle positions and cuboid shape scales from the LabObject,
    /// and applies the rigidbody flags when the object is marked as a rigidbody. It then lifts the
    /// object to a minimum height, applies Lab3D's position and velocity limits and runs Update
    /// once, so geometry and links are laid out before the first frame.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // The rotation is rebuilt from identity plus the stored Euler angles.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];
        if (mlType == "Cuboid")
        {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }
        // Only when the LabObject is marked as a rigidbody; a Rigidbody component must then exist
        // on the object.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // The minimum height is 0.05 for the PL管 variant, matching its ±0.05 handle offsets, and
        // 0.005 otherwise; for example, y = 0.002 becomes 0.005.
        if (isHV)
        {
            if (transform.position.y < 0.05f)
            {
                transform.position = new Vector3(transform.position.x, 0.05f, transform.position.z);
            }
        }
        else
        {
            if (transform.position.y < 0.005f)
            {
                transform.position = new Vector3(transform.position.x, 0.005f, transform.position.z);
            }
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Link points are moved onto the restored handles before Update uses them.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // This extra Update runs while isFirstUpdate is still true, so the point-handle
        // recentering happens here; the regular Update of the first frame then sees it as false.
        Update();
    }

    /// <summary>
    /// Per-frame layout and link resolution. First the rigidbody state follows the mouse and layer
    /// state. Then the layout branch keeps the handles above the floor, derives the visible shape
    /// from the handle positions and recentres the object. After that, renderers are switched by
    /// link state, links are resolved, and the emitters are moved onto the handles last.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        // While the main object is on the 地面 layer and the mouse is down, physics is paused with
        // zero velocity. Otherwise the stored gravity and kinematic flags return and only the
        // vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // A cuboid turned within 3° of 90° about x, with any of its parts on the 地面 layer, gets
        // its x rotation locked and is raised by 0.03 on every such frame.
        if (mlType == "Cuboid" && Mathf.Abs(labObj.gmeObj.transform.eulerAngles.x - 90f) < 3f)
        {
            if (gameObject.layer == LayerMask.NameToLayer("地面")
                || linkToCenter1.layer == LayerMask.NameToLayer("地面")
                || linkToCenter2.layer == LayerMask.NameToLayer("地面"))
            {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                gmeObjMain.transform.position += new Vector3(0f, 0.03f, 0f);
            }
        }

        if (mlType == "PointHandle")
        {
            // While the body is attached through its "LinkToProperty" link, both handle translate
            // controls switch to type 2.
            if (Lab3D.FindLinkedToByType(labObj, "LinkToProperty") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }

            // Only one floor rule applies per frame. A handle on the 地面 layer below 0.005 while
            // the mouse is down is raised to 0.005. Otherwise, if the whole object is on that
            // layer with an end at or below 0.005, the object is lifted so its lower end sits at
            // 0.005; ends at 0.001 and 0.02 lift it by 0.004.
            if (linkToCenter1.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if ((linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f)
                && gmeObjMain.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown)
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

            // The tube length is the handle distance, never less than 0.03.
            float distance = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (distance < 0.03f)
            {
                distance = 0.03f;
            }
            // The angle of the line from handle 2 to handle 1 in the x-y plane, converted to
            // degrees at 57.295776 per radian.
            float angleRad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            float angle = 57.295776f * angleRad;

            // Within 1.5° of 0, 90, 180, 270 or 360, the angle snaps and the free handle takes the
            // other handle's y (horizontal) or x (vertical). If handle 1 is attached and handle 2
            // is not, handle 2 moves; if handle 1 is free, handle 1 moves; if both are attached
            // nothing snaps. For example, 88.9° becomes 90°.
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") != null)
            {
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") == null)
                {
                    if (Mathf.Abs(angle - 0f) < 1.5f)
                    {
                        angle = 0f;
                        linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                    }
                    else if (Mathf.Abs(angle - 90f) < 1.5f)
                    {
                        angle = 90f;
                        linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter2.transform.position.z);
                    }
                    else if (Mathf.Abs(angle - 180f) < 1.5f)
                    {
                        angle = 180f;
                        linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                    }
                    else if (Mathf.Abs(angle - 270f) < 1.5f)
                    {
                        angle = 270f;
                        linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter2.transform.position.z);
                    }
                    else if (Mathf.Abs(angle - 360f) < 1.5f)
                    {
                        // 360 folds to 0 so the rotation and recentering below see one range.
                        angle = 0f;
                        linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter2.transform.position.z);
                    }
                }
            }
            else
            {
                if (Mathf.Abs(angle - 0f) < 1.5f)
                {
                    angle = 0f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(angle - 90f) < 1.5f)
                {
                    angle = 90f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(angle - 180f) < 1.5f)
                {
                    angle = 180f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(angle - 270f) < 1.5f)
                {
                    angle = 270f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x, linkToCenter1.transform.position.y, linkToCenter1.transform.position.z);
                }
                else if (Mathf.Abs(angle - 360f) < 1.5f)
                {
                    angle = 0f;
                    linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, linkToCenter2.transform.position.y, linkToCenter1.transform.position.z);
                }
            }
            // Radians are recomputed from the possibly snapped angle for the repositioning below.
            angleRad = angle / 180f * Mathf.PI;

            // The horizontal shape is scaled to 100 times the length, so 0.12 gives an x scale of
            // 12, and is rotated about z by the angle starting from identity.
            shapesH.transform.localScale = new Vector3(distance * 100f, 1f, 1f);
            shapesH.transform.rotation = Quaternion.identity;
            shapesH.transform.Rotate(0f, 0f, angle);

            // A handle on the 地面 layer while the mouse is down is put back on the circle of the
            // clamped length around the other handle, at the snapped angle. This way the length
            // never drops below 0.03 and snapped directions hold.
            if (linkToCenter1.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown
                && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkTo1") == null)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + distance * Mathf.Cos(angleRad), linkToCenter2.transform.position.y + distance * Mathf.Sin(angleRad), linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown
                && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToOther") == null)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - distance * Mathf.Cos(angleRad), linkToCenter1.transform.position.y - distance * Mathf.Sin(angleRad), linkToCenter2.transform.position.z);
            }
            // The shape sits at the midpoint of the handles in x and y and at handle 2's z.
            shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2f,
                (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2f,
                linkToCenter2.transform.position.z);

            // Recentering runs on the first pass or when the shape has drifted more than 1e-5 from
            // the object's origin. The handles are shifted back by the drift and the object is
            // moved forward by it. The handles' z is flattened to 0 and they are turned to angle −
            // 90°. Attachments on the body link are shifted so they keep their place on the tube.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 1e-05 || Mathf.Abs(shapesH.transform.localPosition.y) > 1e-05)
            {
                Vector3 offset = shapesH.transform.localPosition;
                linkToCenter1.transform.localPosition -= offset;
                linkToCenter2.transform.localPosition -= offset;
                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0f, 0f, angle - 90f);
                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0f, 0f, angle - 90f);
                gmeObjMain.transform.position += offset;
                shapesH.transform.localPosition = Vector3.zero;
                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0f);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0f);
                for (int f = 0; f < labObj.linkedTos.Count; f++)
                {
                    if (labObj.linkedTos[f].linkToProperty.linkType == "LinkToProperty")
                    {
                        labObj.linkedTos[f].relativePosition += offset;
                    }
                }
            }

            // Only a vertical tube, with the handles' x equal within 1e-5, keeps the body link
            // enabled. Its y range spans from the lower handle's local y to the upper one's, so
            // attachments slide along the tube; any other direction switches the link off.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 1e-05)
            {
                Lab3D.LinkToProperty linkToProperty = Lab3D.FindLinkedToPropertyByType(labObj, "LinkToProperty");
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
                Lab3D.FindLinkedToPropertyByType(labObj, "LinkToProperty").isEnable = false;
            }
        }
        else if (mlType == "Cuboid")
        {
            // Cuboid layout: the object's origin is the corner, handle 1 is offset by dx along x
            // and handle 2 by dy along y, and the two shapes are scaled to 100 times those
            // offsets.
            float dx = 0f;
            float dy = 0f;
            // Handle 2's control is type 2 while the body is attached and back to type 1
            // otherwise.
            if (Lab3D.FindLinkedToByType(labObj, "LinkToProperty") != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            // Same floor rules as the point-handle layout, but without the mouse state or the main
            // object's layer.
            if (linkToCenter1.layer == LayerMask.NameToLayer("地面") && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("地面") && linkToCenter2.transform.position.y < 0.005f)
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

            // World positions are saved so the handles can be put back after the origin moves.
            Vector3 position1 = linkToCenter1.transform.position;
            Vector3 position2 = linkToCenter2.transform.position;
            // With handle 1 on the 地面 layer and the mouse down, dx = x1 − x2 and dy = y2 − y1,
            // each at least 0.03 in size with its sign kept (exactly 0 becomes −0.03). Handle 1 at
            // (0.10, 0.02) and handle 2 at (0, 0.12) give dx = dy = 0.10, shape scales of 10 and
            // 10, an origin y of 0.02, and local offsets (0.10, 0, 0) and (0, 0.10, 0).
            if (linkToCenter1.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown)
            {
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(dx) < 0.03f)
                {
                    dx = dx > 0f ? 0.03f : -0.03f;
                }
                shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                // With a short vertical arm, the origin's y becomes handle 2's y minus the clamped
                // dy, and both handles return to their saved world positions.
                if (Mathf.Abs(dy) < 0.03f)
                {
                    dy = dy > 0f ? 0.03f : -0.03f;
                    shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - dy, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = position1;
                    linkToCenter2.transform.position = position2;
                }
                else
                {
                    shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                    Vector3 mainPosition = gmeObjMain.transform.position;
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(dx, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, dy, 0f);
                    // Attachments on the body link are shifted by the origin's move so they stay
                    // in place.
                    for (int n = 0; n < labObj.linkedTos.Count; n++)
                    {
                        if (labObj.linkedTos[n].linkToProperty.linkType == "LinkToProperty")
                        {
                            labObj.linkedTos[n].relativePosition += gmeObjMain.transform.position - mainPosition;
                        }
                    }
                }
            }
            else if (linkToCenter2.layer == LayerMask.NameToLayer("地面"))
            {
                // With handle 2 on the 地面 layer, dy is clamped first. A short horizontal arm puts
                // the origin at (x1 − dx, y1) and restores the handles; otherwise the origin takes
                // handle 2's x.
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(dy) < 0.03f)
                {
                    dy = dy > 0f ? 0.03f : -0.03f;
                }
                shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                if (Mathf.Abs(dx) < 0.03f)
                {
                    dx = dx > 0f ? 0.03f : -0.03f;
                    shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - dx, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = position1;
                    linkToCenter2.transform.position = position2;
                }
                else
                {
                    shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(dx, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, dy, 0f);
                }
            }
            else
            {
                // Otherwise the handles are rebuilt from the shape scales, so an x scale of 10
                // puts handle 1 at local (0.10, 0, 0); dx and dy keep the world differences for
                // the corner below.
                dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100f, 0f, 0f);
                linkToCenter2.transform.localPosition = new Vector3(0f, shapesV.transform.localScale.y / 100f, 0f);
            }

            // The body link's y range runs along the vertical arm from the corner: a scale of −10
            // gives 0 to 0.1, and a scale of 10 gives −0.1 to 0.
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "LinkToProperty")
                {
                    continue;
                }
                if (shapesV.transform.localScale.y < 0f)
                {
                    linkToProperty.rangeMin.y = 0f;
                    linkToProperty.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                    linkToProperty._rangeMin.y = 0f;
                    linkToProperty._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                }
                else
                {
                    linkToProperty.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    linkToProperty.rangeMax.y = 0f;
                    linkToProperty._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    linkToProperty._rangeMax.y = 0f;
                }
            }

            // The corner piece is turned by the quadrant of dx and dy; if either is exactly 0 its
            // rotation is left as it was.
            if (dx > 0f && dy < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(-90f, 0f, 0f);
            }
            else if (dx > 0f && dy > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 0f, 0f);
            }
            else if (dx < 0f && dy < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(0f, 90f, -90f);
            }
            else if (dx < 0f && dy > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 180f, 0f);
            }
        }

        // End caps show while that handle is attached through its own link-to entry; the cylinder
        // alone also shows while another object is linked to that handle.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") != null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkToCenter1") != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkToCenter2") != null)
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // Cuboid end cylinders sit at ±0.667 local y, chosen by the sign of each handle's offset.
        if (mlType == "Cuboid")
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

        // Shape meshes are drawn only when Lab3D.isAlwaysShowShadow is set or the tube is on the
        // 地面 layer.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("地面"))
        {
            if (mlType == "PointHandle")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else if (mlType == "Cuboid")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        else
        {
            if (mlType == "PointHandle")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            }
            else if (mlType == "Cuboid")
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
                shapeV.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        // Link points must match the handles before Lab3D.UpdateLinkTos runs.
        // UpdateTransFormForLink then moves parts onto their anchors and the limits are applied.
        // The points are refreshed again so other objects see the corrected positions in the same
        // frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The emitters follow the handles' local positions so bubbles start at the tube ends.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;
        isFirstUpdate = false;
    }

    /// <summary>
    /// Keeps bubbles inside a container described by labRongQi. Each particle is converted into the
    /// container's local frame and pushed 0.01 × deltaTime further out horizontally from the
    /// emitter. It is then removed past the cut plane, held at the end height, or held against a
    /// side wall whose radius is interpolated from HRStep rows of height (column 0) and radius
    /// (column 1). All limits keep a 0.0025 margin.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabObj)
    {
        // The emitter's position in the container frame is the centre of the outward drift.
        Vector3 psPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);

        // With isDaoZhi set, a flat cut plane at cutPlanePosition.y removes bubbles below it, and
        // the last HRStep height is the ceiling. Otherwise, a plane tilted by oldTalmeRelDeg
        // removes bubbles above it, and the first HRStep height is the floor.
        if (otherLabObj.labRongQi.isDaoZhi)
        {
            for (int w = 0; w < count; w++)
            {
                Vector3 local = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[w].position);
                float y = local.y;
                float x = local.x;
                float z = local.z;
                float radius = 0f;
                float offset = 0.0025f;
                float dx = x - psPosition.x;
                float dz = z - psPosition.z;
                float distance = Mathf.Sqrt(dx * dx + dz * dz);
                float angle = Math3D.XYToRad(dx, dz);
                distance += 0.01f * Time.deltaTime;
                x = psPosition.x + distance * Mathf.Cos(angle);
                z = psPosition.z + distance * Mathf.Sin(angle);
                bool handled = false;

                if (y - offset < otherLabObj.labRongQi.cutPlanePosition.y)
                {
                    // Removal: the particle is moved far away and given zero remaining lifetime,
                    // so the system drops it.
                    particles[w].position = new Vector3(0f, 1000f, 0f);
                    particles[w].remainingLifetime = 0f;
                    handled = true;
                }
                else if (y + offset > otherLabObj.labRongQi.HRStep[otherLabObj.labRongQi.HRCount - 1, 0])
                {
                    // Past the last row's height, the bubble is held 0.0025 below it, with its
                    // horizontal distance from the axis clamped to the first row's radius minus
                    // the margin and its vertical speed zeroed.
                    float distanceToAxis = Mathf.Sqrt(x * x + z * z);
                    float axisAngle = Math3D.XYToRad(x, z);
                    radius = otherLabObj.labRongQi.HRStep[0, 1] - offset;
                    Vector3 target;
                    if (distanceToAxis > radius)
                    {
                        target = new Vector3(radius * Mathf.Cos(axisAngle), otherLabObj.labRongQi.HRStep[otherLabObj.labRongQi.HRCount - 1, 0] - offset, radius * Mathf.Sin(axisAngle));
                    }
                    else
                    {
                        target = new Vector3(x, otherLabObj.labRongQi.HRStep[otherLabObj.labRongQi.HRCount - 1, 0] - offset, z);
                    }
                    particles[w].position = otherLabObj.gmeObj.transform.TransformPoint(target);
                    handled = true;
                    particles[w].velocity = new Vector3(particles[w].velocity.x, 0f, particles[w].velocity.z);
                }
                else
                {
                    float distanceToAxis = Mathf.Sqrt(x * x + z * z);
                    float axisAngle = Math3D.XYToRad(x, z);
                    // Between rows k and k+1 the wall radius is linear in height, less the margin.
                    // Rows (0, 0.03) and (0.1, 0.02) at y = 0.05 give 0.03 + 0.5 × (−0.01) −
                    // 0.0025 = 0.0225, and a bubble farther out is placed on that radius at its
                    // own angle.
                    for (int k = 0; k < otherLabObj.labRongQi.HRCount - 1; k++)
                    {
                        if (y >= otherLabObj.labRongQi.HRStep[k, 0] && y < otherLabObj.labRongQi.HRStep[k + 1, 0])
                        {
                            radius = otherLabObj.labRongQi.HRStep[k, 1] + (1f - (otherLabObj.labRongQi.HRStep[k + 1, 0] - y) / (otherLabObj.labRongQi.HRStep[k + 1, 0] - otherLabObj.labRongQi.HRStep[k, 0])) * (otherLabObj.labRongQi.HRStep[k + 1, 1] - otherLabObj.labRongQi.HRStep[k, 1]) - offset;
                            if (distanceToAxis > radius)
                            {
                                particles[w].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(radius * Mathf.Cos(axisAngle), y, radius * Mathf.Sin(axisAngle)));
                                handled = true;
                            }
                            break;
                        }
                    }
                }

                // Bubbles that match no rule, either inside the wall or at a height that no pair
                // of rows brackets, simply take the drifted position.
                if (!handled)
                {
                    particles[w].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        else
        {
            // oldTalmeRelDeg is turned into radians so the removal plane tilts with the container.
            float tilt = otherLabObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
            // Same per-particle steps as above, with the tilted plane test and a floor instead of
            // a ceiling.
            for (int f = 0; f < count; f++)
            {
                Vector3 local = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[f].position);
                float y = local.y;
                float x = local.x;
                float z = local.z;
                float radius = 0f;
                float offset = 0.0025f;
                float dx = x - psPosition.x;
                float dz = z - psPosition.z;
                float distance = Mathf.Sqrt(dx * dx + dz * dz);
                float angle = Math3D.XYToRad(dx, dz);
                distance += 0.01f * Time.deltaTime;
                x = psPosition.x + distance * Mathf.Cos(angle);
                z = psPosition.z + distance * Mathf.Sin(angle);
                bool handled = false;

                // A bubble is removed when x·sin(tilt) + y·cos(tilt) exceeds the same projection
                // of the cut plane point minus the margin; with tilt 0 this is simply y above
                // cutPlanePosition.y − 0.0025.
                if (x * Mathf.Sin(tilt) + y * Mathf.Cos(tilt) > -offset + otherLabObj.labRongQi.cutPlanePosition.y * Mathf.Cos(tilt) + otherLabObj.labRongQi.cutPlanePosition.x * Mathf.Sin(tilt))
                {
                    particles[f].position = new Vector3(0f, 1000f, 0f);
                    particles[f].remainingLifetime = 0f;
                    handled = true;
                }
                else if (y < otherLabObj.labRongQi.HRStep[0, 0] + offset)
                {
                    // Below the first row plus the margin, the bubble is held at that height with
                    // its radius clamped to the first row's radius minus the margin and its
                    // vertical speed zeroed.
                    float distanceToAxis = Mathf.Sqrt(x * x + z * z);
                    float axisAngle = Math3D.XYToRad(x, z);
                    radius = otherLabObj.labRongQi.HRStep[0, 1] - offset;
                    Vector3 target;
                    if (distanceToAxis > radius)
                    {
                        target = new Vector3(radius * Mathf.Cos(axisAngle), otherLabObj.labRongQi.HRStep[0, 0] + offset, radius * Mathf.Sin(axisAngle));
                    }
                    else
                    {
                        target = new Vector3(x, otherLabObj.labRongQi.HRStep[0, 0] + offset, z);
                    }
                    particles[f].position = otherLabObj.gmeObj.transform.TransformPoint(target);
                    handled = true;
                    particles[f].velocity = new Vector3(particles[f].velocity.x, 0f, particles[f].velocity.z);
                }
                else
                {
                    float distanceToAxis = Mathf.Sqrt(x * x + z * z);
                    float axisAngle = Math3D.XYToRad(x, z);
                    for (int v = 0; v < otherLabObj.labRongQi.HRCount - 1; v++)
                    {
                        if (y >= otherLabObj.labRongQi.HRStep[v, 0] && y < otherLabObj.labRongQi.HRStep[v + 1, 0])
                        {
                            radius = otherLabObj.labRongQi.HRStep[v, 1] + (1f - (otherLabObj.labRongQi.HRStep[v + 1, 0] - y) / (otherLabObj.labRongQi.HRStep[v + 1, 0] - otherLabObj.labRongQi.HRStep[v, 0])) * (otherLabObj.labRongQi.HRStep[v + 1, 1] - otherLabObj.labRongQi.HRStep[v, 1]) - offset;
                            if (distanceToAxis > radius)
                            {
                                particles[f].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(radius * Mathf.Cos(axisAngle), y, radius * Mathf.Sin(axisAngle)));
                                handled = true;
                            }
                            break;
                        }
                    }
                }

                if (!handled)
                {
                    particles[f].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        // Writing back count particles applies both the new positions and the removals.
        ps.SetParticles(particles, count);
    }

    /// <summary>
    /// Same kind of confinement for a ShuiCao object, but using a fixed box in its local frame
    /// instead of a profile. x stays within ±0.092 and z within ±0.063, and a value outside is put
    /// the 0.0025 margin inside, so x = 0.1 becomes 0.0895. The floor is at 0.0075, where vertical
    /// speed is zeroed, and bubbles above y = 0.056 are removed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        Vector3 psPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
            Vector3 local = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[i].position);
            float y = local.y;
            float x = local.x;
            float z = local.z;
            float offset = 0.0025f;
            float dx = x - psPosition.x;
            float dz = z - psPosition.z;
            float distance = Mathf.Sqrt(dx * dx + dz * dz);
            float angle = Math3D.XYToRad(dx, dz);
            distance += 0.01f * Time.deltaTime;
            x = psPosition.x + distance * Mathf.Cos(angle);
            z = psPosition.z + distance * Mathf.Sin(angle);

            // Removal uses the same far position and zero lifetime as the container version.
            if (y > 0.056f)
            {
                particles[i].position = new Vector3(0f, 1000f, 0f);
                particles[i].remainingLifetime = 0f;
            }
            else if (y < 0.005f + offset)
            {
                if (x < -0.092f)
                {
                    x = -0.092f + offset;
                }
                else if (x > 0.092f)
                {
                    x = 0.092f - offset;
                }
                y = 0.005f + offset;
                if (z < -0.063f)
                {
                    z = -0.063f + offset;
                }
                else if (z > 0.063f)
                {
                    z = 0.063f - offset;
                }
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
                particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
            else
            {
                if (x < -0.092f)
                {
                    x = -0.092f + offset;
                }
                else if (x > 0.092f)
                {
                    x = 0.092f - offset;
                }
                if (z < -0.063f)
                {
                    z = -0.063f + offset;
                }
                else if (z > 0.063f)
                {
                    z = 0.063f - offset;
                }
                particles[i].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }
        }
        ps.SetParticles(particles, count);
    }

    /// <summary>
    /// Keeps link-by points 0 and 1 on the two handles. Point 0 is enabled unless this tube's first
    /// handle is attached through a "LinkToCenter1" entry, so an attached first handle takes no
    /// other link. Point 1's enabled flag is never changed here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
        labObj.linkByPropertys[0].isEnable = true;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter1")
            {
                labObj.linkByPropertys[0].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Keeps link-to entries 0 and 3 on the body and 1 and 2 on the handles. A handle entry starts
    /// enabled on each call. It is switched off, with its existing links removed, when another
    /// object is linked to that handle. While the body is attached, both handle entries are
    /// switched off in the point-handle layout, but only the second in the cuboid layout.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = gmeObjMain.transform.position;
        labObj.linkToPropertys[1].isEnable = true;
        labObj.linkToPropertys[2].isEnable = true;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            if (linkedBy.linkNameSW == "LinkToCenter1")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }
            if (linkedBy.linkNameSW == "LinkToCenter2")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
        if (Lab3D.FindLinkedToByType(labObj, "LinkToProperty") != null)
        {
            if (mlType == "PointHandle")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
            else if (mlType == "Cuboid")
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Moves the tube to match its attachments; nothing happens while the object is on the 地面 layer
    /// with the mouse down. Handle colliders are switched on first and switched off again for each
    /// attached handle.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("地面") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Body link: a LinkToProperty attachment puts the origin at the anchor plus the stored
            // offset, while a "Gysl_jur76" link only copies the z of the object found by guid.
            if (linkedTo.linkToProperty.linkNameSW == "DaoGuan")
            {
                if (linkedTo.linkType == "LinkToProperty")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (linkedTo.linkType == "Gysl_jur76")
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                    {
                        GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
                    }
                }
            }
            else if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter1")
            {
                // If the first handle is attached and the second is too, the handle moves onto its
                // anchor and the tube stretches, with the cuboid rebuilding its arms. Otherwise a
                // point-handle tube is moved as a whole so the handle lands on the anchor; an
                // anchor at (0.2, 0.1) with the handle at (0.18, 0.1) moves it 0.02 in x.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter2") != null)
                {
                    linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == "Cuboid")
                    {
                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                        shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0f, dy, 0f);
                    }
                }
                else if (mlType == "PointHandle")
                {
                    Vector3 before = linkToCenter1.transform.position;
                    Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += after - before;
                }
                else if (mlType == "Cuboid")
                {
                    // A cuboid with its body attached is stretched to the anchor instead of moved
                    // as a whole, and the body link's offset is recomputed so the next body snap
                    // keeps the new origin.
                    Lab3D.LinkedTo bodyLink = Lab3D.FindLinkedToByType(labObj, "LinkToProperty");
                    if (bodyLink != null)
                    {
                        linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                        shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0f, dy, 0f);
                        bodyLink.relativePosition = gmeObjMain.transform.position - bodyLink.linkByProperty.position;
                    }
                    else
                    {
                        Vector3 before = linkToCenter1.transform.position;
                        Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        gmeObjMain.transform.position += after - before;
                    }
                }
                // A handle still on the 地面 layer when attached sets Lab3D.isMouseCtrlButton. It is
                // then moved to the 瓶子 layer with its collider off, so this file's 地面 layer checks
                // no longer apply to it.
                if (linkToCenter1.layer == LayerMask.NameToLayer("地面"))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer("瓶子");
            }
            else if (linkedTo.linkToProperty.linkNameSW == "LinkToCenter2")
            {
                // The second handle mirrors the first, but when only it is attached, both layouts
                // move the whole tube.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LinkToCenter1") != null)
                {
                    linkToCenter2.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == "Cuboid")
                    {
                        float dx = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float dy = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesV.transform.localScale = new Vector3(1f, dy * 100f, 1f);
                        shapesH.transform.localScale = new Vector3(dx * 100f, 1f, 1f);
                        gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter1.transform.localPosition = new Vector3(dx, 0f, 0f);
                    }
                }
                else
                {
                    Vector3 before = linkToCenter2.transform.position;
                    Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += after - before;
                }
                if (linkToCenter2.layer == LayerMask.NameToLayer("地面"))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer("瓶子");
            }
        }
    }
}
