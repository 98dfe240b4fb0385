/*
 * Sets up one lab container object, runs its burn sequence with timed effects, and then removes it
 * from the scene. Awake registers a LabObjectChem in Lab3D.labObjs with movement limits, three
 * link points and a menu. Start finds the partner objects LvZhi_2, gmeLZ_2_s and gmeFenCeng and
 * fills the container geometry tables. Each Update plays the opening animation, moves solid when
 * isCaiJian is set, and runs the heating effect. PsTime is shared by every phase: zero means the
 * sequence has not started, and any other value is the Time.time it began. After 11 seconds the
 * object deletes itself.
 */
using UnityEngine;
using DG.Tweening;

public class chm_gao_058_LvZhi : MonoBehaviour
{
    public GameObject LvZhi_2;
    private LabObjectChem labLvZhi_2;
    public GameObject gmeLZ_2_s;
    private LabObjectChem labLZ_2_s;
    public GameObject gmeFenCeng;
    private LabObjectChem labFenCeng;
    private GameObject zheShaZhi;
    public GameObject gmePS;
    public GameObject gmeFlare;
    public GameObject gmeSparks;
    public GameObject gmePointLight;
    public ParticleSystem psSmoke_Smoke;
    private ParticleSystem psFlare;
    private ParticleSystem psSparks;
    public ParticleSystem psFlare_2;
    private GameObject gmeBody;
    private GameObject linkToCenter;
    private LabObjectChem labObj;
    private GameObject gmeLiquidMesh;
    private float initMeshScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake by a name prefix plus index 0 to 9, and passed by ref to DrawAll
    /// every frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// Time.time when the burn sequence began. Zero marks "not started", and the value is set back
    /// to zero just before the object deletes itself.
    /// </summary>
    private float PsTime;
    public GameObject RS_WUTI;
    private bool isStartDiJia;
    private bool isFirstDiJia;
    private float old_H2OMass;
    private float new_H2OMass;
    private Material objMainMat;
    private AudioSource rs_yinran;

