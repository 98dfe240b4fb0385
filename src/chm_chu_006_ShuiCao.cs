/*
 * Registers a scene object with the shared Lab3D registry in Awake, then keeps its link data and
 * transform in step every frame. Awake fills a LabObject with its starting transform,
 * desktop-bounded position limits, fixed rotation, velocity limits, one LinkByProperty and a
 * one-entry menu, then adds it to Lab3D.labObjs. Awake and Update run the same sequence: refresh
 * own link positions, let Lab3D resolve links, follow linked objects, clamp position and velocity,
 * then refresh positions again. While grabbed with the mouse down, the Rigidbody is stilled and
 * link-following is skipped.
 */
using UnityEngine;
using static Lab3D;

public class chm_chu_006_ShuiCao : MonoBehaviour
{
    private LabObject labObj;

    #region Mono

    // Use this for initialization
    void Awake() {

        // ObjNameNO is post-incremented, so showName subtracts 1 to reuse the same number; with
        // the counter at 5 the name is "ShuiCao5", the show name ends in 5, and the counter
        // becomes 6.
        gameObject.name = "ShuiCao" + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "水草" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "chm_chu_006_ShuiCao";
        labObj.type = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;

        // Physics flags are copied from an existing Rigidbody so Update can restore them after a
        // grab; without one, gravity and kinematic are off and mass defaults to 1.
        if (gameObject.GetComponent<Rigidbody>() != null ) {
            labObj.isRigidbody = true;
            labObj.isUseGravity = gameObject.GetComponent<Rigidbody>().useGravity;
            labObj.isKinematic = gameObject.GetComponent<Rigidbody>().isKinematic;
            labObj.mass = gameObject.GetComponent<Rigidbody>().mass; 
        } else {
            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;
            labObj.mass = 1.0f; 
        }

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are inset from the desktop edges by 0.1 and 0.08; Y uses the desktop Y bounds
        // with no inset.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.1f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.08f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.1f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.08f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3( 0f, 0f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        // X and Z velocity are fixed at 0, while Y gets the interval -10 to 0, which leaves upward
        // motion outside the allowed range.
        labObj.limitVYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = new Vector3( 0f, -10f, 0f);
        labObj.limitMaxVelocity = new Vector3( 0f, 0f, 0f);

        Lab3D.LinkByProperty lbp;
        lbp = new LinkByProperty();
        lbp.linkType = "ShuiCao";
        lbp.linkNameSW = "ShuiCao_shuicao";
        // Up to two objects can link here, inside a box that is ±0.09 in X and ±0.02 in Z but
        // spans -0.05 to 0.03 in Y.
        lbp.maxLinkCount = 2;
        lbp.rangeMin.x = -0.09f;
        lbp.rangeMax.x = 0.09f;
        lbp.rangeMin.y = -0.05f;
        lbp.rangeMax.y = 0.03f;
        lbp.rangeMin.z = -0.02f;
        lbp.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(lbp);

        Lab3D.AddTCBoxA(labObj, "ShuiCao");

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30.0f, 30.0f, 0.0f);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "水草_006";
        labObj.labMenu.iMenuState[0] = 2;

        // The object is registered before the first link pass below.
        Lab3D.labObjs.Add(labObj);

        // Link positions are refreshed both before and after the transform is moved and clamped,
        // so the stored positions match the final position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // Update is called once per frame
    void Update() {
        
		// While held, gravity is off and velocity is zeroed so the object neither falls nor
		// drifts. Otherwise the saved gravity and kinematic flags come back and only vertical
		// velocity is kept, which removes horizontal drift.
		if (gameObject.layer == LayerMask.NameToLayer("grab") && Lab3D.mouseState == MouseState.MouseDown)
		{
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f,0.0f,0.0f);
            }
        } else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0.0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0.0f);
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    // 更新自己定义的属性。
    public void UpdateLinkByPropertys() {
        // Index 0 is the single LinkByProperty added in Awake.
        labObj.linkByPropertys[0].position = transform.position;
    }

    // 更新人家关联自己的属性。
    public void UpdateLinkToPropertys() {
        // Every object linked to this one reads this object's current position.
        foreach(LinkToProperty lbo in labObj.linkToPropertys) {
            lbo.position = labObj.gmeObj.transform.position;
        }
    }

    // 更新变换，受变换。
    public void UpdateTransFormForLink() {

        // Link-following is skipped while the user drags, so the drag wins.
        if (gameObject.layer == LayerMask.NameToLayer("grab") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }
 
        foreach (LinkedTo lbs in labObj.linkedTos) {
            // For any link type other than "taichuang002", the object becomes kinematic and snaps
            // to the linked position plus its stored offset.
            if (lbs.linkType != "taichuang002") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lbs.linkByProperty.position + lbs.relativePosition;
                continue;
            }
            // For a "taichuang002" link, only Z is copied from the linked object, and only when
            // grabbed or when that is the sole link; X and Y stay as they are.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("grab") || labObj.linkedTos.Count == 1) {
                if (Lab3D.FindLabObjectByGuid(lbs.guid) != null) {
                    GameObject gmeBox = Lab3D.FindLabObjectByGuid(lbs.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeBox.transform.position.z);
                }
            }
        }
	}
	#endregion
}
