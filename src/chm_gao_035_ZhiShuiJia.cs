/*
 * Registers this object with Lab3D in Awake, with movement limited to the desktop, free rotation
 * and one sliding link point. Each Update swaps the visible child model when a RuanDaoGuan object
 * is attached. It then runs the Lab3D link passes and switches the rigidbody between a held state
 * and a released state. UpdateTransFormForLink snaps the object to what it is linked to, and it
 * runs before Lab3D.FixPosition, so the fix sees the snapped position.
 */
using UnityEngine;
using static Lab3D;


public class chm_gao_035_ZhiShuiJia : MonoBehaviour
{
    //这些是实验物体的必要的初始值设置。
    GameObject _gmeObjMain;

    /// <summary>
    /// Shared with Lab3D through labObjs; all the limit and link data set below lives on this
    /// record.
    /// </summary>
    LabObject _labObj;
    //--------------------------------------//

    GameObject RuanDaoGuan;
    //--------------------------------------//

    void Awake()
    {
        //这些是实验物体的必要的初始值设置。
        _gmeObjMain = gameObject;
        // The counter suffix keeps every clamp's name unique.
        gameObject.name = "chm_gao_035_ZhiShuiJia_" + Lab3D.ObjNameNO++;

        _labObj = new LabObject();
        _labObj.gmeObj = _gmeObjMain;

        _labObj.name = _gmeObjMain.name;
        // The registered type and the link and box names use chm_gao_026_ZhiShuiJia, not the class
        // name.
        _labObj.type = "chm_gao_026_ZhiShuiJia";
        // Position, angles and scale as they are in Awake are stored as the object's starting
        // values.
        _labObj.position0 = transform.position;
        _labObj.eulerAngles0 = this.transform.eulerAngles;
        _labObj.scale0 = transform.localScale;

        //这些是最基本的要设置的属性: 
        //isCastShadows, isUseGravity, isKinematic, mass ...

        //isCastShadows: 管子在塑料实验盘上显示阴影
        _labObj.isCastShadows = true;

        //isUseGravity: 设置使用刚体或不使用刚体。
        _labObj.isRigidbody = false;
        //isUseGravity: 使用重力
        _labObj.isUseGravity = false;

        //isKinematic:强制设置物体不会移动，旋转。非常有用
        _labObj.isKinematic = false;

        //请设置成实际的质量
        _labObj.mass = 0.02f;

        //limitXXX...：限制移动范围设置
        _labObj.limitPXType = Lab3D.LimitType.Limited;
        _labObj.limitPYType = Lab3D.LimitType.Limited;
        _labObj.limitPZType = Lab3D.LimitType.Limited;

        // Insets 0.04 from each desktop edge on x and z and 0.013 above the desktop floor; the top
        // limit is the desktop maximum itself.
        _labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.013f, Lab3D.labScene.desktopMin.z + 0.04f); ;
        _labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.04f); ;
        //--------------------------------------//

        //允许滑动.
        _labObj.limitEXType = Lab3D.LimitType.UnLimited;
        _labObj.limitEYType = Lab3D.LimitType.UnLimited;
        _labObj.limitEZType = Lab3D.LimitType.UnLimited;

        _labObj.limitMinEulerAngles = new Vector3(90, 270, 90);

        //--------------------------------------//

        //和可移动物体的连接属性设置
        var linkToProperty = new Lab3D.LinkToProperty();

        // A single link point at the object's own position. rangeMin and rangeMax are zero, while
        // _rangeMin and _rangeMax span ±0.01 in x and from -0.12 to 0 in y.
        linkToProperty.linkType = "可移动连接";
        linkToProperty.linkNameSW = "chm_gao_026_ZhiShuiJia";
        linkToProperty.position = _gmeObjMain.transform.position;
        linkToProperty.rangeMin = new Vector3(0f, 0f, 0f);
        linkToProperty.rangeMax = new Vector3(0f, 0f, 0f);

        linkToProperty._rangeMin = new Vector3(-0.01f, -0.12f, 0f);
        linkToProperty._rangeMax = new Vector3(0.01f, 0f, 0f);

        // Sliding on x and z, fixed on y.
        linkToProperty.xRevType = Lab3D.RevType.HuaDong;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.HuaDong;

        linkToProperty.isStrong = true;

        _labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(_labObj, "chm_gao_026_ZhiShuiJia");

        //--------------------------
        Lab3D.labObjs.Add(_labObj);
    }

    void Update()
    {
        //连接了软导管时显示另一种外观.
        if (_labObj.linkedTos.Count > 1)
        {
            // With more than one link, the first linked object whose name starts with RuanDaoGuan
            // switches the display to child 1. If none matches, both children stay as they were.
            for (int i = 0; i < _labObj.linkedTos.Count; i++)
            {
                var linkedLabObj = Lab3D.FindLabObjectByGuid(_labObj.linkedTos[i].guid);
                if (linkedLabObj == null) continue;

                if (linkedLabObj.name.StartsWith("RuanDaoGuan"))
                {
                    RuanDaoGuan = linkedLabObj.gmeObj;
                    Lab3D.GetChildGameObjectStartsWith(RuanDaoGuan, "GuanKou");

                    _labObj.gmeObj.transform.GetChild(1).gameObject.SetActive(true);
                    _labObj.gmeObj.transform.GetChild(0).gameObject.SetActive(false);
                    break;
                }
            }
        }
        else
        {
            // With zero or one link, only child 0 is shown.
            _labObj.gmeObj.transform.GetChild(1).gameObject.SetActive(false);
            _labObj.gmeObj.transform.GetChild(0).gameObject.SetActive(true);
        }

        // Link properties are refreshed, Lab3D updates the links, and this object snaps to its
        // links. Position and velocity are then fixed, and the properties are refreshed again so
        // they carry the corrected position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(_labObj);
        UpdateTransFormForLink();

        //更新连接物体的位置.
        Lab3D.FixPosition(_labObj);

        //移动物体的速度
        Lab3D.FixVelocity(_labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // On Runtime99Colliders with the mouse down, the rigidbody is held: gravity off, put to
        // sleep and velocity zeroed. Otherwise gravity returns, isKinematic follows the lab object
        // and only vertical speed is kept.
        if (_gmeObjMain.layer == LayerMask.NameToLayer("Runtime99Colliders") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (_gmeObjMain.GetComponent<Rigidbody>() != null)
            {
                _gmeObjMain.GetComponent<Rigidbody>().useGravity = false;
                _gmeObjMain.GetComponent<Rigidbody>().isKinematic = false;
                _gmeObjMain.GetComponent<Rigidbody>().Sleep();
                _gmeObjMain.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (_gmeObjMain.GetComponent<Rigidbody>() != null)
        {
            _gmeObjMain.GetComponent<Rigidbody>().useGravity = true;
            _gmeObjMain.GetComponent<Rigidbody>().isKinematic = _labObj.isKinematic;
            _gmeObjMain.GetComponent<Rigidbody>().WakeUp();
            _gmeObjMain.GetComponent<Rigidbody>().velocity = new Vector3(0f, _gmeObjMain.GetComponent<Rigidbody>().velocity.y, 0);
        }
    }


    public void UpdateLinkByPropertys()
    {
    }
    public void UpdateLinkToPropertys()
    {
        foreach (var linkToProperty in _labObj.linkToPropertys)
        {
            // Every link property takes the object's current position.
            linkToProperty.position = _labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()
    {
        // Skipped while the object is on Runtime99Colliders and the mouse is down, which leaves
        // its position untouched.
        if (gameObject.layer == LayerMask.NameToLayer("Runtime99Colliders") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var linkTo in _labObj.linkedTos)
        {
            // For a gravity link the object only takes the linked object's z, and only when it is
            // on Runtime99Colliders or that is its sole link; x and y are not changed here.
            if (linkTo.linkType == "重力连接")
            {
                if (_labObj.gmeObj.layer == LayerMask.NameToLayer("Runtime99Colliders") || _labObj.linkedTos.Count == 1)
                {
                    var linkedLabObj = Lab3D.FindLabObjectByGuid(linkTo.guid);
                    if (linkedLabObj == null) continue;

                    GameObject linkedObj = linkedLabObj.gmeObj;
                    _gmeObjMain.transform.position = new Vector3(_gmeObjMain.transform.position.x, _gmeObjMain.transform.position.y, linkedObj.transform.position.z);
                }
            }
            else
            {
                // Any other link type makes the rigidbody kinematic and places the object at the
                // linked property's position plus the stored relative offset; with several such
                // links, the last one wins.
                _gmeObjMain.GetComponent<Rigidbody>().isKinematic = true;
                _gmeObjMain.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
            }
        }
    }
}
