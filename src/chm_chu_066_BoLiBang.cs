/*
 * Unity component for a glass-rod lab object that registers itself with the shared Lab3D scene,
 * follows the mouse-drag state and moves liquid between itself and containers. Awake builds a
 * LabObjectChem with its movement limits, one link point, a collider box and a one-entry menu,
 * then adds it to Lab3D.labObjs. Start restores the saved transform and runs one Update at once.
 * Each frame, Update checks whether the rod is being dragged (RayObj layer with the mouse down),
 * handles stirring, refilling and rigidbody flags, then re-syncs link data around Lab3D's position
 * and velocity fixes. Trigger callbacks react to objects whose names contain Capilliar.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class chm_chu_066_BoLiBang : MonoBehaviour {

    private LabObjectChem labObj;
    private GameObject gmeBody;

    private float oldMouseX;
    private float oldMouseY;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake() {

        gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "BoLiBangA");

        // The counter is post-incremented, so each instance gets the next free number as a suffix.
        gameObject.name = "BoLiBang" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;

        labObj.name = gameObject.name;
        // Subtracting one recovers the number just consumed: with the counter at 5, name is
        // BoLiBang5, the counter becomes 6 and showName is again BoLiBang5.
        labObj.showName = "BoLiBang" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "BoLiBang";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = false;

        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // X and Z are inset 0.005 from the desktop edges; Y uses the desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);

        // 边界设置
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        // Only rotation about X is left free.
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();

        ltp.linkType = "BoLiBang";

        ltp.linkNameSW = "BoLiBangA";

        ltp.position = gameObject.transform.position;

        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.zRevType = Lab3D.RevType.DingDian;

        ltp.rangeMin = new Vector3(0, 0, 0);

        ltp.isCheckByColliderTrigger = false;

        // 添加连接
        labObj.linkToPropertys.Add(ltp);

        // The collider box is taken from the child named BoLiBangA, the same child the link uses.
        Lab3D.AddTCBoxA(labObj, "BoLiBangA");

        labObj.isMenuEnable = true;

        // 菜单
        labObj.labMenu = new LabMenu();

        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);

        // The menu arrays are sized to match iCount, one entry.
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];

        labObj.settingDialogName = "BoLiBangSetting";

        Lab3D.labObjs.Add(labObj);

    }

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)] void Start() {

        // Seeding the previous mouse position keeps the first Update from seeing a jump and
        // marking a container as stirred.
        oldMouseX = Lab3D.mouseX;

        oldMouseY = Lab3D.mouseY;

        // 位置
        labObj.gmeObj.transform.position = labObj.position0;

        // 设置角度
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is reset first so the saved Euler angles are applied absolutely rather than on
        // top of the prefab's rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);

        // 设置大小
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody) {
            // 设置是否有引力
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        // Calling Update directly applies one frame of linking and clamping before the first
        // rendered frame.
        Update();

    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)] void Update() {

        if (gameObject.layer == LayerMask.NameToLayer("RayObj") && Lab3D.mouseState == MouseState.MouseDown) {

            // While dragged, a rod holding liquid keeps its tilt and only logs the volume; an
            // empty rod is snapped upright, undoing the -90 tilt from OnTriggerStay.
            if (labObj.chemContainer.all_yeti_tiji > 0f) {
                Debug.Log(labObj.chemContainer.all_yeti_tiji);
            } else if (transform.eulerAngles != Vector3.zero) {
                transform.eulerAngles = Vector3.zero;
            }

            // A move over 0.1 on either axis since last frame, e.g. 0.2 on X, sets isJiaoBan on
            // the container whose liquid surrounds the rod.
            if (Mathf.Abs(oldMouseX - Lab3D.mouseX) > 0.1f || Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f) {
                LabObjectChem aRongQi = LabRongQi.WorldPositionInWitchRongQiInWater(gameObject.transform.position);
                if (aRongQi != null) {
                    aRongQi.labRongQi.isJiaoBan = true;
                }
            }
        }

        // Stored after the comparison so the test always measures the change over one frame.
        oldMouseX = Lab3D.mouseX;
        oldMouseY = Lab3D.mouseY;

        // Below 0.05 volume, e.g. 0.02, SendYaoPin is called each frame with the surrounding
        // container first and this rod's container second, for 0.05.
        if (labObj.chemContainer.all_yeti_tiji < 0.05f) {
            LabObjectChem bRongQi = LabRongQi.WorldPositionInWitchRongQiInWater(transform.position);
            if (bRongQi != null) {
                LabRongQi.SendYaoPin("RongQiButton", bRongQi.chemContainer, labObj.chemContainer, 0.05f);
            }
        }

        // While dragged, physics is switched off and the body stopped; otherwise the saved gravity
        // and kinematic flags return and only vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("RayObj") && Lab3D.mouseState == MouseState.MouseDown) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        } else if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Link positions are refreshed before and after the link and clamp steps so they end on
        // the final transform.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

    }

    [MethodImpl(MethodImplOptions.NoInlining)] private void OnTriggerEnter(Collider other) {

        // 检查是不是吸管
        if (other.name == "Capilliar") {

            // SendYaoPin is skipped when the rod holds 0.00001 or less.
            if (labObj.chemContainer.all_yeti_tiji > 0.00001) {
                // 查看吸管是在那个烧杯上面
                LabObjectChem strObjJiaoBan = Lab3D.FindLabObjectByGameObject(other.transform.parent.gameObject) as LabObjectChem;
                if (strObjJiaoBan != null) {
                    // 吸纳前闻化学品容器
                    LabRongQi.SendYaoPin("RongQiButton", labObj.chemContainer, strObjJiaoBan.chemContainer, 0.05f);
                    // Sets the first intDates slot of the receiving object to 1 after the call.
                    strObjJiaoBan.intDates[0] = 1;
                }
            }

        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)] private void OnTriggerStay(Collider other) {

        // 检查是不是吸管
        if (other.gameObject.name.Contains("Capilliar")) {

            // Tilts the rod every physics step while it overlaps a capillary.
            transform.eulerAngles = new Vector3(-90, 0, 0);

        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateLinkByPropertys() {
    }

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateLinkToPropertys() {

        // Copies the current position into every outgoing link point.
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys) {
            ltp.position = labObj.gmeObj.transform.position;
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateTransFormForLink() {

        // No snapping while the rod is dragged, so the mouse keeps control.
        if (gameObject.layer == LayerMask.NameToLayer("RayObj") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {

            // For any other link type the rod sits at the parent's position plus the stored
            // offset; with several such links the last one wins.
            if (linkedTo.linkType != "BoLiPingGai1") {
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // A BoLiPingGai1 link is applied only when the rod is on the RayObj layer or this is
            // its only link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("RayObj") && labObj.linkedTos.Count != 1) continue;

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) == null) continue;

            // Only Z is taken from the linked object; X and Y stay as they are.
            GameObject aChildGmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(
                labObj.gmeObj.transform.position.x,
                labObj.gmeObj.transform.position.y,
                aChildGmeObj.transform.position.z);

        }

    }

}
