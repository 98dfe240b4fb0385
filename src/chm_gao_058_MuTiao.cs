/*
 * Simulates a lit stick lab object: Awake registers it with the lab scene and Start gives its
 * container 0.1 of "G_WEI_087_Gao". Each frame Update moves a match to the tip, lights the fire,
 * then burns the stick down. It sizes or puts out the flame from the "AJ_WEI_099_Jiu" share of the
 * container the flame sits in, or from a fixed ratio of 0.21 outside any container. Moving it too
 * fast or shaking it drives the flame size to zero. Update ends by running the shaking step and
 * the link refreshes in a fixed order.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class chm_gao_058_MuTiao : MonoBehaviour
{
    public Material Huox;
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    GameObject gmeSmoke;
    public GameObject gmeHuoChai;
    /// <summary>
    /// Set to 3 while the stick is burning and heating, 0 otherwise; the end of the burning block
    /// maps it onto the container's heating type.
    /// </summary>
    float iHeatingType_HC;
    /// <summary>
    /// Lighting and burning state: 0 idle, 1 match travelling to the tip, 2 burning, -1 put out in
    /// liquid; none of the lighting steps in Update act on -1.
    /// </summary>
    public int iDianRanState;
    /// <summary>
    /// Time of the last re-issued match tween; starts at 0, so the first retry can fire as soon as
    /// state 1 begins.
    /// </summary>
    float _addiTween;
    public LabObjectChem labObj;
    /// <summary>
    /// Flame size used whenever the ratio lands in the middle band; set to 0.06 on ignition and
    /// driven to 0 by fast movement or shaking, which puts the flame out.
    /// </summary>
    float _KongQiStartSize;
    /// <summary>
    /// Gate that lets a new shake begin; cleared while a shake runs and set again when it ends.
    /// </summary>
    bool _zhenDang = true;
    float startTimeZD;
    bool isShaking;
    Vector3 backupPosition, backupeulerAngles;
    /// <summary>
    /// Fire position from the previous speed check; Vector3.zero means there is no previous sample
    /// yet.
    /// </summary>
    Vector3 OldPos;

    void Awake()
    {
        // The counter is post-incremented, so showName below uses ObjNameNO - 1 to get the same
        // number that went into the object name.
        gameObject.name = "chm_gao_058_MuTiao" + Lab3D.ObjNameNO++;
        gmeHuoChai.SetActive(false);
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "烧杯-" + (Lab3D.ObjNameNO - 1);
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
        // The lowest allowed height is 0.2 above the desktop minimum, while x and z may use the
        // full desktop range.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.2f,
            Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0.0f);
        // All three rotation axes are fixed, so the only rotation comes from the shake code, which
        // writes eulerAngles directly.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        Lab3D.AddTCBoxA(labObj, "chm_gao_058_MuTiao");
        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35.0f, 0, 0);
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = "复位";
        labObj.labMenu.strMenu[1] = "显示名字";
        labObj.labMenu.strMenu[2] = "删除";
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        // The third menu entry gets state 0 instead of MENU_STATE_ENABLE, unlike the first two.
        labObj.labMenu.iMenuState[2] = 0;

        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("G_WEI_087_Gao", 0.1f);
        labObj.chemContainer.fMaxV = 1.0f;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("G_WEI_087_Gao")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        // gmeSmoke is found here by child-name prefix, so Start must run before Update plays or
        // stops it.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeSmoke");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }
    void Update()
    {
        if (labObj.isDianRaning)
        {
            // With exactly one object linked to this stick, the lighting request is dropped and
            // the state goes back to idle.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                if (iDianRanState == 0)
                {
                    // The match starts from a fixed local offset and tweens over 1 s to a point
                    // just beside the tip.
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    gmeHuoChai.SetActive(true);
                    iTween.MoveTo(gmeHuoChai, (gmeHuoXin.transform.position + new Vector3(0.021f, -0.004f,
                        0.0f)), 1.0f);
                    iDianRanState = 1;
                }
                if (iDianRanState == 1)
                {
                    // Arrival is a distance under 0.001 from the same target point used by the
                    // tween.
                    if (Vector3.Distance(gmeHuoChai.transform.position, (gmeHuoXin.transform.position +
                    new Vector3(0.021f, -0.004f,
                    0.0f))) < 0.001f)
                    {
                        labObj.isDianRaning = false;
                        // The match is parked far out of view, then put back at its start offset
                        // once the tween is stopped.
                        gmeHuoChai.transform.position = new Vector3(100000000.0f, 100000000.0f, 100000000.0f);
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }
                        _KongQiStartSize = 0.06f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f, -0.1976f, 0);
                    }
                    else if (Time.time - _addiTween > 1.0f)
                    {
                        iTween.MoveTo(gmeHuoChai, (gmeHuoXin.transform.position + new Vector3(0.021f, -0.004f,
                            0.0f)), 1.0f);
                        _addiTween = Time.time;
                    }
                }
            }
        }

        if (iDianRanState == 2)
        {
            if (gmeHuoChai.activeSelf)
            {
                gmeHuoChai.SetActive(false);
                gmeHuoChai.transform.position = new Vector3(100000000.0f, 100000000.0f, 100000000.0f);
            }
            iHeatingType_HC = 3f;
            float fGao = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("G_WEI_087_Gao")];
            // Body height follows the remaining amount: at 0.05 the scale is 0.5 and the tip sits
            // at -0.2 * 0.5 + 0.0025 = -0.0975.
            gmeBodyCube.transform.localScale = new Vector3(1, fGao / 0.1f, 1);
            gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (fGao / 0.1f) + 0.0025f, 0);
            gmeFire.transform.position = gmeHuoXin.transform.position;

            float _f = 0.0f;
            int _idx;
            string strParentNameOld = labObj.parentName;
            // Finds the container holding the flame position; the out value is greater than 0 when
            // the flame is above the liquid and 0 or less when it is in it.
            LabObjectChem _beatingLO = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out _f);
            if (_beatingLO != null)
            {
                labObj.parentName = _beatingLO.name;
                labObj.chemContainer.parentLabObj = _beatingLO;
                if (_f > 0.0f)
                {
                    labObj.chemContainer.isInParentLiquid = false;
                }
                else
                {
                    // A flame inside the liquid goes out for good: heating stops, the fire
                    // particles stop and the tip is darkened.
                    labObj.chemContainer.isInParentLiquid = true;
                    iDianRanState = -1;
                    iHeatingType_HC = 0;
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                }
            }
            else
            {
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                labObj.chemContainer.isInParentLiquid = false;

                _beatingLO = null;
            }
            // A change of container flags the reaction data for a refresh.
            if (strParentNameOld != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            float t = 0.0f;
            if (_beatingLO != null)
            {
                float fYPRate = 0.0f;
                _idx = _beatingLO.chemContainer.GetYPIndex("AJ_WEI_099_Jiu");
                if (_idx != -1)
                {
                    fYPRate = _beatingLO.chemContainer.yp_mol[_idx];
                }
                // Guards against dividing by a near-zero gas total; the ratio then becomes 0,
                // which puts the flame out below.
                if (_beatingLO.chemContainer.all_qiti_mol < 0.0000000001f)
                {
                    t = 0.0f;
                }
                else
                {
                    // Example: 0.3 of "AJ_WEI_099_Jiu" in a gas total of 1.0 gives t = 0.3.
                    t = fYPRate / _beatingLO.chemContainer.all_qiti_mol;
                }
            }
            else
            {
                t = 0.21f;
                // Outside a container, a flame of size 0 or one that has stopped playing counts as
                // not burning, so nothing is consumed.
                if (gmeFire.GetComponent<ParticleSystem>().startSize == 0.0f ||
                    !gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    iHeatingType_HC = 0;
                }
                if (iHeatingType_HC == 3f)
                {
                    _idx = labObj.chemContainer.GetYPIndex("G_WEI_087_Gao");
                    if (labObj.chemContainer.yp_mol[_idx] > 0)
                    {
                        // Burns 0.0005 per second, so a full 0.1 lasts about 200 s outside a
                        // container.
                        labObj.chemContainer.yp_mol[_idx] -= 0.0005f * Time.deltaTime;
                    }
                }
            }

            // Above 0.22 the flame grows with the ratio: t = 0.5 gives 0.05 * 0.29 + 0.03 =
            // 0.0445.
            if (t > 0.22)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (t - 0.21f) + 0.03f;
                iHeatingType_HC = 3f;
            }
            else if (t > 0.03)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                if (_KongQiStartSize == 0)
                {
                    iDianRanState = 0;
                    iHeatingType_HC = 0;
                    gmeFire.GetComponent<ParticleSystem>().startSize = 0f;
                }
                ZhengDangXiMie();
            }
            else
            {
                if (iHeatingType_HC == 3f)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = 0;
                iHeatingType_HC = 0;
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
                gmeFire.GetComponent<ParticleSystem>().Stop();
            }

            _idx = labObj.chemContainer.GetYPIndex("G_WEI_087_Gao");
            // A burnt-out stick is clamped at 0, its fire object is hidden and its tip is
            // darkened.
            if (labObj.chemContainer.yp_mol[_idx] <= 0)
            {
                labObj.chemContainer.yp_mol[_idx] = 0;
                if (iHeatingType_HC == 3f)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }
            if (iHeatingType_HC == 3f)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        // Flames at or below 0.03 also get the speed check; a size of exactly 0 snaps the stick
        // upright.
        if (gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f &&
            gmeFire.GetComponent<ParticleSystem>().startSize > 0.0f)
        {
            ZhengDangXiMie();
        }
        else if (gmeFire.GetComponent<ParticleSystem>().startSize == 0.0f)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        if (labObj.labRongQi.isZhenDang)
        {
            _ShakeGame();
        }
        // Link data is refreshed first, then the link properties, and only then the transform is
        // placed from those links.
        Lab3D.UpdateLinkTos(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        UpdateTransFormForLink();
    }
    public void UpdateLinkByPropertys()
    {
        
    }
    public void UpdateLinkToPropertys()
    {
        // Assumes linkToPropertys has at least one entry, whose position mirrors this object's
        // position every frame.
        labObj.linkToPropertys[0].position = gameObject.transform.position;
        
    }

    public void UpdateTransFormForLink()
    {
        // Skips placement while the object is on the 3DBOXSONNAD layer and the mouse is down, so a
        // drag is not overwritten.
        if (gameObject.layer == LayerMask.NameToLayer("3DBOXSONNAD") && Lab3D.mouseState == MouseState.MouseDown) return;
        
        foreach (Lab3D.LinkedTo _lt in labObj.linkedTos)
        {
            // A "btb" link only copies the partner's z, leaving x and y free; every other link
            // type sets the whole position.
            if (_lt.linkType == "btb")
            {
                GameObject _ntForLink;
                
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("3DBOXSONNAD") || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(_lt.guid) != null)
                    {
                        _ntForLink = Lab3D.FindLabObjectByGuid(_lt.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                            labObj.gmeObj.transform.position.y, _ntForLink.transform.position.z);
                    }
                }
            }
            else
            {

                // For other link types the stick is made kinematic and placed at the linking point
                // plus its stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = _lt.linkByProperty.position + _lt.relativePosition;
            }
        }
    }

    void ZhengDangXiMie()
    {
        // Acts only while the flame has exactly the ignition size 0.06, so it is skipped once
        // shaking has changed the stored size.
        if (gmeFire.GetComponent<ParticleSystem>().startSize == 0.06f)
        {
            Vector3 _nPos = gmeFire.transform.position;
            float _distance = 0;
            if (OldPos != Vector3.zero)
            {
                _distance = Vector3.Distance(_nPos, OldPos);
            }
            OldPos = _nPos;
            // A fire speed over 5 units per second puts the flame out, for example 0.1 moved in a
            // 0.016 s frame is 6.25; OldPos is cleared so the next sample starts fresh.
            if (_distance / Time.deltaTime > 5.0f)
            {
                _KongQiStartSize = 0;
                OldPos = Vector3.zero;
            }
        }
    }

    void _ShakeGame()
    {
        if (!isShaking && _zhenDang)
        {
            // A shake starts only for a free stick: nothing linked to it, and at most one outgoing
            // link, which must be of type "btb"; otherwise the shake request is cancelled.
            if (labObj.linkedBys.Count == 0 && (labObj.linkedTos.Count == 0 ||
                (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "btb")))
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

        if (!isShaking) return;

        // A shake lasts 2 seconds, then restores the saved position and rotation and sets the
        // stored flame size to 0, which puts out a flame in the middle band.
        if (Time.time - startTimeZD > 2f)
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
            // Angles above 180 are flipped negative so the swing can move back and forth across
            // zero.
            if (labObj.labRongQi.currentRadZD > 180f)
            {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            // The z angle swings between minRadZD and maxRadZD at speedZD per second, reversing
            // direction at each limit.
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
        gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);

        // The stick is taken off its parent so the written rotation is in world space.
        gameObject.transform.parent = null;
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty _lb in labObj.linkByPropertys)
            {
                _lb.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty _lp in labObj.linkToPropertys)
            {
                // While released or shaking, all incoming links and every outgoing link except
                // "btb" are disabled, so they do not pull the stick back.
                if (_lp.linkType != "btb")
                {
                    _lp.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty _lb in labObj.linkByPropertys)
            {
                _lb.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty _lp in labObj.linkToPropertys)
            {
                _lp.isEnable = true;
            }
        }

        // The stored flame size drains 0.03 per second while shaking; it can dip just below zero
        // for one frame before being clamped to 0.
        if (_KongQiStartSize >= 0f)
        {
            _KongQiStartSize -= 0.03f * Time.deltaTime;
        }
        else
        {
            _KongQiStartSize = 0;
        }
    }
}
