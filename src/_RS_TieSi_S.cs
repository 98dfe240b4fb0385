/*
 * Drives one wire object in a chemistry lab scene whose container holds a small amount of "氯化铁",
 * and shows it burning according to the gas around it. Awake builds a LabObjectChem record for the
 * object and registers it with Lab3D. Start resets the transform, fills the container and stops
 * all effects. Update finds the vessel the wire sits in, reads the GAS_A and GAS_B fractions
 * there, and switches the flare, sparks, smoke and light on or off. It also shortens the mesh as
 * the amount runs out, tints it by temperature and runs the link and position fixes. LateUpdate
 * then keeps spark particles inside the vessel's wall profile.
 */
using UnityEngine;

public partial class _RS_TieSi_S : MonoBehaviour
{
    private Mesh mesh;
    /// <summary>
    /// Working copy of the mesh vertices. Update edits it in place and writes it back, so vertices
    /// collapsed once stay collapsed for the life of the object.
    /// </summary>
    private Vector3[] vertices;

    public GameObject gmeIn;
    public GameObject gmeShapeTieSi;
    public GameObject gmePS;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmePointLight;
    public GameObject gmeSmoke_FeCl3;

    ParticleSystem psFlare;
    ParticleSystem psSparks;
    ParticleSystem psSmoke_FeCl3;

    LabObjectChem labObj;

    // 铁丝加热类型，0=无，3=本生加热器加热类
    int iHeatingType_TS = 0;
    // 坩埚加热类型，0=无，3=本生加热器加热类
    int iHeatingType_HC = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        mesh = gmeShapeTieSi.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;

        // The counter is read and then incremented, so showName uses ObjNameNO - 1 to get the same
        // number. With ObjNameNO = 5, the name ends in 5, the counter becomes 6 and showName ends
        // in -5.
        name = "Prefabs/实验室/3D物品/铁丝Obj" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;
        labObj.showName = "铁丝-" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = @"Prefabs/实验室/3D物品/铁丝Obj";

