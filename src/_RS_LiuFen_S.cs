/*
 * Unity component that registers its scene object as a movable chemistry lab object and runs a
 * small flame on it. Awake creates the LabObjectChem record, with its movement limits and a
 * five-entry menu, and adds it to Lab3D.labObjs. Start depends on that record: it fills the
 * container's shape tables, puts H2O and H2 into the container, stops all effects and calls Update
 * once. Each frame Update redraws the contents, sums mass and finds which container gmeIn sits in.
 * The oxygen share of that container's gas sets how the flame looks or whether it goes out; then
 * the object is synced with linked objects and clamped.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class _RS_LiuFen_S : MonoBehaviour
{

    /// <summary>
    /// Reference point in world space: the flame is moved onto it each frame, and it is the
    /// position used to find the enclosing container.
    /// </summary>
    public GameObject gmeIn;


    LabObjectChem labObj;

    GameObject gmeTalmeRelPoint;

    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;

    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;

    /// <summary>
    /// Multiplier applied to every length written in Start. At 1 it leaves them unchanged. The 0.05
    /// added to maxHeightQD is not scaled, so changing this changes that offset relative to the
    /// rest.
    /// </summary>
    float initMeshScale = 1f;

    public GameObject gmePointLight;

    public GameObject gmeFire;
    public GameObject gmeFlare;

    ParticleSystem psFireS;
    ParticleSystem psFlare;

    ParticleSystem psParticleSteam;

    #region  Unity 生命周期函数
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // ObjNameNO is read and then incremented, so two instances always get different names;
        // showName below subtracts 1 to reuse the number just taken.
        base.gameObject.name = "LFEP0_" + Lab3D.ObjNameNO++;
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Mesh_Liquid");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Mesh_Gas");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Mesh_FenMo");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Mesh_FenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Looks up children Mesh_KeLi_0 through Mesh_KeLi_9, one per array slot; these are
            // passed by ref to DrawAll each frame.
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Mesh_KeLi_" + i);
        }
        psParticleSteam = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "ParticleSystem_Steam").GetComponent<UnityEngine.ParticleSystem>();
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = "流 器" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "_RS_LiuFen";
        labObj.isFreeObject = true;
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0.01f;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed area is the desktop shrunk by 0.08 on each x side and 0.04 on each z side,
        // with y using the desktop bounds unchanged; e.g. a desktop x range of 0 to 1 gives 0.08
        // to 0.92.
        labObj.limitMinPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new UnityEngine.Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.04f);
        // X and Y rotation are fixed and Z rotation is free; every velocity axis is fixed, with
        // zero as the minimum.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = UnityEngine.Vector3.zero;
        Lab3D.AddTCBoxA(labObj, "TCBox0");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new UnityEngine.Vector3(30f, 30f, 0f);
        // iCount must match the length of both arrays below; all five entries start in state 2.
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.strMenu[0] = "查看检定结果";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "图形化信息";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "气泡纯化液位";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "反应液位";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "设为默认视图";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.settingDialogName = "";
        labObj.chemContainer.isShowWDAndQY = false;
        // Registration happens in Awake so the object is in the global list before any Start runs.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Detaching the fire lets Update place it in world space at gmeIn without inheriting this
        // object's rotation or scale.
        gmeFire.transform.SetParent(null);
        (Resources.Load("Particle/FireRenUIBase", typeof(Material)) as Material).renderQueue = 2010;
        labObj.labRongQi.SQXb2 = 0.85f;
        labObj.labRongQi.HRCount = 11;
        labObj.labRongQi.degStep = 3f;
        // Eleven rows of two values each; both columns increase from row to row, ending at 0.0083
        // and 0.010331.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.000371f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.001398f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.000644f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.002769f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.001084f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.00407f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.001708f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.00531f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.002464f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.006469f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.003396f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.007535f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.004421f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.008434f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.005596f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.009215f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.00683f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.009836f * initMeshScale;
        labObj.labRongQi.HRStep[9, 0] = 0.008173f * initMeshScale;
        labObj.labRongQi.HRStep[9, 1] = 0.010273f * initMeshScale;
        labObj.labRongQi.HRStep[10, 0] = 0.0083f * initMeshScale;
        labObj.labRongQi.HRStep[10, 1] = 0.010331f * initMeshScale;
        // Called once the HRStep table is filled; the tables assigned after this line are not yet
        // set when it runs.
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // x is the negative of the last HRStep radius value (0.010331) and y lies between the last
        // two heights.
        labObj.labRongQi.talmeRelPoint = new UnityEngine.Vector3(-0.010331f * initMeshScale, 0.008378f * initMeshScale, 0f);
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.001f * initMeshScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.001f * initMeshScale;
        // yBottomQD and the lower end of daoGuanAxisMin both equal HRStep[0,0]; daoGuanAxisMax
        // uses HRStep[9,0] and daoGuanAxisR uses HRStep[10,1], so these must be changed together
        // with that table.
        labObj.labRongQi.yBottomQD = 0.000371f * initMeshScale;
        labObj.labRongQi.maxHeightQD = 0.000371f * initMeshScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new UnityEngine.Vector3(0f, 0.000371f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new UnityEngine.Vector3(0f, 0.008173f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.010331f * initMeshScale;
        labObj.labRongQi.HVCount = 4;
        // Four rows; the first column rises from 0.000371 to 0.08 while the second rises from 0 to
        // 10.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.000371f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.0043f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1] = 0.5f;
        labObj.labRongQi.HVStep[2, 0] = 0.0083f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1] = 1f;
        labObj.labRongQi.HVStep[3, 0] = 0.08f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1] = 10f;
        labObj.labRongQi.QDCount = 5;
        // Five rows of three values; the first column falls from 12 to 3 while the second rises
        // from 0 to 1, and the third is 0 in every row.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 12f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 9f;
        labObj.labRongQi.QDStep[1, 1] = 0.2f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.QDStep[2, 0] = 6f;
        labObj.labRongQi.QDStep[2, 1] = 0.4f;
        labObj.labRongQi.QDStep[2, 2] = 0f;
        labObj.labRongQi.QDStep[3, 0] = 4.5f;
        labObj.labRongQi.QDStep[3, 1] = 0.6f;
        labObj.labRongQi.QDStep[3, 2] = 0f;
        labObj.labRongQi.QDStep[4, 0] = 3f;
        labObj.labRongQi.QDStep[4, 1] = 1f;
        labObj.labRongQi.QDStep[4, 2] = 0f;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.fMaxSolidV = 1.4E-06f;
        LabRongQi.initGasDX(labObj.chemContainer);
        gmePointLight.GetComponent<UnityEngine.Light>().enabled = false;
        psFireS = gmeFire.GetComponent<UnityEngine.ParticleSystem>();
        psFlare = gmeFlare.GetComponent<UnityEngine.ParticleSystem>();
        psFireS.Stop();
        psFlare.Stop();
        // The H2O and H2 entries added here are later looked up by name in every Update, which
        // reads their mole amounts.
        labObj.chemContainer.AddYP("H2O", 0.03f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("H2O")] = 1;
        labObj.chemContainer.AddYP("H2", 0f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("H2")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        psParticleSteam.Stop();
        // Restores the transform recorded in Awake: rotation is reset to identity before the
        // stored Euler angles are applied.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = UnityEngine.Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // isRigidbody is set to false in Awake, so this branch is skipped unless that setting
        // changes.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one frame of logic immediately so meshes, mass and parent state are valid before
        // the first rendered frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        gmeFire.transform.position = gmeIn.transform.position;
        // Cleared before DrawAll so that only the state left by this frame's DrawAll decides
        // whether steam is drawn.
        labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        if (!labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);

        // Mass is rebuilt from scratch each frame: 0.01 plus all_zhi_liang * 0.001, e.g. 30 gives
        // 0.04, plus the mass of each linked object.
        labObj.mass = 0.01f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject linkedByObj = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object currently held by the mouse on the HandOn layer is left out of the
            // total.
            if (Lab3D.mouseState != MouseState.MouseDown || linkedByObj.gmeObj.layer != UnityEngine.LayerMask.NameToLayer("HandOn"))
            {
                labObj.mass += linkedByObj.mass;
            }
        }

        // Ignition rule: above 350 the container switches to HOT, and the particles are only
        // started on the change from NO. Because HOT forces wendu to 400 further down, the flame
        // keeps itself going until one of the stop checks resets the type.
        if (labObj.chemContainer.wendu > 350f)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_NO)
            {
                psFireS.Play();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }

        LabObjectChem parentObj = null;
        string oldParentName = labObj.parentName;
        float height = 0f;
        // A positive height puts gmeIn above the parent's liquid; zero or below counts as
        // submerged.
        parentObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out height);
        if (parentObj != null)
        {
            labObj.parentName = parentObj.name;
            labObj.chemContainer.parentLabObj = parentObj;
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
        // Any change of parent, including entering or leaving one, marks the reaction state for
        // recalculation.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        // Share of O2 in the parent's gas. With no parent a fixed 0.21 is used, and a parent with
        // under 1e-10 mol of gas gives 0, which also avoids dividing by zero.
        float gasRatio = 0f;
        if (parentObj != null)
        {
            float gasMol = 0f;
            int gasIndex = parentObj.chemContainer.GetYPIndex("O2");
            if (gasIndex != -1)
            {
                gasMol = parentObj.chemContainer.yp_mol[gasIndex];
            }
            if (parentObj.chemContainer.all_qiti_mol < 1e-10)
            {
                gasRatio = 0f;
            }
            else
            {
                gasRatio = gasMol / parentObj.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            gasRatio = 0.21f;
        }

        if (psFireS.isPlaying)
        {
            // Three bands. Above 0.22 the flame grows and brightens with the ratio, and the light
            // and flare turn on; e.g. 0.5 gives size 0.04 and colour channels halved. Above 0.1 up
            // to 0.22, which includes the open-air 0.21, the flame is small and dim with no light
            // or flare. At 0.1 or less the flame goes out.
            if (gasRatio > 0.22f)
            {
                psFireS.startSize = 0.03f + 0.02f * gasRatio;
                psFireS.startColor = new UnityEngine.Color(0f, 0.18039216f * gasRatio, 0.5372549f * gasRatio, 0.6392157f * gasRatio);
                psFlare.startSize = 0.03f + 0.02f * gasRatio;
                gmePointLight.GetComponent<UnityEngine.Light>().enabled = true;
                if (!psFlare.isPlaying)
                {
                    psFlare.Play();
                }
            }
            else if (gasRatio > 0.1f)
            {
                psFireS.startSize = 0.03f;
                psFireS.startColor = new UnityEngine.Color(0f, 0.02745098f, 0.5372549f, 0.0627451f);
                gmePointLight.GetComponent<UnityEngine.Light>().enabled = false;
                psFlare.Stop();
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmePointLight.GetComponent<UnityEngine.Light>().enabled = false;
                psFireS.Stop();
                psFlare.Stop();
            }
        }

        // Written as a negated greater-than, so a sum of zero, a negative sum or NaN all put the
        // flame out.
        if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2O")] + labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("H2")] > 0d))
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmePointLight.GetComponent<UnityEngine.Light>().enabled = false;
            psFireS.Stop();
        }
        // Being submerged in the parent's liquid overrides every other rule and stops the flame,
        // light and flare.
        if (labObj.chemContainer.isInParentLiquid)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmePointLight.GetComponent<UnityEngine.Light>().enabled = false;
            psFireS.Stop();
            psFlare.Stop();
        }
        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            labObj.chemContainer.wendu = 400f;
        }
        // Flicker: a new random intensity between 0.5 and 1 every frame while the light is on.
        if (gmePointLight.GetComponent<UnityEngine.Light>().enabled)
        {
            gmePointLight.GetComponent<UnityEngine.Light>().intensity = UnityEngine.Random.Range(0.5f, 1f);
        }

        // While the object is being dragged its body is put to sleep with gravity off and zero
        // velocity, so physics does not fight the mouse. Otherwise the stored gravity and
        // kinematic flags return and only vertical velocity is kept. Both paths skip objects
        // without a Rigidbody.
        if (base.gameObject.layer == UnityEngine.LayerMask.NameToLayer("HandOn") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0f, labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().velocity.y, 0f);
        }

        // Link data is refreshed before and after the link-driven move and clamping, so linked
        // objects read the final, clamped position.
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
        // Publishes this object's current world position to every link-to property; linked objects
        // read it from there.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // A dragged object is never moved by its links.
        if (Lab3D.mouseState == MouseState.MouseDown && base.gameObject.layer == UnityEngine.LayerMask.NameToLayer("HandOn"))
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType == "Mu")
            {
                // For a Mu link only z is copied from the linked object, and only when this object
                // is on the HandOn layer or has exactly one link.
                if (labObj.gmeObj.layer == UnityEngine.LayerMask.NameToLayer("HandOn") || labObj.linkedTos.Count == 1)
                {
                    GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new UnityEngine.Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
                }
            }
            else
            {
                // Any other link snaps the object to the link's reference position plus its stored
                // offset and makes the body kinematic.
                labObj.gmeObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDestroy()
    {
        // The fire was unparented in Start, so it is not destroyed with this object's hierarchy;
        // this call destroys its ParticleSystem component immediately.
        UnityEngine.Object.DestroyImmediate(psFireS);
    }
    #endregion
}
