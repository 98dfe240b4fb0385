/*
 * Unity component that registers this object with the lab system and keeps its physics, drawn
 * contents and link positions in step each frame. Awake finds named child objects, builds a
 * LabObjectChem with its name, starting transform, desktop limits and one link slot, and adds it
 * to Lab3D.labObjs. Start must follow Awake, because it fills labObj.labRongQi and
 * labObj.chemContainer and restores the stored transform. Update switches Rigidbody behaviour on
 * hold, redraws contents, then refreshes link positions before and after snapping and clamping.
 */
using UnityEngine;

using System.Runtime.CompilerServices;

public class chm_gao_042_BoLiPian : MonoBehaviour
{
    GameObject gmeObjMain;   //物体自己
    LabObjectChem labObj;      //物体自已

    GameObject linkByCenter;   //物体中心

    GameObject gmeLiquidMesh;   //液体
    GameObject gmeGasMesh;      //气体

    GameObject gmeSolidMesh;    //固体总称名字
    GameObject gmeSolidMeshFenMo;   //固体 粉末 
    GameObject[] gmeSolidMeshKeLi;  //固体 颗粒

    //生成时运行一次
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042));

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31916));
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31940));

        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31958));
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31980));
        // Ten slots, filled from children whose names start with the prefix from KX0HrYNeb(32012)
        // followed by the index 0 to 9.
        gmeSolidMeshKeLi = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32012) + i);            
        }

        gmeObjMain = gameObject;

        gmeObjMain.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(101102) + (Lab3D.ObjNameNO++);

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;

        //对象名字
        labObj.name = gmeObjMain.name;
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(101124) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        //位置变量
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.scale0 = transform.localScale;        

        labObj.isCastShadows = true;

        labObj.isSeparateXZ = true;
        labObj.isRigidbody = false;

        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        // Requires a Rigidbody on this object, since its mass is read directly.
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;

        //限位组件 
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The lower y bound sits 0.003 above the desktop minimum, while the upper bound is the
        // desktop maximum unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y - 0.000f, Lab3D.labScene.desktopMax.z);

        Lab3D.LinkByProperty lbp = new Lab3D.LinkByProperty();
        lbp.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(87860);  //匹配组建        
        // Uses the same key as the child found for linkByCenter in Awake, whose position
        // UpdateLinkByPropertys copies into this slot.
        lbp.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19042);  //线名子
        lbp.maxLinkCount = 1;  //容纳的数量
        // The range box is 0.08 wide in x and z and runs from -0.01 to 0.02 in y.
        lbp.rangeMin = new Vector3(-0.04f, -0.01f, -0.04f);
        lbp.rangeMax = new Vector3(0.04f, 0.02f, 0.04f);
        labObj.linkByPropertys.Add(lbp);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(87860));

        //加入到总队列
        Lab3D.labObjs.Add(labObj);
    }

    //初始化运行一次
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // A factor of 1 leaves every HRStep value as written.
        int scaleSC = 1;

        //液体相
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 6;
        // One row per step, each holding a pair of values. The second column rises 0.010, 0.015,
        // 0.040 from the bottom row to the top.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        //最下
        labObj.labRongQi.HRStep[0, 0] = 0.002f * scaleSC;
        labObj.labRongQi.HRStep[0, 1] = 0.010f * scaleSC;
        //中间
        labObj.labRongQi.HRStep[1, 0] = 0.0021f * scaleSC;
        labObj.labRongQi.HRStep[1, 1] = 0.015f * scaleSC;
        //顶部
        labObj.labRongQi.HRStep[2, 0] = 0.0022f * scaleSC;
        labObj.labRongQi.HRStep[2, 1] = 0.040f * scaleSC;

        //具体化数据，并且创建好渲染物体Mesh的样子       
        labObj.labRongQi.CreatInitMesh(true, true, true);

        //气体相
        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f;
        labObj.labRongQi.HVStep[0, 1] = 0.000f;
        labObj.labRongQi.HVStep[1, 0] = 0.0022f;
        labObj.labRongQi.HVStep[1, 1] = 2.000f;
                
        // Taken from the last HVStep row's second column: 2.000 × 1e-6 gives 2e-6.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        // Runs after fMaxV is set on the same container.
        LabRongQi.initGasDX(labObj.chemContainer);

        //初始化位置
        labObj.gmeObj.transform.position = labObj.position0;

        // Resetting to identity first makes Rotate apply the stored Euler angles absolutely
        // instead of adding to the current rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;

        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // With isRigidbody set false in Awake, this block is skipped.
        if (labObj.isRigidbody)
        {            
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }        

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //一直运行
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // While on the layer named by KX0HrYNeb(2812) with the mouse down, the body is put to
        // sleep with gravity off and zero velocity.
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)//在Hold手中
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
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                // Horizontal velocity is dropped and vertical kept, so (0.3, -1, 0.2) becomes (0,
                // -1, 0).
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);

        // Link points are refreshed before Lab3D.UpdateLinkTos so it sees this frame's positions.
        // They are refreshed again at the end so the stored points match the position after
        // snapping and clamping.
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
        // Index 0 exists because Awake adds exactly one LinkByProperty.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Snapping is skipped on the hold layer or while the mouse is down.
        if (gmeObjMain.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            return;
        }
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // For other link types, the object moves to the partner's link point plus the stored
            // offset. If several such entries exist, the last one wins.
            if (lt.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                //相对位置可能不是0
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }
            // The method has already returned when on the hold layer, so in practice this
            // continues unless linkedTos holds exactly one entry.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(lt.guid) == null) continue;
            
            GameObject parentGme = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;

            // Z相同轴
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, parentGme.transform.position.z);
        }
    }

}
