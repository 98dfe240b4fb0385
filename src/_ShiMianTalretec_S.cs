/*
 * Builds a LabObject description of this GameObject on Awake: physics flags, position limits taken
 * from the desktop bounds, one link-by slot and four link-to points. It then registers that
 * description in Lab3D.labObjs. Start re-applies the stored initial transform and Rigidbody flags.
 * Each Update does four things: it holds the body still while it is selected and the mouse is
 * down, releases it otherwise, switches child shadows on or off, and refreshes link positions
 * around Lab3D's link update and position fix-up.
 */
using UnityEngine;

public class _ShiMianTalretec_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmePlane001;
	private GameObject gmeCylinder002;

    /// <summary>
    /// Child whose world position is copied into linkByPropertys[0] on every refresh.
    /// </summary>
    private GameObject linkByCenter;//物体限定的中心点

    private LabObject labObj;
	void Awake () {
        labObj = new LabObject();

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.isCastShadows = true;

        labObj.limitPXType = (int)LabObject.E_LimitType.Limited;
        labObj.limitPYType = (int)LabObject.E_LimitType.Limited;
        labObj.limitPZType = (int)LabObject.E_LimitType.Limited;

        // Position limits are inset 0.05 from the desktop edges in x and z, and reach 3.0 above
        // the desktop top. For example, desktopMin.x = -1 gives a minimum x of -0.95.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y + 3.0f, Lab3D.labScene.desktopMax.z - 0.05f);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y+0.003f, Lab3D.labScene.desktopMin.z + 0.05f);

        labObj.limitEXType = (int)LabObject.E_LimitEulerAngles.Limited;
        labObj.limitEYType = (int)LabObject.E_LimitEulerAngles.Limited;
        labObj.limitEZType = (int)LabObject.E_LimitEulerAngles.Limited;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        gmeObjMain = this.gameObject;
        // The post-increment gives each instance a distinct numeric suffix. This name is copied
        // into labObj.name further down, so it must be set first.
        gmeObjMain.name = "玻璃薄板"+Lab3D.ObjNameNO++;

		// Update reads the MeshRenderer of both children every frame, so both must be found here.
		gmePlane001 = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Plane001");

		gmeCylinder002 = Lab3D.GetChildGameObjectStartsWith (gmeObjMain, "Cylinder002");


        linkByCenter = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "玻璃薄板");


        labObj.name = gmeObjMain.name;//名称
        labObj.type = "玻璃薄板";
        labObj.prefabName = "_ShiMianTalretec_S";//预设名字
        labObj.parentName = "";//连接的

        // Reads the mass from the root Rigidbody, so the prefab must carry one.
        labObj.mass = gmeObjMain.GetComponent<Rigidbody>().mass;
        labObj.position0 = transform.position;//初始位置
        labObj.eulerAngles0 = transform.eulerAngles;//初始角度
        labObj.scale0 = transform.localScale;//初始缩放

        labObj.gmeObj = gmeObjMain;



        // Single link-by slot that accepts at most one link. Its range box is ±0.059 in x and z
        // and -0.02 to 0.03 in y. Its position is overwritten by UpdateLinkByPropertys.
        Lab3D.LinkByProperty linkByproperty = new Lab3D.LinkByProperty();
        linkByproperty.linkNameSW = "玻璃薄板";

        linkByproperty.linkType = "玻璃薄板";
        linkByproperty.maxLinkCount = 1;
        linkByproperty.rangeMin = new Vector3(-0.059f, -0.02f, -0.059f);
        linkByproperty.rangeMax = new Vector3(0.059f, 0.03f, 0.059f);
        labObj.linkByPropertys.Add(linkByproperty);



        // First of four link-to entries, two EndPoint and two PickPoint. Each zero position set
        // here is replaced with the object's position by UpdateLinkToPropertys.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = Lab3D.TYPE_EndPoint;
        linkToProperty.linkNameSW = "玻璃薄板";
        linkToProperty.position = new Vector3(0, 0, 0);

        linkToProperty.yRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.ryRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;

        // Only the y component of rangeMin is changed on this entry. The other three entries zero
        // the whole vector.
        linkToProperty.rangeMin.y = 0.01f;
        linkToProperty.ry = 0.026f;
        labObj.linkToPropertys.Add(linkToProperty);



        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = Lab3D.TYPE_PickPoint;
        linkToProperty.linkNameSW = "玻璃薄板";
        linkToProperty.position = new Vector3(0, 0, 0);

        linkToProperty.xRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.yRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.zRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;

        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(linkToProperty);




        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = Lab3D.TYPE_EndPoint;
        linkToProperty.linkNameSW = "玻璃薄板";
        linkToProperty.position = new Vector3(0, 0, 0);

        linkToProperty.xRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.yRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.zRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;

        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(linkToProperty);



        linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = Lab3D.TYPE_PickPoint;
        linkToProperty.linkNameSW = "玻璃薄板";
        linkToProperty.position = new Vector3(0, 0, 0);
        
        linkToProperty.xRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.yRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        linkToProperty.zRevType = (int)Lab3D.LinkToProperty.E_RevType.Rev;
        
        linkToProperty.rangeMin = new Vector3(0, 0, 0);
        labObj.linkToPropertys.Add(linkToProperty);
      
        Lab3D.AddTCBoxA(labObj, "玻璃薄板");


        // Link positions are refreshed right after registration so they match the transform
        // already in Awake.
        Lab3D.labObjs.Add(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void Start()
    {
        // Rotation is reset to identity before Rotate, so the result is exactly eulerAngles0 and
        // not an added rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;


        if (labObj.isRigidbody)
        {

            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }



        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void Update()
    {
        // Selected layer plus mouse down means the object is being dragged. Gravity is turned off
        // and motion is stopped so the drag controls the position.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Selected") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;

                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            // Only the vertical velocity is kept, so horizontal drift is cancelled every frame
            // while the object falls.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }



        // Shadows are cast only while the object is selected or the global always-show flag is
        // set.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("Selected"))
        {
            gmePlane001.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

			gmeCylinder002.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        }
        else
        {
            gmePlane001.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			gmeCylinder002.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }



        // Link positions are refreshed before Lab3D.UpdateLinkTos and the snap. They are refreshed
        // again after FixPosition and FixVelocity, so the stored positions match this frame's
        // final transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// 更新此物体的linkByPropertys
    /// </summary>
    public void UpdateLinkByPropertys()
    {
        // Index 0 is the single slot added in Awake.
        labObj.linkByPropertys[0].position = linkByCenter.transform.position;
    }


    /// <summary>
    /// 更新此物体的linkTo
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Every entry, EndPoint or PickPoint, receives the same root position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }


    /// <summary>
    /// 根据连接更新此物体的位置
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Skipped while dragging so that link snapping does not fight the user's drag.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Selected") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }


        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // Any non-EndPoint link makes the body kinematic and places it at the slot position
            // plus relativePosition. For example, a slot at (1, 0.5, 2) with relative (0, 0.01, 0)
            // gives (1, 0.51, 2).
            if (lt.linkType != Lab3D.TYPE_EndPoint)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }

            // EndPoint links apply only while the object is selected or when it has exactly one
            // link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Selected") && labObj.linkedTos.Count != 1)
            {
                continue;
            }


            // Only z is aligned with the linked object; x and y keep their current values.
            GameObject linkObj = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkObj.transform.position.z);

        }
    }
}
