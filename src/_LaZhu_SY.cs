/*
 * Registers the object with Lab3D in Awake as a LabObjectChem with desktop position limits, fixed
 * rotation limits and one "_Box_" link entry. Each frame Update tests the fire child's position
 * against every other chemical object's tube axis and cut plane, which leaves either one container
 * or none. That result gives a ratio: 0.21 with no container, otherwise the container's "yppOH_"
 * moles over its total gas moles. Below 0.06 in the normal lab scene, heating turns off, smoke
 * starts and the fire shrinks until it stops. Update then sets the Rigidbody for dragging and runs
 * the link steps in a fixed order.
 */
using UnityEngine;

public class _LaZhu_SY : MonoBehaviour
{
    public GameObject gmeFire = null;
    GameObject gmeSmoke = null;
    LabObjectChem labObj = null;
    float fpersent = 0.0f;
    float fO2mol = 0.0f;
    int state=0;
    void Awake()
    {
        // The counter is read and then incremented, so showName recovers the same number: a
        // counter of 5 gives name "_LaZhu_5", leaves 6, and showName "_LaZhu_5".
        gameObject.name = "_LaZhu_" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        //
        labObj.name = gameObject.name;
        labObj.showName = "_LaZhu_" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // x and z span the whole desktop, while min and max y are both desktop heights.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f,
                                               Lab3D.labScene.desktopMin.y,
                                               Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f,
                                                Lab3D.labScene.desktopMax.y,
                                                Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(270, 170, 0);
        //
        Lab3D.LinkToProperty ltp3d = new Lab3D.LinkToProperty();
        ltp3d.linkType = "_Box_";
        ltp3d.linkNameSW = "_LaZhu_";
        ltp3d.position = new Vector3(0.0f, 0.0f, 0.0f);
        ltp3d.xRevType = Lab3D.RevType.DingDian;
        ltp3d.rangeMin.x = 0.0f;
        ltp3d.yRevType = Lab3D.RevType.DingDian;
        ltp3d.rangeMin.y = 0.001f;
        ltp3d.zRevType = Lab3D.RevType.DingDian;
        ltp3d.rangeMin.z = 0.0f;
        labObj.linkToPropertys.Add(ltp3d);
        //
        Lab3D.AddTCBoxA(labObj, "_LaZhu_");
        //
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        // Starts as HOT; Update plays smoke only while the value is still HOT, so the smoke starts
        // once, on the frame it switches to NO.
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        // Update uses gmeSmoke's ParticleSystem without a null check, so a child whose name starts
        // with "S" and carries one must exist.
        gmeSmoke= Lab3D.GetChildGameObjectStartsWith(gameObject, "S");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        // Update shrinks this by 0.15 per second, so at 0.027 the fire reaches zero after about
        // 0.18 s of low ratio.
        gmeFire.GetComponent<ParticleSystem>().startSize = 0.027f;
    }
    void Update()
    {
        if (transform.position.y < 0.0f)
        {
            transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);
        }
        if (transform.parent == null)
        {
            // While the object is on the Water layer with the mouse down, physics is frozen; the
            // block further down sets isKinematic again the same frame.
            if (gameObject.layer == LayerMask.NameToLayer("Water") && Lab3D.mouseState == MouseState.MouseDown)
                GetComponent<Rigidbody>().isKinematic = true;
            else
                GetComponent<Rigidbody>().isKinematic = false;
        }

