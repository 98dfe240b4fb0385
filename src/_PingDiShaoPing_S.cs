/*
 * Sets up one container object in the lab scene and keeps it in step with the scene every frame.
 * Awake reads the size variant from the GameObject's name prefix and renames the object using the
 * shared Lab3D.ObjNameNO counter. It then builds a LabObjectChem with movement limits, link
 * points, a menu and a box, and adds it to Lab3D.labObjs. Start fills the labRongQi height and
 * volume tables and hands over the particle systems, so it needs mlType and the scale factors that
 * Awake sets. Update recomputes isMiFeng, menu states, drawing, mass, rigidbody mode and shadows,
 * then syncs link positions around Lab3D.UpdateLinkTos; LateUpdate corrects particle placement
 * afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class _PingDiShaoPing_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject linkToCenter;
    private GameObject linkByCenter;
    private GameObject gmeShadowCylinder;
    private GameObject gmeBody;
    private GameObject gmeTextNoraml;
    private GameObject gmePointText;
    private GameObject gmeLiquidMesh;
    /// <summary>
    /// Body x scale divided by 1.06, used for the HRStep table, HVStep row 0, daoGuanAxisMin and
    /// the menu offset; a body scale of 1.06 gives exactly 1.
    /// </summary>
    private float initMeshScale;
    /// <summary>
    /// Body x scale divided by 0.848, used for HVStep rows 1 to 7 and the talmeRelPoint,
    /// maxHeightQD and daoGuanAxis values; a body scale of 0.848 gives 1.
    /// </summary>
    private float initOtherScale;
    private GameObject gmeGasMesh;
    private GameObject gmeSolidMesh;
    private GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten slots, filled in Awake from children whose names start with solidMeshKeLi0 to
    /// solidMeshKeLi9, and passed by ref to DrawAll every frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    private GameObject gmePSQiPaoTypeA;
    private GameObject gmePSQiPaoTypeB;
    /// <summary>
    /// Public and not looked up in Awake, so it has to be assigned on the component before Start,
    /// which stops it straight away.
    /// </summary>
    public ParticleSystem psParticleSteam;
    private GameObject gmePSChenDianTypeA;
    private GameObject gmePSChenDianTypeB;
    private LabObjectChem labObj;
    /// <summary>
    /// Size variant "1" to "5", taken from the name prefix in Awake. It picks the prefab name,
    /// halfR and link ranges, and, parsed as a number in Start, it scales every volume in the
    /// HVStep and QDStep tables.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Inset from the desktop edges on x and z, so the allowed position box keeps the object's
    /// footprint on the table.
    /// </summary>
    private float halfR;

    void Awake()
    {
        gmeObjMain = this.gameObject;
        // Children are found by name start through Lab3D.GetChildGameObjectStartsWith, so the
        // prefab's child names must begin with these strings.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "body");
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeA");
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSQiPaoTypeB");

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeA");
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "PSChenDianTypeB");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkToCenter");
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LinkByCenter");

        // The name prefix "1_" to "5_" selects mlType, and the object is renamed to that digit
        // plus "_0_" plus the counter. For example, with ObjNameNO at 7, a "3_..." object becomes
        // "3_0_7" and the counter moves to 8. A name with none of these prefixes leaves mlType
        // null and the name unchanged.
        if (gmeObjMain.name.StartsWith("1_"))
        {
            mlType = "1";
            gmeObjMain.name = "1_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("2_"))
        {
            mlType = "2";
            gmeObjMain.name = "2_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("3_"))
        {
            mlType = "3";
            gmeObjMain.name = "3_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("4_"))
        {
            mlType = "4";
            gmeObjMain.name = "4_0_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("5_"))
        {
            mlType = "5";
            gmeObjMain.name = "5_0_" + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "liquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gasMesh");
        // Both scale factors are read from the body here, before any table or menu value uses
        // them; Start relies on them as well.
        initMeshScale = gmeBody.transform.localScale.x / 1.06f;
        initOtherScale = gmeBody.transform.localScale.x / 0.848f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshFenMo");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "solidMeshKeLi" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // The suffix uses ObjNameNO - 1, the number the rename just consumed, so the shown name
        // carries the same number as the object's new name.
        labObj.showName = "平底烧瓶" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        // prefabName, type and halfR follow mlType. The type is one less than the variant number,
        // and halfR grows from 0.0215 for "1" to 0.063 for "5". An unmatched mlType only logs an
        // error and leaves halfR at 0.
        string f = mlType;
        if (f == "1")
        {
            labObj.prefabName = "PingDiShaoPing_1";
            labObj.type = "0";
            halfR = 0.0215f;
        }
        else if (f == "2")
        {
            labObj.prefabName = "PingDiShaoPing_2";
            labObj.type = "1";
            halfR = 0.028f;
        }
        else if (f == "3")
        {
            labObj.prefabName = "PingDiShaoPing_3";
            labObj.type = "2";
            halfR = 0.039f;
        }
        else if (f == "4")
        {
            labObj.prefabName = "PingDiShaoPing_4";
            labObj.type = "3";
            halfR = 0.05f;
        }
        else if (f == "5")
        {
            labObj.prefabName = "PingDiShaoPing_5";
            labObj.type = "4";
            halfR = 0.063f;
        }
        else
        {
            Debug.LogError("PingDiShaoPing mlType error");
        }

        // The current transform is saved as position0, eulerAngles0 and scale0; Start writes these
        // values back to the transform.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Rigidbody settings are copied so that Update can restore them after a drag. Without a
        // Rigidbody, the flags are false and mass defaults to 1.
        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rig != null)
        {
            labObj.isRigidbody = true;
            labObj.isUseGravity = rig.useGravity;
            labObj.isKinematic = rig.isKinematic;
            labObj.mass = rig.mass;
        }
        else
        {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1f;
        }

        // The allowed position box is the desktop box shrunk by halfR on x and z only, while y
        // keeps the full desktop range. For example, with desktopMin.x at -0.5 and variant "3",
        // the lowest allowed x is -0.5 + 0.039 = -0.461.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Rotation is held on x and y and left free on z, with the minimum angles all zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // Velocity x and z are fixed, while y is limited to the interval from -10 to 0.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3(0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3(0f, 0f, 0f);

        // The single link-by point, named LinkByCenter, accepts at most one link. Its tolerance
        // box is ±0.02, ±0.03, ±0.02 for variants "1" and "2" and ±0.03, ±0.05, ±0.03 for the
        // larger ones. UpdateLinkByPropertys refreshes its position from the linkByCenter child.
        Lab3D.LinkByProperty lbPropertyCenter = new Lab3D.LinkByProperty();
        lbPropertyCenter.linkType = "0";
        lbPropertyCenter.linkNameSW = "LinkByCenter";
        lbPropertyCenter.maxLinkCount = 1;
        if (mlType == "1" || mlType == "2")
        {
            lbPropertyCenter.rangeMin.x = -0.02f;
            lbPropertyCenter.rangeMax.x = 0.02f;
            lbPropertyCenter.rangeMin.y = -0.03f;
            lbPropertyCenter.rangeMax.y = 0.03f;
            lbPropertyCenter.rangeMin.z = -0.02f;
            lbPropertyCenter.rangeMax.z = 0.02f;
        }
        else
        {
            lbPropertyCenter.rangeMin.x = -0.03f;
            lbPropertyCenter.rangeMax.x = 0.03f;
            lbPropertyCenter.rangeMin.y = -0.05f;
            lbPropertyCenter.rangeMax.y = 0.05f;
            lbPropertyCenter.rangeMin.z = -0.03f;
            lbPropertyCenter.rangeMax.z = 0.03f;
        }
        labObj.linkByPropertys.Add(lbPropertyCenter);

        // The order of the Add calls matters. UpdateLinkToPropertys treats list entries 0 and 2
        // differently from the rest by index.
        Lab3D.LinkToProperty linkToPropertySultTop = new Lab3D.LinkToProperty();
        // Type "10" is the first neck link point. Its vertical range is set equally in
        // rangeMin/rangeMax and _rangeMin/_rangeMax and depends on size: ±0.03, ±0.02, ±0.03,
        // ±0.04 and ±0.06 for variants "1" to "5".
        linkToPropertySultTop.linkType = "10";
        linkToPropertySultTop.linkNameSW = "LinkToCenter";
        linkToPropertySultTop.position = linkToCenter.transform.position;
        linkToPropertySultTop.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "1")
        {
            linkToPropertySultTop.rangeMin.y = -0.03f;
            linkToPropertySultTop.rangeMax.y = 0.03f;
            linkToPropertySultTop._rangeMin.y = -0.03f;
            linkToPropertySultTop._rangeMax.y = 0.03f;
        }
        else if (mlType == "2")
        {
            linkToPropertySultTop.rangeMin.y = -0.02f;
            linkToPropertySultTop.rangeMax.y = 0.02f;
            linkToPropertySultTop._rangeMin.y = -0.02f;
            linkToPropertySultTop._rangeMax.y = 0.02f;
        }
        else if (mlType == "3")
        {
            linkToPropertySultTop.rangeMin.y = -0.03f;
            linkToPropertySultTop.rangeMax.y = 0.03f;
            linkToPropertySultTop._rangeMin.y = -0.03f;
            linkToPropertySultTop._rangeMax.y = 0.03f;
        }
        else if (mlType == "4")
        {
            linkToPropertySultTop.rangeMin.y = -0.04f;
            linkToPropertySultTop.rangeMax.y = 0.04f;
            linkToPropertySultTop._rangeMin.y = -0.04f;
            linkToPropertySultTop._rangeMax.y = 0.04f;
        }
        else if (mlType == "5")
        {
            linkToPropertySultTop.rangeMin.y = -0.06f;
            linkToPropertySultTop.rangeMax.y = 0.06f;
            linkToPropertySultTop._rangeMin.y = -0.06f;
            linkToPropertySultTop._rangeMax.y = 0.06f;
        }
        linkToPropertySultTop.ryRevType = 1;
        linkToPropertySultTop.ry = 0f;
        labObj.linkToPropertys.Add(linkToPropertySultTop);

        // Entries "20", "60" and "70" use the LinkToBox name with x, y and z all DingDian at 0.
        // Each frame, UpdateLinkToPropertys moves their position to the object's own position.
        Lab3D.LinkToProperty linkToPropertyBoxA = new Lab3D.LinkToProperty();
        linkToPropertyBoxA.linkType = "20";
        linkToPropertyBoxA.linkNameSW = "LinkToBox";
        linkToPropertyBoxA.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxA.xRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxA.rangeMin.x = 0f;
        linkToPropertyBoxA.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxA.rangeMin.y = 0f;
        linkToPropertyBoxA.zRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxA.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToPropertyBoxA);

        // Type "30" repeats the type "10" setup with the same range for each variant, only checked
        // in a different order. It is added third, at index 2, which is the other entry that
        // UpdateLinkToPropertys ties to linkToCenter.
        Lab3D.LinkToProperty linkToPropertyCenter = new Lab3D.LinkToProperty();
        linkToPropertyCenter.linkType = "30";
        linkToPropertyCenter.linkNameSW = "LinkToCenter";
        linkToPropertyCenter.position = linkToCenter.transform.position;
        linkToPropertyCenter.yRevType = Lab3D.RevType.HuaDong;
        if (mlType == "2")
        {
            linkToPropertyCenter.rangeMin.y = -0.02f;
            linkToPropertyCenter.rangeMax.y = 0.02f;
            linkToPropertyCenter._rangeMin.y = -0.02f;
            linkToPropertyCenter._rangeMax.y = 0.02f;
        }
        else if (mlType == "3")
        {
            linkToPropertyCenter.rangeMin.y = -0.03f;
            linkToPropertyCenter.rangeMax.y = 0.03f;
            linkToPropertyCenter._rangeMin.y = -0.03f;
            linkToPropertyCenter._rangeMax.y = 0.03f;
        }
        else if (mlType == "4")
        {
            linkToPropertyCenter.rangeMin.y = -0.04f;
            linkToPropertyCenter.rangeMax.y = 0.04f;
            linkToPropertyCenter._rangeMin.y = -0.04f;
            linkToPropertyCenter._rangeMax.y = 0.04f;
        }
        else if (mlType == "5")
        {
            linkToPropertyCenter.rangeMin.y = -0.06f;
            linkToPropertyCenter.rangeMax.y = 0.06f;
            linkToPropertyCenter._rangeMin.y = -0.06f;
            linkToPropertyCenter._rangeMax.y = 0.06f;
        }
        else if (mlType == "1")
        {
            linkToPropertyCenter.rangeMin.y = -0.03f;
            linkToPropertyCenter.rangeMax.y = 0.03f;
            linkToPropertyCenter._rangeMin.y = -0.03f;
            linkToPropertyCenter._rangeMax.y = 0.03f;
        }
        linkToPropertyCenter.ryRevType = 1;
        linkToPropertyCenter.ry = 0f;
        labObj.linkToPropertys.Add(linkToPropertyCenter);

        // Type "40" sets only y as DingDian, with an ry of 0.02 for variant "2" and 0.01 for every
        // other variant.
        Lab3D.LinkToProperty linkToPropertyBoxB = new Lab3D.LinkToProperty();
        linkToPropertyBoxB.linkType = "40";
        linkToPropertyBoxB.linkNameSW = "LinkToBox";
        linkToPropertyBoxB.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxB.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxB.ryRevType = 1;
        linkToPropertyBoxB.rangeMin.y = 0f;
        if (mlType == "2")
        {
            linkToPropertyBoxB.ry = 0.02f;
        }
        else
        {
            linkToPropertyBoxB.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(linkToPropertyBoxB);

        // Types "50" and "80" set only the y axis as DingDian at 0.
        Lab3D.LinkToProperty linkToPropertyBoxC = new Lab3D.LinkToProperty();
        linkToPropertyBoxC.linkType = "50";
        linkToPropertyBoxC.linkNameSW = "LinkToBox";
        linkToPropertyBoxC.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxC.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxC.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToPropertyBoxC);

        Lab3D.LinkToProperty linkToPropertyBoxD = new Lab3D.LinkToProperty();
        linkToPropertyBoxD.linkType = "60";
        linkToPropertyBoxD.linkNameSW = "LinkToBox";
        linkToPropertyBoxD.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxD.xRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxD.rangeMin.x = 0f;
        linkToPropertyBoxD.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxD.rangeMin.y = 0f;
        linkToPropertyBoxD.zRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxD.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToPropertyBoxD);

        Lab3D.LinkToProperty linkToPropertyBoxE = new Lab3D.LinkToProperty();
        linkToPropertyBoxE.linkType = "70";
        linkToPropertyBoxE.linkNameSW = "LinkToBox";
        linkToPropertyBoxE.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxE.xRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxE.rangeMin.x = 0f;
        linkToPropertyBoxE.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxE.rangeMin.y = 0f;
        linkToPropertyBoxE.zRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxE.rangeMin.z = 0f;
        labObj.linkToPropertys.Add(linkToPropertyBoxE);

        Lab3D.LinkToProperty linkToPropertyBoxF = new Lab3D.LinkToProperty();
        linkToPropertyBoxF.linkType = "80";
        linkToPropertyBoxF.linkNameSW = "LinkToBox";
        linkToPropertyBoxF.position = new Vector3(0f, 0f, 0f);
        linkToPropertyBoxF.yRevType = Lab3D.RevType.DingDian;
        linkToPropertyBoxF.rangeMin.y = 0f;
        labObj.linkToPropertys.Add(linkToPropertyBoxF);

        // Called after all eight link-to entries exist, with the same LinkToBox name that the box
        // entries use.
        Lab3D.AddTCBoxA(labObj, "LinkToBox");

        // Seven menu entries: the first two start as MENU_STATE_ENABLE and the rest as 2. When
        // isMenuAutoControl is on, Update may later change entries 0 and 1. The menu offset scales
        // with initMeshScale, giving 30 on x and y when the body scale is 1.06.
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30f * initMeshScale, 30f * initMeshScale, 0f);
        labObj.labMenu.iCount = 7;
        labObj.labMenu.strMenu = new string[7];
        labObj.labMenu.iMenuState = new int[7];
        labObj.labMenu.strMenu[0] = "查看";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "菜单2";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "菜单3";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "菜单4";
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = "菜单5";
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = "菜单6";
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = "菜单7";
        labObj.labMenu.iMenuState[6] = 2;
        labObj.settingDialogName = "PDSP_SettingDialog";

        // Registration comes last, so the LabObjectChem joins Lab3D.labObjs only after its limits,
        // links and menu are filled in.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Start runs after this object's Awake, so labObj, mlType and both scale factors already
        // exist here.
        psParticleSteam.Stop();

        labObj.labRongQi.HRCount = 25;
        labObj.labRongQi.degStep = 3f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        // HRStep rows come from a circle of radius 0.0619 * initMeshScale. Column 0 is radius -
        // radius·cos(angle) - 0.0067 * initMeshScale, and column 1 is radius·sin(angle). The angle
        // starts at 0.57595867 and grows by 0.104719765 per row, and the loop stops once it passes
        // 2.82. That happens after row 21 (0.576 + 22 × 0.1047 ≈ 2.88), so rows 0 to 21 are arc
        // points.
        float radius = 0.0619f * initMeshScale;
        float radian = 0.57595867f;
        for (int j = 0; j < 30; j++)
        {
            labObj.labRongQi.HRStep[j, 0] = radius - radius * Mathf.Cos(radian) - 0.0067f * initMeshScale;
            labObj.labRongQi.HRStep[j, 1] = radius * Mathf.Sin(radian);
            radian += 0.104719765f;
            if (radian > 2.82)
                break;
        }
        // Rows 22 to 24 are not reached by the loop and get fixed values scaled by initMeshScale,
        // ending with 0.22788 and 0.016.
        labObj.labRongQi.HRStep[22, 0] = 0.1159f * initMeshScale;
        labObj.labRongQi.HRStep[22, 1] = 0.0173f * initMeshScale;
        labObj.labRongQi.HRStep[23, 0] = 0.118f * initMeshScale;
        labObj.labRongQi.HRStep[23, 1] = 0.016f * initMeshScale;
        labObj.labRongQi.HRStep[24, 0] = 0.22788f * initMeshScale;
        labObj.labRongQi.HRStep[24, 1] = 0.016f * initMeshScale;

        // Called only after all 25 HRStep rows are filled.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // HVStep pairs a height in column 0 with a volume in column 1 that scales with the
        // variant. Row k's volume is 0, 100, 200, 250, 300, 400, 500 or 600, times mlType / 500;
        // for variant "2", the last row is 600 × 2 / 500 = 2.4. Row 0 scales by initMeshScale, and
        // rows 1 to 7 by initOtherScale.
        labObj.labRongQi.HVCount = 8;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        for (int i = 0; i < labObj.labRongQi.HVCount; i++)
        {
            switch (i)
            {
                case 0:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.0014f * (initMeshScale);
                        labObj.labRongQi.HVStep[i, 1] = 0f;
                        break;
                    }
                case 1:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.02f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 100f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 2:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.033f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 200f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 3:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.0441f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 250f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 4:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.0556f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 300f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 5:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.0686f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 400f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 6:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.0933f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 500f * float.Parse(mlType) / 500f;
                        break;
                    }
                case 7:
                    {
                        labObj.labRongQi.HVStep[i, 0] = 0.182f * (initOtherScale);
                        labObj.labRongQi.HVStep[i, 1] = 600f * float.Parse(mlType) / 500f;
                        break;
                    }
            }
        }

        // QDStep has seven rows. Column 0 falls from 105 to 30, column 1 uses the same mlType /
        // 500 volume scaling as HVStep (0 for row 0, then 100 to 600), and column 2 is always 0.
        labObj.labRongQi.QDCount = 7;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        for (int i = 0; i < labObj.labRongQi.QDCount; i++)
        {
            switch (i)
            {
                case 0:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 105;
                        labObj.labRongQi.QDStep[i, 1] = 0;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 1:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 98;
                        labObj.labRongQi.QDStep[i, 1] = 100f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 2:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 90;
                        labObj.labRongQi.QDStep[i, 1] = 200f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 3:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 83;
                        labObj.labRongQi.QDStep[i, 1] = 300f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 4:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 78;
                        labObj.labRongQi.QDStep[i, 1] = 400f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 5:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 73;
                        labObj.labRongQi.QDStep[i, 1] = 500f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
                case 6:
                    {
                        labObj.labRongQi.QDStep[i, 0] = 30;
                        labObj.labRongQi.QDStep[i, 1] = 600f * float.Parse(mlType) / 500f;
                        labObj.labRongQi.QDStep[i, 2] = 0;
                        break;
                    }
            }
        }

        // QDSolidStep has three rows, with column 0 at -105, 0 and 105 and column 1 always 0.
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            switch (i)
            {
                case 0:
                    {
                        labObj.labRongQi.QDSolidStep[i, 0] = -105;
                        labObj.labRongQi.QDSolidStep[i, 1] = 0;
                        break;
                    }
                case 1:
                    {
                        labObj.labRongQi.QDSolidStep[i, 0] = 0;
                        labObj.labRongQi.QDSolidStep[i, 1] = 0;
                        break;
                    }
                case 2:
                    {
                        labObj.labRongQi.QDSolidStep[i, 0] = 105;
                        labObj.labRongQi.QDSolidStep[i, 1] = 0;
                        break;
                    }
            }
        }

        // talmeRelPoint, maxHeightQD and daoGuanAxisMax share the height 0.1823 * initOtherScale.
        // maxHeightQD adds a fixed 0.05 that does not scale.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0138f * initOtherScale, 0.1823f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f;
        labObj.labRongQi.maxHeightQD = 0.1823f * initOtherScale + 0.05f;
        labObj.labRongQi.daoGuanAxisMin = new Vector3(0f, 0.002f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0f, 0.1823f * initOtherScale, 0f);
        labObj.labRongQi.daoGuanAxisR = 0.009f * initOtherScale;
        // Capacity is the last HVStep volume times 1e-06, so HVStep must be filled before this
        // line. Variant "1" gives 600 × 1 / 500 = 1.2, so the capacity is 1.2e-06.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-06f;

        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3(0f, 0.05f, 0f);

        // For each particle system, the emission and shape modules are cached into labRongQi, and
        // the system is stopped at start.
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

        labObj.labRongQi.psChenDianTypeB = gmePSChenDianTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeB = labObj.labRongQi.psChenDianTypeB.emission;
        labObj.labRongQi.shapeChenDianTypeB = labObj.labRongQi.psChenDianTypeB.shape;
        labObj.labRongQi.psChenDianTypeB.Stop();

        // Restores the transform saved in Awake. Rotation is reset to identity before Rotate, so
        // eulerAngles0 is applied from zero instead of being added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // The copied gravity and kinematic flags are reapplied only when Awake found a Rigidbody.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps and syncs link points once, then calls Update directly so that its drawing and
        // mass steps already run during Start.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so PSXiuZheng sees this object's final
    /// position. The two bubble systems pass 0 as the last argument, and ChenDian type A passes 1.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
    }

    /// <summary>
    /// Order matters here: clamp first, then recompute isMiFeng before it is used for the menu and
    /// steam, draw, then compute mass and rigidbody mode, and sync links last.
    /// </summary>
    void Update()
    {
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // isMiFeng is cleared every frame and set again only by the loop below, so it never
        // carries over from an earlier frame.
        labObj.chemContainer.isMiFeng = false;

        // Only a linked-by object within 0.001 of the linkByCenter child counts. LinkObjA_ sets
        // isMiFeng at once, while LinkObjB_, LinkObjC_ and LinkObjD_ need more than 0, 1 or 2
        // linked-bys of their own. The loop stops at the first object with one of these prefixes
        // even when that object does not set the flag; an object at the point with any other name
        // is passed over.
        for (int i = 0; i < labObj.linkedBys.Count; i++)
        {
            LabObject lbyObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            if (Vector3.Distance(lbyObj.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
            {
                if (lbyObj.name.StartsWith("LinkObjA_"))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lbyObj.name.StartsWith("LinkObjB_"))
                {
                    if (lbyObj.linkedBys.Count > 0)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lbyObj.name.StartsWith("LinkObjC_"))
                {
                    if (lbyObj.linkedBys.Count > 1)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (lbyObj.name.StartsWith("LinkObjD_"))
                {
                    if (lbyObj.linkedBys.Count > 2)
                        labObj.chemContainer.isMiFeng = true;
                    break;
                }
            }
        }

        // Only entries not in the Hide state are touched. Entry 0 is reset to MENU_STATE_ENABLE
        // and then set to 0 if isMiFeng, isTalmeRel or isDaoZhi holds, or if anything is linked
        // by.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.labRongQi.isDaoZhi)
                    labObj.labMenu.iMenuState[0] = 0;
                if (labObj.linkedBys.Count > 0)
                    labObj.labMenu.iMenuState[0] = 0;
            }
            // Entry 1 stays MENU_STATE_ENABLE only while isDaoZhi or isTalmeRel is true; otherwise
            // it is set to 0.
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                    labObj.labMenu.iMenuState[1] = 0;
            }
        }

        // Drawing uses this frame's isMiFeng. When the flag is set, the steam system is stopped
        // instead of being drawn.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }
        labObj.labRongQi.DealTalmeRel(labObj, 0f);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt from scratch each frame: Rigidbody mass, plus all_zhi_liang * 0.001,
        // minus all_fuli, plus the mass of each linked-by object. For example, a 0.2 Rigidbody
        // with all_zhi_liang 150 and all_fuli 0.01 gives a base of 0.2 + 0.15 - 0.01 = 0.34.
        labObj.mass = 0f;
        Rigidbody rig = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rig != null)
        {
            labObj.mass = rig.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach (Lab3D.LinkedBy item in labObj.linkedBys)
        {
            LabObject lbyObj = Lab3D.FindLabObjectByGuid(item.linkByGuid);
            // While the mouse is down, linked-by objects on the solid layer are left out of the
            // sum.
            if (Lab3D.mouseState == MouseState.MouseDown && lbyObj.gmeObj.layer == LayerMask.NameToLayer("solid"))
            {
                continue;
            }
            labObj.mass += lbyObj.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }//动态更新名称文本

        // While this object is dragged on the solid layer, or while isTalmeRel is set, physics is
        // paused: gravity is off, the body is non-kinematic, asleep and at zero velocity.
        // Otherwise, the flags copied in Awake are restored, the body is woken, and only its
        // vertical velocity is kept.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("solid") && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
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
                Destroy(gmeTextNoraml);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Shadows are on when Lab3D.isAlwaysShowShadow is set or the object is on the solid layer,
        // and off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("solid"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        // Link positions are synced before Lab3D.UpdateLinkTos and UpdateTransFormForLink move the
        // object. They are then clamped and synced again, so the stored points match where the
        // object ends up this frame.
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
        // Awake adds only one link-by entry, and it follows the world position of the linkByCenter
        // child.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        // The index follows the Add order in Awake, so index 0 is type "10" and index 2 is type
        // "30", the two entries named LinkToCenter.
        int i = 0;
        foreach (Lab3D.LinkToProperty ltProperty in labObj.linkToPropertys)
        {
            // Entries 0 and 2 follow the neck point. Every other entry uses the object's own
            // position.
            if (i == 0 || i == 2)
            {
                ltProperty.position = linkToCenter.transform.position;
            }
            else
            {
                ltProperty.position = labObj.gmeObj.transform.position;
            }
            i++;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Does nothing while the object is dragged on the solid layer, so the drag wins over any
        // link.
        if (gmeObjMain.layer == LayerMask.NameToLayer("solid") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link other than type "90" makes the body kinematic and places it at the linker's
            // point plus relativePosition. For types "10" and "30", linkToCenter's local offset is
            // subtracted so that child, not the origin, lands on the point. For example, a point
            // at (0, 1, 0) with zero relativePosition and an offset of (0, 0.1, 0) puts the origin
            // at (0, 0.9, 0).
            if (linkedTo.linkType != "90")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                if (linkedTo.linkToProperty.linkType == "10" || linkedTo.linkToProperty.linkType == "30")
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition - linkToCenter.transform.localPosition;
                }
                else
                {
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("solid") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
            }
        }
    }
}
