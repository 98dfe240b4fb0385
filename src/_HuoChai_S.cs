/*
 * Turns this object into a registered chemistry lab object that holds a "Fire" reagent, then runs
 * its flame each frame. Awake builds labObj with its limits and reagents and registers it. Start
 * renames the object, locates the head and smoke children, and stops and hides the flame, smoke
 * and wick; Awake must run before Start because Start reads labObj. Update works in three stages.
 * While the mouse is not down, it casts a ray straight down from the flame and lights or links
 * whatever it hits. It then scales the flame and body from the remaining Fire amount. After mouse
 * up, it samples movement speed and deletes the object when that speed exceeds 5. OnTriggerStay,
 * per scene, marks other objects as lit when their flame lines up with this one. All shared state
 * lives in Lab3D's static lists, mouse state and scene name.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class _HuoChai_S : MonoBehaviour
{
    /// <summary>
    /// Its first child's MeshRenderer is recoloured, and its localPosition is slid along x as Fire
    /// burns down. UpdateTransFormForLink branches on whether it is active.
    /// </summary>
    public GameObject gmeHuoXin;
    /// <summary>
    /// Scaled along local x in proportion to the Fire amount, so it shrinks as Fire is used up.
    /// </summary>
    public GameObject gmeBodyCube;
    /// <summary>
    /// Needs a ParticleSystem. Its position is the origin of the downward ray, and whether its
    /// particles are playing decides whether this object counts as burning.
    /// </summary>
    public GameObject gmeFire;
    /// <summary>
    /// Only its world y is read, as the height that the flame is compared against to clear or keep
    /// isInParentLiquid.
    /// </summary>
    public GameObject gmeHuoChaiHe;

    /// <summary>
    /// Found in Start by the "SmokeBall" name prefix. Update dereferences it without a null check,
    /// so that child must exist.
    /// </summary>
    GameObject gmeSmoke;
    /// <summary>
    /// Found in Start by the "HuoChaiTou" prefix. It turns from grey to black once the flame stops
    /// playing.
    /// </summary>
    GameObject gmeHuoChaiTou;
    GameObject gmeObjMain;
    /// <summary>
    /// Child whose name starts with "Level01". Awake uses it to choose how labObj is registered,
    /// and Update uses its position as the point tested against containers.
    /// </summary>
    GameObject gmeIn;
    /// <summary>
    /// The record that Lab3D and the chemistry code see for this object. Update reads its
    /// chemContainer amounts every frame to drive the flame.
    /// </summary>
    LabObjectChem labObj;
    LabObject TheLabobj;
    // 2021年1月24日 增加电燃
    // -1 没有电燃 0 插在插座上 1 刚刚离开插座 2 插在底座上
    public int iDianRanState = -1;
    float distance;
    /// <summary>
    /// Together with OldPos, holds the speed sample after mouse up. A value of zero means "not
    /// sampled yet", and both fields start at zero.
    /// </summary>
    float OldTime;
    /// <summary>
    /// Vector3.zero counts as unset, so a real sample taken exactly at the world origin is treated
    /// as unset as well.
    /// </summary>
    Vector3 OldPos;

    /// <summary>
    /// Builds and registers labObj before any other script's Start can look it up. It also stops
    /// the audio and gives the wick its initial colour.
    /// </summary>
    void Awake()
    {
        gmeObjMain = this.gameObject;
        labObj = new LabObjectChem();
        // Position may move within the interval limits set below, while the Euler angles are held
        // fixed.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        // Assumes an AudioSource is on this object. GetComponent returns null otherwise, and this
        // line would throw.
        this.gameObject.GetComponent<AudioSource>().Stop();
        gmeIn = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Level01");
        (gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>()).material.SetColor("_Color", new Color(1, 39f / 255f, 24f / 255f, 1));
        // Objects with a "Level01" child are registered through AddTCBoxA. Any other object is
        // appended straight to Lab3D.labObjs.
        if (gmeIn != null)
        { Lab3D.AddTCBoxA(labObj, "Level01"); }
        else { Lab3D.labObjs.Add(labObj); }
        labObj.gmeObj = gmeObjMain;
        labObj.isRigidbody = false;
        labObj.isFreeObject = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Inset by 0.03 on each x side. For example, a desktop spanning x -1..1 gives this object
        // -0.97..0.97.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        // Max y is lifted 3.0 above the desktop, so the object can be raised well above the table.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3.0f, Lab3D.labScene.desktopMax.z);
        // The same value is restored in UpdateTransFormForLink whenever the wick is inactive.
        labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0.0000f, -136.6489f);

        // Captures the starting transform as the object's reference pose.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.name = gmeObjMain.name;
        labObj.type = "LabObjectChem";
        labObj.parentName = "";
        labObj.prefabName = "chm_gao_044";
        // Starts the container with no heating and a single reagent, "Fire", at 0.02. Update
        // divides the Fire amount by 0.02, so 0.02 is the full-length reference: the body has
        // scale 1 and the wick sits at x -0.06882.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.chemContainer.AddYP("Fire", 0.02f);
        // Fire is marked with iType 1 through its index in the reagent arrays, so those arrays
        // must already hold the entry added just above.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Fire")] = 1;
        // fMaxV caps the container's volume at 1.
        labObj.chemContainer.fMaxV = 1f;

    }

    void Start()
    {
        // Appends the global counter directly to the prefix. For example, a counter of 5 yields
        // "chm_gao_0445", and the counter then becomes 6. DeleteLabObject later looks objects up
        // by name, so the name needs to be unique.
        gmeObjMain.name = "chm_gao_044" + Lab3D.ObjNameNO++;
        // Copies the current world position into every link-to property before any links are
        // evaluated.
        UpdateLinkToPropertys();
        TheLabobj = new LabObject();
        TheLabobj.gmeObj = gmeObjMain;
        UpdateLinkByPropertys();
        // The match head is optional. Every later use of gmeHuoChaiTou checks for null.
        gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "HuoChaiTou");
        // Gives the head its grey, semi-metallic look. Scenes "chm_chu_049" and "chm_chu_023" also
        // reposition or rescale the head.
        if (gmeHuoChaiTou != null)
        {
            (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.color = new Color(150f / 255, 150f / 255, 150f / 255, 1);
            (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.SetFloat("_Metallic", 0.5f);
            (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.SetFloat("_Glossiness", 0.15f);
            if (Lab3D.currentSceneName == "chm_chu_049")
            {
                gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07018001f, 0f, 0f);
            }
            if (Lab3D.currentSceneName == "chm_chu_023")
            {
                gmeHuoChaiTou.transform.localScale = new Vector3(0.7269323f, 0.7269323f, 0.7269323f);
            }
        }
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SmokeBall");
        // Stops both particle systems and hides the flame, smoke and wick, so the object starts
        // unlit. Whatever playing state other code gives gmeFire later decides the burning branch
        // in Update.
        gmeFire.GetComponent<ParticleSystem>().Stop();
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeHuoXin.SetActive(false);
        gmeSmoke.SetActive(false);
        gmeFire.SetActive(false);
        // Clamps velocity and position to the limits set in Awake.
        Lab3D.FixVelocity(labObj);
        Lab3D.FixPosition(labObj);
        // Awake sets isRigidbody to false, so this block runs only if something changes that flag
        // between Awake and Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        labObj.chemContainer.isAutoFanYingNeedUpdate = true;
    }

    // Update is called once per frame
    void Update()
    {
        #region mouseState == 1
        // The ray and lighting logic runs whenever the mouse is not held down, and only while the
        // object sits on the "Desktop" layer.
        if (Lab3D.mouseState != MouseState.MouseDown)
        {
            if (gmeObjMain.layer == LayerMask.NameToLayer("Desktop"))
            {
                Ray ray;
                // Only the first collider straight below the flame is considered on each frame.
                ray = new Ray(gmeFire.transform.position, Vector3.down);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    GameObject hitGame = hit.transform.gameObject;
                    // The length test guarantees that the 11-character prefix below can be taken.
                    if (hitGame.gameObject.name.Length > 14)
                    {
                        if (hitGame.gameObject.name.Substring(0, 11) == "chm_gao_023")
                        {
                            // Lighting requires more than 0.0002 Fire, which is 1% of the starting
                            // 0.02.
                            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Fire")] > 0.0002)
                            {
                                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                                GameObject gmeEffect = hitGame.gameObject;
                                // Only a target in state 1 is switched to 2 and has its particles
                                // started. A target already in state 2 is left alone.
                                if (gmeEffect.GetComponent<chm_gao_023_S>().iDianRanState == 1)
                                {
                                    gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
                                    gmeEffect.GetComponent<chm_gao_023_S>().iDianRanState = 2;
                                    gmeEffect.GetComponent<ParticleSystem>().Play();
                                }
                            }
                        }
                    }

                    // Names of 11 characters or fewer skip all prefix tests and go to the pose
                    // branch further down, which returns early for this frame.
                    if (hitGame.name.Length > 11)
                    {
                        if (hitGame.name.Substring(0, 11) == "chm_chu_039")
                        {
                            LabObject hitLabObj = new LabObject();
                            hitLabObj.gmeObj = hitGame;
                            // Keeps the previous parent name so that link properties are refreshed
                            // only when the parent actually changes.
                            string hitParentName = labObj.parentName;
                            float hitDeep = 0.0f;
                            LabObjectChem hitParentLabObj;

                            // Without a "Level01" child there is no probe point, so no container
                            // is found. A positive hitDeep marks the object as outside the
                            // parent's liquid, and zero or less as inside it.
                            hitParentLabObj = gmeIn != null ? LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out hitDeep) : null;
                            if (hitParentLabObj != null)
                            {
                                labObj.parentName = hitParentLabObj.name;
                                labObj.chemContainer.parentLabObj = hitParentLabObj;
                                if (hitDeep > 0f)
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
                                hitParentLabObj = null;
                            }

                            // Refreshes the link-to positions only when the container assignment
                            // changed on this frame.
                            if (hitParentName != labObj.parentName)
                            {
                                UpdateLinkToPropertys();
                            }
                            // Inside a container, the object is re-linked and clamped. The
                            // chm_chu_039_LaZhu_S target is set to state 2 and heating turns on,
                            // but the target's particles start only if this flame is already
                            // playing. With no container, the target's particles are stopped.
                            if (hitParentLabObj != null)
                            {
                                UpdateTransFormForLink();
                                Lab3D.FixPosition(labObj);
                                Lab3D.UpdateLinkTos(labObj);
                                GameObject gmeEffect = hitGame.gameObject;


                                gmeEffect.GetComponent<chm_chu_039_LaZhu_S>().iDianRanState = 2;
                                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                                if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                                {
                                    gmeEffect.GetComponent<ParticleSystem>().Play();
                                }
                            }
                            else
                            {
                                hitGame.gameObject.GetComponent<ParticleSystem>().Stop();
                            }
                        }
                        else if (hitGame.name.Substring(0, 11) == "chm_chu_049")
                        {
                            // 2021年1月24日
                            GameObject gmeEffect = hitGame.gameObject;


                            // State 2 and hot heating are set whether or not this flame is
                            // playing. Only the particle start depends on the flame.
                            gmeEffect.GetComponent<_JiuJingDeng_S>().iDianRanState = 2;
                            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                            if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                            {
                                gmeEffect.GetComponent<ParticleSystem>().Play();
                            }
                        }
                        else if (hitGame.name.Substring(0, 11) == "chm_chu_023")
                        {
                            // 2021年1月24日
                            GameObject gmeEffect = hitGame.gameObject;


                            gmeEffect.GetComponent<chm_chu_MuTiao>().iDianRanState = 2;
                            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                            if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                            {
                                gmeEffect.GetComponent<ParticleSystem>().Play();
                            }
                        }
                        // Applies only in scene "chm_chu_041". The target point lies 0.076 along
                        // world x from the object's origin, and the flame must come within 0.01 of
                        // that point.
                        if(Lab3D.currentSceneName == "chm_chu_041")
                        {
                            if (hitGame.name.Substring(0, 11) == "chm_gao_231")
                            {
                                float d = Vector3.Distance(gmeFire.transform.position, hitGame.gameObject.transform.position+new Vector3(0.076f,0, 0));

                                if (d < 0.01f)
                                {
                                    GameObject gmeEffect = hitGame.gameObject;
                                    gmeEffect.GetComponent<ParticleSystem>().Play();
                                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                                }
                            }
                        }

                        // Once smoke is showing, bringing the flame within 0.01 of a "chm_chu_062"
                        // object's origin destroys the flame, wick and smoke, then removes this
                        // lab object and its GameObject.
                        if (gmeSmoke.activeSelf == true)
                        {
                            if (hitGame.name.Substring(0, 11) == "chm_chu_062")
                            {
                                float d = Vector3.Distance(gmeFire.transform.position, hitGame.gameObject.transform.position);

                                if (d < 0.01f)
                                {
                                    Destroy(gmeFire);
                                    Destroy(gmeHuoXin);
                                    Destroy(gmeSmoke);
                                    DeleteLabObject(gmeObjMain.name);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Measures from the flame to two points 0.02 either side of the head along
                        // world x. With no head, both distances are float.MaxValue, so the else
                        // pose is used. For example, a head at x 1.0 gives test points at 0.98 and
                        // 1.02.
                        float d = gmeHuoChaiTou != null ? Vector3.Distance(gmeFire.transform.position, gmeHuoChaiTou.transform.position + new Vector3(0.02f, 0, 0)) : float.MaxValue;
                        float d2 = gmeHuoChaiTou != null ? Vector3.Distance(gmeFire.transform.position, gmeHuoChaiTou.transform.position - new Vector3(0.02f, 0, 0)) : float.MaxValue;

                        // Within 0.005 of either point, the flame stands upright in world space at
                        // scale 0.006. Otherwise it uses the tilted local angle at scale 0.005.
                        if (d < 0.005f || d2 < 0.005f)
                        {
                            gmeFire.transform.eulerAngles = new Vector3(0, 0, 0);
                            gmeFire.transform.localScale = new Vector3(0.006f, 0.006f, 0.006f);
                        }
                        else
                        {
                            gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
                            gmeFire.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
                        }
                        // Keeps the flame 0.002 behind the wick along local x and blackens the
                        // wick.
                        gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3(0.002f, 0, 0);
                        (gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>()).material.SetColor("_Color", new Color(0, 0, 0, 1));
                        // Returning here skips burning, scaling and the mouse-up speed check for
                        // this frame.
                        return;
                    }
                }


                // In state 0 the flame is scaled up to 0.5. Its tilt is skipped in scene
                // "chm_chu_041". With exactly one linked-by entry, the rest of the frame is
                // skipped.
                if (iDianRanState == 0)
                {
                    if(Lab3D.currentSceneName != "chm_chu_041")
                    {
                        gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
                    }        
                    
                    gmeFire.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    if (labObj.linkedBys.Count == 1)
                    {
                        return;
                    }
                }
                else if (iDianRanState == 2)
                {
                    if (Lab3D.currentSceneName != "chm_chu_041")
                    {
                        gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
                    }
                    gmeFire.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                    if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeSmoke.GetComponent<ParticleSystem>().Play();
                    }
                }
                else
                {
                    // In any other state, heating turns on while Fire is above 0.0002. Below that,
                    // the rest of the frame is skipped.
                    if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Fire")] > 0.0002)
                    {
                        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
        #region mouseState == 0
        // With the mouse idle, the position is clamped again. UpdateLinkByPropertys has no body,
        // so the calls around the clamp change nothing.
        if (Lab3D.mouseState == MouseState.None)
        {
            UpdateLinkByPropertys();
            Lab3D.FixPosition(labObj);
            UpdateLinkByPropertys();
        }
        #endregion
        #region mouseState == 1
        {
            // From here on, "playing" on gmeFire's particle system is what makes the object burn.
            if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
            {
                float l;
                // When the total gas amount is below 1e-10, heating turns off, the flame stops,
                // and the rest of the frame is skipped.
                l = labObj.chemContainer.all_qiti_mol;
                if (l < 0.0000000001)
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    return;
                }
                // With f2 at 0.21, the size formula 0.05*(f2-0.21)+0.03 gives exactly 0.03, so
                // 0.03 is the default flame scale.
                float f, f2 = 0.21f;
                int i;

                i = labObj.chemContainer.GetYPIndex("Fire");
                f = labObj.chemContainer.yp_mol[i];

                // Body length and wick position follow the Fire fraction. For f = 0.01, the body's
                // x scale is 0.5 and the wick sits at x -0.03441.
                gmeBodyCube.transform.localScale = new Vector3(1.0f * f / 0.02f, 1f, 1f);
                gmeHuoXin.transform.localPosition = new Vector3(-0.06882f * (f / 0.02f), 0f, 0f);

                if (labObj.chemContainer.isInParentLiquid == true)
                {
                    LabObject TarObj;
                    // TarObj starts as the first entry, so Lab3D.labObjs must not be empty here.
                    // The loop takes the total amount of the first object whose name starts with
                    // "ShuiCao".
                    TarObj = Lab3D.labObjs[0];
                    float ffff;
                    ffff = 0.0f;
                    for (int k = 0; k < Lab3D.labObjs.Count; k++)
                    {
                        if (Lab3D.labObjs[k].name.StartsWith("ShuiCao"))
                        {

                            TarObj = Lab3D.labObjs[k];
                            ffff = ((LabObjectChem)TarObj).chemContainer.all_mol;
                            break;
                        }

                    }

                    // A known parent container takes precedence over the "ShuiCao" object as the
                    // source of the total amount.
                    if (labObj.chemContainer.parentLabObj != null)
                    {
                        ffff = labObj.chemContainer.parentLabObj.chemContainer.all_mol;
                    }

                    // A zero total resets f2 to 0.21, so a hot flame is drawn at scale 0.03.
                    if (ffff == 0.0f)
                    {
                        f2 = 0.21f;
                        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                        {
                            gmeFire.transform.localScale = new Vector3(0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f);
                        }
                    }
                    else
                    {
                        {
                            // f2 becomes the share of "FanYing" in the total. For example, 0.03
                            // FanYing out of 0.1 total gives 0.3.
                            f2 = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("FanYing")];
                            f2 = f2 / ffff;

                            // Above a share of 0.15, the flame's particle size is fixed at 0.03.
                            // Smoke is shown and played, particle lifetime is raised to at least
                            // 0.55, and any velocity-over-lifetime motion is zeroed.
                            if (f2 > 0.15f)
                            {
                                ParticleSystem ps = gmeFire.GetComponent<ParticleSystem>();

                                // The particle start size is reset whenever the transform's local
                                // x scale is anything other than exactly 0.03.
                                if (gmeFire.transform.localScale.x != 0.03f)
                                {
                                    gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
                                }

                                if (gmeSmoke.activeSelf == false)
                                {
                                    gmeSmoke.SetActive(true);
                                }
                                if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying == false)
                                {
                                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                                }
                                if (ps.main.startLifetimeMultiplier < 0.55f)
                                {
                                    // The MainModule is a handle into the particle system, so
                                    // assigning through the local copy changes the live system.
                                    ParticleSystem.MainModule main = ps.main;
                                    main.startLifetimeMultiplier = 0.55f;
                                }
                                if (ps.velocityOverLifetime.enabled == true)
                                {
                                    ParticleSystem.MinMaxCurve curve;
                                    curve = new ParticleSystem.MinMaxCurve();
                                    curve.constant = 0.0f;

                                    ParticleSystem.VelocityOverLifetimeModule velocity = ps.velocityOverLifetime;
                                    velocity.x = curve;
                                    velocity.y = curve;
                                    velocity.z = curve;
                                }
                            }
                            else
                            {
                                // At or below a share of 0.15, size falls linearly. A share of
                                // 0.15 gives 0.027, and a share of 0 gives 0.0195.
                                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (f2 - 0.21f) + 0.03f;
                                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                                {
                                    gmeFire.transform.localScale = new Vector3(0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f);
                                }
                            }
                        }
                    }
                    // Once the flame drops below gmeHuoChaiHe, the flag goes false. From then on
                    // the else branch below applies until the raycast block sets the flag true
                    // again.
                    if (gmeFire.transform.position.y < gmeHuoChaiHe.transform.position.y)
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
                    // Outside liquid, f2 is still 0.21 here, so a hot flame keeps scale 0.03.
                    if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                    {
                        gmeFire.transform.localScale = new Vector3(0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f, 0.05f * (f2 - 0.21f) + 0.03f);
                    }
                }
            }
            else
            {
                (gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>()).material.SetColor("_Color", new Color(0, 0, 0, 1));
                if (gmeHuoChaiTou != null)
                {
                    (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.color = new Color(0, 0, 0, 1);
                    (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.SetFloat("_Metallic", 0);
                    (gmeHuoChaiTou.GetComponent<MeshRenderer>()).material.SetFloat("_Glossiness", 5f);
                }
            }
        }
        #endregion
        #region mouseState == 3
        // Speed sampling after mouse up. The first frame stores the position. The second stores
        // the time and returns. Each later frame computes speed as distance over elapsed time and
        // then stores the new sample.
        if (Lab3D.mouseState == MouseState.MouseUp)
        {
            Vector3 NewPos;
            NewPos = this.transform.position;
            if (OldPos == Vector3.zero)
            {
                OldPos = NewPos;
            }
            else
            {
                float distance, time;
                int nYPIndex;
                time = Time.time;
                if (OldTime == 0.0f)
                {
                    OldTime = time;
                    return;
                }
                distance = Vector3.Distance(NewPos, OldPos);
                float Speed;
                // For example, moving 0.3 in 0.05 s gives a speed of 6. Anything above 5 clears
                // the reagents and deletes the object.
                Speed = distance / (time - OldTime);
                OldPos = NewPos;
                OldTime = time;
                if (Speed <= 5.0f)
                {
                }
                else
                {
                    // The object is renamed "XXX", and that same name is passed to
                    // DeleteLabObject.
                    gmeObjMain.name = "XXX";
                    labObj.chemContainer.ClearYP();
                    DeleteLabObject(gmeObjMain.name);
                }
                // Drains the reagent named here at 0.001 per second, scaled by frame time. At 60
                // fps that is about 0.0000167 per frame.
                nYPIndex = labObj.chemContainer.GetYPIndex("玉玉G");
                labObj.chemContainer.yp_mol[nYPIndex] = labObj.chemContainer.yp_mol[nYPIndex] - 0.001f * Time.deltaTime;
            }
        }
        #endregion
    }
    /// <summary>
    /// Materials obtained through .material are not released along with the GameObject, so the
    /// instances created in Awake and Start are destroyed here.
    /// </summary>
    void OnDestroy()
    {
        DestroyImmediate((gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>()).material);
        if (gmeHuoChaiTou != null)
        {
            DestroyImmediate((gmeHuoChaiTou.GetComponent<MeshRenderer>()).material);
        }
    }

    /// <summary>
    /// Has no body, so the calls in Start and Update have no effect.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }
    /// <summary>
    /// Writes the object's current world position into each link-to property. It runs in Start and
    /// whenever the parent container changes.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty commandLinkToProperty in labObj.linkToPropertys)
            commandLinkToProperty.position = labObj.gmeObj.transform.position;
    }

    /// <summary>
    /// Does nothing while the object is being dragged or rotated, or while it is off the "Desktop"
    /// layer. Only "PositionLinear" links whose target can still be found by guid are applied.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        Vector3 worldPosA;
        if (Lab3D.mouseState == MouseState.MouseDown || Lab3D.mouseState == MouseState.Rotate || gmeObjMain.layer != LayerMask.NameToLayer("Desktop"))
            return;
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                GameObject gmeLinkedToObj;
                gmeLinkedToObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                if (linkedTo.linkType != "PositionLinear")
                    continue;
                // With the wick active, the flame is tilted and the minimum x angle becomes 0 for
                // a single link or -90 for several. The object is pulled 0.04 below the target's
                // z; for example, a target at z 1.0 puts this object at z 0.96.
                if (gmeHuoXin.activeSelf)
                {
                    gmeFire.transform.localEulerAngles = new Vector3(312, 90, 270);
                    if (labObj.linkedTos.Count == 1)
                    {
                        labObj.limitMinEulerAngles = new Vector3(0f, 0.0000f, -136.6489f);
                    }
                    else
                    {
                        labObj.limitMinEulerAngles = new Vector3(-90f, 0.0000f, -136.6489f);
                    }
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkedToObj.transform.position.z - 0.04f);
                }
                else
                {
                    // With the wick inactive, the default minimum angle is restored and the object
                    // snaps to the link property's position plus its stored relative offset.
                    if (labObj.gmeObj.layer != LayerMask.NameToLayer("Desktop"))
                        continue;
                    labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0f, -136.6489f);
                    Vector3 vectorThis;
                    labObj.gmeObj.transform.position = worldPosA = vectorThis = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                    labObj.gmeObj.transform.position = vectorThis;
                }
            }
        }
    }

    /// 删除对象
    public void DeleteLabObject(string labObjName)
    {
        // Objects whose ToString() returns "LabObjectChem" take the container path: their flow
        // object is destroyed, their children are deleted and their "LiuShui" child is detached.
        // Every other object instead has its links removed.
        LabObject oldLabObj;

        oldLabObj = Lab3D.FindLabObjectByName(labObjName);
        if (oldLabObj.ToString() == "LabObjectChem")
        {
            GameObject LobjChild;
            UnityEngine.Object.Destroy(((LabObjectChem)oldLabObj).gmeLiuShui);

            // Deletes, recursively, every object whose parentName matches this name. The index
            // steps back because the recursive call removes that entry from Lab3D.labObjs, which
            // shifts the next entry into slot i.
            for (int i = 0; i < Lab3D.labObjs.Count; i++)
            {
                if (Lab3D.labObjs[i].parentName == labObjName)
                {
                    DeleteLabObject(Lab3D.labObjs[i].name);
                    i--;
                }
            }
            LobjChild = Lab3D.GetChildGameObjectByName(oldLabObj.gmeObj, "LiuShui"); //检索同容器的是否有子容器，有则父容器置空
            if (LobjChild != null)
            {
                // Detaching the child stops DestroyImmediate below from destroying it together
                // with the parent.
                LobjChild.transform.SetParent(null);
            }
        }
        else
        {
            Lab3D.RemoveLinkTos(oldLabObj, true);
        }
        // The record is removed from the list and its GameObject destroyed before the transform
        // control for that GameObject is looked up and removed.
        Lab3D.labObjs.Remove(oldLabObj);
        UnityEngine.Object.DestroyImmediate(oldLabObj.gmeObj);
        Lab3D.tranCtrls.Remove(Lab3D.FindTCByGameObject(oldLabObj.gmeObj));
        Lab3D.UpdatePlayerAndPlayerControl();

        // Re-runs link updates on every remaining object so that no link still points at the
        // deleted one.
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            Lab3D.UpdateLinkTos(labObj);
        }

    }

    /// <summary>
    /// Runs each physics step while another collider overlaps. Matching is done on the other
    /// collider's root object. The blocks that apply depend on the current scene name.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject otherGameobject;

        otherGameobject = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

        #region 木条-木条  chm_gao_054_LaYi
        // In scene "chm_gao_054", the first matching component type in the chain below is handled.
        // No later type is checked.
        if (Lab3D.currentSceneName == "chm_gao_054")
        {
            // The length test guarantees that the 5-character prefix checks below can be taken.
            if (otherGameobject.transform.name.Length >= 5)
            {
                #region MuTiao_S  chm_gao_023_Yao
                if (otherGameobject.transform.GetComponent<MuTiao_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_g")
                    {
                        MuTiao_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<MuTiao_S>();
                        // The flames must line up within 0.003 on world x. For example, x values
                        // of 0.500 and 0.502 pass, while 0.500 and 0.504 fail.
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            // When the other flame is level with or above this one, the other
                            // object is marked isDianRaning and put in state 1.
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;

                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                    }
                }
                #endregion
                #region _mutiao_019_S  chm_gao_019_Yao
                else if (otherGameobject.transform.GetComponent<_mutiao_019_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_g")
                    {
                        _mutiao_019_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<_mutiao_019_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;

                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                    }
                }
                #endregion
                #region chm_chu_MuTiao  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<chm_chu_MuTiao>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_MuTiao LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_MuTiao>();
                        // For chm_chu_MuTiao, a contact that is off-line on x resets the other
                        // object to state 0.
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y != 0.0f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.iDianRanState = 0;
                        }
                    }
                }
                #endregion
                #region MuTiao029_S  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<MuTiao029_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        MuTiao029_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<MuTiao029_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y != 0.0f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.iDianRanState = 0;
                        }
                    }
                }
                #endregion
                #region mutiaoJCH2  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<mutiaoJCH2>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        mutiaoJCH2 LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<mutiaoJCH2>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y != 0.0f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.iDianRanState = 0;
                        }
                    }
                }
                #endregion
                #region chm_gao_058_MuTiao  chm_gao_058_Yao
                else if (otherGameobject.transform.GetComponent<chm_gao_058_MuTiao>() != null)
                {
                    // This type's prefix check takes 6 characters, so it needs a name longer than
                    // 5.
                    if (otherGameobject.transform.name.Length > 5)
                    {
                        if (otherGameobject.transform.name.Substring(0, 6) == "chm_ga")
                        {
                            chm_gao_058_MuTiao LobjThis;
                            LobjThis = otherGameobject.transform.GetComponent<chm_gao_058_MuTiao>();
                            if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                            {
                                if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                                {

                                    LobjThis.labObj.isDianRaning = true;

                                    LobjThis.iDianRanState = 1;
                                }
                                else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                                {

                                }
                            }
                        }
                    }
                }
                #endregion
                #region chm_chu_QinQi  chm_chu_049
                else if (otherGameobject.transform.GetComponent<chm_chu_QinQi>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_QinQi LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_QinQi>();
                        // chm_chu_QinQi uses a wider x tolerance of 0.00881909.
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.00881909f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0059f)
                            {
                                LobjThis.iDianRanState = 0;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                            LobjThis.iDianRanState = 0;
                        }
                    }
                }
                #endregion
            }
        }
        #endregion
        #region 木条-木条  chm_chu_023_Yao 方三角直条 一型、二型
        // Scene "chm_chu_023". Here a contact that is off-line on x usually moves the other
        // object's gmeHuoChai to a fixed spot and sets state 1 without setting isDianRaning.
        if (Lab3D.currentSceneName == "chm_chu_023")
        {
            if (otherGameobject.transform.name.Length >= 5)
            {
                #region MuTiao_S  chm_gao_023_Yao
                if (otherGameobject.transform.GetComponent<MuTiao_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_g")
                    {

                        MuTiao_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<MuTiao_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;

                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                        else
                        {
                            // For MuTiao_S, gmeHuoChai moves to the local position of its
                            // gmeBottom.
                            LobjThis.gmeHuoChai.transform.localPosition = LobjThis.gmeBottom.localPosition;
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region _mutiao_019_S  chm_gao_019_Yao
                else if (otherGameobject.transform.GetComponent<_mutiao_019_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_g")
                    {
                        _mutiao_019_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<_mutiao_019_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;

                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0234f)
                            {

                            }
                        }
                        else
                        {
                            // For _mutiao_019_S, gmeHuoChai moves to a fixed local position.
                            LobjThis.gmeHuoChai.transform.localPosition = new Vector3(0.02520001f, -0.205f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region chm_chu_MuTiao  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<chm_chu_MuTiao>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_MuTiao LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_MuTiao>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0234f)
                            {

                            }
                        }
                        else
                        {
                            // For chm_chu_MuTiao, gmeHuoChai is placed at a fixed world offset
                            // from the other root, 0.03 along -x and 0.1971936 down.
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region MuTiao029_S  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<MuTiao029_S>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        MuTiao029_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<MuTiao029_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0234f)
                            {

                            }
                        }
                        else
                        {
                            // MuTiao029_S uses its own offset, 0.07 along x and 0.045 up.
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(0.07f, 0.045f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region mutiaoJCH2  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<mutiaoJCH2>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        mutiaoJCH2 LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<mutiaoJCH2>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0234f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region chm_gao_058_MuTiao  chm_gao_058_Yao
                else if (otherGameobject.transform.GetComponent<chm_gao_058_MuTiao>() != null)
                {
                    if (otherGameobject.transform.name.Length > 5)
                    {
                        if (otherGameobject.transform.name.Substring(0, 6) == "chm_ga")
                        {
                            chm_gao_058_MuTiao LobjThis;
                            LobjThis = otherGameobject.transform.GetComponent<chm_gao_058_MuTiao>();
                            if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                            {
                                if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                                {

                                    LobjThis.labObj.isDianRaning = true;

                                    LobjThis.iDianRanState = 1;
                                }
                                else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.0234f)
                                {

                                }
                            }
                        }
                    }
                }
                #endregion
                #region chm_chu_QinQi  chm_chu_049
                else if (otherGameobject.transform.GetComponent<chm_chu_QinQi>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_QinQi LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_QinQi>();
                        // As in the first scene, QinQi uses the wider x tolerance and resets to
                        // state 0 when off-line.
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.00881909f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f)
                            {
                                LobjThis.iDianRanState = 0;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                            LobjThis.iDianRanState = 0;
                        }
                    }
                }
                #endregion
            }
        }
        #endregion
        #region 木条-木条  chm_chu_049 方三角直条
        else if (Lab3D.currentSceneName == "chm_chu_049")
        {
            if (otherGameobject.transform.name.Length >= 5)
            {
                #region chm_chu_039_LaZhu_S  chm_chu_039
                if (otherGameobject.transform.GetComponent<chm_chu_MuTiao>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_MuTiao LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_MuTiao>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region mutiaoJCH2  chm_chu_023_Yao
                else if (otherGameobject.transform.GetComponent<mutiaoJCH2>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        mutiaoJCH2 LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<mutiaoJCH2>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region chm_chu_QinQi  chm_chu_049
                else if (otherGameobject.transform.GetComponent<chm_chu_QinQi>() != null)
                {
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_QinQi LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_QinQi>();
                        // Unlike the other scenes, an off-line QinQi contact here is repositioned
                        // and set to state 1 instead of 0.
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.00881909f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f)
                            {
                                LobjThis.iDianRanState = 0;
                            }
                        }
                        else
                        {
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
                #region chm_chu_039_LaZhu_S  chm_chu_039
                else if (otherGameobject.transform.GetComponent<chm_chu_039_LaZhu_S>() != null)
                {
                    // A chm_chu_039_LaZhu_S root follows the same x and height tests as the other
                    // types.
                    if (otherGameobject.transform.name.Substring(0, 5) == "chm_c")
                    {
                        chm_chu_039_LaZhu_S LobjThis;
                        LobjThis = otherGameobject.transform.GetComponent<chm_chu_039_LaZhu_S>();
                        if (Mathf.Abs(gmeFire.transform.position.x - LobjThis.gmeFire.transform.position.x) < 0.003f)
                        {
                            if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0f)
                            {

                                LobjThis.labObj.isDianRaning = true;

                                LobjThis.iDianRanState = 1;
                            }
                            else if (LobjThis.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.10f)
                            {

                            }
                        }
                        else
                        {
                            LobjThis.gmeHuoChai.transform.position = otherGameobject.transform.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                            LobjThis.iDianRanState = 1;
                        }
                    }
                }
                #endregion
            }
        }
        #endregion
    }
}
