/*
 * Sets up a lab object that can be lit from its menu and runs its lighting each frame. Awake
 * builds and registers a LabObject with its menu, movement limits and link points. Start rebuilds
 * the inner mesh and restores the saved transform and lit state. Update moves a match beside the
 * body, starts the flare particles when the match arrives, then sends the match away and hides it.
 * The lit state is kept in iDianRanState and copied to labObj.intDates[0] at the end of every
 * Update, which is where Start reads it back. A linked-by object whose name starts with QiuChaZhu_
 * puts the flame out, and Update snaps the body to its links before clamping position and
 * velocity.
 */
using System.Collections.Generic;
using UnityEngine;
public class _JiuJingDeng_S : MonoBehaviour
{
    //主体gameObject
    GameObject gmeObjMain;
    //链接中心gameObject
    GameObject linkByCenter;
    //内部增加gameObject
    public GameObject gmeHuoChai;
    public GameObject gmeFire;
    public GameObject gmeFlare_JJD;
    MeshFilter innerMeshFilter;
    Mesh initMesh=null;
    /// <summary>
    /// Multiplier for every value passed to LabMesh.CreatMesh in Start; Awake sets it to 1, so the
    /// base values are used as written.
    /// </summary>
    float initMeshScale;
    LabObject labObj;
    //0灭 1燃 2移动火柴棒
    public int iDianRanState=0;

    /// <summary>
    /// Time.time when the match tween was last reissued; Update resends the MoveTo at most once per
    /// second until the match arrives.
    /// </summary>
    float _addiTween=0;

    void Awake()
    {
        // While loading, only the first child whose name contains Lab3D.flagEditor is removed from
        // Lab3D.labObjs and destroyed; the break ends the loop there.
        if (Lab3D.isLoading)
        {
            foreach (Transform tm in transform)
            {
                
                if (tm.gameObject.name.IndexOf(Lab3D.flagEditor) != -1)
                {
                    Lab3D.labObjs.Remove(Lab3D.FindLabObjectByGameObject(tm.gameObject));
                    DestroyImmediate(tm.gameObject);
                    break;
                }
            }
        }
        gmeObjMain = gameObject;

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0);

        // Slot 0 belongs to the 点燃 item and slot 1 to 移动; Update overwrites slot 0 every frame
        // from the lit state.
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = 1/*未选*/;   // iDianRanState
        labObj.labMenu.iMenuState[1] = 0;

        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "点燃";  //0灭 1燃 2移动火柴棒
        labObj.labMenu.strMenu[1] = "移动";

        labObj.labMenu.iCount = 2;
        labObj.isMenuEnable = true;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.isSeparateXZ = true;
        // X and Z are kept 0.03 inside each desktop edge, e.g. a desktop from x=-1 to 1 allows
        // -0.97 to 0.97, while Y may rise up to 3 above the desktop top.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.isRigidbody = true;
        labObj.isKinematic = false;
        labObj.isUseGravity = true;
        labObj.isCastShadows = true;
        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;
        // Index 0 of intDates holds the lit state; Start reads it and Update writes it.
        labObj.intDates.Add(iDianRanState);
        labObj.parentName = "";
        labObj.type = "尖头点燃";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        Lab3D.LinkToProperty linkToProperty;
        Lab3D.LinkByProperty linkByProperty;
        // The one link-by point takes a single Object link within ±0.02 in X and Z with no Y
        // offset; UpdateLinkByPropertys keeps it on linkByCenter.
        linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "Object";
        linkByProperty.linkNameSW = Lab3D.flagPosition;
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.y = 0;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.y = 0;
        linkByProperty.rangeMax.z = 0.02f;
        linkByProperty.rangeMin.z = -0.02f;
        labObj.linkByPropertys.Add(linkByProperty);

