/*
 * Registers this component's game object as a movable lab object holding a single substance, then
 * runs it each frame as a burning item that can light another. Awake builds the shared labObj
 * record, and Start fills its container and stops every effect, so Start depends on Awake having
 * run first. Each Update finds which container the gmeIn point sits in, burns fHuoChai down
 * according to that container's oxygen share, and shrinks the shape mesh as the substance is used
 * up. It also starts or stops the flare, spark, smoke and light effects from the oxygen and
 * chloride shares. LateUpdate pushes spark particles outward and removes those that leave the
 * parent container's profile.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class _RS_TieSi_HC_S : MonoBehaviour
{
    /// <summary>
    /// Shared mesh of gmeShapeTieSi and a cached copy of its vertices; Update edits the copy and
    /// writes it back, so vertices that have collapsed stay collapsed.
    /// </summary>
    Mesh mesh;
    Vector3[] vertices;
    public GameObject gmeIn;
    public GameObject gmePS;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmePointLight;
    public GameObject gmeSmoke_FeCl3;
    public GameObject gmeShapeTieSi;
    public GameObject gmeHuoChaiWithTieSi;
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    public GameObject gmeSmoke;
    public GameObject gmeHuoChaiTou;
    /// <summary>
    /// Amount of match left, from 0 upward; drives the body cube height and the tip position, and
    /// only decreases while iHeatingType_HC is 3.
    /// </summary>
    public float fHuoChai = 0;

    private _MuTiaoDuan_S scriptMuTiaoDuan;
    private ParticleSystem psFlare;
    private ParticleSystem psSparks;
    private ParticleSystem psSmoke_FeCl3;
    private LabObjectChem labObj;

    /// <summary>
    /// Both flags use 0 for off and 3 for burning; either one at 3 marks the container as heated at
    /// the end of Update.
    /// </summary>
    private int iHeatingType_TS = 0;
    private int iHeatingType_HC = 0;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Reading MeshFilter.mesh gives this object its own mesh instance, so editing vertices
        // does not change other copies of the prefab.
        mesh = gmeShapeTieSi.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        // The counter is post-incremented, so showName below uses ObjNameNO - 1 to get the same
        // number; with ObjNameNO at 7, both end in 7 and the counter becomes 8.
        gameObject.name = "4/5_氦气" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "4/5_氦气" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "惰性气体/_RS_TieSi_HC_HX_Prefab";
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
        // Position is clamped to the desktop box, with the lower y bound raised 0.005 above the
        // desktop.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        // With all three rotation axes fixed, the object keeps the rotation it had when created.
        labObj.limitMinEulerAngles = transform.localEulerAngles;

        Lab3D.AddTCBoxA(labObj, "4/5_氦气");
        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.isShowing = false;
        labObj.labMenu.strMenu[0] = "气体";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "装备";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "管理";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.settingDialogName = "";

        labObj.chemContainer.isShowWDAndQY = false;

        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Detaching gmePS leaves the burn point in world space, so it must be destroyed by hand in
        // OnDestroy.
        gmePS.transform.parent = null;
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        iHeatingType_TS = 0;
        iHeatingType_HC = 0;
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        // The 0.01 starting amount is the value Update divides by to place the burn point, so both
        // must be changed together.
        labObj.chemContainer.AddYP("09N_氩气", 0.01f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("09N_氩气")] = 1;

        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        psSmoke_FeCl3 = gmeSmoke_FeCl3.GetComponent<ParticleSystem>();

        psFlare.Stop();
        psSparks.Stop();
        psSmoke_FeCl3.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;

        gmeHuoXin.SetActive(false);
        gmeHuoChaiTou.SetActive(true);
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();

        // Registered here and removed in OnDestroy; the two calls must stay paired.
        Lab3D.psWorlds.Add(psSmoke_FeCl3);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        ParticleSystem ps;
        LabObjectChem labObjSoild = null;

        // Runs while sparks are active or the object sits in a container; if the named parent
        // cannot be found, the early return also skips the smoke correction at the end for that
        // frame.
        if (psSparks.isPlaying || labObj.parentName != "")
        {
            ps = psSparks;
            foreach (LabObject labObj_ in Lab3D.labObjs)
            {
                if (labObj_.name == labObj.parentName)
                {
                    labObjSoild = labObj_ as LabObjectChem;
                    break;
                }
            }

            if (labObjSoild == null)
            {
                return;
            }

            // All geometry is done in the parent's local space, with the spark emitter's position
            // as the centre of the radial push.
            Vector3 RSPosition = labObjSoild.gmeObj.transform.InverseTransformPoint(ps.transform.position);
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
            int particleCount = ps.GetParticles(particles);

            for (int i = 0; i < particleCount; i++)
            {
                Vector3 position = labObjSoild.gmeObj.transform.InverseTransformPoint(particles[i].position);
                float y0 = position.y;
                float x0 = position.x;
                float z0 = position.z;
                float fOffsetY = 0.001f;

                float dx = x0 - RSPosition.x;
                float dz = z0 - RSPosition.z;
                float r = Mathf.Sqrt(dx * dx + dz * dz);
                float loDeg = Math3D.XYToRad(dx, dz);
                // Each particle moves outward by 0.01 units per second; at 60 frames per second
                // that is about 0.00017 per frame, while its angle and height stay the same.
                r += 0.01f * Time.deltaTime;
                x0 = RSPosition.x + r * Mathf.Cos(loDeg);
                z0 = RSPosition.z + r * Mathf.Sin(loDeg);

                bool isOutside = false;
                // HRStep rows hold a height in column 0 and a wall radius in column 1, ordered by
                // height; anything below the first height plus the offset counts as outside.
                if (y0 < labObjSoild.labRongQi.HRStep[0, 0] + fOffsetY)
                {
                    isOutside = true;
                }
                else
                {
                    // spotR is measured from the container's local axis and not from the emitter,
                    // because the wall radii are measured from that axis.
                    float spotR = Mathf.Sqrt(x0 * x0 + z0 * z0);
                    for (int k = 0; k < labObjSoild.labRongQi.HRCount - 1; k++)
                    {
                        if (y0 >= labObjSoild.labRongQi.HRStep[k, 0] && y0 < labObjSoild.labRongQi.HRStep[k + 1, 0])
                        {
                            // Linear interpolation of the wall radius: between a row at height 0
                            // with radius 0.02 and a row at height 0.1 with radius 0.04, y0 = 0.05
                            // gives 0.02 + 0.5 * 0.02 - 0.001 = 0.029. Heights above the last row
                            // match no interval and are kept.
                            float wallR = labObjSoild.labRongQi.HRStep[k, 1] + (1 - (labObjSoild.labRongQi.HRStep[k + 1, 0] - y0) / (labObjSoild.labRongQi.HRStep[k + 1, 0] - labObjSoild.labRongQi.HRStep[k, 0])) * (labObjSoild.labRongQi.HRStep[k + 1, 1] - labObjSoild.labRongQi.HRStep[k, 1]) - fOffsetY;
                            if (spotR > wallR)
                            {
                                isOutside = true;
                            }
                            break;
                        }
                    }
                }

                if (isOutside)
                {
                    // Escaped particles are moved far away and given zero lifetime, so they vanish
                    // in the same frame.
                    particles[i].position = new Vector3(0, 10000, 0);
                    particles[i].remainingLifetime = 0;
                }
                else
                {
                    particles[i].position = labObjSoild.gmeObj.transform.TransformPoint(new Vector3(x0, y0, z0));
                }
            }

            ps.SetParticles(particles, particleCount);
        }

        LabRongQi.PSXiuZheng_RS_Smoke(psSmoke_FeCl3);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        LabObjectChem reactionLabObj = null;

        string oldParentName = labObj.parentName;
        float fDepth = 0;
        // A positive depth means the point is above the liquid; zero or negative marks the object
        // as immersed.
        reactionLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out fDepth);
        if (reactionLabObj != null)
        {
            labObj.parentName = reactionLabObj.name;
            labObj.chemContainer.parentLabObj = reactionLabObj;
            if (fDepth > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            reactionLabObj = null;
        }

        // A change of container, including leaving one, flags the container so its reactions are
        // updated again.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        // Lights the match once, when the object's temperature passes 80 while match remains; the
        // color set on gmeHuoXin marks the burning state.
        if (iHeatingType_HC == 0 && labObj.chemContainer.wendu > 80 && fHuoChai > 0)
        {
            iHeatingType_HC = 3;
            gmeHuoXin.SetActive(true);
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.15294118f, 0.09411765f, 1f);
            gmeFire.GetComponent<ParticleSystem>().Play();
            if (gmeHuoChaiTou != null)
            {
                gmeHuoChaiTou.SetActive(false);
            }
        }

        // With fHuoChai at 1, the body is 0.2 tall and the tip sits at y = -0.0375; both shrink
        // toward 0 as the match burns.
        gmeBodyCube.transform.localScale = new Vector3(1, 0.2f * fHuoChai, 1);
        gmeHuoXin.transform.localPosition = new Vector3(0.0f, -0.04f * fHuoChai + 0.0025f, 0.0f);
        gmeFire.transform.position = gmeHuoXin.transform.position;

        // Oxygen share around the flame: 0.21 in open air, 0 under water or in a container with no
        // gas, otherwise oxygen moles over total gas moles.
        float RSReactionDivY = 0;
        bool bFireInAir = true;
        if (reactionLabObj == null)
        {
            RSReactionDivY = 0.21f;
        }
        else if (LabRongQi.WorldPositionInWitchRongQiInWater(gmeFire.transform.position) != null)
        {
            RSReactionDivY = 0;
            bFireInAir = false;
        }
        else
        {
            float fFireOxygenMol = 0;
            int iFireOxygenIndex = reactionLabObj.chemContainer.GetYPIndex("29N_氧气");
            if (iFireOxygenIndex != -1)
            {
                fFireOxygenMol = reactionLabObj.chemContainer.yp_mol[iFireOxygenIndex];
            }

            if (reactionLabObj.chemContainer.all_qiti_mol < 1e-10)
            {
                RSReactionDivY = 0;
            }
            else
            {
                RSReactionDivY = fFireOxygenMol / reactionLabObj.chemContainer.all_qiti_mol;
            }
        }

        if (labObj.chemContainer.isInParentLiquid)
        {
            RSReactionDivY = 0;
            if (reactionLabObj != null)
            {
                // Each pass moves the temperature a tenth of the way toward the surroundings (the
                // parent, or 20 in open air); 400 toward 20 gives 362. The later block for the
                // wire repeats this, so it can apply twice in one frame.
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - reactionLabObj.chemContainer.wendu) / 10;
            }
            else
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20) / 10;
            }
        }

        // Below a 0.03 oxygen share the flame goes out. Above 0.22 it burns faster and larger: a
        // share of 0.5 gives a start size of 0.05 * 0.29 + 0.03 = 0.0445 and burns 0.75 per
        // second, while open air at 0.21 burns 0.2 per second.
        if (RSReactionDivY > 0.03)
        {
            if (RSReactionDivY > 0.22)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (RSReactionDivY - 0.21f) + 0.03f;
                if (iHeatingType_HC == 3)
                {
                    fHuoChai = fHuoChai - 0.75f * Time.deltaTime;
                }
            }
            else
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
                if (iHeatingType_HC == 3)
                {
                    fHuoChai = fHuoChai - 0.2f * Time.deltaTime;
                }
            }

            // When the match runs out, smoke plays only if it was lit and in air, and the fire
            // object is deactivated instead of just stopped.
            if (fHuoChai <= 0)
            {
                fHuoChai = 0;
                if (iHeatingType_HC == 3 && bFireInAir)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }

            float fTieSiMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("09N_氩气")];
            // The burn point moves up as the substance is used: 0.01 mol puts it at y = 0, 0.005
            // at 0.02, and 0 at 0.04.
            Vector3 vHuoDian = new Vector3(0, 0.04f - 0.04f * (fTieSiMol / 0.01f), 0);
            gmePS.transform.position = transform.TransformPoint(vHuoDian);

            // Vertices whose z is below the burn height collapse onto a single point on the axis,
            // so the visible shape shortens as it burns.
            for (int k = 0; k < mesh.vertexCount; k++)
            {
                if (vertices[k].z < vHuoDian.y)
                {
                    vertices[k].x = 0;
                    vertices[k].y = 0;
                    vertices[k].z = vHuoDian.y;
                }
            }
            mesh.vertices = vertices;
        }
        else
        {
            if (iHeatingType_HC == 3 && bFireInAir)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            iHeatingType_HC = 0;
            gmeFire.GetComponent<ParticleSystem>().Stop();
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        }

        // Above 300 the shape turns redder: 427.5 gives (427.5 - 300) / 255 = 0.5, halved to 0.25,
        // for a red of 0.75, which tops out at 1.0 from 555 upward.
        if (labObj.chemContainer.wendu > 300)
        {
            float fRed = (labObj.chemContainer.wendu - 300) / 255;
            if (fRed > 1)
            {
                fRed = 1;
            }
            fRed /= 2;
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(fRed + 0.5f, 0.5f, 0.5f);
        }
        else
        {
            gmeShapeTieSi.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

        // With no gmeHuoChaiWithTieSi, the rest of Update is skipped, including the heating flag
        // and the link updates.
        if (gmeHuoChaiWithTieSi == null)
        {
            return;
        }

        float fOxygenDiv = 0;
        float fClDiv = 0;
        if (reactionLabObj == null)
        {
            fOxygenDiv = 0.21f;
            fClDiv = 0;
        }
        else if (LabRongQi.WorldPositionInWitchRongQiInWater(gmePS.transform.position) != null)
        {
            fOxygenDiv = 0;
            fClDiv = 0;
        }
        else
        {
            float fOxygenMol = 0;
            int iOxygenIndex = reactionLabObj.chemContainer.GetYPIndex("29N_氧气");
            if (iOxygenIndex != -1)
            {
                fOxygenMol = reactionLabObj.chemContainer.yp_mol[iOxygenIndex];
            }

            float fClMol = 0;
            int iClIndex = reactionLabObj.chemContainer.GetYPIndex("53N_氯离子");
            if (iClIndex != -1)
            {
                fClMol = reactionLabObj.chemContainer.yp_mol[iClIndex];
            }

            if (reactionLabObj.chemContainer.all_qiti_mol < 1e-10)
            {
                fOxygenDiv = 0;
                fClDiv = 0;
            }
            else
            {
                fOxygenDiv = fOxygenMol / reactionLabObj.chemContainer.all_qiti_mol;
                fClDiv = fClMol / reactionLabObj.chemContainer.all_qiti_mol;
            }
        }

        if (labObj.chemContainer.isInParentLiquid)
        {
            fOxygenDiv = 0;
            fClDiv = 0;
            if (reactionLabObj != null)
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - reactionLabObj.chemContainer.wendu) / 10;
            }
            else
            {
                labObj.chemContainer.wendu -= (labObj.chemContainer.wendu - 20) / 10;
            }
        }

        // The wire reacts only when the oxygen share is above 0.3 or the chloride share is above
        // 0.1. It also needs to be heated, or to be above 200 with enough chloride; sparks and
        // light need the oxygen condition.
        if (fOxygenDiv > 0.3f || fClDiv > 0.1f)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT || (fClDiv > 0.1f && labObj.chemContainer.wendu > 200))
            {
                if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("09N_氩气")] > 0)
                {
                    iHeatingType_TS = 3;
                }

                if (!psFlare.isPlaying)
                {
                    psFlare.Play();
                }

                if (!psSparks.isPlaying && fOxygenDiv > 0.3f)
                {
                    gmePointLight.GetComponent<Light>().enabled = true;
                    psSparks.Play();
                }

                if (fClDiv > 0.1f && (labObj.chemContainer.wendu > 200 || labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT))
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

        // Sparks and light are cut again here, because the branch above can leave them on when
        // only chloride qualifies.
        if (fOxygenDiv <= 0.3f)
        {
            gmePointLight.GetComponent<Light>().enabled = false;
            psSparks.Stop();
        }

        // Negative amounts are clamped to zero, and all wire effects are stopped once nothing is
        // left.
        if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("09N_氩气")] > 0))
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("09N_氩气")] = 0;
            iHeatingType_TS = 0;
            psFlare.Stop();
            psSparks.Stop();
            psSmoke_FeCl3.Stop();
            gmePointLight.GetComponent<Light>().enabled = false;
        }

        if (gmePointLight.GetComponent<Light>().enabled)
        {
            // Sets a random intensity between 1 and 2 each frame while the light is on, which
            // makes it flicker.
            gmePointLight.GetComponent<Light>().intensity = Random.Range(1f, 2f);
        }

        // Setting HEATING_TYPE_HOT here also satisfies the heating test at the wire check on the
        // next frame, so burning keeps itself going while the gas shares allow.
        if (iHeatingType_HC == 3 || iHeatingType_TS == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }

        // Link data is pushed out, the position is corrected from links and clamped, and then the
        // data is pushed again, so linked objects see the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        // Each outgoing link reads this object's current world position.
        foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
        {
            lp.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Links are not applied while the object is on the link layer and the mouse is held down.
        if (gameObject.layer == LayerMask.NameToLayer("LabObject_Link") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // For any other link type, the object becomes kinematic and snaps to the linked
            // position plus its stored offset.
            if (lt.linkType != "_惰性气体_镁条_Link")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }

            // For this link type, only z is aligned with the linked object, and only on the link
            // layer or when it is the sole link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("LabObject_Link") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
                {
                    GameObject gmeLink = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLink.transform.position.z);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDestroy()
    {
        Lab3D.psWorlds.Remove(psSmoke_FeCl3);
        // gmePS was detached in Start, so destroying this object would not remove it on its own.
        DestroyImmediate(gmePS);
    }
}
