/*
 * Sets up and runs a funnel that acts as a chemistry container: it registers itself with Lab3D,
 * links to other lab objects, and emits bubbles into a liquid-filled container it is placed in.
 * Awake builds the LabObjectChem record with movement limits, link points and a menu, and Start
 * fills its labRongQi shape and volume tables and resets its transform. Each frame, Update redraws
 * contents, handles filtering, sums mass, sets Rigidbody flags while dragged or released, and
 * snaps to links. LateUpdate clamps the funnel's own particle systems and emits bubbles into the
 * container found under the funnel. Trigger callbacks on colliders named LanJing show a hint and
 * switch filtering on or off.
 */
using UnityEngine;



public class chm_ga0_007_LouDou : MonoBehaviour
{
    #region private parameter
    private GameObject gmeObjMain;        //当前gameObject
    private GameObject gmeBody;        //当前gameObject
    private GameObject linkToCenter;   //当前向指向基准
    private GameObject linkByCenter;   //当前被指基准
    /// <summary>
    /// Set in the inspector; Awake reads its emission module, so it must be assigned before Awake
    /// runs.
    /// </summary>
    public ParticleSystem psQiPaoTypeC1;     //C1粒子系统
    private ParticleSystem.EmissionModule emQiPaoTypeC1;     //C1粒子系统
    private GameObject gmeLiquidMesh;       //液体Mesh
    /// <summary>
    /// Fixed at 1 in Awake, so the menu position and the profile heights it multiplies keep their
    /// literal values.
    /// </summary>
    private float initMeshScale;//模型缩放系数
    private GameObject gmeGasMesh;          //气体Mesh
    private GameObject gmeSolidMesh; //漏斗的整体的MESH
    private GameObject gmeSolidMeshFenMo; //粉末MESH
    /// <summary>
    /// Filled in Awake from the children Mesh_Zone0 to Mesh_Zone9 and passed by ref to DrawAll each
    /// frame.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];//顆粒MESH数组
    private GameObject gmePSQiPaoTypeA;      //固体通气泡用 
    private GameObject gmePSQiPaoTypeB;      //液体通气泡用 
    private GameObject gmePSChenDianTypeA;      //固体改变刚性体
    private GameObject gmePSChenDianTypeB;      //液体改变刚性体
    private LabObjectChem labObj;


    /// <summary>
    /// Start looks up the LabObjectChem for this object; Update sends material to its container
    /// whenever solidV is above zero.
    /// </summary>
    public GameObject gmeLvZhi;    //滤纸	
    private LabObjectChem labLvZhi;

    /// <summary>
    /// Starts false and is only set true when a LanJing collider leaves the trigger, so no
    /// filtering happens before that first exit.
    /// </summary>
    private bool canGuoLv = false;

    private bool isFirstTiShi = true;

    private string hint;
    #endregion

