/*
 * Registers a draggable lab object for its GameObject in Awake: a Lab3D record with desktop
 * position limits, one link-by slot and one link-to slot, all added to Lab3D.labObjs. Start
 * restores the recorded transform, sets up its chemContainer and runs one Update at once. Each
 * Update works out which container the object sits in and whether it is in that container's
 * liquid. It then turns links on or off, snaps the object to its links and clamps it. LateUpdate
 * trims the child particle system so that bubbles stay inside the container's profile.
 */
using System.Collections.Generic;
using UnityEngine;

public class chm_gao_045_JinShuPian : MonoBehaviour {
    protected LabObjectChem labObj;
    protected ParticleSystem psQiPao;

    [HideInInspector]
    public bool hasMoCa;

    void Awake() {
        // Only the first ParticleSystem found among this object and its children is trimmed by
        // LateUpdate.
        psQiPao = this.gameObject.GetComponentInChildren<ParticleSystem>();
        labObj = new LabObjectChem();
        labObj.name = this.gameObject.name;
        // The shown name gets Lab3D.ObjNameNO minus one appended as its number.
        labObj.showName = "金属片" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.gmeObj = this.gameObject;
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        // The margins are 0, so the position limits are exactly the desktop bounds.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 360);
        labObj.prefabName = "";
        labObj.isUseGravity = false;
        labObj.isFreeObject = true;
        labObj.isKinematic = false;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.isRigidbody = false;
        labObj.isCastShadows = true;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = "f";
        linkByProperty.rangeMin.x = -0.025f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMin.z = -0.01f;
        linkByProperty.rangeMax.x = -0.005f;
        linkByProperty.rangeMax.y = 0.1f;
        linkByProperty.rangeMax.z = 0.01f;
        // Up to two objects can link onto this slot. It accepts partners whose offset falls inside
        // the x, y and z range set above.
        linkByProperty.maxLinkCount = 2;
        linkByProperty.linkType = "f";
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkNameSW = "f";
        // Two y ranges are set: the underscored pair (-0.04..0.01) and the plain pair (-0.085..0).
        linkToProperty._rangeMin.y = -0.04f;
        linkToProperty.rangeMin.y = -0.085f;
        linkToProperty.rangeMax.y = 0f;
        linkToProperty._rangeMax.y = 0.01f;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.linkType = "f";
        linkToProperty.position = this.gameObject.transform.position;
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "f");

        Lab3D.labObjs.Add(labObj);

        // Seeds both link positions from the current transform, so the link records hold a real
        // position before any Update runs.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Use this for initialization
    void Start() {
        // The rotation is reset to identity before rotating by eulerAngles0, so it matches the
        // stored angles rather than adding to the scene rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly computes the container, liquid and link state before the first
        // frame renders.
        Update();
    }

    void LateUpdate() {
        PSXiuZheng(psQiPao);
    }

    void Update() {
        // Once the object has been on layer Mask006, X rotation becomes fixed. Nothing here sets
        // it back to NONE, so the links below stay enabled from then on.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE) {
            if (this.gameObject.layer == LayerMask.NameToLayer("Mask006")) {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            }
        }

        // While an iTween component is attached, for example during the drop animation that
        // OnTriggerStay starts, the object and its parent are forced onto layer Mask002.
        if (this.gameObject.GetComponent<iTween>() != null) {
            this.gameObject.layer = LayerMask.NameToLayer("Mask002");
            if (this.transform.parent != null) {
                this.transform.parent.gameObject.layer = LayerMask.NameToLayer("Mask002");
            }
        } else if (labObj.limitEXType == ConstLimit.LIMIT_FIXED) {
            transform.localEulerAngles = Vector3.zero;
        }

