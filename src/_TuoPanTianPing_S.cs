/*
 * Simulates a two-pan balance in the 3D lab scene. Awake registers the balance as a LabObject with
 * movement limits, drag handles for the body, the two balancing nuts and the rider, and two pan
 * link points that collect placed objects. Start restores the saved nut, rider and beam values
 * from floatDates. Each frame Update sums the masses linked to each pan plus the nut and rider
 * offsets and redraws the beam from angleS, while FixedUpdate moves angleS toward the mass
 * difference. LateUpdate applies desk and link constraints and writes the current values back into
 * floatDates for saving.
 */
using UnityEngine;
using UnityEngine.UI;
using static Lab3D;

public class _TuoPanTianPing_S : MonoBehaviour
{
    GameObject gmeObjMain;
    GameObject hengLiang;
    GameObject luoMuLeft;
    GameObject luoMuRight;
    GameObject tuoPanLeft;
    GameObject panXinLeft;
    GameObject tuoPanRight;
    GameObject panXinRight;
    GameObject youMa;
    GameObject diZuo;
    GameObject gmeNieZi;

    GameObject ZhiZhen;
    /// <summary>
    /// Normal pointer colour, put back whenever the beam is not level.
    /// </summary>
    Color _ZhiZ;

    //传给工程本身的动态数据，记录是为了方便加载，加载需要按照这些顺序
    LabObject labObj; //解析后的物体对象
 
    /// <summary>
    /// massLeft and massRight are rebuilt in every Update. anglePH is the target beam angle, angleF
    /// the driving force, angleV the angular velocity and angleS the current beam angle in degrees,
    /// clamped to ±6.
    /// </summary>
    public float massLeft, massRight,anglePH,angleF,angleV,angleS;

