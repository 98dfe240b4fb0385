/*
 * Drives a grabbable tool in a 3D lab scene that picks up the NaShape object from gmeGuangKouPing
 * and sets it down on other objects, using DOTween moves and timed coroutines. Awake registers a
 * LabObject with menu and position limits in Lab3D.labObjs, and Start finds the LabObjectChem for
 * gmeGuangKouPing and loads hint strings. Each frame, Update probes downward with a short ray; if
 * the held tool is released over an object whose root name starts with chm_ptm_001 or chm_bzd_001
 * while carrying Na, it moves above it and starts the hand-over coroutine. The fields isMove,
 * isHaveNa and Na are shared by Update, OnTriggerEnter and the coroutines.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class chm_gao_011_NieZi : MonoBehaviour
{

    /* ----------自动插入的--开始---------- */
    public GameObject gmeGuangKouPing;
    /// <summary>
    /// Filled in Start by matching gmeGuangKouPing in Lab3D.labObjs; OnTriggerEnter reads its
    /// linkedBys only after confirming the collider is gmeGuangKouPing.
    /// </summary>
    private LabObjectChem labGuangKouPing;
    /* ----------自动插入的--结束---------- */

    public GameObject bigNieZi;
    /// <summary>
    /// bigNieZi and smallNieZi are toggled as a pair: small is shown while carrying Na, big when
    /// empty.
    /// </summary>
    public GameObject smallNieZi;
 

    /// <summary>
    /// Set by OnTriggerEnter and cleared by the hand-over coroutines; a drop in Update needs both
    /// this and a non-null Na.
    /// </summary>
    public bool isHaveNa;
    public GameObject NaShape;
    /// <summary>
    /// Set the first time the tool is held with the mouse down and has a Rigidbody, and never
    /// cleared here, so pickup from gmeGuangKouPing is only possible after a grab.
    /// </summary>
    bool canGetNa;

    /// <summary>
    /// Null until waitForNa assigns NaShape, and not reset afterwards, so isHaveNa is what keeps a
    /// drop from repeating.
    /// </summary>
    GameObject Na;
    GameObject NaParent = null;
    /// <summary>
    /// While true, Update forces the tool and NaParent onto the ConstraindFreeObj layer every
    /// frame, so neither can be grasped during a tween.
    /// </summary>
    bool isMove;
    /// <summary>
    /// changeColor and timer drive the fade in Update; timer only grows, so the fade runs once.
    /// </summary>
    bool changeColor;
    float timer;
    Animator animator;
    /// <summary>
    /// Taken from the target's SkinnedMeshRenderer in Update; stays null until a chm_bzd_001 drop,
    /// which keeps the fade off.
    /// </summary>
    Material material = null;

    /* ----------自动插入的--开始---------- */

    private LabObject labObj;

    

    /* ----------自动插入的--结束---------- */

    //提示内容
    string strHint;
    string strStep2;
    string strStep3;
    string strStep4;

    string strBuZhou2;
    string strBuZhou3;
    string strBuZhou4;

    Ray ray;
    RaycastHit hit;
  
    /// <summary>
    /// The object name uses the counter before its post-increment, and showName uses ObjNameNO - 1
    /// to get the same number: with a counter of 5, both become tag plus 5 and the counter ends at
    /// 6.
    /// </summary>
    void Awake()
    {

        /* ----------自动插入的--开始---------- */

        // 初始化对象名称
        gameObject.name = Parameters.tag + Lab3D.ObjNameNO++;

        labObj = new LabObject();


        //初始化属性--------------开始--------------

        labObj.gmeObj = gameObject;

        // 是否可使用菜单
        labObj.isMenuEnable = true;

        // 预制件名称
        labObj.prefabName = "";

        // 对象名称
        labObj.name = gameObject.name;

        // 菜单
        labObj.labMenu = new LabMenu();

        // 菜单位置
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);

        // 菜单名称列表
        labObj.labMenu.strMenu = new string[] { "查看属性" };

        //已完成状态之枚举, 用于菜单
        labObj.labMenu.iMenuState = new int[] { 0 };

        // Must match the single entry in strMenu and iMenuState.
        labObj.labMenu.iCount = 1;

        //单个对象独有设置对话框
        labObj.settingDialogName = "";

        // 对象位置
        labObj.position0 = transform.position;

        // 对象旋转欧拉角
        labObj.eulerAngles0 = transform.eulerAngles;

        // 对象缩放系数
        labObj.scale0 = transform.localScale;

        // 父对象名称
        labObj.parentName = "";

        // 物体显示名称
        labObj.showName = Parameters.tag + (Lab3D.ObjNameNO - 1);

        //初始化属性--------------结束--------------

        //限制属性--------------开始--------------

        // 限制物体位置

        // 限X轴
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;

        // 限Y轴
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;

        // 限Z轴
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // 限制物体欧拉角

        // 限euler X轴
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;

        //限Euler Y轴
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;

        //限Euler Z轴
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        // 限制物体速度

        // 限 x轴
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;

        // 限 Y轴
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;

        // 限 Z轴
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;

        //限制属性--------------结束--------------

        // 位置: 最小值
        labObj.limitMinPosition = new Vector3(
                Lab3D.labScene.desktopMin.x + 0.08f,
                Lab3D.labScene.desktopMin.y + 0.005f,
                Lab3D.labScene.desktopMin.z + 0.04f);

        // 位置: 最大值
        labObj.limitMaxPosition = new Vector3(
                Lab3D.labScene.desktopMax.x - 0.08f,
                Lab3D.labScene.desktopMax.y + 2000,
                Lab3D.labScene.desktopMax.z - 0.04f);

        // 欧拉角: 最小值
        labObj.limitMinEulerAngles = new Vector3(0, -90, 0);

        // 速度最小值
        labObj.limitMinVelocity = Vector3.zero;

        //关闭Rigidbody
        labObj.isRigidbody = false;

        //供再次生成物体时, 相关参数的初始化处理

        // 是否使用刚体
        labObj.isKinematic = false;

        // 是否使用重力
        labObj.isUseGravity = false;

        // 是否触发阴影投射组件("√", true; "×", false )
        labObj.isCastShadows = true;

        // Registering in Awake lets the Start scans of other objects, including the loop below,
        // find this entry.
        Lab3D.AddTCBoxA(labObj, "");

        // 对象集创建与初始化
        Lab3D.labObjs.Add(labObj);


        /* ----------自动插入的--结束---------- */

    }

    void Start()
    {

        /* ----------自动插入的--开始---------- */
        
        //自动遍历赋值
        foreach (LabObject x in Lab3D.labObjs)
        {          
            // If several entries share this GameObject, the last one wins; the as cast gives null
            // for an entry that is not a LabObjectChem.
            if (x.gmeObj == this.gmeGuangKouPing)
            {
                this.labGuangKouPing = x as LabObjectChem;
            }
        }

        /* ----------自动插入的--开始---------- */
        //标准多个初始化处理

        // 将"位置0"赋值给对象位置
        labObj.gmeObj.transform.position = labObj.position0;

        // 将"欧拉角0"赋值给对象欧拉角
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // The rotation is reset to identity first so eulerAngles0 is applied absolutely rather
        // than added to the current rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        // 将"缩放系数0"赋值给对象缩放系数
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this block runs only if it is changed before Start.
        if (labObj.isRigidbody)
        {
            // 是否使用重力
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            // 是否使用刚体
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        // 调整物体位置
        Lab3D.FixPosition(labObj);

        //矫正速度
        Lab3D.FixVelocity(labObj);

        /* ----------自动插入的--结束---------- */

        /*
        初始化“连接对”属性

        "连接起点属性"初始化  
        */
        // 初始化所有关联对象的"连接起点属性"和"防重复属性"
        UpdateLinkToPropertys();

        /*
        初始化“连接对”属性

        "连接终点属性"初始化
        */
        UpdateLinkByPropertys();

        strHint = Lab3D.languagesDic["抓住器材"];
        strStep2 = Lab3D.languagesDic["抓取钠"];
        strStep3 = Lab3D.languagesDic["钠加入冷水"];
        strStep4 = Lab3D.languagesDic["钠加入乙醇"];

        strBuZhou2 = Lab3D.languagesDic["步骤抓取钠"];
        strBuZhou3 = Lab3D.languagesDic["步骤钠加入冷水"];
        strBuZhou4 = Lab3D.languagesDic["步骤钠加入乙醇"];

        // Running Update once here applies the probe, limits and links before the first frame.
        Update();
    }

    void Update()
    {
        ray.origin = transform.position;
        ray.direction = Vector3.down;
        // Shifting 1 by the layer index and inverting the mask lets the ray hit every layer except
        // ConstraintFreeObj.
        int layerMask = 1 << LayerMask.NameToLayer("ConstraintFreeObj");
        layerMask = ~layerMask;
        // The probe reaches only 0.05 units below the tool's pivot, so a drop needs the tool held
        // close above the target.
        if (Physics.Raycast(ray, out hit, 0.05f, layerMask))
        {
            GameObject keyObj = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
            // Being on the grasped layer with mouseState None is the release moment; while the
            // button is down, the lower block handles the grab instead.
            if (gameObject.layer == LayerMask.NameToLayer("GraspedConstraindFreeObj") && Lab3D.mouseState == MouseState.None)
            {
                if (keyObj.name.StartsWith("chm_ptm_001"))
                {
                    if (Na != null && isHaveNa)
                    {
                        isMove = true;
                        NaParent = keyObj;
                        // The tool moves to 0.02 above the target over 1 s, and the coroutine also
                        // waits 1 s, so reparenting happens as the move ends.
                        transform.DOMove(new Vector3(keyObj.transform.position.x, keyObj.transform.position.y + 0.02f, keyObj.transform.position.z), 1f);
                        StartCoroutine(PutDownNaForPeiYangMin(0.006f));
                    }
                }
                else if (keyObj.name.StartsWith("chm_bzd_001"))
                {
                    if (Na != null && isHaveNa)
                    {
                        isMove = true;
                        NaParent = keyObj;
                        transform.DOMove(new Vector3(keyObj.transform.position.x, keyObj.transform.position.y + 0.02f, keyObj.transform.position.z), 1f);
                        // Cached for CaShiNa and for the colour fade below.
                        animator = keyObj.GetComponent<Animator>();
                        material = keyObj.GetComponentInChildren<SkinnedMeshRenderer>().material;
                        StartCoroutine(CaShiNa());
                    }
                }
            }
        }

        if (isMove)
        {
            gameObject.layer = LayerMask.NameToLayer("ConstraindFreeObj");
            // ShowLine.IsResUse is raised only when ShowLine currently points at this tool or at
            // NaParent.
            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }
            if (NaParent != null)
            {
                NaParent.layer = LayerMask.NameToLayer("ConstraindFreeObj");
                if (ShowLine.UseObj == NaParent)
                {
                    ShowLine.IsResUse = true;
                }
            }
        }

        if (material && changeColor)
        {
            timer += Time.deltaTime;
            // The colour moves from white to (191,191,183)/255 over 5 s: at timer 2.5 the factor
            // is 0.5, and after 5 s Lerp clamps at the end colour.
            material.color = Color.Lerp(Color.white, new Color(191f / 255f, 191f / 255f, 183f / 255f, 1f), timer / 5);
        }

        // While held: fixed orientation, the minimum height raised from +0.005 to +0.016 above the
        // desktop, physics frozen and velocity zeroed.
        if (gameObject.layer == LayerMask.NameToLayer("GraspedConstraindFreeObj") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.transform.localEulerAngles = new Vector3(0f, -90f, -90f);
                labObj.limitMinPosition = new Vector3(
                        Lab3D.labScene.desktopMin.x + 0.08f,
                        Lab3D.labScene.desktopMin.y + 0.016f,
                        Lab3D.labScene.desktopMin.z + 0.04f);
                canGetNa = true;
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // When not held, gravity and kinematic flags come back from labObj (both false from
            // Awake), and only vertical velocity is kept.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Links are refreshed around UpdateLinkTos and the transform update so the start
        // properties follow the position after FixPosition moves it.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        /* ----------自动插入的--开始---------- */

        // 调整物体位置
        Lab3D.FixPosition(labObj);

        //矫正速度
        Lab3D.FixVelocity(labObj);

        /* ----------自动插入的--结束---------- */

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// 根据　连接对: ”连接终点属性”　更新关联联接点属性
    /// </summary>
    public void UpdateLinkByPropertys()
    {
       
    }

    /// <summary>
    /// 根据自身属性, 定位"连接起点"　保证相对位置一致
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Each start property simply copies the object's current position.
        foreach (Lab3D.LinkToProperty ltP in labObj.linkToPropertys)
        {
            //更改起点属性的位置
            ltP.position = labObj.gmeObj.transform.position;
        }
    }

    // 根据"关联对象"的"连接起点属性"来改变自身位置
    public void UpdateTransFormForLink()
    {
        // A tool held with the mouse down is not pulled back by its links.
        if(gameObject.layer == LayerMask.NameToLayer("GraspedConstraindFreeObj"))
        {
            if(Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }
        foreach (Lab3D.LinkedTo item in labObj.linkedTos)
        {
            // Any link other than LinkFor金属钠2 makes the tool kinematic and snaps it to the linked
            // position plus relativePosition; with several such links, the last one sets the
            // position.
            if (item.linkType != "LinkFor金属钠2")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                transform.position = item.linkByProperty.position + item.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("GraspedConstraindFreeObj") || labObj.linkedTos.Count == 1)
            {
                // For LinkFor金属钠2, only z is copied from the linked object, and only while held or
                // when it is the only link.
                GameObject naParent = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
                transform.position = new Vector3(transform.position.x, transform.position.y, naParent.transform.position.z);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Pickup needs the trigger to be gmeGuangKouPing with nothing linked to it, the tool
        // empty, Na unset and canGetNa raised.
        if (other.gameObject == gmeGuangKouPing && labGuangKouPing.linkedBys.Count == 0 && !isHaveNa && Na == null && canGetNa)
        {
            // Pickup is skipped while gmeGuangKouPing itself is being held.
            if (other.gameObject.layer == LayerMask.NameToLayer("GraspedConstraindFreeObj"))
            {
                return;
            }

            isHaveNa = true;
            isMove = true;
            NaParent = other.gameObject;

            if (ShowLine.UseObj == gameObject)
            {
                ShowLine.IsResUse = true;
            }

            // The tool snaps to the ModelNaShape child, then sinks 0.03 over 1 s, which waitForNa
            // waits out before attaching.
            transform.position = Lab3D.GetChildGameObjectByName(gmeGuangKouPing, "ModelNaShape").transform.position;
            transform.DOMove(transform.position - new Vector3(0f, 0.03f, 0f), 1f);
            StartCoroutine(waitForNa());
            return;
        }

        if (other.name.StartsWith("chm_gao_011") && !isHaveNa)
        {
            if (other.transform.parent == null)
            {
                // These first two SetActive calls are overridden by the pair below in the same
                // call, so the end state is small on and big off.
                bigNieZi.SetActive(true);
                smallNieZi.SetActive(false);
                other.transform.SetParent(transform);
                isHaveNa = true;
                smallNieZi.SetActive(true);
                bigNieZi.SetActive(false);
                other.transform.position = transform.position + new Vector3(0.0059f, -0.01f, 0f);
            }
        }
    }

    /// <summary>
    /// After the 1 s descent, NaShape is attached with a fixed local pose and the tool rises 0.1;
    /// the extra 1.2 s wait lets that rise finish before isMove is released.
    /// </summary>
    IEnumerator waitForNa()
    {
        yield return new WaitForSeconds(1f);
        Na = NaShape;
        Na.transform.SetParent(transform);
        smallNieZi.SetActive(true);
        bigNieZi.SetActive(false);
        Na.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        Na.transform.localPosition = new Vector3(0.01f, 0f, -0.0059f);
        transform.DOMove(transform.position + new Vector3(0f, 0.1f, 0f), 1f);
        // A negative amount removes 2 ml of "Na" from the container.
        labGuangKouPing.chemContainer.AddYP_By_ml("Na", -2);
        yield return new WaitForSeconds(1.2f);
        isMove = false;
        _MessageTiShi_S._instance.ShowMessage(strStep2, strBuZhou2);
    }

    /// <summary>
    /// yOffset is the local height of Na on the target; Update passes 0.006.
    /// </summary>
    IEnumerator PutDownNaForPeiYangMin(float yOffset)
    {
        yield return new WaitForSeconds(1f);
        Na.transform.SetParent(NaParent.transform);
        Na.transform.localPosition = new Vector3(0f, yOffset, 0f);
        isHaveNa = false;
        smallNieZi.SetActive(false);
        bigNieZi.SetActive(true);
        transform.DOMove(transform.position + new Vector3(0f, 0.02f, 0f), 0.2f);
        // A 0.3 s wait outlasts the 0.2 s lift before the tool can be grasped again.
        yield return new WaitForSeconds(0.3f);
        isMove = false;
        // isCaShi is set by CaShiNa, so this branch depends on a chm_bzd_001 drop having finished
        // earlier.
        if (Na.GetComponent<chm_gao_011_Na>().isCaShi)
        {
            _MessageTiShi_S._instance.ShowMessage(strStep4, strBuZhou4);
            // Moving to y 1000 takes the tool out of view once that step is done.
            gameObject.transform.position = new Vector3(0f, 1000f, 0f);
        }
        else
        {
            // Otherwise Na is detached to the scene root and a warning is shown for 2 s.
            Na.transform.SetParent(null);
            WaringMessage._instance.ShowWarningMesssage(strHint, 0, 2f);
        }
    }

    /// <summary>
    /// Places Na at a fixed local position inside the target, waits 1.2 s for the 0.04 lift, then
    /// triggers the target animation.
    /// </summary>
    IEnumerator CaShiNa()
    {
        yield return new WaitForSeconds(1f);
        Na.transform.SetParent(NaParent.transform);
        Na.transform.localPosition = new Vector3(-0.02235294f, 0.08117647f, 0f);
        smallNieZi.SetActive(false);
        bigNieZi.SetActive(true);
        transform.DOMove(transform.position + new Vector3(0f, 0.04f, 0f), 1f);
        yield return new WaitForSeconds(1.2f);
        isHaveNa = false;
        isMove = false;
        if (animator != null)
        {
            animator.SetFloat("ToState4", 1f);
            //材质变化条件
            changeColor = true;
            // After 2 s, Na is flagged isCaShi so a later chm_ptm_001 drop takes the success
            // branch in PutDownNaForPeiYangMin.
            yield return new WaitForSeconds(2f);
            Na.GetComponent<chm_gao_011_Na>().isCaShi = true;
            _MessageTiShi_S._instance.ShowMessage(strStep3, strBuZhou3);
        }
    }
}