    private void Awake()
    {
        rs_yinran = GetComponent<AudioSource>();
        // Renderer.material gives this object its own material instance, so the color change in
        // Update does not affect other objects that share the asset.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806));
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToCenter");
        zheShaZhi = transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121640)).gameObject;
        // Speed zero holds the animation on its first frame until Update sees the object on the
        // DeskTop layer.
        zheShaZhi.GetComponent<Animator>().speed = 0f;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
        objMainMat = gmeBody.GetComponent<MeshRenderer>().material;
        // With a value of 1 the HVStep heights in Start are used unscaled.
        initMeshScale = 1f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
        }

        // Post-increment of the shared counter gives each instance a distinct name. labObj.name
        // copies it, and DeleteLabObject later finds the object by that name.
        gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121662) + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.parentName = "";
        labObj.prefabName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41882);
        labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806);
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
        // X and Z limits sit 0.03 inside the desktop bounds, while Y uses the desktop bounds as
        // they are.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
        // X and Y rotation use LIMIT_FIXED with limitMinEulerAngles of zero, and Z rotation is
        // unlimited. Velocity is fixed on all three axes with a zero minimum.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // Link point index 0 sits at the object origin. The code later addresses link points by
        // index (1 and 2), so the order in which they are added must not change.
        Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30986);
        linkTo.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121682);
        linkTo.position = new Vector3(0f, 0f, 0f);
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.y = 0f;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo);

        // Link point index 1 uses the same type string as this object's own type and sits at
        // linkToCenter. Update switches its isEnable on and off each frame.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806);
        linkTo.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121682);
        linkTo.position = linkToCenter.transform.position;
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        linkTo.yRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.y = 0f;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo);

        // Link point index 2 can slide on Y, but its 0..0 range holds it in place until the burn
        // sequence lowers rangeMin.y to -0.05.
        linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(20812);
        linkTo.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121682);
        linkTo.position = linkToCenter.transform.position;
        linkTo.xRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.x = 0f;
        linkTo.yRevType = Lab3D.RevType.HuaDong;
        linkTo.rangeMin.y = 0f;
        linkTo.rangeMax.y = 0f;
        linkTo.zRevType = Lab3D.RevType.DingDian;
        linkTo.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkTo);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806));

        // The menu is disabled but still filled in. Entries 1 and 4 get state 2, and the other
        // three are hidden.
        labObj.isMenuEnable = false;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
        labObj.labMenu.iMenuState[4] = 2;

        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // Partners are matched by GameObject, so their own Awake must already have added them to
        // Lab3D.labObjs. If nothing matches, the field stays null.
        foreach (LabObject t in Lab3D.labObjs)
        {
            if (t.gmeObj == LvZhi_2)
            {
                labLvZhi_2 = t as LabObjectChem;
            }
            else if (t.gmeObj == gmeLZ_2_s)
            {
                labLZ_2_s = t as LabObjectChem;
            }
        }
        labFenCeng = Lab3D.FindLabObjectByGameObject(gmeFenCeng) as LabObjectChem;

        // The effects root is detached so that it does not move or scale with this object. Update
        // puts it back at this object's position each frame, and OnDestroy has to destroy it
        // explicitly.
        gmePS.transform.SetParent(null);
        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        // All flare, spark and light effects start off and are switched on only by the reaction
        // branch in Update.
        psFlare.Stop();
        psSparks.Stop();
        psFlare_2.Stop();
        gmePointLight.GetComponent<Light>().enabled = false;

        // The two-row HRStep table must be filled before CreatInitMesh builds the initial mesh
        // from it.
        labObj.labRongQi.HRCount = 2;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0f;
        labObj.labRongQi.HRStep[0, 1] = 0f;
        labObj.labRongQi.HRStep[1, 0] = 0.057f;
        labObj.labRongQi.HRStep[1, 1] = 0.0365f;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Height-to-volume rows. For example, a height of 0.0442 gives 5, and the full height of
        // 0.057 gives 20.
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        int i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0f * initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0169f * initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 1f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.0442f * initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 5f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.057f * initMeshScale;
        labObj.labRongQi.HVStep[i, 1] = 20f;
        i++;

        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        i = 0;
        labObj.labRongQi.QDStep[i, 0] = 60f;
        labObj.labRongQi.QDStep[i, 1] = 0f;
        labObj.labRongQi.QDStep[i, 2] = 0f;
        i++;
        labObj.labRongQi.QDStep[i, 0] = 15f;
        labObj.labRongQi.QDStep[i, 1] = 100f;
        labObj.labRongQi.QDStep[i, 2] = 0f;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        i = 0;
        labObj.labRongQi.QDSolidStep[i, 0] = -90f;
        labObj.labRongQi.QDSolidStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 0f;
        labObj.labRongQi.QDSolidStep[i, 1] = 0f;
        i++;
        labObj.labRongQi.QDSolidStep[i, 0] = 90f;
        labObj.labRongQi.QDSolidStep[i, 1] = 0f;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0434f, 0.1458f);
        labObj.labRongQi.speedXiShuQD = 20f;
        labObj.labRongQi.isFaMenOpen = true;
        labObj.labRongQi.yBottomQD = 0.083f;
        labObj.labRongQi.yRongQi = 0f;
        labObj.labRongQi.maxHeightQD = 0.01f;
        // The last HVStep volume sets the capacity: 20 × 1e-06 = 2e-05.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting the rotation before Rotate applies eulerAngles0 once, instead of adding it to
        // whatever rotation was already there.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly draws the meshes and places the links before the first rendered
        // frame.
        Update();
    }

    private void LateUpdate()
    {
    }

    private void Update()
    {
        // Any liquid volume tints the body gray (0.784 on each channel). This is set every frame
        // while the condition holds.
        if (labObj.chemContainer.all_yeti_tiji > 0f && gmeBody.activeSelf)
        {
            gmeBody.GetComponent<MeshRenderer>().material.color = new Color(0.78431374f, 0.78431374f, 0.78431374f);
        }

        // The animation runs at speed 2 only while the object is on the DeskTop layer. When
        // normalizedTime reaches 1 it freezes, hides itself and shows gmeBody. The container
        // counts as sealed (isMiFeng) for as long as the animation object is active.
        if (zheShaZhi.activeSelf)
        {
            if (gameObject.layer == LayerMask.NameToLayer("DeskTop"))
            {
                zheShaZhi.GetComponent<Animator>().speed = 2f;
            }
            AnimatorStateInfo stateInfo = zheShaZhi.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime >= 1f)
            {
                zheShaZhi.GetComponent<Animator>().speed = 0f;
                zheShaZhi.SetActive(false);
                gmeBody.SetActive(true);
            }
            labObj.chemContainer.isMiFeng = true;
        }
        else
        {
            labObj.chemContainer.isMiFeng = false;
        }

        // Keeps the object from going below floor height zero.
        if (transform.position.y < 0f)
        {
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
        gmePS.transform.position = transform.position;

        // Solid is sent only after chm_gao_058_isCJ sets isCaiJian. When linked to a same-type
        // object, the full solidV of this container and of labFenCeng goes to the partners'
        // containers. Otherwise it is sent with a null target: 0.1 per frame while solidV is above
        // 0.5, then the whole remaining solidV.
        if (labObj.labRongQi.solidV > 0f && GetComponent<chm_gao_058_isCJ>().isCaiJian)
        {
            if (isLinkedToLvZhi())
            {
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labObj.chemContainer, labLvZhi_2.chemContainer, labObj.labRongQi.solidV);
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labFenCeng.chemContainer, labLZ_2_s.chemContainer, labFenCeng.labRongQi.solidV);
            }
            else if (labObj.labRongQi.solidV > 0.5f)
            {
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labObj.chemContainer, null, 0.1f);
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labFenCeng.chemContainer, null, 0.1f);
            }
            else
            {
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labObj.chemContainer, null, labObj.labRongQi.solidV);
                LabRongQi.SendYaoPin(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41820), labFenCeng.chemContainer, null, labFenCeng.labRongQi.solidV);
            }
        }

        // A playing flare forces the HOT state at 1000, so the reaction branch keeps running once
        // it starts, even after the two reagents are used up.
        if (psFlare.isPlaying)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            labObj.chemContainer.wendu = 1000f;
        }

        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labObj.chemContainer.wendu >= 800f)
        {
            float molA = 0f;
            float molB = 0f;
            // GetYPIndex returns -1 for an absent reagent. The mol value then stays 0, and the
            // reaction cannot start from this frame.
            int index = labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95964));
            if (index != -1)
            {
                molA = labObj.chemContainer.yp_mol[index];
            }
            index = labObj.chemContainer.GetYPIndex(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(47412));
            if (index != -1)
            {
                molB = labObj.chemContainer.yp_mol[index];
            }

            if ((molA > 0f && molB > 0f) || psFlare.isPlaying)
            {
                ParticleSystem.EmissionModule flareEmission = psFlare.emission;
                ParticleSystem.ShapeModule flareShape = psFlare.shape;
                ParticleSystem.EmissionModule sparksEmission = psSparks.emission;
                ParticleSystem.EmissionModule flare2Emission = psFlare_2.emission;

                // Runs only on the first reaction frame, because PsTime is then non-zero. If
                // labFenCeng holds more than 1 of solid, the flare gets lifetime 0.1 and sparks
                // emit 500 per second. Otherwise the lifetime is 0.12 and sparks emit 400.
                if (PsTime == 0f)
                {
                    PsTime = Time.time;
                    if (labFenCeng.labRongQi.solidV > 1f)
                    {
                        psFlare.startLifetime = 0.1f;
                        flareShape.radius = 0.4f;
                        sparksEmission.rate = new ParticleSystem.MinMaxCurve(500f);
                        psFlare.startSize = 0.1f;
                        psFlare.gravityModifier = -0.7f;
                    }
                    else
                    {
                        psFlare.startLifetime = 0.12f;
                        flareShape.radius = 0.4f;
                        sparksEmission.rate = new ParticleSystem.MinMaxCurve(400f);
                        psFlare.startSize = 0.1f;
                        psFlare.gravityModifier = -0.7f;
                    }
                }

                float elapsed = Time.time - PsTime;

                // The main sound can start only during the first second. The second sound on
                // linkToCenter can start only between 2 and 3 seconds, at pitch 0.2.
                if (!rs_yinran.isPlaying && elapsed < 1f)
                {
                    rs_yinran.Play();
                }
                if (rs_yinran.isPlaying && elapsed < 3f && elapsed > 2f && !linkToCenter.GetComponent<AudioSource>().isPlaying)
                {
                    linkToCenter.GetComponent<AudioSource>().Play();
                    linkToCenter.GetComponent<AudioSource>().pitch = 0.2f;
                }

                psFlare.Play();
                // Between 0.2 and 0.7 seconds the light is on and fades by 2 per second from 3, so
                // it reaches about 2 after half a second. Outside that window the intensity is set
                // back to 3.
                if (elapsed < 0.7f && elapsed > 0.2f)
                {
                    gmePointLight.GetComponent<Light>().enabled = true;
                    gmePointLight.GetComponent<Light>().intensity -= Time.deltaTime * 2f;
                }
                else
                {
                    gmePointLight.GetComponent<Light>().intensity = 3f;
                }

                // For the first 2 seconds the flare grows. Its rate is 500 + elapsed × 250 when
                // labFenCeng still has solid (875 at 1.5 s), or 500 + elapsed × 150 when it does
                // not (725). After that both flares hold at 1000 or 700.
                if (elapsed < 2f)
                {
                    psFlare.startLifetime += Time.deltaTime / 20f;
                    if (labFenCeng.labRongQi.solidV > 0f)
                    {
                        flareEmission.rate = new ParticleSystem.MinMaxCurve(500f + (Time.time - PsTime) * 250f);
                    }
                    else
                    {
                        flareEmission.rate = new ParticleSystem.MinMaxCurve(500f + (Time.time - PsTime) * 150f);
                    }
                    flareShape.radius += Time.deltaTime / 20f;
                }
                else if (labFenCeng.labRongQi.solidV > 0f)
                {
                    psFlare.startLifetime = 0.2f;
                    flareEmission.rate = new ParticleSystem.MinMaxCurve(1000f);
                    flare2Emission.rate = new ParticleSystem.MinMaxCurve(1000f);
                    flareShape.radius = 0.5f;
                }
                else
                {
                    psFlare.startLifetime = 0.16f;
                    flareEmission.rate = new ParticleSystem.MinMaxCurve(700f);
                    flare2Emission.rate = new ParticleSystem.MinMaxCurve(700f);
                    flareShape.radius = 0.5f;
                }

                // After one second, a LvZhi_2 lying within 0.05 of this object is deleted. The
                // check repeats every frame while the reaction branch runs.
                if (elapsed > 1f)
                {
                    if (LvZhi_2 != null && Vector3.Distance(LvZhi_2.transform.position, transform.position) < 0.05f)
                    {
                        Lab3D.DeleteLabObject(labLvZhi_2.name);
                    }
                    psSparks.Play();
                }
                else
                {
                    psSparks.Stop();
                }

                // The isPlaying guard makes this happen once, at 2 seconds. The body is hidden and
                // moved far out of view, and both containers lose their solids if this one holds
                // more than 1.
                if (elapsed > 2f && !psFlare_2.isPlaying)
                {
                    psFlare_2.Play();
                    psFlare_2.startSize = 0.1f;
                    psFlare_2.gravityModifier = 0.3f;
                    gmeBody.SetActive(false);
                    gmeBody.transform.position = new Vector3(1000f, 1000f, 0f);
                    if (labObj.labRongQi.solidV > 1f)
                    {
                        labObj.chemContainer.ClearSolid();
                        labFenCeng.chemContainer.ClearSolid();
                    }
                }
                psSmoke_Smoke.Play();
            }
        }

        // These phases run on elapsed time from PsTime alone, whether or not the heating condition
        // still holds. Sounds stop after 6 s, the object is pushed down between 4 and 7 s, the
        // effects shrink from 5 s, smoke fades between 9 and 10.5 s, and the object is deleted at
        // 11 s.
        if (PsTime != 0f)
        {
            float elapsed = Time.time - PsTime;

            if (elapsed > 6f)
            {
                rs_yinran.Stop();
                linkToCenter.GetComponent<AudioSource>().Stop();
            }

            if (elapsed > 7f)
            {
                // After 7 seconds the flare shrinks by 0.1 per second. Once startSize drops below
                // 0.01 every effect and the light stop. The container is also set back to no
                // heating at 200.
                psFlare.startSize -= 0.1f * Time.deltaTime;
                psFlare.gravityModifier -= 0.7f * Time.deltaTime;
                psSparks.startSpeed -= 0.5f * Time.deltaTime;
                if (psFlare.startSize < 0.01f)
                {
                    psFlare.Stop();
                    psSparks.Stop();
                    psFlare_2.Stop();
                    gmePointLight.GetComponent<Light>().enabled = false;
                }
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                labObj.chemContainer.wendu = 200f;
            }

            if (elapsed > 4f && elapsed < 7f)
            {
                // Each frame in this window drops all links. It also lets link point 2 slide 0.05
                // downward and adds a 1-unit downward velocity change.
                Lab3D.RemoveLinkTos(labObj, true);
                labObj.linkToPropertys[2].rangeMin.y = -0.05f;
                transform.GetComponent<Rigidbody>().AddForce(Vector3.down, ForceMode.VelocityChange);
            }

            if (elapsed > 5f && elapsed < 7f && psFlare.isPlaying)
            {
                // The check elapsed - 5 ≤ deltaTime is true on about one frame only, so RS_WUTI
                // spawns once. With deltaTime 0.02, a frame at 5.01 spawns it, and the next frame
                // at 5.03 gives 0.03 > 0.02 and skips.
                if (RS_WUTI != null && elapsed - 5f <= Time.deltaTime)
                {
                    GameObject rsWuTi = Instantiate(RS_WUTI, RS_WUTI.transform.position, Quaternion.identity);
                    rsWuTi.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(121700);
                    rsWuTi.transform.SetParent(null);
                    rsWuTi.SetActive(true);
                }
                psFlare.startSize -= 0.1f * Time.deltaTime;
                psFlare.gravityModifier += 0.7f * Time.deltaTime;
                psSparks.startSpeed -= 0.5f * Time.deltaTime;
                psFlare_2.startLifetime -= 0.1f * Time.deltaTime;
                psFlare_2.gravityModifier -= 0.7f * Time.deltaTime;
                if (psFlare.startSize < 0.01f)
                {
                    psFlare.Stop();
                    psSparks.Stop();
                    psFlare_2.Stop();
                    gmePointLight.GetComponent<Light>().enabled = false;
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    labObj.chemContainer.wendu = 200f;
                }
            }

            if (elapsed > 9f && elapsed < 10.5f)
            {
                ParticleSystem.EmissionModule smokeEmission = psSmoke_Smoke.emission;
                smokeEmission.rate = new ParticleSystem.MinMaxCurve(30f - (Time.time - PsTime) * 20f);
            }

            // Teardown: links removed, object moved off the desk, body restored to its local spot,
            // and PsTime cleared before deletion. The return keeps the rest of Update from running
            // on the deleted object.
            if (elapsed > 11f)
            {
                Lab3D.RemoveLinkTos(labObj, true);
                transform.position = new Vector3(100f, 100f, 89f);
                gmeBody.SetActive(true);
                gmeBody.transform.localPosition = new Vector3(0f, 0.0565f, 0f);
                PsTime = 0f;
                Lab3D.DeleteLabObject(labObj.name);
                return;
            }
        }

        if (labLvZhi_2 != null)
        {
            // Link point 1 is offered only while this body is visible. It is withheld when both
            // objects hold solid but are not linked, or when the partner's body is hidden.
            if (!isLinkedToLvZhi() && labLvZhi_2.labRongQi.solidV > 0f && labObj.labRongQi.solidV > 0f)
            {
                labObj.linkToPropertys[1].isEnable = false;
            }
            else if (labLvZhi_2.gmeObj != null && !labLvZhi_2.gmeObj.GetComponent<chm_gao_058_LvZhi_2>().gmeBody.activeSelf)
            {
                labObj.linkToPropertys[1].isEnable = false;
            }
            else if (gmeBody.activeSelf)
            {
                labObj.linkToPropertys[1].isEnable = true;
            }
            else
            {
                labObj.linkToPropertys[1].isEnable = false;
            }
        }

        // The order matters. Links are resolved, then the transform snaps to its parent link, then
        // the limits are applied. Link positions are refreshed once more so that they match the
        // corrected transform.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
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
    /// True when any current link has the same type string as this object's own type, which is the
    /// type used by link point 1.
    /// </summary>
    private bool isLinkedToLvZhi()
    {
        for (int i = 0; i < labObj.linkedTos.Count; i++)
        {
            if (labObj.linkedTos[i].linkType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(41806))
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// Copies the current world positions into the link points every frame. Indices 0 and 3 follow
    /// the object origin, and indices 1 and 2 follow linkToCenter.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = gameObject.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter.transform.position;
        labObj.linkToPropertys[3].position = gameObject.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        // While the object is on the desktop and the mouse is held down, the link snapping is
        // skipped so that it does not fight the drag.
        if (gameObject.layer == LayerMask.NameToLayer("DeskTop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo t in labObj.linkedTos)
        {
            if (t.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                if (t.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(30986))
                {
                    // Holding solid together with a partner that also holds solid leaves this
                    // object where it is. Otherwise linkToCenter is aligned with the parent point,
                    // 0.002 above it. For example, a target of (0, 0.1, 0) with a linkToCenter
                    // local offset of (0, 0.05, 0) puts the origin at (0, 0.052, 0).
                    if (labObj.labRongQi.solidV > 0f && labLvZhi_2.labRongQi.solidV > 0f)
                    {
                        continue;
                    }
                    labObj.gmeObj.transform.position = t.linkByProperty.position + t.relativePosition - linkToCenter.transform.localPosition + new Vector3(0f, 0.002f, 0f);
                }
                else
                {
                    labObj.gmeObj.transform.position = t.linkByProperty.position + t.relativePosition;
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("DeskTop") || labObj.linkedTos.Count == 1)
            {
                GameObject linkTo = Lab3D.FindLabObjectByGuid(t.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkTo.transform.position.z);
            }
        }
    }

    private void OnDestroy()
    {
        // gmePS was detached in Start, so destroying this object does not remove it along with
        // this object. The companion labFenCeng object is deleted as well.
        if (gmePS != null)
        {
            DestroyImmediate(gmePS);
        }
        if (labFenCeng.gmeObj != null)
        {
            Lab3D.DeleteLabObject(labFenCeng.name);
        }
    }
}
