/*
 * Simulates a wooden stick in the lab scene that can soak up liquid, dry out, catch fire and burn
 * down. Awake registers a LabObjectChem with movement limits and a menu in Lab3D.labObjs. Start
 * seeds its container with 0.1 mol of C, which Update then treats as the full length when scaling
 * the body, core and flame. Each frame Update finds the enclosing container from the flame
 * position, then runs the soak or dry path, the ignition states kept in iDianRanState, and the
 * oxygen-driven flame logic. LateUpdate keeps the stick near a clamp on x, and _ShakeGame and
 * ZhengDangXiMie both lower _KongQiStartSize, so shaking or fast motion can put a small flame out.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class chm_gao_027_MuTiao_S : MonoBehaviour
{
    /// <summary>
    /// Material put on gmeHuoXin when Update lights the stick from state 1.
    /// </summary>
    public Material Huox;
    public GameObject gmeHuoXin;//火心
    public GameObject gmeBodyCube;//柴体
    public GameObject gmeFire;
    public GameObject cubeXin;//模拟内芯的物体
    public GameObject gmeShiCube;//湿透的柴体
    /// <summary>
    /// Seconds the wet part takes to dry; changeColorTime2 is compared with it for the color fade
    /// and for when heat may light the stick again.
    /// </summary>
    public float ganZaoTime;//干燥时间
    /// <summary>
    /// Seconds of the current soak; reset to zero by each drying frame, and read to time the
    /// soaking message.
    /// </summary>
    float changeColorTime1;
    /// <summary>
    /// Seconds of drying, advanced only while the wet cube is active; reset to zero by each
    /// immersed frame.
    /// </summary>
    float changeColorTime2;
    /// <summary>
    /// Only grows while immersed, so a later shallower dip keeps the deeper wet mark; reset to 0
    /// once dry.
    /// </summary>
    float ShiCubeY=0;//记录湿柴的y轴的scale
    GameObject gmeSmoke;
    /// <summary>
    /// -1 after soaking or going out, 0 when idle, 1 asks Update to light the flame, 2 while
    /// burning; it is public, so other code can set it.
    /// </summary>
    public int iDianRanState;
    public LabObjectChem labObj;
    public GameObject Text;//用于提示柴的类型
    bool canbeDianRang;//干燥后可以被点燃
    bool dianRang;//已经被点燃过
    /// <summary>
    /// 3 while the flame gives heat and 0 otherwise; decides whether the container reports
    /// HEATING_TYPE_HOT.
    /// </summary>
    float iHeatingType_HC;
    float _addiTween;
    /// <summary>
    /// Flame size used while oxygen is in the middle band; 0.03 when lit, driven to 0 by fast
    /// motion or by the end of a shake.
    /// </summary>
    float _KongQiStartSize;
    /// <summary>
    /// Flame position at the previous sample, used by ZhengDangXiMie to measure speed; Vector3.zero
    /// means no sample yet.
    /// </summary>
    Vector3 OldPos;
    /// <summary>
    /// Label text read from the Text TextMesh and put into the hint messages.
    /// </summary>
    string number;
    /// <summary>
    /// Language key of the liquid last soaked in, Water or Ethanol, looked up in Lab3D.languagesDic
    /// for messages.
    /// </summary>
    string rongYe = "";
    string strHint1;
    string strHint2;
    string strHint3;
    string strHint4;
    /// <summary>
    /// True when a new shake may start; cleared while one runs.
    /// </summary>
    bool _zhenDang = true;
    /// <summary>
    /// Pose at the start of a shake, restored when it ends.
    /// </summary>
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Time.time when the current shake began; a shake lasts 2 seconds.
    /// </summary>
    float startTimeZD;
    bool isShaking;//抖动状态
    /// <summary>
    /// 初始化函数，主要用于挂载的时候，做物体属性的初始化
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Each instance gets a distinct name from the shared Lab3D.ObjNameNO counter; the counter
        // is bumped right after, so showName uses ObjNameNO - 1 to get the same number.
        this.gameObject.name = "PlasticSpoon" + Lab3D.ObjNameNO;
        Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        //--------------物体化学属性设置----------------
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        labObj.showName = "火柴" + (Lab3D.ObjNameNO - 1);

        //--------------限制区----------------------
        labObj.limitEXType = ConstLimit.LIMIT_NONE;//限制区，0不是障碍物，1是玻璃那种有面积的，2是线限制
        // Euler Y is fixed while X and Z are free, and each position axis is held in an interval
        // between the desktop bounds set below.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // The stick may reach the exact desktop edges; Update raises the lowest allowed y later
        // when the stick is tilted or burning.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);

        //--------------物体初始化设置，当需要重新定位的时候设置----------------------
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;

        labObj.isFreeObject = false;//是否是自由物体，能不能直接拿起来，还是只能在摆放后再拿起来,true则直接可以选写，false需要按住shift
        labObj.parentName = "";//如果transform.parent为空，则为""，否则为有对象的外容器名字
        labObj.isRigidbody = false;//物体是否带刚体

        labObj.isKinematic = false;
        labObj.isUseGravity = false;

        labObj.isCastShadows = true;

        //--------------初始化三维菜单----------------------
        Lab3D.AddTCBoxA(labObj, "火柴");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();//普通物体的右键菜单
        // Two menu slots are allocated, but only the first gets a string and a state.
        labObj.labMenu.strMenu = new string[2];//下面要赋值的规则是，菜单字符串，状态
        labObj.labMenu.strMenu[0] = "KM";//kaimao开与关
        labObj.labMenu.iMenuState = new int[2];//0灭，1亮
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.iCount = 2;//默认的对象容器内有N项需要显示，这个是提供给有对象容器的物体
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);

        Lab3D.labObjs.Add(labObj);//这里做了基本的设置，放到列表里面下次进行统一设置。
    }
    /// <summary>
    /// 这个方法会在Awake之后调用，推荐此方法中的函数基本为 参数设置 这个类对象其他容器连接 的基础设置等
    /// 而在update方法中多是函数的判断与修改，这样在不同的物体类中的层次会比较分明
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // Smoke is found by child name prefix and stopped, so it plays only when Update puts out a
        // flame that was giving heat.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "Smoke");
        labObj.chemContainer.isMiFeng = true;
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        number = Text.GetComponent<TextMesh>().text;
        // 0.1 mol of C is the full stick; Update divides the remaining C by 0.1 to get the length
        // fraction, so 0.05 mol gives half scale.
        labObj.chemContainer.AddYP("C", 0.1f);//C
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("C")] = 1;

        strHint1 = Lab3D.languagesDic["strHi28"];//木头
        // Starts as no heat source; Update switches to HEATING_TYPE_HOT only while burning.
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.fMaxV = 1;
        strHint2 = Lab3D.languagesDic["MouseWood"];
        strHint3 = Lab3D.languagesDic["strHi20"];//燃烧

        strHint4 = Lab3D.languagesDic["strHi18"];//被消耗了
    }
    /// <summary>
    /// 如果物体体与外层的容器之间有相互影响的，或需要先进行更新的，这部分体现在函数的延迟执行中，
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LateUpdate()
    {
        // Acts only when the parent container's name starts with ClampParent; otherwise the
        // position is left alone.
        if (labObj.chemContainer.parentLabObj == null)
        {
            return;
        }
        if (!labObj.chemContainer.parentLabObj.name.StartsWith("ClampParent"))
        {
            return;
        }
        // Clamps the x offset from the clamp to ±0.006; with the clamp at x 1.0 and the stick at
        // 1.010, the stick moves to 1.006 while y and z are kept.
        if (this.transform.position.x - labObj.chemContainer.parentLabObj.gmeObj.transform.position.x > 0.006f)
        {


            this.transform.position = new Vector3(labObj.chemContainer.parentLabObj.gmeObj.transform.position.x + 0.006f, this.transform.position.y, this.transform.position.z);
        }
        else
        {
            if (this.transform.position.x - labObj.chemContainer.parentLabObj.gmeObj.transform.position.x < -0.006f)
            {
                this.transform.position = new Vector3(labObj.chemContainer.parentLabObj.gmeObj.transform.position.x - 0.006f, this.transform.position.y, this.transform.position.z);

            }
        }

        return;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {

        // On the UnLayer layer any tilt about x is replaced by a fixed 15 degree tilt about z, and
        // the lowest allowed y is raised by 0.2.
        if (this.gameObject.layer == LayerMask.NameToLayer("UnLayer"))//判断物体是否摆放在桌面上
        {
            if (transform.eulerAngles.x != 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 15);
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);
            }
        }

        //干燥的木条被加热到着火点
        if (labObj.chemContainer.wendu > 230 && !labObj.isDianRaning && canbeDianRang)
        {
            // Heat lights only a dry stick: canbeDianRang is set once drying ends, and cleared by
            // soaking or by H2O in its own container; isDianRaning stops this from firing again
            // while a light is pending.
            iDianRanState = 1;
            labObj.isDianRaning = true;
            dianRang = true;
        }

        if (labObj.isDianRaning)
        {
            // With exactly one object linked by this stick, the ignition is dropped and the state
            // returns to 0.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else if (iDianRanState == 1)//说明在外部直接点燃柴
            {
                // State 1 starts the flame at size 0.03 and moves to state 2, so this block runs
                // once per ignition.
                labObj.isDianRaning = false;
                gmeFire.SetActive(true);
                gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeFire.GetComponent<ParticleSystem>().Play();
                }
                _KongQiStartSize = 0.03f;
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                iDianRanState = 2;
            }
        }

        // Kept so a parent change can be detected after the container lookup below.
        var oldparent = labObj.parentName;

        //修改对象容器，这个会自动修改物体的Y轴，使物质有一部分在一部分不在，
        LabObjectChem chem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out float dis);
        if (chem != null)
        {
            labObj.parentName = chem.name;
            labObj.chemContainer.parentLabObj = chem;

            if (dis > 0)
            {//木条不浸泡在有对象容器的液体中，湿的部分逐渐变干

                labObj.chemContainer.isInParentLiquid = false;
                if (gmeShiCube.activeSelf)
                {
                    changeColorTime2 += Time.deltaTime;
                    changeColorTime1 = 0f;
                    // Lerping from the current color with a growing t fades it to white, reaching
                    // it once changeColorTime2 reaches ganZaoTime; the core is recolored only if
                    // the stick never burned, so a charred tip stays dark.
                    gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color = Color.Lerp(gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color, Color.white, changeColorTime2 / ganZaoTime);
                    if (!dianRang)
                        gmeHuoXin.GetComponent<MeshRenderer>().material.color = Color.Lerp(gmeHuoXin.GetComponent<MeshRenderer>().material.color, Color.white, changeColorTime2 / ganZaoTime);
                }

            }
            else
            {//木条浸泡在有对象容器的液体中，如被水或酒精浸泡
                // Any container holding H2O counts as water, and every other liquid is absorbed as
                // C2H5OH, both at 0.0001 mol per second.
                if (chem.chemContainer.GetYPIndex("H2O") != -1)
                {
                    labObj.chemContainer.AddYP("H2O", 0.0001f * Time.deltaTime);
                    rongYe = "Water";
                }
                else
                {
                    labObj.chemContainer.AddYP("C2H5OH", 0.0001f * Time.deltaTime);
                    rongYe = "Ethanol";
                }
                // Wet height is how far the liquid surface lies above gmeHuoXin as a fraction of
                // the distance from gmeHuoXin to the pivot, divided by cos 15 degrees (0.2617994
                // rad) for the tilt and scaled by the remaining C.
                if ((chem.labRongQi.cutPlanePosition.y - gmeHuoXin.transform.position.y) / (this.transform.position.y - gmeHuoXin.transform.position.y) > ShiCubeY)
                {
                    gmeShiCube.SetActive(true);
                    ShiCubeY = ((chem.labRongQi.cutPlanePosition.y - gmeHuoXin.transform.position.y) / (this.transform.position.y - gmeHuoXin.transform.position.y)) / Mathf.Cos(0.2617994f) * labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C")] / 0.1f;

                    gmeShiCube.transform.localScale = new Vector3(1, ShiCubeY, 1);
                }

                changeColorTime1 += Time.deltaTime;
                changeColorTime2 = 0f;
                // Fades toward grey over about 2 seconds of immersion; the stick can no longer be
                // lit by heat, and a burning one is put out below through isInParentLiquid.
                gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color = Color.Lerp(gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color, new Color(0.6117647f, 0.6117647f, 0.6117647f), changeColorTime1 / 2);
                if (!dianRang)
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = Color.Lerp(gmeHuoXin.GetComponent<MeshRenderer>().material.color, new Color(0.6117647f, 0.6117647f, 0.6117647f), changeColorTime1 / 2);
                canbeDianRang = false;
                labObj.chemContainer.isInParentLiquid = true;
                iDianRanState = -1;
            }
        }
        else
        {
            // Outside any container the wet part keeps drying the same way as above.
            if (gmeShiCube.activeSelf)
            {
                changeColorTime2 += Time.deltaTime;
                changeColorTime1 = 0f;
                gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color = Color.Lerp(gmeShiCube.GetComponentInChildren<MeshRenderer>().material.color, Color.white, changeColorTime2 / ganZaoTime);
                if (!dianRang)
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = Color.Lerp(gmeHuoXin.GetComponent<MeshRenderer>().material.color, Color.white, changeColorTime2 / ganZaoTime);
            }
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
            chem = null;
        }

        // A new or lost parent makes the container recompute its automatic reactions.
        if (oldparent != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        if (iDianRanState == 2)
        {
            // Assumed to give heat; later steps drop it to 0 if the flame is out or too small.
            iHeatingType_HC = 3;//燃烧中为复合热源

            // Body, core, inner cube and lowest allowed y follow the remaining C; with 0.05 mol
            // the scale is 0.5, core y is -0.0975, the inner cube is 0.1 tall at y -0.0505, and
            // the lowest y is 0.101 above the desktop.
            float jinbu = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C")];
            gmeBodyCube.transform.localScale = new Vector3(1, jinbu / 0.1f, 1);
            gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (jinbu / 0.1f) + 0.0025f, 0);//长度改变了，位置也需要改变的
            gmeFire.transform.position = gmeHuoXin.transform.position;
            cubeXin.transform.localScale = new Vector3(0.001f, jinbu / 0.1f * 0.2f, 0.001f);//木条的内芯
            cubeXin.transform.localPosition = new Vector3(cubeXin.transform.localPosition.x, -0.1f * (jinbu / 0.1f) - 0.0005f, cubeXin.transform.localPosition.z);//长度改变了，位置也需要改变的
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + jinbu / 0.1f * 0.2f + 0.001f, Lab3D.labScene.desktopMin.z + 0);

            float proportion = 0;
            // Inside a container the oxygen share is O2 over all gas moles, taken as 0 when the
            // gas total is below 1e-10 so nothing is divided by almost zero.
            if (chem != null)
            {
                int yp_index = chem.chemContainer.GetYPIndex("O2");
                float O2_mol = 0;
                if (yp_index != -1)
                {
                    O2_mol = chem.chemContainer.yp_mol[yp_index];
                }
                float all_mol = chem.chemContainer.all_qiti_mol;
                if (all_mol < 1e-10)
                {
                    proportion = 0;
                }
                else
                {
                    proportion = O2_mol / all_mol;
                }
            }
            else
            {//在空气中燃烧
                // Open air counts as 21% oxygen, which falls in the middle band below, so the
                // flame size follows _KongQiStartSize.
                proportion = 0.21f;
                // A flame at size 0 or stopped gives no heat; otherwise C burns at 0.0005 mol per
                // second, so a full 0.1 mol stick lasts 200 seconds. C is taken here only in the
                // open-air branch.
                if (gmeFire.GetComponent<ParticleSystem>().startSize == 0 || !gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    iHeatingType_HC = 0;
                }
                else
                {
                    int index = labObj.chemContainer.GetYPIndex("C");
                    if (labObj.chemContainer.yp_mol[index] > 0)
                    {
                        labObj.chemContainer.yp_mol[index] -= 0.0005f * Time.deltaTime;
                    }
                }
            }

            // Above 22% oxygen the flame grows linearly; at 50% its size is 0.05 × 0.29 + 0.03 =
            // 0.0445.
            if (proportion > 0.22)
            {//氧气的比例高于空气中氧气的比例，火焰增大
                gmeFire.GetComponent<ParticleSystem>().startSize = (0.05f * (proportion - 0.21f) + 0.03f);
                iHeatingType_HC = 3;
                OldPos = gmeFire.transform.position;
            }
            else if (proportion > 0.03)
            {
                // Between 3% and 22% the flame keeps its air size, and fast motion can still put
                // it out.
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                ZhengDangXiMie();
            }
            else
            {//氧气不足，火焰熄灭
                // Below 3% the flame goes out; smoke plays only if it was still giving heat this
                // frame, and state -1 keeps this block from running again.
                if (iHeatingType_HC == 3)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = -1;
                iHeatingType_HC = 0;
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }

            // Remaining C is clamped to 0 so the scale never goes negative; the flame object is
            // deactivated, not just stopped.
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C")] <= 0)
            {//木条烧完了
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("C")] = 0;
                if (iHeatingType_HC == 3)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }

            // Other objects treat the stick as a heat source only while iHeatingType_HC is 3.
            if (iHeatingType_HC == 3)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;// 设置这块为复合热源
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        if (labObj.chemContainer.isInParentLiquid && iHeatingType_HC == 3)
        {//燃烧的木条浸入液体中，火焰熄灭
            iDianRanState = -1;
            iHeatingType_HC = 0;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        // A flame with a size in (0, 0.03] is checked for fast motion, though ZhengDangXiMie acts
        // only at exactly 0.03.
        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0)
        {
            ZhengDangXiMie();
        }

        //摇动的效果
        if (labObj.labRongQi.isZhenDang)
        {
            // Runs each frame while isZhenDang is set; _ShakeGame clears it when the shake ends or
            // cannot start.
            _ShakeGame();
        }

        // changeColorTime2 advances only while the wet cube is active, so once the cube is hidden
        // it stays above ganZaoTime + 1. The dry message shows during the first second past
        // ganZaoTime, and the cube is deactivated after that.
        if (changeColorTime2 > ganZaoTime)
        {//湿的木条已经干燥，可以被点燃
            canbeDianRang = true;
            gmeShiCube.transform.localScale = Vector3.zero;
            ShiCubeY = 0f;
            if (changeColorTime2 < ganZaoTime + 1)
            {
                WaringMessage._instance.ShowWarningMesssage(strHint1 + number + "," + Lab3D.languagesDic[rongYe] + strHint3, 2, 2f);
            }
            else
            {
                gmeShiCube.SetActive(false);
            }
        }
        // The soaking message shows during the second second of immersion.
        if (changeColorTime1 > 1 && changeColorTime1 < 2)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint1 + number + "," + strHint2 + Lab3D.languagesDic[rongYe] + strHint4, 2, 2f);
        }
        // Water in the stick's own container blocks lighting by heat even after the wet part has
        // dried.
        if (labObj.chemContainer.GetYPIndex("H2O") != -1)
        {
            canbeDianRang = false;
        }

        // Position and velocity are corrected last, after every move made above.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    //当出现类似联动的时候，进行处理
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Skipped while the stick is on UnLayer and the mouse is held down.
        if (gameObject.layer == LayerMask.NameToLayer("UnLayer") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo link in labObj.linkedTos)
        {
            GameObject parentObj;
            // A link of any type but empty pins the stick rigidly: it becomes kinematic and sits
            // at the linked object's position plus the stored offset.
            if (link.linkType != "empty")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = link.linkByProperty.position + link.relativePosition;
                continue;
            }
            // An empty link only aligns z with the linked object, and only when the stick is on
            // UnLayer or has exactly one link; links whose guid no longer resolves are skipped.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("UnLayer") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(link.guid) == null) continue;
            parentObj = Lab3D.FindLabObjectByGuid(link.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, parentObj.transform.position.z);
        }

    }


    //火焰较小时，快速移动木条会使火焰熄灭
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ZhengDangXiMie()
    {
        // Only a flame at the air size of exactly 0.03 can be blown out.
        if (gmeFire.GetComponent<ParticleSystem>().startSize == 0.03f)
        {
            var temp = gmeFire.transform.position;
            float speed=0;
            if (OldPos != Vector3.zero)
            {
                speed = Vector3.Distance(temp, OldPos);
            }
           
            // Speed is distance over Time.deltaTime; 0.1 units in 0.016 s is 6.25 per second,
            // above 5, so _KongQiStartSize becomes 0 and Update applies it as the flame size on a
            // later frame, which then ends the heat. The first sample, with OldPos still zero,
            // counts as speed 0.
            if (speed / Time.deltaTime > 5f)
            {
                _KongQiStartSize = 0;
                //火焰熄灭
            }

            // Stored on each call so the next call measures the movement since this one.
            OldPos = temp;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void _ShakeGame()
    {
        if (!isShaking && _zhenDang)
        {
            // A shake starts only when nothing is linked by the stick and it is linked to nothing
            // or to a single empty link; otherwise the request is cancelled.
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "empty")))
            {//开始抖动的时候记录物体位置和角度
                backupPosition = transform.position;
                backupeulerAngles = transform.eulerAngles;
                isShaking = true;
                startTimeZD = Time.time;
                _zhenDang = false;
            }
            else
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }
        if (!isShaking)
        {
            return;
        }

        //抖动结束
        if (Time.time - startTimeZD > 2)
        {
            // After 2 seconds the stored pose is restored, the request is cleared and the air
            // flame size is set to 0, so a flame in the middle oxygen band goes out.
            isShaking = false;
            _zhenDang = true;
            transform.position = backupPosition;
            transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0;
            return;
        }

        // currentRadZD swings between minRadZD and maxRadZD at speedZD per second, with boolZD
        // giving the direction; a value above 180 is negated first.
        if (labObj.labRongQi.boolZD)
        {
            if (labObj.labRongQi.currentRadZD > 180)
            {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
            {
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            }
            else
            {
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            }
        }
        else
        {
            if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
            {
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            }
            else
            {
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            }
        }
        // The swing is applied as the z angle, and the stick is detached from any parent
        // transform.
        transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
        transform.parent = null;

        // While the shake or isTalmeRel is on, every link by this stick and every link from it
        // except empty ones is disabled; otherwise all are enabled.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty link in labObj.linkByPropertys)
            {
                link.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys)
            {
                if (link.linkType != "empty")
                    link.isEnable = false;
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty link in labObj.linkByPropertys)
            {
                link.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty link in labObj.linkToPropertys)
            {
                link.isEnable = true;
            }
        }

        // During a shake the air flame size drops by 0.015 per second, so 0.03 reaches 0 in about
        // 2 seconds; a negative value is reset to 0.
        if (_KongQiStartSize >= 0)
        {
            _KongQiStartSize -= 0.015f * Time.deltaTime;
        }
        else
        {
            _KongQiStartSize = 0;
        }
    }
}
