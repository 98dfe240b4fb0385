/*
 * Registers a burnable lab object with the Lab3D scene and drives its flame. Awake builds the
 * LabObjectChem record (desktop position limits, fixed rotation, menu) and adds it to
 * Lab3D.labObjs; Start seeds the chemical container with 0.1 mol of one entry and stops the smoke.
 * Each Update first steps a tweened lighting sequence on gmeHuoChai and, once iDianRanState
 * reaches 2, shrinks the body by the remaining mol. It then checks whether the flame sits inside
 * another chem object's tube region and sets flame size, reaction speed or extinction from that
 * vessel's gas ratio. Shaking and fast movement lower _KongQiStartSize, which the middle ratio
 * band uses as the flame size.
 */
using DG.Tweening;
using UnityEngine;

public partial class chm_chu_MuTiao : MonoBehaviour
{
    /// <summary>
    /// Material swapped onto gmeHuoXin when the lighting tween arrives.
    /// </summary>
    public Material Huox;
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    /// <summary>
    /// Located in Start by child-name prefix, so Start must run before Update can reach the
    /// extinguish branch.
    /// </summary>
    GameObject gmeSmoke;
    public LabObjectChem labObj;
    public GameObject gmeHuoChai;
    /// <summary>
    /// 0 means the tween is not yet issued, 1 means it is moving, 2 means burning, and -1 means put
    /// out by a low gas ratio; Update runs its burn logic only at 2.
    /// </summary>
    public int iDianRanState;

    /// <summary>
    /// Flame start size used in the 0.1 to 0.22 ratio band; set to 0.03 on lighting, then lowered
    /// by shaking or zeroed by fast movement.
    /// </summary>
    float _KongQiStartSize;

    /// <summary>
    /// Time.time when the tween was last re-issued, so a stalled tween is retried at most once per
    /// second.
    /// </summary>
    float _addiTween;

    /// <summary>
    /// Gas ratio for this frame, computed from the containing vessel, or 0.21 when there is no
    /// vessel.
    /// </summary>
    float fpersent;
    float fO2mol;
    /// <summary>
    /// True while a new shake may begin; cleared for the two seconds a shake runs.
    /// </summary>
    bool _zhenDang = true;
    float startTimeZD;
    bool isShaking;
    /// <summary>
    /// Previous flame position; Vector3.zero means none yet, so the first measurement counts as no
    /// movement.
    /// </summary>
    Vector3 OldPos;
    Vector3 backupPosition;
    Vector3 backupeulerAngles;

    void Awake()
    {
        // Post-increment: with the counter at 5 the name ends in 5 and the counter becomes 6, so
        // showName uses ObjNameNO - 1 to repeat the same 5.
        gameObject.name = "mu\u4E39" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "mu\u4E39" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.isFreeObject = true;
        gmeHuoChai.SetActive(false);

        //\u521D\u59CB\u4F4D\u7F6E
        labObj.position0 = this.transform.position;

        //\u521D\u59CB\u89D2\u5EA6
        labObj.eulerAngles0 = this.transform.eulerAngles;

        labObj.scale0 = this.transform.localScale;  //\u521D\u59CB\u7F29\u653E\u503C
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // x and z span the whole desktop; the minimum height sits 0.2 above the desktop minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);

        // All three rotation axes are fixed, with the minimum angles at zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        Lab3D.AddTCBoxA(labObj, "mu\u4E39");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35f, 0f, 0f);
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "\u4FDD\u5B58";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        // Once listed, other objects' scans can see it; this object's own Update scan skips it by
        // name.
        Lab3D.labObjs.Add(labObj);
    }