        // The Object, Hole and Light link-to points all sit at the body's position, which
        // UpdateLinkToPropertys refreshes; only the Object point sets ry and ryRevType.
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Object";
        linkToProperty.linkNameSW = Lab3D.flagPosition;
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.rangeMin.y = 0;
        linkToProperty.ryRevType = 1;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ry = 0.01f;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "Hole";
        linkToProperty.linkNameSW = Lab3D.flagPosition;
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.rangeMin.y = 0;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        labObj.linkToPropertys.Add(linkToProperty);
        linkToProperty = new Lab3D.LinkToProperty();        
        linkToProperty.linkType = "Light";
        linkToProperty.linkNameSW = Lab3D.flagPosition;
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "Hole");

        //找JiuJingDeng_LinkByCenter
        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "JiuJingDeng_LinkByCenter");
        //找JiuJingDeng_InnerBox，改它的mesh
        initMeshScale = 1;
        // Both child lookups have to find their object, because UpdateLinkByPropertys and Start
        // use the results without checks.
        innerMeshFilter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "JiuJingDeng_InnerBox").GetComponent<MeshFilter>();

        //!把火柴头藏起来
        gmeHuoChai.transform.position = new Vector3(1.0E+08f, 1.0E+08f, 1.0E+08f);

        // The match stays parked far away and inactive until lighting; Update repeats these two
        // steps to hide it again.
        gmeHuoChai.SetActive(false);

        gmeFlare_JJD.SetActive(false);
        gmeFlare_JJD.GetComponent<ParticleSystem>().Stop();

        //add to labObjs
        Lab3D.labObjs.Add(labObj);

        //更新linkByPropertys
        UpdateLinkByPropertys();
        //更新linkToPropertys
        UpdateLinkToPropertys();
    }

    //Start is called before the first frame update
    void Start()
    {
        // Outside loading, the editor-flagged child is moved up to this object's parent, and its
        // LabObject records this object's name in parentName instead of relying on the hierarchy.
        if (!Lab3D.isLoading)
        {
            //用Foreach找孩子，并将它的parentname设为labObj.name
            foreach (Transform tm in base.gameObject.transform)
            {
                if(tm.gameObject.name.IndexOf(Lab3D.flagEditor)!=-1)
                {
                    tm.SetParent(base.gameObject.transform.parent);
                    Lab3D.FindLabObjectByGameObject(tm.gameObject).parentName = labObj.name;
                    break;
                }
            }
        }

        // The lit state comes from intDates[0] rather than the field, so a value written there
        // after Awake takes effect.
        iDianRanState = labObj.intDates[0];

        //动态生成mesh
        int _length = 3;
        float _chang = 6;
        float[,] points = new float[_length, 2];
        //底部圆
        points[0, 0] = 0.008f * initMeshScale;
        points[0, 1] = 0.0265f * initMeshScale;
        //顶部圆
        points[1, 0] = 0.012f * initMeshScale;
        points[1, 1] = 0.0267f * initMeshScale;
        //挖的孔
        points[2, 0] = 0.036f * initMeshScale;
        points[2, 1] = 0.0395f * initMeshScale;

        initMesh = new Mesh();
        initMesh = LabMesh.CreatMesh(_length, _chang, points, true, true, true);

        innerMeshFilter.mesh = initMesh;

        // Reapplies the transform captured in Awake: rotation is reset to identity, then turned by
        // the saved Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //使子物体们FixPosition
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //更新linkByPropertys
        UpdateLinkByPropertys();
        //更新linkToPropertys
        UpdateLinkToPropertys();
    }
    
    void LateUpdate()
    {

    }

    void Update()
    {
        //点燃
        if (labObj.isDianRaning)
        {
            // While exactly one object is linked by this one, lighting does not advance; if that
            // object's name starts with QiuChaZhu_, the request is cancelled and the state returns
            // to 0.
            if (labObj.linkedBys.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid).gmeObj.name.StartsWith("QiuChaZhu_"))
                {
                    labObj.isDianRaning = false;
                    iDianRanState = 0;
                }
            }
            else if (iDianRanState == 0)
            {
                // The match starts at a local offset and is tweened over 1 second to a world point
                // 0.0226 along X and 0.1172 up from the body.
                gmeHuoChai.transform.localPosition = new Vector3(0.123f, 0.1172f, 0);
                gmeHuoChai.SetActive(true);
                iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.0226f, 0.1172f, 0), 1f);
                iDianRanState = 1;
            }
            else if (iDianRanState == 1)
            {
                // Arrival means a distance under 0.001; the flare then starts, the state becomes 2
                // and the match is tweened 0.05 further along X, to 0.0726, to move it away.
                if (Vector3.Distance(gmeHuoChai.transform.position, gameObject.transform.position + new Vector3(0.0226f, 0.1172f, 0)) < 0.001f)
                {
                    labObj.isDianRaning = false;
                    gmeFlare_JJD.SetActive(true);
                    gmeFlare_JJD.GetComponent<ParticleSystem>().Play();
                    iDianRanState = 2;
                    iTween.Stop(gmeHuoChai);
                    iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.0726f, 0.1172f, 0), 1f);
                }
                else if (Time.time - _addiTween > 1f)
                {
                    iTween.MoveTo(gmeHuoChai, gameObject.transform.position + new Vector3(0.0226f, 0.1172f, 0), 1f);
                    _addiTween = Time.time;
                }
            }
        }
        //燃烧中
        else if (iDianRanState == 2)
        {
            // When the match no longer has an iTween component, its exit tween has finished, so it
            // is hidden and parked far away again.
            if (gmeHuoChai.activeSelf && gmeHuoChai.GetComponent<iTween>() == null)
            {
                gmeHuoChai.SetActive(false);
                gmeHuoChai.transform.position = new Vector3(1.0E+08f, 1.0E+08f, 1.0E+08f);
            }
            // Turns on a flare that is inactive, which also covers a state of 2 restored in Start.
            if (!gmeFlare_JJD.activeSelf)
            {
                gmeFlare_JJD.SetActive(true);
                gmeFlare_JJD.GetComponent<ParticleSystem>().Play();
            }
            // While burning, labObj.mass falls by 0.00003 per second until it reaches 0.1; from
            // 0.2 that takes about 3333 seconds. The Rigidbody's mass is not changed here.
            if (labObj.mass > 0.1f)
                labObj.mass -= 0.00003f * Time.deltaTime;
        }
        else if (gmeHuoChai.activeSelf && gmeHuoChai.GetComponent<iTween>() == null)
        {
            gmeHuoChai.SetActive(false);
            gmeHuoChai.transform.position = new Vector3(1.0E+08f, 1.0E+08f, 1.0E+08f);
        }

        // The 点燃 item is hidden while the match moves or the flame burns, and enabled otherwise.
        if (iDianRanState == 1 || iDianRanState == 2)
            labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        else
            labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;

        // A linked-by QiuChaZhu_ object puts the flame out. Exactly one link disables the menu and
        // none enables it; two or more leave it unchanged.
        if (labObj.linkedBys.Count == 1)
        {
            if (Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid).gmeObj.name.StartsWith("QiuChaZhu_"))
            {
                iDianRanState = 0;
                gmeFlare_JJD.SetActive(false);
                gmeFlare_JJD.GetComponent<ParticleSystem>().Stop();
            }
            labObj.isMenuEnable = false;
        }
        else if (labObj.linkedBys.Count == 0)
        {
            labObj.isMenuEnable = true;
        }

        //若被拿着
        if (gmeObjMain.layer == LayerMask.NameToLayer("Hold") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // Held with the mouse down on the Hold layer, the body hangs in place: gravity off,
            // put to sleep and with zero velocity.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        //不拿着时
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // When not held, gravity is restored and horizontal velocity is cleared every frame,
            // so the body can fall but not slide.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        //更新linkByPropertys
        UpdateLinkByPropertys();
        // Link points are refreshed before UpdateLinkTos reads them and again after snapping and
        // fixing, so other objects see this frame's final position.
        UpdateLinkToPropertys();
        //更新linkTo
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        labObj.intDates[0] = iDianRanState;
    }

    public void UpdateLinkByPropertys()
    {
        // Index 0 is the only link-by point added in Awake.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }

    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// Snaps the body to the objects it links to, except while it is held with the mouse down.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if (labObj.gmeObj.layer == LayerMask.NameToLayer("Hold"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
                return;
        }
        foreach(Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "Hole")
            {
                // Links other than Hole pin the body: it becomes kinematic and is placed at the
                // partner's link-by point plus the stored relative offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }
            // A Hole link applies only while the body is on the Hold layer or when it is the only
            // link-to; it copies just the partner's Z and leaves X and Y free.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Hold") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            LabObject _labObject = Lab3D.FindLabObjectByGuid(linkedTo.guid);
            // A partner that cannot be found by guid is skipped.
            if(_labObject != null)
            {
                GameObject _gameObject = _labObject.gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, _gameObject.transform.position.z);
            }
        }

    }




}
