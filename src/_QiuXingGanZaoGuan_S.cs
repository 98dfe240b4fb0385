/*
 * Registers a lab container object in the shared Lab3D registry, then keeps its physics, link
 * points and inner gas and solid rendering in step every frame. Awake finds the child anchor
 * objects and builds a LabObjectChem holding placement limits, two link-by sockets, a link-to
 * point and a three-entry menu, then adds it to Lab3D.labObjs. Start sets the container's maximum
 * volume, restores the saved transform and rigidbody flags, clamps position and velocity, and runs
 * one Update at once. Each Update sets isMiFeng from the link count, mixes gas, shows or recolors
 * the solid meshes, and toggles the connector cylinders. It then reapplies link positions before
 * and after the Lab3D link and clamp calls.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class _QiuXingGanZaoGuan_S : MonoBehaviour
{
    #region 

    GameObject gmeBody;
    LabObjectChem labObj;

    /// <summary>
    /// These two anchors feed linkByPropertys[0] and [1] each frame, and their "CL" child cylinder
    /// is shown only while something is linked at that socket.
    /// </summary>
    GameObject linkByCenter1;
    GameObject linkByCenter2;
    GameObject linkToCenter;
    GameObject cylinder1;
    GameObject cylinder2;
    GameObject sphere1;
    GameObject sphere2;

    /// <summary>
    /// These are set in the Inspector. The gas mesh takes labRongQi.gasColor every frame, and the
    /// four solid meshes always share one material choice and one color.
    /// </summary>
    public MeshRenderer MRInnerGasMesh;
    public MeshRenderer MRInnerSolidMesh1;
    public MeshRenderer MRInnerSolidMesh2;
    public MeshRenderer MRInnerSolidMesh3;
    public MeshRenderer MRInnerSolidMesh4;

    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake ()
    {
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "TXMesh");

        // ObjNameNO is incremented after it is read, so each instance gets a distinct name, which
        // labObj.name copies below.
        gameObject.name = "FlowChemCylinder" + Lab3D.ObjNameNO++;

        #region 

        linkByCenter1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByToLink1"); 
        linkByCenter2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkByToLink2");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "LinkToZGZQ");
        cylinder1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "CL");
        cylinder2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "CL");
        sphere1 = Lab3D.GetChildGameObjectStartsWith(linkByCenter1, "SPH");
        sphere2 = Lab3D.GetChildGameObjectStartsWith(linkByCenter2, "SPH");

        #endregion

        labObj = new LabObjectChem();

        #region 

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.parentName = "";
        labObj.prefabName = "_Prefab/_40_SheYeLiuQi";

        labObj.type = "Rong";

        // The spawn transform is stored here so that Start can write it back after all components
        // have run Awake.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Position is kept inside the desktop bounds, inset by 0.06 on x and 0.03 on z, with min y
        // raised by 0.0222 and max y at the desktop top. Lab3D.FixPosition applies these limits in
        // Start and in Update.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.06f, Lab3D.labScene.desktopMin.y + 0.0222f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.06f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinVelocity = new Vector3(0f, 0f, 0f);

        #endregion

        #region 

        // 1
        {
            // Socket 1 accepts one link. Its tolerance is ±0.01 on x and y but only ±0.0001 on z.
            // It must stay at index 0 because UpdateLinkByPropertys writes linkByCenter1's
            // position there and linkByCenter2's position to index 1.
            Lab3D.LinkByProperty prop = new Lab3D.LinkByProperty();

            prop.maxLinkCount = 1;           

            prop.rangeMin.x = -0.01f;
            prop.rangeMax.x =  0.01f;
            prop.rangeMin.y = -0.01f;
            prop.rangeMax.y =  0.01f;
            prop.rangeMin.z = -0.0001f;
            prop.rangeMax.z =  0.0001f;

            prop.linkType = "TX";
            // This name is the same string that Update passes to FindLinkedByByLinkNameSW to
            // decide whether cylinder1 is visible.
            prop.linkNameSW = "LinkByToLink1";
                

            labObj.linkByPropertys.Add(prop);
        }

        // 2
        {
            Lab3D.LinkByProperty prop = new Lab3D.LinkByProperty();

            prop.maxLinkCount = 1;

            prop.rangeMin.x = -0.01f;
            prop.rangeMax.x = 0.01f;
            prop.rangeMin.y = -0.01f;
            prop.rangeMax.y = 0.01f;
            prop.rangeMin.z = -0.0001f;
            prop.rangeMax.z = 0.0001f;

            prop.linkType = "TX";
            prop.linkNameSW = "LinkByToLink2";

            labObj.linkByPropertys.Add(prop);
        }
        // To 1
        {
            // The link-to point allows x from 0.03 to 0.1 with HuaDong and fixes y at 0 with
            // DingDian. _rangeMin and _rangeMax repeat that x span and add ±0.03 on y and z.
            Lab3D.LinkToProperty prop  = new Lab3D.LinkToProperty();

            prop.linkType = "Zhi0";
            prop.linkNameSW = "LinkToZGZQ";

            // This start value is overwritten every frame from linkToCenter's position.
            prop.position = gameObject.transform.position;

            prop.xRevType = Lab3D.RevType.HuaDong;

            prop.rangeMin.x = 0.03f;
            prop.rangeMax.x = 0.1f;

            prop.yRevType = Lab3D.RevType.DingDian;

            prop.rangeMin.y = 0f;
            prop._rangeMin = new Vector3(0.03f, -0.03f, -0.03f);
            prop._rangeMax = new Vector3(0.1f,  0.03f, 0.03f);

            labObj.linkToPropertys.Add(prop);
        }

        #endregion

        // AddTCBoxA is called only after both property lists are filled, so it receives the
        // finished link setup.
        Lab3D.AddTCBoxA(labObj, "Rong");

        labObj.isMenuEnable = true;

        // ini menu

        labObj.labMenu = new LabMenu();
        // Three entries are created, and iCount must match both array lengths. Only entry 0 uses
        // MENU_STATE_ENABLE, and the other two are set to state 2.
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = "";
        labObj.labMenu.strMenu[1] = "";
        labObj.labMenu.strMenu[2] = "";

        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.iMenuState[2] = 2;

        labObj.settingDialogName = "RongQiSetManager";

        // The object is registered last, so the registry only ever holds a fully configured
        // object.
        Lab3D.labObjs.Add(labObj);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    void  Start ()
    {
        #region ini labchem

        // fMaxV is set before initGasDX so the gas setup works from this volume.
        labObj.chemContainer.fMaxV = 0.0002f;
        LabRongQi.initGasDX(labObj.chemContainer);

        #endregion


        // The rotation is reset to identity before Rotate, so eulerAngles0 rebuilds the saved
        // orientation instead of adding to the current one.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic =  labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link positions are refreshed before the manual Update below, so the first link and clamp
        // pass reads real anchor positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update here makes the visuals and physics state correct before Unity's first
        // Update.
        Update ();
    }



    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update ()
    {
        // isMiFeng is reset every frame and set only when exactly two objects are linked by. A
        // count of 0, 1 or 3 or more leaves it false.
        labObj.chemContainer.isMiFeng = false;

        if (labObj.linkedBys.Count == 2)
        {
            labObj.chemContainer.isMiFeng = true;
        }

        // solidV is twice the total solid volume. For example, all_guti_tiji of 0.5 gives a solidV
        // of 1.
        labObj.labRongQi.solidV = labObj.chemContainer.all_guti_tiji * 2;


        // Merge

        labObj.labRongQi.MixQiTi(labObj.chemContainer);

        // gas color

        MRInnerGasMesh.material.color = labObj.labRongQi.gasColor;

        labObj.labRongQi.DealYiChu(labObj);


        // Below 50 all four solid meshes are hidden. At 50 or above they are shown and recolored,
        // so 49.9 hides them and 50 shows them.
        if (labObj.chemContainer.all_zhi_liang < 50f)
        {
            MRInnerSolidMesh1.enabled = false;
            MRInnerSolidMesh2.enabled = false;
            MRInnerSolidMesh3.enabled = false;
            MRInnerSolidMesh4.enabled = false;
        }
        else
        {
            // Materials are reloaded only after a change, and the flag is cleared here so the
            // reload happens once. If a change arrives while the mass is under 50, the flag stays
            // set until the mass reaches 50.
            if (true == labObj.isChanged)
            {
                labObj.isChanged = false;

                bool useSolveMaterial = false;
                // The loop stops at the first of the four listed symbols above 0.01 mol. For
                // example, 0.02 mol of H+(aq) selects the Solve material, while exactly 0.01 does
                // not.
                for (var i = 0; i < labObj.chemContainer.yp.Count; i++)
                {
                    string symbol = labObj.chemContainer.yp[i].symbol;

                    if ((symbol == "SIO2" || symbol == "H+(aq)" || symbol == "OH-(aq)" || symbol == "SOL") && (labObj.chemContainer.yp_mol[i] > 0.01f))
                    {
                        useSolveMaterial = true;
                        break;
                    }
                }

                if (useSolveMaterial == true)
                {
                    MRInnerSolidMesh1.material = Resources.Load("0411-清洗液-Solve") as Material;
                    MRInnerSolidMesh2.material = Resources.Load("0411-清洗液-Solve") as Material;
                    MRInnerSolidMesh3.material = Resources.Load("0411-清洗液-Solve") as Material;
                    MRInnerSolidMesh4.material = Resources.Load("0411-清洗液-Solve") as Material;
                }
                else
                {
                    MRInnerSolidMesh1.material = Resources.Load("0411-清洗液-Empty") as Material;
                    MRInnerSolidMesh2.material = Resources.Load("0411-清洗液-Empty") as Material;
                    MRInnerSolidMesh3.material = Resources.Load("0411-清洗液-Empty") as Material;
                    MRInnerSolidMesh4.material = Resources.Load("0411-清洗液-Empty") as Material;
                }
            }

            MRInnerSolidMesh1.enabled = true;
            MRInnerSolidMesh2.enabled = true;
            MRInnerSolidMesh3.enabled = true;
            MRInnerSolidMesh4.enabled = true;

            // The color is applied after any material swap, so a newly loaded material also
            // receives the mixed solid color.
            Color c = LabRongQi.MixGuTi_Only_Color(labObj.chemContainer);
            MRInnerSolidMesh1.material.color = c;
            MRInnerSolidMesh2.material.color = c;
            MRInnerSolidMesh3.material.color = c;
            MRInnerSolidMesh4.material.color = c;
        }


        // While this object is on the PXMesh layer and the mouse is down, the body is put to sleep
        // with gravity off and zero velocity. Otherwise the stored flags are restored and only the
        // vertical velocity is kept, which clears horizontal drift every frame.
        if ((gameObject.layer == LayerMask.NameToLayer("PXMesh")) && (Lab3D.mouseState == MouseState.MouseDown))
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
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic =  labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }


        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkByToLink1") == null)
        {
            cylinder1.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            cylinder1.GetComponent<Renderer>().enabled = true;
        }

        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "LinkByToLink2") == null)
        {
            cylinder2.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            cylinder2.GetComponent<Renderer>().enabled = true;
        }


        // Link positions are refreshed, then UpdateLinkTos and UpdateTransFormForLink move the
        // object, clamping follows, and the positions are refreshed again. The second refresh
        // keeps the stored link positions matching the final transform.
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
        labObj.linkByPropertys[0].position = linkByCenter1.transform.position;
        labObj.linkByPropertys[1].position = linkByCenter2.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = linkToCenter.transform.position;
        labObj.linkToPropertys[1].position = linkToCenter.transform.position;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // This is the same drag test as in Update, so link snapping never fights the mouse.
        if ((gameObject.layer == LayerMask.NameToLayer("PXMesh")) && (Lab3D.mouseState == MouseState.MouseDown))
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // A link that is not "TX" makes the body kinematic and snaps it to the partner
            // socket's position plus the stored relative offset.
            if (linkedTo.linkType != "TX")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                continue;
            }

            // A "TX" link only moves z to match the linked object, keeping x and y. It does this
            // only while on the PXMesh layer or when this is the only link-to entry.
            if ((labObj.gmeObj.layer == LayerMask.NameToLayer("PXMesh")) || (labObj.linkedTos.Count == 1))
            {
                GameObject gmeLink = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLink.transform.position.z);
            }
        }
    }

    #region  constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    public _QiuXingGanZaoGuan_S() {}

    #endregion


}
