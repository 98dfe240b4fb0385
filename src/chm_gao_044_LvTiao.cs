/*
 * Registers this object as a free-moving lab object that starts with startMol of water, keeps its
 * link points and transform in step with the Lab3D framework every frame, and sizes itself by how
 * much of that water remains. Awake builds and registers the LabObjectChem record, and Start fills
 * its container and seeds the link positions. Update runs the drop-in slide, mirrors a tube's
 * tilt, switches links on or off and runs the link update sequence. LateUpdate finds the container
 * the object sits in and whether it counts as in that container's liquid. OnTriggerStay attaches
 * the object to a tube, and PSXiuZheng keeps the bubble particles inside the parent container's
 * profile.
 */
using DG.Tweening;
using UnityEngine;

public class chm_gao_044_LvTiao : MonoBehaviour
{
    /// <summary>
    /// Record registered with Lab3D in Awake; every other method reads or writes state through it.
    /// </summary>
    protected LabObjectChem labObj;

    /// <summary>
    /// First ParticleSystem among the children; LateUpdate passes it to PSXiuZheng each frame.
    /// </summary>
    protected ParticleSystem psQiPao;

    [HideInInspector]
    public bool hasMoCa = false;

    /// <summary>
    /// Water added in Start and the divisor for the scale in Update, so it must be nonzero: with
    /// 0.01 mol left of 0.02 the object is drawn at half size.
    /// </summary>
    public float startMol = 0.02f;

    /// <summary>
    /// Copied into the container's fanYingSpeed each LateUpdate while the object lies inside a
    /// parent container.
    /// </summary>
    public float fanYingSpeed = 10.0f;

    private GameObject shape;

    /// <summary>
    /// True for the half second after attaching to a tube; timer accumulates the elapsed time that
    /// Update uses as the Lerp fraction.
    /// </summary>
    private bool isMove = false;

    private float timer = 0;

    /// <summary>
    /// Tube attached in OnTriggerStay; while it is set, Update copies its tween rotation into
    /// labShiGuan.
    /// </summary>
    private GameObject gmeShiGuan;

    private LabObjectChem labShiGuan;

