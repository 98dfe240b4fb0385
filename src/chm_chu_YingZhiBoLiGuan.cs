/*
 * Keeps a lab container object on the desk in step, each frame, with its chemical contents, its
 * links and its physics. Awake finds the named child anchors and builds a LabObjectChem record.
 * The record holds position, rotation and velocity limits, two stand link points, one outward link
 * and a five-entry menu, and Awake registers it in Lab3D.labObjs. Start fills the labRongQi height
 * tables, restores the saved transform and runs Update once. Each Update refreshes the contents
 * and sets the sealed flag and tilt from the link state. It then redraws the meshes, adjusts the
 * Rigidbody while the object is dragged, and finally re-anchors and clamps the object.
 */
using UnityEngine;

public class chm_chu_YingZhiBoLiGuan : MonoBehaviour
{
    /// <summary>
    /// Renderer holder whose shadow casting Update switches on or off every frame.
    /// </summary>
    private GameObject gmeBody;
    private LabObjectChem labObj;
    /// <summary>
    /// Anchor children whose world positions are copied into linkByPropertys[0] and [1], in the
    /// same order p1 and p2 are added in Awake.
    /// </summary>
    private GameObject linkByCenter1;
    private GameObject linkByCenter2;
    private GameObject linkToCenter;
    private GameObject cylinder1;
    private GameObject cylinder2;
    private GameObject sphere1;
    private GameObject sphere2;
    /// <summary>
    /// Starts null and is passed by ref to DrawAll, which can assign or replace it.
    /// </summary>
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Set to 1 in Awake, so the height steps it multiplies in Start keep their literal values.
    /// </summary>
    private float initMeshScale;
    //气体
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled from children named SolidMeshKeLi0 to SolidMeshKeLi9.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    /// <summary>
    /// Defaults to false, so no pour tilt is applied until at least one frame has run with
    /// isTalmeRel off.
    /// </summary>
    private bool isZhengZhi;

