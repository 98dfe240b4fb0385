/*
 * Drives one wooden stick object in a chemistry lab scene. Awake registers a LabObjectChem record,
 * and Start fills its container with 0.1 mol of the "木条" species. Each Update watches the
 * container temperature for ignition, finds which container the flame tip sits in, burns down the
 * stick and that container's "甲烷气体" gas, and rescales the mesh to the amount left. Flame size
 * follows the gas fraction. ZhengDangXiMie and _ShakeGame lower _KongQiStartSize when the flame
 * moves fast or the stick is shaken, which puts the fire out. iDianRanState and iHeatingType_HC
 * carry the burn state between these methods.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class chm_gao_017_MuTiao_S : MonoBehaviour
{

    /// <summary>
    /// Material assigned to gmeHuoXin's renderer at the moment of ignition.
    /// </summary>
    public Material Huox;
    public GameObject gmeHuoXin, gmeBodyCube, gmeFire;
    private GameObject gmeSmoke;

    //火焰状、正在点燃，已经点燃
    public int iDianRanState = 0;//0火焰状，1正在点燃，2已经点燃

    //标准数据格式
    public LabObjectChem labObj;

    /// <summary>
    /// Rescaled and moved every burning frame, together with gmeBodyCube, so it shortens with the
    /// remaining amount.
    /// </summary>
    public GameObject cubeXin;

    /// <summary>
    /// 3 means actively burning, which sets the container heating type to HOT; 0 means not burning.
    /// It is set back to 3 at the top of each state-2 frame and then cleared by the checks that
    /// follow.
    /// </summary>
    private float iHeatingType_HC = 0;

    float _addiTween = 0f;
    /// <summary>
    /// Flame start size used while the gas fraction is between 0.03 and 0.22; dropping it to 0
    /// through ZhengDangXiMie or shaking makes the flame size 0 on a later frame, which ends
    /// burning.
    /// </summary>
    float _KongQiStartSize = 0;
    /// <summary>
    /// Last flame position sampled by ZhengDangXiMie; Vector3.zero means no sample has been taken
    /// yet.
    /// </summary>
    Vector3 OldPos;

    bool isFirstSelected = false;

    bool isFirstDianRan = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // The counter is post-incremented, so showName below uses ObjNameNO - 1 to get the same
        // number.
        gameObject.name = "Lab_Obj_" + Lab3D.ObjNameNO++;//当前物体名字
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;//单个物体给gameobject即可，如果是组合物体gameobject为空父物体
                                   //代表该体所有可点击的物体gmeObj[]，只有labMenu中需要gmeObj[]中的物体
        labObj.name = gameObject.name;
        labObj.showName = "木条" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.isFreeObject = false;//是否为自由物体
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Keeps the stick inside the desktop bounds; Update raises the lower y bound later as the
        // stick tilts or burns.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        // Y rotation is fixed, and the minimum euler of (0,0,15) matches the tilt that Update
        // restores.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 15);

        Lab3D.AddTCBoxA(labObj, "木条");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);
        // Two menu slots are allocated, but only the first label and state are filled.
        labObj.labMenu.iCount = 2;//菜单数量
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "实验";
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = 2;
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // The 0.1 mol amount is the full-length reference that Update divides by to scale the
        // mesh.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("木条", 0.1f);
        labObj.chemContainer.fMaxV = 1.0f;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("木条")] = 1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        // The smoke stays stopped until the wood runs out while burning.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "fire_smoke");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // When the stick is on the Default layer and tipped on X, this restores the 15° Z tilt and
        // raises the floor by 0.2 so the tilted stick stays above the desk.
        if (gameObject.layer == LayerMask.NameToLayer("Default") && transform.eulerAngles.x != 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 15);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.2f, Lab3D.labScene.desktopMin.z + 0);
        }

        //正在点燃中
        if (labObj.chemContainer.wendu > 230f && !labObj.isDianRaning)
        {
            // Above 230 the stick enters the igniting state once; the isDianRaning flag keeps this
            // from re-triggering every frame.
            iDianRanState = 1;
            labObj.isDianRaning = true;
        }

        if (labObj.isDianRaning)
        {
            // Exactly one object linked to the stick cancels ignition and returns it to state 0.
            // Otherwise, a pending state 1 shows the fire, swaps the material, starts the flame at
            // size 0.03 and moves to state 2.
            if (labObj.linkedBys.Count == 1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else if (iDianRanState == 1)
            {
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

        string oldParentName = labObj.parentName;
        float fDepth = 0f;
        // The probe uses the flame's world position, so the container found is the one holding the
        // burning tip. fDepth > 0 means above the liquid; any other depth counts as submerged and
        // sets state -1.
        LabObjectChem parentObj = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeFire.transform.position, out fDepth);
        if (parentObj != null)
        {
            labObj.parentName = parentObj.name;
            labObj.chemContainer.parentLabObj = parentObj;
            if (fDepth > 0f)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else
            {
                labObj.chemContainer.isInParentLiquid = true;
                iDianRanState = -1;
            }
        }
        else
        {
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;
        }
        // A change of container flags the container's reactions for re-evaluation.
        if (oldParentName != labObj.parentName)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }

        //已经点燃了
        if (iDianRanState == 2)
        {
            iHeatingType_HC = 3f;
            float f_mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("木条")];
            // The ratio to 0.1 mol drives all the scaling. For example, f_mol 0.05 gives a ratio
            // of 0.5: body y-scale 0.5, wick local y -0.0975, cubeXin y-scale 0.1, and a desk
            // floor raised by 0.101.
            gmeBodyCube.transform.localScale = new Vector3(1, f_mol / 0.1f, 1);
            gmeHuoXin.transform.localPosition = new Vector3(0, -0.2f * (f_mol / 0.1f) + 0.0025f, 0);
            gmeFire.transform.position = gmeHuoXin.transform.position;
            cubeXin.transform.localScale = new Vector3(0.001f, f_mol / 0.1f * 0.2f, 0.001f);
            cubeXin.transform.localPosition = new Vector3(cubeXin.transform.localPosition.x, -0.1f * (f_mol / 0.1f) - 0.0005f, cubeXin.transform.localPosition.z);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + f_mol / 0.1f * 0.2f + 0.001f, Lab3D.labScene.desktopMin.z + 0);

            // f_V is the gas fraction. Inside a container it is "甲烷气体" mol over all gas mol, or 0
            // when the total gas is under 1e-10, which avoids a division by zero. Outside a
            // container it is fixed at 0.21.
            float f_V = 0f;
            if (parentObj != null)
            {
                float f_qiti_mol = 0f;
                int f_yp = parentObj.chemContainer.GetYPIndex("甲烷气体");
                if (f_yp != -1)
                {
                    f_qiti_mol = parentObj.chemContainer.yp_mol[f_yp];
                }
                if (parentObj.chemContainer.all_qiti_mol < 1e-10)
                {
                    f_V = 0f;
                }
                else
                {
                    f_V = f_qiti_mol / parentObj.chemContainer.all_qiti_mol;
                }
                if (iHeatingType_HC == 3f)
                {
                    int i_yp = labObj.chemContainer.GetYPIndex("木条");
                    if (labObj.chemContainer.yp_mol[i_yp] > 0)
                    {
                        // The stick burns 0.0005 mol/s, so a full 0.1 mol lasts about 200 s; the
                        // container gas drops 0.001 mol/s.
                        labObj.chemContainer.yp_mol[i_yp] -= 0.0005f * Time.deltaTime;
                    }
                    if (f_yp != -1 && parentObj.chemContainer.yp_mol[f_yp] > 0)
                    {
                        parentObj.chemContainer.yp_mol[f_yp] -= 0.001f * Time.deltaTime;
                    }
                }
            }
            else
            {
                f_V = 0.21f;
                // Outside a container, a flame whose start size is 0 or whose particles have
                // stopped no longer burns or consumes wood.
                if (gmeFire.GetComponent<ParticleSystem>().startSize == 0 || !gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    iHeatingType_HC = 0;
                }
                if (iHeatingType_HC == 3f)
                {
                    int i_yp = labObj.chemContainer.GetYPIndex("木条");
                    if (labObj.chemContainer.yp_mol[i_yp] > 0)
                    {
                        labObj.chemContainer.yp_mol[i_yp] -= 0.0005f * Time.deltaTime;
                    }
                }
            }

            // Above 0.22 the flame grows and burning is renewed; for example, f_V 0.5 gives
            // 0.02*0.29+0.03 = 0.0358. This branch also advances the global step from 2 to 3.
            // Between 0.03 and 0.22, which includes the open-air 0.21, the size comes from
            // _KongQiStartSize and the movement check runs. At or below 0.03 the size is left as
            // it is.
            if (f_V > 0.22f)
            {
                if (chm_gao_017_S._instance.iState == 2)
                {
                    chm_gao_017_S._instance.iState = 3;
                }
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.02f * (f_V - 0.21f) + 0.03f;
                iHeatingType_HC = 3f;
                _KongQiStartSize = 0.03f;
                OldPos = gmeFire.transform.position;
            }
            else if (f_V > 0.03f)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                ZhengDangXiMie();
            }

            int i_mt = labObj.chemContainer.GetYPIndex("木条");
            // The negated comparison also catches NaN. On burnout the amount is clamped to 0,
            // smoke plays only if the stick was burning this frame, the fire is hidden and the
            // wick is darkened.
            if (!(labObj.chemContainer.yp_mol[i_mt] > 0))
            {
                labObj.chemContainer.yp_mol[i_mt] = 0;
                if (iHeatingType_HC == 3f)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            }

            // The container heating type mirrors iHeatingType_HC every burning frame.
            if (iHeatingType_HC == 3f)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        // A burning flame in liquid is put out for good, because state -1 keeps the state-2 logic
        // from running again.
        if (labObj.chemContainer.isInParentLiquid && iHeatingType_HC == 3f)
        {
            iDianRanState = -1;
            iHeatingType_HC = 0;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
            gmeFire.GetComponent<ParticleSystem>().Stop();
        }

        // Small flames get the movement check again; ZhengDangXiMie does nothing unless the size
        // is exactly 0.03.
        if (gmeFire.activeSelf
            && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f
            && gmeFire.GetComponent<ParticleSystem>().startSize > 0f)
        {
            ZhengDangXiMie();
        }

        // Shaking is driven by the labRongQi flag each frame until _ShakeGame clears it.
        if (labObj.labRongQi.isZhenDang)
        {
            _ShakeGame();
        }

        // Position and velocity are clamped to the limits after all changes made this frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Linking is skipped while the mouse is down on a Default-layer stick, so a drag isn't
        // overridden.
        if (gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Non-object links pin the stick kinematically at the linked property position plus
            // the stored offset.
            if (linkedTo.linkType != "object")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // Object links are honoured only on the Default layer or when there is a single link,
            // and they copy only z.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Default") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x
                    , labObj.gmeObj.transform.position.y
                    , linkedObj.transform.position.z);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ZhengDangXiMie()
    {
        // Only the 0.03 size, used for open air or low gas, is checked for movement.
        if (gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f)
        {
            return;
        }
        Vector3 position = gmeFire.transform.position;
        float fDistance = 0f;

        // The first call measures 0. Moving 0.1 in a 0.016 s frame gives 6.25 > 5, so
        // _KongQiStartSize becomes 0; Update then sets the flame size to 0, and on the following
        // frame iHeatingType_HC drops to 0.
        if (OldPos != Vector3.zero)
        {
            fDistance = Vector3.Distance(position, OldPos);
        }
        OldPos = position;
        if (fDistance / Time.deltaTime > 5f)
        {
            _KongQiStartSize = 0f;
        }
    }

    private Vector3 backupPosition, backupeulerAngles;
    private float startTimeZD = 0;
    private bool _zhenDang = true;
    private bool isShaking = false;//是否正在摇晃 

    [MethodImpl(MethodImplOptions.NoInlining)]
    void _ShakeGame()
    {
        // Shaking starts only when the stick is free: nothing linked by it, and either no
        // linkedTos or one "object" link. Otherwise the request is dropped.
        if (!isShaking && _zhenDang)
        {
            if (labObj.linkedBys.Count == 0
                && (labObj.linkedTos.Count == 0
                    || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "object")))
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

        if (!isShaking)
        {
            return;
        }

        // After 2 seconds the transform is restored, the flag cleared and _KongQiStartSize zeroed,
        // which puts the flame out through Update.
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
            // Angles above 180 are negated, and the angle then oscillates between minRadZD and
            // maxRadZD by speedZD*deltaTime, reversing at each bound.
            if (labObj.labRongQi.currentRadZD > 180)
            {
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            if (labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD)
            {
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
            }
            else
            {
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
            }
        }
        else
        {
            if (labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD)
            {
                labObj.labRongQi.currentRadZD -= labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
            }
            else
            {
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD += labObj.labRongQi.speedZD * Time.deltaTime;
                gameObject.transform.eulerAngles = new Vector3(0, 0, labObj.labRongQi.currentRadZD);
            }
        }

        // The stick is detached from any parent on every shaking frame.
        gameObject.transform.parent = null;

        // Links are disabled while shaking, except object link-to entries.
        if (labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang)
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = false;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                if (linkToProperty.linkType != "object")
                {
                    linkToProperty.isEnable = false;
                }
            }
        }
        else
        {
            foreach (Lab3D.LinkByProperty linkByProperty in labObj.linkByPropertys)
            {
                linkByProperty.isEnable = true;
            }
            foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
            {
                linkToProperty.isEnable = true;
            }
        }

        // While shaking, the flame size decays 0.015/s, so it reaches 0 from 0.03 in 2 s; once it
        // goes negative it is set to 0.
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
