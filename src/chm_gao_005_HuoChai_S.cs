/*
 * Simulates a match in a lab scene. Awake registers the match with Lab3D. Start gives it a sealed
 * chemistry container holding 0.02 of "NO", whose remaining amount sets the burning length, and
 * hides the wick, flame and smoke. Each Update strikes the match once it leaves the box's bounds
 * and lights objects below or touching the flame. It puts the flame out on fast movement, low
 * oxygen, liquid or burnout, and the smoke that follows leads to the match deleting itself. Update
 * then runs the shared link and position routines, and OnTriggerStay lights nearby objects by
 * their root name and current scene.
 */
using System;
using HighlightingSystem;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;


public partial class chm_gao_005_HuoChai_S : MonoBehaviour
{
    #region 成员变量 
    /// <summary>
    /// Values used here: 0 means unstruck (set in Start), 2 means burning (set when the match
    /// leaves the box), and -1 means put out. Update acts only on 0 and 2, so a -1 match is never
    /// struck or relit by the state checks.
    /// </summary>
    public int iDianRanState;

    /// <summary>
    /// gmeHuoChaiHe gives the reference position for the strike test. gmeFire's active and playing
    /// flags gate most of Update. gmeBodyCube and gmeHuoXin are scaled and moved by the remaining
    /// amount.
    /// </summary>
    public GameObject gmeHuoXin, gmeBodyCube, gmeFire, gmeHuoChaiHe;
    /// <summary>
    /// gmeSmoke and gmeHuoChaiTou are found by child-name prefix in Start. gmeHuoChaiTou stays null
    /// if no "DianUpper" child exists.
    /// </summary>
    GameObject gmeSmoke, gmeHuoChaiTou, gmeObjMain, gmeIn;
    LabObjectChem labObj;
    LabObject TheLabobj;
    /// <summary>
    /// Speed sampling for the blow-out test. A zero OldPos or OldTime means there is no earlier
    /// sample yet.
    /// </summary>
    float distance;
    Vector3 OldPos;
    float OldTime;
    /// <summary>
    /// Both are reassigned each frame before use. parentObj is cleared at the start of the
    /// unparented block.
    /// </summary>
    GameObject gmeFireH2, parentObj;
    LabObjectChem parentLabObjChem;
    #endregion

    #region 模拟器启动执行的函数

    /// <summary>
    /// 在初始化之前调用唤醒函数
    /// </summary>
    void Awake()
    {
        #region LabObject

        // 对象的Name
        gmeObjMain = this.gameObject;

        // 声明一个LabObect对象
        labObj = new LabObjectChem();

        // 赋值
        labObj.gmeObj = gmeObjMain;

        // 需要
        labObj.name = gmeObjMain.name;

        // 需要
        labObj.parentName = "";

        // 需要
        labObj.prefabName = "chm_gao_005_HuoChai";//实验器材的预设的名称，可用于程序进行实例化，和Resources.Load("Prefabs/" + labObj.prefabName)

        // 需要
        labObj.type = "chm_gao_005_HuoChai";//实验器材按类型归类

        labObj.isFreeObject = true;

        // 需要
        labObj.position0 = transform.position;

        // 需要
        labObj.eulerAngles0 = transform.eulerAngles;

        // 需要
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        // 需要
        labObj.isRigidbody = false;

        // 需要
        labObj.isUseGravity = false;

        // 需要
        labObj.isKinematic = false;

        // 需要
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;

        // 需要
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;

        // 需要
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Movement box is the desktop shrunk by 0.03 on each x side, with a ceiling 3.0 above the
        // desktop top.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3.0f, Lab3D.labScene.desktopMax.z);

        // 需要
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;

        // 需要
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;

        // 需要
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        // Unlit tilt limit. UpdateTransFormForLink and the drag branch in Update swap the x limit
        // to 0 while lit and back to -48.7264 when not.
        labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0, -136.6489f);

        Lab3D.AddTCBoxA(labObj, "chm_gao_005_HuoChai");

        // 需要
        Lab3D.labObjs.Add(labObj);