        labObj.isFreeObject = true;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The lower y bound sits 0.005 above the desktop minimum, keeping the object just above
        // the surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // With all three Euler limits fixed, rotation is held at the local angles the object had
        // when it woke.
        labObj.limitMinEulerAngles = transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "_TCBC_TieSi");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // iCount must match the lengths of strMenu and iMenuState, which are all 3 here.
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;

        labObj.labMenu.strMenu[0] = "3D观察";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "变化去向";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "详细数据";
        labObj.labMenu.iMenuState[2] = 2;

        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;

        // Registering here lets LateUpdate and other objects find this record by name or by guid
        // in Lab3D.labObjs.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // The effects object is unparented so it no longer moves with the wire. Update places it
        // in world space every frame, and OnDestroy must destroy it explicitly.
        gmePS.transform.SetParent(null);

        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is rebuilt from identity so that only the stored starting Euler angles apply.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        iHeatingType_TS = 0;
        iHeatingType_HC = 0;

        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        // Starts from a cleared container with 0.01 of "氯化铁". Update divides by this same 0.01 to
        // find how much of the wire is left.
        labObj.chemContainer.AddYP("氯化铁", 0.01f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("氯化铁")] = 1;

        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        psSmoke_FeCl3 = gmeSmoke_FeCl3.GetComponent<ParticleSystem>();

        psFlare.Stop();
        psSparks.Stop();
        psSmoke_FeCl3.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;

        // Kept in Lab3D.psWorlds until OnDestroy removes it.
        Lab3D.psWorlds.Add(psSmoke_FeCl3);
    }

    void LateUpdate()
    {
        LabObjectChem labObj1;

        Vector3 localPSPosition;
        Vector3 localSparkPosition;
        float x, y, z, deg, r;
        ParticleSystem.Particle[] particles;

        int count;

        float xy, HRSparksR;
        bool isRemoved;

        // If no object named parentName is found, the method returns early. That also skips the
        // smoke correction at its end for that frame.
        if (psSparks.isPlaying || labObj.parentName != "")
        {
            // 自己在容器中
            labObj1 = null;
            foreach (LabObject lObj in Lab3D.labObjs)
            {
                if (lObj.name == labObj.parentName)
                {
                    labObj1 = lObj as LabObjectChem;
                    break;
                }
            }
            if (labObj1 == null) return;

            // All spark work is done in the parent vessel's local space, relative to the emitter's
            // position there.
            localPSPosition = labObj1.gmeObj.transform.InverseTransformPoint(psSparks.transform.position);

            particles = new ParticleSystem.Particle[psSparks.particleCount];
            count = psSparks.GetParticles(particles);

            for (int i = 0; i < count; i++)
            {
                localSparkPosition = labObj1.gmeObj.transform.InverseTransformPoint(particles[i].position);

                y = localSparkPosition.y;
                x = localSparkPosition.x;
                z = localSparkPosition.z;

                // 火星向外扩散
                r = Mathf.Sqrt((x - localPSPosition.x) * (x - localPSPosition.x) + (z - localPSPosition.z) * (z - localPSPosition.z));
                // Each spark drifts outward from the emitter's vertical axis at 0.01 per second,
                // and its height is unchanged. For example, a spark 0.02 from the axis with
                // deltaTime 0.02 ends at 0.0202.
                deg = Math3D.XYToRad(x - localPSPosition.x, z - localPSPosition.z);
                r += 0.01f * Time.deltaTime;
                x = localPSPosition.x + r * Mathf.Cos(deg);
                z = localPSPosition.z + r * Mathf.Sin(deg);

                isRemoved = false;

                // Sparks within 0.001 of the lowest HRStep height are removed.
                if (y < labObj1.labRongQi.HRStep[0, 0] + 0.001f)
                {
                    isRemoved = true;
                }
                else
                {
                    // Measured from the vessel's local axis, not from the emitter.
                    xy = Mathf.Sqrt(x * x + z * z);

                    // HRStep rows are read as height and radius pairs. The loop finds the pair
                    // bracketing y and interpolates the wall radius, minus a 0.001 margin. With
                    // rows (0, 0.02) and (0.1, 0.03) and y = 0.05, the radius is 0.02 + 0.5 × 0.01
                    // − 0.001 = 0.024. A spark above the last row is never removed by this check.
                    for (int j = 0; j < labObj1.labRongQi.HRCount - 1; j++)
                    {
                        if (y >= labObj1.labRongQi.HRStep[j, 0] && y < labObj1.labRongQi.HRStep[j + 1, 0])
                        {
                            HRSparksR = labObj1.labRongQi.HRStep[j, 1] + (1 - (labObj1.labRongQi.HRStep[j + 1, 0] - y) / (labObj1.labRongQi.HRStep[j + 1, 0] - labObj1.labRongQi.HRStep[j, 0])) * (labObj1.labRongQi.HRStep[j + 1, 1] - labObj1.labRongQi.HRStep[j, 1]) - 0.001f;
                            if (xy > HRSparksR) isRemoved = true;
                            break;
                        }
                    }
                }

                if (isRemoved)
                {
                    // A removed spark is moved far away and given zero lifetime, then skipped so
                    // its new position is not overwritten.
                    particles[i].position = new Vector3(0, 1e30f, 0);
                    particles[i].remainingLifetime = 0;
                    continue;
                }

                particles[i].position = labObj1.gmeObj.transform.TransformPoint(new Vector3(x, y, z));
            }

            psSparks.SetParticles(particles, count);
        }

        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_FeCl3);
    }

    void Update()
    {
        LabObjectChem labObj1;
        string oldParentName;
        float fHeight;
        float fMol;
        Vector3 psPosition;
        float fRateA = 0, fRateB = 0;
        float molA, molB;
        float colorR;
        int ypIndex;

        oldParentName = labObj.parentName;
        fHeight = 0;
        // A positive fHeight marks the wire as above the vessel's liquid, and zero or less marks
        // it as in the liquid.
        labObj1 = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fHeight);
        if (labObj1 != null)
        {
            labObj.parentName = labObj1.name;
            labObj.chemContainer.parentLabObj = labObj1;
            if (fHeight > 0)
                labObj.chemContainer.isInParentLiquid = false;
            else
                labObj.chemContainer.isInParentLiquid = true;
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
        }

        // A change of vessel, including leaving one, makes the container recompute its reactions.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        fMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("氯化铁")];
        // The effect point rises from local y = 0 when the amount is full to 0.04 when it is
        // empty. For fMol = 0.005, y is 0.02.
        psPosition = new Vector3(0, 0.04f - 0.04f * (fMol / 0.01f), 0);

        // 特效位置
        gmePS.transform.position = transform.TransformPoint(psPosition);

        // Vertices whose z is below that height are collapsed onto one point on the axis, so the
        // wire looks burnt down to the effect point.
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            if (vertices[i].z < psPosition.y)
            {
                vertices[i].x = 0;
                vertices[i].y = 0;
                vertices[i].z = psPosition.y;
            }
        }

        mesh.vertices = vertices;

        if (labObj.chemContainer.wendu > 300)
        {
            // Red rises from 0.5 at 300 degrees to 1.0 at 555 or more. For 427.5, colorR is (127.5
            // / 255) / 2 = 0.25, giving red 0.75.
            colorR = (labObj.chemContainer.wendu - 300) / 255f;
            if (colorR > 1) colorR = 1;
            colorR /= 2;
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(colorR + 0.5f, 0.5f, 0.5f);
        }
        else
        {
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

        // With no vessel, open air is assumed: fRateA 0.21 and fRateB 0. Inside a vessel, the
        // rates are the GAS_A and GAS_B shares of its gas moles. They are zero if the effect point
        // is in the vessel's water or the total gas is below 1e-10.
        if (labObj1 == null)
        {
            fRateA = 0.21f;
            fRateB = 0;
        }
        else if (LabRongQi.WorldPositionInWitchRongQiInWater(gmePS.transform.position) == null)
        {
            molA = 0;
            ypIndex = labObj1.chemContainer.GetYPIndex("GAS_A");
            if (ypIndex != -1) molA = labObj1.chemContainer.yp_mol[ypIndex];

            molB = 0;
            ypIndex = labObj1.chemContainer.GetYPIndex("GAS_B");
            if (ypIndex != -1) molB = labObj1.chemContainer.yp_mol[ypIndex];

            if (labObj1.chemContainer.all_qiti_mol < 1e-10)
            {
                fRateA = 0;
                fRateB = 0;
            }
            else
            {
                fRateA = molA / labObj1.chemContainer.all_qiti_mol;
                fRateB = molB / labObj1.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            fRateA = 0;
            fRateB = 0;
        }

        // 在液体中
        if (labObj.chemContainer.isInParentLiquid)
        {
            // In liquid, burning is suppressed and the temperature moves 10% per frame toward the
            // vessel's temperature, or toward 20 without one. For 120 and a vessel at 20, it
            // becomes 110.
            fRateA = 0;
            fRateB = 0;
            if (labObj1 == null)
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20f) / 10f;
            else
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - labObj1.chemContainer.wendu) / 10f;
        }

        // In open air, fRateA of 0.21 never passes 0.3, so burning needs a vessel rich in GAS_A or
        // GAS_B. Ignition needs HEATING_TYPE_HOT, or GAS_B with more than 200 degrees. Once
        // burning, iHeatingType_TS = 3 keeps the container hot, so burning sustains itself while
        // the rates stay high.
        if (fRateA > 0.3f || fRateB > 0.1f)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT || (fRateB > 0.1f && labObj.chemContainer.wendu > 200))
            {
                if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("氯化铁")] > 0)
                    iHeatingType_TS = 3;

                if (!psFlare.isPlaying) psFlare.Play();

                // Sparks and the light need GAS_A above 0.3. Smoke needs GAS_B above 0.1.
                if (!psSparks.isPlaying && fRateA > 0.3f)
                {
                    gmePointLight.GetComponent<Light>().enabled = true;
                    psSparks.Play();
                }

                if (fRateB > 0.1f && (labObj.chemContainer.wendu > 200 || labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT))
                {
                    psSmoke_FeCl3.Play();
                }
            }
        }
        else
        {
            iHeatingType_TS = 0;
            psFlare.Stop();
            psSparks.Stop();
            psSmoke_FeCl3.Stop();
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        // Sparks and light go off whenever GAS_A is at or below 0.3, even if the flare keeps
        // playing.
        if (fRateA <= 0.3f)
        {
            gmePointLight.GetComponent<Light>().enabled = false;
            psSparks.Stop();
        }

        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("氯化铁")] <= 0)
        {
            // A negative amount is clamped to 0, and all effects stop once the amount is gone.
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("氯化铁")] = 0;
            iHeatingType_TS = 0;
            psFlare.Stop();
            psSparks.Stop();
            psSmoke_FeCl3.Stop();
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        if (gmePointLight.GetComponent<Light>().enabled)
        {
            // Intensity is re-rolled between 1 and 2 each frame to make the light flicker.
            gmePointLight.GetComponent<Light>().intensity = Random.Range(1f, 2f);
        }

        // The container's heating state is taken from the two flags every frame.
        if (iHeatingType_HC == 3 || iHeatingType_TS == 3)
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        else
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // Links are refreshed, the transform follows the links, and then position and velocity are
        // clamped. The links are refreshed again so linked objects see the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// 更新当复合物性变化，连动物性
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        return;
    }

    /// <summary>
    /// 更新当联动物性的变化，被连动物性
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Publishes this object's current world position to each link, so objects linked to it
            // can follow.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }


    public void UpdateTransFormForLink()
    {
        // Link positioning is skipped while a VR-layer object is held with the mouse down.
        if (gameObject.layer == LayerMask.NameToLayer("VR") && Lab3D.mouseState == MouseState.MouseDown) return;

        GameObject linkGO;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "no")
            {
                // Any link type other than "no" pins the object at the linked position plus its
                // offset and makes the rigidbody kinematic.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // For "no" links, only VR-layer objects, or objects with exactly one link, go on to
            // align their z with the linked object.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("VR") && labObj.linkedTos.Count != 1) continue;

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            linkGO = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkGO.transform.position.z);
        }
    }

    void OnDestroy()
    {
        // The smoke system is unregistered, and the detached effects object is destroyed because
        // it is no longer a child.
        Lab3D.psWorlds.Remove(psSmoke_FeCl3);
        DestroyImmediate(gmePS);
    }
}
