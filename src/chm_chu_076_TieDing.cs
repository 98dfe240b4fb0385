/*
 * Runs a lab object that sits in a container and reacts with acid over time. Awake builds a
 * LabObjectChem record with a three-entry menu, desktop position and angle limits and its starting
 * transform, then adds it to Lab3D.labObjs. Start restores that transform, resets material colours
 * and seeds the object's chemical container with H₂. Each Update asks LabRongQi which container
 * holds the point gmeIn. It snaps to chm_chu_072_tishijia objects, and while submerged in strong
 * acid it advances timeForFuShi to swap materials, add FeCl₂ and shrink meshes. Every frame ends
 * by refreshing links and letting Lab3D clamp position and velocity.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class chm_chu_076_TieDing : MonoBehaviour
{
    /// <summary>
    /// Mesh of Dot_2 and its vertex array, both read once in Awake.
    /// </summary>
    private Mesh mesh;
    private Vector3[] vertices;
    /// <summary>
    /// Its world position is the point tested against containers each frame, and the origin for
    /// placing Dot_2 and gmeShapeTieSi along direct.
    /// </summary>
    public GameObject gmeIn;
    /// <summary>
    /// Stretched along direct after 8 seconds in acid, and hidden once the submerged depth passes
    /// -0.0264.
    /// </summary>
    public GameObject gmeShapeTieSi;
    /// <summary>
    /// Dot_1 and gmeIn together give direct when the object snaps to a holder.
    /// </summary>
    public GameObject Dot_1;
    public GameObject Dot_2;
    //物品属性(广泛应用)
    private LabObjectChem labObj;

    LabObjectChem parentLabObj;


    /// <summary>
    /// Stage materials: tieDing_1 from 2 to 3.5 seconds in acid, tieDing_2 from 3.5 to 5, tieDing_4
    /// from 5 to 8 and tieDing_3 from 8 on.
    /// </summary>
    public Material tieDing_3;
    public Material tieDing_1;
    public Material tieDing_2;

    public Material tieDing_4;

    /// <summary>
    /// Seconds spent in strong acid. Nothing in this class resets it, so leaving the acid pauses
    /// the timeline rather than restarting it.
    /// </summary>
    private float timeForFuShi;
    /// <summary>
    /// Zeroed on every frame between 5 and 8 seconds, then raised by that frame's deltaTime at the
    /// end of the block.
    /// </summary>
    private float timeForCiShu;
    /// <summary>
    /// Holder the object last snapped to. While it is set and the object is not on layer 玻璃, Update
    /// keeps the object glued to it.
    /// </summary>
    private GameObject isInShiGuan;
    /// <summary>
    /// Unit vector from gmeIn towards Dot_1, captured at snap time. Used to lay Dot_2 and
    /// gmeShapeTieSi along the object's axis.
    /// </summary>
    private Vector3 direct;

    void Awake()
    {
        // Lab3D.ObjNameNO is incremented here so each instance gets a unique name; showName below
        // reuses the same number as ObjNameNO - 1.
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;       
        labObj.prefabName = "";
        gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95918) + Lab3D.ObjNameNO++;
        labObj.name = gameObject.name;

        labObj.labMenu = new LabMenu();
        // Three entries, each with state 2; iCount must match the length 3 of both arrays.
        labObj.labMenu.strMenu = new string[3];
        
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.strMenu[0] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32478);
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu[1] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(32584);
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(19370);
        labObj.labMenu.iMenuState[2] = 2;

        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.isShowing = false;


        // Rotation about Z is free, Y is fixed, X is limited to 0..90 degrees. Position stays
        // inside the desktop box, with the floor raised 0.005 so the object rests just above the
        // surface.
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitMinEulerAngles = Vector3.zero;
        labObj.limitMaxEulerAngles = new Vector3(90, 0, 0);

        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95946));

        labObj.isMenuEnable = true;
        labObj.settingDialogName = "";

        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(95938) + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        // Dot_2's mesh is taken here, in Awake, before Start runs.
        mesh = Dot_2.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        //物品可否在自由空间移动
        labObj.isFreeObject = true;
        //物品受重力影响
        labObj.isUseGravity = true;
        labObj.isRigidbody = false;
        //物品的刚体已存在且被设置Kinematic，如果刚体不存在此参数无效
        labObj.isKinematic = true;

        labObj.isCastShadows = true;
        //实验室物体实例的参数
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.chemContainer.isShowWDAndQY = false;

        // Registering here lets Lab3D and LabRongQi find this object through the shared list.
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        // Container capacity is set to 1 before the contents are cleared and seeded below.
        labObj.chemContainer.fMaxV = 1;

        // Update lightens these colours over time, so each run starts them again from these greys.
        tieDing_1.color = new Color(0.38f, 0.38f, 0.38f, 1);

        tieDing_2.color = new Color(0.478f, 0.478f, 0.478f, 1);

        tieDing_4.color = new Color(0.64f, 0.565f, 0.565f, 1);

        Scene scene = SceneManager.GetActiveScene();
        // Only in the scene matched here does this container use the pH-based acid test; Update
        // reads the same flag on a parent container.
        if (scene.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(85498))
        {
            labObj.chemContainer.isHydrogenion = true;
        }

        // Rotation is reset to identity before applying eulerAngles0, so the result equals the
        // stored angles rather than adding to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        // Contents are cleared first, so H₂ is the only substance, marked with iType 1. It is
        // added at 0.01 times one frame's deltaTime, about 0.000167 at 60 fps.
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;
        labObj.chemContainer.AddYP("H₂", 0.01f * Time.deltaTime);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("H₂")] = 1;
    }

    void Update()
    {
        // Saved so a change of container can be detected at the end of the frame.
        string oldParentName = labObj.parentName;

        float local_y_tmp = 0;
        // local_y_tmp is gmeIn's height relative to the parent's liquid. A positive value means
        // above the liquid; at or below -0.0264 the Dot_1 end counts as submerged.
        LabObjectChem new_parent_tmp = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, gmeIn.transform.position, out local_y_tmp);

        bool isStateChanged = false;

        // On layer 玻璃 and outside any container, the object's rotation is zeroed.
        if(gameObject.layer==LayerMask.NameToLayer("玻璃")&&new_parent_tmp==null)
        {
            gameObject.transform.eulerAngles = Vector3.zero;
        }

        if (isInShiGuan!=null && gameObject.layer != LayerMask.NameToLayer("玻璃"))
        {
            // Side chosen by the holder's Z angle: above 180 the offset sign is positive and -7
            // degrees is added, otherwise the opposite.
            if(isInShiGuan.transform.eulerAngles.z>180)
            {
                gameObject.transform.position = new Vector3(isInShiGuan.transform.position.x, isInShiGuan.transform.position.y, isInShiGuan.transform.position.z) + (new Vector3(Mathf.Sin(isInShiGuan.transform.rotation.z), Mathf.Cos(isInShiGuan.transform.rotation.z), 0) * 0.005f);
                gameObject.transform.eulerAngles = new Vector3(0, 0, -7) + isInShiGuan.transform.eulerAngles;

            }
            else
            {
                gameObject.transform.position = new Vector3(isInShiGuan.transform.position.x, isInShiGuan.transform.position.y, isInShiGuan.transform.position.z) + (new Vector3(-Mathf.Sin(isInShiGuan.transform.rotation.z), Mathf.Cos(isInShiGuan.transform.rotation.z), 0) * 0.005f);
                gameObject.transform.eulerAngles = new Vector3(0, 0, 7) + isInShiGuan.transform.eulerAngles;
            }
        }
        // Back on layer 玻璃 with no container, the holder link is dropped, which stops the
        // following above.
        if(new_parent_tmp==null && gameObject.layer == LayerMask.NameToLayer("玻璃"))
        {
            isInShiGuan = null;
        }

        // A container counts unless the mouse is down while this object or the container is on
        // layer 玻璃; otherwise the else branch detaches.
        if (new_parent_tmp != null
            && (Lab3D.mouseState != MouseState.MouseDown || gameObject.layer != LayerMask.NameToLayer("玻璃"))
            && (Lab3D.mouseState != MouseState.MouseDown || new_parent_tmp.gmeObj.layer != LayerMask.NameToLayer("玻璃")))
        {
            if(new_parent_tmp.gmeObj.name.StartsWith("chm_chu_072_tishijia"))
            {
                if (new_parent_tmp.gmeObj.transform.eulerAngles.z > 180)
                {
                    gameObject.transform.position = new Vector3(new_parent_tmp.gmeObj.transform.position.x, new_parent_tmp.gmeObj.transform.position.y, new_parent_tmp.gmeObj.transform.position.z) + (new Vector3(Mathf.Sin(new_parent_tmp.gmeObj.transform.rotation.z), Mathf.Cos(new_parent_tmp.gmeObj.transform.rotation.z), 0) * 0.005f);
                    gameObject.transform.eulerAngles = new Vector3(0, 0, -7) + new_parent_tmp.gmeObj.transform.eulerAngles;

                }
                else
                {
                    gameObject.transform.position = new Vector3(new_parent_tmp.gmeObj.transform.position.x, new_parent_tmp.gmeObj.transform.position.y, new_parent_tmp.gmeObj.transform.position.z) + (new Vector3(-Mathf.Sin(new_parent_tmp.gmeObj.transform.rotation.z), Mathf.Cos(new_parent_tmp.gmeObj.transform.rotation.z), 0) * 0.005f);
                    gameObject.transform.eulerAngles = new Vector3(0, 0, 7) + new_parent_tmp.gmeObj.transform.eulerAngles;
                }
                // direct is captured here, after the snap, so it matches the snapped orientation.
                direct = (Dot_1.transform.position - gmeIn.transform.position).normalized;
                isInShiGuan = new_parent_tmp.gmeObj;
            }
            labObj.parentName = new_parent_tmp.name;

            labObj.chemContainer.parentLabObj = new_parent_tmp;

            if (local_y_tmp > 0)
            {
                labObj.chemContainer.isInParentLiquid = false;
            }
            else {
                // isStateChanged is set only on the frame the object first enters the liquid.
                if (labObj.chemContainer.isInParentLiquid == false)
                {
                    isStateChanged = true;
                }

                labObj.chemContainer.isInParentLiquid = true;


                bool qiangSuan_flag = false;
                if (new_parent_tmp.chemContainer.isHydrogenion == true)
                {
                    // Strong when -log10(H+ mass / liquid volume) < 8. A ratio of 0.001 gives 3
                    // and passes; 1e-9 gives 9 and fails.
                    if (-Mathf.Log10((new_parent_tmp.chemContainer.yp_zhiliang[new_parent_tmp.chemContainer.GetYPIndex("H+")] / new_parent_tmp.chemContainer.all_yeti_tiji)) < 8)
                    {
                        qiangSuan_flag = true;
                    }
                }
                else
                {
                    int yp_index1_tmp = new_parent_tmp.chemContainer.GetYPIndex("HCl");
                    int yp_index2_tmp = new_parent_tmp.chemContainer.GetYPIndex("H₂SO₄");

                    // GetYPIndex returns -1 when the substance is absent, so each index is checked
                    // before indexing yp_mol.
                    if ((yp_index1_tmp!=-1 &&new_parent_tmp.chemContainer.yp_mol[yp_index1_tmp] > 0) || (yp_index2_tmp!=-1 && new_parent_tmp.chemContainer.yp_mol[yp_index2_tmp] > 0))
                    {
                        qiangSuan_flag = true;
                    }
                }

                // Timeline in seconds: 0 to 5 adds H₂ and shifts colour from 2 on; 5 to 8 adds
                // FeCl₂ with tieDing_4; 8 and beyond also shrinks the meshes.
                if (qiangSuan_flag)
                {
                    timeForFuShi += Time.deltaTime;
                    if (timeForFuShi > 5)
                    {
                        if (timeForFuShi < 8)
                        {
                            // Brightens by 0.03 per frame, not per second, so the speed depends on
                            // frame rate.
                            tieDing_4.color += new Color(0.03f, 0.03f, 0.03f, 0);

                            if (tieDing_4.color.a > 1)
                            {
                                tieDing_4.color = new Color(1, 1, 1, 1);
                            }
                            // FeCl₂ is added at 0.0022 per second, about 0.0066 over the
                            // three-second window.
                            labObj.chemContainer.AddYP("FeCl₂", 0.0022f * Time.deltaTime);

                            gmeIn.GetComponent<MeshRenderer>().material = tieDing_4;
                            Dot_2.GetComponent<MeshRenderer>().material = tieDing_4;
                            if (local_y_tmp <= -0.0264f)
                            {
                                Dot_1.GetComponent<MeshRenderer>().material = tieDing_4;
                            }
                            if (timeForCiShu == 1)
                            {
                                labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("FeCl₂")] = 1;
                            }

                            timeForCiShu = 0;

                            // Bubbles in the parent are set from this object's qi_pao_molA: 1%
                            // here, 5% after 8 seconds.
                            new_parent_tmp.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA * 0.01f;
                        }
                        else if (timeForFuShi >= 8)
                        {
                            labObj.chemContainer.AddYP("FeCl₂", 0.0022f * Time.deltaTime);

                            new_parent_tmp.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA * 0.05f;

                            gmeIn.GetComponent<MeshRenderer>().material = tieDing_3;
                            Dot_2.GetComponent<MeshRenderer>().material = tieDing_3;

                            // Deeper than -0.0264, depth is clamped to that value and
                            // gmeShapeTieSi is hidden.
                            if (local_y_tmp < -0.0264f)
                            {
                                Dot_1.GetComponent<MeshRenderer>().material = tieDing_3;
                                local_y_tmp = -0.0264f;
                                gmeShapeTieSi.SetActive(false);
                            }

                            // Dot_2's Z scale is -depth/0.0016 (depth -0.008 gives 5), and its X
                            // and Y scale are both taken from X, shrinking 0.03% per frame.
                            Dot_2.transform.localScale = new Vector3(Dot_2.transform.localScale.x * 0.9997f, Dot_2.transform.localScale.x * 0.9997f, -local_y_tmp / 0.0016f);
                            Dot_2.transform.position = gmeIn.transform.position + 0.00051f * direct;

                            // Z scale is 16.5 + depth/0.0016, so it and Dot_2's Z always sum to
                            // 16.5 (depth -0.008 gives 11.5 and 5). It sits just beyond the
                            // submerged length along direct.
                            gmeShapeTieSi.transform.localScale = new Vector3(gmeShapeTieSi.transform.localScale.x, gmeShapeTieSi.transform.localScale.y, 16.5f + local_y_tmp / 0.0016f);
                            gmeShapeTieSi.transform.position = gmeIn.transform.position + (-local_y_tmp + 0.0004f) * direct;

                            // Shrinks 0.04% per frame; at 60 fps, ten seconds gives 0.9996^600,
                            // about 0.79.
                            gmeIn.transform.localScale = new Vector3(gmeIn.transform.localScale.x * 0.9996f, gmeIn.transform.localScale.y * 0.9996f, gmeIn.transform.localScale.z);
                        }
                        timeForCiShu += Time.deltaTime;

                    }
                    else
                    {
                        // Before 5 seconds only H₂ is added, at 0.001 per second.
                        labObj.chemContainer.AddYP("H₂", 0.001f * Time.deltaTime);
                        if (timeForFuShi > 2 && timeForFuShi < 3.5f)
                        {
                            gmeIn.GetComponent<MeshRenderer>().material = tieDing_1;
                            // Colour rises by 0.3 per second on each RGB channel.
                            tieDing_1.color += new Color(0.3f, 0.3f, 0.3f, 0) * Time.deltaTime;

                            if (tieDing_1.color.a > 1)
                            {
                                tieDing_1.color = new Color(1, 1, 1, 1);
                            }
                            // Deep immersion recolours Dot_1 and gmeShapeTieSi; shallow immersion
                            // recolours Dot_2.
                            if (local_y_tmp < -0.0264)
                            {
                                Dot_1.GetComponent<MeshRenderer>().material = tieDing_1;
                                gmeShapeTieSi.GetComponent<MeshRenderer>().material = tieDing_1;
                                gmeIn.GetComponent<MeshRenderer>().material = tieDing_1;
                            }
                            else
                            {
                                Dot_2.GetComponent<MeshRenderer>().material = tieDing_1;
                                gmeIn.GetComponent<MeshRenderer>().material = tieDing_1;
                            }
                        }
                        else if (timeForFuShi >= 3.5f)
                        {
                            gmeIn.GetComponent<MeshRenderer>().material = tieDing_2;
                            tieDing_2.color += new Color(0.3f, 0.3f, 0.3f, 0) * Time.deltaTime;
                            if (tieDing_2.color.a > 1)
                            {
                                tieDing_2.color = new Color(1, 1, 1, 1);
                            }
                            if (local_y_tmp < -0.0264)
                            {
                                Dot_1.GetComponent<MeshRenderer>().material = tieDing_2;
                                gmeShapeTieSi.GetComponent<MeshRenderer>().material = tieDing_2;
                                gmeIn.GetComponent<MeshRenderer>().material = tieDing_1;
                            }
                            else
                            {
                                Dot_2.GetComponent<MeshRenderer>().material = tieDing_1;
                                gmeIn.GetComponent<MeshRenderer>().material = tieDing_1;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With no usable container, all parent links are cleared, so the container check at
            // the end sees a change whenever a parent was set before.
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
            labObj.chemContainer.isInParentLiquid = false;

            new_parent_tmp = null;
        }

        // The container is flagged for a reaction update when the parent changes or the object has
        // just entered the liquid.
        if (oldParentName != labObj.parentName || isStateChanged)
        {
            labObj.chemContainer.isAutoFanYingNeedUpdate = true;
        }
        isStateChanged = false;

        // Links are refreshed, placed and clamped by Lab3D, then refreshed again so outgoing links
        // report the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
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
    /// <summary>
    /// Copies the current position into every outgoing link.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }
    public void UpdateTransFormForLink()
    {
        // While the mouse is down and the object is on layer 玻璃, links do not move it.
        if (Lab3D.mouseState == MouseState.MouseDown &&
            gameObject.layer == LayerMask.NameToLayer("玻璃"))
            return;

        //foreach包含对LinkedTos是否为空的判断，所以不用再判断labObj.linkedTos.Count是否必须大于0了
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // For link types other than KX0HrYNeb(2940), the object is made kinematic and placed
            // at the linking object's position plus the stored offset. This assumes a Rigidbody is
            // present.
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                //物块已设置Kinematic
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // For the matching type, the object is handled only when it is on layer 玻璃 or has
            // exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("玻璃") &&
                labObj.linkedTos.Count != 1) //仅一条链接时
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null)
            {
                continue;
            }

            // Only Z is copied from the target; X and Y keep their current values.
            GameObject target = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                labObj.gmeObj.transform.position.y, target.transform.position.z);
        }
    }
}
