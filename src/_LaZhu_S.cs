/*
 * Registers the attached GameObject as a lab object in the shared Lab3D registry, then each frame
 * runs a three-state sequence for gmeHuoChai and gmeFire. It also finds which container the fire
 * point sits in and turns the fire off when the gas fraction it reads there is too low. Awake must
 * run first because it creates labObj, which every other method reads. Update keeps the link
 * positions in step with the transform around Lab3D's link and limit passes. OnCollisionStay turns
 * the box collider into a trigger when objects with certain name prefixes come close enough along
 * x.
 */
using UnityEngine;

public partial class _LaZhu_S : MonoBehaviour
{
    public GameObject gmeHuoChai;
    public GameObject gmeFire;
    public GameObject gmeSmoke;
    /// <summary>
    /// Sequence state: 0 is idle, 1 is moving gmeHuoChai toward its target, and 2 is lit. Update
    /// sets it back to 0 whenever the gas fraction drops below 0.06.
    /// </summary>
    public int iDianRanState = 0;

    /// <summary>
    /// Created in Awake and added to Lab3D.labObjs, so the registry and this script work on the
    /// same instance.
    /// </summary>
    LabObjectChem labObj;
    /// <summary>
    /// Recomputed every Update. It is 0.21 when the fire point is in no container.
    /// </summary>
    private float fpersent;
    private float fO2mol;
    private int state;
    Vector3 oldHuoChai;

    private void Awake()
    {
        #region[Inilize LabObject]
        labObj = new LabObjectChem();
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35.0f, 0.0f, 0.0f);
        labObj.gmeObj = this.gameObject;
        // The shared counter is read and then incremented. For example, a counter of 5 gives
        // "_LaZhu_S5" and leaves 6, which is why showName subtracts 1 to get the same suffix.
        gameObject.name = "_LaZhu_S" + Lab3D.ObjNameNO++;

        labObj.scale0 = transform.localScale;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        oldHuoChai = gmeHuoChai.transform.position;
        #endregion[Inilize LabObject]

        #region[Define LabObject proporty]
        labObj.name = gameObject.name;
        labObj.parentName = "";
        labObj.showName = "_LaZhu_S" + (Lab3D.ObjNameNO - 1);
        labObj.isFreeObject = true;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isMenuEnable = true;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "LightLabMenuNormalPoutrude";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iCount = 2;
        labObj.labMenu.isShowing = false;