    void Awake()
    {
        gmeObjMain = gameObject;
        //name属性是 "通过Hierachy窗口创建的名字"+前缀序列号
        gameObject.name = "天平_" + ObjNameNO++;

        hengLiang = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "指针-横梁");
        luoMuLeft = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "螺母_左");
        luoMuRight = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "螺母_右");
        tuoPanLeft = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "托盘_左");
        panXinLeft = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "碰撞胶囊_左");
        tuoPanRight = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "托盘_右");
        panXinRight = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "碰撞胶囊_右");
        youMa = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "游码");
        diZuo = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "底座");
        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "托盘天平_a_57铁镍合金");

        ZhiZhen = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "指针");
        _ZhiZ = new Color((float)130 / 255, (float)50 / 255, (float)50 / 255, 1f);

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu = new string[1];

        labObj.labMenu.iMenuState[0] = MenuStateOn;
        labObj.labMenu.strMenu[0] = "暂缺";

        labObj.scale0 = transform.localScale;
        labObj.type = PingMoType;
        labObj.prefabName = "_TuoPanTianPing"; //预制体原始文件，工程自身的动态数据进度以预制体为基础而存在
        labObj.limitEXType=ConstLimit.LIMIT_FIXED;
        labObj.limitEYType=ConstLimit.LIMIT_FIXED;
        labObj.limitEZType=ConstLimit.LIMIT_FIXED;
        labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType=ConstLimit.LIMIT_FIXED;
        labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition=new Vector3(-0.6f,0,-0.35f);
        labObj.limitMaxPosition=new Vector3(0.6f,0,0.35f);
        labObj.limitMinEulerAngles=new Vector3(0,0,0);
        labObj.isRigidbody=false;
        labObj.isUseGravity=false;
        labObj.isKinematic=true;
        labObj.isCastShadows=false;
        labObj.isMenuEnable = false;

        // floatDates order is [0] left nut x, [1] right nut x, [2] rider x, [3] beam angle. The
        // defaults are the rest positions, which make the offset masses in Update zero.
        labObj.floatDates.Add(-0.115f);
        labObj.floatDates.Add(0.115f);
        labObj.floatDates.Add(-0.0645f);
        labObj.floatDates.Add(0);
        AddTCBoxA(labObj, PingMoType);
        
        // Drag handle for the whole balance, kept inside the desktop shrunk by 0.15 on each x side
        // and 0.05 on each z side.
        tranCtrls.Add(new TranslateControl
        {
            gameObject = base.gameObject,
            type = Lab3D.UIAxisY,
            position = Vector3.zero,
            rotate = new Vector3 (90,0,0),
            isCheckMinMax = true,
            min = new Vector3 (labScene.desktopMin.x + 0.15f, labScene.desktopMin.y, labScene.desktopMin.z+0.05f),
            max = new Vector3 (labScene.desktopMax.x - 0.15f, labScene.desktopMax.y, labScene.desktopMax.z - 0.05f),
        });
        // The left nut slides 0.014 along x. Update turns each 0.007 of travel into 0.002 of mass.
        tranCtrls.Add(new TranslateControl
        {
            gameObject = luoMuLeft,
            type = Lab3D.UIAxisX,
            position = Vector3.zero,
            rotate = new Vector3 (90,0,0),
            lineBegin = new Vector3 (-0.123f,0f,0f),
            lineEnd = new Vector3 (-0.109f,0f,0f),
            isCheckMinMax = false,
        });
        tranCtrls.Add(new TranslateControl
        {
            gameObject = luoMuRight,
            type = Lab3D.UIAxisX,
            position = Vector3.zero,
            rotate = new Vector3 (90,0,0),
            lineBegin = new Vector3 (0.109f,0f,0f),
            lineEnd = new Vector3 (0.123f,0f,0f),
            isCheckMinMax = false,
        });
        // The rider travel spans 0.1493, which is the same span Update divides by to give up to
        // 0.01 of mass.
        tranCtrls.Add(new TranslateControl
        {
            gameObject = youMa,
            type = Lab3D.UIAxisX,
            position = Vector3.zero,
            rotate = new Vector3 (90,0,0),
            lineBegin = new Vector3 (-0.0645f,-0.0021f,-0.0288f),
            lineEnd = new Vector3 (0.0848f,-0.0021f,-0.0288f),
            isCheckMinMax = false,
        });
        // Pan link points for placed objects, up to 30 per pan. UpdateLinkByPropertys relies on
        // left being index 0 and right index 1.
        labObj.linkByPropertys.Add(new LinkByProperty
        {
            linkType = ColliderTypeCapsule,
            linkNameSW = "碰撞胶囊_左",
            rangeMin = new Vector3(-0.05f, -0.03f, -0.05f),
            rangeMax = new Vector3(0.05f, 0.04f, 0.05f),
            maxLinkCount = 30
        });
        labObj.linkByPropertys.Add(new LinkByProperty
        {
            linkType = ColliderTypeCapsule,
            linkNameSW = "碰撞胶囊_右",
            rangeMin = new Vector3(-0.05f, -0.03f, -0.05f),
            rangeMax = new Vector3(0.05f, 0.04f, 0.05f),
            maxLinkCount = 30
        });

        labObjs.Add(labObj);

        anglePH = 0;
        angleF = 0;
        angleV = 0;
        angleS = 0;
    }

    private void Start()
    {
        // The tweezers stay hidden and shrunk until the rider is being dragged in Update.
        if (gmeNieZi.activeSelf == true)
        {
            gmeNieZi.SetActive(false);
        }
        gmeNieZi.transform.localScale = new Vector3(0.00001f,0.00001f,0.00001f);
        //更新工程记录的整体物体的世界坐标
        labObj.gmeObj.transform.position = labObj.position0;
        //更新工程记录的整体物体的世界旋转
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is reset first so that eulerAngles0 is applied from identity rather than added
        // to the prefab's rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        //更新工程记录的整体物体的世界缩放
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // Restores the saved nut and rider positions. The y and z values of the rider are fixed,
        // so only x is stored.
        luoMuLeft.transform.localPosition = new Vector3(labObj.floatDates[0], 0f, 0f);
        luoMuRight.transform.localPosition = new Vector3(labObj.floatDates[1], 0f, 0f);
        youMa.transform.localPosition = new Vector3(labObj.floatDates[2], -0.0021f, -0.0288f);
        hengLiang.transform.localEulerAngles = new Vector3(0f, 0f, labObj.floatDates[3]);
        hengLiang.transform.localRotation = Quaternion.identity;
        // The net beam rotation equals the saved angle. angleS is seeded with it so the simulation
        // resumes from the saved tilt instead of snapping level.
        hengLiang.transform.Rotate(new Vector3(0f, 0f, labObj.floatDates[3]));
        angleS = labObj.floatDates[3];
        // Pans hang 0.0943 from the pivot along the beam. A positive angle lowers the left pan and
        // raises the right one; at 6° sin is about 0.1045, so the left pan sits about 0.0099
        // lower.
        tuoPanLeft.transform.localPosition=hengLiang.transform.localPosition+new Vector3(-0.0943f*Mathf.Cos(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),-0.0943f*Mathf.Sin(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0);
        tuoPanLeft.transform.localRotation = Quaternion.identity;
        panXinLeft.transform.position=tuoPanLeft.transform.position+new Vector3(0,0.023f,0);
        tuoPanRight.transform.localPosition=hengLiang.transform.localPosition+new Vector3(0.0943f*Mathf.Cos(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0.0943f*Mathf.Sin(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0);
        tuoPanRight.transform.localRotation = Quaternion.identity;
        panXinRight.transform.position=tuoPanRight.transform.position+new Vector3(-0.002f,0.023f,0);
        // Link points are published after the pans are placed, so objects attach at the restored
        // positions.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void FixedUpdate()
    {
        // At rest (on target, masses equal, almost no velocity), nothing is integrated.
        if((Mathf.Abs(anglePH-angleS)<0.001) && (Mathf.Abs(massLeft-massRight)<0.00001) && (Mathf.Abs(angleV)<0.01))
        {
            return;
        }
        // A mass difference of 0.001 gives a target of 1°, so a difference of 0.006 or more
        // reaches the ±6 stop.
        anglePH=(massLeft-massRight)/0.001f;
        // The force is a mass term plus a pull toward the target minus damping. With a difference
        // of 0.001, the force is zero when 0.1 + (1 − angleS)/2 = 0, so the beam comes to rest
        // near 1.2°.
        angleF=(massLeft-massRight)/0.01f+(anglePH-angleS)/2-angleV/6f;
        // The steps are scaled by fixedDeltaTime × 100, so at a 0.02 s step angleV grows by angleF
        // × 0.4 and angleS by angleV × 0.4.
        angleV+=angleF/5*Time.fixedDeltaTime*100;
        angleS+=angleV/5*Time.fixedDeltaTime*100;
        // At a stop the velocity is cleared, so the beam stays there instead of bouncing.
        if(angleS>6)
        {
            angleS=6;
            angleV=0;
        }
        else if(angleS<-6)
        {
            angleS=-6;
            angleV=0;
        }
    }

    //LateUpdate()在Update()执行之后执行
    void LateUpdate()
    {
        // When linked to a 2D box object, the balance's z is pinned to that object's z.
        LinkedTo linkTTo = FindLinkedToByType(labObj, Lab3D.ColliderType2DBox);
        if (linkTTo != null)
        {
            labObj.limitPZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinPosition = new Vector3(labScene.desktopMin.x + 0.058f, labScene.desktopMin.y, FindLabObjectByGuid(linkTTo.guid).gmeObj.transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y, FindLabObjectByGuid(linkTTo.guid).gmeObj.transform.position.z);
        }
        else
        {
            labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
            // When unlinked, z may move again, with its lower bound 0.055 inside the desk edge.
            labObj.limitMinPosition = new Vector3(labScene.desktopMin.x + 0.058f, labScene.desktopMin.y, labScene.desktopMin.z + 0.055f);
        }
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // While the body is dragged (IgnoreRaycast layer plus click), gravity is off and
            // velocity is zeroed. Otherwise only vertical velocity is kept, so the body does not
            // slide sideways.
            if (gmeObjMain.layer == LayerMask.NameToLayer(IgnoreRaycast) && Lab3D.mouseState == MouseStateClick)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // Link points are published before UpdateLinkTos and UpdateTransFormForLink, then
        // published again because those calls can move the body.
        UpdateLinkByPropertys();
        //更新时需要知道该对象上的属性父子连接数据，所以该方法写在对象类中
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        // Saved values feed the mass offsets of the next Update and the saved project state.
        labObj.floatDates[0] = luoMuLeft.transform.localPosition.x;
        labObj.floatDates[1] = luoMuRight.transform.localPosition.x;
        labObj.floatDates[2] = youMa.transform.localPosition.x;
        labObj.floatDates[3] = angleS;
        //更新该对象有的子父属性数据
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
    void Update()
    {
        // The body's drag handle is shown rotated when linked to a 2D box and has zero rotation
        // otherwise.
        bool isLinked = Lab3D.FindLinkedToByType(labObj, ColliderType2DBox) != null;
        foreach (TranslateControl tranCtrl in Lab3D.tranCtrls)
        {
            if (tranCtrl.gameObject == gameObject)
            {
                if (isLinked)
                {
                    tranCtrl.rotate = new Vector3(90, 0, 0);
                }
                else
                { //ui关闭
                    tranCtrl.rotate = new Vector3(0, 0, 0);
                }
            }
        }
        //防误操作，拖动过程中，需要修改这些状态，否则会扰乱Lab3D的核心拖动代码
        if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            if (gmeObjMain.layer == LayerMask.NameToLayer(IgnoreRaycast) && Lab3D.mouseState == MouseStateClick)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // Dragging the rider shows the tweezers at full size. Otherwise the rider's layer is reset
        // to RayAfterSphereCast and the tweezers are hidden again.
        if (youMa.layer == LayerMask.NameToLayer(IgnoreRaycast) && Lab3D.mouseState == MouseStateClick)
        {
            gmeNieZi.SetActive(true);
            gmeNieZi.transform.localScale = new Vector3(0.3030303f,0.3030303f,0.3030303f);
        }
        else
        {
            youMa.layer = LayerMask.NameToLayer(RayAfterSphereCast);
            gmeNieZi.transform.localScale = new Vector3(0.00001f,0.00001f,0.00001f);
            gmeNieZi.SetActive(false);
        }
        // Masses are rebuilt from scratch each frame, and an object counts toward a pan by the
        // capsule name it is linked to.
        massLeft=0;
        massRight=0;
        foreach (LinkedBy linkedBy in labObj.linkedBys)
        {
            if (linkedBy.linkNameSW == "碰撞胶囊_右")
            {
                massRight += FindLabObjectByGuid(linkedBy.linkByGuid).mass;
            }
            else if (linkedBy.linkNameSW == "碰撞胶囊_左")
            {
                massLeft += FindLabObjectByGuid(linkedBy.linkByGuid).mass;
            }
        }
        // Nut and rider offsets act as extra right-pan mass. For example, the left nut at −0.109
        // adds about 0.0017, at −0.123 about −0.0023, and the rider at 0.01 adds about 0.005. The
        // values come from floatDates, so they lag one frame.
        massRight+=(labObj.floatDates[0]-(-0.115f))/0.007f*0.002f;
        massRight+=(labObj.floatDates[1]-0.115f)/0.007f*0.002f;
        massRight+=(labObj.floatDates[2]-(-0.0645f))/0.1493f*0.01f;
        // At rest the beam and pans are not redrawn.
        if((Mathf.Abs(anglePH-angleS)<0.001) && (Mathf.Abs(massLeft-massRight)<0.00001) && (Mathf.Abs(angleV)<0.01))
        {
            return;
        }
        // The beam stays at the pivot height and only its z rotation follows angleS.
        hengLiang.transform.localPosition=new Vector3(0,0.1035f,0);
        hengLiang.transform.localRotation = Quaternion.identity;
        hengLiang.transform.Rotate(0,0,angleS);
        // localEulerAngles.z reads back in 0–360, so −3° appears as 357°, but sin and cos give the
        // same pan offset.
        tuoPanLeft.transform.localPosition=hengLiang.transform.localPosition+new Vector3(-0.0943f*Mathf.Cos(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),-0.0943f*Mathf.Sin(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0);
        tuoPanLeft.transform.localRotation = Quaternion.identity;
        panXinLeft.transform.position=tuoPanLeft.transform.position+new Vector3(0,0.021f,0);
        tuoPanRight.transform.localPosition=hengLiang.transform.localPosition+new Vector3(0.0943f*Mathf.Cos(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0.0943f*Mathf.Sin(hengLiang.transform.localEulerAngles.z*Mathf.Deg2Rad),0);
        tuoPanRight.transform.localRotation = Quaternion.identity;
        panXinRight.transform.position=tuoPanRight.transform.position+new Vector3(-0.002f,0.021f,0);
        // The pointer turns red only in this height window, which is a beam angle of roughly
        // −0.036° to 0.061°, meaning balanced.
        if((tuoPanLeft.transform.localPosition.y>=0.1034f)&&(tuoPanLeft.transform.localPosition.y<0.10356f))
        {
            ZhiZhen.GetComponent<MeshRenderer>().material.color = Color.red;
        }
        else
        {
            ZhiZhen.GetComponent<MeshRenderer>().material.color = _ZhiZ;
        }
    }

    /// <summary>
    /// Copies the pan capsule positions into the link points in the order they were added in Awake.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = panXinLeft.transform.position;
        labObj.linkByPropertys[1].position = panXinRight.transform.position;
    }
    public void UpdateLinkToPropertys()
    {
        // The link-to point follows the balance's own position.
        labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
    }
    public void UpdateTransFormForLink()
    {
        // While the body is dragged, link constraints are not applied, so the drag is not
        // overridden.
        if (gmeObjMain.layer == LayerMask.NameToLayer(IgnoreRaycast) && Lab3D.mouseState == MouseStateClick)
        {
            return;
        }
        foreach (LinkedTo linkTTo in labObj.linkedTos)
        {
            if (linkTTo.linkType != Lab3D.ColliderType2DBox)
            {
                // For a link that is not a 2D box, the balance follows the link point plus its
                // stored offset and is made kinematic.
                labObj.gmeObj.transform.position = linkTTo.linkByProperty.position + linkTTo.relativePosition;

                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                continue;
            }
            // For a 2D box link, z is aligned to the linked object when the balance is on the
            // IgnoreRaycast layer or this is its only link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer(IgnoreRaycast) || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLink = FindLabObjectByGuid(linkTTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLink.transform.position.z);
            }
        }
    }
}
