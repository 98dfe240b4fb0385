/*
 * Drives a burnable lab item that registers itself with Lab3D in Awake and lights once it leaves a
 * box around gmeHuoChaiHe. Each frame after that it burns down the "H2ORongJFH" amount in its
 * chemContainer. Update steps through iDianRanState (0 unlit, 2 lit, -1 put out). It reads the
 * oxygen ratio of whatever container holds gmeIn, and uses it to grow, hold or stop the gmeFire
 * particle system, while gmeBodyCube shrinks as fuel is used. While lit it passes flame to objects
 * below it, to "HuoDing" colliders and, through OnTriggerStay, to several scene-specific
 * components. Once smoke passes 15 particles, DeleteLabObject removes it and everything parented
 * to it from Lab3D's shared lists.
 */
using System.Collections.Generic;
using UnityEngine;
using static Lab3D;

public partial class chm_gao_050_HuoChai_S : MonoBehaviour
{
    /// <summary>
    /// Its first child's material is tinted red in Awake and turned black wherever the flame goes
    /// out. It stays hidden until lit, and its local x follows the remaining fuel.
    /// </summary>
    public GameObject gmeHuoXin;
    /// <summary>
    /// Whether gmeFire's particle system is playing is the "is lit" test used throughout.
    /// gmeHuoChaiHe's position anchors the unlit box checked while iDianRanState is 0.
    /// </summary>
    public GameObject gmeBodyCube, gmeFire, gmeHuoChaiHe;
    /// <summary>
    /// gmeSmoke is the child found by the "HuoYanHe" prefix in Start. gmeIn is the point whose
    /// world position decides which container this object is inside.
    /// </summary>
    private GameObject gmeSmoke, gmeHuoChaiTou, gmeObjMain, gmeIn;
    private LabObjectChem labObj;
    private LabObject TheLabobj;
    /// <summary>
    /// 0 means not yet lit, 2 means lit, and -1 is set by the paths that put the flame out for
    /// good. Update only acts on 0 and 2, so -1 ends both lighting and relighting.
    /// </summary>
    public int iDianRanState;
    /// <summary>
    /// OldPos and OldTime hold the previous frame's position and time for the speed check. A zero
    /// in either means nothing has been recorded yet.
    /// </summary>
    private float distance, OldTime;
    private Vector3 OldPos;
    /// <summary>
    /// Holds the "HuoYan" particle system of the last HuoDing object this flame reached.
    /// </summary>
    private ParticleSystem gmeFireC2H4;
    string hint;
    void Awake()
    {
        gmeObjMain = gameObject;
        // Builds the LabObjectChem record for this object, with its start transform, its movement
        // limits and no rigidbody.
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "chm_gao_050_HuoChai";
        labObj.type = "chm_gao_050_HuoChai_S";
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
        // Keeps the object over the desktop, 0.03 inside each x edge and up to 3 above its top.
        labObj.limitMinPosition = new Vector3(labScene.desktopMin.x + 0.03f, labScene.desktopMin.y, labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(labScene.desktopMax.x - 0.03f, labScene.desktopMax.y + 3f,
            labScene.desktopMax.z);
        // All three rotation axes use LIMIT_FIXED. limitMinEulerAngles is later switched between
        // an x of -48.7264 and 0, depending on whether the flame is lit and the object is being
        // dragged.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0, -136.6489f);
        // Registers with transform control and with the shared labObjs list, which is what
        // DeleteLabObject later removes it from.
        Lab3D.AddTCBoxA(labObj, "chm_gao_050_HuoChai_S");
        labObjs.Add(labObj);

        gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color",
            new Color(1f, 0.15294118f, 0.09411765f, 1f));

        gmeIn = Lab3D.GetChildGameObjectStartsWith(gameObject, "SetIn");

        // Stops any sound already playing at load, so the AudioSource is heard only when the
        // object lights.
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
    }

