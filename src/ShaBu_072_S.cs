/*
 * Sets up a lab container object: it finds its child meshes, registers a LabObjectChem with
 * desk-bound position limits, and then fills the container's height and volume tables once. Awake
 * must run before Start, because Start writes into the labObj that Awake creates. Each frame,
 * Update redraws the liquid, gas and solid meshes from the chemical state and handles overflow. It
 * then publishes this object's position to linked objects, follows any object it is linked to, and
 * clamps position and velocity.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
public class ShaBu_072_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject gmeBody;
    GameObject gmeBoLiBang;
    GameObject gmeLiquidMesh;
    /// <summary>
    /// Multiplies the heights in HVStep; at 1 the table heights are used as written.
    /// </summary>
    float initMeshScale;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    GameObject[] gmeSolidMeshKeLi;

    GameObject gmePSQiPaoTypeA;
    GameObject gmePSQiPaoTypeB;
    GameObject gmePSChenDianTypeA;
    GameObject gmePSChenDianTypeB;

    LabObjectChem labObj;


    bool isStartDiJia; //是否地价过一次
    bool isFirstDiJia; //是否地价第一次
    float old_H2OMass;  //油脂的旧水分
    float new_H2OMass; //油脂的水分

    Material objMainMat;

    void Awake()
    {
        //物体特有的属性
        {
            gmeObjMain = this.gameObject;
            gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Sha_lab_72_B");
            // Reading .material makes a per-renderer material instance, so changes to it affect
            // only this object's body.
            objMainMat = gmeBody.GetComponent<MeshRenderer>().material;
            gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sha_lab_72_C");
            gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sha_lab_72_H");
            initMeshScale = 1f;
            gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sha_lab_72_W");
            gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sha_lab_72_F");
            // Ten particle meshes are looked up, with suffixes K0 to K9, and the array is later
            // passed by ref to DrawAll.
            gmeSolidMeshKeLi = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Sha_lab_72_K" + i);
            }
        }

        // The shared counter gives each instance a unique name, for example ShaBu_072_S0 and then
        // ShaBu_072_S1.
        this.gameObject.name = "ShaBu_072_S" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;

        labObj.parentName = "";
        labObj.prefabName = "ShaBu_072_S";
        labObj.type = "LabObjectChem";

        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        //位置
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The 0.03 margin on x and z keeps the object inside the desk edges; y uses the desk
        // bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);

        //角度
        labObj.limitEXType = ConstLimit.LIMIT_FIXED; labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //速度
        labObj.limitVXType = ConstLimit.LIMIT_FIXED; labObj.limitVYType = ConstLimit.LIMIT_FIXED; labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        Lab3D.AddTCBoxA(labObj, "LabObjectChem");
        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        {//固体 Y视角位置    体积   角度
            labObj.labRongQi.HRCount = 5;
            labObj.labRongQi.degStep = 6f;
            // Each row pairs a height with a second value. The first column repeats the heights
            // used in HVStep, and the last row reaches 0.04071.
            labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
            labObj.labRongQi.HRStep[0, 0] = 0.00098f;
            labObj.labRongQi.HRStep[0, 1] = 0.0068f;
            labObj.labRongQi.HRStep[1, 0] = 0.00271f;
            labObj.labRongQi.HRStep[1, 1] = 0.0157f;
            labObj.labRongQi.HRStep[2, 0] = 0.00519f;
            labObj.labRongQi.HRStep[2, 1] = 0.02015f;
            labObj.labRongQi.HRStep[3, 0] = 0.00964f;
            labObj.labRongQi.HRStep[3, 1] = 0.02306f;
            labObj.labRongQi.HRStep[4, 0] = 0.04071f;
            labObj.labRongQi.HRStep[4, 1] = 0.02683f;

            // This is called after HRStep is filled, so the initial mesh is built from these rows.
            labObj.labRongQi.CreatInitMesh(true, true, true);

            labObj.labRongQi.HVCount = 4;
            // Maps fill height to volume: 0.00098 gives 1, 0.00271 gives 3, 0.00519 gives 5 and
            // 0.04071 gives 50. Rows must rise in height.
            labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
            labObj.labRongQi.HVStep[0, 0] = 0.00098f * initMeshScale;
            labObj.labRongQi.HVStep[0, 1] = 1;//体积
            labObj.labRongQi.HVStep[1, 0] = 0.00271f * initMeshScale;
            labObj.labRongQi.HVStep[1, 1] = 3;//体积
            labObj.labRongQi.HVStep[2, 0] = 0.00519f * initMeshScale;
            labObj.labRongQi.HVStep[2, 1] = 5;//体积
            labObj.labRongQi.HVStep[3, 0] = 0.04071f * initMeshScale;
            labObj.labRongQi.HVStep[3, 1] = 50;//体积

            labObj.labRongQi.QDCount = 2;
            labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
            {
                labObj.labRongQi.QDStep[0, 0] = 60f;
                labObj.labRongQi.QDStep[0, 1] = 0;
                labObj.labRongQi.QDStep[0, 2] = 0;
                labObj.labRongQi.QDStep[1, 0] = 15;
                labObj.labRongQi.QDStep[1, 1] = 100;
                labObj.labRongQi.QDStep[1, 2] = 0;
            }

            labObj.labRongQi.QDSolidCount = 3;
            labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount, 2];
            {
                labObj.labRongQi.QDSolidStep[0, 0] = -90;
                labObj.labRongQi.QDSolidStep[0, 1] = 0;
                labObj.labRongQi.QDSolidStep[1, 0] = 0;
                labObj.labRongQi.QDSolidStep[1, 1] = 0;
                labObj.labRongQi.QDSolidStep[2, 0] = 90;
                labObj.labRongQi.QDSolidStep[2, 1] = 0;
            }
            labObj.labRongQi.talmeRelPoint = new Vector3(-0.0434f, 0.1458f);
        }

        labObj.labRongQi.isFaMenOpen = true;

        labObj.labRongQi.yBottomQD = 0.083f;
        labObj.labRongQi.yRongQi = 0f;
        labObj.labRongQi.maxHeightQD = 0.01F;
        // Capacity comes from the last HVStep row: 50 × 1e-6 = 5e-5, so changing that row also
        // changes the maximum volume.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;

        LabRongQi.initGasDX(labObj.chemContainer);

        // This re-applies the transform saved in Awake, with rotation rebuilt from identity so
        // that eulerAngles0 is not added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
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
        // Update is called directly once so that the meshes and link state are correct before the
        // first rendered frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is reset to false every frame, before drawing and overflow handling read the
        // container state.
        labObj.chemContainer.isMiFeng = false; //设置密封
                                               //物料反应
        {
            // Draws from the current contents first, then DealYiChu handles overflow against the
            // capacity set in Start.
            labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
            labObj.labRongQi.DealYiChu(labObj);
            UpdateLinkByPropertys();
        }
        UpdateLinkToPropertys();

        // Order matters: linked targets are updated, then this object follows its links, then
        // clamping runs last. Properties are published again afterwards so that linked objects see
        // the clamped position.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
    }

  
    //物体的属性改变关联物体的属性
    public void UpdateLinkToPropertys()
    {
        //关联物体
        labObj.linkToPropertys[0].position = this.gameObject.transform.position;
    }

    //物体的属性改变物体外观
    public void UpdateTransFormForLink()
    {
        //关联物体
        if (this.gameObject.layer == LayerMask.NameToLayer(N.Layer.flying) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            GameObject gme = null;

            // Any link type other than linkTypeN places this object at the linked property's
            // position plus the stored offset.
            if (linkedTo.linkType != N.ConstValueLab.linkTypeN)
            {//父子关系
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // For linkTypeN, the object only takes over the linked object's z (x and y are kept),
            // and only when it is flying or has exactly one link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer(N.Layer.flying) || labObj.linkedTos.Count == 1)
            {
                gme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
            }
        }
    }
}
