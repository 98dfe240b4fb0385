/*
 * Registers the object with the shared Lab3D registry when it wakes, giving it a movement box,
 * rotation limits and two link descriptions. Each frame it finds the vessel that holds it and
 * flags reactions for a fresh check when that vessel changes. It also turns its links on or off
 * according to the X-rotation limit, moves itself to linked partners, and then clamps its position
 * and velocity. LateUpdate trims the child particle system to the vessel's liquid and walls, and
 * OnTriggerStay drops the object into a shiJianJiaZhuang_a_ holder. Start reads labObj, so it
 * depends on Awake having run first.
 */
using UnityEngine;

public class chm_gao_044_JinShuPian : MonoBehaviour
{
    protected LabObjectChem labObj;

    protected ParticleSystem psQiPao;

    [HideInInspector]
    public bool hasMoCa;

    private void Awake()
    {
        // The first ParticleSystem on this object or its children; PSXiuZheng works on it every
        // LateUpdate.
        psQiPao = base.gameObject.GetComponentInChildren<ParticleSystem>();
        base.gameObject.name = "ChemObj" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = "金属片" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.isFreeObject = true;
        // The starting transform is saved here, and Start writes it back onto the object.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The position box is exactly the desktop bounds, since the x and z offsets are zero.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        // X rotation starts unrestricted, and Update may switch it to fixed. Y is fixed, and Z may
        // range from 0 to 360 degrees.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitMaxEulerAngles = new Vector3(0f, 0f, 360f);
        // Link-by entry of type dongliheng_a, accepting at most two links within the offset bounds
        // set below; UpdateLinkByPropertys keeps its position on this object.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "dongliheng_a";
        linkByProperty.linkNameSW = "";
        linkByProperty.maxLinkCount = 2;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.x = -0f;
        linkByProperty.rangeMin.y = 0f;
        linkByProperty.rangeMax.y = 0.1f;
        linkByProperty.rangeMin.z = -0.01f;
        linkByProperty.rangeMax.z = 0.01f;
        labObj.linkByPropertys.Add(linkByProperty);
        // Link-to entry of type anheng_b paired with dongliheng_a: DingDian on X and Z and HuaDong
        // on Y, with two separate Y ranges.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "anheng_b";
        linkToProperty.linkNameSW = "dongliheng_a";
        linkToProperty.position = base.gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.HuaDong;
        linkToProperty.rangeMin.y = -0.085f;
        linkToProperty.rangeMax.y = 0f;
        linkToProperty._rangeMin.y = -0.04f;
        linkToProperty._rangeMax.y = 0.01f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.isCheckByColliderTrigger = false;
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.AddTCBoxA(labObj, "dongliheng_a");
        // Adds the object to Lab3D.labObjs, the shared list.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // Rotation is reset to identity first, so that Rotate applies eulerAngles0 as an absolute
        // orientation and not on top of the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Link positions are refreshed and Update runs once, so the first frame already has a
        // resolved parent, links and clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    private void LateUpdate()
    {
        PSXiuZheng(psQiPao);
    }

    private void Update()
    {
        // This is one-way in this class: once X is fixed, nothing here sets it back to LIMIT_NONE.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && (base.gameObject.layer == LayerMask.NameToLayer("jiaoyingzuo") || Lab3D.currentSceneName == "luoxuanguan"))
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        }
        // While an iTween component is present, as after OnTriggerStay starts a move, the object
        // and its parent are put on the hide layer. Otherwise, with X fixed, the local rotation is
        // zeroed every frame.
        if (base.gameObject.GetComponent<iTween>() != null)
        {
            base.gameObject.layer = LayerMask.NameToLayer("hide");
            if (base.transform.parent != null)
            {
                base.transform.parent.gameObject.layer = LayerMask.NameToLayer("hide");
            }
        }
        else if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
        {
            base.transform.localEulerAngles = Vector3.zero;
        }
        string oldParentName = labObj.parentName;
        float radMin = 0f;
        // Looks up the vessel at this position. A positive radMin is treated as being outside the
        // liquid.
        LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.gameObject.transform.position, out radMin);
        if (labObjectChem != null)
        {
            labObj.parentName = labObjectChem.name;
            labObj.chemContainer.parentLabObj = labObjectChem;
            if (radMin > 0f)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else if (labObjectChem.name.StartsWith("shiJianJiaZhuang_a_"))
            {
                if (base.gameObject.transform.parent != null && base.gameObject.transform.parent == labObjectChem.gmeObj.transform)
                {
                    labObj.chemContainer.isInParentLiquid = true;
                }
                else
                {
                    labObj.chemContainer.isInParentLiquid = false;
                }
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else
        {
            // With no vessel found, the parent is cleared but isInParentLiquid keeps its last
            // value.
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
        }
        // Any change of parent, including to or from none, makes the container recheck its
        // automatic reaction.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        // While X is free, every link is disabled except link-to entries of type taojuanxull10.
        // Once X is fixed, all links are enabled.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "taojuanxull10")
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
        }
        // The order matters here. Link positions are refreshed, Lab3D resolves the links, the
        // object moves to its partners, and then position and velocity are clamped. The final
        // refresh makes the stored link positions match the transform that was actually kept.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
        // Only entry 0 is updated, which is the single link-by entry that Awake adds.
        labObj.linkByPropertys[0].position = base.gameObject.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Link-driven moves are skipped while the object is on the jiaoyingzuo layer and the mouse
        // is held down.
        if (base.gameObject.layer == LayerMask.NameToLayer("jiaoyingzuo") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any other link makes the body kinematic and places it at the partner's link position
            // plus the stored offset; when there are several such links, the last one wins.
            if (linkedTo.linkType != "taojuanxull10")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A taojuanxull10 link copies only the partner's z coordinate, and only on the
            // jiaoyingzuo layer or when it is the sole link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("jiaoyingzuo") || labObj.linkedTos.Count == 1)
            {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Snaps only an unparented object with X fixed, on the jiaoyingzuo layer, when no mouse
        // button is active.
        if (other.name.StartsWith("shiJianJiaZhuang_a_") && base.transform.parent == null && labObj.limitEXType == ConstLimit.LIMIT_FIXED && base.gameObject.layer == LayerMask.NameToLayer("jiaoyingzuo") && Lab3D.mouseState == MouseState.None)
        {
            // The object jumps to 0.15 above the holder and tweens down to 0.0025 above it over
            // 0.5 s. Parenting it stops the condition from matching again.
            base.gameObject.transform.position = other.transform.position + new Vector3(0f, 0.15f, 0f);
            iTween.MoveTo(base.gameObject, other.transform.position + new Vector3(0f, 0.0025f, 0f), 0.5f);
            base.gameObject.transform.parent = other.transform;
        }
    }

    private void PSXiuZheng(ParticleSystem ps)
    {
        // No work is done while the system is stopped.
        if (!ps.isPlaying)
        {
            return;
        }
        float radMin;
        LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.transform.position, out radMin);
        // The buffer is sized to the current count, and GetParticles returns how many particles it
        // actually filled.
        ParticleSystem.Particle[] bubbles = new ParticleSystem.Particle[ps.particleCount];
        int particles = ps.GetParticles(bubbles);
        // Outside any vessel, every particle is killed by sending it far above the scene with zero
        // lifetime.
        if (labObjectChem == null)
        {
            for (int k = 0; k < particles; k++)
            {
                bubbles[k].position = new Vector3(0f, 1000f, 0f);
                bubbles[k].remainingLifetime = 0f;
            }
            ps.SetParticles(bubbles, particles);
            return;
        }
        // The emitter is taken into vessel-local space so that bubble drift can be measured around
        // its vertical axis.
        Vector3 emitterLocal = labObjectChem.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        float tiltRad = labObjectChem.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        // The margin keeps bubbles 0.0025 inside the walls and above the bottom.
        float margin = 0.0025f;
        for (int i = 0; i < particles; i++)
        {
            Vector3 bubbleLocal = labObjectChem.gmeObj.transform.InverseTransformPoint(ps.transform.TransformPoint(bubbles[i].position));
            float localY = bubbleLocal.y;
            float localX = bubbleLocal.x;
            float localZ = bubbleLocal.z;
            // Horizontal distance from the emitter grows by 0.01 per second at the same angle. For
            // example, dx 0.003 and dz 0.004 give r 0.005; at a deltaTime of 0.02 this becomes
            // 0.0052. The shifted x and z feed the tests below and the bottom clamp.
            float dx = localX - emitterLocal.x;
            float dz = localZ - emitterLocal.z;
            float driftRadius = Mathf.Sqrt(dx * dx + dz * dz);
            float driftAngle = Math3D.XYToRad(dx, dz);
            driftRadius += 0.01f * Time.deltaTime;
            localX = emitterLocal.x + driftRadius * Mathf.Cos(driftAngle);
            localZ = emitterLocal.z + driftRadius * Mathf.Sin(driftAngle);
            // Particles whose vessel-local point lies above the tilted liquid plane are dropped.
            // The plane passes through cutPlanePosition and is rotated by oldTalmeRelDeg, so at 0
            // degrees this reduces to y > cutPlanePosition.y - 0.00125.
            if (localX * Mathf.Sin(tiltRad) + localY * Mathf.Cos(tiltRad) > (0f - margin) / 2f + labObjectChem.labRongQi.cutPlanePosition.y * Mathf.Cos(tiltRad) + labObjectChem.labRongQi.cutPlanePosition.x * Mathf.Sin(tiltRad))
            {
                bubbles[i].position = new Vector3(0f, 1000f, 0f);
                bubbles[i].remainingLifetime = 0f;
                continue;
            }
            // Below the lowest step plus the margin, a bubble outside the bottom radius is killed.
            // Otherwise it is lifted onto the bottom plane and converted back to particle-system
            // space, and its vertical velocity is zeroed.
            if (localY < labObjectChem.labRongQi.HRStep[0, 0] + margin)
            {
                float bottomAxisDist = Mathf.Sqrt(localX * localX + localZ * localZ);
                Math3D.XYToRad(localX, localZ);
                float bottomRadius = labObjectChem.labRongQi.HRStep[0, 1] - margin;
                if (bottomAxisDist > bottomRadius)
                {
                    bubbles[i].position = new Vector3(0f, 1000f, 0f);
                    bubbles[i].remainingLifetime = 0f;
                }
                else
                {
                    bubbles[i].position = ps.transform.InverseTransformPoint(labObjectChem.gmeObj.transform.TransformPoint(new Vector3(localX, labObjectChem.labRongQi.HRStep[0, 0] + margin, localZ)));
                }
                bubbles[i].velocity = new Vector3(bubbles[i].velocity.x, 0f, bubbles[i].velocity.z);
                continue;
            }
            float axisDist = Mathf.Sqrt(localX * localX + localZ * localZ);
            Math3D.XYToRad(localX, localZ);
            // HRStep rows are height and radius pairs, and this scan expects the heights to rise.
            // A bubble above the last step matches no segment and is kept.
            for (int j = 0; j < labObjectChem.labRongQi.HRCount - 1; j++)
            {
                if (localY >= labObjectChem.labRongQi.HRStep[j, 0] && localY < labObjectChem.labRongQi.HRStep[j + 1, 0])
                {
                    // The wall radius is interpolated linearly. With heights 0 and 0.1, radii 0.03
                    // and 0.05 and a y of 0.05, t is 0.5, giving 0.04 minus 0.0025, or 0.0375.
                    float wallRadius = labObjectChem.labRongQi.HRStep[j, 1] + (1f - (labObjectChem.labRongQi.HRStep[j + 1, 0] - localY) / (labObjectChem.labRongQi.HRStep[j + 1, 0] - labObjectChem.labRongQi.HRStep[j, 0])) * (labObjectChem.labRongQi.HRStep[j + 1, 1] - labObjectChem.labRongQi.HRStep[j, 1]) - margin;
                    if (axisDist > wallRadius)
                    {
                        bubbles[i].position = new Vector3(0f, 1000f, 0f);
                        bubbles[i].remainingLifetime = 0f;
                    }
                    break;
                }
            }
        }
        // The same count is written back, and killed particles are dropped by their zero lifetime.
        ps.SetParticles(bubbles, particles);
    }
}