    void Start()
    {
        // Loads the warning text shown when the flame reaches a HuoDing object whose
        // labRongQi.isDaoZhi is set.
        hint = languagesDic["0b9db1124209cfd48b274b87d10c4bfe"];
        // Each instance gets a unique name from the incrementing ObjNameNO counter. Name lookups
        // such as DeleteLabObject depend on that, and labObj.name is copied again below to match.
        gmeObjMain.name = "点燃后" + ObjNameNO++;
        TheLabobj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // Awake sets isRigidbody to false, so this block is skipped unless that is changed.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The container is given capacity 1, no heating and a single substance, "H2ORongJFH", at
        // 0.02. That 0.02 is the full-length reference Update divides by to size gmeBodyCube.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.chemContainer.AddYP("H2ORongJFH", 0.02f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("H2ORongJFH")] = 1;
        gmeHuoXin.SetActive(false);
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "HuoYanHe");
        // Gives the unlit head a grey, half-metallic look at a fixed scale and position. The lit
        // branch later swaps these for black at scale 0.5.
        if (Lab3D.GetChildGameObjectStartsWith(gameObject, "HuoChaiTou") != null)
        {
            gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(gameObject, "HuoChaiTou");
            gmeHuoChaiTou.SetActive(true);
            Material material = gmeHuoChaiTou.GetComponent<MeshRenderer>().material;
            material.color = new Color(0.5882353f, 0.5882353f, 0.5882353f, 1f);
            material.SetFloat("_Metallic", 0.5f);
            material.SetFloat("_Smoothness", 0.15f);
            gmeHuoChaiTou.transform.localScale = new Vector3(0.7269323f, 0.7269323f, 0.7269323f);
            gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07018001f, 0f, 0f);
        }
        // Starts with smoke, fire and the glowing tip all off and the state at 0.
        gmeSmoke.SetActive(false);
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();
        gmeFire.SetActive(false);
        iDianRanState = 0;
    }

    void Update()
    {
        // The steps run in this order: lighting HuoDing objects, deleting after smoke, the
        // lighting check, lit-state upkeep, burning, and then the link and position sync at the
        // end.
        Collider[] allObjsNearHuoGuo;
        int i;
        GameObject rootObjNearHuoGuo;

        if (gmeFire.activeInHierarchy && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            // Looks for colliders within 0.01 of the flame. Only those named "HuoDing" whose root
            // holds positive O2GasQi and has no linkedBys can be lit.
            allObjsNearHuoGuo = Physics.OverlapSphere(gmeFire.transform.position, 0.01f);
            for (i = 0; i < allObjsNearHuoGuo.Length; i++)
            {
                if (allObjsNearHuoGuo[i].name != "HuoDing")
                {
                    continue;
                }
                // The collider is walked up to its root object (level 1), because the gas data and
                // the "HuoYan" child live on that root's lab record.
                rootObjNearHuoGuo = Lab3D.GetRootGameObjectFormChild(allObjsNearHuoGuo[i].gameObject, 1);
                LabObjectChem rootLabObj = Lab3D.FindLabObjectByGameObject(rootObjNearHuoGuo) as LabObjectChem;
                if (rootLabObj == null)
                {
                    continue;
                }
                int indexGas = rootLabObj.chemContainer.GetYPIndex("O2GasQi");
                if (indexGas == -1
                    || !(rootLabObj.chemContainer.yp_mol[indexGas] > 0)
                    || rootLabObj.linkedBys.Count > 0)
                {
                    continue;
                }
                gmeFireC2H4 = Lab3D.GetChildGameObjectByName(rootObjNearHuoGuo, "HuoYan").GetComponent<ParticleSystem>();
                if (gmeFireC2H4 == null)
                {
                    continue;
                }
                // If the target container is flagged isDaoZhi, a 3-second warning is shown instead
                // of starting its flame.
                if (rootLabObj.labRongQi.isDaoZhi)
                {
                    WaringMessage._instance.ShowWarningMesssage(hint, 1, 3f);
                }
                else if (!gmeFireC2H4.isPlaying)
                {
                    gmeFireC2H4.Play();
                }
            }
        }

        // Once smoke is switched on it is kept playing. After it passes 15 particles the whole
        // object is deleted, and the return keeps the rest of Update off the destroyed object.
        if (gmeSmoke.activeSelf)
        {
            if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
            {
                if (gmeSmoke.GetComponent<ParticleSystem>().particleCount > 15)
                {
                    DeleteLabObject(gmeObjMain.name);
                    return;
                }
            }
            else
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
        }

        if (iDianRanState == 0)
        {
            // The object stays unlit while x is within ±0.041 of gmeHuoChaiHe and y is from
            // gmeHuoChaiHe.y up to 0.0222 above it; z is not checked. Example: with the reference
            // at x = 0.50, an x of 0.55 exceeds 0.541, so the object lights, plays its sound and
            // shows the fire.
            if (transform.position.x > gmeHuoChaiHe.transform.position.x + 0.041f
                || transform.position.x < gmeHuoChaiHe.transform.position.x - 0.041f
                || transform.position.y > gmeHuoChaiHe.transform.position.y + 0.0222f
                || transform.position.y < gmeHuoChaiHe.transform.position.y)
            {
                iDianRanState = 2;
                if (!gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
                gmeFire.SetActive(true);
            }
        }

        // This runs every frame while the state is 2. The flame is restarted whenever it has
        // stopped, so only the paths that set the state to -1 keep it out.
        if (iDianRanState == 2)
        {
            // Unparenting makes the burn block below (parent == null) run from now on.
            transform.parent = null;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            gmeHuoXin.SetActive(true);
            if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
            {
                gmeFire.GetComponent<ParticleSystem>().Play();
            }
            if (gmeHuoChaiTou != null)
            {
                Material material = gmeHuoChaiTou.GetComponent<MeshRenderer>().material;
                material.color = new Color(0f, 0f, 0f, 1f);
                material.SetFloat("_Metallic", 0f);
                material.SetFloat("_Smoothness", 5f);
                gmeHuoChaiTou.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07166f, 0f, 0f);
            }
        }

        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            // While the object is dragged on the PouZhu layer, the x rotation limit is relaxed to
            // 0 and the flame is re-oriented.
            if (gameObject.layer == LayerMask.NameToLayer("PouZhu") && Lab3D.mouseState == MouseState.MouseDown)
            {
                labObj.limitMinEulerAngles = new Vector3(0f, 0f, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }

            // Casts straight down from the flame and looks only at the first object hit.
            if (Physics.Raycast(new Ray(gmeFire.transform.position, Vector3.down), out RaycastHit hit))
            {
                GameObject hidenObj = hit.transform.gameObject;
                // Unregistered hits fall back to a new LabObject, so the name and linkedBys checks
                // below always have an object to read.
                LabObject theLabObjParent = Lab3D.FindLabObjectByGameObject(hidenObj) ?? new LabObject();
                theLabObjParent.gmeObj = hidenObj;
                theLabObjParent.name = hidenObj.name;
                // The name must be 12 to 14 characters long and begin with "HuoChaiHe019". The
                // target lights only when its "HuoYan" child is within 0.01 of this flame, and
                // then its _JiuJingDeng_S state is set to 2.
                if (hidenObj.name.Length > 11 && hidenObj.name.Length <= 14)
                {
                    if (hidenObj.name.Substring(0, 12) == "HuoChaiHe019"
                        && theLabObjParent.linkedBys.Count != 1)
                    {
                        GameObject hidenFire = Lab3D.GetChildGameObjectStartsWith(hidenObj, "HuoYan");
                        if (Vector3.Distance(gmeFire.transform.position, hidenFire.transform.position) < 0.01f)
                        {
                            hidenObj.GetComponent<_JiuJingDeng_S>().iDianRanState = 2;
                            hidenFire.SetActive(true);
                            if (!hidenFire.GetComponent<ParticleSystem>().isPlaying)
                            {
                                hidenFire.GetComponent<ParticleSystem>().Play();
                            }
                        }
                    }
                }
                else if (hidenObj.name.StartsWith("chm_chu_039")
                    && Lab3D.currentSceneName == "Scene_LaZhu")
                {
                    GameObject hidenFire = Lab3D.GetChildGameObjectStartsWith(hidenObj, "LaZhuHuoYan");
                    if (Vector3.Distance(gmeFire.transform.position, hidenFire.transform.position) < 0.01f)
                    {
                        hidenObj.GetComponent<chm_chu_039_LaZhu_S>().iDianRanState = 2;
                        hidenFire.SetActive(true);
                        if (!hidenFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            hidenFire.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
            }

            // Estimates speed from the frame-to-frame distance. On the first lit frame both
            // distance and deltaTime are 0, so the ratio is NaN and the test is false. Example:
            // moving 0.1 in 0.016 s gives 6.25, which is above 5, so the flame goes out.
            Vector3 posNow = transform.position;
            if (OldPos != Vector3.zero)
            {
                distance = Vector3.Distance(posNow, OldPos);
            }
            OldPos = posNow;
            float timeNow = Time.time;
            float deltaTime = 0f;
            if (OldTime != 0f)
            {
                deltaTime = timeNow - OldTime;
            }
            OldTime = timeNow;
            if (distance / deltaTime > 5f)
            {
                gmeFire.GetComponent<ParticleSystem>().Stop();
                gmeSmoke.SetActive(true);
                // Only the first fast frame, while smoke is not yet playing, sets the state to -1,
                // removes heating and blackens the tip.
                if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                {
                    iDianRanState = -1;
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color",
                        new Color(0f, 0f, 0f, 1f));
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        // Body length and tip position scale with fuel / 0.02. Example: 0.01 left gives a body
        // x-scale of 0.5 and a tip x of -0.03441, with the fire 0.002 further along -x.
        if (transform.parent == null)
        {
            float fuelMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2ORongJFH")];
            gmeBodyCube.transform.localScale = new Vector3(1f * fuelMol / 0.02f, 1f, 1f);
            gmeHuoXin.transform.localPosition = new Vector3(-0.06882f * (fuelMol / 0.02f), 0f, 0f);
            gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3(0.002f, 0f, 0f);

            string oldParentName = labObj.parentName;
            float height = 0f;
            // A positive height means gmeIn is above the container's liquid, and zero or less
            // means it is in the liquid.
            LabObjectChem parentLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out height);
            if (parentLabObj != null)
            {
                labObj.parentName = parentLabObj.name;
                labObj.chemContainer.parentLabObj = parentLabObj;
                if (height > 0f)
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
            }
            // Moving into or out of a container flags the reaction data for a refresh.
            if (oldParentName != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            float o2Rate = 0f;
            if (parentLabObj == null)
            {
                // In open air the ratio is fixed at 0.21, and lit fuel drops by 0.001 per second
                // down to about 0.0002. Example: a full 0.02 lasts about 19.8 s.
                o2Rate = 0.21f;
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    int indexFuel = labObj.chemContainer.GetYPIndex("H2ORongJFH");
                    if (labObj.chemContainer.yp_mol[indexFuel] > 0.0002f)
                    {
                        labObj.chemContainer.yp_mol[indexFuel] -= 0.001f * Time.deltaTime;
                    }
                }
            }
            else
            {
                float o2Mol = 0f;
                int indexO2 = parentLabObj.chemContainer.GetYPIndex("O2GasQi");
                if (indexO2 != -1)
                {
                    o2Mol = parentLabObj.chemContainer.yp_mol[indexO2];
                }
                // An almost gas-free container (below 1e-10) counts as having no oxygen, which
                // avoids dividing by a near-zero total.
                if (parentLabObj.chemContainer.all_qiti_mol < 1e-10)
                {
                    o2Rate = 0f;
                }
                else
                {
                    o2Rate = o2Mol / parentLabObj.chemContainer.all_qiti_mol;
                }
            }

            // Only the first labObj whose name starts with "ShuiCao" is checked. Its local box
            // replaces the isInParentLiquid value set above.
            for (int j = 0; j < Lab3D.labObjs.Count; j++)
            {
                if (Lab3D.labObjs[j].name.StartsWith("ShuiCao"))
                {
                    Vector3 posInShuiCao = Lab3D.labObjs[j].gmeObj.transform.InverseTransformPoint(gmeHuoXin.transform.position);
                    if (posInShuiCao.y > 0.005f && posInShuiCao.y < 0.056f
                        && posInShuiCao.x > -0.092f && posInShuiCao.x < 0.092f
                        && posInShuiCao.z > -0.063f && posInShuiCao.z < 0.063f)
                    {
                        labObj.chemContainer.isInParentLiquid = true;
                    }
                    else
                    {
                        labObj.chemContainer.isInParentLiquid = false;
                    }
                    break;
                }
            }

            // In liquid the oxygen ratio is forced to 0. That sends a heated object into the
            // put-out branch below as well.
            if (labObj.chemContainer.isInParentLiquid)
            {
                o2Rate = 0f;
                if (parentLabObj == null || gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color",
                        new Color(0f, 0f, 0f, 1f));
                }
            }

            // Above 0.22 the flame grows with the extra oxygen and heating is set to HOT, even if
            // it had been cleared. Example: 0.5 gives 0.05 × 0.29 + 0.03 = 0.0445. From 0.15 to
            // 0.22 (including open air) the size stays at 0.03. Below that, a heated flame is put
            // out.
            if (o2Rate > 0.22)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (o2Rate - 0.21f) + 0.03f;
            }
            else if (o2Rate > 0.15)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
            }
            else if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.SetActive(true);
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color",
                    new Color(0f, 0f, 0f, 1f));
                gmeFire.GetComponent<ParticleSystem>().Stop();
                if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = -1;
                // Returning skips the link sync for this frame.
                return;
            }

            // Fuel never drops below 0.0002. Reaching that floor ends heating and shrinks a
            // playing flame to size 0 rather than stopping it.
            if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2ORongJFH")] > 0.0002f))
            {
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2ORongJFH")] = 0.0002f;
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeSmoke.SetActive(true);
                    if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeFire.GetComponent<ParticleSystem>().startSize = 0f;
                    }
                    if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeSmoke.GetComponent<ParticleSystem>().Play();
                    }
                }
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color",
                    new Color(0f, 0f, 0f, 1f));
            }
        }

        // Links are synced before and after the position and velocity clamp, so linked objects see
        // the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    private void OnDestroy()
    {
        // Destroys the per-renderer material instances that reading .material created for the tip
        // child and the head.
        DestroyImmediate(gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material);
        DestroyImmediate(gmeHuoChaiTou.GetComponent<MeshRenderer>().material);
    }

    /// <summary>
    /// Has no effect; Start and Update call it next to UpdateLinkToPropertys.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        // Copies this object's world position into each property that other objects link to, so
        // they can follow it.
        foreach (var b in labObj.linkToPropertys)
        {
            b.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        GameObject d;
        // No link-driven movement is applied while the object is being dragged on the PouZhu
        // layer.
        if (gmeObjMain.layer == LayerMask.NameToLayer("PouZhu") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var b in labObj.linkedTos)
        {
            // Any link type other than "HuoGuo0_G" makes the body kinematic and snaps it to the
            // partner position plus the stored offset. This needs a Rigidbody on the object.
            if (b.linkType != "HuoGuo0_G")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                Transform transformForLink = labObj.gmeObj.transform;
                labObj.gmeObj.transform.position =
                    b.linkByProperty.position + b.relativePosition;
                transformForLink.position = labObj.gmeObj.transform.position;
                continue;
            }
            // A "HuoGuo0_G" link is applied only while on the PouZhu layer or when it is the only
            // link, and only if its guid still resolves.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("PouZhu") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(b.guid) == null)
            {
                continue;
            }
            d = Lab3D.FindLabObjectByGuid(b.guid).gmeObj;
            // The x rotation limit depends on whether the tip is lit, and the object's z is
            // aligned to the linked object's z.
            if (gmeHuoXin.activeSelf)
            {
                labObj.limitMinEulerAngles = new Vector3(0, 0, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }
            else
            {
                labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0, -136.6489f);
            }
            labObj.gmeObj.transform.position = new Vector3(
                labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y,
                d.transform.position.z);
        }
    }

    public void DeleteLabObject(string labObjName)
    {
        LabObject la;
        // Children, found by matching parentName, are deleted first and recursively. The index
        // steps back because each removal shifts later entries down.
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            if (Lab3D.labObjs[i].parentName == labObjName)
            {
                DeleteLabObject(Lab3D.labObjs[i].name);
                i--;
            }
        }
        la = Lab3D.FindLabObjectByName(labObjName);

        if (la.ToString() == "LabObjectChem")
        {
            Destroy(((LabObjectChem)la).gmeLiuShui);
        }
        Lab3D.RemoveLinkTos(la, true);

        // The "ManRanTu00" child is detached first, so it outlives the destroyed object.
        GameObject child = Lab3D.GetChildGameObjectByName(la.gmeObj, "ManRanTu00");
        if (child != null)
        {
            child.transform.SetParent(null);
        }

        // Unregisters from transform control, destroys the object, drops its record, then
        // refreshes player control and every remaining link.
        tranCtrls.Remove(Lab3D.FindTCByGameObject(la.gmeObj));
        DestroyImmediate(la.gmeObj);
        labObjs.Remove(la);
        Lab3D.UpdatePlayerAndPlayerControl();
        foreach (var item in Lab3D.labObjs)
        {
            UpdateLinkTos(item);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Works on the root of the touching object. A lit flame can light the JiuBei031 and FaTiao
        // objects below when their flames line up with it.
        GameObject addGasObj = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        if (addGasObj.transform.name.Length > 6
            && addGasObj.transform.name.StartsWith("JiuBei031")
            && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            if (addGasObj.transform.GetComponent<MuTiao_S>() != null)
            {
                MuTiao_S hidenMuTiao = addGasObj.transform.GetComponent<MuTiao_S>();
                // The other flame must be within 0.003 of this one in x and from 0 up to 0.02338
                // above it. Example: a gap of 0.01 lights it, while a target flame below this one
                // does not.
                if (Mathf.Abs(gmeFire.transform.position.x - hidenMuTiao.gmeFire.transform.position.x) < 0.003f
                    && hidenMuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && hidenMuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                {
                    hidenMuTiao.iDianRanState = 1;
                    hidenMuTiao.labObj.isDianRaning = true;
                    hidenMuTiao.gmeHuoChai.transform.localPosition = hidenMuTiao.gmeBottom.localPosition;
                }
            }

            // Each scene checks its own component with the same window, sets its state to 1 and
            // isDianRaning, and moves its gmeHuoChai to a fixed offset.
            if (Lab3D.currentSceneName == "Scene_MuTiao019")
            {
                if (addGasObj.transform.GetComponent<_mutiao_019_S>() != null)
                {
                    _mutiao_019_S hidenChmLabItem = addGasObj.transform.GetComponent<_mutiao_019_S>();
                    if (Mathf.Abs(gmeFire.transform.position.x - hidenChmLabItem.gmeFire.transform.position.x) < 0.003f
                        && hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        && hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                    {
                        hidenChmLabItem.iDianRanState = 1;
                        hidenChmLabItem.labObj.isDianRaning = true;
                        hidenChmLabItem.gmeHuoChai.transform.localPosition = new Vector3(0.02520001f, -0.205f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == "Scene_ChuMuTiao")
            {
                if (addGasObj.transform.GetComponent<chm_chu_MuTiao>() != null)
                {
                    chm_chu_MuTiao hidenChmLabItem =
                        addGasObj.transform.GetComponent<chm_chu_MuTiao>();
                    if (
                        Mathf.Abs(
                            gmeFire.transform.position.x
                            -
                            hidenChmLabItem.gmeFire.transform.position.x
                            ) < 0.003f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0
                    )
                    {
                        hidenChmLabItem.iDianRanState = 1;
                        hidenChmLabItem.labObj.isDianRaning = true;
                        hidenChmLabItem.gmeHuoChai.transform.position
                            = addGasObj.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == "chm_chu_049")
            {
                if (addGasObj.transform.GetComponent<mutiaoJCH2>() != null)
                {
                    mutiaoJCH2 hidenChmLabItem =
                        addGasObj.transform.GetComponent<mutiaoJCH2>();
                    if (
                        Mathf.Abs(
                            gmeFire.transform.position.x
                            -
                            hidenChmLabItem.gmeFire.transform.position.x
                            ) < 0.003f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0
                    )
                    {
                        hidenChmLabItem.iDianRanState = 1;
                        hidenChmLabItem.labObj.isDianRaning = true;
                        hidenChmLabItem.gmeHuoChai.transform.position
                            = addGasObj.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
            else if (Lab3D.currentSceneName == "Scene_MuTiao029")
            {
                if (addGasObj.transform.GetComponent<MuTiao029_S>() != null)
                {
                    MuTiao029_S hidenChmLabItem =
                        addGasObj.transform.GetComponent<MuTiao029_S>();
                    if (
                        Mathf.Abs(
                            gmeFire.transform.position.x
                            -
                            hidenChmLabItem.gmeFire.transform.position.x
                            ) < 0.003f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                        &&
                        hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0
                    )
                    {
                        hidenChmLabItem.iDianRanState = 1;
                        hidenChmLabItem.labObj.isDianRaning = true;
                        hidenChmLabItem.gmeHuoChai.transform.position
                            = addGasObj.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                    }
                }
            }
        }

        // FaTiao objects in Scene_QinQi use a wider x window (0.00881909) and a shorter height
        // window (0.00598728).
        if (addGasObj.transform.name.Length >= 5
            && addGasObj.transform.name.StartsWith("FaTiao")
            && gmeFire.GetComponent<ParticleSystem>().isPlaying
            && Lab3D.currentSceneName == "Scene_QinQi")
        {
            if (addGasObj.transform.GetComponent<chm_chu_QinQi>() != null)
            {
                chm_chu_QinQi hidenChmLabItem =
                    addGasObj.transform.GetComponent<chm_chu_QinQi>();
                if (Mathf.Abs(gmeFire.transform.position.x - hidenChmLabItem.gmeFire.transform.position.x) < 0.00881909f
                    &&
                    hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f
                    &&
                    hidenChmLabItem.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0
                )
                {
                    hidenChmLabItem.iDianRanState = 1;
                    hidenChmLabItem.labObj.isDianRaning = true;
                    hidenChmLabItem.gmeHuoChai.transform.position
                        = addGasObj.transform.gameObject.transform.position + new Vector3(0.07f, 0.045f, 0f);
                }
            }
        }
    }
}
