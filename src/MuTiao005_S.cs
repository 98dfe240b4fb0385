/*
 * Models a lab object that holds ethanol, is lit by an animated match, and burns that ethanol as a
 * heat source while lit. Awake registers its LabObjectChem record and menu with Lab3D, Start fills
 * the sealed container, and Update then drives a state machine in iDianRanState: 0 idle, 1 match
 * moving to the wick, 2 lit. While lit, each frame rescales the body and wick to the remaining
 * ethanol, probes for a nearby IgniteTarget whose valve is open, sizes the flame from that
 * target's gas fraction, and sets the container's heating type. ZhengDangXiMie and _ShakeGame both
 * put out the normal flame by driving _KongQiStartSize to zero, either on fast movement or over a
 * two-second shake.
 */
using DG.Tweening;
using UnityEngine;

public partial class MuTiao005_S : MonoBehaviour
{
    //选择Huox材料灯芯贴图
    public Material Huox;
    //红色灯芯
    public GameObject gmeHuoXin;
    //灯柱
    public GameObject gmeBodyCube;
    //火焰
    public GameObject gmeFire;
    /// <summary>
    /// Smoke particle child, found by name in Start and played when the ethanol runs out while the
    /// flame was still heating.
    /// </summary>
    private GameObject gmeSmoke;
    //火柴
    public GameObject gmeHuoChai;
    /// <summary>
    /// Lighting state: 0 idle, 1 match travelling to the wick, 2 lit; set back to 0 when lighting
    /// is cancelled.
    /// </summary>
    public int iDianRanState;
    public LabObjectChem labObj;

    /// <summary>
    /// Heating flag for the lit branch: set to 3 at the start of each lit frame, dropped to 0 when
    /// the flame is out or the ethanol is gone, then mapped to HEATING_TYPE_HOT or HEATING_TYPE_NO.
    /// </summary>
    float iHeatingType_HC;

    /// <summary>
    /// Time of the last retry of the match tween; it starts at 0, so the first retry can happen
    /// once a second has passed since startup.
    /// </summary>
    float _addiTween;
    /// <summary>
    /// Flame start size used over plain air: 0.03 for a normal flame, shrunk toward 0 by shaking or
    /// set to 0 by fast movement, which puts the flame out.
    /// </summary>
    float _KongQiStartSize;
    /// <summary>
    /// Cleared every lit frame and refilled only when the overlap probe finds an IgniteTarget.
    /// </summary>
    GameObject parentObj;//被点燃物体的父节点物体
    LabObjectChem parentLabObjChem;//被点燃物体的父节点

    /// <summary>
    /// True when a new shake may begin; cleared while shaking and restored when the two-second
    /// shake ends.
    /// </summary>
    bool _zhenDang = true;
    float startTimeZD;
    bool isShaking;
    Vector3 backupPosition;
    Vector3 backupeulerAngles;
    /// <summary>
    /// Flame position at the previous check, compared in ZhengDangXiMie to estimate speed;
    /// Vector3.zero counts as not yet recorded.
    /// </summary>
    Vector3 OldPos;

    private void Awake()
    {
        // Each instance takes the next global counter value; showName reuses the same number by
        // subtracting 1 after the post-increment, e.g. counter 4 gives name and showName
        // MuTiao0054 and leaves the counter at 5.
        gameObject.name = "MuTiao005" + Lab3D.ObjNameNO++;
        gmeHuoChai.SetActive(false);
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "MuTiao005" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.isFreeObject = true;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position limits keep dragging within the desktop bounds; Update later raises the minimum
        // y by 0.2 once the object is lifted.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        Lab3D.AddTCBoxA(labObj, "MuTiao005");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0f, 0f);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "熄灭";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        // Start runs after Awake, so labObj exists; the sealed container gets 0.1 mol of ethanol,
        // the amount Update treats as full when scaling the body.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP(HC_CONSTS.C2H5OH, 0.1f);
        labObj.chemContainer.fMaxV = 1;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex(HC_CONSTS.C2H5OH)] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;

