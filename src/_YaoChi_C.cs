/*
 * Runs a spoon-like lab tool that loads solids from one container and unloads them into another.
 * Awake registers a LabObjectChem with desktop movement limits and a menu, and Start builds its
 * container tables. Each Update does several things in turn. While the object is on the "液体" layer
 * and the mouse is down, a raycast picks a target: with no solid loaded only "钢管" or "瓶" targets
 * arm isAddYP, and with a solid loaded the target arms isDelYP. When the mouse state becomes None,
 * the armed flag starts GetYP, DelYP or DelYPToShaoBei, which move the spoon with iTween and move
 * grams between chemContainers. While the particle system plays, Update streams mass every frame,
 * and each frame ends by redrawing meshes, recomputing mass and syncing links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _YaoChi_C : MonoBehaviour
{
    GameObject gmeObjMain;  //药匙的wholeBody对象  
    LabObjectChem labObj;  //药匙的实验对象  
    GameObject gmeBody;  //body对象  
    public ParticleSystem PS; //药匙的粒子系统 
    private string YPname;  //药匙中的药品名  

    /// <summary>
    /// Snapshot taken when unloading is armed: key j (from 0 upward) maps to a solid's symbol and
    /// its gram mass at that moment. Update reads the entries by index 0..Count-1, so the keys must
    /// stay contiguous from 0. That is why both unload coroutines clear this dictionary and reset j
    /// to 0 together.
    /// </summary>
    Dictionary<int, KeyValuePair<string, float>> oneYPZhiLiangInYC = new Dictionary<int, KeyValuePair<string, float>>();
    /// <summary>
    /// Next free key for oneYPZhiLiangInYC.
    /// </summary>
    int j;
    /// <summary>
    /// Last total returned by sumZhiLiangYP. DelYPToShaoBei empties the spoon only if this is at or
    /// below 0.02.
    /// </summary>
    float remainYPZhiLiangInYC;

    bool isAddYP; //判断是否在加药
    bool isDelYP; //判断是否在减药
    public bool isStopSend; //停止药匙发送方法（因为按两次药匙会发生冲突，这样做防止冲突）

    GameObject gmeRongQi; //所在容器  
    /// <summary>
    /// Receiving container for streamed mass. Only the solid-loaded branches of Update assign it.
    /// </summary>
    LabObjectChem labAddYPByYC; //量筒中标签 

    GameObject gmeLiquidMesh;  //对应的液体等模型 
    GameObject gmeGasMesh;  //对应的气体等模型 
    GameObject gmeSolidMesh;  //对应的固体模型 
    GameObject gmeSolidMeshFenMo;  //对应的粉末 
    /// <summary>
    /// Ten granule objects, looked up in Awake by the names "水分子对象0" to "水分子对象9" and passed to
    /// DrawAll each frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];  //对应的颗粒 

    /// <summary>
    /// Set when a target is picked. If a later ray misses while it is still set, the spoon is
    /// disarmed and placed back under the cursor once, then the flag is cleared.
    /// </summary>
    bool isFirstChangePosition;  //解决按下跳动一下的问题    
    /// <summary>
    /// Prefix whitelist: a hit object counts as a target only if its name starts with one of these
    /// seven strings.
    /// </summary>
    string[] CanAddYPByYC = new string[7];  //可以加的药标签
    GameObject gmeChild;
    private void Awake()
    {
        // The numbered rename keeps each spoon's name distinct for later lookups.
        gmeObjMain = this.gameObject;
        gmeObjMain.name = "药匙" + (Lab3D.ObjNameNO++);

        CanAddYPByYC[0] = "液体";
        CanAddYPByYC[1] = "量筒";
        CanAddYPByYC[2] = "沉淀";
        CanAddYPByYC[3] = "烧杯";
        CanAddYPByYC[4] = "单金属";
        CanAddYPByYC[5] = "钢管";
        CanAddYPByYC[6] = "瓶";

        // Children are found by name prefix. The mesh fields are later passed by ref to DrawAll.
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "body");
        // Particles stay stopped until a coroutine calls Play, and Update streams mass only while
        // they play.
        PS.Stop();
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "LiquidMesh");
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "FenMoMesh");
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "水分子对象" + i);
        }

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.prefabName = "药匙";
        labObj.type = "药匙";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.mass = 0;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The lowest allowed y is 0.006 above the desktop minimum. x and z use the desktop bounds
        // as they are.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        Lab3D.AddTCBoxA(labObj, "药匙");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // Four menu entries, each given state 2.
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "液体";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "状态";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "菜单3";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "气体";
        labObj.labMenu.iMenuState[3] = 2;

        // Registered in the shared Lab3D.labObjs list.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // The "涡轮" child spins while mass streams into a non-"液体" target, and DelYP rotates it
        // back to zero.
        gmeChild = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "涡轮");

        //高度和横截面的关系
        //当前横截面 = 当前高度范围对应的横截面面积 / 每一步高度范围
        labObj.labRongQi.HRCount = 5;
        labObj.labRongQi.degStep = 6.0f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.001f; labObj.labRongQi.HRStep[0, 1] = 0.0041f;
        labObj.labRongQi.HRStep[1, 0] = 0.002f; labObj.labRongQi.HRStep[1, 1] = 0.006f;
        labObj.labRongQi.HRStep[2, 0] = 0.003f; labObj.labRongQi.HRStep[2, 1] = 0.0081f;
        labObj.labRongQi.HRStep[3, 0] = 0.004f; labObj.labRongQi.HRStep[3, 1] = 0.0112f;
        labObj.labRongQi.HRStep[4, 0] = 0.005f; labObj.labRongQi.HRStep[4, 1] = 0.0135f;

        // CreatInitMesh runs after the HR rows are filled and before the HV rows are set.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // 水平方向线性计算，不考虑第1点。从第2点开始，顺序判断是否在此值之前的区间内 
        //计算高度和体积的关系体积步长是容器的体积，高度步长是容器的高度  
        labObj.labRongQi.HVCount = 5;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f; labObj.labRongQi.HVStep[0, 1] = 0.6f;
        labObj.labRongQi.HVStep[1, 0] = 0.003f; labObj.labRongQi.HVStep[1, 1] = 1.5f;
        labObj.labRongQi.HVStep[2, 0] = 0.0035f; labObj.labRongQi.HVStep[2, 1] = 2.7f;
        labObj.labRongQi.HVStep[3, 0] = 0.0042f; labObj.labRongQi.HVStep[3, 1] = 4.2f;
        labObj.labRongQi.HVStep[4, 0] = 0.0045f; labObj.labRongQi.HVStep[4, 1] = 6.5f;

        // Maximum volume is the last HV volume scaled by 0.000001: 6.5 * 0.000001 = 0.0000065.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        // Restores the stored initial pose: rotation is reset to identity, then rotated by
        // eulerAngles0.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block is skipped unless that changes.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update directly makes drawing, mass and link sync happen during Start as well as
        // every frame.
        Update();
    }
    public void UpdateLinkByPropertys()
    {

    }
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into every LinkToProperty this object exposes.
        foreach (Lab3D.LinkToProperty lp in labObj.linkToPropertys)
        {
            lp.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // While the object is being dragged (layer "液体" with the mouse down), links are not
        // applied, so the drag code alone sets the position.
        if (gmeObjMain.layer == LayerMask.NameToLayer("液体") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // Links other than "跟随" place the object at the linked position plus the stored
            // offset.
            if (lt.linkType != "跟随")
            {
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }
            // "跟随" links copy only the z of the linked object, and only when the object is on "液体"
            // or has exactly one link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("液体") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinked = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
            }
        }
    }

    void LateUpdate()
    {
        bool isPlaying = PS.isPlaying;
    }

    private void Update()
    {
        // While an iTween component is attached the layer becomes 0, so the "液体"-layer branches
        // below are skipped as long as it stays 0.
        if (transform.GetComponent<iTween>())
        {
            gmeObjMain.layer = 0;
        }

        // Drag phase: the ray reaches only the "液体" layer, out to a distance of 100.
        if (gmeObjMain.layer == LayerMask.NameToLayer("液体") && Lab3D.mouseState == MouseState.MouseDown)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            LayerMask layerMask = 0;  //动态修改层级所需的变量
            // Bit mask for a single layer: if that layer's index were 8, the mask would be 256.
            layerMask = 1 << LayerMask.NameToLayer("液体");//物体的层级  
            LabObjectChem labRongQi2 = null;
            if (Physics.Raycast(ray, out RaycastHit hit, 100, layerMask))
            {
                // Only a hit on one of Lab3D.Players is handled, and the loop stops after the
                // first match.
                foreach (GameObject gmePlayer in Lab3D.Players)
                {
                    if (hit.transform != gmePlayer.transform)
                    {
                        continue;
                    }

                    bool isCanAdd = false;
                    for (int i = 0; i < CanAddYPByYC.Length; i++)
                    {
                        if (hit.transform.gameObject.name.StartsWith(CanAddYPByYC[i]))
                        {
                            labRongQi2 = Lab3D.FindLabObjectByGameObject(hit.transform.gameObject) as LabObjectChem;
                            isCanAdd = true;
                            break;
                        }
                    }

                    // A target without a whitelisted prefix, or one that is sealed (isMiFeng),
                    // disarms both flags. Short-circuit evaluation keeps the null labRongQi2 from
                    // being read when no prefix matched.
                    if (!isCanAdd || labRongQi2.chemContainer.isMiFeng)
                    {
                        isAddYP = false;
                        isDelYP = false;
                        gmeRongQi = null;
                        break;
                    }

                    // A spoon holding a solid goes down the unload path (isDelYP), and an empty
                    // one goes down the load path (isAddYP).
                    if (isHaveSolid())
                    {
                        if (hit.transform.gameObject.name.StartsWith("液体"))
                        {
                            // Only an upright target (local z within 0.01 of 0) is used. Otherwise
                            // the loop breaks and the flags stay as they were.
                            if (Mathf.Abs(hit.transform.localEulerAngles.z - (0)) > 0.01f)
                            {
                                break;
                            }
                            // Height comes from the child scale. For example, scale.x 0.513 gives
                            // 1, so the spoon sits 1 * 0.12 + 0.015 = 0.135 above the target, 0.06
                            // to its right, at z 0, tilted 15 degrees.
                            float scaleLiquid = hit.transform.Find("液体").localScale.x / 0.513f;
                            gmeObjMain.transform.position = new Vector3(hit.transform.position.x + 0.06f, scaleLiquid * 0.12f + 0.015f + hit.transform.position.y, 0);
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                            isDelYP = true;
                            isFirstChangePosition = true;
                            Lab3D.isMouseCtrlButton = true;
                            gmeRongQi = hit.transform.gameObject;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                        }
                        else if (hit.transform.gameObject.name.StartsWith("瓶"))
                        {
                            if (Mathf.Abs(hit.transform.localEulerAngles.z - (0)) > 0.01f)
                            {
                                break;
                            }
                            float scaleLevel = hit.transform.Find("液面").localScale.x / 0.513f;
                            gmeObjMain.transform.position = new Vector3(hit.transform.position.x + 0.06f, scaleLevel * 0.12f + 0.015f + hit.transform.position.y, 0);
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                            isDelYP = true;
                            isFirstChangePosition = true;
                            Lab3D.isMouseCtrlButton = true;
                            gmeRongQi = hit.transform.gameObject;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                        }
                        else
                        {
                            // For other targets the mouse state is set to None here, so the
                            // release block further down runs in this same Update call and starts
                            // unloading at once.
                            Lab3D.mouseState = MouseState.None;
                            gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hit.transform.gameObject, "水平面").transform.position;
                            gmeRongQi = hit.transform.gameObject;
                            labAddYPByYC = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
                            isFirstChangePosition = true;
                            // Orientation follows the target's z tilt. If isTalmeRel, or a "量筒"
                            // tilted 90 or less, z 30 gives (0, 180, 60); otherwise z 30 gives (0,
                            // 0, 120).
                            if (labRongQi2.labRongQi.isTalmeRel
                                || (labRongQi2.gmeObj.name.StartsWith("量筒") && labRongQi2.gmeObj.transform.localEulerAngles.z <= 90))
                            {
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 180, 90 - gmeRongQi.transform.localEulerAngles.z);
                            }
                            else
                            {
                                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, gmeRongQi.transform.localEulerAngles.z + 90);
                            }
                            isDelYP = true;
                            Lab3D.isMouseCtrlButton = true;
                        }
                    }
                    else
                    {
                        // An empty spoon arms loading only for "钢管" or "瓶". Any other whitelisted
                        // prefix leaves isAddYP false.
                        if (hit.transform.gameObject.name.StartsWith("钢管"))
                        {
                            gmeObjMain.transform.position = Lab3D.GetChildGameObjectStartsWith(hit.transform.gameObject, "水平面").transform.position;
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 90);
                            isAddYP = true;
                            isFirstChangePosition = true;
                            Lab3D.isMouseCtrlButton = true;
                            gmeRongQi = hit.transform.gameObject;
                        }
                        else if (hit.transform.gameObject.name.StartsWith("瓶"))
                        {
                            float scaleLevel = hit.transform.Find("液面").localScale.x / 0.513f;
                            gmeObjMain.transform.position = new Vector3(hit.transform.position.x + 0.06f, scaleLevel * 0.12f + 0.015f + hit.transform.position.y, 0);
                            gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 15);
                            isAddYP = true;
                            isFirstChangePosition = true;
                            Lab3D.isMouseCtrlButton = true;
                            gmeRongQi = hit.transform.gameObject;
                        }
                    }
                    break;
                }
            }
            else if (isFirstChangePosition)
            {
                isAddYP = false;
                isDelYP = false;
                gmeRongQi = null;
                isFirstChangePosition = false;
                Lab3D.isMouseCtrlButton = false;
                Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
                transform.position = Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
                gmeObjMain.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // Release phase: the flags armed during the drag start their coroutine once and are then
        // cleared.
        if (gmeObjMain.layer == LayerMask.NameToLayer("液体") && Lab3D.mouseState == MouseState.None)
        {
            if (isAddYP)
            {
                // Approach point 0.08 units short of the target centre, along the line from the
                // spoon. GetYP's first wait matches this 1 s move.
                Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.08f, 1f);
                StartCoroutine("GetYP");
                isAddYP = false;
            }
            if (isDelYP)
            {
                // Records each solid's current grams as a fixed rate, so streaming later moves
                // snapshot grams times deltaTime per frame. YPname ends as the last solid found,
                // which sets the particle colour.
                for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
                {
                    if (labObj.chemContainer.yp[i].wutai == "固体")
                    {
                        YPname = labObj.chemContainer.yp[i].symbol;
                        oneYPZhiLiangInYC.Add(j, new KeyValuePair<string, float>(YPname, labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(YPname)]));
                        j++;
                    }
                }

                // A "液体" target tilts the spoon to -40 on x and unloads right away. Other targets
                // move it 0.085 * scale.x short of the target first, and DelYP waits for that
                // move.
                if (gmeRongQi.name.StartsWith("液体"))
                {
                    iTween.RotateTo(gmeObjMain, new Vector3(-40, gmeObjMain.transform.localEulerAngles.y, gmeObjMain.transform.localEulerAngles.z), 1f);
                    StartCoroutine("DelYPToShaoBei");
                    isDelYP = false;
                }
                else
                {
                    Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
                    iTween.MoveTo(gmeObjMain, gmeRongQi.transform.position - dir.normalized * 0.085f * gmeObjMain.transform.localScale.x, 1f);
                    StartCoroutine("DelYP");
                    isDelYP = false;
                }
            }
        }

        // Streaming while particles play. For a "液体" target the loop stops after entry 0, moving
        // snapshot * dt from spoon to target: 2 g at dt 0.02 gives 0.04 g per frame.
        if (PS.isPlaying && !isStopSend)
        {
            isFirstChangePosition = false;
            for (int i = 0; i < oneYPZhiLiangInYC.Count; i++)
            {
                if (gmeRongQi.name.StartsWith("液体"))
                {
                    labAddYPByYC.chemContainer.AddYP_By_g(oneYPZhiLiangInYC[i].Key, oneYPZhiLiangInYC[i].Value * Time.deltaTime);
                    labObj.chemContainer.AddYP_By_g(oneYPZhiLiangInYC[i].Key, -oneYPZhiLiangInYC[i].Value * Time.deltaTime);
                    sumZhiLiangYP(oneYPZhiLiangInYC);
                    gmeObjMain.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                    gmeObjMain.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }

                // Other targets receive 0.975 * 2 * snapshot * dt with no deduction from the
                // spoon, which DelYP later empties. 2 g at dt 0.02 gives 0.078 g per frame.
                labAddYPByYC.chemContainer.AddYP_By_g(oneYPZhiLiangInYC[i].Key, 0.975f * oneYPZhiLiangInYC[i].Value * Time.deltaTime * 2f);
                LabRongQi.UpdateChemContainer(labAddYPByYC.chemContainer, 0f);
                // The turbine turns at 70 degrees per second, with its direction set by whether
                // the target's z angle is below 90.
                if (gmeRongQi.transform.eulerAngles.z < 90)
                {
                    gmeChild.transform.Rotate(new Vector3(70, 0, 0) * Time.deltaTime);
                }
                else
                {
                    gmeChild.transform.Rotate(new Vector3(-70, 0, 0) * Time.deltaTime);
                }
            }
        }

        // Shadows are cast while the object is handled on "液体", or whenever
        // Lab3D.isAlwaysShowShadow is set.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("液体"))
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        labObj.labRongQi.DealYiChu(labObj);

        // Mass is the rigidbody mass (0 without one) plus grams * 0.001 minus all_fuli, plus
        // linked-by masses. For example, no rigidbody, 3.3 g and fuli 0 give 0.0033. Linked
        // objects being dragged on "液体" are left out.
        labObj.mass = 0;
        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            labObj.mass = rb.mass;
        }
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        //计算每个子标签带来的质量等 
        foreach (Lab3D.LinkedBy lb in labObj.linkedBys)
        {
            LabObject LabObject = Lab3D.FindLabObjectByGuid(lb.linkByGuid);

            if (Lab3D.mouseState == MouseState.MouseDown && LabObject.gmeObj.layer == LayerMask.NameToLayer("液体"))
            {
                continue;
            }

            labObj.mass += LabObject.mass;
        }

        // Properties are published, links resolved, this transform adjusted and clamped, then the
        // properties are published again so they carry the clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }



    /// <summary>
    /// Sums the spoon's current grams for every snapshot symbol and stores the total in
    /// remainYPZhiLiangInYC. With an empty snapshot the field keeps its previous value. Update
    /// ignores the returned value.
    /// </summary>
    private float sumZhiLiangYP(Dictionary<int, KeyValuePair<string, float>> oneYPZhiLiangInYC)
    {
        float YPsu = 0;

        for (int i = 0; i < oneYPZhiLiangInYC.Count; i++)
        {
            YPsu += labObj.chemContainer.yp_zhiliang[labObj.chemContainer.GetYPIndex(oneYPZhiLiangInYC[i].Key)];
            remainYPZhiLiangInYC = YPsu;
        }
        YPsu = 0;
        return remainYPZhiLiangInYC;

    }


    /// <summary>
    /// 从药品中取药到药勺的方法 
    /// </summary>
    /// <returns></returns>
    IEnumerator GetYP()
    {
        // Waits out the 1 s approach, then moves to the target's "水平面" child, offset by 0.08 *
        // scale.x.
        yield return new WaitForSeconds(1.0f);

        Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "水平面").transform.position - dir.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);

        LabObjectChem labRongQi = Lab3D.FindLabObjectByGameObject(gmeRongQi) as LabObjectChem;
        // Total solid volume in the source. Each solid gets a share of 3.3 g in proportion to its
        // volume: volumes 1 and 3 give 0.825 g and 2.475 g.
        float solidTiJi = 0;
        for (int i = 0; i < labRongQi.chemContainer.yp.Count; i++)
        {
            if (labRongQi.chemContainer.yp[i].wutai == "固体")
            {
                solidTiJi += labRongQi.chemContainer.yp_tiji[i];
            }
        }

        for (int i = 0; i < labRongQi.chemContainer.yp.Count; i++)
        {
            if (labRongQi.chemContainer.yp[i].wutai != "固体")
            {
                continue;
            }
            YPname = labRongQi.chemContainer.yp[i].symbol;
            float fetchZhiLiang = 3.3f * labRongQi.chemContainer.yp_tiji[i] / solidTiJi;
            // A solid holding no more than its share is taken whole. Otherwise exactly the share
            // moves, and the source is refreshed after each solid.
            if (labRongQi.chemContainer.yp_zhiliang[i] <= fetchZhiLiang)
            {
                labObj.chemContainer.AddYP_By_g(YPname, labRongQi.chemContainer.yp_zhiliang[i]);
                labRongQi.chemContainer.AddYP_By_g(YPname, -labRongQi.chemContainer.yp_zhiliang[i]);
            }
            else
            {
                labObj.chemContainer.AddYP_By_g(YPname, fetchZhiLiang);
                labRongQi.chemContainer.AddYP_By_g(YPname, -fetchZhiLiang);
            }
            LabRongQi.UpdateChemContainer(labRongQi.chemContainer, 0f);
        }

        yield return new WaitForSeconds(0.5f);
        // After 0.5 s the spoon tilts to 13 degrees on z.
        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 13), 0.5f);
    }
    /// <summary>
    /// 从药品中减药到量筒 
    /// </summary>
    /// <returns></returns>
    IEnumerator DelYP()
    {
        // Particles start after the 1 s approach, tinted with YPname's colour if the spoon still
        // holds it.
        yield return new WaitForSeconds(1.0f);

        PS.Play();
        isStopSend = false;
        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
        }
        PS.startSize = 0.0001f;

        // Streaming lasts about 0.5 s. At 1.95 * snapshot per second the target gains about 0.975
        // of each snapshot mass, depending on frame timing.
        yield return new WaitForSeconds(0.5f);

        PS.Stop();
        PS.Clear();
        // The spoon is then emptied completely and the snapshot reset, so the next unload starts
        // its keys at 0.
        labObj.chemContainer.ClearYP();
        //重置药匙 
        oneYPZhiLiangInYC.Clear();
        j = 0;

        Vector3 dir = gmeRongQi.transform.position - gmeObjMain.transform.position;
        iTween.MoveTo(gmeObjMain, Lab3D.GetChildGameObjectStartsWith(gmeRongQi, "水平面").transform.position - dir.normalized * 0.08f * gmeObjMain.transform.localScale.x, 1f);

        // After the 0.8 s move back to "水平面", both the spoon and the turbine return to zero
        // rotation.
        yield return new WaitForSeconds(0.8f);

        iTween.RotateTo(gmeObjMain, new Vector3(0, 0, 0), 0.5f);
        //停止涡轮转动
        iTween.RotateTo(gmeChild, Vector3.zero, 0.5f);
    }

    /// <summary>
    /// 从药匙中减药到另一个容器中的方法 
    /// </summary>
    /// <returns></returns>
    IEnumerator DelYPToShaoBei()
    {
        // Particles start with no wait, and Update streams for about 1 s, so about the whole
        // entry-0 snapshot leaves the spoon.
        PS.Play();
        isStopSend = false;
        if (labObj.chemContainer.GetYPIndex(YPname) != -1)
        {
            ChemYP chemYP = labObj.chemContainer.yp[labObj.chemContainer.GetYPIndex(YPname)];
            PS.startColor = new Color(chemYP.color_R, chemYP.color_G, chemYP.color_B, chemYP.color_A);
        }

        yield return new WaitForSeconds(1.0f);

        PS.Stop();
        PS.Clear();
        LabRongQi.UpdateChemContainer(labAddYPByYC.chemContainer, 0f);
        iTween.RotateTo(gmeObjMain, Vector3.zero, 1f);
        // The spoon's contents are cleared only when 0.02 g or less remains. A larger remainder
        // stays loaded for another unload.
        if (remainYPZhiLiangInYC <= 0.02f)
        {
            labObj.chemContainer.ClearYP();
        }
        oneYPZhiLiangInYC.Clear();
        j = 0;
    }

    /// <summary>
    /// 判断是否有固体的方法 
    /// </summary>
    /// <returns></returns>
    private bool isHaveSolid()
    {
        // True if any entry's wutai is "固体". An empty container gives false.
        bool IsSolid = false;
        for (int j = 0; j < labObj.chemContainer.yp.Count; j++)
        {
            if (labObj.chemContainer.yp[j].wutai == "固体")
            {
                IsSolid = true;
                break;
            }
        }
        return IsSolid;
    }
    //第一种处理粒子节点和药品节点的方法 
    void FenMoXiuZhengInRongQi(ParticleSystem ps, GameObject otherGmeObj)
    {
        // Post-processes live particles against a container. With isTalmeRel, particles outside
        // every container are moved far away with zero lifetime. Otherwise only particles below
        // the first HR height (0.001 in local y) are removed.
        LabObjectChem labRongQi = Lab3D.FindLabObjectByGameObject(otherGmeObj) as LabObjectChem;

        var particles = new ParticleSystem.Particle[ps.particleCount];
        int n = ps.GetParticles(particles);

        for (int i = 0; i < n; i++)
        {
            Vector3 posParticle = labRongQi.gmeObj.transform.InverseTransformPoint(particles[i].position);

            float y = posParticle.y;

            if (labRongQi.labRongQi.isTalmeRel)
            {
                if (LabRongQi.WorldPositionInWitchRongQi(particles[i].position, out _) != null)
                {
                    continue;
                }
                particles[i].position = new Vector3(0, 0, 10000);
                particles[i].remainingLifetime = 0;
                continue;
            }

            if (y < labRongQi.labRongQi.HRStep[0, 0])
            {
                particles[i].position = new Vector3(0, 0, 1000);
                particles[i].remainingLifetime = 0;
            }
        }
        // Writes back exactly the n particles read, so the changed lifetimes and positions take
        // effect.
        ps.SetParticles(particles, n);
    }
}
