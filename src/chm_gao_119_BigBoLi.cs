/*
 * Builds a lab container object in the chemistry scene and keeps it in step with physics, drawing
 * and links each frame. Awake finds named child meshes, gives the object a numbered name, builds a
 * LabObjectChem with desktop position limits and one link point, and registers it with Lab3D.
 * Start then fills the container's shape tables, sets its maximum volume and restores the recorded
 * transform. Each Update handles the rigidbody while the object is held on the 2D layer, redraws
 * the contents, follows attached links and clamps position and velocity, refreshing link positions
 * before and after the move.
 */
using UnityEngine;
using System.Runtime.CompilerServices;


public class chm_gao_119_BigBoLi : MonoBehaviour
{
    GameObject gmeObjMain;

    /// <summary>
    /// Shared record for this object, registered in Lab3D.labObjs in Awake; every method here reads
    /// or writes it.
    /// </summary>
    LabObjectChem labObj;

    //起连线的物体，用来判断位置
    GameObject linkByCenter;

    GameObject gmeLiquidMesh;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten particle children, filled by index 0 to 9 from the prefix "SolidParticle" plus the
    /// index, then passed by reference to DrawAll.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, "起线");
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "气体");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "固体");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "固体粉末");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidParticle" + i);
        }

        gmeObjMain = gameObject;
        // The counter is read and then incremented, so if ObjNameNO was 5 the name is BigBoLi5,
        // the counter becomes 6, and showName below uses 6 - 1 = 5.
        gmeObjMain.name = "BigBoLi" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.showName = "烧瓶编号" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Mass is read from the Rigidbody on this same object.
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The lowest allowed height sits 0.003 above the desktop minimum, while the maximum is the
        // desktop maximum unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x
        , Lab3D.labScene.desktopMin.y + 0.003f
        , Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x
        , Lab3D.labScene.desktopMax.y - 0
        , Lab3D.labScene.desktopMax.z);

        // One attach point with maxLinkCount 1; its range box spans -0.04 to 0.04 on x and z and
        // -0.01 to 0.02 on y, and its position is kept at linkByCenter by UpdateLinkByPropertys.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "碳玻璃";
        linkByProperty.linkNameSW = "起线";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.04f;
        linkByProperty.rangeMax.x = 0.04f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMax.y = 0.02f;
        linkByProperty.rangeMin.z = -0.04f;
        linkByProperty.rangeMax.z = 0.04f;
        labObj.linkByPropertys.Add(linkByProperty);

        Lab3D.AddTCBoxA(labObj, "碳玻璃");
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Multiplies every HRStep entry; at 1 the table values are used as written.
        int scale = 1;

        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 6;
        // The table must be allocated after HRCount is set and filled before CreatInitMesh reads
        // it.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * scale;
        labObj.labRongQi.HRStep[0, 1] = 0.002f * scale;
        labObj.labRongQi.HRStep[1, 0] = 0.01f * scale;
        labObj.labRongQi.HRStep[1, 1] = 0.03f * scale;
        labObj.labRongQi.HRStep[2, 0] = 0.2f * scale;
        labObj.labRongQi.HRStep[2, 1] = 0.03f * scale;
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        // The counter fills rows 0, 1 and 2 in order; the final increment leaves 3, which is not
        // used.
        int i = 0;
        labObj.labRongQi.HVStep[i, 0] = 0.002f;
        labObj.labRongQi.HVStep[i, 1] = 0;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.003f;
        labObj.labRongQi.HVStep[i, 1] = 0.5f;
        i++;
        labObj.labRongQi.HVStep[i, 0] = 0.2f;
        labObj.labRongQi.HVStep[i, 1] = 180;
        i++;

        // Maximum volume comes from the last HVStep row: 180 × 0.000001 = 0.00018; it is set
        // before initGasDX receives the container.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity first makes Rotate reproduce the recorded angles instead of adding
        // to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block runs only if the flag is changed before
        // Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // Clamping and publishing link positions here gives the first frame's link checks current
        // coordinates.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // While held on the 2D layer the body sleeps with zero velocity and no gravity, so physics
        // does not move it.
        if (gmeObjMain.layer == LayerMask.NameToLayer("2D") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise x and z velocity are zeroed every frame, leaving only vertical motion.
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0
            , labObj.gmeObj.GetComponent<Rigidbody>().velocity.y
            , 0);
        }

        // The mesh fields go by reference, so DrawAll can replace the stored objects.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Links are applied, the object snapped and clamped, then link positions published again
        // so they match the final position.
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
        // Index 0 is the only entry, added in Awake.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToPropertyLocal in labObj.linkToPropertys)
        {
            // Every attach record takes the object's pivot position.
            linkToPropertyLocal.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Skipped while held, so links do not override the pointer.
        if (gmeObjMain.layer == LayerMask.NameToLayer("2D") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedToLocal in labObj.linkedTos)
        {
            // Any type other than the fixed one places the object at the linking point plus its
            // stored offset; with several such links the last one wins.
            if (linkedToLocal.linkType != "固定连线")
            {
                labObj.gmeObj.transform.position = linkedToLocal.linkByProperty.position + linkedToLocal.relativePosition;
                continue;
            }

            // The fixed type applies only on the 2D layer or when this is the sole link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("2D") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedToLocal.guid) == null)
            {
                continue;
            }

            GameObject gmolOne = Lab3D.FindLabObjectByGuid(linkedToLocal.guid).gmeObj;
            // Only z is copied from the target; x and y stay as they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmolOne.transform.position.z);
        }
    }
}