        // The smoke child is found by the name prefix "yan" and stopped so it plays only when the
        // ethanol runs out.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "yan");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // On the show layer with the mouse down, an object below y = 0.2 is tweened up to 0.21
        // over one second.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.SHOW_LAYER))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                if (transform.position.y < 0.2f)
                {
                    iTween.MoveTo(gameObject, new Vector3(transform.position.x, 0.21f, transform.position.z), 1f);
                }
            }
        }

        // Once above 0.2 the rotation is zeroed and the minimum y limit is raised by 0.2, so later
        // drags keep it at that height or above.
        if (transform.position.y > 0.2f)
        {
            transform.eulerAngles = Vector3.zero;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);
        }

        if (labObj.isDianRaning)
        {
            // Exactly one object linked onto this one cancels the lighting request and returns to
            // idle.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                // State 0: the match is placed at its rest offset, shown, and tweened over one
                // second to the wick point, the object's position plus (-0.03, -0.197, 0).
                if (iDianRanState == 0)
                {
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    gmeHuoChai.SetActive(true);
                    //火柴移到灯芯处
                    iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0), 1);
                    iDianRanState = 1;
                }
                if (iDianRanState == 1)
                {
                    // State 1 waits until the match is within 0.001 of the wick point, recomputed
                    // each frame from the current position.
                    if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0)) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        // Lighting shows the flame, swaps in the Huox wick material, starts the
                        // particles at the normal size 0.03 and seeds OldPos so the first speed
                        // check has a reference.
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        if (gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }
                        _KongQiStartSize = 0.03f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        //火柴回到原位
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                        OldPos = gmeFire.transform.position;
                    }
                    else if (Time.time - _addiTween > 1f)
                    {
                        // If the match has not arrived, the tween is restarted at most once per
                        // second toward the freshly computed wick point.
                        iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0), 1);
                        _addiTween = Time.time;
                    }
                }
            }
        }

        if (iDianRanState == 2)
        {
            // Heating is assumed at the start of each lit frame; later steps drop it to 0.
            iHeatingType_HC = 3;

            //根据剩余酒精调整灯柱和灯芯
            float jiuJing_mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(HC_CONSTS.C2H5OH)];
            // Body and wick follow the remaining ethanol: at 0.05 mol the scale is 0.5 and the
            // wick sits at -0.2 × 0.5 + 0.0025 = -0.0975 locally; the flame is then moved onto the
            // wick.
            gmeBodyCube.transform.localScale = new Vector3(1f, jiuJing_mol / 0.1f, 1f);
            gmeHuoXin.transform.localPosition = new Vector3(0f, -0.2f * (jiuJing_mol / 0.1f) + 0.0025f, 0f);
            gmeFire.transform.position = gmeHuoXin.transform.position;

            parentObj = null;
            parentLabObjChem = null;
            //备份父节点名称，与之后判断是否更改父节点
            string currentParentName = labObj.parentName;

            if (gmeFire.activeInHierarchy)
            {
                // Looks for a collider named IgniteTarget within 0.01 of the flame; the first one
                // is walked up to its root and its LabObjectChem record taken. Nothing is probed
                // while the flame is inactive.
                Collider[] colliders = Physics.OverlapSphere(gmeFire.transform.position, 0.01f);
                for (int k = 0; k < colliders.Length; k++)
                {
                    if (colliders[k].name == "IgniteTarget")
                    {
                        parentObj = Lab3D.GetRootGameObjectFormChild(colliders[k].gameObject, 2);
                        parentLabObjChem = Lab3D.FindLabObjectByGameObject(parentObj) as LabObjectChem;
                        break;
                    }
                }
            }

            float flag_DianRan = 0f;
            // Only a found target with an open valve counts; the flame then records that target as
            // its parent.
            if (parentLabObjChem != null && parentLabObjChem.labRongQi.isFaMenOpen)
            {
                labObj.parentName = parentLabObjChem.name;
                labObj.chemContainer.parentLabObj = parentLabObjChem;

                float qiti_mol = 0f;
                int qitiIndex = parentLabObjChem.chemContainer.GetYPIndex(HC_CONSTS.D1H2_JC);
                if (qitiIndex != -1)
                {
                    qiti_mol = parentLabObjChem.chemContainer.yp_mol[qitiIndex];
                }
                // flag_DianRan is the target's D1H2_JC share of its gas. With almost no gas (below
                // 0.00005 mol) it is treated like air at 0.21; a share below 0.03 is raised to
                // 0.031.
                if (parentLabObjChem.chemContainer.all_qiti_mol < 0.00005f)
                {
                    flag_DianRan = 0.21f;
                }
                else
                {
                    flag_DianRan = qiti_mol / parentLabObjChem.chemContainer.all_qiti_mol;
                    if (flag_DianRan < 0.03f)
                    {
                        flag_DianRan = 0.031f;
                    }
                }
            }
            else
            {
                // Over plain air the parent link is cleared, and a zero start size or stopped
                // particles mean the flame is out, so heating drops to 0.
                flag_DianRan = 0.21f;
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f || gmeFire.GetComponent<ParticleSystem>().isPlaying == false)
                {
                    iHeatingType_HC = 0;
                }
                if (iHeatingType_HC == 3)
                {
                    // Only a burning flame over air uses ethanol, at 0.0005 mol per second, so a
                    // full 0.1 mol lasts 200 seconds of such burning.
                    int jiuJingIndex = labObj.chemContainer.GetYPIndex(HC_CONSTS.C2H5OH);
                    if (labObj.chemContainer.yp_mol[jiuJingIndex] > 0f)
                    {
                        labObj.chemContainer.yp_mol[jiuJingIndex] -= 0.0005f * Time.deltaTime;
                    }
                }
            }

            // A parent change asks the container to redo its automatic reactions.
            if (currentParentName != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            // Only a gas share above 0.22 enlarges the flame: share 1.0 gives 0.05 × 0.79 + 0.03 =
            // 0.0695, share 0.5 gives 0.0445. The air size is reset to 0.03 and OldPos refreshed,
            // so a flame being put out recovers.
            if (flag_DianRan > 0.22)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (flag_DianRan - 0.21f) + 0.03f;
                iHeatingType_HC = 3;
                _KongQiStartSize = 0.03f;
                OldPos = gmeFire.transform.position;
            }
            else
            {
                // Otherwise the air size is used (0.03, or less while dying out) and the
                // fast-movement check runs.
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                ZhengDangXiMie();
            }

            // Empty ethanol: the amount is clamped to 0, smoke plays if the flame was still
            // heating, the flame is hidden and the wick tinted dark grey.
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(HC_CONSTS.C2H5OH)] <= 0f)
            {
                //酒精用完，关掉火焰
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex(HC_CONSTS.C2H5OH)] = 0f;
                if (iHeatingType_HC == 3)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }

            // The container's heating type is written from the final flag on every lit frame.
            if (iHeatingType_HC == 3)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        // Outside the lit branch as well, a visible flame at normal or smaller size gets the
        // movement check, and a zero size resets the local rotation.
        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
        {
            ZhengDangXiMie();
        }
        else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f)
        {
            gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        // Shaking runs each frame while labRongQi.isZhenDang stays true; _ShakeGame clears it when
        // the shake ends or is refused.
        if (labObj.labRongQi.isZhenDang)
        {
            _ShakeGame();
        }
    }

    /// <summary>
    /// Moves this object to follow its links, except while it is dragged on the show layer. A
    /// non-GCJZ link makes the body kinematic and snaps it to the link point plus the stored
    /// offset; a GCJZ link only copies the linked object's z, and only on the show layer or when it
    /// is the sole link.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.SHOW_LAYER) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != HC_CONSTS.GCJZ)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.relativePosition + linkedTo.linkByProperty.position;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.SHOW_LAYER) || labObj.linkedTos.Count == 1)
            {
                // A linked object that cannot be found by guid is skipped.
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject tmpSJJ = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, tmpSJJ.transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Puts out a normal flame that moves too fast, checking only at start size exactly 0.03. Speed
    /// is distance from OldPos over frame time: moving 0.1 in a 0.016 s frame is 6.25 per second,
    /// above the limit of 5, so _KongQiStartSize becomes 0 and the next lit frame shrinks the flame
    /// to nothing and stops heating.
    /// </summary>
    void ZhengDangXiMie()
    {
        if (gmeFire.GetComponent<ParticleSystem>().startSize == 0.03f)
        {
            //衡量上一帧与下一帧的距离
            Vector3 nowTime = gmeFire.transform.position;//当前位置
            float deltaD = 0f;
            // A zero OldPos gives a distance of 0, so that check cannot put the flame out.
            if (OldPos != Vector3.zero)
            {
                deltaD = Vector3.Distance(nowTime, OldPos);
            }

            OldPos = nowTime;//给上一帧位置赋值

            if (deltaD / Time.deltaTime > 5f)//移动速度过快时熄灭
            {
                _KongQiStartSize = 0;
            }
        }
    }

    /// <summary>
    /// Rocks the object about z for two seconds while the air flame size dies down to zero.
    /// </summary>
    private void _ShakeGame()
    {
        if (isShaking == false && _zhenDang)
        {
            // A shake starts only for a free object: nothing linked onto it and either no outgoing
            // link or a single GCJZ link. The pose is saved for restoring; otherwise the request
            // is dropped by clearing isZhenDang.
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == HC_CONSTS.GCJZ)))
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
        {
            return;
        }

        //两秒后归位
        if (Time.time - startTimeZD > 2)
        {
            isShaking = false;
            _zhenDang = true;
            gameObject.transform.position = backupPosition;
            gameObject.transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0;
            return;
        }

        if (labObj.labRongQi.boolZD)
        {
            // Angles above 180 are flipped to their negative before stepping.
            if (labObj.labRongQi.currentRadZD > 180f)
            {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            // The angle moves by speedZD per second toward maxRadZD, then the direction flips and
            // it moves toward minRadZD, giving an oscillation between the two.
            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
            {
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
            }
            else
            {
                //以反方向震荡
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
            }
        }
        else
        {
            if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
            {
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
            }
            else
            {
                //以反方向震荡
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0f, 0f, labObj.labRongQi.currentRadZD);
            }
        }

        // The object is unparented on every shaking frame.
        gameObject.transform.parent = null;

        //震荡时解除仪器的依附关系
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            // Incoming links are disabled; outgoing GCJZ links stay enabled, matching the single
            // GCJZ link allowed when the shake starts.
            foreach (var item in labObj.linkByPropertys)
            {
                item.isEnable = false;
            }
            foreach (var item in labObj.linkToPropertys)
            {
                if (item.linkType != HC_CONSTS.GCJZ)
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

        // The air flame size shrinks by 0.015 per second, so from 0.03 it reaches 0 in about two
        // seconds, the same span as the shake; a negative value is clamped to 0 on the next frame.
        if (_KongQiStartSize >= 0)
        {
            //减小火焰大小
            _KongQiStartSize -= 0.015f * Time.deltaTime;
        }
        else
        {
            _KongQiStartSize = 0;
        }
    }
}
