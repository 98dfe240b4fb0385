/*
 * Drives an adjustable two-ended lab object, built as a single-arm form (with an isHV variant) or
 * a double-arm right-angle form chosen from the GameObject's name prefix, and registers it with
 * the shared Lab3D state. Awake builds one LabObject with its link-by and link-to entries, a
 * translate control for each end, and the vector3Dates slots that Start later reapplies. Each
 * Update reshapes the arms from the end handles, keeps the ends above the floor, rewrites the link
 * properties and moves ends or body onto attached objects, refreshing the properties a second time
 * at the end. LateUpdate stores the shape back into labObj and, for each ChemCommon.logicDaoGuans
 * entry naming this object, may emit particles from the matching end and confine them to the
 * connected container or trough.
 */
using UnityEngine;

public class RuanGuan_ : MonoBehaviour
{
    /// <summary>
    /// Type strings stored in mlType. Awake only assigns ModelTypeSingle or ModelTypeDouble, and
    /// later branches compare against these values, so an object whose name matched no supported
    /// prefix keeps a null mlType and takes none of the type-specific branches.
    /// </summary>
    private static readonly string ModelTypeSingle = StringTable.Get(33460);
    private static readonly string ModelTypeDouble = StringTable.Get(33624);
    private static readonly string ModelTypeUnsupported = StringTable.Get(33812);

    /// <summary>
    /// Name prefixes tested in Awake. The SingleHV prefix is tested before the plain single one, so
    /// a name that starts with both is handled as the isHV variant.
    /// </summary>
    private static readonly string NamePrefixSingleHV = StringTable.Get(33434);
    private static readonly string NamePrefixSingle = StringTable.Get(33510);
    private static readonly string NamePrefixUnsupported = StringTable.Get(33558);
    private static readonly string NamePrefixDouble = StringTable.Get(33600);

    /// <summary>
    /// Base names used to rename the object, each followed by the current value of the shared
    /// Lab3D.ObjNameNO counter, which is incremented once per renamed object.
    /// </summary>
    private static readonly string NameBaseSingleHV = StringTable.Get(33466);
    private static readonly string NameBaseSingle = StringTable.Get(33534);
    private static readonly string NameBaseDouble = StringTable.Get(33630);

    /// <summary>
    /// Prefab names recorded in labObj.prefabName, chosen by model type.
    /// </summary>
    private static readonly string PrefabSingleHV = StringTable.Get(33818);
    private static readonly string PrefabSingle = StringTable.Get(33894);
    private static readonly string PrefabDouble = StringTable.Get(33968);

    private static readonly string UnsupportedTypeMessage = StringTable.Get(33582);

    /// <summary>
    /// Child-name prefixes passed to Lab3D.GetChildGameObjectStartsWith. The H shapes are fetched
    /// for both supported types, while the V shapes and sphereHalf are fetched only for the double
    /// form and stay null otherwise.
    /// </summary>
    private static readonly string ParticleC1Name = StringTable.Get(33350);
    private static readonly string ParticleC2Name = StringTable.Get(33392);
    private static readonly string ShapesHName = StringTable.Get(33492);
    private static readonly string ShapeHName = StringTable.Get(20402);
    private static readonly string ShapesVName = StringTable.Get(33654);
    private static readonly string ShapeVName = StringTable.Get(33672);
    private static readonly string SphereHalfName = StringTable.Get(33688);
    private static readonly string LinkToCenter1Name = StringTable.Get(33712);
    private static readonly string LinkToCenter2Name = StringTable.Get(33742);
    private static readonly string Cylinder1Name = StringTable.Get(20362);
    private static readonly string Cylinder2Name = StringTable.Get(33772);
    private static readonly string Sphere1Name = StringTable.Get(20384);
    private static readonly string Sphere2Name = StringTable.Get(33794);

    /// <summary>
    /// Link type and link-name strings. The code matches linkType and linkNameSW by these values,
    /// so the entries created in Awake and the lookups in Update and UpdateTransFormForLink must
    /// use the same constants.
    /// </summary>
    private static readonly string LinkTypeEnd = StringTable.Get(20524);
    private static readonly string LinkTypeMain = StringTable.Get(22362);
    private static readonly string LinkTypeAlign = StringTable.Get(2940);
    private static readonly string ObjectTypeName = StringTable.Get(34042);
    private static readonly string BodyLinkName = StringTable.Get(84396);
    /// <summary>
    /// Names of links that, while attached, stop a held end of the single form from being re-placed
    /// along the snapped direction in Update.
    /// </summary>
    private static readonly string End1BlockingLinkName = StringTable.Get(34060);
    private static readonly string End2BlockingLinkName = StringTable.Get(34090);

    /// <summary>
    /// IsOnActiveLayer compares against ActiveLayerName, mostly together with a MouseDown state to
    /// detect that the body or an end is held. A linked end is moved onto LinkedLayerName.
    /// </summary>
    private static readonly string ActiveLayerName = StringTable.Get(2812);
    private static readonly string LinkedLayerName = StringTable.Get(2870);

    /// <summary>
    /// Cached children. shapesH and shapesV are the arm containers whose localScale encodes arm
    /// length at 100 per unit. linkToCenter1 and linkToCenter2 are the end handles that are dragged
    /// and linked.
    /// </summary>
    private GameObject gmeObjMain;
    private GameObject shapesH;
    private GameObject shapesV;
    private GameObject shapeH;
    private GameObject shapeV;
    private GameObject linkToCenter1;
    private GameObject linkToCenter2;
    private GameObject cylinder1;
    private GameObject cylinder2;
    private GameObject sphere1;
    private GameObject sphere2;
    private GameObject sphereHalf;
    /// <summary>
    /// Emitter C1 belongs to end 1 and C2 to end 2. Update copies each end's localPosition onto its
    /// emitter after all moves, and LateUpdate drives both.
    /// </summary>
    private GameObject gmeParticleQiPaoTypeC1;
    private GameObject gmeParticleQiPaoTypeC2;
    private GameObject gmeDot1;
    private GameObject gmeDot2;
    private ParticleSystem psQiPaoTypeC1;
    private ParticleSystem psQiPaoTypeC2;
    /// <summary>
    /// Emission modules cached once. In Unity they are handles to their particle systems, so
    /// setting rate on these copies still changes the systems.
    /// </summary>
    private ParticleSystem.EmissionModule emQiPaoTypeC1;
    private ParticleSystem.EmissionModule emQiPaoTypeC2;
    /// <summary>
    /// The LabObject registered in Lab3D.labObjs. Its linkByPropertys and linkToPropertys are read
    /// by fixed index throughout this class, so the order they are added in Awake must not change.
    /// </summary>
    private LabObject labObj;
    private string mlType;
    private bool isHV;
    /// <summary>
    /// True until the end of the first Update. It forces the single form to recenter its body on
    /// the arm midpoint once, even when no offset exists yet.
    /// </summary>
    private bool isFirstUpdate;

