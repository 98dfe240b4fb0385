/*
 * Registers one chemistry container instrument in the lab scene and then runs it every frame.
 * Awake reads the object's name prefix to pick a capacity type, renames the object from the shared
 * Lab3D.ObjNameNO counter, and builds a LabObjectChem with its movement limits, link points and
 * menu before adding it to Lab3D.labObjs. Start fills the labRongQi shape and volume tables,
 * scaled by the body's size, then stops every particle system and runs one Update. Each Update
 * decides whether the mouth is sealed, sets menu states, draws the contents and effects, and
 * recomputes mass. It then switches physics between dragged and free states, aligns to linked
 * instruments, and clamps position twice so the link points end at the final position.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

public class ZhuiXingPing_Chem : MonoBehaviour
{
    //===============================================================
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeTextNoraml;
    GameObject gmePointText;
    GameObject linkByCenter;
    GameObject gmeLiquidMesh;          
    /// <summary>
    /// Both factors are the body's local x scale divided by a fixed constant, so every height and
    /// radius in Start's tables follows the prefab's size. A body whose x scale equals the constant
    /// gives a factor of exactly 1.
    /// </summary>
    float initMeshScale;
    float initOtherScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;                         
    GameObject gmeSolidMeshFenMo;            
    /// <summary>
    /// Ten slots, filled in Awake from one shared name prefix followed by a digit from 0 to 9, and
    /// passed by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi;                  
    GameObject gmePSQiPaoTypeA;                    
    GameObject gmePSQiPaoTypeB;
    public ParticleSystem psParticleSteam;
    GameObject gmePSChenDianTypeA;                
    GameObject gmePSChenDianTypeB;      
    LabObjectChem labObj;                  
    /// <summary>
    /// Set in Awake from the object's name prefix. Start passes it to float.Parse many times, so it
    /// must hold a numeric string.
    /// </summary>
    string mlType;        
    /// <summary>
    /// Distance by which the desktop position limits are pulled in on x and z. It is chosen per
    /// type in Awake.
    /// </summary>
    float halfR;
    //===============================================================
    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.LinkByProperty linkByProperty;//linkBy属性几何
        Lab3D.LinkToProperty linkToProperty;//linkTo属性几何

        int i;
        string str;

        gmeObjMain = this.gameObject;
        // Each child is found by its name prefix through GetChildGameObjectStartsWith, so child
        // names in the prefab must keep these prefixes.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(53218));
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, KX0HrYNeb(31716));
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, KX0HrYNeb(31756));

        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith(this.gameObject, KX0HrYNeb(31796));
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith(this.gameObject, KX0HrYNeb(31842));
        gmePointText = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(35554));
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(39114));

        //计数器
        if (gmeObjMain.name.StartsWith(KX0HrYNeb(58800)))
        {
            // The first prefix that matches picks mlType and renames the object with the shared
            // counter. For example, if ObjNameNO is 5, the name ends in 5 and the counter becomes
            // 6. If no prefix matches, mlType stays null and the name is kept.
            mlType = KX0HrYNeb(40562);
            gmeObjMain.name = KX0HrYNeb(58840) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(58880)))
        {
            mlType = KX0HrYNeb(48522);
            gmeObjMain.name = KX0HrYNeb(58920) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(58960)))
        {
            mlType = KX0HrYNeb(35336);
            gmeObjMain.name = KX0HrYNeb(59000) + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith(KX0HrYNeb(59040)))
        {
            mlType = KX0HrYNeb(35882);
            gmeObjMain.name = KX0HrYNeb(59080) + Lab3D.ObjNameNO++;
        }

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(31940));
        //获得Body的缩放比例
        initMeshScale = gmeBody.transform.localScale.x / 2.751778f;
        // Both factors must be set here, before Start multiplies every table entry by them.
        initOtherScale = gmeBody.transform.localScale.x / 4.70577f;
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(31980));
        gmeSolidMeshKeLi = new GameObject[10];
        for (i = 0; i < 10; i++)
        {
            // The digit i is appended to the prefix, so the children are looked up as prefix0
            // through prefix9.
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, KX0HrYNeb(32012) + i);
        }

        //创建实验仪器几何
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // ObjNameNO − 1 is the number the rename above just used, so the show name and the object
        // name share it. This holds only when a prefix matched.
        labObj.showName = KX0HrYNeb(59206) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        str = mlType;
        // The same type strings as in the rename choose prefab name, type and halfR. halfR grows
        // from 0.03 to 0.05 across the four types.
        if (str == KX0HrYNeb(40562))
        {
            labObj.prefabName = KX0HrYNeb(59216);
            labObj.type = KX0HrYNeb(24112);
            halfR = 0.03f;
        }
        else if (str == KX0HrYNeb(48522))
        {
            labObj.prefabName = KX0HrYNeb(59306);
            labObj.type = KX0HrYNeb(24150);
            halfR = 0.034f;
        }
        else if (str == KX0HrYNeb(35336))
        {
            labObj.prefabName = KX0HrYNeb(59396);
            labObj.type = KX0HrYNeb(24188);
            halfR = 0.04f;
        }
        else if (str == KX0HrYNeb(35882))
        {
            labObj.prefabName = KX0HrYNeb(59486);
            labObj.type = KX0HrYNeb(59040);
            halfR = 0.05f;
        }
        else
        {
            // When no type matches, halfR stays 0 and the desktop limits below are not pulled in.
            Debug.LogError(KX0HrYNeb(59700));
        }

        // This transform is captured here and written back in Start.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // The root object must carry a Rigidbody at this point, because its mass is read straight
        // away.
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The box is shrunk by halfR on x and z only. For example, a desktop x range of −0.5 to
        // 0.5 with halfR 0.03 becomes −0.47 to 0.47, while y keeps the full range.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + halfR, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + halfR);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - halfR, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - halfR);
        // Tilt on x and y is fixed and z is left free, so the container cannot be tipped sideways
        // by the limit code.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //链接By到本仪器的几何
        linkByProperty = new Lab3D.LinkByProperty();
        // This is the single linkBy point. It accepts at most one link within ±0.03 on x and z and
        // ±0.05 on y, and UpdateLinkByPropertys moves it to linkByCenter every frame.
        linkByProperty.linkType = KX0HrYNeb(23694);
        linkByProperty.linkNameSW = KX0HrYNeb(39114);
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.03f;
        linkByProperty.rangeMax.x = 0.03f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.05f;
        linkByProperty.rangeMin.z = -0.03f;
        linkByProperty.rangeMax.z = 0.03f;
        labObj.linkByPropertys.Add(linkByProperty);

        // Seven linkTo entries follow, all sharing one linkNameSW. Their zero positions are
        // replaced each frame by UpdateLinkToPropertys.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(19648);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(19002);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;
        linkToProperty.rangeMin.y = 0;
        // Only this entry's ry depends on type: 0.02 for the first type string and 0.01 for the
        // other three.
        if (mlType == KX0HrYNeb(40562))
        {
            linkToProperty.ry = 0.02f;
        }
        else
        {
            linkToProperty.ry = 0.01f;
        }
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(19610);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(20812);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(20844);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(20206);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = KX0HrYNeb(19632);
        linkToProperty.linkNameSW = KX0HrYNeb(31082);
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        // This call takes the same name string that every linkTo entry above uses.
        Lab3D.AddTCBoxA(labObj, KX0HrYNeb(31082));

        labObj.isMenuEnable = true;
        //菜单参数列表
        labObj.labMenu = new LabMenu();
        // The menu anchor scales with the body, so 30 becomes 30 × initMeshScale on x and y.
        labObj.labMenu.menuPosition = new Vector3(30 * initMeshScale, 30 * initMeshScale, 0);
        // strMenu and iMenuState are both sized from iCount, so valid indices are 0 to 7. Items 0
        // and 1 are recomputed by Update when auto control is on.
        labObj.labMenu.iCount = 8;
        labObj.labMenu.strMenu = new string[labObj.labMenu.iCount];
        labObj.labMenu.iMenuState = new int[labObj.labMenu.iCount];
        labObj.labMenu.strMenu[0] = KX0HrYNeb(32156);
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = KX0HrYNeb(32264);
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = KX0HrYNeb(32374);
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[3] = 2;
        labObj.labMenu.strMenu[4] = KX0HrYNeb(32584);
        labObj.labMenu.iMenuState[4] = 2;
        labObj.labMenu.strMenu[5] = KX0HrYNeb(21320);
        labObj.labMenu.iMenuState[5] = 2;
        labObj.labMenu.strMenu[6] = KX0HrYNeb(50540);
        labObj.labMenu.iMenuState[6] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[7] = KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[7] = 2;

        labObj.settingDialogName = KX0HrYNeb(32692);

        // Registration comes last, so the shared list only ever receives a fully filled object.
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // psParticleSteam is a public field, set from outside this code. It stays stopped until
        // Update hands it to DrawZhengQi.
        psParticleSteam.Stop();

        // HRCount must equal the number of rows filled below, because the array is sized from it.
        labObj.labRongQi.HRCount = 9;
        labObj.labRongQi.degStep = 3;

        // Nine rows of two values, all scaled by initMeshScale. The table must be complete before
        // CreatInitMesh reads it.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HRStep[0, 1] = 0.0241f * initMeshScale;
        labObj.labRongQi.HRStep[1, 0] = 0.004f * initMeshScale;
        labObj.labRongQi.HRStep[1, 1] = 0.0272f * initMeshScale;
        labObj.labRongQi.HRStep[2, 0] = 0.006f * initMeshScale;
        labObj.labRongQi.HRStep[2, 1] = 0.0286f * initMeshScale;
        labObj.labRongQi.HRStep[3, 0] = 0.008f * initMeshScale;
        labObj.labRongQi.HRStep[3, 1] = 0.0298f * initMeshScale;
        labObj.labRongQi.HRStep[4, 0] = 0.01f * initMeshScale;
        labObj.labRongQi.HRStep[4, 1] = 0.0305f * initMeshScale;
        labObj.labRongQi.HRStep[5, 0] = 0.012f * initMeshScale;
        labObj.labRongQi.HRStep[5, 1] = 0.0308f * initMeshScale;
        labObj.labRongQi.HRStep[6, 0] = 0.0783f * initMeshScale;
        labObj.labRongQi.HRStep[6, 1] = 0.011f * initMeshScale;
        labObj.labRongQi.HRStep[7, 0] = 0.095f * initMeshScale;
        labObj.labRongQi.HRStep[7, 1] = 0.011f * initMeshScale;
        labObj.labRongQi.HRStep[8, 0] = 0.1005f * initMeshScale;
        labObj.labRongQi.HRStep[8, 1] = 0.0125f * initMeshScale;

        // The initial mesh is built once here from HRStep. Changing HRStep later has no effect
        // unless this is called again.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 10;
        // In column 0, row 0 uses initMeshScale and the other rows use initOtherScale. Column 1 is
        // a number times mlType/500. For example, mlType "1000" gives 200 in row 1, 1000 in row 8
        // and 1160 in row 9.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.0203f * initOtherScale;
        labObj.labRongQi.HVStep[1, 1] = 100 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[2, 0] = 0.0372f * initOtherScale;
        labObj.labRongQi.HVStep[2, 1] = 200 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[3, 0] = 0.0474f * initOtherScale;
        labObj.labRongQi.HVStep[3, 1] = 250 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[4, 0] = 0.0603f * initOtherScale;
        labObj.labRongQi.HVStep[4, 1] = 300 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[5, 0] = 0.0732f * initOtherScale;
        labObj.labRongQi.HVStep[5, 1] = 350 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[6, 0] = 0.0889f * initOtherScale;
        labObj.labRongQi.HVStep[6, 1] = 400 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[7, 0] = 0.1041f * initOtherScale;
        labObj.labRongQi.HVStep[7, 1] = 450 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[8, 0] = 0.1232f * initOtherScale;
        labObj.labRongQi.HVStep[8, 1] = 500 * float.Parse(mlType) / 500;
        labObj.labRongQi.HVStep[9, 0] = 0.172f * initOtherScale;
        labObj.labRongQi.HVStep[9, 1] = 580 * float.Parse(mlType) / 500;

        labObj.labRongQi.QDCount = 7;
        // Seven rows of three. Column 0 falls from 105 to 30, column 1 uses the same mlType/500
        // scaling as HVStep, and column 2 is always 0.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 105;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 92;
        labObj.labRongQi.QDStep[1, 1] = 100 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 83.43069f;
        labObj.labRongQi.QDStep[2, 1] = 200 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 76.8317f;
        labObj.labRongQi.QDStep[3, 1] = 300 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70.9f;
        labObj.labRongQi.QDStep[4, 1] = 400 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 61;
        labObj.labRongQi.QDStep[5, 1] = 500 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[5, 2] = 0;
        labObj.labRongQi.QDStep[6, 0] = 30;
        labObj.labRongQi.QDStep[6, 1] = 580 * float.Parse(mlType) / 500;
        labObj.labRongQi.QDStep[6, 2] = 0;

        labObj.labRongQi.QDSolidCount = 3;
        // This table is symmetric about row 1: ±105 in column 0 paired with ∓0.04 × initOtherScale
        // in column 1.
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0] = -105;
        labObj.labRongQi.QDSolidStep[0, 1] = 0.04f * initOtherScale;
        labObj.labRongQi.QDSolidStep[1, 0] = 0;
        labObj.labRongQi.QDSolidStep[1, 1] = 0;
        labObj.labRongQi.QDSolidStep[2, 0] = 105;
        labObj.labRongQi.QDSolidStep[2, 1] = -0.04f * initOtherScale;

        labObj.labRongQi.talmeRelPoint = new Vector2(-0.0218f * initOtherScale, 0.1715f * initOtherScale);
        labObj.labRongQi.yBottomQD = 0.002f * initMeshScale;

        // This equals the last HVStep height, 0.172 × initOtherScale, plus 0.05.
        labObj.labRongQi.maxHeightQD = 0.172f * initOtherScale + 0.05f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3(0, 0.002f * initMeshScale, 0);
        labObj.labRongQi.daoGuanAxisMax = new Vector3(0, 0.1719f * initOtherScale, 0);
        labObj.labRongQi.daoGuanAxisR = 0.016f * initOtherScale;

        // It reads the last HVStep row, so HVStep must be filled first. With mlType "1000", 1160 ×
        // 0.000001 gives 0.00116.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        // Called after fMaxV is set, so any use it makes of the container sees the final capacity.
        LabRongQi.initGasDX(labObj.chemContainer);

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.005f, 0);
        labObj.labRongQi.psChenDianTypeAPosition =new Vector3(0,0.05f, 0);

        // The emission and shape modules of each particle system are cached on labRongQi, and each
        // system is then stopped so nothing plays until the draw calls start it.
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

        // The transform captured in Awake is written back. Rotation is reset to identity before
        // Rotate so that eulerAngles0 is applied from zero and not added to the current rotation.
        this.labObj.gmeObj.transform.position = labObj.position0;
        this.labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // These start values are later swapped by Update's drag branch and restored by its free
        // branch.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //让本对象以定位
        Lab3D.FixPosition(labObj);
        // Clamping happens before the link points are synced, so they start from a position inside
        // the limits.
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // One Update runs here, so menu states, drawing and mass are ready before the first
        // frame's own Update.
        Update();
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        int i;
        LabObject otherLabObj;
        Rigidbody rigidbody;

        // The object is clamped at the start of the frame and again at the end, after linking may
        // have moved it.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // The sealed flag is cleared each frame and set again only by the loop below.
        labObj.chemContainer.isMiFeng = false;
        for (i = 0; i < labObj.linkedBys.Count; i++)
        {
            otherLabObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
            // Only an object whose position lies within 0.001 of linkByCenter counts as sitting on
            // the mouth.
            if (Vector3.Distance(otherLabObj.gmeObj.transform.position, linkByCenter.transform.position) < 0.001)
            {
                // The first matching prefix decides and the loop breaks. This prefix seals
                // outright, and each of the next three seals only if the attached object is itself
                // linked by more than 0, 1 or 2 objects.
                if (otherLabObj.name.StartsWith(KX0HrYNeb(36632)))
                {
                    labObj.chemContainer.isMiFeng = true;
                    break;
                }
                if (otherLabObj.name.StartsWith(KX0HrYNeb(36660)))
                {
                    if (otherLabObj.linkedBys.Count > 0)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
                if (otherLabObj.name.StartsWith(KX0HrYNeb(36688)))
                {
                    if (otherLabObj.linkedBys.Count > 1)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
                if (otherLabObj.name.StartsWith(KX0HrYNeb(36716)))
                {
                    if (otherLabObj.linkedBys.Count > 2)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
            }
        }

        // The menu is only rewritten when auto control is on. Items set to the Hide state are left
        // untouched.
        if (labObj.isMenuEnable && labObj.isMenuAutoControl)
        {
            if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
            {
                // Item 0 starts enabled and is set to 0 if the container is sealed, in the
                // talmeRel state, in the daoZhi state, or has anything linked to it.
                labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                if (labObj.chemContainer.isMiFeng)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                //清倒
                if (labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                //倒置
                if (labObj.labRongQi.isDaoZhi)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
                if (labObj.linkedBys.Count > 0)
                {
                    labObj.labMenu.iMenuState[0] = 0;
                }
            }
            if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
            {
                labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                // Item 1 stays enabled only while daoZhi or talmeRel is set; otherwise it is set
                // to 0.
                if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                {
                    labObj.labMenu.iMenuState[1] = 0;
                }
            }
        }

        // The liquid, gas, solid, bubble and precipitate drawing all run before DealTalmeRel and
        // DealYiChu, so those two calls act on state already drawn this frame.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeB);

        // The steam effect is forced off while the container is sealed. Otherwise DrawZhengQi
        // controls it.
        if (labObj.chemContainer.isMiFeng)
        {
            psParticleSteam.Stop();
        }
        else
        {
            labObj.labRongQi.DrawZhengQi(psParticleSteam);
        }

        labObj.labRongQi.DealTalmeRel(labObj, 0);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is rebuilt every frame from the Rigidbody, the contents and any linked objects. For
        // example, a body mass of 0.2 with all_zhi_liang 100 and all_fuli 0 gives 0.2 + 0.1 = 0.3.
        labObj.mass = 0;
        rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;

        foreach (Lab3D.LinkedBy iLinkedBy in labObj.linkedBys)
        {
            otherLabObj = Lab3D.FindLabObjectByGuid(iLinkedBy.linkByGuid);

            // A linked object on the named layer is left out while the mouse button is down, so an
            // object being dragged adds no mass.
            if (Lab3D.mouseState == MouseState.MouseDown && otherLabObj.gmeObj.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)))
            {
                continue;
            }
            labObj.mass += otherLabObj.mass;
        }

        if (gmeTextNoraml != null)
        {
            gmeTextNoraml.transform.position = Camera.main.WorldToScreenPoint(gmePointText.transform.position);
        }

        // While this object is dragged, or while talmeRel is set, gravity is turned off, the body
        // sleeps and its velocity is zeroed.
        if ((gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) || labObj.labRongQi.isTalmeRel)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            }
            if (!Lab3D.isMouseCtrlButton && gmeTextNoraml != null)
            {
                UnityEngine.Object.Destroy(gmeTextNoraml);
            }
        }
        else
        {
            // Otherwise the start settings come back, the body wakes, and horizontal velocity is
            // dropped while the vertical part is kept.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The body casts shadows when the global switch is on or while the object is on the named
        // layer, and casts none otherwise.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The link points are synced, linked instruments are updated and this object is aligned to
        // them. Clamping and syncing then run again so the link points match the final clamped
        // position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //更新相连仪器的更新                               
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    /// <summary>
    /// LateUpdate runs after every Update in the frame, so each particle system is corrected
    /// against the final transform. The last argument is 0 for both bubble systems, 1 for
    /// precipitate A and 2 for precipitate B.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeB, labObj, gmePSChenDianTypeB.transform.localPosition, 2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the only linkBy entry Awake adds.
        labObj.linkByPropertys[0].position = this.linkByCenter.transform.position;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        //位置同步
        foreach (Lab3D.LinkToProperty iLinkToProperty in this.labObj.linkToPropertys)
        {
            // Every linkTo entry takes the root position, whatever its type.
            iLinkToProperty.position = this.labObj.gmeObj.transform.position;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Nothing is aligned while this object is being dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer(KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo iLinkedTo in labObj.linkedTos)
        {
            // For any link type other than this one, the body becomes kinematic and snaps to the
            // partner's linkBy position plus the stored offset.
            if (iLinkedTo.linkType != KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = iLinkedTo.linkByProperty.position + iLinkedTo.relativePosition;
                continue;
            }

            // For that one type, alignment happens only when the object is on the named layer or
            // has exactly one linkedTo. Only z is copied from the partner, and x and y are kept.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
                continue;

            if (Lab3D.FindLabObjectByGuid(iLinkedTo.guid) == null)
                continue;

            GameObject tmpObj = Lab3D.FindLabObjectByGuid(iLinkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpObj.transform.position.z);
        }
    }
}
