/*
 * Builds and registers a LabObjectChem for a metal piece, then drives its burning visuals from the
 * container's wendu value. Awake gives known scene objects a numbered name, snapshots the
 * transform and sets movement limits before adding the object to Lab3D. Start needs the labObj
 * made in Awake: it fills the container with Al2O3, restores the saved transform and clamps it.
 * Update runs the burn timer, shrinking and tinting, handles the Rigidbody while dragging, and
 * syncs link data.
 */
using UnityEngine;

public class chm_gao_019_JinShu : MonoBehaviour
{
    private LabObjectChem labObj;

    public ParticleSystem ps;
    public GameObject gmeBody;
    public ParticleSystem pS_HongSe;
    private float time_Start;
    private bool isBurnDone;

    void Awake()
    {
        labObj = new LabObjectChem();

        // Known names take the current Lab3D.ObjNameNO, which is then incremented, while showName
        // uses the pre-increment value; e.g. counter 5 on "JinShu_6" gives "Metal6(5)", "Unit: 5"
        // and leaves the counter at 6. Other names keep their name and do not advance the counter.
        if(gameObject.name == "JinShu_SiChlorinate")
        {
            gameObject.name = "4ChlorinatedMetal(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "SKuai_SCheng")
        {
            gameObject.name = "FourcubicMetal(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "extinguishing1")
        {
            gameObject.name = "extinguishing(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "JinShu_BoColor")
        {
            gameObject.name = "CopperPowder(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "JinShu_5")
        {
            gameObject.name = "Metal5(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "JinShu_6")
        {
            gameObject.name = "Metal6(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }
        else if (gameObject.name == "JinShu_7")
        {
            gameObject.name = "Metal7(" + Lab3D.ObjNameNO++ + ")";
            labObj.showName = "Unit: " + (Lab3D.ObjNameNO - 1);
        }

        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;

        labObj.parentName = "";

        // prefabName is the same whichever branch above ran.
        labObj.prefabName = "JinShu_BoColor";

        // Start reapplies these saved transform values.
        labObj.position0 = transform.position;

        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = false; //金属不需要碰撞功能(减少计算量)
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        
        // Position is boxed inside the desktop bounds, inset 0.08 on both x sides, 0.04 on both z
        // sides and 0.04 at the y bottom. X and Y rotation and every velocity axis are LIMIT_FIXED
        // with zero vectors, while Z rotation is LIMIT_NONE.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.04f, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0.0f, 0.0f, 0.0f);

        Lab3D.AddTCBoxA(labObj, "JinShu");
        
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Both particle systems start stopped, and only Update plays them.
        ps.Stop();
        pS_HongSe.Stop();

        // The container is emptied and then holds a single Al2O3 entry of 0.01, matching the mass
        // of 0.01. Its iType slot is found by GetYPIndex and set to 1.
        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.fMaxV = 1;

        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        labObj.chemContainer.ClearYP();

        labObj.mass = 0.01f;

        labObj.chemContainer.AddYP("Al2O3", 0.01f);

        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Al2O3")] = 1;

        labObj.gmeObj.transform.position = labObj.position0;

        // Rotation is reset to identity before Rotate, so the saved angles are applied absolutely
        // rather than added to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        
        labObj.gmeObj.transform.localScale = labObj.scale0;

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        // The direct call applies the first frame's state before Unity's first regular Update.
        Update();
    }

    void Update()
    {
        // ps is started once, with time_Start recorded, and is stopped after 10 seconds.
        // isBurnDone then blocks any restart, and the timer check only runs while wendu stays
        // above 300.
        if(labObj.chemContainer.wendu > 300.0f)
        {
            if (ps.isPlaying == false && isBurnDone == false)
            {
                ps.Play();
                time_Start = Time.time;
            }

            if (Time.time - time_Start >= 10)
            {
                ps.Stop();
                isBurnDone = true;
            }
        }

        // While ps plays, gmeBody loses 0.1 per second of x and z scale; from a scale of 1.0 it
        // drops below 0.1 after about 9 seconds. At that point it is destroyed, the burn ends and
        // pS_HongSe is started.
        if (ps.isPlaying)
        {
            if (gmeBody != null)
            {
                gmeBody.transform.localScale -= new Vector3(Time.deltaTime * 0.1f, 0.0f, Time.deltaTime * 0.1f);
                if (gmeBody.transform.localScale.x < 0.1f)
                {
                    UnityEngine.Object.DestroyImmediate(gmeBody);
                    ps.Stop();
                    isBurnDone = true;
                    ps.GetComponentInChildren<ParticleSystem>().Stop();
                }

                if (pS_HongSe != null)
                {
                    if (pS_HongSe.isPlaying == false)
                    {
                        pS_HongSe.Play();
                    }
                }
            }
        }

        // dt = (wendu − 200) / 255, capped at 1 and halved, is added to the red channel. For
        // example, wendu 327.5 gives 0.5, then 0.25, so red is 0.75; at 455 or more red reaches
        // 1.0. Otherwise the body stays grey.
        if (labObj.chemContainer.wendu > 200.0f && gmeBody != null)
        {
            float dt = (labObj.chemContainer.wendu - 200.0f) / 255.0f;
            if (dt > 1.0f)
            {
                dt = 1.0f;
            }
            dt /= 2.0f;
            gmeBody.GetComponent<MeshRenderer>().material.color = new Color(dt + 0.5f, 0.5f, 0.5f);
        }
        else if (gmeBody != null)
        {
            gmeBody.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

        // While on the NoCol layer with the mouse down, the Rigidbody is frozen in place.
        // Otherwise its settings come back from labObj and only vertical velocity is kept. The
        // null checks matter because isRigidbody is false.
        if (gameObject.layer == LayerMask.NameToLayer("NoCol") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
        }

        // Link data is refreshed, Lab3D updates the links, the link transform is applied and then
        // clamped. It is refreshed again so linked objects read the clamped position.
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

    /// <summary>
    /// Each linkToProperty receives this object's current world position.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty lToP in labObj.linkToPropertys)
        {
            lToP.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Skipped while dragging on NoCol. A "pos" link copies only the linked object's z, and only on
    /// NoCol or with exactly one link. Any other link type makes the body kinematic and places it
    /// at the link position plus relativePosition.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("NoCol") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo lTo in labObj.linkedTos)
        {
            if (lTo.linkType == "pos")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("NoCol") || labObj.linkedTos.Count == 1)
                {
                    GameObject obj = Lab3D.FindLabObjectByGuid(lTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, obj.transform.position.z);
                }
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lTo.linkByProperty.position + lTo.relativePosition;
            }
        }
    }
}
