/*
 * Registers this GameObject as a lab object with Lab3D, restores its initial transform and
 * rigidbody settings in Start, then each frame switches between a held pose and a normal physics
 * pose. The held pose (TCShadow layer with the mouse down) is tilted, uses a trigger collider and
 * has no gravity; otherwise the object stands upright and falls under gravity. Update also
 * recomputes mass from linked objects, refreshes link properties, snaps the object to whatever it
 * is linked to, and finally passes it through Lab3D's position and velocity correction. All
 * methods share the labObj built in Awake, so Awake must run before Start and Update.
 */
using UnityEngine;

public class Lv_052 : MonoBehaviour {
    //<field: 
    LabObject labObj;
    public Material MatBody;
    /// <summary>
    /// Its Collider is switched between trigger and solid every frame in Update.
    /// </summary>
    public GameObject gmeBodyCube;

    public GameObject gmeScratch;

    /// <summary>
    /// Looked up in Start as the child whose name starts with "NieZi".
    /// </summary>
    GameObject gmeNieZi;
    GameObject gmeCarvePoint;
    GameObject tmpScratch;//划片
    //</field>


    void Awake() {
        //<objDefine 
        this.gameObject.name = "Lv_052" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // Awake has already incremented ObjNameNO, so subtracting one gives back the same number
        // as the name: with the counter at 5, the name and showName are both "Lv_0525" and the
        // counter becomes 6.
        labObj.showName = "Lv_052" + (Lab3D.ObjNameNO - 1);
        //</objDefine>

        //<globalObjectInit
        labObj.isKinematic = false;     //刚体是否设置动力学
        //</globalObjectInit>

        //<menu
        labObj.labMenu = new LabMenu();
        labObj.labMenu.iCount = 2;
        labObj.labMenu.menuPosition = new Vector3(35.0f, 0.0f, 0.0f);
        labObj.labMenu.strMenu = new string[2];

        labObj.labMenu.strMenu[0] = "Lv_052";

        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        //</menu>

        //<objInit
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isRigidbody = true;
        // Awake reads the mass straight from the Rigidbody, so it expects one to be attached.
        labObj.mass = this.gameObject.GetComponent<Rigidbody>().mass;
        labObj.parentName = "";
        //</objInit

        //<AddBoxColliderA
        //添加碰撞盒 AddTCBoxA
        Lab3D.AddTCBoxA(labObj, "Lv_052");

        //</AddBoxColliderA

        //<objDefine 
        Lab3D.labObjs.Add(labObj);
        //</objDefine>

        //<useGravity
        labObj.isUseGravity = true; //刚体使用重力
        //</useGravity>

        //<objAdd 
        labObj.isCastShadows = true;
        //</objAdd>

        //<setObjLimitPosition
        //此处设置物体坐标限制，不设置会导致物体限制为(0.0f,0.0f,0.0f)
        //假定桌面中心Max桌面右前方顶点，Min桌面左后方顶点，求出x、z坐标作为桌面物体在桌面的限制区域坐标
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y + 3.0f, Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.0f);

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        //</setObjLimitPosition

        //<setObjLimitEulerAngles
        labObj.limitMaxEulerAngles = new Vector3(45.0f, 90.0f, 90.0f);
        // The upper bound (45, 90, 90) matches the tilted pose that Update applies while the
        // object is held.
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        labObj.limitEXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEZType = ConstLimit.LIMIT_INTERVAL;
        //</setObjLimitEulerAngles

        //<setObjMenu
        labObj.isMenuEnable = false; //是否显示菜单 
        //</setObjMenu>
    }

    void Start() {
        //<Start
        labObj.gmeObj.transform.position = labObj.position0;

        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Resetting to identity before Rotate applies the stored Euler angles absolutely rather
        // than on top of any existing rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        //<fixObj
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        //</fixObj

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        gmeNieZi = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "NieZi");
        //</Start

    }

    void Update() {
        //<Update
        if (this.gameObject.layer == LayerMask.NameToLayer("TCShadow") && Lab3D.mouseState == MouseState.MouseDown) {
            labObj.gmeObj.transform.rotation = Quaternion.Euler(45.0f, 90.0f, 90.0f);
            gmeBodyCube.GetComponent<Collider>().isTrigger = true;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.0742f, Lab3D.labScene.desktopMin.z + 0.0f);

            // Turning gravity off, sleeping the body and zeroing velocity keep it from drifting
            // while the mouse moves it.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);
            }
        } else {
            labObj.gmeObj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            gmeBodyCube.GetComponent<Collider>().isTrigger = false;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.0f);

            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Only the vertical velocity is kept, so a released object falls but does not
                // slide sideways.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
            }
        }

        //<judgeMass
        labObj.mass = 0.0f;
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null) {
            labObj.mass = rigidbody.mass;
        }

        foreach (Lab3D.LinkedBy i in labObj.linkedBys) {
            LabObject linkByObj = Lab3D.FindLabObjectByGuid(i.linkByGuid);
            if (Lab3D.mouseState == MouseState.MouseDown && linkByObj.gmeObj.layer == LayerMask.NameToLayer("TCShadow")) {
                continue;
            }
            labObj.mass += linkByObj.mass;
        }
        //</judgeMass

        //<updateLinkByPropertys 
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        //</update>

        //<updateLinkTos
        Lab3D.UpdateLinkTos(labObj);
        //</updateLinkTos>

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        //</Update
    }

    //<updateLinkByPropertys
    public void UpdateLinkByPropertys() {

    }
    //</updateLinkByPropertys>

    //<updateLinkToPropertys
    public void UpdateLinkToPropertys() {
        // Copies the current world position into every link-to property, which other objects read
        // through their linkByProperty.
        foreach (Lab3D.LinkToProperty i in labObj.linkToPropertys) {
            i.position = labObj.gmeObj.transform.position;
        }
    }
    //</updateLinkToPropertys>

    //<UpdateTransFormForLink 
    public void UpdateTransFormForLink() {
        // While held, the mouse drag decides the position, so links are not applied.
        if (this.gameObject.layer == LayerMask.NameToLayer("TCShadow") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }

        foreach (Lab3D.LinkedTo i in labObj.linkedTos) {
            // A link that is not "Close" makes the body kinematic and places it at the link
            // position plus the offset; for example, (1,0,2) plus (0,0.5,0) gives (1,0.5,2).
            if (i.linkType != "Close") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                Vector3 tmpPosition;
                labObj.gmeObj.transform.position = tmpPosition = i.linkByProperty.position + i.relativePosition;
                continue;
            }

            // A "Close" link is applied only while on TCShadow or when it is the only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("TCShadow") && labObj.linkedTos.Count != 1) {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(i.guid) == null) {
                continue;
            }

            GameObject gmeT = Lab3D.FindLabObjectByGuid(i.guid).gmeObj;
            // Only z is aligned to the linked object's z; x and y stay as they are.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeT.transform.position.z);
        }
    }
    //</UpdateTransFormForLink>
}