        // Reading .material gives this renderer its own material instance, and OnDestroy frees it.
        // The red-orange set here is the lit wick colour. Later steps set it to black when the
        // match goes out.
        gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.15294118f, 0.09411765f, 1f));

        gmeIn = Lab3D.GetChildGameObjectStartsWith(gameObject, "DiZuoChu");
        // Makes sure the strike sound starts silent, because Update plays it only when it is not
        // already playing.
        if (gameObject.GetComponent<AudioSource>().isPlaying) gameObject.GetComponent<AudioSource>().Stop();
        #endregion
    }

    /// <summary>
    /// 在初始化之后调用
    /// </summary>
    void Start()
    {
        // Appends a global counter so every match gets a distinct name. DeleteLabObject and the
        // parentName links look objects up by name, so labObj.name must be refreshed after the
        // rename.
        gmeObjMain.name = "HuoChai" + Lab3D.ObjNameNO++;
        TheLabobj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        // isRigidbody is set false in Awake, so this block runs only if that value changes before
        // Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // The container starts sealed, unheated and holding only "NO" at 0.02. That 0.02 is the
        // full-length reference in Update's matchLength / 0.02 scaling.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        labObj.chemContainer.ClearYP();
        labObj.chemContainer.AddYP("NO", 0.02f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("NO")] = 1;
        gmeHuoXin.SetActive(false);
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(gameObject, "HuoChaiYan");
        // The head is optional. When it is present it gets the unburnt grey look here, and state 2
        // later turns it black and smaller.
        if (Lab3D.GetChildGameObjectStartsWith(gameObject, "DianUpper") != null)
        {
            gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith(gameObject, "DianUpper");
            gmeHuoChaiTou.SetActive(true);
            Material material = gmeHuoChaiTou.GetComponent<MeshRenderer>().material;
            material.color = new Color(0.5882353f, 0.5882353f, 0.5882353f, 1f);
            material.SetFloat("_GlossMapScale", 0.5f);
            material.SetFloat("_DetailNormalMapScale", 0.15f);
            gmeHuoChaiTou.transform.localScale = new Vector3(0.7269323f, 0.7269323f, 0.7269323f);
            gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07018001f, 0, 0);
        }
        // Smoke must start inactive, because an active smoke object is what starts the self-delete
        // countdown in Update.
        gmeSmoke.SetActive(false);
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
        gmeFire.GetComponent<ParticleSystem>().Stop();
        gmeFire.SetActive(false);
        // Arms the strike test in Update.
        iDianRanState = 0;
    }

    /// <summary>
    /// 更新函数
    /// </summary>
    void Update()
    {
        // 火焰靠近打开阀门的容器时，显示容器上的火焰
        if (gmeFire.activeInHierarchy && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            // Looks in a 0.01 radius around the flame. Only the first collider named "PingKou" is
            // considered, and the loop breaks there whether or not it lights anything.
            Collider[] colliders = Physics.OverlapSphere(gmeFire.transform.position, 0.01f);
            for (int index = 0; index < colliders.Length; index++)
            {
                if (colliders[index].name != "PingKou")
                {
                    continue;
                }
                GameObject rootObj = Lab3D.GetRootGameObjectFormChild(colliders[index].gameObject, 2);
                LabObjectChem rootLabObjChem = Lab3D.FindLabObjectByGameObject(rootObj) as LabObjectChem;
                // GetYPIndex returns -1 when the substance is absent. The container must hold
                // "NAOHS" and have its valve open. Its "DaiH2" child is only switched on here,
                // never off.
                if (rootLabObjChem != null && rootLabObjChem.chemContainer.GetYPIndex("NAOHS") != -1 && rootLabObjChem.labRongQi.isFaMenOpen)
                {
                    gmeFireH2 = Lab3D.GetChildGameObjectByName(rootObj, "DaiH2");
                    if (gmeFireH2 != null)
                    {
                        gmeFireH2.SetActive(true);
                    }
                }
                break;
            }
        }

        // 冒烟结束后删除火柴
        if (gmeSmoke.activeSelf)
        {
            // The first frame with smoke active starts the particles. Once more than 15 particles
            // are alive, the match deletes itself and returns, so nothing below touches the
            // destroyed object.
            if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
            {
                gmeSmoke.GetComponent<ParticleSystem>().Play();
            }
            else if (gmeSmoke.GetComponent<ParticleSystem>().particleCount > 15)
            {
                DeleteLabObject(gmeObjMain.name);
                return;
            }
        }

        // 离开火柴盒时划燃
        if (iDianRanState == 0)
        {
            Vector3 position = gameObject.transform.position;
            Vector3 boxPosition = gmeHuoChaiHe.transform.position;
            // Strikes once the match leaves a window around the box: x within ±0.041 and y from
            // box.y up to box.y + 0.0222, with z ignored. Example: box x = 0 and match x = 0.05
            // gives 0.05 > 0.041, so the state becomes 2.
            if (position.x > boxPosition.x + 0.041f || position.x < boxPosition.x - 0.041f || position.y > boxPosition.y + 0.0222f || position.y < boxPosition.y)
            {
                iDianRanState = 2;
                if (!gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
                gmeFire.SetActive(true);
            }
        }

        // Runs every frame while in state 2. Clearing the parent is what enables the burn
        // simulation block further down.
        if (iDianRanState == 2)
        {
            gameObject.transform.parent = null;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            gmeHuoXin.SetActive(true);
            if (!gmeFire.GetComponent<ParticleSystem>().isPlaying)
            {
                gmeFire.GetComponent<ParticleSystem>().Play();
            }
            if (gmeHuoChaiTou != null)
            {
                Material material = gmeHuoChaiTou.GetComponent<MeshRenderer>().material;
                material.color = new Color(0f, 0f, 0f, 1f);
                material.SetFloat("_Glossiness", 0f);
                material.SetFloat("_DetailNormalMapScale", 5f);
                gmeHuoChaiTou.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gmeHuoChaiTou.transform.localPosition = new Vector3(-0.07166f, 0, 0);
            }
        }

        if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
        {
            // While the match is dragged on the Platform layer, the x tilt limit is opened to 0
            // and the flame is rotated to match.
            if (gameObject.layer == LayerMask.NameToLayer("Platform") && Lab3D.mouseState == MouseState.MouseDown)
            {
                labObj.limitMinEulerAngles = new Vector3(0f, 0f, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }

            // 点燃火焰下方的器材
            RaycastHit hit;
            // Casts straight down from the flame to the first collider. For an unregistered hit,
            // ?? gives a fresh LabObject. Either way, gmeObj and name are then overwritten with
            // the hit object's.
            if (Physics.Raycast(new Ray(gmeFire.transform.position, Vector3.down), out hit))
            {
                GameObject hitObj = hit.transform.gameObject;
                // The linkedBys check runs on the hit object's registered entry.
                LabObject labObject = Lab3D.FindLabObjectByGameObject(hitObj) ?? new LabObject();
                labObject.gmeObj = hitObj;
                labObject.name = hitObj.name;
                // Only names 12 to 14 characters long take this branch. The else-if below is
                // therefore reached only when the length test fails, so a "chm_gao_002" name of 12
                // to 14 characters never gets there.
                if (hitObj.gameObject.name.Length > 11 && hitObj.gameObject.name.Length <= 14)
                {
                    if (hitObj.name.Substring(0, 11) == "chm_gao_025" && labObject.linkedBys.Count != 1)
                    {
                        GameObject daiA = Lab3D.GetChildGameObjectStartsWith(hitObj, "DaiA");
                        // A 3D distance under 0.01 between the flame and the target's "DaiA" child
                        // sets that object's state to 2 and starts its flame.
                        if (Vector3.Distance(gmeFire.transform.position, daiA.transform.position) < 0.01f)
                        {
                            hitObj.GetComponent<_JiuJingDeng_S>().iDianRanState = 2;
                            daiA.SetActive(true);
                            if (!daiA.GetComponent<ParticleSystem>().isPlaying)
                            {
                                daiA.GetComponent<ParticleSystem>().Play();
                            }
                        }
                    }
                }
                else if (hitObj.name.StartsWith("chm_gao_002") && Lab3D.currentSceneName == "chem_xx_025-1")
                {
                    GameObject daiH2 = Lab3D.GetChildGameObjectStartsWith(hitObj, "DaiH2");
                    // Same 0.01 proximity rule, here against the "DaiH2" child and in one named
                    // scene only.
                    if (Vector3.Distance(gmeFire.transform.position, daiH2.transform.position) < 0.01f)
                    {
                        hitObj.GetComponent<chm_chu_039_LaZhu_S>().iDianRanState = 2;
                        daiH2.SetActive(true);
                        if (!daiH2.GetComponent<ParticleSystem>().isPlaying)
                        {
                            daiH2.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
            }

            // 移动过快时火焰熄灭
            Vector3 currentPosition = transform.position;
            // Speed is distance / elapsed per frame. On the first lit frame both are 0, and 0/0 is
            // NaN, so the > 5 test fails. Example: moving 0.1 in 0.016 s gives 6.25 > 5, which
            // blows the match out. A position exactly at the origin counts as having no sample.
            if (OldPos != Vector3.zero)
            {
                distance = Vector3.Distance(currentPosition, OldPos);
            }
            OldPos = currentPosition;
            float currentTime = Time.time;
            float elapsed = 0f;
            if (OldTime != 0f)
            {
                elapsed = currentTime - OldTime;
            }
            OldTime = currentTime;
            if (distance / elapsed > 5f)
            {
                // The fire stops and smoke shows at once. The state change to -1 and the black
                // wick happen only on the frame the smoke is not yet playing. From then on the
                // smoke block above leads to deletion.
                gmeFire.GetComponent<ParticleSystem>().Stop();
                gmeSmoke.SetActive(true);
                if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                {
                    iDianRanState = -1;
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        // Burn simulation runs only while the match has no parent, which state 2 guarantees.
        if (transform.parent == null)
        {
            // The remaining amount over 0.02 sets the length. Example: 0.01 left gives a ratio of
            // 0.5, so the body x scale is 0.5, the wick x is -0.03441 and the flame sits 0.002
            // further along x.
            float matchLength = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("NO")];
            gmeBodyCube.transform.localScale = new Vector3(1f * matchLength / 0.02f, 1f, 1f);
            gmeHuoXin.transform.localPosition = new Vector3(-0.06882f * (matchLength / 0.02f), 0f, 0f);
            gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3(0.002f, 0f, 0f);
            parentObj = null;
            parentLabObjChem = null;
            // Saved so that a change of container can be detected after parentName may be
            // rewritten below.
            string oldParentName = labObj.parentName;

            // 查找火焰所在的容器
            if (gmeFire.activeInHierarchy)
            {
                // The first "PingShen" collider within 0.01 of the flame marks the container the
                // flame is inside.
                Collider[] colliders = Physics.OverlapSphere(gmeFire.transform.position, 0.01f);
                for (int index = 0; index < colliders.Length; index++)
                {
                    if (colliders[index].name == "PingShen")
                    {
                        parentObj = Lab3D.GetRootGameObjectFormChild(colliders[index].gameObject, 2);
                        parentLabObjChem = Lab3D.FindLabObjectByGameObject(parentObj) as LabObjectChem;
                        break;
                    }
                }
            }

            float o2Share = 0f;
            // Inside an open container, the oxygen share is O2 mol over total gas mol, with a
            // total below 5e-05 treated as air (0.21). Example: 0.001 O2 of 0.002 total gives 0.5.
            // parentName is only written here, so it keeps the last container's name after the
            // flame leaves it.
            if (parentLabObjChem != null && parentLabObjChem.labRongQi.isFaMenOpen)
            {
                labObj.parentName = parentLabObjChem.name;
                labObj.chemContainer.parentLabObj = parentLabObjChem;
                float o2Mol = 0f;
                int o2Index = parentLabObjChem.chemContainer.GetYPIndex("O2");
                if (o2Index != -1)
                {
                    o2Mol = parentLabObjChem.chemContainer.yp_mol[o2Index];
                }
                if (parentLabObjChem.chemContainer.all_qiti_mol < 5e-05f)
                {
                    o2Share = 0.21f;
                }
                else
                {
                    o2Share = o2Mol / parentLabObjChem.chemContainer.all_qiti_mol;
                    // Any measurable oxygen share below 0.03 is raised to 0.031, which still
                    // lands below the 0.15 cutoff further down and so puts the match out.
                    if (o2Share < 0.03f)
                    {
                        o2Share = 0.031f;
                    }
                }
            }
            else
            {
                // In open air the share is 0.21, which falls in the 0.15 to 0.22 band, so the
                // flame size is 0.03. While hot, 0.001 of "NO" burns per second. A full 0.02 takes
                // about 19.8 s to reach the 0.0002 floor, and the last frame may overshoot below
                // the floor, which the burnout check clamps.
                o2Share = 0.21f;
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    int noIndex = labObj.chemContainer.GetYPIndex("NO");
                    if (labObj.chemContainer.yp_mol[noIndex] > 0.0002f)
                    {
                        labObj.chemContainer.yp_mol[noIndex] -= 0.001f * Time.deltaTime;
                    }
                }
            }

            if (oldParentName != labObj.parentName)
            {
                // Flags the chemistry container to recompute its reactions after the surrounding
                // container changes.
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            if (labObj.chemContainer.isInParentLiquid)
            {
                // A zero share in liquid forces the put-out branch below if the match is still
                // hot. The flame is stopped here when there is no container or the flame is still
                // playing.
                o2Share = 0f;
                if (parentLabObjChem == null || gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                    gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                }
            }

            // Above 0.22, heating is set hot whatever the earlier state, and the flame grows.
            // Example: a share of 0.5 gives 0.05 × 0.29 + 0.03 = 0.0445.
            if (o2Share > 0.22)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f * (o2Share - 0.21f) + 0.03f;
            }
            else if (o2Share > 0.15)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.03f;
            }
            else if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                gmeSmoke.SetActive(true);
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                gmeFire.GetComponent<ParticleSystem>().Stop();
                if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iDianRanState = -1;
                return;
            }

            // 火柴燃尽
            if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("NO")] <= 0.0002f)
            {
                labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("NO")] = 0.0002f;
                if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
                {
                    labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
                    gmeSmoke.SetActive(true);
                    if (gmeFire.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeFire.GetComponent<ParticleSystem>().startSize = 0f;
                    }
                    if (!gmeSmoke.GetComponent<ParticleSystem>().isPlaying)
                    {
                        gmeSmoke.GetComponent<ParticleSystem>().Play();
                    }
                }
                gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
            }
        }

        #region LabObject固定格式

        // The link updates run before and after the position and velocity fixes, so outgoing link
        // positions reflect where FixPosition left the match.
        UpdateLinkByPropertys();

        // 更新器材中的属性
        UpdateLinkToPropertys();

        // 更新LinkTos中的坐标
        Lab3D.UpdateLinkTos(labObj);

        // 更新本对象的Transform
        UpdateTransFormForLink();

        // 根据LaObject的参数，固定位置
        Lab3D.FixPosition(labObj);

        // 根据LaObject的参数，固定速度
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        // 更新器材中的属性
        UpdateLinkToPropertys();
        #endregion
    }
    /// <summary>
    /// GameObject摧毁时调用的函数
    /// </summary>
    void OnDestroy()
    {
        // Frees the material instances created by reading .material in Awake, Start and Update.
        DestroyImmediate(gmeHuoXin.transform.GetChild(0).GetComponent<MeshRenderer>().material);
        DestroyImmediate(gmeHuoChaiTou.GetComponent<MeshRenderer>().material);
    }

    #endregion

    #region 器材间的联动

    /// <summary>
    /// 根据器材的属性，更改联动Property
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 根据LinkToProperty，更新器材的属性
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        // Copies the current world position into each outgoing link property so that linked
        // objects can follow it.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 对联动的Transform的Position进行处理，实现器材间的联动
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // 当鼠标操作当前对象时，不对当前对象进行更新
        if (gmeObjMain.layer == LayerMask.NameToLayer("Platform") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For any link type other than "CanSiJiaBase", the match becomes kinematic so physics
            // cannot pull it away, and it snaps to the linked position plus its offset.
            if (linkedTo.linkType != "CanSiJiaBase")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                Transform gmeObjTransform = labObj.gmeObj.transform;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                gmeObjTransform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // "CanSiJiaBase" links apply only while the match is dragged or when this is its only
            // link, and only if the linked guid still resolves.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Platform") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }
            GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            // A lit match (wick shown) may tilt to x = 0 with the flame rotated to match. An unlit
            // one returns to the -48.7264 limit.
            if (gmeHuoXin.activeSelf)
            {
                labObj.limitMinEulerAngles = new Vector3(0f, 0f, -136.6489f);
                gmeFire.transform.localEulerAngles = new Vector3(312f, 90f, 270f);
            }
            else
            {
                labObj.limitMinEulerAngles = new Vector3(-48.7264f, 0f, -136.6489f);
            }

            // 重置该对象的位置
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
        }
    }

    /// <summary>
    /// 删除LabObject对象及其关联的器材
    /// </summary>
    /// <param name="labObjName"></param>
    public void DeleteLabObject(String labObjName)
    {
        // 删除以该对象为父对象的对象
        int theNum = 0;
        // Recursively deletes every object whose parentName is this one. theNum-- is needed
        // because each removal shifts later entries down one index. Without it, the entry right
        // after a deleted child would be skipped.
        for (theNum = 0; theNum < Lab3D.labObjs.Count; theNum++)
        {
            if (Lab3D.labObjs[theNum].parentName == labObjName)
            {
                DeleteLabObject(Lab3D.labObjs[theNum].name);
                theNum--;
            }
        }

        // 找到LabObject和游戏对象
        LabObject labObj = Lab3D.FindLabObjectByName(labObjName);

        // Only entries whose ToString equals "LabObjectChem" have their gmeLiuShui object
        // destroyed.
        if (labObj.ToString() == "LabObjectChem")
        {
            GameObject liushui = ((LabObjectChem)labObj).gmeLiuShui;

            Destroy(liushui);
        }

        // 把和其他器材的联动LinkTo断开
        Lab3D.RemoveLinkTos(labObj, true);

        // The "Table" child is detached first so that it survives the DestroyImmediate of the
        // match below.
        GameObject gmeTable = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "Table");
        if (gmeTable != null)
        {
            gmeTable.transform.SetParent(null);
        }
        Lab3D.tranCtrls.Remove(Lab3D.FindTCByGameObject(labObj.gmeObj));

        // 删除Hierarchy中的游戏对象
        GameObject.DestroyImmediate(labObj.gmeObj);

        // 删除列表Lab3D.labObjs中的元素
        Lab3D.labObjs.Remove(labObj);

        // After removal, every remaining object refreshes its links so that none still point at
        // the deleted one.
        Lab3D.UpdatePlayerAndPlayerControl();

        // 删除其他器材关于本器材的联动LinkTo
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            Lab3D.UpdateLinkTos(labObject);
        }
    }

    /// <summary>
    /// Runs for each physics step while another collider overlaps the trigger, but only while the
    /// flame is playing.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject otherRoot;
        MuTiao_S muTiao_S;
        _mutiao_019_S _mutiao_019_S;
        mutiaoJCH2 mutiaoJCH;
        MuTiao005_S muTiao005_S;
        chm_chu_MuTiao chm_chu_MuTiao;
        chm_chu_QinQi chm_chu_QinQi;
        otherRoot = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        // Roots named "CaoZha" accept MuTiao_S in any scene, plus one other component chosen by
        // scene name. Each needs its flame within 0.003 in x and 0 to 0.02338 above this flame.
        // Example: dx 0.001 and dy 0.01 lights it.
        if (otherRoot.transform.name.Length > 6 && otherRoot.transform.name.Substring(0, 6) == "CaoZha" && gmeFire.GetComponent<ParticleSystem>().isPlaying)
        {
            muTiao_S = otherRoot.transform.GetComponent<MuTiao_S>();
            if (muTiao_S != null && Mathf.Abs(gmeFire.transform.position.x - muTiao_S.gmeFire.transform.position.x) < 0.003f
                && muTiao_S.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                && muTiao_S.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
            {
                // Lighting sets the target's state to 1 and its isDianRaning flag, and moves its
                // gmeHuoChai to a fixed spot.
                muTiao_S.iDianRanState = 1;
                muTiao_S.labObj.isDianRaning = true;
                muTiao_S.gmeHuoChai.transform.localPosition = muTiao_S.gmeBottom.localPosition;
            }

            if (Lab3D.currentSceneName == "tyh_xx_011-1")
            {
                _mutiao_019_S = otherRoot.transform.GetComponent<_mutiao_019_S>();
                if (_mutiao_019_S != null && Mathf.Abs(gmeFire.transform.position.x - _mutiao_019_S.gmeFire.transform.position.x) < 0.003f
                    && _mutiao_019_S.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && _mutiao_019_S.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                {
                    _mutiao_019_S.iDianRanState = 1;
                    _mutiao_019_S.labObj.isDianRaning = true;
                    _mutiao_019_S.gmeHuoChai.transform.localPosition = new Vector3(0.02520001f, -0.205f, 0f);
                }
            }
            else if (Lab3D.currentSceneName == "tyh_xx_009-1-5")
            {
                chm_chu_MuTiao = otherRoot.transform.GetComponent<chm_chu_MuTiao>();
                if (chm_chu_MuTiao != null && Mathf.Abs(gmeFire.transform.position.x - chm_chu_MuTiao.gmeFire.transform.position.x) < 0.003f
                    && chm_chu_MuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && chm_chu_MuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                {
                    chm_chu_MuTiao.iDianRanState = 1;
                    chm_chu_MuTiao.labObj.isDianRaning = true;
                    chm_chu_MuTiao.gmeHuoChai.transform.position = otherRoot.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                }
            }
            else if (Lab3D.currentSceneName == "chm_chu_049")
            {
                mutiaoJCH = otherRoot.transform.GetComponent<mutiaoJCH2>();
                if (mutiaoJCH != null && Mathf.Abs(gmeFire.transform.position.x - mutiaoJCH.gmeFire.transform.position.x) < 0.003f
                    && mutiaoJCH.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && mutiaoJCH.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                {
                    mutiaoJCH.iDianRanState = 1;
                    mutiaoJCH.labObj.isDianRaning = true;
                    mutiaoJCH.gmeHuoChai.transform.position = otherRoot.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                }
            }
            else if (Lab3D.currentSceneName == "chm_xx_025-5kai")
            {
                muTiao005_S = otherRoot.transform.GetComponent<MuTiao005_S>();
                if (muTiao005_S != null && Mathf.Abs(gmeFire.transform.position.x - muTiao005_S.gmeFire.transform.position.x) < 0.003f
                    && muTiao005_S.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
                    && muTiao005_S.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
                {
                    muTiao005_S.iDianRanState = 1;
                    muTiao005_S.labObj.isDianRaning = true;
                    muTiao005_S.gmeHuoChai.transform.position = otherRoot.transform.position + new Vector3(-0.03f, -0.1971936f, 0f);
                }
            }
        }

        // "QinQi" roots need a name of at least 5 characters, not more than 6, and work only in
        // one named scene. Their window is wider in x (0.00881909) and narrower in y (0 to
        // 0.00598728).
        if (otherRoot.transform.name.Length >= 5 && otherRoot.transform.name.Substring(0, 5) == "QinQi"
            && gmeFire.GetComponent<ParticleSystem>().isPlaying
            && Lab3D.currentSceneName == "pwt_xxsy_“搅拌氨气和氯化氢”发白烟实验")
        {
            chm_chu_QinQi = otherRoot.transform.GetComponent<chm_chu_QinQi>();
            if (chm_chu_QinQi != null && Mathf.Abs(gmeFire.transform.position.x - chm_chu_QinQi.gmeFire.transform.position.x) < 0.00881909f
                && chm_chu_QinQi.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f
                && chm_chu_QinQi.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0)
            {
                chm_chu_QinQi.iDianRanState = 1;
                chm_chu_QinQi.labObj.isDianRaning = true;
                chm_chu_QinQi.gmeHuoChai.transform.position = otherRoot.transform.position + new Vector3(0.07f, 0.045f, 0f);
            }
        }
    }
    #endregion

}