    private void Awake()
    {
        psQiPao = gameObject.GetComponentInChildren<ParticleSystem>();
        shape = Lab3D.GetChildGameObjectByName(gameObject, "HC_bushi_gaopanzi_02");
        // Each instance takes the shared counter and increments it, so showName below uses
        // ObjNameNO - 1 to show the same number.
        gameObject.name = "XuanSeiZi" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.isCastShadows = true;
        labObj.gmeObj = gameObject;
        labObj.isFreeObject = true;
        labObj.prefabName = "";
        // One link-by point of type "tc_2_mt" that accepts up to 2 links inside the box x
        // -0.03..0, y 0..0.1, z -0.01..0.01 around its position.
        labObj.linkByPropertys.Add(new Lab3D.LinkByProperty());
        labObj.linkByPropertys[0].linkType = "tc_2_mt";
        labObj.linkByPropertys[0].rangeMin.x = -0.03f;
        labObj.linkByPropertys[0].rangeMax.x = 0;
        labObj.linkByPropertys[0].rangeMin.y = 0;
        labObj.linkByPropertys[0].rangeMax.y = 0.1f;
        labObj.linkByPropertys[0].rangeMin.z = -0.01f;
        labObj.linkByPropertys[0].rangeMax.z = 0.01f;
        labObj.linkByPropertys[0].linkNameSW = "tc_2_mt";
        labObj.linkByPropertys[0].maxLinkCount = 2;
        labObj.linkToPropertys.Add(new Lab3D.LinkToProperty());
        labObj.linkToPropertys[0].linkType = "tc_2_mt";
        labObj.linkToPropertys[0].rangeMin.y = -0.085f;
        labObj.linkToPropertys[0].rangeMax.y = 0;
        labObj.linkToPropertys[0]._rangeMin.y = -0.04f;
        labObj.linkToPropertys[0]._rangeMax.y = 0.01f;
        labObj.linkToPropertys[0].xRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys[0].yRevType = Lab3D.RevType.HuaDong;
        labObj.linkToPropertys[0].zRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys[0].isCheckByColliderTrigger = false;
        labObj.linkToPropertys[0].linkNameSW = "tc_2_mt";
        labObj.linkToPropertys[0].position = gameObject.transform.position;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        // Position is clamped to the desktop bounds; X rotation starts free, Y rotation is fixed
        // and Z rotation is kept within 0..360.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitMaxEulerAngles = new Vector3(0, 0, 360);
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        labObj.parentName = "";
        labObj.name = gameObject.name;
        labObj.showName = "旋塞塞子" + (Lab3D.ObjNameNO - 1);
        // Only objects created at the root of the hierarchy get the "tc_2_mt" box.
        if (transform.parent == null)
        {
            Lab3D.AddTCBoxA(labObj, "tc_2_mt");
        }
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.fMaxSolidV = 0.0000014f;

        // The container is emptied before AddYP, so it holds exactly startMol of water, and that
        // entry's iType is set to 1.
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        labObj.chemContainer.AddYP(LabRongQi.yp_H2O, startMol);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(LabRongQi.yp_H2O)] = 1;

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Running Update once here places the object and its links before the first frame is
        // drawn.
        Update();
    }

    private void LateUpdate()
    {
        // Bubbles are clipped first, against the container found on the previous frame.
        PSXiuZheng(psQiPao);

        // Kept so a change of container can be detected at the end.
        string oldParentName = labObj.parentName;

        float deltaWaterY = 0;
        LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gameObject.transform.position, out deltaWaterY);
        if (parentLabObj != null)
        {
            labObj.parentName = parentLabObj.name;
            labObj.chemContainer.parentLabObj = parentLabObj;
            // The parent receives one tenth of this object's bubble amount, e.g. 0.5 becomes 0.05.
            parentLabObj.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA * 0.1f;
            labObj.chemContainer.fanYingSpeed = fanYingSpeed;

            // A positive deltaWaterY means not in the liquid; otherwise the object counts as in it
            // only when it is a direct child of that container's game object.
            if (deltaWaterY > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else if (gameObject.transform.parent != null && gameObject.transform.parent == parentLabObj.gmeObj.transform)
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
            // Outside any container the parent is cleared, and isInParentLiquid keeps its last
            // value.
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
        }

        // Entering, leaving or switching containers flags the automatic reaction for
        // recomputation.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
    }

    private void Update()
    {
        if (isMove)
        {
            timer += Time.deltaTime;
            if (timer > 0.5f)
            {
                isMove = false;
            }
            // Slides from local y 0.12 to 0.0025: at timer 0.25 y is 0.06125, and since Lerp
            // clamps, the last frame past 0.5 lands exactly on 0.0025.
            transform.localPosition = Vector3.Lerp(new Vector3(0, 0.12f, 0), new Vector3(0, 0.0025f, 0), timer / 0.5f);
        }

        if (gmeShiGuan != null)
        {
            labShiGuan = Lab3D.FindLabObjectByGameObject(gmeShiGuan) as LabObjectChem;
            // While the tube is tweening, its z angle becomes a signed degree: 0..95 is kept and
            // larger values lose 360 (350 gives -10). That value is then forced onto the tube's
            // container as its angle, with a full redraw.
            if (DG.Tweening.DOTween.IsTweening(gmeShiGuan.transform))
            {
                if (gmeShiGuan.transform.eulerAngles.z >= 0)
                {
                    if (gmeShiGuan.transform.eulerAngles.z <= 95)
                    {
                        labShiGuan.intDates[0] = (int)Mathf.Round(gmeShiGuan.transform.eulerAngles.z);
                    }
                }

                if (gmeShiGuan.transform.eulerAngles.z > 95)
                {
                    if (gmeShiGuan.transform.eulerAngles.z <= 360)
                    {
                        labShiGuan.intDates[0] = (int)Mathf.Round(gmeShiGuan.transform.eulerAngles.z - 360);
                    }
                }
                labShiGuan.labRongQi.forceDeg = labShiGuan.intDates[0];
                labShiGuan.labRongQi.isForceDeg = true;
                labShiGuan.labRongQi.isReDrawAll = true;
            }
        }

        // Once the object is picked up (layer ObjHolding), X rotation becomes fixed, and nothing
        // here sets it back.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            if (gameObject.layer == LayerMask.NameToLayer("ObjHolding"))
            {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            }
        }

        // While an iTween component is present, the object and its parent are moved to layer
        // ObjLinkTemp; otherwise a fixed X rotation resets the local rotation to zero.
        if (gameObject.GetComponent<iTween>() != null)
        {
            gameObject.layer = LayerMask.NameToLayer("ObjLinkTemp");
            if (transform.parent != null)
            {
                transform.parent.gameObject.layer = LayerMask.NameToLayer("ObjLinkTemp");
            }
        }
        else if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
        {
            transform.localEulerAngles = Vector3.zero;
        }

        gameObject.transform.localScale = Vector3.one * labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(LabRongQi.yp_H2O)] / startMol;

        // With X rotation free, every link point is disabled except link-to points of type "Jlz";
        // once it is fixed, all of them are enabled.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType == "Jlz")
                {
                    continue;
                }
                linkToProperty.isEnable = false;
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

        // Link positions are refreshed both before and after the framework resolves links and
        // clamps position, so the stored points match the final transform.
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
        // Only index 0 is updated; Awake creates exactly one link-by point.
        labObj.linkByPropertys[0].position = gameObject.transform.position;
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
        // Skipped while the object is held with the mouse down, so links do not override the drag.
        if (gameObject.layer == LayerMask.NameToLayer("ObjHolding") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            GameObject gmeLinkObj = null;

            // A link that is not "Jlz" makes the body kinematic and snaps the object to the
            // partner's link point plus the stored offset.
            if (linkedTo.linkType != "Jlz")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // A "Jlz" link only copies the partner's z, and only when the object is held or has
            // exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("ObjHolding") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }

            gmeLinkObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkObj.transform.position.z);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Attaches only when all of these hold: the collider name has this prefix, the object has
        // no parent, X rotation is fixed, the object is held and the mouse state is None.
        if (!other.name.StartsWith("HC_bushi_gaoshiguan_01"))
        {
            return;
        }
        if (transform.parent != null)
        {
            return;
        }
        if (labObj.limitEXType != ConstLimit.LIMIT_FIXED)
        {
            return;
        }
        if (gameObject.layer != LayerMask.NameToLayer("ObjHolding"))
        {
            return;
        }
        if (Lab3D.mouseState != MouseState.None)
        {
            return;
        }

        // Any current ShowLine selection of this object and all its links are dropped before it is
        // reparented.
        if (ShowLine.UseObj == gameObject)
        {
            ShowLine.UseObj = null;
        }
        Lab3D.RemoveLinkTos(labObj, true);

        labObj.linkToPropertys.RemoveAt(1);
        // The object takes the tube's rotation and the position of its "Back_shiguan" child, then
        // slides in while the tube turns back to zero over 0.5 s, the tween Update tracks.
        gameObject.transform.localEulerAngles = other.transform.localEulerAngles;
        gameObject.transform.position = Lab3D.GetChildGameObjectByName(other.gameObject, "Back_shiguan").transform.position;
        gameObject.transform.parent = other.transform;
        isMove = true;
        other.transform.DORotate(Vector3.zero, 0.5f);
        shape.transform.localEulerAngles = new Vector3(25, 0, 90);
        gmeShiGuan = other.gameObject;
    }

    private void PSXiuZheng(ParticleSystem ps)
    {
        // Nothing is changed while the system is not playing.
        if (!ps.isPlaying)
        {
            return;
        }

        float deltaWaterY;
        LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, transform.position, out deltaWaterY);
        ParticleSystem.Particle[] particleList = new ParticleSystem.Particle[ps.particleCount];
        int outCount = ps.GetParticles(particleList);

        // Outside any container, every particle is sent to y 1000 with zero lifetime, so all
        // bubbles vanish.
        if (parentLabObj == null)
        {
            for (int i = 0; i < outCount; i++)
            {
                particleList[i].position = new Vector3(0, 1000, 0);
                particleList[i].remainingLifetime = 0;
            }
            ps.SetParticles(particleList, outCount);
            return;
        }

        // pos is the emitter in the container's local space, and rad_talmerel is the container's
        // tilt in radians.
        Vector3 pos = parentLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
        float rad_talmerel = parentLabObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;

        for (int i = 0; i < outCount; i++)
        {
            Vector3 tempPos = parentLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.TransformPoint(particleList[i].position));
            float tempY = tempPos.y;
            float tempX = tempPos.x;
            float tempZ = tempPos.z;
            float particle2KMZJ = 0.0025f;

            // Each particle is pushed outward horizontally from the emitter by 0.01 per second,
            // about 0.000167 per frame at 60 fps.
            float aAA = tempX - pos.x;
            float bBB = tempZ - pos.z;
            float distance = Mathf.Sqrt(aAA * aAA + bBB * bBB);
            float rad = Math3D.XYToRad(aAA, bBB);
            distance += 0.01f * Time.deltaTime;
            tempX = pos.x + distance * Mathf.Cos(rad);
            tempZ = pos.z + distance * Mathf.Sin(rad);

            // Particles beyond the cut plane, tilted by rad_talmerel and less half the 0.0025
            // margin, are removed.
            if (tempX * Mathf.Sin(rad_talmerel) + tempY * Mathf.Cos(rad_talmerel) > -particle2KMZJ / 2f + parentLabObj.labRongQi.cutPlanePosition.y * Mathf.Cos(rad_talmerel) + parentLabObj.labRongQi.cutPlanePosition.x * Mathf.Sin(rad_talmerel))
            {
                particleList[i].position = new Vector3(0, 1000, 0);
                particleList[i].remainingLifetime = 0;
                continue;
            }

            // Below the lowest step height plus the margin, a particle is pinned to that height if
            // it is within the bottom radius less the margin, and removed otherwise; its vertical
            // velocity is zeroed in both cases.
            if (tempY < parentLabObj.labRongQi.HRStep[0, 0] + particle2KMZJ)
            {
                //半径
                float r1 = Mathf.Sqrt(tempX * tempX + tempZ * tempZ);
                Math3D.XYToRad(tempX, tempZ);
                //外半径
                float cutRadius1 = parentLabObj.labRongQi.HRStep[0, 1] - particle2KMZJ;
                if (r1 > cutRadius1)
                {
                    particleList[i].position = new Vector3(0, 1000, 0);
                    particleList[i].remainingLifetime = 0;
                }
                else
                {
                    tempPos = new Vector3(tempX, parentLabObj.labRongQi.HRStep[0, 0] + particle2KMZJ, tempZ);
                    particleList[i].position = ps.transform.InverseTransformPoint(parentLabObj.gmeObj.transform.TransformPoint(tempPos));
                }
                particleList[i].velocity = new Vector3(particleList[i].velocity.x, 0, particleList[i].velocity.z);
                continue;
            }

            //半径
            float r = Mathf.Sqrt(tempX * tempX + tempZ * tempZ);
            Math3D.XYToRad(tempX, tempZ);
            // Finds the two steps bracketing tempY and interpolates the radius: steps at heights
            // 0.01 and 0.03 with radii 0.02 and 0.03 give 0.0225 at y 0.02 after the margin. A
            // particle farther out is removed, and particles above the last step stay unchanged.
            for (int Step = 0; Step < parentLabObj.labRongQi.HRCount - 1; Step++)
            {
                //新的，高度内
                if (tempY >= parentLabObj.labRongQi.HRStep[Step, 0] && tempY < parentLabObj.labRongQi.HRStep[Step + 1, 0])
                {
                    float KMZJ2 = parentLabObj.labRongQi.HRStep[Step, 1] + (1f - ((parentLabObj.labRongQi.HRStep[Step + 1, 0] - tempY) / (parentLabObj.labRongQi.HRStep[Step + 1, 0] - parentLabObj.labRongQi.HRStep[Step, 0]))) * (parentLabObj.labRongQi.HRStep[Step + 1, 1] - parentLabObj.labRongQi.HRStep[Step, 1]) - particle2KMZJ;
                    if (r > KMZJ2)
                    {
                        particleList[i].position = new Vector3(0, 1000, 0);
                        particleList[i].remainingLifetime = 0;
                    }
                    break;
                }
            }
        }
        // Writes back all outCount particles, including those moved or removed.
        ps.SetParticles(particleList, outCount);
    }
}
