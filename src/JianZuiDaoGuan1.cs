/*
 * Builds and drives a two-ended lab object. Awake finds its child parts, registers drag controls
 * for both ends and fills a LabObjectChem record with link entries and data slots, then adds it to
 * Lab3D.labObjs; Start and Update index those entries, so Awake must run first. Each frame Update
 * settles the rigidbody and rotation, shows or hides end parts by link state, and runs a refresh,
 * link, clamp, refresh pass over the link entries. LateUpdate scans ChemCommon.logicDaoGuans for
 * entries naming this object and emits particles from the matching end. The amounts stored in
 * floatDates[0] and [1] set how many particles, which are then confined to the other object's
 * shape.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;

public partial class JianZuiDaoGuan1 : MonoBehaviour
{

    void Awake()
    {
        // Each end is found by name prefix, and its starting local position is saved so Update can
        // return the end there after a drag.
        linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712));
        orgPosLink1 = this.linkToCenter1.transform.localPosition;
        orgEulerLink1 = this.linkToCenter1.transform.localEulerAngles;
        linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742));
        orgPosLink2 = this.linkToCenter2.transform.localPosition;
        orgEulerLink2 = this.linkToCenter2.transform.localEulerAngles;

        // The EmissionModule is a handle into its particle system, so setting rate on the cached
        // copy in LateUpdate changes the live system.
        gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33350));
        psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;
        gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33392));
        psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
        emQiPaoTypeC2 = psQiPaoTypeC2.emission;

        shapesH = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33492));
        // shapeH's MeshRenderer is toggled every frame in Update.
        shapeH = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20402));

        // These end meshes are shown or hidden by Update depending on whether each end links out
        // or is linked to.
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20362));
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33772));
        sphere1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(20384));
        sphere2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33794));

        // Both ends get identical controls: type 1, a guide line from (0,-1,0) to (0,1,0), a 90°
        // rotation about X and no min/max check, each added to the shared Lab3D.tranCtrls list.
        Lab3D.TranslateControl tc;
        {
            tc = new Lab3D.TranslateControl();
            tc.gameObject = linkToCenter1;
            tc.type = 1;
            tc.isCheckMinMax = false;
            tc.position = new Vector3(0, 0, 0);
            tc.lineBegin = new Vector3(0, -1, 0);
            tc.lineEnd = new Vector3(0, 1, 0);
            tc.rotate = new Vector3(90, 0, 0);
            Lab3D.tranCtrls.Add(tc);
        }
        {
            tc = new Lab3D.TranslateControl();
            tc.gameObject = linkToCenter2;
            tc.type = 1;
            tc.isCheckMinMax = false;
            tc.position = new Vector3(0, 0, 0);
            tc.lineBegin = new Vector3(0, -1, 0);
            tc.lineEnd = new Vector3(0, 1, 0);
            tc.rotate = new Vector3(90, 0, 0);
            Lab3D.tranCtrls.Add(tc);
        }

        //通用属性
        this.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33466) + Lab3D.ObjNameNO++;
        // Built as LabObjectChem but stored in a LabObject field, so chem-only members are not
        // reached through labObj here.
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.parentName = "";
        labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042);
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.0f;
        labObj.limitPXType = ConstLimit.LIMIT_NONE;
        labObj.limitPYType = ConstLimit.LIMIT_NONE;
        labObj.limitPZType = ConstLimit.LIMIT_NONE;
        // Bounds are inset 0.03 from the desktop edges on x and z, and the minimum y is raised by
        // 0.005, matching Start's height floor; e.g. desktopMin.x = -0.5 gives -0.47.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
        // X and Y rotation are fixed and Z is free, which fits Update rotating the object only
        // about Z.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        //开始本地属性
        {
            // One link-by entry per end, in index order 0 then 1, which UpdateLinkByPropertys and
            // linkToPropertys[1] rely on. Each accepts a single link within ±0.01 on x and y and
            // ±0.0001 on z.
            Lab3D.LinkByProperty lp;
            lp = new Lab3D.LinkByProperty();
            lp.rangeMin = new Vector3(-0.01f, -0.01f, -0.0001f);
            lp.rangeMax = new Vector3(0.01f, 0.01f, 0.0001f);
            lp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712);
            lp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
            lp.maxLinkCount = 1;
            labObj.linkByPropertys.Add(lp);
            lp = new Lab3D.LinkByProperty();
            lp.rangeMin = new Vector3(-0.01f, -0.01f, -0.0001f);
            lp.rangeMax = new Vector3(0.01f, 0.01f, 0.0001f);
            lp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742);
            lp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
            lp.maxLinkCount = 1;
            labObj.linkByPropertys.Add(lp);
        }
        {
            // Three link-to entries are added in index order: 0 for the body, 1 for end 1 and 2
            // for end 2. UpdateLinkToPropertys and UpdateTransFormForLink address them by these
            // positions.
            Lab3D.LinkToProperty lp;
            lp = new Lab3D.LinkToProperty();
            lp.rangeMin = new Vector3(0, 0, 0);
            // Only y of rangeMax is set, so the body link slides along Y between 0 and 0.03 and is
            // pinned on X and Z by DingDian.
            lp.rangeMax.y = 0.03f;
            lp._rangeMin.y = 0f;
            lp._rangeMax.y = 0.03f;
            lp.position = new Vector3(0, 0, 0);
            lp.xRevType = Lab3D.RevType.DingDian;
            lp.yRevType = Lab3D.RevType.HuaDong;
            lp.zRevType = Lab3D.RevType.DingDian;
            lp.isStrong = true;
            // Uses the same string as labObj.type, so UpdateTransFormForLink recognises body links
            // by this name.
            lp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042);
            lp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(22362);
            labObj.linkToPropertys.Add(lp);
            lp = new Lab3D.LinkToProperty();
            lp.rangeMin = new Vector3(0, 0, 0);
            lp.position = new Vector3(0, 0, 0);
            lp.xRevType = Lab3D.RevType.DingDian;
            lp.yRevType = Lab3D.RevType.DingDian;
            lp.zRevType = Lab3D.RevType.DingDian;
            // End 1 links out under the name and type of its own link-by entry.
            lp.linkNameSW = labObj.linkByPropertys[0].linkNameSW;
            lp.linkType = labObj.linkByPropertys[0].linkType;
            labObj.linkToPropertys.Add(lp);
            lp = new Lab3D.LinkToProperty();
            lp.rangeMin = new Vector3(0, 0, 0);
            lp.position = new Vector3(0, 0, 0);
            lp.xRevType = Lab3D.RevType.DingDian;
            lp.yRevType = Lab3D.RevType.DingDian;
            lp.zRevType = Lab3D.RevType.DingDian;
            // Same name and type strings as linkByPropertys[1], written out rather than copied as
            // index 1 does.
            lp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742);
            lp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20524);
            labObj.linkToPropertys.Add(lp);
        }
        // Receives the same type string used for labObj.type and linkToPropertys[0].
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042));

        // floatDates[0] and [1] are per-end amounts that TakeQiPaoCount turns into particle counts
        // and reduces. vector3Dates keeps both ends' starting local positions.
        labObj.intDates.Add(0);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.floatDates.Add(0f);
        labObj.vector3Dates.Add(this.linkToCenter1.transform.localPosition);
        labObj.vector3Dates.Add(this.linkToCenter2.transform.localPosition);
        // The record is added to the global list only after it is fully built.
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        // isRigidbody is set to false in Awake, so this only applies if it is changed between
        // Awake and Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Lifts the object to at least y = 0.005, the same floor used for limitMinPosition.
        if (this.gameObject.transform.position.y < 0.005f)
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 0.005f, this.gameObject.transform.position.z);
        }
        //固定部分
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Update is called directly so rotation snapping, end visibility and link placement are
        // applied once before the first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // While this object is on the checked layer and the mouse is down, its rigidbody, if any,
        // is held still with gravity off and zero velocity.
        if ((this.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) &&
            (Lab3D.mouseState == MouseState.MouseDown)
        )
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0, 0);
            }
        }
        else
        {
            // Otherwise the stored gravity and kinematic flags are restored and only vertical
            // velocity is kept, so the object never drifts in x or z.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        float radRotate;
        float degRotate;
        // Direction in world XY of the vector from end 2 to end 1, converted to degrees for
        // snapping.
        radRotate = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
        degRotate = radRotate * Mathf.Rad2Deg;
        // Snapping happens only while at least one end is unlinked. With both ends linked the
        // angle follows them unchanged.
        if ((Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)) == null) ||
            (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)) == null)
        )
        {
            // Angles within 3° of a right angle snap to it; e.g. 88.5 becomes 90 and the object
            // turns +1.5. 357 becomes 0, giving a turn of -357, the same as +3. At 45 nothing
            // snaps and the turn is 0.
            if (Mathf.Abs(degRotate - 0) < 3)
            {
                degRotate = 0;
            }
            else
            {
                if (Mathf.Abs(degRotate - 90) < 3)
                {
                    degRotate = 90;
                }
                else
                {
                    if (Mathf.Abs(degRotate - 180) < 3)
                    {
                        degRotate = 180;
                    }
                    else
                    {
                        if (Mathf.Abs(degRotate - 270) < 3)
                            degRotate = 270;
                        else if (Mathf.Abs(degRotate - 360) < 3)
                            degRotate = 0;
                    }
                }
            }
        }
        // Rotate adds to the current rotation rather than setting it, so only the snap correction
        // is applied.
        this.gameObject.transform.Rotate(0, 0, degRotate - radRotate * Mathf.Rad2Deg);

        // When an end is on the checked layer and the mouse is idle, it returns to its saved local
        // position.
        if ((linkToCenter1.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) &&
            (Lab3D.mouseState == MouseState.None)
        )
        {
            linkToCenter1.transform.localPosition = orgPosLink1;
        }
        if ((linkToCenter2.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))) &&
            (Lab3D.mouseState == MouseState.None)
        )
        {
            linkToCenter2.transform.localPosition = orgPosLink2;
        }

        // The end mesh and sphere are visible only while that end links out to something.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)) == null)
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
            sphere1.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
            sphere1.GetComponent<Renderer>().enabled = true;
        }
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)) == null)
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = false;
            sphere2.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            cylinder2.GetComponent<MeshRenderer>().enabled = true;
            sphere2.GetComponent<MeshRenderer>().enabled = true;
        }
        // This check runs after the one above so that an end linked to by another object shows its
        // cylinder even when the sphere stays hidden.
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)) != null)
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)) != null)
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }

        // The global flag forces shapeH visible. Otherwise it shows only while the object is on
        // the checked layer.
        if (Lab3D.isAlwaysShowShadow) {
            shapeH.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            if (this.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
            {
                shapeH.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                shapeH.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        // The entries are refreshed, Lab3D.UpdateLinkTos runs, the object is moved to its links
        // and clamped, then refreshed again so stored positions match the final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Emitters follow the ends after all moves for this frame, so LateUpdate reads the settled
        // positions.
        gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
        gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;
    }

    void LateUpdate()
    {
        float radRotate;
        // Both emitters get the same start speed, -0.05·sin of the angle between them; e.g. 90°
        // gives -0.05 and 0° gives 0.
        radRotate = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
        psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(radRotate);
        psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(radRotate);

        // Each entry is checked for this object on side 1 and again on side 2, so one entry can
        // drive both ends. LinkNO 1 selects end 1's emitter and floatDates[0]; any other value
        // selects end 2 and index 1.
        foreach (var logic in ChemCommon.logicDaoGuans)
        {
            ParticleSystem ps;
            ParticleSystem.EmissionModule em;
            int index;
            int count;
            if (logic.daoGuan1 == labObj)
            {
                if (logic.daoGuan1LinkNO == 1)
                {
                    ps = psQiPaoTypeC1;
                    em = emQiPaoTypeC1;
                    index = 0;
                }
                else
                {
                    ps = psQiPaoTypeC2;
                    em = emQiPaoTypeC2;
                    index = 1;
                }
                var otherLabobj = logic.labObj1 as LabObjectChem;
                // Three kinds of partner are handled: a chem object, no partner, or a non-chem
                // object whose name starts with "ShuiCao". Any other partner leaves the emitter
                // untouched.
                if (otherLabobj != null)
                {
                    // Outside edit station 1 the system is paused, freezing the particles already
                    // present.
                    if (Lab3D.iEditStation == 1)
                    {
                        if (logic.isUnderLiquid1)
                        {
                            // The amount is scaled by temperature over standard temperature and
                            // divided by pressure over standard pressure. E.g. at standard
                            // temperature and twice standard pressure it is halved.
                            if (otherLabobj.chemContainer.all_yeti_tiji > 0.1f)
                            {
                                count = TakeQiPaoCount(index, labObj.floatDates[index] * (otherLabobj.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj.chemContainer.fPa / Lab3D.standardAP));
                                if (count > 0)
                                {
                                    Math3D.intVar1 += count;
                                    ps.Emit(count);
                                }
                                // The rate is zeroed so only the explicit Emit calls create
                                // particles, while Play keeps the existing ones moving.
                                em.rate = new ParticleSystem.MinMaxCurve(0f);
                                ps.Play();
                                QiPaoXiuZhengDG(ps, otherLabobj);
                            }
                            else
                            {
                                // With 0.1 or less of liquid volume, the particles are stopped and
                                // cleared at once.
                                ps.Stop();
                                ps.Clear();
                            }
                        }
                        else
                        {
                            // Out of the liquid, no new particles start, but the remaining ones
                            // are still confined to the partner's shape.
                            ps.Stop();
                            QiPaoXiuZhengDG(ps, otherLabobj);
                        }
                    }
                    else
                    {
                        ps.Pause();
                    }
                }
                else if (logic.labObj1 == null)
                {
                    ps.Stop();
                    ps.Clear();
                }
                else if (logic.labObj1.name.StartsWith("ShuiCao"))
                {
                    if (Lab3D.iEditStation != 1)
                    {
                        ps.Pause();
                    }
                    else
                    {
                        // The tank case scales only by environment temperature, with no pressure
                        // term.
                        count = TakeQiPaoCount(index, labObj.floatDates[index] * (Lab3D.environmentT / Lab3D.standardT));
                        if (count > 0)
                        {
                            Math3D.intVar1 += count;
                            ps.Emit(count);
                        }
                        em.rate = new ParticleSystem.MinMaxCurve(0f);
                        ps.Play();
                        QiPaoXiuZhengDGInShuiCao(ps, logic.labObj1);
                    }
                }
            }

            // Entries not naming this object on side 2 end here, after any side-1 handling.
            if (logic.daoGuan2 != labObj)
                continue;
            if (logic.daoGuan2LinkNO == 1)
            {
                ps = psQiPaoTypeC1;
                em = emQiPaoTypeC1;
                index = 0;
            }
            else
            {
                ps = psQiPaoTypeC2;
                em = emQiPaoTypeC2;
                index = 1;
            }
            var otherLabobj2 = logic.labObj2 as LabObjectChem;
            if (otherLabobj2 != null)
            {
                if (Lab3D.iEditStation == 1)
                {
                    if (logic.isUnderLiquid2)
                    {
                        if (otherLabobj2.chemContainer.all_yeti_tiji > 0.1f)
                        {
                            count = TakeQiPaoCount(index, labObj.floatDates[index] * (otherLabobj2.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj2.chemContainer.fPa / Lab3D.standardAP));
                            if (count > 0)
                            {
                                ps.Emit(count);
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
                    else
                    {
                        ps.Stop();
                        QiPaoXiuZhengDG(ps, otherLabobj2);
                    }
                }
                else
                {
                    ps.Pause();
                }
            }
            else if (logic.labObj2 == null)
            {
                ps.Stop();
                ps.Clear();
            }
            else if (logic.labObj2.name.StartsWith("ShuiCao"))
            {
                if (Lab3D.iEditStation != 1)
                {
                    ps.Pause();
                }
                else
                {
                    count = TakeQiPaoCount(index, labObj.floatDates[index] * (Lab3D.environmentT / Lab3D.standardT));
                    if (count > 0)
                    {
                        ps.Emit(count);
                    }
                    em.rate = new ParticleSystem.MinMaxCurve(0f);
                    ps.Play();
                    QiPaoXiuZhengDGInShuiCao(ps, logic.labObj2);
                }
            }
        }
    }

    /// <summary>
    /// Turns an amount into whole particles at 0.06544985 per particle and keeps the fractional
    /// rest in floatDates. E.g. tiJi 0.2 gives 3.0558: 3 are returned and the stored value is
    /// multiplied by 0.0558/3.0558. Values up to and including 1 return 0 and leave the store
    /// alone.
    /// </summary>
    int TakeQiPaoCount(int index, float tiJi)
    {
        float qiPaoCount = tiJi / 0.06544985f;
        int count = (int)qiPaoCount;
        if (qiPaoCount > 1f)
        {
            labObj.floatDates[index] = labObj.floatDates[index] * (qiPaoCount - count) / qiPaoCount;
            // The remainder is computed before this cap, so any whole particles above 6 are
            // dropped, not carried over.
            if (count > 6)
                count = 6;
            return count;
        }
        return 0;
    }

    GameObject shapesH;
    GameObject shapesV;
    GameObject shapeH;
    GameObject shapeV;
    /// <summary>
    /// Link end objects and their saved local pose, filled in Awake. The positions are restored in
    /// Update.
    /// </summary>
    GameObject linkToCenter1;
    GameObject linkToCenter2;
    Vector3 orgPosLink1;
    Vector3 orgEulerLink1;
    Vector3 orgPosLink2;
    Vector3 orgEulerLink2;
    GameObject cylinder1;
    GameObject cylinder2;
    GameObject sphere1;
    GameObject sphere2;
    GameObject sphereHalf;
    GameObject gmeParticleQiPaoTypeC1;
    GameObject gmeParticleQiPaoTypeC2;
    ParticleSystem psQiPaoTypeC1;
    ParticleSystem psQiPaoTypeC2;
    ParticleSystem.EmissionModule emQiPaoTypeC1;
    ParticleSystem.EmissionModule emQiPaoTypeC2;
    /// <summary>
    /// The shared record built in Awake and read by every method here and by the Lab3D helpers.
    /// </summary>
    LabObject labObj;

    /// <summary>
    /// Link-by positions track the ends in world space. Both are re-enabled first, so each call
    /// recomputes from current links: an end that already links out accepts no incoming link.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
        labObj.linkByPropertys[0].isEnable = true;
        labObj.linkByPropertys[1].isEnable = true;
        foreach (var linkto1 in labObj.linkedTos)
        {
            if (linkto1.linkToProperty.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712))
            {
                labObj.linkByPropertys[0].isEnable = false;
            }
            if (linkto1.linkToProperty.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742))
            {
                labObj.linkByPropertys[1].isEnable = false;
            }
        }
    }
    public void UpdateLinkToPropertys()
    {
        // The body link-to position is written to index 0 and also to index 3.
        labObj.linkToPropertys[0].position = this.gameObject.transform.position;
        // Index 1 is positioned at end 1 and is disabled when end 1 is linked by something, and
        // index 2 when end 2 is. An end that receives a link cannot also link out.
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = this.gameObject.transform.position;
        labObj.linkToPropertys[1].isEnable = true;
        labObj.linkToPropertys[2].isEnable = true;
        foreach (var linkto1 in labObj.linkedBys)
        {
            if (linkto1.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712))
            {
                // Existing links through the entry are removed before it is disabled, so current
                // links are dropped and not merely blocked.
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
                labObj.linkToPropertys[1].isEnable = false;
            }
            if (linkto1.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742))
            {
                Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
                labObj.linkToPropertys[2].isEnable = false;
            }
        }
        // When the body has a link of the same type as linkToPropertys[0], neither end may link
        // out.
        if (Lab3D.FindLinkedToByType(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(22362)) != null)
        {
            Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
            labObj.linkToPropertys[1].isEnable = false;
            Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
            labObj.linkToPropertys[2].isEnable = false;
        }
    }
    /// <summary>
    /// Places the object and its ends according to current outgoing links. Nothing moves while the
    /// object itself is being dragged.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if ((Lab3D.mouseState == MouseState.MouseDown) &&
            (this.gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        )
        {
            return;
        }
        // Colliders are re-enabled every call and disabled again below only for ends that are
        // still linked.
        linkToCenter1.GetComponent<Collider>().enabled = true;
        linkToCenter2.GetComponent<Collider>().enabled = true;
        // Entries are applied in list order, so a later link can override a position set by an
        // earlier one.
        foreach (var linkto in labObj.linkedTos)
        {
            if (linkto.linkToProperty.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042))
            {
                if (linkto.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(22362))
                {
                    // For this link type the body sits at the target's position plus the stored
                    // offset.
                    labObj.gmeObj.transform.position = linkto.linkByProperty.position + linkto.relativePosition;
                }
                else
                {
                    if (linkto.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
                    {
                        //轴向相同合
                        var o = Lab3D.FindLabObjectByGuid(linkto.guid);
                        if (o != null)
                        {
                            GameObject gmeOther = o.gmeObj;
                            labObj.gmeObj.transform.position = new Vector3(
                                labObj.gmeObj.transform.position.x,
                                labObj.gmeObj.transform.position.y,
                                gmeOther.transform.position.z
                            );
                        }
                    }
                }
                continue;
            }
            if (linkto.linkToProperty.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712))
            {
                Vector3 p1;
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742)) == null)
                {
                    p1 = linkToCenter1.transform.position;
                    this.gameObject.transform.position += linkto.linkByProperty.position + linkto.relativePosition - p1;
                }
                else
                {
                    linkToCenter1.transform.position = linkto.linkByProperty.position + linkto.relativePosition;
                }
                if (linkToCenter1.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                {
                    // A linked end that was on the checked layer sets Lab3D.isMouseCtrlButton. The
                    // end is then made unpickable by turning off its collider and moving it to the
                    // other layer.
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter1.GetComponent<Collider>().enabled = false;
                linkToCenter1.layer = LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
                continue;
            }
            if (linkto.linkToProperty.linkNameSW == DyyVDbaRvM1YfIq9il.KX0HrYNeb(33742))
            {
                Vector3 p2;
                if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33712)) == null)
                {
                    p2 = linkToCenter2.transform.position;
                    // Same rule as end 1: the body moves unless end 1 is also linked.
                    this.gameObject.transform.position += linkto.linkByProperty.position + linkto.relativePosition - p2;
                }
                else
                {
                    linkToCenter2.transform.position = linkto.linkByProperty.position + linkto.relativePosition;
                }
                if (linkToCenter2.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
                {
                    Lab3D.isMouseCtrlButton = true;
                }
                linkToCenter2.GetComponent<Collider>().enabled = false;
                linkToCenter2.layer = LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2870));
            }
        }
    }

    #region  =================Chm================		

    /// <summary>
    /// Reshapes this emitter's particles in the partner container's local space, where HRStep[k,0]
    /// is a height and HRStep[k,1] the radius at that height.
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
    {
        var vs3Thiz = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        ParticleSystem.Particle[] particles;
        particles = new ParticleSystem.Particle[ps.particleCount];
        int parCount = ps.GetParticles(particles);
        Vector3 vs3Temp;
        int j;
        int topIndex;
        bool isDeleteParticle;
        bool isOutside;
        float newY;
        float newX;
        float newZ;
        float limitY;
        float angle;
        float sin_angle;
        float cos_angle;
        float deltaX;
        float deltaZ;
        float particleXZDis;
        float particleXZRad;
        float particleXZDisNew;
        float habngRadiusDis;
        // offset keeps particles 0.0025 inside every limit.
        float offset = 0.0025f;
        bool isDaoZhi = otherLabobj.labRongQi.isDaoZhi;
        int topStep = otherLabobj.labRongQi.HRCount - 1;

        // The tilt angle is turned into sine and cosine once, for the plane test on each particle.
        angle = otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        cos_angle = Mathf.Cos(angle);
        sin_angle = Mathf.Sin(angle);

        for (j = 0; j < parCount; j++)
        {
            vs3Temp = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[j].position);
            newX = vs3Temp.x;
            newY = vs3Temp.y;
            newZ = vs3Temp.z;
            deltaX = newX - vs3Thiz.x;
            deltaZ = newZ - vs3Thiz.z;
            particleXZDis = Mathf.Sqrt(deltaX * deltaX + deltaZ * deltaZ);
            particleXZRad = Math3D.XYToRad(deltaX, deltaZ);
            // Each call pushes particles 0.01·deltaTime further out horizontally from the emitter,
            // so they spread as they rise.
            particleXZDis += 0.01f * Time.deltaTime;
            newX = vs3Thiz.x + particleXZDis * Mathf.Cos(particleXZRad);
            newZ = vs3Thiz.z + particleXZDis * Mathf.Sin(particleXZRad);

            // Upright containers remove particles beyond the tilted cut plane, x·sin + y·cos past
            // the plane's value. Inverted ones remove particles below the plane's y.
            if (isDaoZhi)
            {
                isDeleteParticle = newY - offset < otherLabobj.labRongQi.cutPlanePosition.y;
            }
            else
            {
                isDeleteParticle = newX * sin_angle + newY * cos_angle > -offset + otherLabobj.labRongQi.cutPlanePosition.y * cos_angle + otherLabobj.labRongQi.cutPlanePosition.x * sin_angle;
            }
            if (isDeleteParticle)
            {
                // Removed particles are sent far away with zero lifetime, so they vanish on the
                // next simulation step.
                particles[j].position = new Vector3(0f, 1000f, 0f);
                particles[j].remainingLifetime = 0;
                continue;
            }

            // Wall distance and direction are measured from the container's local origin, not from
            // the emitter.
            particleXZDisNew = Mathf.Sqrt(newX * newX + newZ * newZ);
            particleXZRad = Math3D.XYToRad(newX, newZ);
            if (isDaoZhi)
            {
                // A particle past the closed end (top step if inverted, first step otherwise) is
                // held at that height. It is limited to the first step's radius and loses its
                // vertical velocity.
                isOutside = newY + offset > otherLabobj.labRongQi.HRStep[topStep, 0];
                limitY = otherLabobj.labRongQi.HRStep[topStep, 0] - offset;
            }
            else
            {
                isOutside = newY < otherLabobj.labRongQi.HRStep[0, 0] + offset;
                limitY = otherLabobj.labRongQi.HRStep[0, 0] + offset;
            }
            if (isOutside)
            {
                habngRadiusDis = otherLabobj.labRongQi.HRStep[0, 1] - offset;
                if (particleXZDisNew > habngRadiusDis)
                {
                    vs3Temp = new Vector3(habngRadiusDis * Mathf.Cos(particleXZRad), limitY, habngRadiusDis * Mathf.Sin(particleXZRad));
                }
                else
                {
                    vs3Temp = new Vector3(newX, limitY, newZ);
                }
                particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(vs3Temp);
                particles[j].velocity = new Vector3(particles[j].velocity.x, 0f, particles[j].velocity.z);
                continue;
            }

            // Finds the step band containing the height and interpolates the wall radius. E.g.
            // bands at 0 and 0.1 with radii 0.02 and 0.04 give 0.03 at y 0.05, minus offset
            // 0.0275. Heights in no band are not limited.
            for (topIndex = 0; topIndex < topStep; topIndex++)
            {
                if ((newY >= otherLabobj.labRongQi.HRStep[topIndex, 0]) &&
                    (newY < otherLabobj.labRongQi.HRStep[topIndex + 1, 0]))
                {
                    habngRadiusDis = otherLabobj.labRongQi.HRStep[topIndex, 1] + (1 - (otherLabobj.labRongQi.HRStep[topIndex + 1, 0] - newY) / (otherLabobj.labRongQi.HRStep[topIndex + 1, 0] - otherLabobj.labRongQi.HRStep[topIndex, 0])) * (otherLabobj.labRongQi.HRStep[topIndex + 1, 1] - otherLabobj.labRongQi.HRStep[topIndex, 1]) - offset;
                    if (particleXZDisNew > habngRadiusDis)
                    {
                        newX = habngRadiusDis * Mathf.Cos(particleXZRad);
                        newZ = habngRadiusDis * Mathf.Sin(particleXZRad);
                    }
                    break;
                }
            }
            particles[j].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(newX, newY, newZ));
        }
        // Writes back only the parCount particles that GetParticles filled.
        ps.SetParticles(particles, parCount);
    }

    /// <summary>
    /// Same spreading as QiPaoXiuZhengDG, but inside a fixed box in the partner's local space:
    /// removal above y 0.056, x within ±0.092, z within ±0.063 and a floor at 0.0075.
    /// </summary>
    void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
    {
        Vector3 vs3Thiz = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        ParticleSystem.Particle[] particles;
        particles = new ParticleSystem.Particle[ps.particleCount];
        int parCount = ps.GetParticles(particles);
        int j;
        float x, y, z;
        Vector3 vs3Temp;
        float deltaX;
        float deltaZ;
        float particleXZDis;
        float particleXZRad;
        bool isBottom;
        float xzRadiusMaxDis;
        float offset = 0.0025f;
        xzRadiusMaxDis = 0.092f;

        for (j = 0; j < parCount; j++)
        {
            vs3Temp = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[j].position);
            y = vs3Temp.y;
            x = vs3Temp.x;
            z = vs3Temp.z;
            deltaX = x - vs3Thiz.x;
            deltaZ = z - vs3Thiz.z;
            particleXZDis = Mathf.Sqrt(deltaX * deltaX + deltaZ * deltaZ);
            particleXZRad = Math3D.XYToRad(deltaX, deltaZ);
            particleXZDis += 0.01f * Time.deltaTime;
            x = vs3Thiz.x + particleXZDis * Mathf.Cos(particleXZRad);
            z = vs3Thiz.z + particleXZDis * Mathf.Sin(particleXZRad);

            if (y > 0.056f)
            {
                particles[j].position = new Vector3(0f, 1000f, 0f);
                particles[j].remainingLifetime = 0;
                continue;
            }
            isBottom = y < 0.005f + offset;
            // Only particles past a wall are moved, to 0.0025 inside it; e.g. x -0.095 becomes
            // -0.0895, while -0.091 is left as it is.
            if (x < -xzRadiusMaxDis)
            {
                x = -xzRadiusMaxDis + offset;
            }
            else if (x > xzRadiusMaxDis)
            {
                x = xzRadiusMaxDis - offset;
            }
            if (isBottom)
            {
                y = 0.005f + offset;
            }
            if (z < -0.063f)
            {
                z = -0.063f + offset;
            }
            else if (z > 0.063f)
            {
                z = 0.063f - offset;
            }
            // Particles resting on the floor lose vertical velocity so they stay down there.
            if (isBottom)
            {
                particles[j].velocity = new Vector3(particles[j].velocity.x, 0f, particles[j].velocity.z);
            }
            particles[j].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
        }
        ps.SetParticles(particles, parCount);
    }
    #endregion
}