        // The previous parent name is kept, so a change of container can be detected after the
        // lookup.
        string chacha0 = labObj.parentName;
        float heightTest0 = 0f;
        LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gameObject.transform.position, out heightTest0);
        if (parentLabObj != null) {
            labObj.parentName = parentLabObj.name;
            labObj.chemContainer.parentLabObj = parentLabObj;
            // A positive height from the lookup counts as above the liquid. Zero or below counts
            // as in it, except for the case handled next.
            if (heightTest0 > 0) {
                labObj.chemContainer.isInParentLiquid = false;
            } else {
                // For this container type, the object is only in the liquid once it is parented to
                // that container's transform. OnTriggerStay sets up that parenting.
                if (parentLabObj.name.StartsWith("prefab_RQ_yuancibiaoqiping_01")) {
                    if (gameObject.transform.parent != null && gameObject.transform.parent == parentLabObj.gmeObj.transform) {
                        labObj.chemContainer.isInParentLiquid = true;
                    } else {
                        labObj.chemContainer.isInParentLiquid = false;
                    }
                } else {
                    labObj.chemContainer.isInParentLiquid = true;
                }

            }
        } else {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
        }

        // Any change of container, including leaving one (name becomes ""), marks the automatic
        // reaction for recomputation.
        if (chacha0 != labObj.parentName) {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        // With X rotation free, every link-by slot and every non-faucet link-to slot is disabled.
        // Once X is fixed, all of them are enabled.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE) {
            using (List<Lab3D.LinkByProperty>.Enumerator e = labObj.linkByPropertys.GetEnumerator()) {
                while (e.MoveNext()) {
                    e.Current.isEnable = false;
                }
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                if (linkToProperty.linkType != "faucet") {
                    linkToProperty.isEnable = false;
                }
            }
        } else {
            using (List<Lab3D.LinkByProperty>.Enumerator e = labObj.linkByPropertys.GetEnumerator()) {
                while (e.MoveNext()) {
                    e.Current.isEnable = true;
                }
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
                linkToProperty.isEnable = true;
            }
        }

        // The order matters: refresh the link positions, resolve links, snap to them, then clamp.
        // The positions are refreshed again afterwards, so the link records match the final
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

    public void UpdateLinkByPropertys () {
        // Only index 0 is updated. Awake adds exactly one link-by slot.
        labObj.linkByPropertys[0].position = this.gameObject.transform.position;
    }

    public void UpdateLinkToPropertys () {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink () {
        // Snapping is skipped while the object is on layer Mask006 and the mouse is down, so the
        // link does not override that movement.
        if (this.gameObject.layer == LayerMask.NameToLayer("Mask006") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }
        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos) {
            if (linkTo.linkType != "faucet") {
                // For a non-faucet link, the rigidbody is made kinematic and the object is placed
                // at the linker's position plus the stored relative offset. With several links,
                // the last one in the list wins.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
            } else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Mask006") || labObj.linkedTos.Count == 1) {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.name.StartsWith("prefab_RQ_yuancibiaoqiping_01")) {
            // All four checks must hold. Because parenting follows immediately, the parent check
            // stops the snap from repeating on later trigger frames.
            if (this.transform.parent == null) {
                if (labObj.limitEXType == ConstLimit.LIMIT_FIXED) {
                    if (this.gameObject.layer == LayerMask.NameToLayer("Mask006")) {
                        if (Lab3D.mouseState == MouseState.None) {
                            // The object starts 0.15 above the container's origin, tweens down to
                            // 0.0025 above it over 0.5 s, and is parented to it.
                            this.gameObject.transform.position = other.transform.position + new Vector3(0f, 0.15f, 0f);
                            iTween.MoveTo(this.gameObject, other.transform.position + new Vector3(0f, 0.0025f, 0f), 0.5f);
                            this.gameObject.transform.parent = other.transform;
                        }
                    }
                }
            }
        }
    }
    
    void PSXiuZheng (ParticleSystem ps) {
        // Nothing is done while the system is stopped. Note that the particle array is allocated
        // fresh on every call.
        if (!ps.isPlaying) {
            return;
        }

        float heightTest0;
        LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.transform.position, out heightTest0);

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        int numParticlesAlive = ps.GetParticles(particles);

        if (parentLabObj == null) {
            for (int i = 0; i < numParticlesAlive; i++) {
                // A particle is removed by moving it far away (y = 1000) and zeroing its remaining
                // lifetime. With no container found, every live particle is removed.
                particles[i].position = new Vector3(0f, 1000f, 0f);
                particles[i].remainingLifetime = 0f;
            }
            ps.SetParticles(particles, numParticlesAlive);
            return;
        }

        // Particle positions are compared with the emitter's position in the container's local
        // space. daoDeg is that container's oldTalmeRelDeg in radians.
        Vector3 tongTubePosition = parentLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        float daoDeg = parentLabObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

        for (int i = 0; i < numParticlesAlive; i++) {
            Vector3 wPos = ps.transform.TransformPoint(particles[i].position);
            Vector3 pPos = parentLabObj.gmeObj.transform.InverseTransformPoint(wPos);
            float currentPartcicleHeight = pPos.y;
            float x = pPos.x, z = pPos.z;
            float maxRadius3 = 0f;
            float cutPlanePosition_HRStepMin = 0.0025f;
            float r = Mathf.Sqrt((x - tongTubePosition.x) * (x - tongTubePosition.x) + (z - (tongTubePosition.z)) * (z - (tongTubePosition.z)));
            float deg = Math3D.XYToRad(x - tongTubePosition.x, z - tongTubePosition.z);

            // The distance from the emitter axis grows by 0.01 per second, so bubbles drift
            // outward. The shifted x and z are used by the checks below, but only the floor clamp
            // writes them back.
            r += 0.01f * Time.deltaTime;
            x = tongTubePosition.x + r * Mathf.Cos(deg);
            z = tongTubePosition.z + r * Mathf.Sin(deg);

            // The particle's height is projected onto the tilted axis and compared with
            // cutPlanePosition projected the same way. With daoDeg = 0 and cutPlanePosition.y =
            // 0.05, any particle above 0.04875 is removed.
            float ii = x * Mathf.Sin(daoDeg) + currentPartcicleHeight * Mathf.Cos(daoDeg);
            if (ii > -cutPlanePosition_HRStepMin / 2 + parentLabObj.labRongQi.cutPlanePosition.y * Mathf.Cos(daoDeg) + parentLabObj.labRongQi.cutPlanePosition.x * Mathf.Sin(daoDeg)) {
                particles[i].position = new Vector3(0f, 1000f, 0f);
                particles[i].remainingLifetime = 0f;
                continue;
            }

            // HRStep rows are read as [height, radius], with row 0 the lowest. Checks use a 0.0025
            // inward margin, and the radius is measured from the container's own axis, not from
            // the emitter.
            float labObjNeiHeight = parentLabObj.labRongQi.HRStep[0, 0] + cutPlanePosition_HRStepMin;
            float maxRadius = Mathf.Sqrt(x * x + z * z);
            // Below the floor plus the margin, a particle is pushed up onto that level, or removed
            // if it lies outside the bottom radius. Its vertical velocity is zeroed in either
            // case.
            if (currentPartcicleHeight < labObjNeiHeight) {
                maxRadius3 = parentLabObj.labRongQi.HRStep[0, 1] - cutPlanePosition_HRStepMin;
                if (maxRadius > maxRadius3) {
                    particles[i].position = new Vector3(0f, 1000f, 0f);
                    particles[i].remainingLifetime = 0f;
                } else {
                    Vector3 newPPos = new Vector3(x, labObjNeiHeight, z);
                    particles[i].position = ps.transform.InverseTransformPoint(parentLabObj.gmeObj.transform.TransformPoint(newPPos));
                }
                particles[i].velocity = new Vector3(particles[i].velocity.x, 0f, particles[i].velocity.z);
            } else {
                // The loop finds the pair of rows that brackets the particle's height. A particle
                // at or above the last row matches no pair and is left unchecked.
                for (int j = 0; j < parentLabObj.labRongQi.HRCount - 1; j++) {
                    if (currentPartcicleHeight >= parentLabObj.labRongQi.HRStep[j, 0]) {
                        if (currentPartcicleHeight < parentLabObj.labRongQi.HRStep[j + 1, 0]) {
                            // 到达
                            maxRadius3 = parentLabObj.labRongQi.HRStep[j, 1]
                                        + ((1 - (parentLabObj.labRongQi.HRStep[j + 1, 0] - currentPartcicleHeight) / (parentLabObj.labRongQi.HRStep[j + 1, 0] - parentLabObj.labRongQi.HRStep[j, 0])) * (parentLabObj.labRongQi.HRStep[j + 1, 1] - parentLabObj.labRongQi.HRStep[j, 1]))
                                        - cutPlanePosition_HRStepMin;

                            // Linear interpolation between the rows: rows (0.01, 0.02) and (0.03,
                            // 0.04) at height 0.02 give a fraction of 0.5. That means a radius of
                            // 0.03, and a limit of 0.0275 after the margin.
                            if (maxRadius > maxRadius3) {
                                particles[i].position = new Vector3(0f, 1000f, 0f);
                                particles[i].remainingLifetime = 0f;
                            }
                            break;
                        }
                    }
                }
            }
        }
        // The edited particles are written back. Removed particles are included and expire because
        // their lifetime is zero.
        ps.SetParticles(particles, numParticlesAlive);
    }
}
