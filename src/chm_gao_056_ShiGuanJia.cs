/*
 * Registers the host object with Lab3D as a lab object that accepts "ShiGuan" links near one child
 * point, and each frame keeps its link data, bounds and tilt in step with the scene. Awake builds
 * the LabObject and adds it to Lab3D.labObjs. Start reapplies the stored transform and runs Update
 * once. Update changes the lowest allowed height while something is linked to it, sets the tilt
 * from a raycast and an overlap test, then refreshes link points, follows links and clamps
 * position. Trigger callbacks swing the two jaw children while the assigned gmeShiGuan stays
 * inside the trigger.
 */
using UnityEngine;


public class chm_gao_056_ShiGuanJia : MonoBehaviour {

    public GameObject gmeShiGuan=null;
    public GameObject gmeJiuJingDeng=null;
    public GameObject gmeHuoYan=null;
    private GameObject gmeObjMain=null;

    private LabObject labObj=null;

    private GameObject LinkByCenter=null;

    private GameObject Shape=null;

    private GameObject JiaZiRight=null;

    private GameObject JiaZiLeft=null;

    private RaycastHit Rayhit;

    private bool canRotate=false;

    void Awake()
    {
        labObj=new LabObject();
        gmeObjMain=this.gameObject;
        labObj.gmeObj=gmeObjMain;
        labObj.name=gmeObjMain.name;
        Lab3D.LinkByProperty linkByProperty=new Lab3D.LinkByProperty();
        linkByProperty.linkType="ShiGuan";
        linkByProperty.maxLinkCount=1;
        // The range is flat in y: a linking object may sit up to 0.03 from LinkByCenter along x
        // and z, since UpdateLinkByPropertys copies that child's position into this property every
        // frame.
        linkByProperty.rangeMin.x=-0.03f;
        linkByProperty.rangeMin.y=0;
        linkByProperty.rangeMin.z=-0.03f;
        linkByProperty.rangeMax.x=0.03f;
        linkByProperty.rangeMax.y=0;
        linkByProperty.rangeMax.z=0.03f;
        linkByProperty.linkNameSW="JiuJingDeng";
        labObj.linkByPropertys.Add(linkByProperty);
        Lab3D.AddTCBoxA(labObj,"ShiGuan");
        labObj.type="chm_gao_056_ShiGuanJia";
        labObj.prefabName="chm_gao_056_ShiGuanJia";
        labObj.parentName="";
        labObj.position0=this.transform.position;
        labObj.eulerAngles0=this.transform.eulerAngles;
        labObj.scale0=this.transform.localScale;
        labObj.isUseGravity=false;
        labObj.isRigidbody=false;
        labObj.isKinematic=false;
        // The bounds are inset 0.01 from the desktop edges on x and z and raised 0.008 on y;
        // Update's else branch restores the same 0.008 minimum, so the two values must be kept
        // equal.
        labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.01f,Lab3D.labScene.desktopMin.y+0.008f,Lab3D.labScene.desktopMin.z+0.01f);
        labObj.limitMaxPosition=new Vector3(Lab3D.labScene.desktopMax.x-0.01f,Lab3D.labScene.desktopMax.y,Lab3D.labScene.desktopMax.z-0.01f);
        labObj.isCastShadows=true;
        labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType=ConstLimit.LIMIT_INTERVAL;
        // Update and the trigger handlers use these children without null checks, so the prefab
        // must contain them.
        LinkByCenter=Lab3D.GetChildGameObjectStartsWith(this.gameObject,"LinkByCenter");
        Shape=Lab3D.GetChildGameObjectByName(this.gameObject,"Shape");
        JiaZiRight=Lab3D.GetChildGameObjectByName(this.gameObject,"JiaZiRight");
        JiaZiLeft=Lab3D.GetChildGameObjectByName(this.gameObject,"JiaZiLeft");
        labObj.isMenuEnable=true;
        labObj.labMenu=new LabMenu();
        labObj.labMenu.menuPosition=new Vector3(30,30,0);
        // The menu arrays are sized to match iCount of one entry.
        labObj.labMenu.iCount=1;
        labObj.labMenu.iMenuState=new int[1];
        labObj.labMenu.strMenu=new string[1];
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        labObj.gmeObj.transform.position=labObj.position0;
        labObj.gmeObj.transform.rotation=Quaternion.identity;
        // Resetting to identity before Rotate makes the result exactly the stored Euler angles
        // rather than adding them to the scene rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale=labObj.scale0;
        if(labObj.isRigidbody==true)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity=labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Calling Update directly applies link following and clamping before the first rendered
        // frame.
        Update();

    }

    void Update()
    {
        if(labObj.linkedBys.Count>0)
        {
            // Only the first object linked to this one is considered.
            LabObject obj=Lab3D.FindLabObjectByGuid(labObj.linkedBys[0].linkByGuid);
            GameObject  gmeJiuJingDeng=obj.gmeObj;
            GameObject gmeBoshalou=Lab3D.GetChildGameObjectByName(gmeJiuJingDeng,"BoshalouGai");

            // The floor becomes the desktop plus the height of the linked object's BoshalouGai
            // child; for example, with desktopMin.y 0.8 and a local y of 0.1, the minimum y is
            // 0.9.
            labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.01f,Lab3D.labScene.desktopMin.y+gmeBoshalou.transform.localPosition.y,Lab3D.labScene.desktopMin.z+0.01f);

            // The ray starts at the linked object and runs 0.05 toward -x; rotation is blocked if
            // the root of the hit collider is a registered lab object.
            if(Physics.Raycast(new Ray(gmeJiuJingDeng.transform.position, Vector3.left), out Rayhit, 0.05f))
            {
                GameObject gmeTemp=Lab3D.GetRootGameObjectFormChild(Rayhit.collider.gameObject,1);
                // The loop ends with canRotate false on a match and true otherwise.
                foreach(var Item in Lab3D.labObjs)
                {
                    if(gmeTemp==Item.gmeObj)
                    {
                        canRotate=false;
                        break;
                    }
                    canRotate=true;
                }
            }
            else
            {
                canRotate=true;
            }

            if(canRotate==true)
            {
                // The object tilts to -45 degrees about z when a collider named RotatePoint_Fx
                // lies within 0.12 and returns to 0 otherwise; if the sphere finds no colliders,
                // the angle is left unchanged.
                Collider[] cls=Physics.OverlapSphere(this.transform.position,0.12f);
                for(int i=0;i<cls.Length;i++)
                {
                    if(cls[i].name=="RotatePoint_Fx") //找到跟酒精灯的接触点
                    {
                        this.transform.localEulerAngles = new Vector3 (0, 0, -45);
                        break;
                    }
                    this.transform.localEulerAngles = new Vector3 (0, 0, 0);
                }
            }
        }
        else
        {
            labObj.limitMinPosition=new Vector3(Lab3D.labScene.desktopMin.x+0.01f,Lab3D.labScene.desktopMin.y+0.008f,Lab3D.labScene.desktopMin.z+0.01f);
        }

        // Links are refreshed before Lab3D updates them, then the object follows and is clamped.
        // The second refresh stores link points that match the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

    }


    void OnTriggerStay(Collider other)
    {
        if(other.gameObject==gmeShiGuan)
        {
            // The jaws turn to 85 and 96 degrees while the tube stays in the trigger, and
            // OnTriggerExit sets both back to 90.
            JiaZiLeft.transform.localEulerAngles=new Vector3(0,85,0);
            JiaZiRight.transform.localEulerAngles = new Vector3(0, 96, 0);

        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject==gmeShiGuan)
        {
            JiaZiLeft.transform.localEulerAngles=new Vector3(0,90,0);
            JiaZiRight.transform.localEulerAngles = new Vector3(0, 90, 0);

        }

    }

    /// <summary>
    /// 更新LinkByPropertys。
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the "ShiGuan" property added in Awake.
        labObj.linkByPropertys[0].position=LinkByCenter.transform.position;
    }

    /// <summary>
    /// 更新LinkToPropertys。
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
        {
            // Every link-to point sits at this object's pivot.
            item.position=labObj.gmeObj.transform.position;
        }
    }

    /// <summary>
    /// 更新LinkObj的位置(跟随与限制位置)。
    /// </summary>
    public void UpdateTransFormForLink()
    {

        // Following is skipped while the object is in the Box layer and the mouse is held down.
        if(this.gameObject.layer==LayerMask.NameToLayer("Box") && Lab3D.mouseState==MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo item in labObj.linkedTos)
        {
            if(item.linkType!="BoxLink")
            {
                // With several non-BoxLink entries, the last one in the list sets the position.
                labObj.gmeObj.transform.position=item.linkByProperty.position+item.relativePosition;   //跟随
                continue;
            }

            if(labObj.gmeObj.layer==LayerMask.NameToLayer("Box") || labObj.linkedTos.Count==1)
            {
                GameObject Targeter = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

                // A BoxLink copies only the target's z, and only while in the Box layer or when
                // this is the sole link.
                labObj.gmeObj.transform.position=new Vector3(labObj.gmeObj.transform.position.x,labObj.gmeObj.transform.position.y,Targeter.transform.position.z);
            }
        }
    }

}
