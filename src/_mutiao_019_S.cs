/*
 * Makes a burnable lab object whose fuel is reagent "Z04" in its own chemistry container, and
 * turns that fuel into a flame that heats and whose size follows the surrounding oxygen. Awake
 * registers the object in Lab3D.labObjs with movement limits and a menu, and Start fills the
 * container. Each frame, Update first runs a match-lighting sequence driven by labObj.isDianRaning
 * and iDianRanState. Once the state reaches 2, it finds the enclosing vessel, reads its oxygen
 * fraction, sizes or puts out the flame, burns fuel and sets the heating type. _KongQiStartSize is
 * shared state: ZhengDangXiMie and _ShakeGame lower it and Update copies it into the particle
 * size, which is how fast motion or shaking puts the flame out.
 */
using DG.Tweening;
using UnityEngine;

public partial class _mutiao_019_S : MonoBehaviour
{
    /// <summary>
    /// Flame core: its position tracks the remaining fuel, it decides whether the flame sits in a
    /// liquid, and it gets Huox at ignition and a dark color once the flame is out.
    /// </summary>
    public GameObject gmeHuoXin;
    /// <summary>
    /// Body mesh, scaled on y by the remaining Z04 amount relative to the starting 0.1.
    /// </summary>
    public GameObject gmeBodyCube;

    public GameObject gmeFire;

    /// <summary>
    /// Found by name prefix in Start and played when a flame that was heating goes out.
    /// </summary>
    private GameObject gmeSmoke;

    public LabObjectChem labObj;

    public GameObject gmeHuoChai;
    public Material Huox;
    //-1-熄灭 0-准备点燃 1-火柴移动中 2-燃烧中
    public int iDianRanState = -1;

    //加热类型//0-不加热 1-外焰 2-内焰 3-焰心
    float iHeatingType_HC = 0;

    //火柴动画开始时间
    float _addiTween = 0;

    //火焰大小
    private float _KongQiStartSize = 0.03f;

    private float fpersent;
    private float fO2mol;
    /// <summary>
    /// Fire position from the previous ZhengDangXiMie call; Vector3.zero means there is no earlier
    /// sample.
    /// </summary>
    private Vector3 OldPos;
    /// <summary>
    /// Pose saved when a shake starts and restored when it ends after 2 s.
    /// </summary>
    private Vector3 backupPosition;
    private Vector3 backupeulerAngles;

    void Awake()
    {
        // The counter is read and then incremented, so showName below uses ObjNameNO - 1 to get
        // the same number.
        gameObject.name = "大型圆底烧瓶" + Lab3D.ObjNameNO++;
        gmeHuoChai.SetActive(false);
        gmeHuoChai.transform.localPosition = new Vector3(0.1254f, -0.205f, 0);

        labObj = new LabObjectChem();
        labObj.isFreeObject = true;
        labObj.parentName = "";
        labObj.isKinematic = false;
        labObj.isUseGravity = false;

        labObj.name = gameObject.name;
        labObj.showName = "大型圆底烧瓶" + (Lab3D.ObjNameNO - 1);

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Position is kept inside the desktop box, with the lower y bound raised by 0.2.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
      
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isMenuEnable = true;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;

        labObj.gmeObj = gameObject;

        Lab3D.AddTCBoxA(labObj, "大型圆底烧瓶");

        labObj.labMenu = new LabMenu();
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "加热";

        labObj.labMenu.iCount = 2;
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);

