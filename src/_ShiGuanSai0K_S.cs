/*
 * Builds a lab object record for this component in Awake and adds it to Lab3D.labObjs; the record
 * holds its start transform, desktop-bounded position limits, one link-by port, one link-to port,
 * a collision box and a one-item menu. Start restores the recorded transform and runs the first
 * clamp. Each Update sets a tilt from height, picks a scale from the linked partner's name and
 * switches rigidbody behaviour on layer and mouse state. It then sets shadow casting, follows its
 * links and clamps again. intDates[0] carries the Z angle: a linked partner supplies it and
 * limitMinEulerAngles reads it every frame.
 */
using UnityEngine;

public class _ShiGuanSai0K_S : MonoBehaviour
{
    GameObject linkByCenterDaoGuanLink1;
    GameObject gmeShape;
    /// <summary>
    /// Renderer of the child found in Awake; Update switches its shadow casting each frame.
    /// </summary>
    private MeshRenderer meshRenderShapeXiangPiSai;
    GameObject cylinder1;
    GameObject sphere1;

    /// <summary>
    /// Record shared with Lab3D; Start, Update and the link methods all dereference it, so they
    /// depend on Awake having created it.
    /// </summary>
    LabObjectChem labObj;

    void Awake()
    {
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gameObject, "圆柱体AA");
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();
        // The postfix increment gives each instance the counter's current value as a suffix, e.g.
        // counter 3 yields suffix 3 and leaves the counter at 4.
        gameObject.name = "硅胶塞3K气路" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.prefabName = "硅胶塞3K气路";
        labObj.parentName = "";
        labObj.type = "硅胶塞3KPOWER1";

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
        // The allowed box is the desktop shrunk by 0.04 on each x and z side and with its floor
        // raised by 0.006; e.g. desktopMin.x = -1 gives a minimum x of -0.96.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0.04f,
            Lab3D.labScene.desktopMin.y + 0.006f,
            Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0.04f,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0.04f
            );
        // Only Z rotation is left free; Start and Update overwrite its minimum with intDates[0].
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);


        Lab3D.LinkByProperty linkByProperty;
        Lab3D.LinkToProperty linkToProperty;

        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "气路连接头使用";
        linkByProperty.linkNameSW = "密封硅胶塞3圆孔Port";
        linkByProperty.maxLinkCount = 1;
        // Capture window of ±0.01 in x and y but only ±0.0001 in z, for at most one link.
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);



        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "气路连接头使用";

        linkToProperty.linkNameSW = "硅胶塞3KPOWER1";

        // UpdateLinkToPropertys refreshes this from the transform, so the value set here only
        // lasts until Start.
        linkToProperty.position = gameObject.transform.position;
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.rangeMin.z = 0f;
        linkToProperty.isStrong = true;

        labObj.linkToPropertys.Add(linkToProperty);


        Lab3D.AddTCBoxA(labObj, "硅胶塞3KPOWER1");
        // intDates[0] is the Z angle in degrees; it starts at 0 and is replaced by a linked
        // partner's value in UpdateTransFormForLink.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(10f, 10f, 0f);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.strMenu[0] = "Real Shadow";
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.iMenuState[0] = 2;

        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        // Resetting to identity before Rotate rebuilds the saved orientation instead of adding it
        // to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block is skipped as written.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, labObj.intDates[0]);

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    void Update()
    {
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, labObj.intDates[0]);

        Vector3 dv;
        // With maxRadiansDelta 0, RotateTowards keeps the direction of the euler vector and only
        // moves its length up to 10 toward the target's length. Below 0.04, eulers (0,0,170)
        // become (0,0,180); above it they become (0,0,160).
        if (base.gameObject.transform.position.y < 0.04f)
        {
            dv = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0f, 0f, 180f), 0f, 10f);
            base.gameObject.transform.eulerAngles = dv;
        }
        else
        {
            dv = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0f, 0f, 0f), 0f, 10f);
            base.gameObject.transform.eulerAngles = dv;
        }


        // The first partner that resolves and matches a name prefix sets the scale, and break ends
        // the search. With no match the scale stays as it is.
        for (int i = 0; i < labObj.linkedTos.Count; i++)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid) == null) continue;

            string lnamesw = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name;
            if (lnamesw.StartsWith("FullSizeLinkPrefix"))
            {

                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

                break;
            }
            if (lnamesw.StartsWith("扎差偏00AA"))
            {

                gameObject.transform.localScale = new Vector3(0.78f, 1f, 0.78f);

                break;
            }
            if (lnamesw.StartsWith("光隔盖芽孢杆菌"))
            {

                gameObject.transform.localScale = new Vector3(0.72f, 1f, 0.72f);

                break;
            }

        }

        // On the Point layer with the mouse down, the body is held still: gravity off, asleep and
        // at zero velocity. Otherwise gravity is restored and horizontal velocity is dropped while
        // vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("Point") && Lab3D.mouseState == MouseState.MouseDown)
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
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Shadows are cast when the global flag is set or the object is on the Point layer.
        if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer("Point"))
        {
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Ports are refreshed before UpdateLinkTos so it sees this frame's position. They are
        // refreshed again after the move and clamp so partners read the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // The menu is anchored at the object's world position.
        labObj.labMenu.screen2DCenterPosition = gameObject.transform.position;
    }


    public void UpdateLinkByPropertys()
    {

    }
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkProperty in labObj.linkToPropertys)
        {
            // Each link-to port is moved onto the object so partners attach to its current
            // position.
            linkProperty.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, labObj.gmeObj.transform.position.z);
        }
    }
    public void UpdateTransFormForLink()
    {

        // Under the same layer and mouse condition that freezes the body, links are not followed,
        // so the object stays where the pointer places it.
        if (gameObject.layer == LayerMask.NameToLayer("Point") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }


        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {

            // Any other link type snaps the object to the partner's port plus the stored offset.
            // It also takes the partner's intDates[0] as its Z angle, e.g. a partner value of 90
            // gives a rotation of (0,0,90).
            if (linkedTo.linkType != "相连接初始光盘")
            {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;

                // A link whose partner no longer resolves to a lab object keeps the current rotation.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;
                labObj.intDates[0] = Lab3D.FindLabObjectByGuid(linkedTo.guid).intDates[0];

                labObj.gmeObj.transform.rotation = Quaternion.identity;
                labObj.gmeObj.transform.Rotate(0.0f, 0.0f, labObj.intDates[0]);
                continue;
            }

            // This link type only acts when the object is on the Point layer or has exactly one
            // link, and then it copies only the partner's z coordinate.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Point") && labObj.linkedTos.Count != 1) continue;
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            GameObject linkedGmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedGmeObj.transform.position.z);
        }
    }
}