    void Awake()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Container.001");
        this.gameObject.name = "YingZhiBoLiGuan" + Lab3D.ObjNameNO++;
        linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkByCenter");
        linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkByCenter.001");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "LinkToCenter");
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "Cylinder");
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "Cylinder");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "Sphere");
        sphere2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "Sphere");
        gmeLiquidMesh = null;
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMeshFenMo");
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "SolidMeshKeLi" + i);
        }
        initMeshScale = 1f;

        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.showName = "YingZhiBoLiGuan" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "ChemInstrument/YingZhiBoLiGuan";
        labObj.type = "LabTable";
        // Spawn transform is saved here, and Start rebuilds the transform from these values.
        labObj.position0 = this.gameObject.transform.position;
        labObj.eulerAngles0 = this.gameObject.transform.eulerAngles;
        labObj.scale0 = this.gameObject.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Needs a Rigidbody on this object; without one, GetComponent returns null and reading
        // mass throws.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Keeps the object inside the desktop, 0.06 in from each x edge and 0.03 in from each z
        // edge; the lowest y is raised by 0.0222 and the highest is the desktop top.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.06f, Lab3D.labScene.desktopMin.y + 0.0222f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.06f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        // X and Y rotation are fixed, while Z is left free because Update writes the tilt angle
        // (0, 20 or -20) there.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        // All three velocity axes are fixed, and FixVelocity applies this every frame.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // One stand link point per end, each taking at most one stand; these linkNameSW values are
        // the ones Update compares to choose the tilt direction.
        Lab3D.LinkByProperty p1 = new Lab3D.LinkByProperty();
        p1.linkType = "LabStand";
        p1.linkNameSW = "LinkByCenter";
        p1.maxLinkCount = 1;
        p1.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        p1.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(p1);

        Lab3D.LinkByProperty p2 = new Lab3D.LinkByProperty();
        p2.linkType = "LabStand";
        p2.linkNameSW = "LinkByCenter.001";
        p2.maxLinkCount = 1;
        p2.rangeMin = new Vector3(-0.02f, -0.05f, -0.02f);
        p2.rangeMax = new Vector3(0.02f, 0.03f, 0.02f);
        labObj.linkByPropertys.Add(p2);

        // Outward link to a LabPiPeContainer at LinkToCenter, with x allowed within ±0.15 of the
        // anchor.
        Lab3D.LinkToProperty p3 = new Lab3D.LinkToProperty();
        p3.linkType = "LabPiPeContainer";
        p3.linkNameSW = "LinkToCenter";
        p3.position = this.gameObject.transform.position;
        p3.xRevType = Lab3D.RevType.HuaDong;
        p3.rangeMin.x = -0.15f;
        p3.rangeMax.x = 0.15f;
        p3.yRevType = Lab3D.RevType.DingDian;
        p3.rangeMin.y = 0f;
        p3._rangeMin = new Vector3(-0.15f, -0.03f, -0.03f);
        p3._rangeMax = new Vector3(0.15f, 0.03f, 0.03f);
        labObj.linkToPropertys.Add(p3);

        Lab3D.AddTCBoxA(labObj, "LabTable");

        // -90 matches the upright value Update writes; a tilt sets -110 or -70.
        labObj.intDates.Add(0);
        labObj.intDates[0] = -90;

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // iCount must match the five-element arrays; entries 2 and 3 start in state 2 and the
        // others in state 0.
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.strMenu[0] = "供热(移除)";
        labObj.labMenu.strMenu[1] = "冷却(开启)";
        labObj.labMenu.strMenu[2] = "倒出液体(移除)";
        labObj.labMenu.strMenu[3] = "冷却(关闭)";
        labObj.labMenu.strMenu[4] = "密封(关闭)";
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.iMenuState[0] = 0;
        labObj.labMenu.iMenuState[1] = 0;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.iMenuState[4] = 0;
        labObj.settingDialogName = "ChemInstrument/Dialog_Physical_Setting(ZhongXing)";

        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Row 0 of HRStep sits at height 0 and row 1 at 0.027, each with a second value of 1.
        labObj.labRongQi.HRCount = 2;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        for (int i = 0; i < 1; i++)
        {
            labObj.labRongQi.HRStep[i, 0] = 0f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 1f;
        }
        for (int i = 1; i < labObj.labRongQi.HRCount; i++)
        {
            labObj.labRongQi.HRStep[i, 0] = 0.027f * initMeshScale;
            labObj.labRongQi.HRStep[i, 1] = 1f;
        }

        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

        for (int i = 0; i < 1; i++)
        {
            labObj.labRongQi.HVStep[i, 0] = 0f * initMeshScale;
            labObj.labRongQi.HVStep[i, 1] = 0f;
        }
        for (int i = 1; i < labObj.labRongQi.HVCount; i++)
        {
            // Unlike HRStep, this row is not scaled by initMeshScale; with the scale at 1, both
            // tables hold 0.027 for row 1.
            labObj.labRongQi.HVStep[i, 0] = 0.027f;
            labObj.labRongQi.HVStep[i, 1] = 13f;
        }
        labObj.labRongQi.SQXb2 = 1.5f;
        // fMaxV is set before initGasDX, which is handed the whole container.
        labObj.chemContainer.fMaxV = 0.00013f;

        LabRongQi.initGasDX(labObj.chemContainer);
        // The rotation is reset to identity first, so Rotate by eulerAngles0 rebuilds the saved
        // orientation rather than adding to the current one.
        this.gameObject.transform.rotation = Quaternion.identity;
        this.gameObject.transform.position = labObj.position0;
        this.gameObject.transform.Rotate(labObj.eulerAngles0);
        this.gameObject.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            this.gameObject.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            this.gameObject.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        // Clamps and syncs the link positions before the first frame, so links start from the
        // restored pose.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calls Update directly so the contents, tilt and meshes are ready before Unity's first
        // frame update.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        LabRongQi.UpdateChemContainer(labObj.chemContainer, 0f);
        // The flag is cleared every frame and set only while linkedBys holds exactly two entries.
        labObj.chemContainer.isMiFeng = false;
        if (labObj.linkedBys.Count == 2)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        if (labObj.labRongQi.isTalmeRel)
        {
            if (isZhengZhi)
            {
                // Only the first linked stand is checked. With no stand, or only the .001 end
                // held, the object tilts to +20 and stores -110. Held at LinkByCenter, it tilts to
                // -20 and stores -70. Any other name gives no tilt, but isZhengZhi is still
                // cleared.
                if (labObj.linkedBys.Count == 0 || labObj.linkedBys[0].linkNameSW == "LinkByCenter.001")
                {
                    labObj.intDates[0] = -110;
                    this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 20f);
                }
                else if (labObj.linkedBys[0].linkNameSW == "LinkByCenter")
                {
                    labObj.intDates[0] = -70;
                    this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, -20f);
                }
                // Clearing isZhengZhi makes the tilt happen once per pour. While isTalmeRel stays
                // set, the Z angle is left alone until the else branch restores the upright pose.
                isZhengZhi = false;
            }
        }
        else
        {
            // While isTalmeRel is off, the upright pose is written every frame and a new tilt is
            // armed.
            labObj.intDates[0] = -90;
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 0f);
            isZhengZhi = true;
        }

        // Drawing happens after the tilt is set, so the meshes follow this frame's pose; the refs
        // let DrawAll swap the mesh objects.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        // While the object is dragged on the root layer, physics is paused with gravity off and
        // velocity zeroed. Otherwise the stored settings return and only vertical velocity is
        // kept.
        if (this.gameObject.layer == LayerMask.NameToLayer("LayerRoot") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rigidbody != null)
            {
                rigidbody.useGravity = false;
                rigidbody.isKinematic = false;
                rigidbody.Sleep();
                rigidbody.velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else
        {
            if (rigidbody != null)
            {
                rigidbody.useGravity = labObj.isUseGravity;
                rigidbody.isKinematic = labObj.isKinematic;
                rigidbody.WakeUp();
                rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);
            }
        }

        // Shadows are always on when the global flag is set; otherwise they are on only while the
        // object is on the root layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            if (this.gameObject.layer == LayerMask.NameToLayer("LayerRoot"))
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        // Link positions are refreshed before UpdateLinkTos reads them. They are refreshed again
        // after snapping and clamping, so the stored positions match the final transform.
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
        // Indices follow the Add order in Awake; index 0 is LinkByCenter and index 1 is
        // LinkByCenter.001.
        labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;

    }

    public void UpdateTransFormForLink()
    {
        // Skipped while the object is being dragged, so links do not pull it away from the mouse.
        if (this.gameObject.layer == LayerMask.NameToLayer("LayerRoot") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any link except CloseHolder, the object turns kinematic and is placed at the
            // partner's link position plus relativePosition; continue skips the holder logic.
            if (linkedTo.linkType != "CloseHolder")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // For a CloseHolder, only z is copied from the holder found by guid, and only when the
            // object is on the root layer or has a single linkedTo; x and y stay unchanged.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("LayerRoot") || labObj.linkedTos.Count == 1)
            {
                GameObject tmpGme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpGme.transform.position.z);
            }
        }
    }
}
