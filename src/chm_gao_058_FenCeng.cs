/*
 * Registers this object as a chemistry lab item, sets up its container tables, then redraws it
 * every frame. Awake creates the LabObjectChem record, gives the GameObject a name if it has none,
 * stores its starting transform, adds the record to Lab3D.labObjs and finds child objects by name
 * prefix. Start fills the labRongQi fields and step tables that CreatInitMesh and DrawAll then
 * read. Awake must run first, because Start and Update use the labObj it creates.
 */
using UnityEngine;

public class chm_gao_058_FenCeng : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject linkToCenter;

    GameObject gmeBoLiBang;

    GameObject gmeLiquidMesh;
    float initMeshScale = 1f;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];

    GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB, gmePSChenDianTypeA, gmePSChenDianTypeB;

    LabObjectChem labObj = null;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Called by the system.")] // Called by the system.
    void Awake()
    {
        gmeObjMain = this.gameObject;

        labObj = new LabObjectChem();
        labObj.type = "chm_gao_058_FenCeng";
        labObj.gmeObj = this.gameObject;
        // An empty name becomes the type plus the post-incremented Lab3D.ObjNameNO, so a counter
        // of 3 gives "chm_gao_058_FenCeng3" and leaves the counter at 4.
        if (gameObject.name == "")//名称
        {
            this.gameObject.name =labObj.type + Lab3D.ObjNameNO++;
        }
        labObj.name = this.gameObject.name;
        // The starting rotation, position and scale are kept on the record before anything else
        // moves the object.
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.position0 = this.transform.position;
        labObj.scale0 = this.transform.localScale;
        labObj.parentName = "";//父对象--打印物体层次的
        labObj.prefabName = "";
        Lab3D.labObjs.Add(labObj);

        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Body");
        linkToCenter = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Lab_gao_Chemistry_060_BoLiBang_02");//内部的玻璃棒

        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "meshGas");
        // The prefix "mesh" also matches names that begin with "meshGas".
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "mesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "FenMo");
        // Looks up the children KeLi0 through KeLi9, one array slot for each.
        for (var i = 0; i < 10; i++)
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "KeLi" + i);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Called by the system.")] // Called by the system.
    void Start()
    {
        //1)结构 
        labObj.labRongQi.yLiquid = 0;
        labObj.labRongQi.yRongQi = 0;
        // 10.0f / 1000f gives 0.01.
        labObj.labRongQi.maxHeightQD = 10.0f / 1000f;
        labObj.labRongQi.yBottomQD = 0.083f;//初始气孔底部距离初始液体的距离
        labObj.labRongQi.talmeRelPoint = new Vector3(-0.0434f, 0.1458f, 0);

        //2)气氛
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        // Each row is a pair. Column 0 is multiplied by initMeshScale, which is 1 here, so the
        // values stay as written.
        labObj.labRongQi.HVStep[0, 0] = 0.057f * initMeshScale; labObj.labRongQi.HVStep[0, 1] = 1f;
        labObj.labRongQi.HVStep[1, 0] = 0.0169f * initMeshScale; labObj.labRongQi.HVStep[1, 1] = 20f;
        labObj.labRongQi.HVStep[2, 0] = 0.0442f * initMeshScale; labObj.labRongQi.HVStep[2, 1] = 5f;
        labObj.labRongQi.HVStep[3, 0] = 0.012f * initMeshScale; labObj.labRongQi.HVStep[3, 1] = 0f;

        //喷气孔位置
        labObj.labRongQi.HRCount = 2;
        // Two rows, each holding two values.
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.012f; labObj.labRongQi.HRStep[0, 1] = 0.008f;
        labObj.labRongQi.HRStep[1, 0] = 0.057f; labObj.labRongQi.HRStep[1, 1] = 0.0365f;
        labObj.labRongQi.isFaMenOpen = true;
        // Runs after isFaMenOpen has been set to true.
        LabRongQi.initGasDX(labObj.chemContainer);

        //3)液面（多个面）
        labObj.labRongQi.QDCount = 2;
        // Each row holds three values. The third value is 0 in both rows.
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 60; labObj.labRongQi.QDStep[0, 1] = 100; labObj.labRongQi.QDStep[0, 2] = 0f;
        labObj.labRongQi.QDStep[1, 0] = 15; labObj.labRongQi.QDStep[1, 1] = 100; labObj.labRongQi.QDStep[1, 2] = 0f;
        labObj.labRongQi.speedXiShuQD = 20f;
        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
        // Sets every QDSolidStep entry to 0.
        for (int i = 0; i < labObj.labRongQi.QDSolidCount; i++)
        {
            labObj.labRongQi.QDSolidStep[i, 0] = 0;
            labObj.labRongQi.QDSolidStep[i, 1] = 0f;
        }
        // Called only after all the tables above are filled, so the mesh is built from them.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        //喷气量
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f; //cm3/s
        labObj.labRongQi.degStep = 6f;//粒子扩散速度
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Called by the system.")] // Called by the system.
    void Update()
    {
        //绘制
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
    }
}