        Vector3 firePos = gmeFire.transform.position;
        // After the loop, lo is non-null only when the break at the cut-plane test fired; every
        // other path resets it to null.
        LabObjectChem lo = null;
        foreach (LabObject lobj in Lab3D.labObjs)
        {
            if (lobj.name == labObj.name)
                continue;
            lo = lobj as LabObjectChem;
            if (lo == null)
                continue;

            // In the container's local space the tube runs along y, so height is checked on y and
            // the radius in the x-z plane.
            Vector3 lPos = lo.gmeObj.transform.InverseTransformPoint(firePos);
            // A fire below the axis minimum, or within 0.02 of its maximum, is not in this
            // container.
            if (lPos.y < lo.labRongQi.daoGuanAxisMin.y ||
                lPos.y > lo.labRongQi.daoGuanAxisMax.y - 0.02f)
            {
                labObj.parentName = "";
                lo = null;
                continue;
            }
            // Compares squared values: R 0.03, x 0.02, z 0.02 gives 0.0008 ≤ 0.0009, so inside.
            bool bInside = lPos.x * lPos.x + lPos.z * lPos.z <= lo.labRongQi.daoGuanAxisR * lo.labRongQi.daoGuanAxisR;
            // isDaoZhi flips which side of the cut plane counts; inside on that side, this
            // container becomes the parent and is kept.
            if ((lo.labRongQi.isDaoZhi == false && lPos.y > lo.labRongQi.cutPlanePosition.y) ||
                (lo.labRongQi.isDaoZhi == true && lPos.y < lo.labRongQi.cutPlanePosition.y))
            {
                if (bInside)
                {
                    labObj.parentName = lo.name;
                    break;
                }
                labObj.parentName = "";
                lo = null;
                continue;
            }
            // Inside on the other side of the cut plane, heating and fire stop at once and the
            // loop ends with no container.
            if (bInside)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeFire.GetComponent<ParticleSystem>().Stop();
                labObj.parentName = "";
                lo = null;
                break;
            }
            labObj.parentName = "";
            lo = null;
        }

        if (Lab3D.currentSceneName == "_NormalLabScene_")
        {
            fpersent = 0.0f;
            if (lo == null)
            {
                fpersent = 0.21f;
            }
            else
            {
                int yppOH_ind = lo.chemContainer.GetYPIndex("yppOH_");
                fO2mol = 0f;
                if (yppOH_ind != -1)
                {
                    // A container with no "yppOH_" entry counts as holding none of it.
                    fO2mol = lo.chemContainer.yp_mol[yppOH_ind];
                }
                // A near-zero total gas amount is treated as ratio 0 instead of dividing, which
                // then falls below 0.06.
                if (lo.chemContainer.all_qiti_mol < 0.0000000001)
                    fpersent = 0.0f;
                else
                    fpersent = fO2mol / lo.chemContainer.all_qiti_mol;
            }
            // Example: 0.05 mol over 1.0 mol gives 0.05 and puts the fire out; with no container
            // the ratio is 0.21 and the fire stays.
            if (fpersent < 0.06f)
            {
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                // Shrinks a little each frame; the last step can take the size slightly below zero
                // before Stop runs on the next frame.
                if (gmeFire.GetComponent<ParticleSystem>().startSize > 0.0f)
                    gmeFire.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 0.15f;
                else
                    gmeFire.GetComponent<ParticleSystem>().Stop();
            }
        }

        // While dragged, gravity is off and motion cleared; otherwise gravity is on and only
        // horizontal velocity is zeroed, so falling continues.
        if (gameObject.layer == LayerMask.NameToLayer("Water") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>()!= null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = true;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
            }
        }

        // Link properties are refreshed, Lab3D processes links, the object moves to its links and
        // is clamped, then properties are refreshed again so they hold this frame's final
        // position.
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
    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // No link-driven movement while the object is being dragged.
        if (gameObject.layer == LayerMask.NameToLayer("Water") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link other than "_GD_" makes the object kinematic and snaps it to the linked
            // property position plus the stored offset.
            if (linkedTo.linkType != "_GD_")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else
            {
                // "_GD_" links only align z with the linked object, on the Water layer or when it
                // is the sole link, and are skipped if the guid no longer resolves.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Water") ||
                    labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
                        continue;
                    GameObject gmeBoxA = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                                                                   labObj.gmeObj.transform.position.y,
                                                                   gmeBoxA.transform.position.z);
                }
            }
        }
    }
}
