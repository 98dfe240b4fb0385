/*
 * Sets up one draggable lab object on the desktop and rebuilds its inner mesh every frame. Awake
 * finds the child objects, renames the main object by its prefab's name prefix and records a
 * LabObject with its type, position limits and a sliding link at the center child, then adds it to
 * Lab3D.labObjs. Start needs the scale from Awake to build a profile mesh, and it places the
 * object. Update cuts that mesh at a turning angle, switches the rigidbody between dragged and
 * free states, and applies links. The shadow cylinder shows while the object is lifted or shadows
 * are always on.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Runtime.CompilerServices;


public class _ZhengLiuShaoPing_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject linkToCenter;
    private GameObject gmeShadowCylinder;
    private GameObject gmeBody;
    MeshRenderer meshRenderShadowCylinder;
    MeshFilter innerMeshFilter;
    Mesh initMesh;
    /// <summary>
    /// Body's local x scale divided by 0.92, so a body scaled 0.92 gives 1; every mesh size in
    /// Start is multiplied by it.
    /// </summary>
    float initMeshScale;
    LabObject labObj;
    string mlType;
    /// <summary>
    /// Margin taken off the desktop bounds on x and z.
    /// </summary>
    float halfR;

    void Awake()
    {
        //查找主对象
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "身体"); //身体
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "中心Empty");
        gmeShadowCylinder = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "阴影Cylinder"); //阴影Cylinder
        // Raised 30 units above the object and hidden until Update enables it.
        gmeShadowCylinder.transform.localPosition = new Vector3(0, 30, 0);
        meshRenderShadowCylinder = gmeShadowCylinder.GetComponent<MeshRenderer>();
        meshRenderShadowCylinder.enabled = false;
        //设置主对象的名字
        if (gmeObjMain.name.StartsWith("Cylinder"))
        {
            mlType = "鼠标";
            // Takes the shared counter's value and then increments it, so each new object gets its
            // own number.
            gmeObjMain.name = "立方体" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("Dodecahedron"))
        {
            mlType = "其他";
            gmeObjMain.name = "物体" + Lab3D.ObjNameNO++;
        }
        innerMeshFilter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "内部").GetComponent<MeshFilter>();
        initMeshScale = gmeBody.transform.localScale.x / 0.92f;

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        if (mlType == "鼠标")
        {
            labObj.prefabName = "正六棱柱-钠";
            labObj.type = "3D空间里的对象";
            halfR = 0.04f;
        }
        else if (mlType == "其他")
        {
            labObj.prefabName = "十二面体-镁";
            labObj.type = "3D空间里的物体";
            halfR = 0.05f;
        }
        else
        {
            Debug.LogError("未知的类型");
        }
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Example: desktopMin.x = -0.5 with halfR 0.04 gives a minimum x of -0.46. The y bounds
        // are not inset.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+ halfR, Lab3D.labScene.desktopMin.y , Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y , Lab3D.labScene.desktopMax.z - halfR);

        // All three rotation axes are fixed, with the minimum set to zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.LinkToProperty linkTo = new Lab3D.LinkToProperty();
        linkTo.linkType = "连接";
        linkTo.linkNameSW = "中心Empty";
        // Only a starting value; UpdateLinkToPropertys copies the center's world position here
        // again every frame.
        linkTo.position = linkToCenter.transform.position;
        linkTo.yRevType = Lab3D.RevType.HuaDong;

        if (mlType == "鼠标")
        {
            // The slide range is a little less than halfR on each side: ±0.035 against 0.04, and
            // ±0.045 against 0.05.
            linkTo.rangeMin.y = -0.035f;
            linkTo.rangeMax.y = 0.035f;
        }
        else if (mlType == "其他")
        {
            linkTo.rangeMin.y = -0.045f;
            linkTo.rangeMax.y = 0.045f;
        }
        linkTo.ryRevType = 1;
        linkTo.ry = 0;
        labObj.linkToPropertys.Add(linkTo);

        Lab3D.AddTCBoxA(labObj,"容器");

        Lab3D.labObjs.Add(labObj);
    }

    
    void Start()
    {
        // 30 profile points, passed to CreatMesh together with 6.
        int n = 30;
        float R = 0.023f * initMeshScale;
        float[,] pnts = new float[n, 2];

        // Points 0 to 26 trace a quarter-arc and more, at angle PI*i/30. With R = 0.023, i = 0
        // gives (0.002, 0) and i = 15 gives (0.025, 0.023). Points 27 to 29 are set by hand after
        // the loop.
        for (int i = 0; i < 27; i++)
        {
            pnts[i, 0] = R - (R * Mathf.Cos(2 * Mathf.PI * i / n / 2)) + 0.002f;
            pnts[i, 1] = R * Mathf.Sin(2 * Mathf.PI * i / n / 2);
        }
        pnts[27, 0] = 0.048f * initMeshScale;
        pnts[27, 1] = 0.007f * initMeshScale;
        pnts[28, 0] = 0.0509f * initMeshScale;
        pnts[28, 1] = 0.0056f * initMeshScale;
        pnts[29, 0] = 0.0934f * initMeshScale;
        pnts[29, 1] = 0.0056f * initMeshScale;

        initMesh = new Mesh();
        initMesh = LabMesh.CreatMesh(n, 6, pnts, true, true, true);
        innerMeshFilter.mesh = initMesh;

        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // The rotation is reset to identity before the saved Euler angles are applied, so the turn
        // is not added to the prefab's own rotation.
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
        // Runs one frame's logic at once, so the cut mesh and the shadow state are set before the
        // first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Goes up 30 steps a second and wraps at 180. At Time.time = 7 s this is 210 % 180 = 30,
        // so the cut repeats every 6 seconds.
        int theta = (int)(Time.time * 30) % 180;
        Vector3 localPlace = new Vector3(0, 0.06f * initMeshScale, 0);
        // Each frame cuts the untouched initMesh, not the last result, so cuts never add up.
        innerMeshFilter.mesh = LabMesh.CreatCutMesh(1, theta, localPlace, initMesh, innerMeshFilter.mesh);

        // While the object is held in the lifted layer with the mouse down, it floats: gravity is
        // off and it is put to sleep with zero velocity.
        if (gmeObjMain.layer == LayerMask.NameToLayer("提起物") && Lab3D.mouseState == MouseState.MouseDown)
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
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            // When free, only the vertical velocity is kept, so the object falls but does not
            // drift sideways.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        // The fixes are run again after the link step, so a position set by UpdateTransFormForLink
        // also goes through them.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("提起物"))
        {
            meshRenderShadowCylinder.enabled = true;
        }
        else
        {
            meshRenderShadowCylinder.enabled = false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {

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
        // While dragged, links do not move the object.
        if (gmeObjMain.layer == LayerMask.NameToLayer("提起物") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (var iter in labObj.linkedTos)
        {
            if (iter.linkType != "平滑移动")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                // Subtracting the center child's local offset makes the center, not the pivot,
                // land on the link point plus its relative offset. The body is made kinematic so
                // physics does not move it away.
                labObj.gmeObj.transform.position = iter.linkByProperty.position + iter.relativePosition - linkToCenter.transform.localPosition;
                continue;
            }

            // A smooth-move link acts only while the object is lifted or is its only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("提起物") && labObj.linkedTos.Count != 1)
                continue;

            GameObject gme = Lab3D.FindLabObjectByGuid(iter.guid).gmeObj;
            // Only z follows the linked object; x and y keep their current values.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
        }
    }
}