    // Use this for initialization
    void Start()
    {
        // 0.1 mol is the full-height reference that Update divides by to scale the body.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("\u9171\u7CBE", 0.1f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("\u9171\u7CBE")] = 1;
        // HOT is what lets open-air burning consume mol and lets extinction play smoke.
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "\u70DF");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        if (labObj.isDianRaning)
        {
            // With exactly one object linked to it, the lighting request is cancelled and the
            // sequence returns to state 0.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                if (iDianRanState == 0)
                {
                    // gmeHuoChai is reset to its local start each time the sequence begins, then
                    // tweened to a world point offset from this object.
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0f);
                    gmeHuoChai.SetActive(true);
                    iTween.MoveTo(gmeHuoChai, this.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f), 1f);
                    iDianRanState = 1;
                }
                if (iDianRanState == 1)
                {
                    // Arrival within 1 mm lights the flame: it hides gmeHuoChai, starts the
                    // particles at size 0.03, enters state 2, stops the tween and puts the child
                    // back.
                    if (Vector3.Distance(gmeHuoChai.transform.position, this.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f)) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);
                        if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        _KongQiStartSize = 0.03f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0f);
                    }
                    else if (Time.time - _addiTween > 1f)
                    {
                        // Not yet arrived and more than a second since the last issue, so the
                        // tween is issued again.
                        iTween.MoveTo(gmeHuoChai, this.gameObject.transform.position + new Vector3(-0.03f, -0.1971936f, 0f), 1f);
                        _addiTween = Time.time;
                    }
                }
            }
        }

        // Below here runs only while burning.
        if (iDianRanState != 2)
        {
            return;
        }

        float fRestMol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("\u9171\u7CBE")];
        // Height follows remaining mol over 0.1: at 0.05 mol the y scale is 0.5 and gmeHuoXin sits
        // at -0.2 * 0.5 + 0.0025 = -0.0975.
        gmeBodyCube.transform.localScale = new Vector3(1f, fRestMol / 0.1f, 1f);
        gmeHuoXin.transform.localPosition = new Vector3(0f, -0.2f * (fRestMol / 0.1f) + 0.0025f, 0f);
        gmeFire.transform.position = gmeHuoXin.transform.position;//\u706B\u7131\u8D70\u52A8

        Vector3 firePos = gmeFire.transform.position;
        LabObjectChem loc = null;
        // loc stays non-null only when the loop breaks after adopting a parent; every other path
        // leaves it null.
        foreach (LabObject lo in Lab3D.labObjs)
        {
            if (lo.name == labObj.name)
            {
                continue;
            }
            loc = lo as LabObjectChem;
            if (loc == null)
            {
                continue;
            }

            // The flame position is moved into the other object's local space so its tube axis
            // limits compare directly.
            Vector3 po = loc.gmeObj.transform.InverseTransformPoint(firePos);

            // Outside the height band from daoGuanAxisMin.y to daoGuanAxisMax.y - 0.02, the flame
            // is not in this object.
            if (!(po.y >= loc.labRongQi.daoGuanAxisMin.y) || !(po.y <= loc.labRongQi.daoGuanAxisMax.y - 0.02f))
            {
                labObj.parentName = "";
                loc = null;
                continue;
            }

            bool inAxis = po.x * po.x + po.z * po.z <= loc.labRongQi.daoGuanAxisR * loc.labRongQi.daoGuanAxisR;//\u5224\u65AD\u662F\u5426\u5728\u5BFC\u7BA1\u5185
            // isDaoZhi flips which side of the cut plane counts as over it.
            bool overCutPlane = loc.labRongQi.isDaoZhi ? po.y < loc.labRongQi.cutPlanePosition.y : po.y > loc.labRongQi.cutPlanePosition.y;

            // Over the plane and within the radius, the object becomes the parent and its gases
            // are read; over the plane but outside the radius, it is ignored.
            if (overCutPlane)
            {
                if (inAxis)
                {
                    labObj.parentName = loc.name;
                    break;
                }
                labObj.parentName = "";
                loc = null;
                continue;
            }

            // Under the plane but within the radius, the flame is put out at once without changing
            // iDianRanState, so the body scaling keeps running.
            if (inAxis)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);//\u706B\u5FC3\u4F1A\u53D8\u6697
                gmeFire.GetComponent<ParticleSystem>().Stop();
                labObj.parentName = "";
                loc = null;
                break;
            }

            labObj.parentName = "";
            loc = null;
        }

        if (loc != null)
        {
            int iO2 = loc.chemContainer.GetYPIndex("\u6C27\u6C14");
            fO2mol = 0f;
            if (iO2 != -1)
            {
                // A vessel with no oxygen entry counts as holding no oxygen.
                fO2mol = loc.chemContainer.yp_mol[iO2];
            }
            // A near-zero gas total gives a ratio of 0 instead of dividing, which leads to
            // extinction below.
            if (loc.chemContainer.all_qiti_mol < 1e-10)
            {
                fpersent = 0f;
            }
            else
            {
                fpersent = fO2mol / loc.chemContainer.all_qiti_mol;//\u6C27\u6C14\u7684\u6D53\u5EA6
            }
        }
        else
        {
            // Open air counts as 0.21, and only here is mol consumed, at 0.0005 per second: from
            // 0.1 mol it takes about 198 s to reach the 0.001 floor.
            fpersent = 0.21f;
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                int iFuel = labObj.chemContainer.GetYPIndex("\u9171\u7CBE");
                if (labObj.chemContainer.yp_mol[iFuel] > 0f)
                {
                    labObj.chemContainer.yp_mol[iFuel] -= 0.0005f * Time.deltaTime;
                }
            }
        }

        // Above 0.22 the size grows with the ratio: 0.5 gives 0.05 * 0.29 + 0.01 = 0.0245. Open
        // air at 0.21 falls in the middle band.
        if (fpersent > 0.22)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (fpersent - 0.21f) + 0.01f;
            labObj.chemContainer.fanYingSpeed = 1f;
        }
        else if (fpersent > 0.1)
        {
            gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
            ZhengDangXiMie();
            labObj.chemContainer.fanYingSpeed = 0.3f;
        }
        else
        {
            // Smoke plays only if heating is still HOT, so a flame already put out inside a tube
            // gives none.
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            // State -1 makes later Updates stop at the state check until the sequence sets 2
            // again.
            iDianRanState = -1;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);//\u706B\u5FC3\u4F1A\u53D8\u6697
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        // Mol is held at 0.001 instead of zero, so the body never scales to nothing; the flame and
        // gmeHuoXin are hidden.
        if (!(labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("\u9171\u7CBE")] > 0.001f))
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("\u9171\u7CBE")] = 0.001f;
            gmeFire.SetActive(false);
            gmeHuoXin.SetActive(false);
        }

        // ZhengDangXiMie only acts when the size is exactly 0.03 inside this (0, 0.03] range.
        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
        {
            ZhengDangXiMie();
        }
        else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0f)
        {
            // A zero start size resets the local rotation.
            this.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        if (labObj.labRongQi.isZhenDang)
        {
            _ShakeGame();
        }
    }

    /// <summary>
    /// \u66F4\u65B0\u8054\u63A5\u8FC7\u7684\u7269\u4F53\u7684\u5750\u6807
    /// </summary>
    public void UpdateTransFormForLink()
    {

        // On the Hide layer while the mouse is down, link following is skipped for this frame.
        if (this.gameObject.layer == LayerMask.NameToLayer("Hide") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }


        foreach (Lab3D.LinkedTo lbp in labObj.linkedTos)
        {
            // A non-fixed link makes the body kinematic and places it at the linked object's
            // position plus the stored offset.
            if (lbp.linkType != "fixed")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;//\u9488\u5BF9\u8DDF\u968F\u79FB\u52A8\u4E0D\u53D7\u7269\u7406\u7EA6\u675F\u4E3Atrue
                Vector3 tempPos;
                labObj.gmeObj.transform.position = tempPos = lbp.linkByProperty.position + lbp.relativePosition;//\u7EDD\u5BF9\u4F4D\u7F6E,\u6839\u636E\u76F8\u4E92\u5750\u6807
                labObj.gmeObj.transform.position = tempPos;
                continue;
            }

            // Fixed links apply only on the Hide layer or when they are the only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Hide") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(lbp.guid) == null)
            {
                continue;
            }
            GameObject gmeFa = Lab3D.FindLabObjectByGuid(lbp.guid).gmeObj;

            // Only z is copied from the fixed parent; x and y stay put.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeFa.transform.position.z);
        }
    }

    void ZhengDangXiMie()
    {
        // Acts only while the flame is at the unreduced lit size.
        if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f)
        {
            return;
        }

        Vector3 firePos = gmeFire.transform.position;
        float fMove = 0f;
        if (OldPos != Vector3.zero)
        {
            fMove = Vector3.Distance(firePos, OldPos);
        }
        OldPos = firePos;

        // Movement speed over 5 units per second blows the flame out: 0.1 moved in 0.016 s gives
        // 6.25, and _KongQiStartSize goes to 0.
        if (fMove / Time.deltaTime > 5f)
        {
            _KongQiStartSize = 0f;
        }
    }

    void _ShakeGame()
    {
        // The first call of a shake records a restore point; it refuses to start if anything is
        // linked to this object, or if its links are anything other than a single fixed link.
        if (isShaking == false)
        {
            if (_zhenDang == false)
            {
                return;
            }

            if (labObj.linkedBys.Count != 0 || (labObj.linkedTos.Count != 0 && (labObj.linkedTos.Count != 1 || labObj.linkedTos[0].linkType != "fixed")))
            {
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
                return;
            }

            backupPosition = this.gameObject.transform.position;
            backupeulerAngles = this.gameObject.transform.eulerAngles;
            isShaking = true;
            startTimeZD = Time.time;
            _zhenDang = false;
        }

        // After 2 s the position and rotation are restored, the shake flag is cleared and the
        // flame size is zeroed.
        if (Time.time - startTimeZD > 2f)
        {
            isShaking = false;
            _zhenDang = true;
            this.gameObject.transform.position = backupPosition;
            this.gameObject.transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0f;
            return;
        }

        // boolZD gives the direction: z rotation moves at speedZD per second until it passes
        // maxRadZD or minRadZD, then turns back; a value above 180 is negated first.
        if (labObj.labRongQi.boolZD == true)
        {
            if (labObj.labRongQi.currentRadZD > 180)
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;

            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
            {
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
            }
            else
            {
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
            }

            this.gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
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

            this.gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
        }

        // The object is detached from any parent while it shakes.
        this.gameObject.transform.parent = null;

        // While shaking, every incoming link and every non-fixed outgoing link is disabled;
        // otherwise all are enabled again.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty lor in labObj.linkByPropertys)
            {
                lor.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty lor in labObj.linkToPropertys)
            {
                if (lor.linkType != "fixed")
                {
                    lor.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty lor in labObj.linkByPropertys)
            {
                lor.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty lor in labObj.linkToPropertys)
            {
                lor.isEnable = true;
            }
        }

        // The flame size decays at 0.015 per second, so 0.03 falls to 0 over two seconds and is
        // clamped at 0 once negative.
        if (_KongQiStartSize >= 0f)
        {
            _KongQiStartSize -= 0.015f * Time.deltaTime;
        }
        else
        {
            _KongQiStartSize = 0f;
        }
    }

}
