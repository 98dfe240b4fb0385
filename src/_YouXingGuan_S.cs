/*
 * Drives one lab apparatus object in the 3D scene. Awake builds a LabObjectChem describing its
 * prefab, its desk movement limits, two node sockets that other objects attach to and four attach
 * points it uses to join others, then adds it to Lab3D.labObjs. Start puts back the pose captured
 * in Awake and prepares the gas container. Update runs each frame: it recomputes sealing, gas and
 * solid contents, shows, hides and tints the inner meshes, handles dragging, and keeps the object
 * placed against whatever it is linked to. Link point positions are refreshed before and after
 * each placement pass so the Lab3D routines read current world positions.
 */
using DG.Tweening;
using UnityEngine;
using static Lab3D;

/// <summary>
/// Owns the LabObjectChem built in Awake. Every other method reads or writes that object, so Awake
/// must run before Start, Update or the public Update* methods.
/// </summary>
public class _YouXingGuan_S : MonoBehaviour
{
   private GameObject gmeBody;
    private GameObject linkByCenter1;
    private GameObject linkByCenter2;
    private GameObject linkToCenter1;
    private GameObject linkToCenter2;

    private GameObject cylinder1;
    private GameObject cylinder2;

    private GameObject sphere1;
    private GameObject sphere2;

    /// <summary>
    /// Inner renderers assigned in the Inspector. Update tints the gas renderer every frame and
    /// toggles and recolors the seven solid renderers together.
    /// </summary>
    public MeshRenderer MRInnerGasMesh;
    public MeshRenderer MRInnerSolidMesh1;
    public MeshRenderer MRInnerSolidMesh2;
    public MeshRenderer MRInnerSolidMesh3;
    public MeshRenderer MRInnerSolidMesh4;
    public MeshRenderer MRInnerSolidMesh5;
    public MeshRenderer MRInnerSolidMesh6;
    public MeshRenderer MRInnerSolidMesh7;


    /// <summary>
    /// Created in Awake and also added to Lab3D.labObjs, so the shared list and this component hold
    /// the same object.
    /// </summary>
    LabObjectChem labObj;

    /// <summary>
    /// Multiplies the menu offset in Awake; at 1.0 the menu sits at (30, 30, 0).
    /// </summary>
    float initMeshScale = 1.0f;

    void Awake()
    {
        
            gmeBody = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "gmeBody");

            // Post-increment: this object takes the counter's current value and the shared counter
            // advances, so each instance gets its own LJ02_ name. labObj.name copies the name
            // below, so this line must come first.
            base.gameObject.name = "LJ02_" + Lab3D.ObjNameNO++;

            linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "linkByCenter1");
            linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "linkByCenter2");
            linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "linkToCenter1");
            linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "linkToCenter2");

            // These are searched under linkByCenter1 and linkByCenter2, so those lookups must
            // succeed first. Update shows each cylinder only while its socket is occupied.
            cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "Cylinder");
            cylinder2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "Cylinder");

            sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "Sphere");
            sphere2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "Sphere");

            labObj = new LabObjectChem();

            labObj.gmeObj = base.gameObject;
            labObj.name = base.gameObject.name;
            labObj.parentName = "";
            labObj.prefabName = "CG/youxingguan_asset";
            labObj.type = "CG_JiaReXiao01";

            // Snapshot of the scene pose; Start writes these values back onto the transform.
            labObj.position0 = base.transform.position;
            labObj.eulerAngles0 = base.transform.eulerAngles;
            labObj.scale0 = base.transform.localScale;

            labObj.isCastShadows = true;

            // Start and the non-drag branch of Update copy these flags onto the Rigidbody.
            labObj.isRigidbody = true;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;

            labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
            // Keeps the object inside the desktop box, inset 0.06 in x and 0.03 in z on both sides
            // and raised 0.0222 at the bottom. For example, a desktop x span of 0 to 1 leaves 0.06
            // to 0.94.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.06f, Lab3D.labScene.desktopMin.y + 0.0222f, Lab3D.labScene.desktopMin.z + 0.03f);
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.06f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

            // Rotation and velocity use the fixed limit type with zero min vectors;
            // Lab3D.FixPosition and FixVelocity apply them.
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            labObj.limitVXType = ConstLimit.LIMIT_FIXED;
            labObj.limitVYType = ConstLimit.LIMIT_FIXED;
            labObj.limitVZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinVelocity = Vector3.zero;

            {
                // First of two node sockets that other objects attach to. maxLinkCount 1 makes
                // each socket single-use, so Update can read two linkedBys as both sockets taken.
                // The tolerance window is ±0.01 in x and y but only ±0.0001 in z.
                Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();
                {
                    lp.linkType = "node";
                    lp.linkNameSW = "linkByCenter1";
                    lp.maxLinkCount = 1;
                    lp.rangeMin.x = -0.01f;
                    lp.rangeMax.x = 0.01f;
                    lp.rangeMin.y = -0.01f;
                    lp.rangeMax.y = 0.01f;
                    lp.rangeMin.z = -0.0001f;
                    lp.rangeMax.z = 0.0001f;
                }
                labObj.linkByPropertys.Add(lp);
            }
            {
                // Same as the first socket but at linkByCenter2. UpdateLinkByPropertys addresses
                // the two sockets by index 0 and 1, so their order matters.
                Lab3D.LinkByProperty lp = new Lab3D.LinkByProperty();
                {
                    lp.linkType = "node";
                    lp.linkNameSW = "linkByCenter2";
                    lp.maxLinkCount = 1;
                    lp.rangeMin.x = -0.01f;
                    lp.rangeMax.x = 0.01f;
                    lp.rangeMin.y = -0.01f;
                    lp.rangeMax.y = 0.01f;
                    lp.rangeMin.z = -0.0001f;
                    lp.rangeMax.z = 0.0001f;
                }
                labObj.linkByPropertys.Add(lp);
            }


            //LinkTo
            {
                // linkToPropertys index 0 is the attach point at linkToCenter1 for solid_pipe
                // links. x uses RevType.DingDian with rangeMin.x 0. y uses RevType.HuaDong over
                // -0.035 to 0.045, an 0.08 span. _rangeMin and _rangeMax are ±0.09 in y.
                Lab3D.LinkToProperty lt = new Lab3D.LinkToProperty();
                {
                    lt.linkType = "solid_pipe";
                    lt.linkNameSW = "linkToCenter1";
                    lt.position = linkToCenter1.transform.position;
                    lt.xRevType = Lab3D.RevType.DingDian;
                    lt.rangeMin.x = 0;
                    lt.yRevType = Lab3D.RevType.HuaDong;
                    lt.rangeMin.y = -0.035f;
                    lt.rangeMax.y = 0.045f;
                    lt._rangeMin = new Vector3(-0, -0.09f, -0);
                    lt._rangeMax = new Vector3(0, 0.09f, 0);
                }
                labObj.linkToPropertys.Add(lt);
            }
            {
                // Index 1 repeats index 0 for node links, so either link type can attach at
                // linkToCenter1; UpdateLinkToPropertys moves both entries to the same point.
                Lab3D.LinkToProperty lt = new Lab3D.LinkToProperty();
                {
                    lt.linkType = "node";
                    lt.linkNameSW = "linkToCenter1";
                    lt.position = linkToCenter1.transform.position;
                    lt.xRevType = Lab3D.RevType.DingDian;
                    lt.rangeMin.x = 0;
                    lt.yRevType = Lab3D.RevType.HuaDong;
                    lt.rangeMin.y = -0.035f;
                    lt.rangeMax.y = 0.045f;
                    lt._rangeMin = new Vector3(-0, -0.09f, -0);
                    lt._rangeMax = new Vector3(0, 0.09f, 0);
                }
                labObj.linkToPropertys.Add(lt);
            }
            {
                // Indexes 2 and 3 mirror indexes 0 and 1 at linkToCenter2.
                Lab3D.LinkToProperty lt = new Lab3D.LinkToProperty();
                {
                    lt.linkType = "solid_pipe";
                    lt.linkNameSW = "linkToCenter2";
                    lt.position = linkToCenter2.transform.position;
                    lt.xRevType = Lab3D.RevType.DingDian;
                    lt.rangeMin.x = 0;
                    lt.yRevType = Lab3D.RevType.HuaDong;
                    lt.rangeMin.y = -0.035f;
                    lt.rangeMax.y = 0.045f;
                    lt._rangeMin = new Vector3(-0, -0.09f, -0);
                    lt._rangeMax = new Vector3(0, 0.09f, 0);
                }
                labObj.linkToPropertys.Add(lt);
            }
            {
                Lab3D.LinkToProperty lt = new Lab3D.LinkToProperty();
                {
                    lt.linkType = "node";
                    lt.linkNameSW = "linkToCenter2";
                    lt.position = linkToCenter2.transform.position;
                    lt.xRevType = Lab3D.RevType.DingDian;
                    lt.rangeMin.x = 0;
                    lt.yRevType = Lab3D.RevType.HuaDong;
                    lt.rangeMin.y = -0.035f;
                    lt.rangeMax.y = 0.045f;
                    lt._rangeMin = new Vector3(-0, -0.09f, -0);
                    lt._rangeMax = new Vector3(0, 0.09f, 0);
                }
                labObj.linkToPropertys.Add(lt);
            }

            Lab3D.AddTCBoxA(labObj, "CG_JiaReXiao01");

            labObj.isMenuEnable = true;

            labObj.labMenu = new LabMenu();
            {
                labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
                labObj.labMenu.iCount = 3;
                labObj.labMenu.strMenu = new string[3];
                labObj.labMenu.strMenu[0] = "RenWu";
                labObj.labMenu.strMenu[1] = "TanTalretec";
                labObj.labMenu.strMenu[2] = "ChaoZuo";
                labObj.labMenu.iMenuState = new int[3];
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                labObj.labMenu.iMenuState[1] = 2;
                labObj.labMenu.iMenuState[2] = 2;
            }
            labObj.settingDialogName = "CG_LianGuanShang_044";

            Lab3D.labObjs.Add(labObj);
       
    }

    // Start is called before the first frame update
    void Start()
    {
        
            // The container cap is set before LabRongQi.initGasDX receives the container.
            labObj.chemContainer.fMaxV = 0.0002f;
            LabRongQi.initGasDX(labObj.chemContainer);

            // Puts the object back at the pose captured in Awake. Rotation is reset to identity
            // first so that Rotate applies eulerAngles0 from zero instead of adding it to the
            // current rotation.
            labObj.gmeObj.transform.position = labObj.position0;
            labObj.gmeObj.transform.rotation = Quaternion.identity;
            labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
            labObj.gmeObj.transform.localScale = labObj.scale0;
            if (labObj.isRigidbody)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            }

            // Clamps the restored pose and velocity to the limits set in Awake.
            Lab3D.FixPosition(labObj);
            Lab3D.FixVelocity(labObj);

            // Link points are refreshed and Update is called once here, so sealing, colors and
            // link placement are computed before the first rendered frame. Unity still calls
            // Update itself afterwards, so Update runs twice on that frame.
            UpdateLinkByPropertys();
            UpdateLinkToPropertys();
            Update();

        
    }

    // Update is called once per frame
    void Update()
    {
        
            // The container counts as sealed only while both node sockets are occupied. The flag
            // is reset each frame, so removing either attachment unseals it.
            labObj.chemContainer.isMiFeng = false;
            if (labObj.linkedBys.Count == 2)
            {
                labObj.chemContainer.isMiFeng = true;
            }
            // The solid volume handed to the mixer is twice the container's total solid volume;
            // for example, 0.00001 of solid counts as 0.00002.
            labObj.labRongQi.solidV = labObj.chemContainer.all_guti_tiji * 2;
            // Gas mixing runs after the sealed flag and solid volume are set, and the gas mesh
            // takes the resulting color.
            labObj.labRongQi.MixQiTi(labObj.chemContainer);
            MRInnerGasMesh.material.color = labObj.labRongQi.gasColor;
            labObj.labRongQi.DealYiChu(labObj);

            // Below 50 in total mass all seven solid meshes hide. isChanged is left set in that
            // case, so a pending material choice is applied once the mass reaches 50.
            if (labObj.chemContainer.all_zhi_liang < 50f)
            {
                MRInnerSolidMesh1.enabled = false;
                MRInnerSolidMesh2.enabled = false;
                MRInnerSolidMesh3.enabled = false;
                MRInnerSolidMesh4.enabled = false;
                MRInnerSolidMesh5.enabled = false;
                MRInnerSolidMesh6.enabled = false;
                MRInnerSolidMesh7.enabled = false;
            }
            else
            {
                // Materials are reloaded only when the contents change; clearing the flag here
                // limits later frames to the tint step.
                if (labObj.isChanged)
                {
                    labObj.isChanged = false;

                    bool hasGu = false;
                    // yp and yp_mol are read as parallel lists by index. The scan stops at the
                    // first SiO2, Al2O3, Fe3O4 or Fe2O3 entry above 0.01 mol. For example, 0.005
                    // mol of SiO2 alone leaves hasGu false and picks SrRed.
                    for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
                    {
                        if (labObj.chemContainer.yp[i].symbol == "SiO2" && labObj.chemContainer.yp_mol[i] > 0.01f)
                        {
                            hasGu = true;
                            break;
                        }
                        if (labObj.chemContainer.yp[i].symbol == "Al2O3" && labObj.chemContainer.yp_mol[i] > 0.01f)
                        {
                            hasGu = true;
                            break;
                        }
                        if (labObj.chemContainer.yp[i].symbol == "Fe3O4" && labObj.chemContainer.yp_mol[i] > 0.01f)
                        {
                            hasGu = true;
                            break;
                        }
                        if (labObj.chemContainer.yp[i].symbol == "Fe2O3" && labObj.chemContainer.yp_mol[i] > 0.01f)
                        {
                            hasGu = true;
                            break;
                        }
                    }

                    if (hasGu)
                    {
                        // The color of whichever material is chosen here is replaced by the mixed
                        // solid color a few lines below, so the choice only changes the rest of
                        // the material.
                        MRInnerSolidMesh1.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh2.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh3.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh4.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh5.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh6.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                        MRInnerSolidMesh7.material = Resources.Load("mvr/materials/solid/SrBlue") as Material;
                    }
                    else
                    {
                        MRInnerSolidMesh1.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh2.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh3.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh4.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh5.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh6.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                        MRInnerSolidMesh7.material = Resources.Load("mvr/materials/solid/SrRed") as Material;
                    }
                }

                MRInnerSolidMesh1.enabled = true;
                MRInnerSolidMesh2.enabled = true;
                MRInnerSolidMesh3.enabled = true;
                MRInnerSolidMesh4.enabled = true;
                MRInnerSolidMesh5.enabled = true;
                MRInnerSolidMesh6.enabled = true;
                MRInnerSolidMesh7.enabled = true;

                // The tint is recomputed from the contents every frame, even when isChanged was
                // false.
                Color gas_color = LabRongQi.MixGuTi_Only_Color(labObj.chemContainer);
                MRInnerSolidMesh1.material.color = gas_color;
                MRInnerSolidMesh2.material.color = gas_color;
                MRInnerSolidMesh3.material.color = gas_color;
                MRInnerSolidMesh4.material.color = gas_color;
                MRInnerSolidMesh5.material.color = gas_color;
                MRInnerSolidMesh6.material.color = gas_color;
                MRInnerSolidMesh7.material.color = gas_color;
            }

            // While this object is on the circle layer and the mouse is down, the body is held
            // still: gravity off, asleep, zero velocity.
            if (gameObject.layer == LayerMask.NameToLayer("circle") && Lab3D.mouseState == MouseState.MouseDown)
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
                // Otherwise the Awake flags are restored and horizontal velocity is dropped,
                // keeping only y; for example, (0.2, -0.5, 0.1) becomes (0, -0.5, 0). This also
                // resets the isKinematic that UpdateTransFormForLink set on the previous frame.
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                    labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                    labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
                }
            }

            // Each socket's cylinder is visible only while something is linked to that socket.
            if (FindLinkedByByLinkNameSW(labObj, "linkByCenter1") != null)
            {
                cylinder1.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                cylinder1.GetComponent<Renderer>().enabled = false;
            }
            if (FindLinkedByByLinkNameSW(labObj, "linkByCenter2") != null)
            {
                cylinder2.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                cylinder2.GetComponent<Renderer>().enabled = false;
            }

            // Order matters. Link points are refreshed so UpdateLinkTos sees current positions.
            // The object is then snapped to its links and clamped. Finally the points are
            // refreshed again so they match the final position.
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
    /// Indexes 0 and 1 follow the socket order added in Awake.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
    }

    public void UpdateLinkToPropertys()
    {

        labObj.linkToPropertys[0].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
        labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
        labObj.linkToPropertys[3].position = linkToCenter2.transform.position;
        // Entry 4 follows the object's own origin rather than a child point.
        labObj.linkToPropertys[4].position = base.gameObject.transform.position;
    }

    /// <summary>
    /// Places this object so that its attach point meets the socket it is linked to. It does
    /// nothing while the object is being dragged, and when several entries apply, the last one in
    /// linkedTos wins.
    /// </summary>
    public void UpdateTransFormForLink()
    {

        //如果自已是链接主人
        if (gameObject.layer == LayerMask.NameToLayer("circle") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo curLinkedTo in labObj.linkedTos)
        {
            // For link-type entries only z is aligned to the linked object. This happens only when
            // this object is on the circle layer (not being dragged, given the early return) or
            // has a single link. The loop then moves on without touching kinematics.
            if (curLinkedTo.linkType == "link")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("circle") || labObj.linkedTos.Count == 1)
                {
                    GameObject gameObject_theyLinked = FindLabObjectByGuid(curLinkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gameObject_theyLinked.transform.position.z);
                }
                continue;
            }

            // Making the body kinematic stops physics from moving it off the placed position for
            // the rest of this frame.
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

            if (curLinkedTo.linkToProperty.linkNameSW == "linkToCenter1")
            {
                // Solves for the origin so that linkToCenter1 lands on the socket position plus
                // relativePosition. Its local offset is turned into a world vector by this
                // transform and subtracted. For example, socket (1, 0, 0), relativePosition (0,
                // 0.01, 0) and offset (0, 0.05, 0), with no rotation or scale, give (1, -0.04, 0).
                labObj.gmeObj.transform.position = curLinkedTo.linkByProperty.position + curLinkedTo.relativePosition - base.gameObject.transform.TransformVector(linkToCenter1.transform.localPosition);
                continue;
            }

            if (curLinkedTo.linkToProperty.linkNameSW == "linkToCenter2")
            {
                // Same placement using linkToCenter2's offset.
                labObj.gmeObj.transform.position = curLinkedTo.linkByProperty.position + curLinkedTo.relativePosition - base.gameObject.transform.TransformVector(linkToCenter2.transform.localPosition);
                continue;
            }
        }
    }
}
