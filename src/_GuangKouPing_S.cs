/*
 * Sets up and runs one lab container object, in one of four size variants chosen from its
 * GameObject name. Awake finds the child parts, renames the object with a running counter, builds
 * a LabObjectChem with movement limits, link points, a collision box and a menu, and registers it
 * in Lab3D.labObjs. Start fills the container's shape, volume and tilt tables, scaled by the
 * body's width, binds the particle systems and restores the saved transform. Each frame, Update
 * decides whether the container is sealed, redraws its contents, recomputes mass, switches
 * Rigidbody behaviour while dragged and re-syncs link positions. Start depends on labObj and
 * mlType, which Awake sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using vJiGl01UUJfXfNWas3;

public class _GuangKouPing_S : MonoBehaviour
{
    /// <summary>
    /// Root object; Awake sets it to this component's own gameObject, and every child lookup
    /// searches under it.
    /// </summary>
    private GameObject gmeObjMain;

    /// <summary>
    /// Its localScale.x sets both scale factors in Awake, and Update sets shadow casting on its
    /// Renderer.
    /// </summary>
    private GameObject gmeBody;

    /// <summary>
    /// Child whose world position is copied into the single link-by property on every update.
    /// </summary>
    private GameObject gmeLinkByCenter;

    private GameObject gmeCubeBoLiPian;

    /// <summary>
    /// Update moves this to the screen point of gmePointText and destroys it while the object is
    /// dragged; both steps are skipped when it is null.
    /// </summary>
    private GameObject gmeTextNoraml;

    private GameObject gmePointText;

    private GameObject gmeLiquidMesh;

    /// <summary>
    /// Body x scale divided by 0.95, so a body scale of 0.95 gives 1 and 1.9 gives 2; Start
    /// multiplies most shape heights and radii by it.
    /// </summary>
    private float initMeshScale;

    /// <summary>
    /// Computed by the same formula as initMeshScale, and used for the volume-table heights, tilt
    /// offsets and the pour point.
    /// </summary>
    private float initOtherScale;

    private GameObject gmeGasMesh;

    private GameObject gmeSolidMesh;

    private GameObject gmeSolidMeshFenMo;

    /// <summary>
    /// Ten slots, filled in Awake from children named with one shared prefix followed by the index
    /// 0 to 9.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi;

    private GameObject gmePSQiPaoTypeA;

    private GameObject gmePSQiPaoTypeB;

    private GameObject gmePSChenDianTypeA;

    private GameObject gmePSChenDianTypeB;

    private LabObjectChem labObj;

    /// <summary>
    /// Numeric text; Start passes it to float.Parse to scale the volume tables, and Awake uses it
    /// to choose halfR, the link-by range and labObj.type.
    /// </summary>
    private string mlType;

    /// <summary>
    /// Inset taken off the desk bounds on x and z, so the container's edge stays on the desk; it is
    /// 0 when no variant matched.
    /// </summary>
    private float halfR;

    private void Awake()
    {
        // During scene loading, the first child whose name contains the marker is unregistered and
        // destroyed at once, and the break stops the search. When not loading, Start reparents
        // that child instead.
        if (Lab3D.isLoading)
        {
            foreach (Transform item in base.transform)
            {
                if (item.gameObject.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522)) != -1)
                {
                    Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(item.gameObject));
                    UnityEngine.Object.DestroyImmediate(item.gameObject);
                    break;
                }
            }
        }
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102));
        gmeLinkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042));
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31756));
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(base.gameObject, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31842));
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(35554));
        // Each of eight name prefixes maps to one of four mlType values and a new name made of a
        // prefix plus Lab3D.ObjNameNO. The post-increment advances the shared counter once per
        // object. If no prefix matches, mlType stays null and the name is kept.
        if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35588)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35626);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35634) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35672)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35712);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35722) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35762)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35802) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35842)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35892) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35932)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35626);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35972) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36012)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35712);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36054) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36096)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36138) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36180)))
        {
            mlType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882);
            gmeObjMain.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36222) + Lab3D.ObjNameNO++;
        }
        // These lookups follow the rename; GetChildGameObjectStartsWith searches the children, so
        // the root's new name does not change the results.
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));
        // Example: a body x scale of 0.76 gives 0.76 / 0.95 = 0.8, so every scaled shape value in
        // Start shrinks to 80%.
        initMeshScale = gmeBody.transform.localScale.x / 0.95f;
        initOtherScale = gmeBody.transform.localScale.x / 0.95f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);
        }
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO has already been incremented by the rename, so subtracting 1 gives the same
        // number that was appended to the name.
        labObj.showName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36264) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        // Sets the prefab name, type and edge inset per variant; halfR grows with the variant from
        // 0.02 to 0.04. An unmatched mlType only logs an error, leaving halfR at 0, and Start's
        // float.Parse(null) then throws ArgumentNullException.
        string text = mlType;
        if (text == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35626))
        {
            // The prefab name is a prefix plus the renamed name up to the first separator. If the
            // separator is absent, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36274) + gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
            labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36330);
            halfR = 0.02f;
        }
        else if (text == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35712))
        {
            labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36274) + gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
            labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36366);
            halfR = 0.025f;
        }
        else if (text == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36274) + gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
            labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36404);
            halfR = 0.03f;
        }
        else if (text == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35882))
        {
            labObj.prefabName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36274) + gmeObjMain.name.Substring(0, gmeObjMain.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
            labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36442);
            halfR = 0.04f;
        }
        else
        {
            Debug.LogError(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36480));
        }
        // Start copies these saved transform values back onto the object.
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Example: with desktopMin.x = -0.5 and halfR = 0.03, the lowest allowed x is -0.47. The y
        // bounds use the desk values unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation about x and y is pinned, while z rotation is left unconstrained.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // A single socket that accepts one link; its name prefix matches the child found for
        // gmeLinkByCenter. The capture box widens with the variant, for example ±0.04 on x and z
        // and -0.12 to 0.03 on y for the largest branch. The 35882 variant has no branch and keeps
        // the default type and ranges.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);
        linkByProperty.maxLinkCount = 1;
        if (mlType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35336))
        {
            linkByProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36504);
            linkByProperty.rangeMin.x = -0.04f;
            linkByProperty.rangeMax.x = 0.04f;
            linkByProperty.rangeMin.y = -0.12f;
            linkByProperty.rangeMax.y = 0.03f;
            linkByProperty.rangeMin.z = -0.04f;
            linkByProperty.rangeMax.z = 0.04f;
        }
        else if (mlType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35712))
        {
            linkByProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36538);
            linkByProperty.rangeMin.x = -0.03f;
            linkByProperty.rangeMax.x = 0.03f;
            linkByProperty.rangeMin.y = -0.1f;
            linkByProperty.rangeMax.y = 0.03f;
            linkByProperty.rangeMin.z = -0.03f;
            linkByProperty.rangeMax.z = 0.03f;
        }
        else if (mlType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(35626))
        {
            linkByProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36572);
            linkByProperty.rangeMin.x = -0.02f;
            linkByProperty.rangeMax.x = 0.02f;
            linkByProperty.rangeMin.y = -0.08f;
            linkByProperty.rangeMax.y = 0.02f;
            linkByProperty.rangeMin.z = -0.02f;
            linkByProperty.rangeMax.z = 0.02f;
        }
        labObj.linkByPropertys.Add(linkByProperty);
        // Four link-to properties share one socket name and start at the origin;
        // UpdateLinkToPropertys then moves them to the object's position on each update. Only the
        // second one sets ryRevType and an ry of 0.015.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19648);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604);
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19002);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604);
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.ry = 0.015f;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19610);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604);
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(19632);
        linkToProperty.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604);
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(36604));
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        // The menu offset scales with the body, giving (30, 30) at scale 1 and (24, 24) at scale
        // 0.8; the listed entries all start hidden.
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.strMenu[0] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(21320);
        labObj.labMenu.strMenu[1] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32374);
        labObj.labMenu.strMenu[2] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32156);
        labObj.labMenu.strMenu[3] = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = DyyVDbaRvM1YfIq9il.KX0HrYNeb(32692);
        // The object is registered last, so other objects can only find it once it is fully
        // configured.
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        // When the object is placed rather than loaded, the marked child is moved up to this
        // object's parent, and its lab object records this container as its parent by name.
        if (!Lab3D.isLoading)
        {
            foreach (Transform item in base.transform)
            {
                if (item.gameObject.name.IndexOf(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522)) != -1)
                {
                    item.SetParent(base.gameObject.transform.parent);
                    Lab3D.FindLabObjectByGameObject(item.gameObject).parentName = labObj.name;
                    break;
                }
            }
        }
        // Nine rows of shape data; the first column rises from 0.002 to 0.0778 and the second
        // stays between 0.0125 and 0.0198, all scaled by initMeshScale. CreatInitMesh reads these
        // rows, so they must be filled before the call.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.018f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.003f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0192f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0195f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.0443f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0198f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.058f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0194f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.0585f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.019f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0629f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.0132f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.0646f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.0125f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.0778f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0144f * initMeshScale;
        labObj.labRongQi.CreatInitMesh(true, true, true);
        // The volume rows pair heights with values scaled by mlType / 60. If mlType parses to v,
        // the table gives 0 at the bottom, v at height 0.06 and 7v/6 at 0.0775, times
        // initOtherScale.
        labObj.labRongQi.HVCount = 3;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.06f * initOtherScale;
        labObj.labRongQi.HVStep[1, 1] = 60f * float.Parse(mlType) / 60f;
        labObj.labRongQi.HVStep[2, 0] = 0.0775f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 70f * float.Parse(mlType) / 60f;
        // Two tilt rows; the second uses the same 7v/6 volume as the top of the volume table.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90f;
        labObj.labRongQi.QDStep[0, 1] = 0f;
        labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 28f;
        labObj.labRongQi.QDStep[1, 1] = 70f * float.Parse(mlType) / 60f;
        labObj.labRongQi.QDStep[1, 2] = 0f;
        // The solid offsets are symmetric: -90 pairs with +0.018 and 90 pairs with -0.018, with no
        // offset at 0.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -90f;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.018f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0f;
        labObj.labRongQi.QDSolidStep[1, 1] = 0f;
        labObj.labRongQi.QDSolidStep[2, 0] = 90f;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.018f * initOtherScale;
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0159f * initOtherScale, 0.0775f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f;
        // The tilt height limit is the rim height plus a fixed 0.05 margin.
        labObj.labRongQi.maxHeightQD = 0.0775f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.0775f * initOtherScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.01f * initOtherScale;
        // The maximum volume is the last volume row scaled by 1e-6; for example, a top value of
        // 140 gives 0.00014.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);
        // The emission and shape modules are cached and each system is stopped, so nothing plays
        // until DrawQiPao or DrawChenDian starts it.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();
        labObj.labRongQi.psChenDianTypeA = gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        // The rotation is reset to identity before Rotate, so the saved Euler angles are applied
        // absolutely rather than added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // After the transform is clamped and the links are placed, Update is called directly, so
        // contents and mass are ready before the first rendered frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    private void LateUpdate()
    {
        // Runs after every Update, so the particle systems are corrected from the final pose; the
        // chen dian system is passed mode 1 and the bubble systems mode 0.
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

    private void Update()
    {
        // The sealed flag is recomputed from scratch, and the first linked-by object whose name
        // matches a known prefix decides it. Two prefixes always seal; the others need more than
        // 0, 1 or 2 linked-by entries of their own. A matched prefix ends the scan even when its
        // count test fails. Unknown names and missing guids are skipped.
        labObj.chemContainer.isMiFeng = false;
        for (int index = 0; index < labObj.linkedBys.Count; index++)
        {
            LabObject labObject = Lab3D.FindLabObjectByGuid(labObj.linkedBys[index].linkByGuid);
            if (labObject == null)
            {
                continue;
            }
            if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36632)))
            {
                labObj.chemContainer.isMiFeng = true;
            }
            else if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36660)))
            {
                if (labObject.linkedBys.Count > 0)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
            }
            else if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36688)))
            {
                if (labObject.linkedBys.Count > 1)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
            }
            else if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(36716)))
            {
                if (labObject.linkedBys.Count > 2)
                {
                    labObj.chemContainer.isMiFeng = true;
                }
            }
            else if (labObject.name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(35522)))
            {
                labObj.chemContainer.isMiFeng = true;
            }
            else
            {
                continue;
            }
            break;
        }
        // The contents are drawn before the overflow and pour handling on the next lines, which
        // read the same labRongQi state.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);
        // Example: a Rigidbody mass of 0.05 with all_zhi_liang of 20 and all_fuli of 0.002 gives
        // 0.05 + 0.02 - 0.002 = 0.068. Objects resting on this one then add their own mass.
        labObj.mass = 0f;
        Rigidbody val = labObj.gmeObj.GetComponent<Rigidbody>();
        if (val != null)
        {
            labObj.mass = val.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy linkedBy in labObj.linkedBys)
        {
            LabObject labObject2 = Lab3D.FindLabObjectByGuid(linkedBy.linkByGuid);
            // A linked object is left out while the mouse is down and that object is on the named
            // layer, so a held object adds no weight.
            if (labObject2 != null && (Lab3D.mouseState != MouseState.MouseDown || labObject2.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812))))
            {
                labObj.mass += labObject2.mass;
            }
        }
        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }
        // While held on the named layer or while pouring, the body floats: gravity off, put to
        // sleep and stopped. Otherwise the saved physics flags return, and x and z velocity are
        // cleared so it can only fall.
        if ((gmeObjMain.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                UnityEngine.Object.Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }
        // Shadows stay on when the global option is set; otherwise they show only while the object
        // is on the named layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        // Link positions are refreshed, linked objects are moved, and this object is snapped and
        // clamped. The properties are then refreshed again because the snap and clamp may have
        // moved it.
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
        // Index 0 is the only link-by property that Awake adds.
        labObj.linkByPropertys[0].position = gmeLinkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // Every link-to property follows the root position, whatever offset it was created with.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While this object is being held, links do not move it.
        if (gmeObjMain.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Links of any type but one make the body kinematic and place it at the socket plus
            // its stored offset. The remaining type only copies the z of the linked object, and
            // only when held or when it is the single link. Later links overwrite the placement
            // set by earlier ones.
            if (linkedTo.linkType != DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if ((labObj.gmeObj.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1) && Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
            }
        }
    }
}