    /// <summary>
    /// Looks up the layer index by name on every call.
    /// </summary>
    private static bool IsOnActiveLayer(GameObject obj)
    {
        return obj.layer == LayerMask.NameToLayer(ActiveLayerName);
    }

    private void Awake()
    {
        isHV = false;
        isFirstUpdate = true;
        gmeObjMain = gameObject;
        // Both emitters and their emission modules are resolved first, before the object is
        // renamed.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ParticleC1Name);
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;
        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ParticleC2Name);
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        // The prefix tests read the name as spawned. Each supported branch then replaces it with a
        // base name plus the counter value.
        if (gmeObjMain.name.StartsWith(NamePrefixSingleHV))
        {
            mlType = ModelTypeSingle;
            gmeObjMain.name = NameBaseSingleHV + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapesHName);
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapeHName);
            isHV = true;
        }
        else if (gmeObjMain.name.StartsWith(NamePrefixSingle))
        {
            mlType = ModelTypeSingle;
            gmeObjMain.name = NameBaseSingle + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapesHName);
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapeHName);
        }
        else if (gmeObjMain.name.StartsWith(NamePrefixUnsupported))
        {
            // An unsupported prefix only logs the error. mlType stays null and no shape children
            // are fetched.
            Debug.LogError(UnsupportedTypeMessage);
        }
        else if (gmeObjMain.name.StartsWith(NamePrefixDouble))
        {
            mlType = ModelTypeDouble;
            gmeObjMain.name = NameBaseDouble + Lab3D.ObjNameNO++;
            shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapesHName);
            shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapeHName);
            shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapesVName);
            shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, ShapeVName);
            sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, SphereHalfName);
        }

        // Both end handles are fetched for every type, and later code uses them without null
        // checks.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, LinkToCenter1Name);
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, LinkToCenter2Name);
        // The isHV variant resets scale to 1 and places the ends 0.05 above and below the origin
        // on y, each rotated −90° about z. This happens before their positions are captured into
        // vector3Dates further down.
        if (isHV)
        {
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            linkToCenter1.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            linkToCenter1.transform.Rotate(0f, 0f, -90f);
            linkToCenter2.transform.localPosition = new Vector3(0f, -0.05f, 0f);
            linkToCenter2.transform.Rotate(0f, 0f, -90f);
        }
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Cylinder1Name);
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Cylinder2Name);
        sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Sphere1Name);
        sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, Sphere2Name);

        // Registers a translate control per end in Lab3D.tranCtrls, starting at type 1 with no
        // min/max check; Update later switches the type to 2 while the main link is attached. For
        // the single form both lines run along y from −1 to 1. For the double form end 1 uses an x
        // line and end 2 a y line, matching the horizontal and vertical arms.
        Lab3D.TranslateControl control = new Lab3D.TranslateControl();
        control.gameObject = linkToCenter1;
        control.type = 1;
        control.isCheckMinMax = false;
        control.position = new Vector3(0f, 0f, 0f);
        if (mlType == ModelTypeSingle)
        {
            control.lineBegin = new Vector3(0f, -1f, 0f);
            control.lineEnd = new Vector3(0f, 1f, 0f);
            control.rotate = new Vector3(90f, 0f, 0f);
        }
        else if (mlType == ModelTypeUnsupported)
        {
            Debug.LogError(UnsupportedTypeMessage);
        }
        else if (mlType == ModelTypeDouble)
        {
            control.lineBegin = new Vector3(-1f, 0f, 0f);
            control.lineEnd = new Vector3(1f, 0f, 0f);
            control.rotate = new Vector3(90f, 0f, 0f);
        }
        Lab3D.tranCtrls.Add(control);

        // Control for end 2. Update finds it again through
        // Lab3D.FindTCByGameObject(linkToCenter2).
        control = new Lab3D.TranslateControl();
        control.gameObject = linkToCenter2;
        control.type = 1;
        control.isCheckMinMax = false;
        control.position = new Vector3(0f, 0f, 0f);
        if (mlType == ModelTypeSingle)
        {
            control.lineBegin = new Vector3(0f, -1f, 0f);
            control.lineEnd = new Vector3(0f, 1f, 0f);
            control.rotate = new Vector3(90f, 0f, 0f);
        }
        else if (mlType == ModelTypeUnsupported)
        {
            Debug.LogError(UnsupportedTypeMessage);
        }
        else if (mlType == ModelTypeDouble)
        {
            control.lineBegin = new Vector3(0f, -1f, 0f);
            control.lineEnd = new Vector3(0f, 1f, 0f);
            control.rotate = new Vector3(90f, 0f, 0f);
        }
        Lab3D.tranCtrls.Add(control);

        // Describes the object for Lab3D: empty parentName, rigid body off with zero mass, and
        // euler angles and velocity fixed at zero.
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        // The prefab name follows the same type split, so an object with null mlType gets none.
        if (mlType == ModelTypeSingle)
        {
            if (gmeObjMain.name.StartsWith(NamePrefixSingleHV))
            {
                labObj.prefabName = PrefabSingleHV;
            }
            else
            {
                labObj.prefabName = PrefabSingle;
            }
        }
        else if (mlType == ModelTypeDouble)
        {
            labObj.prefabName = PrefabDouble;
        }
        labObj.type = ObjectTypeName;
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
        // Position limits are the desktop bounds inset by 0.03 on x and z, and 0.005 above the
        // desktop minimum on y. For example, a desktopMin.x of −0.5 gives a minimum x of −0.47.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // Link-by entry 0 belongs to end 1: at most one link, with ranges of ±0.01 on x and y and
        // ±0.0001 on z. UpdateLinkByPropertys keeps it on end 1 and disables it while end 1 is
        // itself linked outward.
        Lab3D.LinkByProperty linkBy = new Lab3D.LinkByProperty();
        linkBy.linkType = LinkTypeEnd;
        linkBy.linkNameSW = LinkToCenter1Name;
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.01f;
        linkBy.rangeMax.x = 0.01f;
        linkBy.rangeMin.y = -0.01f;
        linkBy.rangeMax.y = 0.01f;
        linkBy.rangeMin.z = -0.0001f;
        linkBy.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkBy);

        // Entry 1 is the same for end 2.
        linkBy = new Lab3D.LinkByProperty();
        linkBy.linkType = LinkTypeEnd;
        linkBy.linkNameSW = LinkToCenter2Name;
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.01f;
        linkBy.rangeMax.x = 0.01f;
        linkBy.rangeMin.y = -0.01f;
        linkBy.rangeMax.y = 0.01f;
        linkBy.rangeMin.z = -0.0001f;
        linkBy.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkBy);

        // Entry 2 sits on the body, typed ObjectTypeName, with a wider ±0.03 range on x and y.
        // UpdateLinkByPropertys keeps it at the object's position.
        linkBy = new Lab3D.LinkByProperty();
        linkBy.linkType = ObjectTypeName;
        linkBy.linkNameSW = BodyLinkName;
        linkBy.maxLinkCount = 1;
        linkBy.rangeMin.x = -0.03f;
        linkBy.rangeMax.x = 0.03f;
        linkBy.rangeMin.y = -0.03f;
        linkBy.rangeMax.y = 0.03f;
        linkBy.rangeMin.z = -0.0001f;
        linkBy.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkBy);

        // Link-to entry 0 is the main link, marked strong. y uses RevType.HuaDong with a range of
        // 0 to 0.03, while x and z use DingDian. Update later rewrites its y range from the arm
        // geometry and, for the single form, enables it only when the arm is vertical.
        Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = LinkTypeMain;
        linkTo.linkNameSW = ObjectTypeName;
        linkTo.position = new Vector3(0f, 0f, 0f);
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        // The y range is set only for a supported type; a null mlType leaves it at its defaults.
        if (mlType == ModelTypeSingle || mlType == ModelTypeDouble)
        {
            linkTo.rangeMin.y = 0f;
            linkTo.rangeMax.y = 0.03f;
            linkTo._rangeMin.y = 0f;
            linkTo._rangeMax.y = 0.03f;
        }
        linkTo.rangeMin.z = 0f;
        linkTo.isStrong = true;
        labObj.linkToPropertys.Add(linkTo);

        // Entries 1 and 2 let each end link onto another object's point, with every axis DingDian
        // and zero ranges. UpdateLinkToPropertys disables them while that end is linked by
        // something or, depending on type, while the main link is attached.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = LinkTypeEnd;
        linkTo.linkNameSW = LinkToCenter1Name;
        linkTo.position = new Vector3(0f, 0f, 0f);
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        linkTo.rangeMin.y = 0f;
        linkTo.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo);

        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = LinkTypeEnd;
        linkTo.linkNameSW = LinkToCenter2Name;
        linkTo.position = new Vector3(0f, 0f, 0f);
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        linkTo.rangeMin.y = 0f;
        linkTo.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo);

        // Called after the three link-to entries, so those keep indexes 0 to 2.
        // UpdateLinkToPropertys also writes linkToPropertys[3] on every call, so a fourth entry
        // must exist by the time it first runs.
        Lab3D.AddTCBoxA(labObj, ObjectTypeName);
        // floatDates[0] and floatDates[1] hold the pending amounts that LateUpdate turns into
        // particles at end 1 and end 2. This class only reads them and reduces them.
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        // vector3Dates[0] and [1] hold the end local positions. For the double form only, [2] and
        // [3] hold the arm scales. LateUpdate refreshes these slots each frame, and Start writes
        // them back onto the transforms.
        labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);
        if (mlType == ModelTypeDouble)
        {
            labObj.vector3Dates.Add(shapesH.transform.localScale);
            labObj.vector3Dates.Add(shapesV.transform.localScale);
        }
        // Registering in Lab3D.labObjs during Awake makes labObj reachable through Lab3D lookups
        // before Start runs.
        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Keeps the particles of ps inside the container of otherLabobj, working in that container's
    /// local space. Each particle is first pushed 0.01 units per second further from the emitter's
    /// horizontal position. It is then removed past the cut plane, pinned at the top or bottom
    /// HRStep row, or pulled in to a wall radius interpolated from the HRStep rows of height and
    /// radius, all with a 0.0025 wall margin. Everything is written back with one SetParticles
    /// call.
    /// </summary>
    private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        Transform container = otherLabobj.gmeObj.transform;
        var rongQi = otherLabobj.labRongQi;
        // The emitter position in container space is the centre the outward push is measured from;
        // only its x and z are used.
        Vector3 origin = container.InverseTransformPoint(ps.transform.position);
        // The buffer is sized to the current live count. GetParticles reports how many it filled,
        // and only that many are processed and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);

        // isDaoZhi selects between two mirrored rule sets. In this branch, particles below the cut
        // plane are dropped and those reaching the top HRStep row are held under it. The else
        // branch drops particles above a tilted cut plane and holds them on the bottom row.
        if (rongQi.isDaoZhi)
        {
            for (int w = 0; w < count; w++)
            {
                Vector3 local = container.InverseTransformPoint(particles[w].position);
                float y = local.y;
                float x = local.x;
                float z = local.z;
                float radius = 0f;
                float wall = 0.0025f;
                // Outward push: the horizontal offset from the emitter is lengthened by 0.01 ×
                // deltaTime, keeping the direction from Math3D.XYToRad. For example, an offset of
                // 0.02 at a deltaTime of 0.02 becomes 0.0202.
                float dx = x - origin.x;
                float dz = z - origin.z;
                float spread = Mathf.Sqrt(dx * dx + dz * dz);
                float direction = Math3D.XYToRad(dx, dz);
                spread += 0.01f * Time.deltaTime;
                x = origin.x + spread * Mathf.Cos(direction);
                z = origin.z + spread * Mathf.Sin(direction);
                bool placed = false;

                // A removed particle is moved to y 1000 and its remainingLifetime zeroed, so it
                // ends once written back.
                if (y - wall < rongQi.cutPlanePosition.y)
                {
                    particles[w].position = new Vector3(0f, 1000f, 0f);
                    particles[w].remainingLifetime = 0f;
                    placed = true;
                }
                else if (y + wall > rongQi.HRStep[rongQi.HRCount - 1, 0])
                {
                    // distance and angle are measured from the container axis at local x = z = 0,
                    // while the push above is measured from the emitter.
                    float distance = Mathf.Sqrt(x * x + z * z);
                    float angle = Math3D.XYToRad(x, z);
                    radius = rongQi.HRStep[0, 1] - wall;
                    Vector3 target;
                    if (distance > radius)
                    {
                        target = new Vector3(radius * Mathf.Cos(angle), rongQi.HRStep[rongQi.HRCount - 1, 0] - wall, radius * Mathf.Sin(angle));
                    }
                    else
                    {
                        target = new Vector3(x, rongQi.HRStep[rongQi.HRCount - 1, 0] - wall, z);
                    }
                    particles[w].position = container.TransformPoint(target);
                    placed = true;
                    particles[w].velocity = new Vector3(particles[w].velocity.x, 0f, particles[w].velocity.z);
                }
                else
                {
                    float distance = Mathf.Sqrt(x * x + z * z);
                    float angle = Math3D.XYToRad(x, z);
                    // Finds the HRStep interval containing y and interpolates the radius linearly.
                    // With rows (0, 0.02) and (0.1, 0.04) and y = 0.025, the fraction is 0.25,
                    // giving 0.02 + 0.005 − 0.0025 = 0.0225. A particle farther out is put on that
                    // radius at its own height; one within it falls through to the placement
                    // below. If y lies in no interval, nothing is clamped.
                    for (int step = 0; step < rongQi.HRCount - 1; step++)
                    {
                        if (y >= rongQi.HRStep[step, 0] && y < rongQi.HRStep[step + 1, 0])
                        {
                            radius = rongQi.HRStep[step, 1] + (1f - (rongQi.HRStep[step + 1, 0] - y) / (rongQi.HRStep[step + 1, 0] - rongQi.HRStep[step, 0])) * (rongQi.HRStep[step + 1, 1] - rongQi.HRStep[step, 1]) - wall;
                            if (distance > radius)
                            {
                                particles[w].position = container.TransformPoint(new Vector3(radius * Mathf.Cos(angle), y, radius * Mathf.Sin(angle)));
                                placed = true;
                            }
                            break;
                        }
                    }
                }

                // Particles that were neither removed nor clamped still take the outward-pushed x
                // and z.
                if (!placed)
                {
                    particles[w].position = container.TransformPoint(new Vector3(x, y, z));
                }
            }
        }
        else
        {
            // The tilt from oldTalmeRelDeg is converted from degrees to radians (0.017453292 =
            // π/180).
            float tilt = rongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
            for (int f = 0; f < count; f++)
            {
                Vector3 local = container.InverseTransformPoint(particles[f].position);
                float h = local.y;
                float i = local.x;
                float j = local.z;
                float radius = 0f;
                float wall = 0.0025f;
                float dx = i - origin.x;
                float dz = j - origin.z;
                float spread = Mathf.Sqrt(dx * dx + dz * dz);
                float direction = Math3D.XYToRad(dx, dz);
                spread += 0.01f * Time.deltaTime;
                i = origin.x + spread * Mathf.Cos(direction);
                j = origin.z + spread * Mathf.Sin(direction);
                bool placed = false;

                // The removal test projects the particle onto the tilt direction in the x-y plane.
                // It is dropped when x·sin(t) + y·cos(t) exceeds the same projection of
                // cutPlanePosition minus the wall. At zero tilt this reduces to y >
                // cutPlanePosition.y − 0.0025.
                if (i * Mathf.Sin(tilt) + h * Mathf.Cos(tilt) > -wall + rongQi.cutPlanePosition.y * Mathf.Cos(tilt) + rongQi.cutPlanePosition.x * Mathf.Sin(tilt))
                {
                    particles[f].position = new Vector3(0f, 1000f, 0f);
                    particles[f].remainingLifetime = 0f;
                    placed = true;
                }
                else if (h < rongQi.HRStep[0, 0] + wall)
                {
                    float distance = Mathf.Sqrt(i * i + j * j);
                    float angle = Math3D.XYToRad(i, j);
                    radius = rongQi.HRStep[0, 1] - wall;
                    Vector3 target;
                    if (distance > radius)
                    {
                        target = new Vector3(radius * Mathf.Cos(angle), rongQi.HRStep[0, 0] + wall, radius * Mathf.Sin(angle));
                    }
                    else
                    {
                        target = new Vector3(i, rongQi.HRStep[0, 0] + wall, j);
                    }
                    particles[f].position = container.TransformPoint(target);
                    placed = true;
                    particles[f].velocity = new Vector3(particles[f].velocity.x, 0f, particles[f].velocity.z);
                }
                else
                {
                    float distance = Mathf.Sqrt(i * i + j * j);
                    float angle = Math3D.XYToRad(i, j);
                    // Same linear radius interpolation as the other branch, using h as the height.
                    for (int step = 0; step < rongQi.HRCount - 1; step++)
                    {
                        if (h >= rongQi.HRStep[step, 0] && h < rongQi.HRStep[step + 1, 0])
                        {
                            radius = rongQi.HRStep[step, 1] + (1f - (rongQi.HRStep[step + 1, 0] - h) / (rongQi.HRStep[step + 1, 0] - rongQi.HRStep[step, 0])) * (rongQi.HRStep[step + 1, 1] - rongQi.HRStep[step, 1]) - wall;
                            if (distance > radius)
                            {
                                particles[f].position = container.TransformPoint(new Vector3(radius * Mathf.Cos(angle), h, radius * Mathf.Sin(angle)));
                                placed = true;
                            }
                            break;
                        }
                    }
                }

                if (!placed)
                {
                    particles[f].position = container.TransformPoint(new Vector3(i, h, j));
                }
            }
        }

        // Commits the changes for the count particles read above.
        ps.SetParticles(particles, count);
    }

    /// <summary>
    /// Applies the same outward push as QiPaoXiuZhengDG but confines particles to a fixed box in
    /// the trough's local space. Particles above y 0.056 are removed, the floor sits at 0.005 plus
    /// the wall, and x and z are held within ±0.092 and ±0.063.
    /// </summary>
    private void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        Transform trough = otherLabObj.gmeObj.transform;
        Vector3 origin = trough.InverseTransformPoint(ps.transform.position);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int count = ps.GetParticles(particles);

        for (int d = 0; d < count; d++)
        {
            Vector3 local = trough.InverseTransformPoint(particles[d].position);
            float y = local.y;
            float x = local.x;
            float z = local.z;
            float wall = 0.0025f;
            float dx = x - origin.x;
            float dz = z - origin.z;
            float spread = Mathf.Sqrt(dx * dx + dz * dz);
            float direction = Math3D.XYToRad(dx, dz);
            spread += 0.01f * Time.deltaTime;
            x = origin.x + spread * Mathf.Cos(direction);
            z = origin.z + spread * Mathf.Sin(direction);

            // Removal works as in the container case: y 1000 and zero remaining lifetime.
            if (y > 0.056f)
            {
                particles[d].position = new Vector3(0f, 1000f, 0f);
                particles[d].remainingLifetime = 0f;
            }
            else if (y < 0.005f + wall)
            {
                if (x < -0.092f)
                {
                    x = -0.092f + wall;
                }
                else if (x > 0.092f)
                {
                    x = 0.092f - wall;
                }
                y = 0.005f + wall;
                if (z < -0.063f)
                {
                    z = -0.063f + wall;
                }
                else if (z > 0.063f)
                {
                    z = 0.063f - wall;
                }
                particles[d].velocity = new Vector3(particles[d].velocity.x, 0f, particles[d].velocity.z);
                particles[d].position = trough.TransformPoint(new Vector3(x, y, z));
            }
            else
            {
                if (x < -0.092f)
                {
                    x = -0.092f + wall;
                }
                else if (x > 0.092f)
                {
                    x = 0.092f - wall;
                }
                if (z < -0.063f)
                {
                    z = -0.063f + wall;
                }
                else if (z > 0.063f)
                {
                    z = 0.063f - wall;
                }
                particles[d].position = trough.TransformPoint(new Vector3(x, y, z));
            }
        }

        ps.SetParticles(particles, count);
    }

    /// <summary>
    /// Runs after Update, so the vector3Dates captured here reflect that frame's moves. Start
    /// restores from the same slots.
    /// </summary>
    private void LateUpdate()
    {
        labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
        labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;
        if (mlType == ModelTypeDouble)
        {
            labObj.vector3Dates[2] = shapesH.transform.localScale;
            labObj.vector3Dates[3] = shapesV.transform.localScale;
        }

        // Both emitters get one start speed: −0.05 times the sine of the angle Math3D.XYToRad
        // gives for the C1-minus-C2 offset in x and y. An angle of π/2 gives −0.05, and an angle
        // of 0 gives 0.
        float angle = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(angle);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(angle);

        // An entry can name this object as daoGuan1, daoGuan2 or both. Each match is handled
        // separately, with its own end, connected object and store slot.
        foreach (ChemCommon.LogicDaoGuan daoGuan in ChemCommon.logicDaoGuans)
        {
            ParticleSystem ps;
            ParticleSystem.EmissionModule emission;
            int dataIndex;

            // Casting both sides to object makes this a reference comparison with labObj.
            if ((object)daoGuan.daoGuan1 == (object)labObj)
            {
                LabObjectChem chem1 = daoGuan.labObj1 as LabObjectChem;
                // Link number 1 selects the C1 emitter and floatDates[0]; any other number selects
                // C2 and floatDates[1].
                if (daoGuan.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    emission = emQiPaoTypeC1;
                    dataIndex = 0;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    emission = emQiPaoTypeC2;
                    dataIndex = 1;
                }

                if (chem1 != null)
                {
                    // Outside edit station 1 the chem path only pauses the system, freezing its
                    // particles in place.
                    if (Lab3D.iEditStation == 1)
                    {
                        if (daoGuan.isUnderLiquid1)
                        {
                            // Particles are produced only while this end isUnderLiquid1 and the
                            // container's all_yeti_tiji exceeds 0.1; otherwise the system is
                            // stopped and cleared.
                            if (chem1.chemContainer.all_yeti_tiji > 0.1f)
                            {
                                // The stored amount is scaled by wenduK/standardT, divided by
                                // fPa/standardAP, then divided by bubbleVolume to get a count.
                                // Whole units are emitted and the store keeps only the fractional
                                // part. With a scale factor of 1 and 0.2 stored, bubbles is about
                                // 3.056, so 3 are emitted and the store drops to 0.2 × 0.056 /
                                // 3.056 ≈ 0.0037. The store is reduced for the full count before
                                // the cap of 6, so any excess above 6 is not carried over.
                                float gas = labObj.floatDates[dataIndex];
                                gas = gas * (chem1.chemContainer.wenduK / Lab3D.standardT) / (chem1.chemContainer.fPa / Lab3D.standardAP);
                                float bubbleVolume = 0.06544985f;
                                float bubbles = gas / bubbleVolume;
                                int bubbleCount = (int)bubbles;
                                if (bubbles > 1f)
                                {
                                    labObj.floatDates[dataIndex] = labObj.floatDates[dataIndex] * (bubbles - bubbleCount) / bubbles;
                                    if (bubbleCount > 6)
                                    {
                                        bubbleCount = 6;
                                    }
                                    // Only the daoGuan1 paths add the emitted count to the shared
                                    // Math3D.intVar1.
                                    Math3D.intVar1 += bubbleCount;
                                    ps.Emit(bubbleCount);
                                }
                                // A rate of 0 leaves Emit as the only source. Play keeps the
                                // system simulating while its particles are confined.
                                emission.rate = new ParticleSystem.MinMaxCurve(0f);
                                ps.Play();
                                QiPaoXiuZhengDG(ps, chem1);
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
                            QiPaoXiuZhengDG(ps, chem1);
                        }
                    }
                    else
                    {
                        ps.Pause();
                    }
                }
                else if (daoGuan.labObj1 == null)
                {
                    ps.Stop();
                    ps.Clear();
                }
                else if (daoGuan.labObj1.name.StartsWith("ShuiCao"))
                {
                    // Outside edit station 1 the system is paused, and no bubbles are counted or
                    // taken from the store.
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else
                    {
                        // The trough path scales only by environmentT/standardT, with no pressure
                        // term, then uses the same whole-count emission, remainder and cap rule.
                        float gas = labObj.floatDates[dataIndex];
                        gas *= Lab3D.environmentT / Lab3D.standardT;
                        float bubbleVolume = 0.06544985f;
                        float bubbles = gas / bubbleVolume;
                        int bubbleCount = (int)bubbles;
                        if (bubbles > 1f)
                        {
                            labObj.floatDates[dataIndex] = labObj.floatDates[dataIndex] * (bubbles - bubbleCount) / bubbles;
                            if (bubbleCount > 6)
                            {
                                bubbleCount = 6;
                            }
                            Math3D.intVar1 += bubbleCount;
                            ps.Emit(bubbleCount);
                        }
                        emission.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps.Play();
                        QiPaoXiuZhengDGInShuiCao(ps, daoGuan.labObj1);
                    }
                }
            }

            // The second half runs only if this object is also the entry's daoGuan2.
            if ((object)daoGuan.daoGuan2 != (object)labObj)
            {
                continue;
            }

            // Mirrors the daoGuan1 handling using labObj2, isUnderLiquid2 and daoGuan2LinkNO,
            // except that the emitted count is not added to Math3D.intVar1.
            LabObjectChem chem2 = daoGuan.labObj2 as LabObjectChem;
            if (daoGuan.daoGuan2LinkNO == 1)
            {
                ps = psQiPaoTypeC1;
                emission = emQiPaoTypeC1;
                dataIndex = 0;
            }
            else
            {
                ps = psQiPaoTypeC2;
                emission = emQiPaoTypeC2;
                dataIndex = 1;
            }

            if (chem2 != null)
            {
                if (Lab3D.iEditStation == 1)
                {
                    if (daoGuan.isUnderLiquid2)
                    {
                        if (chem2.chemContainer.all_yeti_tiji > 0.1f)
                        {
                            float gas = labObj.floatDates[dataIndex];
                            gas = gas * (chem2.chemContainer.wenduK / Lab3D.standardT) / (chem2.chemContainer.fPa / Lab3D.standardAP);
                            float bubbleVolume = 0.06544985f;
                            float bubbles = gas / bubbleVolume;
                            int bubbleCount = (int)bubbles;
                            if (bubbles > 1f)
                            {
                                labObj.floatDates[dataIndex] = labObj.floatDates[dataIndex] * (bubbles - bubbleCount) / bubbles;
                                if (bubbleCount > 6)
                                {
                                    bubbleCount = 6;
                                }
                                ps.Emit(bubbleCount);
                            }
                            emission.rate = new ParticleSystem.MinMaxCurve(0f);
                            ps.Play();
                            QiPaoXiuZhengDG(ps, chem2);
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
                        QiPaoXiuZhengDG(ps, chem2);
                    }
                }
                else
                {
                    ps.Pause();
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
                    float gas = labObj.floatDates[dataIndex];
                    gas *= Lab3D.environmentT / Lab3D.standardT;
                    float bubbleVolume = 0.06544985f;
                    float bubbles = gas / bubbleVolume;
                    int bubbleCount = (int)bubbles;
                    if (bubbles > 1f)
                    {
                        labObj.floatDates[dataIndex] = labObj.floatDates[dataIndex] * (bubbles - bubbleCount) / bubbles;
                        if (bubbleCount > 6)
                        {
                            bubbleCount = 6;
                        }
                        ps.Emit(bubbleCount);
                    }
                    emission.rate = new ParticleSystem.MinMaxCurve(0f);
                    ps.Play();
                    QiPaoXiuZhengDGInShuiCao(ps, daoGuan.labObj2);
                }
            }
        }
    }

    /// <summary>
    /// Reapplies what labObj holds at this point, so a position, rotation, scale, end position or
    /// arm scale changed in labObj after Awake takes effect here. It then lifts the body to a
    /// minimum height, applies the Lab3D limits, refreshes the link properties and runs Update
    /// once, so the first frame already shows the final shape.
    /// </summary>
    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is rebuilt from identity plus eulerAngles0 rather than added to the current
        // rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
        linkToCenter2.transform.localPosition = labObj.vector3Dates[1];
        if (mlType == ModelTypeDouble)
        {
            shapesH.transform.localScale = labObj.vector3Dates[2];
            shapesV.transform.localScale = labObj.vector3Dates[3];
        }
        // Rigidbody settings are copied only when isRigidbody is set. Awake sets it false, so this
        // needs a later change to labObj and an existing Rigidbody component.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Minimum body height is 0.05 for the isHV variant, whose ends sit 0.05 either side of the
        // origin, and 0.005 otherwise.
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
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    private void Update()
    {
        // While the body is held under a pressed mouse on the active layer, physics is suspended:
        // gravity off, body asleep, velocity zeroed. At other times labObj's gravity and kinematic
        // flags are restored and only the vertical velocity is kept.
        Rigidbody body = labObj.gmeObj.GetComponent<Rigidbody>();
        if (IsOnActiveLayer(gmeObjMain) && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (body != null)
            {
                body.useGravity = false;
                body.isKinematic = false;
                body.Sleep();
                body.velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (body != null)
        {
            body.useGravity = labObj.isUseGravity;
            body.isKinematic = labObj.isKinematic;
            body.WakeUp();
            body.velocity = new Vector3(0f, body.velocity.y, 0f);
        }

        // Single form. While the main link is attached, both end controls switch to type 2;
        // otherwise they switch to type 1. The attached branch does not check for a missing
        // control.
        if (mlType == ModelTypeSingle)
        {
            if (Lab3D.FindLinkedToByType(labObj, LinkTypeMain) != null)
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

            // Floor rule at y 0.005: a held end below it is raised. When the whole body is held
            // and either end is at or below it, the body is lifted so the lower end lands on
            // 0.005; ends at y 0.002 and 0.010 lift the body by 0.003.
            if (IsOnActiveLayer(linkToCenter1) && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (IsOnActiveLayer(linkToCenter2) && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
            }
            else if ((linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f) && IsOnActiveLayer(gmeObjMain) && Lab3D.mouseState == MouseState.MouseDown)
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

            // Arm length is the end-to-end distance, raised to 0.03 if shorter.
            float length = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (length < 0.03f)
            {
                length = 0.03f;
            }
            // Angle of the end2-to-end1 direction in x and y, converted to degrees with 57.295776
            // (180/π) so it can be snapped.
            float radians = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            float degrees = 57.295776f * radians;
            // Unless both ends are linked, an angle within 3° of 0, 90, 180, 270 or 360 snaps to
            // that value, with 360 becoming 0; for example, 88.5 becomes 90. Radians are then
            // recomputed from the snapped value.
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter1Name) == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter2Name) == null)
            {
                if (Mathf.Abs(degrees - 0f) < 3f)
                {
                    degrees = 0f;
                }
                else if (Mathf.Abs(degrees - 90f) < 3f)
                {
                    degrees = 90f;
                }
                else if (Mathf.Abs(degrees - 180f) < 3f)
                {
                    degrees = 180f;
                }
                else if (Mathf.Abs(degrees - 270f) < 3f)
                {
                    degrees = 270f;
                }
                else if (Mathf.Abs(degrees - 360f) < 3f)
                {
                    degrees = 0f;
                }
            }
            radians = degrees / 180f * Mathf.PI;
            // Arm scale is 100 per unit of length, so a length of 0.05 gives an x scale of 5. The
            // arm is rotated from identity to the snapped angle.
            shapesH.transform.localScale = new Vector3(length * 100f, 1f, 1f);
            shapesH.transform.rotation = Quaternion.identity;
            shapesH.transform.Rotate(0f, 0f, degrees);

            // A held end is re-placed from the other end at the clamped length along the snapped
            // direction, keeping its own z, unless its blocking link is attached. Only one end is
            // adjusted per frame, end 1 first.
            if (IsOnActiveLayer(linkToCenter1) && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, End1BlockingLinkName) == null)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + length * Mathf.Cos(radians), linkToCenter2.transform.position.y + length * Mathf.Sin(radians), linkToCenter1.transform.position.z);
            }
            else if (IsOnActiveLayer(linkToCenter2) && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, End2BlockingLinkName) == null)
            {
                linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - length * Mathf.Cos(radians), linkToCenter1.transform.position.y - length * Mathf.Sin(radians), linkToCenter2.transform.position.z);
            }

            // The arm is centred on the x-y midpoint of the ends, taking z from end 2.
            shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2f, (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2f, linkToCenter2.transform.position.z);

            // Recentres the body on the arm, on the first frame or whenever shapesH has drifted
            // more than 1e-5 from the body origin. The offset is subtracted from both ends' local
            // positions and added to the body, the ends are re-rotated to angle − 90° with local z
            // zeroed, and attached main links shift by the same offset so the attached object
            // keeps its place.
            if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 1e-05 || Mathf.Abs(shapesH.transform.localPosition.y) > 1e-05)
            {
                Vector3 offset = shapesH.transform.localPosition;
                linkToCenter1.transform.localPosition -= offset;
                linkToCenter2.transform.localPosition -= offset;
                linkToCenter1.transform.rotation = Quaternion.identity;
                linkToCenter1.transform.Rotate(0f, 0f, degrees - 90f);
                linkToCenter2.transform.rotation = Quaternion.identity;
                linkToCenter2.transform.Rotate(0f, 0f, degrees - 90f);
                gmeObjMain.transform.position += offset;
                shapesH.transform.localPosition = Vector3.zero;
                linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0f);
                linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0f);
                for (int f = 0; f < labObj.linkedTos.Count; f++)
                {
                    if (labObj.linkedTos[f].linkToProperty.linkType == LinkTypeMain)
                    {
                        labObj.linkedTos[f].relativePosition += offset;
                    }
                }
            }

            // The main link is enabled only when the arm is vertical within 1e-5 on x. Its y range
            // then spans the two ends' local heights, lower to upper; ends at local y −0.04 and
            // 0.04 give −0.04 to 0.04. A non-vertical arm disables it.
            if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 1e-05)
            {
                Lab3D.LinkToProperty mainLink = Lab3D.FindLinkedToPropertyByType(labObj, LinkTypeMain);
                mainLink.isEnable = true;
                if (linkToCenter1.transform.position.y > linkToCenter2.transform.position.y)
                {
                    mainLink.rangeMin.y = linkToCenter2.transform.localPosition.y;
                    mainLink._rangeMin.y = linkToCenter2.transform.localPosition.y;
                    mainLink.rangeMax.y = linkToCenter1.transform.localPosition.y;
                    mainLink._rangeMax.y = linkToCenter1.transform.localPosition.y;
                }
                else
                {
                    mainLink.rangeMin.y = linkToCenter1.transform.localPosition.y;
                    mainLink._rangeMin.y = linkToCenter1.transform.localPosition.y;
                    mainLink.rangeMax.y = linkToCenter2.transform.localPosition.y;
                    mainLink._rangeMax.y = linkToCenter2.transform.localPosition.y;
                }
            }
            else
            {
                Lab3D.FindLinkedToPropertyByType(labObj, LinkTypeMain).isEnable = false;
            }
        }
        else if (mlType == ModelTypeDouble)
        {
            // Double form. h is end1.x − end2.x, the horizontal arm, and i is end2.y − end1.y, the
            // vertical arm. The ends' local positions become (h,0,0) and (0,i,0), so the body
            // origin is the corner.
            float h = 0f;
            float i = 0f;
            // Only end 2's control changes type with the main link here.
            if (Lab3D.FindLinkedToByType(labObj, LinkTypeMain) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
            }
            else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
            {
                Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
            }

            // Same floor rule at 0.005 as the single form, but here the end checks need no
            // MouseDown, and the body lift applies whenever either end is at or below the floor.
            if (IsOnActiveLayer(linkToCenter1) && linkToCenter1.transform.position.y < 0.005f)
            {
                linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
            }
            else if (IsOnActiveLayer(linkToCenter2) && linkToCenter2.transform.position.y < 0.005f)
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

            // World positions are saved so the ends can be put back after the body moves, since
            // moving the parent carries its children.
            Vector3 end1Position = linkToCenter1.transform.position;
            Vector3 end2Position = linkToCenter2.transform.position;
            // Dragging end 1: each arm is kept at least 0.03 long with its sign, a zero value
            // becoming −0.03, and scaled at 100 per unit. If the vertical arm is short, the body
            // moves so end 2 stays i above it and both ends return to their saved world spots.
            // Otherwise the body moves to end 1's height, the ends get local (h,0,0) and (0,i,0),
            // and main-link relative positions follow the body's move.
            if (IsOnActiveLayer(linkToCenter1) && Lab3D.mouseState == MouseState.MouseDown)
            {
                h = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                i = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(h) < 0.03f)
                {
                    h = h > 0f ? 0.03f : -0.03f;
                }
                shapesH.transform.localScale = new Vector3(h * 100f, 1f, 1f);
                if (Mathf.Abs(i) < 0.03f)
                {
                    i = i > 0f ? 0.03f : -0.03f;
                    shapesV.transform.localScale = new Vector3(1f, i * 100f, 1f);
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - i, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = end1Position;
                    linkToCenter2.transform.position = end2Position;
                }
                else
                {
                    shapesV.transform.localScale = new Vector3(1f, i * 100f, 1f);
                    Vector3 previousPosition = gmeObjMain.transform.position;
                    gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(h, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, i, 0f);
                    for (int n = 0; n < labObj.linkedTos.Count; n++)
                    {
                        if (labObj.linkedTos[n].linkToProperty.linkType == LinkTypeMain)
                        {
                            labObj.linkedTos[n].relativePosition += gmeObjMain.transform.position - previousPosition;
                        }
                    }
                }
            }
            else if (IsOnActiveLayer(linkToCenter2) && Lab3D.mouseState == MouseState.MouseDown)
            {
                h = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                i = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                if (Mathf.Abs(i) < 0.03f)
                {
                    i = i > 0f ? 0.03f : -0.03f;
                }
                shapesV.transform.localScale = new Vector3(1f, i * 100f, 1f);
                if (Mathf.Abs(h) < 0.03f)
                {
                    h = h > 0f ? 0.03f : -0.03f;
                    shapesH.transform.localScale = new Vector3(h * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - h, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.position = end1Position;
                    linkToCenter2.transform.position = end2Position;
                }
                else
                {
                    shapesH.transform.localScale = new Vector3(h * 100f, 1f, 1f);
                    gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                    linkToCenter1.transform.localPosition = new Vector3(h, 0f, 0f);
                    linkToCenter2.transform.localPosition = new Vector3(0f, i, 0f);
                }
            }
            else
            {
                h = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                i = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100f, 0f, 0f);
                linkToCenter2.transform.localPosition = new Vector3(0f, shapesV.transform.localScale.y / 100f, 0f);
            }

            // Each main-type link-to gets a y range from 0 to the vertical arm length, on the side
            // opposite the scale's sign. A y scale of 5 gives −0.05 to 0; a scale of −5 gives 0 to
            // 0.05.
            foreach (Lab3D.LinkToProperty property in labObj.linkToPropertys)
            {
                if (property.linkType != LinkTypeMain)
                {
                    continue;
                }
                if (shapesV.transform.localScale.y < 0f)
                {
                    property.rangeMin.y = 0f;
                    property.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                    property._rangeMin.y = 0f;
                    property._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
                }
                else
                {
                    property.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    property.rangeMax.y = 0f;
                    property._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
                    property._rangeMax.y = 0f;
                }
            }

            // sphereHalf is turned by the quadrant given by the signs of h and i. If either is
            // exactly zero, no rotation is applied and the previous one stays.
            if (h > 0f && i < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(-90f, 0f, 0f);
            }
            else if (h > 0f && i > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 0f, 0f);
            }
            else if (h < 0f && i < 0f)
            {
                sphereHalf.transform.rotation = Quaternion.identity;
                sphereHalf.transform.Rotate(0f, 90f, -90f);
            }
            else if (h < 0f && i > 0f)
            {
                sphereHalf.transform.localRotation = Quaternion.identity;
                sphereHalf.transform.Rotate(90f, 180f, 0f);
            }
        }

        // An end's cylinder and sphere show only while that end is linked to something. The later
        // linked-by checks can switch a cylinder back on, so they must run after this pair.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter1Name) != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter2Name) != null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, LinkToCenter1Name) != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, LinkToCenter2Name) != null)
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // Double form: each end cylinder moves to +0.667 or −0.667 on its local y, depending on
        // which side of the corner its end lies.
        if (mlType == ModelTypeDouble)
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

        // Arm meshes show when Lab3D.isAlwaysShowShadow is set or the body is on the active layer.
        if (Lab3D.isAlwaysShowShadow || IsOnActiveLayer(gmeObjMain))
        {
            if (mlType == ModelTypeSingle)
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else if (mlType == ModelTypeDouble)
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
                shapeV.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        else if (mlType == ModelTypeSingle)
        {
            shapeH.GetComponent<MeshRenderer>().enabled = false;
        }
        else if (mlType == ModelTypeDouble)
        {
            shapeH.GetComponent<MeshRenderer>().enabled = false;
            shapeV.GetComponent<MeshRenderer>().enabled = false;
        }

        // Order: refresh the properties, let Lab3D.UpdateLinkTos resolve links, move ends or body
        // onto their anchors, apply the position and velocity limits, then refresh the properties
        // again so they match the final transforms.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Emitters follow the ends only after all moves, so LateUpdate works from this frame's
        // positions.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;
        isFirstUpdate = false;
    }

    /// <summary>
    /// Places link-by entries 0, 1 and 2 on end 1, end 2 and the body. The end entries are
    /// re-enabled on each call and then disabled for any end that appears in this object's own
    /// linkedTos, so an end linked outward cannot also accept a link.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
        labObj.linkByPropertys[2].position = gameObject.transform.position;
        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkToProperty.linkNameSW == LinkToCenter1Name)
            {
                labObj.linkByPropertys[0].isEnable = false;
            }
            if (linkedTo.linkToProperty.linkNameSW == LinkToCenter2Name)
            {
                labObj.linkByPropertys[1].isEnable = false;
            }
        }
    }

    /// <summary>
    /// Places link-to entries 0 and 3 on the body and 1 and 2 on the ends. An end that something is
    /// linked by loses its outgoing links through Lab3D.RemoveLinkTosByLinkToProperty, and its
    /// entry is disabled. Returns early when no main link is attached.
    /// </summary>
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
            if (linkedBy.linkNameSW == LinkToCenter1Name)
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }
            if (linkedBy.linkNameSW == LinkToCenter2Name)
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }

        if (Lab3D.FindLinkedToByType(labObj, LinkTypeMain) == null)
        {
            return;
        }
        // With the main link attached, the single form gives up outgoing links at both ends and
        // the double form only at end 2, matching the control types set in Update.
        if (mlType == ModelTypeSingle)
        {
            Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
            labObj.linkToPropertys[1].isEnable = false;
            Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
            labObj.linkToPropertys[2].isEnable = false;
        }
        else if (mlType == ModelTypeDouble)
        {
            Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
            labObj.linkToPropertys[2].isEnable = false;
        }
    }

    /// <summary>
    /// Moves the body or the ends onto the anchors of this object's links. It is skipped entirely
    /// while the body itself is held.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (IsOnActiveLayer(gmeObjMain) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // End colliders are re-enabled first and the loop disables them again for each end still
        // linked, so a collider stays off only while its link lasts.
        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Links through the body entry: a main link puts the body at its anchor plus
            // relativePosition, and an align link copies only the z of the linked object. Align
            // entries whose guid no longer resolves are skipped.
            if (linkedTo.linkToProperty.linkNameSW == ObjectTypeName)
            {
                if (linkedTo.linkType == LinkTypeMain)
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (linkedTo.linkType == LinkTypeAlign)
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
                    {
                        continue;
                    }
                    GameObject target = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, target.transform.position.z);
                }
            }
            else if (linkedTo.linkToProperty.linkNameSW == LinkToCenter1Name)
            {
                // End 1 is linked while end 2 is also linked, so end 1 alone moves to its anchor.
                // For the double form the arms are rebuilt from the ends: end 1 at (0.10, 0.02)
                // and end 2 at (0.04, 0.08) give width and height 0.06, scales of 6 and 6, and the
                // body moves to end 1's height.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter2Name) != null)
                {
                    linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == ModelTypeDouble)
                    {
                        float width = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float height = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(width * 100f, 1f, 1f);
                        shapesV.transform.localScale = new Vector3(1f, height * 100f, 1f);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0f, height, 0f);
                    }
                }
                else if (mlType == ModelTypeSingle)
                {
                    Vector3 before = linkToCenter1.transform.position;
                    Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += after - before;
                }
                else if (mlType == ModelTypeDouble)
                {
                    Lab3D.LinkedTo mainLink = Lab3D.FindLinkedToByType(labObj, LinkTypeMain);
                    if (mainLink != null)
                    {
                        linkToCenter1.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        float width = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float height = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesH.transform.localScale = new Vector3(width * 100f, 1f, 1f);
                        shapesV.transform.localScale = new Vector3(1f, height * 100f, 1f);
                        gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter2.transform.localPosition = new Vector3(0f, height, 0f);
                        mainLink.relativePosition = gmeObjMain.transform.position - mainLink.linkByProperty.position;
                    }
                    else
                    {
                        Vector3 before = linkToCenter1.transform.position;
                        Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                        gmeObjMain.transform.position += after - before;
                    }
                }

                // If end 1 is on the active layer, Lab3D.isMouseCtrlButton is set. The end then
                // loses its collider and moves to the linked layer.
                if (IsOnActiveLayer(linkToCenter1))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer(LinkedLayerName);
            }
            else if (linkedTo.linkToProperty.linkNameSW == LinkToCenter2Name)
            {
                // End 2 mirrors end 1. With both ends linked it moves alone and, for the double
                // form, the body takes end 2's x and end 1's local position becomes (width,0,0).
                // Otherwise the whole body is translated.
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, LinkToCenter1Name) != null)
                {
                    linkToCenter2.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    if (mlType == ModelTypeDouble)
                    {
                        float width = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
                        float height = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
                        shapesV.transform.localScale = new Vector3(1f, height * 100f, 1f);
                        shapesH.transform.localScale = new Vector3(width * 100f, 1f, 1f);
                        gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
                        linkToCenter1.transform.localPosition = new Vector3(width, 0f, 0f);
                    }
                }
                else
                {
                    Vector3 before = linkToCenter2.transform.position;
                    Vector3 after = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    gmeObjMain.transform.position += after - before;
                }

                if (IsOnActiveLayer(linkToCenter2))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer(LinkedLayerName);
            }
        }
    }
}
