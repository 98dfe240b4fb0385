/*
 * Turns its GameObject into a draggable lab object. In Awake it registers in Lab3D.labObjs with a
 * numbered name, its start transform, physics flags, position limits inset from the desktop and
 * fixed rotation limits. It also adds one Glass_byPosition link point. Start restores the saved
 * transform and physics settings, then clamps the object. Each frame it handles dragging physics
 * and child shadows. It then refreshes the link point, lets Lab3D resolve links, snaps to any
 * linked objects and clamps position and velocity again.
 */
using UnityEngine;

public class chm_gao_012_ZhengFaMin_S : MonoBehaviour {

    GameObject gmeObjMain;
    LabObjectChem labObj;

    void Awake() {
        gmeObjMain = gameObject;
        // Uses the shared counter and then increments it, so every instance gets a distinct name
        // suffix.
        gmeObjMain.name = "ZhengFaMin" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.type = "SY_003";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The limits are inset by 0.07 on both x sides, 0.05 at the near z edge and 0.08 at the
        // far z edge; y keeps the desktop bounds. For example, desktopMin.x = -0.5 gives a minimum
        // x of -0.43.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.07f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.07f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.08f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        // This is the link point other objects attach to. Its zero position is overwritten every
        // frame by UpdateLinkToPropertys.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();

        linkToProperty.linkType = "Glass_byPosition";
        linkToProperty.linkNameSW = "SY_003";
        linkToProperty.position = new Vector3(0f, 0f, 0f);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = -0.005f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;

        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "SY_003");

        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start () {
        labObj.gmeObj.transform.position = labObj.position0;

        // Resetting to identity first means eulerAngles0 is applied as an absolute rotation, not
        // added to the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody) {
            // isRigidbody is set in Awake, so GetComponent must find a Rigidbody here or these
            // lines throw.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    // Update is called once per frame
    void Update () {
        // While the object is being dragged, gravity is turned off, the body sleeps and its
        // velocity is cleared, so it does not fall or drift. When released, gravity returns, the
        // body wakes and only the vertical velocity is kept, so it can fall but not slide.
        if (gmeObjMain.layer == LayerMask.NameToLayer("mou0") && Lab3D.mouseState == MouseState.MouseDown) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
            }
        }

        // Shadows from children are on while the global flag is set or the object is being
        // dragged; otherwise they are off.
        if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("mou0")) {
            foreach (Transform child in gmeObjMain.transform) {
                MeshRenderer mr = child.gameObject.GetComponent<MeshRenderer>();

                if (mr != null) {
                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                }
            }
        }
        else {
            foreach (Transform child in gmeObjMain.transform) {
                MeshRenderer mr = child.gameObject.GetComponent<MeshRenderer>();

                if (mr != null) {
                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }

        // Link data is refreshed before Lab3D.UpdateLinkTos reads it. It is refreshed again at the
        // end so link points match the final clamped position.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys() {
    }

    public void UpdateLinkToPropertys() {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink() {
        // Snapping is skipped during a drag so it does not fight the user's movement.
        if (Lab3D.mouseState == MouseState.MouseDown && gmeObjMain.layer == LayerMask.NameToLayer("mou0")) {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
            // For links of another type, the object becomes kinematic and is placed at the
            // partner's link position plus the stored offset.
            if (linkedTo.linkType != "Glass_byPosition") {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                labObj.gmeObj.transform.position = labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("mou0") || labObj.linkedTos.Count == 1) {
                // A glass link snaps only while the object is dragged or has exactly one link. It
                // takes only the partner's z, so (0.1, 0.2, 0.3) with a partner at z 0.05 becomes
                // (0.1, 0.2, 0.05).
                GameObject gme = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;

                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
            }
        }
    }

}