    #region Unity回调函数
    /// <summary>
    /// Looks up the child objects by name prefix, then builds the labObj record (limits, link
    /// points, menu) and adds it to Lab3D.labObjs, so Start can rely on labObj existing.
    /// </summary>
    void Awake()
    {
        gmeObjMain=gameObject;
        gmeBody=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"body");
        gmePSQiPaoTypeA=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"qiPaoTypeA");
        gmePSQiPaoTypeB=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"qiPaoTypeB");
        gmePSChenDianTypeA=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"chenDianTypeA");
        gmePSChenDianTypeB=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"chenDianTypeB");
        emQiPaoTypeC1=psQiPaoTypeC1.emission;
        linkToCenter=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"center_of_cylinder");
        linkByCenter=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"center_of_daoguan");
        // Post-increment: if ObjNameNO is 4, the name becomes 漏斗4 and the counter 5, so showName
        // below, built from ObjNameNO-1, also ends in 4.
        gmeObjMain.name="漏斗"+(Lab3D.ObjNameNO++);
        gmeLiquidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"Mesh_Liquid");
        gmeGasMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"Mesh_Gas");
        initMeshScale=1f;
        gmeSolidMesh=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"Mesh_HiR_LiquidSolid");
        gmeSolidMeshFenMo=Lab3D.GetChildGameObjectStartsWith(gmeObjMain,"Mesh_ChemLouDou_fenmo0");
        for(int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i]=Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Mesh_Zone" + i);//容纳固体颗粒的容器
        }

        labObj=new LabObjectChem();
        labObj.gmeObj=gmeObjMain;
        labObj.name=gmeObjMain.name;
        labObj.showName="漏斗"+(Lab3D.ObjNameNO-1);
        labObj.parentName="";
        labObj.prefabName="chm_ga0_007_LouDou";
        labObj.type="LabObjectChem";
        labObj.position0=this.transform.position;
        labObj.eulerAngles0=this.transform.eulerAngles;
        labObj.scale0=this.transform.localScale;
        labObj.isCastShadows=true;
        labObj.isRigidbody=false;
        labObj.isUseGravity=false;
        labObj.isKinematic=false;
        labObj.mass=0.05f;
        labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
        // The allowed box is the desktop inset by 0.03 on x and z only; y uses the full desktop
        // range.
        labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z+0.03f);//限制最小坐标
        labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z-0.03f);//限制最大坐标
        // Rotation about x and y is fixed at the 0 minimum below; z rotation is left unlimited.
        labObj.limitEXType=ConstLimit.LIMIT_FIXED; 
        labObj.limitEYType=ConstLimit.LIMIT_FIXED;
        labObj.limitEZType=ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles=new Vector3(0f, 0f, 0f);
        // All three velocity axes are fixed to limitMinVelocity, which is zero.
        labObj.limitVXType=ConstLimit.LIMIT_FIXED; 
        labObj.limitVYType=ConstLimit.LIMIT_FIXED;
        labObj.limitVZType=ConstLimit.LIMIT_FIXED; 
        labObj.limitMinVelocity=Vector3.zero;

        #region LinkByProperty
        // One incoming link point at the center_of_daoguan child, accepting at most one link
        // within a ±0.03 box on each axis.
        Lab3D.LinkByProperty a=new Lab3D.LinkByProperty();
        a.linkType="LabObjectChem";
        a.linkNameSW="center_of_daoguan";
        a.maxLinkCount=1;
        a.rangeMin.x=-0.03f;
        a.rangeMax.x=0.03f;
        a.rangeMin.y=-0.03f;
        a.rangeMax.y=0.03f;
        a.rangeMin.z=-0.03f;
        a.rangeMax.z=0.03f;
        labObj.linkByPropertys.Add(a);
        #endregion

        #region LinkToProperty
        // First outgoing link point on center_of_cylinder with every axis DingDian at offset 0;
        // its position is rewritten each frame by UpdateLinkToPropertys.
        Lab3D.LinkToProperty b=new Lab3D.LinkToProperty();
        b.linkType="LabObjectChem";
        b.linkNameSW="center_of_cylinder";
        b.position=new Vector3(0f, 0f, 0f);
        b.xRevType=Lab3D.RevType.DingDian;
        b.rangeMin.x=0f;
        b.yRevType=Lab3D.RevType.DingDian;
        b.rangeMin.y=0f;
        b.zRevType=Lab3D.RevType.DingDian;
        b.rangeMin.z=0f;
        b._rangeMin.y=-0.02f;
        b._rangeMax.y=0.03f;
        labObj.linkToPropertys.Add(b);

        // Same as the first entry except for rangeMin.y of -0.015, giving a second offset on y.
        b=new Lab3D.LinkToProperty();
        b.linkType="LabObjectChem";
        b.linkNameSW="center_of_cylinder";
        b.position=new Vector3(0f, 0f, 0f);
        b.xRevType=Lab3D.RevType.DingDian;
        b.rangeMin.x=0f;
        b.yRevType=Lab3D.RevType.DingDian;
        b.rangeMin.y=-0.015f;
        b.zRevType=Lab3D.RevType.DingDian;
        b.rangeMin.z=0f;
        b._rangeMin.y=-0.02f;
        b._rangeMax.y=0.03f;
        labObj.linkToPropertys.Add(b);

        // Third entry uses HuaDong on y with the range 0.0436 to 0.1236, where the first two
        // entries used a single rangeMin.y.
        b=new Lab3D.LinkToProperty();
        b.linkType="LabObjectChem";
        b.linkNameSW="center_of_cylinder";
        b.position=new Vector3(0f, 0f, 0f);
        b.xRevType=Lab3D.RevType.DingDian;
        b.yRevType=Lab3D.RevType.HuaDong;
        b.zRevType=Lab3D.RevType.DingDian;
        b.rangeMin.x=0f;
        b.rangeMin.y=0.0436f;
        b.rangeMax.y=0.1236f;
        b._rangeMin.y=0.0436f;
        b._rangeMax.y=0.1236f;
        b.rangeMin.z=0f;
        labObj.linkToPropertys.Add(b);
        #endregion

        Lab3D.AddTCBoxA(labObj,"center_of_cylinder");

        // floatDates[0] is the accumulator LateUpdate turns into bubble emissions and then reduces
        // to its remainder.
        labObj.floatDates.Add(0f);//增加时间用
        labObj.isMenuEnable=false;

        labObj.labMenu=new LabMenu();
        labObj.labMenu.menuPosition=new Vector3(30f*initMeshScale, 30f*initMeshScale, 0f);//Menu位置
        // Six items; items 0 and 1 are MENU_STATE_ENABLE and items 2 to 5 use state value 2.
        labObj.labMenu.iCount=6;//菜单项数量
        labObj.labMenu.strMenu=new string[6];
        labObj.labMenu.iMenuState=new int[6];
        labObj.labMenu.strMenu[0]="请选择链接容器";
        labObj.labMenu.iMenuState[0]=LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1]="升/分";
        labObj.labMenu.iMenuState[1]=LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2]="是";
        labObj.labMenu.iMenuState[2]=2;
        labObj.labMenu.strMenu[3]="MPa";
        labObj.labMenu.iMenuState[3]=2;
        labObj.labMenu.strMenu[4]="气";
        labObj.labMenu.iMenuState[4]=2;
        labObj.labMenu.strMenu[5]="是";
        labObj.labMenu.iMenuState[5]=2;

        labObj.settingDialogName="PanelChemContainer";

        Lab3D.labObjs.Add(labObj);
    }

    /// <summary>
    /// Runs after every Awake, so the LabObjectChem for gmeLvZhi can be found; it fills labRongQi
    /// tables, sets maximum volume, stops particles and resets the transform before a first Update.
    /// </summary>
    void Start()
    {
        hint=Lab3D.languagesDic["漏斗扩散形成气体，需要通入到集气装置才能供用。点击松开气阀（墨绿色）可以漏出气体，放入集气装置上面"];

        labLvZhi=Lab3D.FindLabObjectByGameObject(gmeLvZhi) as LabObjectChem;

        #region labRongQi
        // Each HRStep row is a (height, radius) pair of the inner profile; the rows must be filled
        // before CreatInitMesh builds the mesh from them.
        labObj.labRongQi.HRCount=3;
        labObj.labRongQi.degStep=6f;
        labObj.labRongQi.HRStep=new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0]=0.005f;
        labObj.labRongQi.HRStep[0, 1]=0.002f;
        labObj.labRongQi.HRStep[1, 0]=0.083f;
        labObj.labRongQi.HRStep[1, 1]=0.002f;
        labObj.labRongQi.HRStep[2, 0]=0.146f;
        labObj.labRongQi.HRStep[2, 1]=0.0433f;

        labObj.labRongQi.CreatInitMesh(true,true,true);

        // Each HVStep row pairs a height with a volume value, rising from 0 at 0.005 to 100 at
        // 0.145.
        labObj.labRongQi.HVCount=5;
        labObj.labRongQi.HVStep=new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0]=0.005f * initMeshScale;
        labObj.labRongQi.HVStep[0, 1]=0f;
        labObj.labRongQi.HVStep[1, 0]=0.08310013f * initMeshScale;
        labObj.labRongQi.HVStep[1, 1]=3f;
        labObj.labRongQi.HVStep[2, 0]=0.1f * initMeshScale;
        labObj.labRongQi.HVStep[2, 1]=10f;
        labObj.labRongQi.HVStep[3, 0]=0.125f * initMeshScale;
        labObj.labRongQi.HVStep[3, 1]=50f;
        labObj.labRongQi.HVStep[4, 0]=0.145f * initMeshScale;
        labObj.labRongQi.HVStep[4, 1]=100f;

        labObj.labRongQi.QDCount=2;
        labObj.labRongQi.QDStep=new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0]=60f;
        labObj.labRongQi.QDStep[0, 1]=0f;
        labObj.labRongQi.QDStep[0, 2]=0f;
        labObj.labRongQi.QDStep[1, 0]=15f;
        labObj.labRongQi.QDStep[1, 1]=100f;
        labObj.labRongQi.QDStep[1, 2]=0f;

        labObj.labRongQi.QDSolidCount=3;
        labObj.labRongQi.QDSolidStep=new float[labObj.labRongQi.QDSolidCount, 2];
        labObj.labRongQi.QDSolidStep[0, 0]=-90f;
        labObj.labRongQi.QDSolidStep[0, 1]=0f;
        labObj.labRongQi.QDSolidStep[1, 0]=0f;
        labObj.labRongQi.QDSolidStep[1, 1]=0f;
        labObj.labRongQi.QDSolidStep[2, 0]=90f;
        labObj.labRongQi.QDSolidStep[2, 1]=0f;

        labObj.labRongQi.talmeRelPoint=new Vector2(-0.0434f, 0.1458f);
        labObj.labRongQi.speedXiShuQD=10f;
        labObj.labRongQi.isFaMenOpen=true;
        labObj.labRongQi.yBottomQD=0.083f;
        labObj.labRongQi.yRongQi=0f;
        // 0.145 × 1 - 0.05 gives 0.095.
        labObj.labRongQi.maxHeightQD=0.145f * initMeshScale - 0.05f;

        //导管轴
        labObj.labRongQi.daoGuanAxisMin=new Vector3(0f, 0.083f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisMax=new Vector3(0f, 0.145f * initMeshScale, 0f);
        labObj.labRongQi.daoGuanAxisR=0.01f * initMeshScale;

        // The last HVStep volume, 100, times 0.000001 gives fMaxV = 0.0001; initGasDX runs only
        // after fMaxV is set.
        labObj.chemContainer.fMaxV=labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        LabRongQi.initGasDX(labObj.chemContainer);

        //粒子系统
        labObj.labRongQi.psSolidQiPaoPosition=new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psLiquidQiPaoPosition=new Vector3(0f, 0.005f, 0f);
        labObj.labRongQi.psChenDianTypeAPosition=new Vector3(0f, 0.05f, 0f);

        labObj.labRongQi.psSolidQiPao=gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emSolidQiPao=labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.shapeSolidQiPao=labObj.labRongQi.psSolidQiPao.shape;
        // Each system is stopped here so nothing shows until labRongQi drawing code drives it.
        labObj.labRongQi.psSolidQiPao.Stop();

        labObj.labRongQi.psLiquidQiPao=gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.emLiquidQiPao=labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.shapeLiquidQiPao=labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.psLiquidQiPao.Stop();

        labObj.labRongQi.psChenDianTypeA=gmePSChenDianTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.emChenDianTypeA=labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.shapeChenDianTypeA=labObj.labRongQi.psChenDianTypeA.shape;
        labObj.labRongQi.psChenDianTypeA.Stop();
        #endregion

        //物理引擎
        labObj.gmeObj.transform.position=labObj.position0;//位置初始化
        labObj.gmeObj.transform.rotation=Quaternion.identity;//角度初始化
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale=labObj.scale0;
        // isRigidbody is false as set in Awake, so this block is skipped for this setup.
        if(labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
        }
        // Position and velocity limits are applied after the reset so the start pose already
        // respects them.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly draws contents and snaps links once before the first frame.
        Update();
    }


    /// <summary>
    /// 气泡修正
    /// </summary>
    void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)//气泡调整
    {
        // Confines ps's particles to the inside of otherLabobj: each particle is moved into that
        // container's local space, pushed outward from the emitter, killed past the liquid
        // surface, clamped to an end plane or the side wall, then written back.
        Vector3 psLocalPos=otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);//粒子源的相对位置

        // The buffer is sized to particleCount; number is how many GetParticles actually filled
        // and the only count used afterwards.
        ParticleSystem.Particle[] p=new ParticleSystem.Particle[ps.particleCount];
        //number为生产的实际粒子数量。
        int number=ps.GetParticles(p);
        float particleR=0.0025f;//粒子半径
        // Index of the highest HRStep row; the side-wall loop checks segments 0 to topIndex-1.
        int topIndex=otherLabobj.labRongQi.HRCount-1;

        // With isDaoZhi set, the surface test compares height against cutPlanePosition.y directly
        // and the end clamp is at the top row.
        if(otherLabobj.labRongQi.isDaoZhi)
        {
            for(int i = 0; i < number; i++)
            {
                Vector3 pOtherLocalPos=otherLabobj.gmeObj.transform.InverseTransformPoint(p[i].position);//相对位置
                float h=pOtherLocalPos.y;
                float x=pOtherLocalPos.x;
                float z=pOtherLocalPos.z;

                //向外扩散
                float dx=x-psLocalPos.x;
                float dz=z-psLocalPos.z;
                float dis=Mathf.Sqrt(dx*dx+dz*dz);
                float rad=Math3D.XYToRad(dx, dz);
                dis+=0.01f*Time.deltaTime;
                x=psLocalPos.x+dis*Mathf.Cos(rad);
                z=psLocalPos.z+dis*Mathf.Sin(rad);

                // A particle whose lower edge is below cutPlanePosition.y is removed.
                if(h-particleR < otherLabobj.labRongQi.cutPlanePosition.y)//超出液面，粒子消亡
                {
                    // Moving it far away and zeroing its lifetime makes SetParticles drop it.
                    p[i].position=new Vector3(0f, 1e+30f, 0f);
                    p[i].remainingLifetime=0f;
                    continue;
                }

                // Past the top row height the particle is held just under it, with vertical
                // velocity zeroed; its radius is limited to HRStep[0, 1] minus particleR.
                if(h+particleR > otherLabobj.labRongQi.HRStep[topIndex, 0])//顶部
                {
                    float xyDisTop=Mathf.Sqrt(x*x+z*z);
                    float xyRadTop=Math3D.XYToRad(x, z);
                    float xyValueTop=otherLabobj.labRongQi.HRStep[0, 1]-particleR;
                    Vector3 newLocalPosition;
                    if(xyDisTop > xyValueTop)
                    {
                        newLocalPosition=new Vector3(xyValueTop*Mathf.Cos(xyRadTop), otherLabobj.labRongQi.HRStep[topIndex, 0]-particleR, xyValueTop*Mathf.Sin(xyRadTop));
                    }
                    else
                    {
                        newLocalPosition=new Vector3(x, otherLabobj.labRongQi.HRStep[topIndex, 0]-particleR, z);
                    }
                    p[i].position=otherLabobj.gmeObj.transform.TransformPoint(newLocalPosition);
                    p[i].velocity=new Vector3(p[i].velocity.x, 0, p[i].velocity.z);
                    continue;
                }

                bool isChanged=false;
                float xydis=Mathf.Sqrt(x*x+z*z);
                float xyrad=Math3D.XYToRad(x, z);
                // Radius is interpolated linearly inside the matching segment; e.g. rows (0.0,
                // 0.02) and (0.1, 0.04) at h = 0.05 give 0.02 + 0.5 × 0.02 - 0.0025 = 0.0275, and
                // a particle farther out is pulled back to that radius.
                for(int j = 0; j < topIndex; j++)//容器侧边
                {
                    if(h >= otherLabobj.labRongQi.HRStep[j, 0] && h < otherLabobj.labRongQi.HRStep[j+1, 0])//在此高度范围内
                    {
                        float xyValue=otherLabobj.labRongQi.HRStep[j, 1]+(1-(otherLabobj.labRongQi.HRStep[j+1, 0]-h)/(otherLabobj.labRongQi.HRStep[j+1, 0]-otherLabobj.labRongQi.HRStep[j, 0]))*(otherLabobj.labRongQi.HRStep[j+1, 1]-otherLabobj.labRongQi.HRStep[j, 1]) - particleR;
                        if(xydis > xyValue)
                        {
                            p[i].position=otherLabobj.gmeObj.transform.TransformPoint(new Vector3(xyValue*Mathf.Cos(xyrad), h, xyValue*Mathf.Sin(xyrad)));
                            isChanged=true;
                        }
                        break;
                    }
                }

                // Particles inside the wall, or at heights no segment covers, keep the drifted
                // position.
                if(!isChanged)
                {
                    p[i].position=otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, h, z));
                }
            }
        }
        else
        {
            // When the container is tilted, the liquid surface is a plane rotated by
            // oldTalmeRelDeg. Bubbles are killed against that plane instead of a flat height.
            float deg=otherLabobj.labRongQi.oldTalmeRelDeg*Mathf.Deg2Rad;
            for(int i = 0; i < number; i++)
            {
                Vector3 pOtherLocalPos=otherLabobj.gmeObj.transform.InverseTransformPoint(p[i].position);//相对位置
                float h=pOtherLocalPos.y;
                float x=pOtherLocalPos.x;
                float z=pOtherLocalPos.z;

                //向外扩散
                float dx=x-psLocalPos.x;
                float dz=z-psLocalPos.z;
                float dis=Mathf.Sqrt(dx*dx+dz*dz);
                float rad=Math3D.XYToRad(dx, dz);
                dis+=0.01f*Time.deltaTime;
                x=psLocalPos.x+dis*Mathf.Cos(rad);
                z=psLocalPos.z+dis*Mathf.Sin(rad);

                // Kills a particle above the tilted surface plane through cutPlanePosition with
                // normal (sin deg, cos deg); at deg = 0 this reduces to h > cutPlanePosition.y -
                // particleR.
                if(x*Mathf.Sin(deg)+h*Mathf.Cos(deg) > -particleR+otherLabobj.labRongQi.cutPlanePosition.y*Mathf.Cos(deg)+otherLabobj.labRongQi.cutPlanePosition.x*Mathf.Sin(deg))//超出液面，粒子消亡
                {
                    p[i].position=new Vector3(0f, 1e+30f, 0f);
                    p[i].remainingLifetime=0f;
                    continue;
                }

                // Below the first row height the particle rests just above the bottom, radius
                // limited to HRStep[0, 1] minus particleR, vertical velocity zeroed.
                if(h < otherLabobj.labRongQi.HRStep[0, 0]+particleR) //容器底部
                {
                    float xyDisBottom=Mathf.Sqrt(x*x+z*z);
                    float xyRadBottom=Math3D.XYToRad(x, z);
                    float xyValueBottom=otherLabobj.labRongQi.HRStep[0, 1]-particleR;
                    Vector3 newLocalPosition;
                    if(xyDisBottom > xyValueBottom)
                    {
                        newLocalPosition=new Vector3(xyValueBottom*Mathf.Cos(xyRadBottom), otherLabobj.labRongQi.HRStep[0, 0]+particleR, xyValueBottom*Mathf.Sin(xyRadBottom));
                    }
                    else
                    {
                        newLocalPosition=new Vector3(x, otherLabobj.labRongQi.HRStep[0, 0]+particleR, z);
                    }
                    p[i].position=otherLabobj.gmeObj.transform.TransformPoint(newLocalPosition);
                    p[i].velocity=new Vector3(p[i].velocity.x, 0, p[i].velocity.z);
                    continue;
                }

                bool isChanged=false;
                float xydis=Mathf.Sqrt(x*x+z*z);
                float xyrad=Math3D.XYToRad(x, z);
                for(int j = 0; j < topIndex; j++)//容器侧边
                {
                    if(h >= otherLabobj.labRongQi.HRStep[j, 0] && h < otherLabobj.labRongQi.HRStep[j+1, 0])//在此高度范围内
                    {
                        float xyValue=otherLabobj.labRongQi.HRStep[j, 1]+(1-(otherLabobj.labRongQi.HRStep[j+1, 0]-h)/(otherLabobj.labRongQi.HRStep[j+1, 0]-otherLabobj.labRongQi.HRStep[j, 0]))*(otherLabobj.labRongQi.HRStep[j+1, 1]-otherLabobj.labRongQi.HRStep[j, 1]) - particleR;
                        if(xydis > xyValue)
                        {
                            p[i].position=otherLabobj.gmeObj.transform.TransformPoint(new Vector3(xyValue*Mathf.Cos(xyrad), h, xyValue*Mathf.Sin(xyrad)));
                            isChanged=true;
                        }
                        break;
                    }
                }

                if(!isChanged)
                {
                    p[i].position=otherLabobj.gmeObj.transform.TransformPoint(new Vector3(x, h, z));
                }
            }
        }

        // Writes back only the first number particles, including those marked for removal.
        ps.SetParticles(p, number);
    }

    /// <summary>
    /// Clamps the funnel's own three particle systems, then drives psQiPaoTypeC1 against the
    /// container that holds the funnel's position in its liquid.
    /// </summary>
    void LateUpdate()
    {
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj, gmePSQiPaoTypeA.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psLiquidQiPao, labObj, gmePSQiPaoTypeB.transform.localPosition, 0);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psChenDianTypeA, labObj, gmePSChenDianTypeA.transform.localPosition, 1);

        // Null means the funnel is not in any container's liquid; the C1 bubbles are then stopped
        // and cleared.
        LabObjectChem otherLabobj=LabRongQi.WorldPositionInWitchRongQiInWater(this.transform.position);
        ParticleSystem ps=psQiPaoTypeC1;

        if(otherLabobj==null)
        {
            ps.Stop();
            ps.Clear();
            return;
        }

        // Outside edit station 1, bubbles freeze in place instead of being cleared.
        if(Lab3D.iEditStation != 1)
        {
            ps.Pause();
            return;
        }

        // Bubbles appear only when the container holds more than 0.1 of liquid volume; otherwise
        // they are stopped and cleared.
        if(otherLabobj.chemContainer.all_yeti_tiji > 0.1f)
        {
            // The accumulator is scaled by temperature over standard temperature and divided by
            // pressure over standard pressure; at standard conditions with floatDates[0] = 0.2,
            // tempRate = 0.2 / 0.06544985 ≈ 3.056 and tempNO = 3.
            float tempFloat1 = labObj.floatDates[0] * (otherLabobj.chemContainer.wenduK / Lab3D.standardT) / (otherLabobj.chemContainer.fPa / Lab3D.standardAP);
            float xHD = 0.06544985f;
            float tempRate = tempFloat1 / xHD;
            int tempNO=(int)tempRate;

            if(tempRate > 1f)
            {
                // Keeps only the fractional part: 0.2 × 0.056 / 3.056 ≈ 0.0037, below one bubble's
                // worth; a tempRate of 1 or less emits nothing and keeps the whole amount.
                labObj.floatDates[0]=labObj.floatDates[0] * (tempRate - tempNO) / tempRate;
                // At most six particles are emitted per frame, but the accumulator was already
                // reduced by the full count.
                if(tempNO > 6)
                {
                    tempNO=6;
                }
                Math3D.intVar1 += tempNO;
                ps.Emit(tempNO);//喷射粒子
            }

            // Zero emission rate means only the explicit Emit calls create C1 bubbles; Play keeps
            // existing ones moving.
            emQiPaoTypeC1.rate=new ParticleSystem.MinMaxCurve(0.0f);
            ps.Play();
            QiPaoXiuZhengDG(ps, otherLabobj);
        }
        else
        {
            ps.Stop();
            ps.Clear();
        }
    }

    /// <summary>
    /// Redraws contents, runs tilt or filtering logic, recomputes mass and physics flags, then
    /// reapplies links and limits; Start also calls it once directly.
    /// </summary>
    void Update()
    {
        // Cleared every frame before any drawing or processing reads it.
        labObj.chemContainer.isMiFeng=false;

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB);
        // Filtering and the per-frame scaling below run only while isTalmeRel is false.
        labObj.labRongQi.DrawChenDian(labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA);

        if(labObj.labRongQi.isTalmeRel)
        {
            // Tilt handling; the scene and filtering steps below are skipped in the same frame.
            labObj.labRongQi.DealTalmeRel(labObj, 0f);
        }

        if(!labObj.labRongQi.isTalmeRel)
        {
            if(Lab3D.currentSceneName==ProjectConfig.Chemistry_DT_SCENE)
            {
                // Only in the Chemistry_DT_SCENE scene, the amount of that named substance is
                // multiplied by 0.1 each frame it is present, so it falls geometrically.
                int labObjIndex = labObj.chemContainer.GetYPIndex("六种华丽");
                if(labObjIndex != -1)
                {
                    labObj.chemContainer.yp_mol[labObjIndex]*=0.1f;
                }
            }

            if(canGuoLv)
            {
                // Filtering needs canGuoLv, which the LanJing trigger callbacks switch.
                labObj.labRongQi.DealLvZhiGuoLv(labObj, 0.005f, 1);//过滤
            }
        }

        labObj.labRongQi.DealYiChu(labObj);

        #region 质量
        // Mass restarts at 0.05 each frame plus 0.001 times all_zhi_liang minus all_fuli, so
        // nothing accumulates across frames.
        labObj.mass=0.05f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        // Adds the mass of each object linked to this one, except one being dragged (on LanObjCol
        // while the mouse is down).
        foreach (Lab3D.LinkedBy by in labObj.linkedBys)
        {
            LabObject other=Lab3D.FindLabObjectByGuid(by.linkByGuid);
            if(Lab3D.mouseState==MouseState.MouseDown && other.gmeObj.layer==LayerMask.NameToLayer("LanObjCol"))
            {
                continue;
            }
            labObj.mass += other.mass;
        }
        #endregion

        // While this funnel is on LanObjCol with the mouse down, any Rigidbody is put to sleep
        // with gravity off and zero velocity.
        if(gmeObjMain.layer==LayerMask.NameToLayer("LanObjCol") && Lab3D.mouseState==MouseState.MouseDown)
        {
            if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity=false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0, 0, 0);
            }
        }
        else if(labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // On release the saved gravity and kinematic flags are restored, the body woken, and
            // horizontal velocity zeroed while keeping vertical speed.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity=new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Sends solidV of material under the key 点燃 from this container to the filter paper's
        // container; labLvZhi must have been found in Start.
        if(labObj.labRongQi.solidV > 0f)
        {
            LabRongQi.SendYaoPin("点燃", labObj.chemContainer, labLvZhi.chemContainer, labObj.labRongQi.solidV);
        }

        // Link anchors are refreshed, links and position snapping applied, limits enforced, then
        // anchors refreshed again so they match the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    #endregion

    /// <summary>
    /// 更新LinkByProperty序号，
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        // Copies the world position of center_of_daoguan into the single incoming link point.
        labObj.linkByPropertys[0].position=linkByCenter.transform.position;
    }
    
    /// <summary>
    /// 更新LinkToProperty序号，
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Every outgoing link point shares the current world position of center_of_cylinder; only
        // their ranges differ.
        labObj.linkToPropertys[0].position=linkToCenter.transform.position;
        labObj.linkToPropertys[1].position=linkToCenter.transform.position;
        labObj.linkToPropertys[2].position=linkToCenter.transform.position;
        labObj.linkToPropertys[3].position=linkToCenter.transform.position;
    }
        
    /// <summary>
    ///更新LinkToTransForm
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Moves the funnel to follow its outgoing links, but does nothing while it is being
        // dragged.
        GameObject sortTrans = null;
        if(gmeObjMain.layer == LayerMask.NameToLayer("LanObjCol") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo to in labObj.linkedTos)
        {
            if(to.linkType != "LabObjectChem")
            {
                // For links to other types, position is the linked anchor plus the stored offset
                // minus the local offset of center_of_cylinder.
                labObj.gmeObj.transform.position = to.linkByProperty.position + to.relativePosition - linkToCenter.transform.localPosition;
                continue;
            }

            // For LabObjectChem links, only z is matched to the linked object, when this object is
            // on LanObjCol or has exactly one link.
            if(labObj.gmeObj.layer == LayerMask.NameToLayer("LanObjCol") || labObj.linkedTos.Count == 1)
            {
                sortTrans = Lab3D.FindLabObjectByGuid(to.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, sortTrans.transform.position.z);
            }
        }
    }
    
    /// <summary>
    /// While a LanJing collider stays in the trigger, the hint is shown if the warning panel is not
    /// already open, and filtering is disabled.
    /// </summary>
    private void OnTriggerStay(Collider other)//其它物体在本物体的触发范围内时触发
    {
        if(other.name.StartsWith("LanJing")==true)
        {
            if(WaringMessage._instance.waringPanel.activeSelf == false )
            {
                WaringMessage._instance.ShowWarningMesssage(hint,0,3);	
            }
            canGuoLv=false;
        }
    }

    /// <summary>
    /// When a LanJing collider leaves, an open warning panel is hidden and filtering is enabled.
    /// </summary>
    private void OnTriggerExit(Collider other)//其它物体离开触发范围时触发
    {
        if(other.name.StartsWith("LanJing") == true)
        {
            if (WaringMessage._instance.waringPanel.activeSelf == true)
            {
                WaringMessage._instance.waringPanel.SetActive(false);
            }
            canGuoLv=true;
        }
    }
}
