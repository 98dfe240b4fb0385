/*
 * Builds and drives a free lab container object whose shape and bubble effect come from the shared
 * LabRongQi helper. Awake finds the body and child meshes by name prefix, derives a scale from the
 * body, and, unless a scene is loading, registers a new LabObjectChem in Lab3D.labObjs. Start
 * fills the radius/height profile and height/volume tables, builds the mesh, caches the bubble
 * particle system and runs Update once so the object is drawn before its first frame. Each frame
 * Update redraws and decides whether the object sits below its parent's liquid level, and
 * LateUpdate hands the bubble position, in parent space, to PSXiuZheng.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class _FreeObjectForQiPu_S : MonoBehaviour
{
    GameObject gmeBody;//容器身体
    /// <summary>
    /// Read with float.Parse in Start to scale the volume table by mlType/250, so a value that is
    /// not a number throws a FormatException there.
    /// </summary>
    String mlType;//示例：250 20，500 10， （mL）
    GameObject gmeSolidMesh;//最高的mesh
    GameObject gmeSolidMeshFenMo;//分末的mesh
    GameObject[] gmeSolidMeshKeLi;//刻力的mesh;
    GameObject gmePSQiPaoTypeA;//solid气泡,位于初始位置的positon

    /// <summary>
    /// Body x scale divided by 6.3, so every length in HRStep and HVStep grows with the body; a
    /// body scaled to 6.3 gives 1.
    /// </summary>
    float  initMeshScale;//初始的mesh的缩放大小
    public LabObjectChem labObj;

    // Use this for initialization
    void Awake()
    {
        if (1==(1))
        {
            // The body is looked up among the parent's children, so this object must have a parent
            // transform or this line throws a NullReferenceException.
            gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject.transform.parent.gameObject, "qipu");
            gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "QsM");
            gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject,"QsF");
            gmeSolidMeshKeLi = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "QsK" + i);
            }
            gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith(gameObject, "QsP");//solid气泡,位于初始位置的positon
            initMeshScale = gmeBody.transform.localScale.x / 6.3f;
        }
        mlType = "250"; //测量容积

        // While loading, Awake stops before creating labObj, so Start, Update and LateUpdate
        // depend on labObj having been set by the time they run.
        if (Lab3D.isLoading)
        {
            return;
        }

        labObj = new LabObjectChem();
        // Post-increment: the current counter forms the name, then the counter rises, so a counter
        // of 5 gives "_Qs5" and the next object gets "_Qs6".
        gameObject.name = "_Qs" + Lab3D.ObjNameNO++;
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        Lab3D.labObjs.Add(labObj);

        labObj.prefabName = "";
        labObj.settingDialogName = "";
        labObj.showName = labObj.name;

        labObj.isKinematic = false;
        labObj.isMenuEnable = false;//菜单启用		
        labObj.isFreeObject = true;
        labObj.parentName = "";

        labObj.isUseGravity = false;//启用重力false; //没有刚体不需要开启重力  
        labObj.isRigidbody = false;//刚体false;
    }

    // Use this for initialization
    void Start()
    {
        // Subtracted from every profile radius so the first row starts at radius 0; row 22 becomes
        // (0.17519 - 0.07684) * scale = 0.09835 * scale.
        float radiusOffset = 0.07684f * initMeshScale;
        if (1==(1)){//数据初始化

            labObj.labRongQi.HRCount = 23;

            labObj.labRongQi.degStep = 6;

            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];

            labObj.labRongQi.HRStep[0, 0] = 0.07684f * initMeshScale - radiusOffset;
            // Each height step is reduced by 0.0003 * scale; with scale 1, row 0 gives 0.01523 -
            // 0.0003 = 0.01493.
            labObj.labRongQi.HRStep[0, 1] = 0.01523f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[1, 0] = 0.07771f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[1, 1] = 0.01687f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[2, 0] = 0.07879f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[2, 1] = 0.01922f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[3, 0] = 0.08017f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[3, 1] = 0.02157f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[4, 0] = 0.08242f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[4, 1] = 0.02459f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[5, 0] = 0.08498f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[5, 1] = 0.02745f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[6, 0] = 0.08825f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[6, 1] = 0.03016f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[7, 0] = 0.09096f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[7, 1] = 0.03185f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[8, 0] = 0.09500f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[8, 1] = 0.03364f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[9, 0] = 0.10006f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[9, 1] = 0.03461f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[10, 0] = 0.10512f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[10, 1] = 0.03451f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[11, 0] = 0.10977f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[11, 1] = 0.03374f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[12, 0] = 0.11279f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[12, 1] = 0.03302f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[13, 0] = 0.11631f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[13, 1] = 0.03216f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[14, 0] = 0.12035f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[14, 1] = 0.03068f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[15, 0] = 0.12786f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[15, 1] = 0.02674f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[16, 0] = 0.13339f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[16, 1] = 0.02127f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[17, 0] = 0.13942f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[17, 1] = 0.01529f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[18, 0] = 0.16828f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[18, 1] = 0.01920f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[19, 0] = 0.16912f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[19, 1] = 0.01948f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[20, 0] = 0.16990f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[20, 1] = 0.02021f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[21, 0] = 0.17157f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[21, 1] = 0.02094f * initMeshScale - 0.0003f * initMeshScale;

            labObj.labRongQi.HRStep[22, 0] = 0.17519f * initMeshScale - radiusOffset;
            labObj.labRongQi.HRStep[22, 1] = 0.02183f * initMeshScale - 0.0003f * initMeshScale;

            // Runs after all 23 profile rows are filled, so HRStep must be complete before this
            // call.
            labObj.labRongQi.CreatInitMesh(true, true, true);

            labObj.labRongQi.HVCount = 4;

            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];

            labObj.labRongQi.HVStep[0, 0] = 0 * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 0;

            labObj.labRongQi.HVStep[1, 0] = 0.0312f * initMeshScale;
            // With mlType "250" the factor is 250/250 = 1, giving 100, 200 and 500 for rows 1 to
            // 3; a "500" type would double them.
            labObj.labRongQi.HVStep[1, 1] = 100 * float.Parse(mlType) / 250f;

            labObj.labRongQi.HVStep[2, 0] = 0.063f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 200 * float.Parse(mlType) / 250f;

            labObj.labRongQi.HVStep[3, 0] = 0.15f * initMeshScale - radiusOffset;
            labObj.labRongQi.HVStep[3, 1] = 500f * float.Parse(mlType) / 250f;

            // The last volume row sets the capacity, multiplied by 0.000001: 500 * 0.000001 =
            // 0.0005.
            labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;
        }

        if (1==(1)){//气泡部分初始化

            labObj.labRongQi.psSolidQiPaoPosition = new Vector3(0, 0.001f, 0);
            labObj.labRongQi.psLiquidQiPaoPosition = new Vector3(0, 0.001f, 0);

            // The QsP child must carry a ParticleSystem; its emission and shape modules are cached
            // next, and it is stopped so it begins idle.
            labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();

            labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
            labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;

            labObj.labRongQi.psSolidQiPao.Stop();
        }

        labObj.chemContainer.isInParentGas = true;
        labObj.chemContainer.isInParentLiquid = false;
        labObj.chemContainer.isInParentSolid = false;

        // Calling Update directly gives the object its first draw and parent flags during Start.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Fresh null references each frame; whatever DrawAll and DrawQiPao assign through ref is
        // dropped when Update returns.
        GameObject gmeShapeVCur = null;
        GameObject gmeShapeR = null;
        GameObject gmeShapeChangeVCur = null;

        labObj.labRongQi.DrawAll(labObj, ref gmeShapeVCur, ref gmeShapeR, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        // Set after DrawAll and before DrawQiPao, so DrawQiPao always runs with liquidV at 1.
        labObj.labRongQi.liquidV = 1f;
        labObj.labRongQi.DrawQiPao(labObj, ref gmePSQiPaoTypeA, ref gmeShapeChangeVCur);

        labObj.chemContainer.isInParentGas = true;
        if (labObj.chemContainer.parentLabObj != null)
        {
            // Compares the parent's liquid height with this object's local y; with no parent
            // object, isInParentLiquid keeps its previous value.
            if (labObj.chemContainer.parentLabObj.labRongQi.liquidHeight > gameObject.transform.localPosition.y)//是否在容器底部之内
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
            else//在容器之外
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
        }
        labObj.chemContainer.isInParentSolid = false;
    }

    void LateUpdate()
    {
        if (labObj.chemContainer.parentLabObj == null)
        {
            return;
        }
        // Converts the bubble emitter's world position into the parent container's local space
        // before passing it on.
        Vector3 selfLocal = labObj.chemContainer.parentLabObj.gmeObj.transform.InverseTransformPoint(gmePSQiPaoTypeA.transform.position);
        LabRongQi.PSXiuZheng(labObj.labRongQi.psSolidQiPao, labObj.chemContainer.parentLabObj, selfLocal, 0);
    }
    

    #region interface   //实现自定义接口

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
    }

    public void UpdateTransFormForLink()
    {
    }

    #endregion interface-END
}