        // Position limits are the desktop bounds with zero inset on x and z.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.00f
            , Lab3D.labScene.desktopMin.y
            , Lab3D.labScene.desktopMin.z + 0.00f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.00f
            , Lab3D.labScene.desktopMax.y
            , Lab3D.labScene.desktopMax.z - 0.00f); ;
        // Together with the limit types below, only y velocity may vary, and only between -10 and
        // 0. All angles and angular velocities are fixed.
        labObj.limitMinVelocity = new Vector3(0.0f, -10.0f, 0.0f);
        labObj.limitMaxVelocity = new Vector3(0.0f, 0.0f, 0.0f);
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        labObj.limitMinAngleVelocity = Vector3.zero;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.isSeparateXZ = false;
        #endregion[Define LabObject proporty]
        labObj.chemContainer.fMaxV = 1.0f;
        
        #region[init LinktoProperty]
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();

        linkToProperty.linkType = "LaZhuLink";
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.linkNameSW = "LightLabMenuSelectObj";

        // Only x gets both a minimum and a maximum (±0.03). For y and z only minimums are set.
        linkToProperty.xRevType = Lab3D.RevType.HuaDong;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;

        linkToProperty.rangeMin.x = -0.03f;
        linkToProperty.rangeMin.y = 0.001f;
        linkToProperty.rangeMin.z = 0.0f;
        linkToProperty.rangeMax.x = 0.03f;


        labObj.linkToPropertys.Add(linkToProperty);
        #endregion[init LinktoProperty]

        Lab3D.labObjs.Add(labObj);

        Lab3D.AddTCBoxA(labObj, "_LaZhu_S");

        // Both start hidden. The fire is shown only through the state 1 to 2 transition in Update,
        // or by state 2's enforcement.
        gmeFire.SetActive(false);
        gmeHuoChai.SetActive(false);
    }

    private void Update()
    {
        #region[HuoChai]
        if (labObj.isDianRaning == true)
        {
            if (iDianRanState == 0)
            {
                gmeHuoChai.transform.position += new Vector3(0.02f, 0.0372f, 0) * 3f;
                gmeHuoChai.SetActive(true);
                iTween.MoveTo(gmeHuoChai, transform.localPosition + new Vector3(0.025f, 0.0372f, 0) * 3f, 1);

                gmeHuoChai.transform.localPosition = new Vector3(0.08f, 0.0372f, 0.0f) * 3f;
                gmeHuoChai.SetActive(true);
                iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0) * 3f, 1);

                iDianRanState = 1;
            }
            else if (iDianRanState == 1)
            {
                // Arrival means being within 0.001 units of the target. Until then, the move is
                // reissued every frame, so the target follows this object if it moves. On arrival,
                // gmeHuoChai is hidden and parked far off-scene, and the fire is shown.
                if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0) * 3f) < 0.001f)
                {
                    labObj.isDianRaning = false;
                    gmeHuoChai.SetActive(false);
                    gmeHuoChai.transform.position = new Vector3(100000000.0f, 100000000.0f, 100000000.0f);
                    gmeFire.SetActive(true);
                    iDianRanState = 2;
                    iTween.Stop(gmeHuoChai);
                }
                else
                {
                    iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.025f, 0.0372f, 0) * 3f, 1);
                }
            }
        }

        // In state 2, the hidden gmeHuoChai and the active fire are enforced every frame, even if
        // something else toggled them.
        if (iDianRanState == 2)
        {
            if (gmeHuoChai.activeSelf)
            {
                gmeHuoChai.SetActive(false);
                gmeHuoChai.transform.position = new Vector3(100000000.0f, 100000000.0f, 100000000.0f);
            }
            if (!gmeFire.activeSelf)
            {
                gmeFire.SetActive(true);
            }
        }
        #endregion[HuoChai]

        #region[Update Temperature]
        // While the mouse is down on the Desktop layer, gravity is off and velocity is zeroed.
        // Otherwise gravity is restored and the x and z velocity is cleared while the fall speed
        // is kept. The null checks cover objects without a Rigidbody.
        if (gameObject.layer == LayerMask.NameToLayer("Desktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = true;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        #region[Color and temperature]
        LabObjectChem httRQ;

        httRQ = null;

        string beforeName = labObj.parentName;
        float floatH = 0;
        // floatH greater than 0 marks the fire point as out of the container's liquid. At 0 or
        // below it counts as in the liquid, so heating stops and the fire particles stop.
        httRQ = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.gmeFire.transform.position, out floatH);
        if (httRQ != null)
        {
            labObj.parentName = httRQ.name;
            labObj.chemContainer.parentLabObj = httRQ;
            if (floatH > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;

                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            httRQ = null;
        }
        // The flag is raised only when the parent name changes, including entering or leaving a
        // container.
        if (beforeName != labObj.parentName)
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        #endregion[Color and temperature]

        fpersent = 0.0f;
        if (httRQ != null)
        {
            // Index -1 means the entry is absent.
            int index = httRQ.chemContainer.GetYPIndex("GetCO2");
            fO2mol = 0f;
            if (index != -1)
            {
                // A container with no entry for the tracked gas counts as holding none of it.
                fO2mol = httRQ.chemContainer.yp_mol[index];
            }

            // Guards against dividing by a near-zero total. For example, 0.02 mol out of 0.1 total
            // gives 0.2, which stays above the 0.06 cut-off. A container with no gas gives 0, so
            // the fire goes out.
            if (httRQ.chemContainer.all_qiti_mol < 0.0000000001f)
            {
                fpersent = 0.0f;
            }
            else
            {
                fpersent = fO2mol / httRQ.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            fpersent = 0.21f;
        }

        if (fpersent < 0.06f)
        {//含氧量小于一定值
            // Smoke plays only if the object was heating hot at the moment it is put out.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeFire.GetComponent<ParticleSystem>().Stop();
            gmeFire.SetActive(false);
            // Returning to state 0 lets the sequence run again the next time isDianRaning is set.
            iDianRanState = 0;
        }

        // Order matters: link positions are refreshed, Lab3D applies links, the transform snaps to
        // its link, and position and velocity are clamped. The links are then refreshed again so
        // the stored link positions match the clamped transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        #endregion[Update Temperature]
    }
    
    void OnCollisionStay(Collision collision)
    {
        // Once the collider is a trigger, this returns early, so within this script the switch
        // only goes one way.
        if (gameObject.GetComponent<BoxCollider>().isTrigger)
            return;

        // Each prefix has its own x-distance threshold. For example, two objects of this same
        // prefix within 0.0305 on x make this collider a trigger.
        float distanceX = Mathf.Abs(gameObject.transform.position.x - collision.transform.position.x);

        if (collision.gameObject.name.StartsWith("_LiuLiDao_S"))
        {
            if (distanceX <= 0.0205f)
                gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (collision.gameObject.name.StartsWith("_TiChangXiWeiPing_S"))
        {
            if (distanceX <= 0.0246f)
                gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (collision.gameObject.name.StartsWith("_LvZhiPi_"))
        {
            if (distanceX <= 0.028f)
                gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (collision.gameObject.name.StartsWith("_LaZhu_S"))
        {
            if (distanceX <= 0.0305f)
                gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (collision.gameObject.name.StartsWith("_LiSanJiTong_"))
        {
            if (distanceX <= 0.04f)
                gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
    }

    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into every outgoing link so other objects linking to
        // this one read an up-to-date position.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Skipped while the object is dragged on the desktop, so dragging is not overridden by
        // link placement.
        if (gameObject.layer == LayerMask.NameToLayer("Desktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any non-FreeObj link makes the body kinematic and places it at the linked object's
            // position plus the stored offset. A later link in the list overwrites an earlier one.
            if (linkedTo.linkType != "FreeObj")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Desktop")
                || labObj.linkedTos.Count == 1)
            {
                // FreeObj links only copy the target's z, and only when this object is on the
                // Desktop layer or has exactly one link.
                GameObject gmeTarget = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(
                    labObj.gmeObj.transform.position.x
                    , labObj.gmeObj.transform.position.y
                    , gmeTarget.transform.position.z);
            }
        }
    }
}