        // Being in Lab3D.labObjs puts this object in the parent search in Update, which skips it
        // by name.
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "TXH_dayuanyan");

        // Smoke is stopped here so that it plays only when a flame goes out.
        gmeSmoke.GetComponent<ParticleSystem>().Stop();

        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.fanYingSpeed = 0.7f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.fMaxV = 0.0001f;
        labObj.chemContainer.isMiFeng = true;

        labObj.chemContainer.ClearYP();
        // 0.1 is the full fuel amount; Update divides the current amount by 0.1 to scale the body,
        // so 0.05 draws it at half length.
        labObj.chemContainer.AddYP("Z04", 0.1f);

        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("Z04")] = 1;
    }

    void Update()
    {
        //点燃过程
        if (labObj.isDianRaning)
        {
            // Lighting proceeds only with exactly one linkedBy; any other count clears
            // isDianRaning and sets iDianRanState to 0, which is the state the sequence starts
            // from.
            if (labObj.linkedBys.Count == 1)
            {
                //火柴出现并开始移动
                if (iDianRanState == 0)
                {
                    // The match is reset to its local start, then tweened over 1 s to this
                    // object's position plus (0.0252, -0.205, 0).
                    gmeHuoChai.transform.localPosition = new Vector3(0.1254f, -0.205f, 0);
                    gmeHuoChai.SetActive(true);
                    iTween.MoveTo(gmeHuoChai, gameObject.transform.position - new Vector3(-0.0252f, 0.205f, 0), 1);
                    iDianRanState = 1;
                }

                //判断是否点燃
                if (iDianRanState == 1)
                {
                    // Ignition happens once the match is within 0.001 of the target; clearing
                    // isDianRaning makes the sequence run only once per request.
                    if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position - new Vector3(-0.0252f, 0.205f, 0)) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;

                        if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }

                        // The flame restarts at the air size 0.03, which also undoes a size zeroed
                        // earlier by motion or shaking.
                        _KongQiStartSize = 0.03f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;

                        // Stopping the tween and returning the match to its start lets the next
                        // lighting begin from the same place.
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.1254f, -0.205f, 0);
                    }
                    else if (Time.time - _addiTween > 1)
                    {
                        // If the match has not arrived, the tween is issued again at most once per
                        // second, with _addiTween holding the time of the last issue.
                        iTween.MoveTo(gmeHuoChai, gameObject.transform.position - new Vector3(-0.0252f, 0.205f, 0), 1);
                        _addiTween = Time.time;
                    }
                }
            }
            else
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
        }

        //点燃成功状态
        if (iDianRanState != 2)
            return;

        // While burning, the object counts as heating (3) until one of the checks below clears it.
        iHeatingType_HC = 3;

        //火心是否在容器内，是否在液体中
        float fHeight = 0;
        // fHeight above zero counts as out of the liquid; when no vessel is found,
        // isInParentLiquid keeps its previous value.
        LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeHuoXin.transform.position, out fHeight);
        if (rongQi != null)
        {
            labObj.parentName = rongQi.name;
            labObj.chemContainer.parentLabObj = rongQi;

            if (fHeight > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
            }
        }

        //插入液体中熄灭
        if (labObj.chemContainer.isInParentLiquid)
        {
            // The return skips fuel use and shrinking this frame; iDianRanState stays 2, so the
            // liquid check repeats next frame.
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
            return;
        }

        iHeatingType_HC = 3;

        //木条燃烧变短
        float c = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Z04")];

        // With c = 0.05, the body's y scale is 0.5 and the flame core's y is -0.2*0.5+0.0025 =
        // -0.0975, so the flame follows the shortened end.
        gmeBodyCube.transform.localScale = new Vector3(1, c / 0.1f, 1);
        gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (c / 0.1f) + 0.0025f, 0);
        gmeFire.transform.position = gmeHuoXin.transform.position;

        //查找火焰所在的容器
        LabObjectChem parentObj = null;
        string oldParentName = labObj.parentName;
        // Picks the first other LabObjectChem whose daoGuan cylinder contains the fire in that
        // object's local space: y from daoGuanAxisMin.y to daoGuanAxisMax.y - 0.02 and horizontal
        // distance within daoGuanAxisR. A non-match clears the parent, so parentObj is null after
        // the loop unless it broke out.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.name == labObj.name)
                continue;

            parentObj = item as LabObjectChem;
            if (parentObj != null)
            {
                labObj.parentName = parentObj.name;
                labObj.chemContainer.parentLabObj = parentObj;

                Vector3 localPos = parentObj.gmeObj.transform.InverseTransformPoint(gmeFire.transform.position);
                if (localPos.y >= parentObj.labRongQi.daoGuanAxisMin.y && localPos.y <= parentObj.labRongQi.daoGuanAxisMax.y - 0.02f &&
                    localPos.x * localPos.x + localPos.z * localPos.z <= parentObj.labRongQi.daoGuanAxisR * parentObj.labRongQi.daoGuanAxisR)
                {
                    labObj.parentName = parentObj.name;
                    labObj.chemContainer.parentLabObj = parentObj;
                    break;
                }

                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                parentObj = null;
            }
        }

        // A parent change while the flame has a nonzero size flags the container's automatic
        // reaction for an update.
        if (oldParentName != labObj.parentName && gmeFire.GetComponent<ParticleSystem>().startSize != 0)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        //氧气占比，空气中为0.21
        float persent = 0;
        if (parentObj != null)
        {
            float o2mol = 0;
            int o2Index = parentObj.chemContainer.GetYPIndex("");
            // An index of -1 leaves the oxygen amount at 0, which leads to the put-out branch
            // below.
            if (o2Index != -1)
            {
                o2mol = parentObj.chemContainer.yp_mol[o2Index];
            }

            // A near-empty gas total counts as zero oxygen instead of being divided by.
            if (parentObj.chemContainer.all_qiti_mol < 1e-10)
            {
                persent = 0;
            }
            else
            {
                persent = o2mol / parentObj.chemContainer.all_qiti_mol;
            }
        }
        else
        {
            // Open air uses a fixed 0.21, which falls in the middle band below.
            persent = 0.21f;

            // A flame already shrunk to zero or stopped counts as not heating, so no fuel is used.
            if (gmeFire.GetComponent<ParticleSystem>().startSize == 0 || !gmeFire.GetComponent<ParticleSystem>().isPlaying)
            {
                iHeatingType_HC = 0;
            }

            //在空气中燃烧消耗木条
            if (iHeatingType_HC == 3)
            {
                int index = labObj.chemContainer.GetYPIndex("Z04");
                if (labObj.chemContainer.yp_mol[index] > 0)
                {
                    // At 0.0005 per second, the full 0.1 lasts 200 s of burning in open air;
                    // inside a vessel this code takes no fuel.
                    labObj.chemContainer.yp_mol[index] -= 0.0005f * Time.deltaTime;
                }
            }
        }

        // Above 0.22 the size grows linearly: a fraction of 0.5 gives 0.05*0.29+0.03 = 0.0445, and
        // 1.0 gives 0.0695. Sizes above 0.03 are not checked for motion by ZhengDangXiMie.
        if (persent > 0.22)
        {
            //氧气充足，火焰变大
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (persent - 0.21f) + 0.03f;
            iHeatingType_HC = 3;
        }
        else if (persent > 0.03)
        {
            // Between 0.03 and 0.22, open air included, the size comes from _KongQiStartSize, so a
            // value zeroed by motion or shaking takes effect here.
            gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
            ZhengDangXiMie();
        }
        else
        {
            //氧气不足，熄灭
            if (iHeatingType_HC == 3)
            {
                // Smoke plays only if the flame was heating, so a flame that is already out does
                // not smoke again.
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            // At -1 the burning state is left, and Update returns early each frame until the
            // object is lit again.
            iDianRanState = -1;
            iHeatingType_HC = 0;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        //木条燃尽
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Z04")] <= 0)
        {
            // Clamped to 0 because the per-frame subtraction can overshoot below zero.
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("Z04")] = 0;

            if (iHeatingType_HC == 3)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            iHeatingType_HC = 0;
            gmeFire.SetActive(false);
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        }

        // The container heats only while iHeatingType_HC is still 3 after all the checks above.
        if (iHeatingType_HC == 3)
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        }
        else
        {
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }

        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0)
        {
            // If ZhengDangXiMie already ran this frame in the middle band, it has just stored
            // OldPos, so this call measures zero distance.
            ZhengDangXiMie();
        }
        else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0)
        {
            // A zero-size flame resets the local rotation, clearing any tilt left by shaking.
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        //开始震荡动画
        if (labObj.labRongQi.isZhenDang)
        {
            _ShakeGame();
        }
    }

    /// <summary>
    /// Returns early on the 3DUI layer while the mouse is down, so a drag is not overridden. For
    /// each link of another type, the rigidbody becomes kinematic and the object snaps to the
    /// link's position plus relativePosition.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        //自由状态下不与链接物体发生transform上的位置改变影响
        if (gameObject.layer == LayerMask.NameToLayer("3DUI") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (var item in labObj.linkedTos)
        {
            if (item.linkType != "关闭震荡器")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
                continue;
            }

            //关闭震荡时，只跟随震荡器的z方向
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("3DUI") && labObj.linkedTos.Count != 1)
                continue;

            // A link whose guid resolves to no object is skipped.
            if (Lab3D.FindLabObjectByGuid(item.guid) == null)
                continue;

            GameObject zdQi = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
            // Only z is copied from the linked object; x and y stay as they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, zdQi.transform.position.z);
        }
    }

    //快速移动时火焰熄灭
    void ZhengDangXiMie()
    {
        // Acts only at exactly the air size 0.03, so enlarged or already shrinking flames are not
        // affected.
        if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f)
            return;

        Vector3 pos = gmeFire.transform.position;

        float distance = 0;
        // A zero OldPos counts as no previous sample, so the first call measures a distance of 0.
        if (OldPos != Vector3.zero)
        {
            distance = Vector3.Distance(pos, OldPos);
        }

        OldPos = pos;

        // A speed above 5 units per second, for example 0.1 moved in a 0.016 s frame (6.25),
        // zeroes _KongQiStartSize; Update applies it in the middle band next frame.
        if (distance / Time.deltaTime > 5)
        {
            _KongQiStartSize = 0;
        }
    }

    private bool _zhenDang = true;


    /// <summary>
    /// Time when the current shake began, compared against 2 s.
    /// </summary>
    float startTimeZD;

    bool isShaking = false;
    /// <summary>
    /// Called from Update while isZhenDang is set. A shake starts only with no linkedBys and either
    /// no linkedTos or a single link of the special type; otherwise it clears isZhenDang and
    /// nothing moves.
    /// </summary>
    void _ShakeGame()
    {
        // _zhenDang starts true and is cleared while a shake runs, so a new shake starts only
        // after the last one ended.
        if (isShaking == false && _zhenDang)
        {
            //未被链接，或只链接在关闭的震荡器上时才能震荡
            if (labObj.linkedBys.Count == 0 &&
                (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "关闭震荡器")))
            {
                backupPosition = gameObject.transform.position;
                backupeulerAngles = gameObject.transform.eulerAngles;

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

        if (isShaking == false)
            return;

        //震荡2秒后恢复
        if (Time.time - startTimeZD > 2)
        {
            // Ending restores the pose, clears isZhenDang and zeroes _KongQiStartSize, so a flame
            // burning in the middle band goes out.
            isShaking = false;
            _zhenDang = true;
            gameObject.transform.position = backupPosition;
            gameObject.transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0;
            return;
        }

        if (labObj.labRongQi.boolZD == true)
        {
            // Angles above 180 are negated before stepping.
            if (labObj.labRongQi.currentRadZD > 180)
            {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }

            //顺时针旋转
            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
            {
                // The angle ping-pongs between minRadZD and maxRadZD at speedZD per second; at a
                // limit the direction flips and a step back is taken in the same frame.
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
            //逆时针旋转
            if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
            {
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            }
            else
            {
                //一次震荡完成
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            }
        }

        //旋转角度
        gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

        // Nothing in this method re-parents the object afterwards.
        gameObject.transform.parent = null;

        // Disables link properties during the shake, except links of the special type, so the
        // object stays tied to those.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            //链接信号屏蔽
            foreach (var item in labObj.linkByPropertys)
            {
                item.isEnable = false;
            }
            foreach (var item in labObj.linkToPropertys)
            {
                if (item.linkType != "关闭震荡器")
                {
                    item.isEnable = false;
                }
            }
        }
        else
        {
            foreach (var item in labObj.linkByPropertys)
            {
                item.isEnable = true;
            }
            foreach (var item in labObj.linkToPropertys)
            {
                item.isEnable = true;
            }
        }

        //震荡中火焰逐渐变小
        if (_KongQiStartSize >= 0)
        {
            // At 0.015 per second, the size falls from 0.03 to 0 in 2 s, the length of a shake. It
            // can dip below 0 by one step and is clamped the next frame.
            _KongQiStartSize -= 0.015f * Time.deltaTime;
        }
        else
        {
            _KongQiStartSize = 0;
        }
    }
}
