/*
 * Registers a draggable lab object with the Lab3D scene and keeps its container membership, links
 * and bubble particles in step with where it sits. Awake builds one LabObjectChem with
 * desktop-bounded position limits, one link-by and one link-to property, and adds it to
 * Lab3D.labObjs, so Start and Update depend on Awake having run first. Each Update finds the
 * container under the object from its HRStep profile, sets parent and in-liquid flags, enables or
 * disables the links by the X rotation limit, then applies link positions and clamps. LateUpdate
 * reshapes the child particle system so bubbles stay inside that container. OnTriggerStay drops
 * the object into an aerosol container when the mouse is released.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;
using HighlightingSystem;
using Valve.VR;

public class chm_gao_120_JinShuPian: MonoBehaviour
{
    /// <summary>
    /// Shared record for this object; every other method reads or writes it, and Awake also adds it
    /// to Lab3D.labObjs.
    /// </summary>
    protected LabObjectChem labObj;

    /// <summary>
    /// First ParticleSystem found on this object or its children; PSXiuZheng reshapes it every
    /// LateUpdate.
    /// </summary>
    protected ParticleSystem psQiPao;


    [HideInInspector]
    public bool hasMoCa = false;

    // Use this for initialization
    void Awake() {
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        // The shown number is one less than the global counter, e.g. ObjNameNO 3 gives suffix 2.
        labObj.showName = "金属片" + (Lab3D.ObjNameNO - 1);
        labObj.isFreeObject = true;

        labObj.prefabName = "";
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;


        // X rotation starts free; Update switches it to fixed once the object is on the
        // LabObjectDisable layer.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The 0f offsets leave the clamp box equal to the desktop bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 360f);

        // Partners may attach inside the local box x -0.025..-0.005, y 0..0.1, z -0.01..0.01, at
        // most two at once.
        Lab3D.LinkByProperty a = new Lab3D.LinkByProperty();
        a.linkType = "金属片";
        a.linkNameSW = "LINK_NAME_SW";
        a.rangeMin.x = -0.025f;
        a.rangeMax.x = -0.005f;
        a.rangeMin.y = 0f;
        a.rangeMax.y = 0.1f;
        a.rangeMin.z = -0.01f;
        a.rangeMax.z = 0.01f;
        a.maxLinkCount = 2;
        labObj.linkByPropertys.Add(a);


        // Links of this type stay enabled in Update even when the others are turned off, and
        // UpdateTransFormForLink copies only z for them.
        Lab3D.LinkToProperty b = new Lab3D.LinkToProperty();
        b.linkType = "金属片等";
        b.linkNameSW = "金属片";
        b.position = gameObject.transform.position;
        b.xRevType = Lab3D.RevType.DingDian;
        b.rangeMin.y = -0.056f;//最初这里都是-0.04f正好左右面正好贴靠防止上下晃动，但是加入HR卡槽后方便燃烧会发生变形很不真实就来回各-0.016以解决
        b.rangeMax.y = -0.056f;
        b._rangeMin.y = -0.04f;
        b._rangeMax.y = 0.01f;
        b.yRevType = Lab3D.RevType.HuaDong;
        b.zRevType = Lab3D.RevType.DingDian;
        b.isCheckByColliderTrigger = false;

        psQiPao = gameObject.GetComponentInChildren<ParticleSystem>();

        labObj.linkToPropertys.Add(b);

        Lab3D.AddTCBoxA(labObj, "金属片");
        Lab3D.labObjs.Add(labObj);

    }

    void Start() {
        // Resetting to identity before Rotate makes the rotation equal the captured eulerAngles0
        // rather than adding to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.localScale = labObj.scale0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.isMiFeng = true;
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Run one Update now so parent, link and clamp state is valid before the first frame.
        Update();
    }

    private void LateUpdate() {
        PSXiuZheng(psQiPao);
    }

    // Update is called once per frame
    void Update() {
        // One-way switch: no shown code sets the X limit back to LIMIT_NONE.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE) {
            if (gameObject.layer == LayerMask.NameToLayer("LabObjectDisable")) {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            }
        }

        // While an iTween is moving the object (started in OnTriggerStay), the object and its
        // parent are kept on the LabObject layer; otherwise a fixed-X object has its local
        // rotation zeroed to sit square in its parent.
        if (this.gameObject.GetComponent<iTween>() != null) {
            gameObject.layer = LayerMask.NameToLayer("LabObject");
            if (transform.parent != null) {
                transform.parent.gameObject.layer = LayerMask.NameToLayer("LabObject");
            }
        }
        else if (labObj.limitEXType == ConstLimit.LIMIT_FIXED) {
            transform.localEulerAngles = Vector3.zero;
        }

        LabObjectChem nplabObj = null;

        float DeltaH = 0;

        // Kept so a change of container can be detected below.
        string parentNameOld = labObj.parentName;
        nplabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gameObject.transform.position, out DeltaH);
        if (nplabObj != null) {
            labObj.parentName = nplabObj.name;
            labObj.chemContainer.parentLabObj = nplabObj;

            // A positive DeltaH counts as out of liquid; aerosol containers count as in liquid
            // only when this object is actually parented to them; any other container counts as in
            // liquid.
            if (DeltaH > 0) {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else if (nplabObj.name.StartsWith("RongQiAerosol")) {
                if (gameObject.transform.parent != null && gameObject.transform.parent == nplabObj.gmeObj.transform) {
                    labObj.chemContainer.isInParentLiquid = true;
                }
                else {
                    labObj.chemContainer.isInParentLiquid = false;
                }
            }
            else {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
        }
        // E.g. moving from a container to open desk changes parentName to empty, so the
        // container's reaction is flagged for recomputation.
        if (parentNameOld != labObj.parentName) {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        if (labObj.limitEXType != ConstLimit.LIMIT_NONE) {
            foreach (Lab3D.LinkByProperty a in this.labObj.linkByPropertys) {
                a.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty a in this.labObj.linkToPropertys) {
                a.isEnable = true;
            }
        }
        else {
            foreach (Lab3D.LinkByProperty a in this.labObj.linkByPropertys) {
                a.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty a in this.labObj.linkToPropertys) {
                if (a.linkType != "金属片等") {
                    a.isEnable = false;
                }
            }
        }

        // Order matters: refresh stored positions, resolve links, move the object, clamp, then
        // refresh again so stored link positions match the final clamped transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys() {
        // Only index 0 is updated; Awake adds exactly one link-by property.
        labObj.linkByPropertys[0].position = gameObject.transform.position;
    }

    public void UpdateLinkToPropertys() {
        foreach (Lab3D.LinkToProperty a in this.labObj.linkToPropertys) {
            a.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink() {
        // While disabled and the mouse is held down, links do not move the object, so dragging is
        // not overridden.
        if (this.gameObject.layer == LayerMask.NameToLayer("LabObjectDisable")) {
            if (Lab3D.mouseState == MouseState.MouseDown) {
                return;
            }
        }
        foreach (Lab3D.LinkedTo a in labObj.linkedTos) {
            if (a.linkType != "金属片等") {
                // Requires a Rigidbody; the object is made kinematic and placed at its partner's
                // link point plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = a.linkByProperty.position + a.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("LabObjectDisable") || labObj.linkedTos.Count == 1) {
                GameObject nplLabObjGme = Lab3D.FindLabObjectByGuid(a.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, nplLabObjGme.transform.position.z);
            }
        }
    }

    private void OnTriggerStay(Collider other) {
        if (!other.name.StartsWith("RongQiAerosol")) {
            return;
        }
        // The non-null parent set here stops the drop from repeating; it lifts the object 0.15
        // above the collider, tweens it down to 0.0025 above over 0.5 s, then parents it.
        if (transform.parent == null) {
            if (labObj.limitEXType == ConstLimit.LIMIT_FIXED) {
                if (gameObject.layer == LayerMask.NameToLayer("LabObjectDisable")) {
                    if (Lab3D.mouseState == MouseState.None) {
                        gameObject.transform.position = other.transform.position + new Vector3(0, 0.15f, 0);
                        iTween.MoveTo(gameObject, other.transform.position + new Vector3(0, 0.0025f, 0), 0.5f);
                        gameObject.transform.parent = other.transform;
                    }
                }
            }
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PSXiuZheng(ParticleSystem ps) {
        if (!ps.isPlaying) {
            return;
        }
        LabObjectChem objLabRQ = null;
        float eyAdd;

        objLabRQ = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, transform.position, out eyAdd);
        // Buffer sized to the live count; GetParticles returns how many were actually copied.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int totalParticles = ps.GetParticles(particles);

        // Outside any container every bubble is removed by moving it to y 1000 with zero remaining
        // lifetime.
        if (objLabRQ == null) {
            for (int i = 0; i < totalParticles; i++) {
                particles[i].position = new Vector3(0, 1000, 0);
                particles[i].remainingLifetime = 0;
            }
            ps.SetParticles(particles, totalParticles);
            return;
        }

        // Emitter origin in the container's local space, the centre for the outward drift below.
        Vector3 localP0 = objLabRQ.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        float deg = objLabRQ.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        float addY = 0.0025f;
        float y0;
        float x1;
        float z1;
        float rr;
        float rad;
        float hhCut;


        for (int i = 0; i < totalParticles; i++) {
            Vector3 localP = objLabRQ.gmeObj.transform.InverseTransformPoint(ps.transform.TransformPoint(particles[i].position));
            y0 = localP.y;
            x1 = localP.x;
            z1 = localP.z;

            // Horizontal distance from the emitter grows by 0.01 per second with the angle kept,
            // e.g. about 0.000167 per frame at 60 fps.
            float dx = x1 - localP0.x;
            float dz = z1 - localP0.z;
            rr = Mathf.Sqrt(dx * dx + dz * dz);
            rad = Math3D.XYToRad(dx, dz);
            rr += 0.01f * Time.deltaTime;

            x1 = localP0.x + rr * Mathf.Cos(rad);
            z1 = localP0.z + rr * Mathf.Sin(rad);

            // Point projected onto the axis tilted by deg; a bubble beyond the cut plane, less
            // half of addY, is removed.
            if (x1 * Mathf.Sin(deg) + y0 * Mathf.Cos(deg) > -addY / 2 + objLabRQ.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + objLabRQ.labRongQi.cutPlanePosition.x * Mathf.Sin(deg)) {
                particles[i].position = new Vector3(0, 1000, 0);
                particles[i].remainingLifetime = 0;
                continue;
            }

            // Below the first step plus addY the bubble is pinned to that floor height, removed if
            // its radius exceeds the first step radius minus addY, and loses vertical velocity.
            if (y0 < objLabRQ.labRongQi.HRStep[0, 0] + addY) {
                rr = Mathf.Sqrt(x1 * x1 + z1 * z1);
                rad = Math3D.XYToRad(x1, z1);
                hhCut = objLabRQ.labRongQi.HRStep[0, 1] - addY;
                if (rr > hhCut) {
                    particles[i].position = new Vector3(0, 1000, 0);
                    particles[i].remainingLifetime = 0;
                }
                else {
                    particles[i].position = ps.transform.InverseTransformPoint(objLabRQ.gmeObj.transform.TransformPoint(new Vector3(x1, objLabRQ.labRongQi.HRStep[0, 0] + addY, z1)));
                }
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0, particles[i].velocity.z);
                continue;
            }

            // Wall checks use distance from the container's local origin, not from the emitter.
            rr = Mathf.Sqrt(x1 * x1 + z1 * z1);
            rad = Math3D.XYToRad(x1, z1);
            // Bubbles at or above the last step height match no band and are not wall-clipped.
            for (int j = 0; j < objLabRQ.labRongQi.HRCount - 1; j++) {
                if (y0 >= objLabRQ.labRongQi.HRStep[j, 0] && y0 < objLabRQ.labRongQi.HRStep[j + 1, 0]) {
                    // Wall radius interpolated linearly at t = (y0 - h0)/(h1 - h0); e.g. h0 0.02,
                    // h1 0.04, r0 0.03, r1 0.05, y0 0.03 gives t 0.5, radius 0.04, minus addY
                    // 0.0375.
                    hhCut = objLabRQ.labRongQi.HRStep[j, 1] + (1 - (objLabRQ.labRongQi.HRStep[j + 1, 0] - y0) / (objLabRQ.labRongQi.HRStep[j + 1, 0] - objLabRQ.labRongQi.HRStep[j, 0])) * (objLabRQ.labRongQi.HRStep[j + 1, 1] - objLabRQ.labRongQi.HRStep[j, 1]) - addY;
                    if (rr > hhCut) {
                        particles[i].position = new Vector3(0, 1000, 0);
                        particles[i].remainingLifetime = 0;
                    }
                    break;
                }
            }
        }

        // Writes back all copied particles, including removed ones with zero lifetime.
        ps.SetParticles(particles, totalParticles);
    }
}
