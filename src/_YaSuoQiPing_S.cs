/*
 * Sets up and drives one pressure bottle object in the lab scene. Awake builds its LabObjectChem
 * record (limits, menu, link point) and registers it with Lab3D; Start applies the rigidbody flags
 * and fills the chemistry container. Each frame, Update shows or hides the FaMen child from VR ray
 * or mouse input, switches the physics state while the object is dragged, and moves it to follow
 * its links. The link helpers keep the stored link positions in step with the transform and are
 * called before and after every move.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using Valve.VR;
using System.Runtime.CompilerServices;
using UnityEngine.Networking;

public class _YaSuoQiPing_S : MonoBehaviour {
    LabObjectChem labObj;

    GameObject gmeBody;

    public GameObject linkByCenter;
    public GameObject Cylinder;

    GameObject gmeFaMen;
    WorldCanvasRaycast faMenParentW_Z;
    UnityEngine.UI.GraphicRaycaster faMenParentG_Z;

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)] void Awake() {
        // Post-increments the shared counter, so if ObjNameNO is 3 the name becomes "YaSuoQiPing3"
        // and the counter 4; showName then uses ObjNameNO-1 to get the same 3.
        gameObject.name = "YaSuoQiPing" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;

        labObj.position0 = transform.position;

        labObj.isRigidbody = true;
        labObj.isKinematic = false;
        labObj.isUseGravity = true;
        labObj.isCastShadows = true;
        labObj.isMenuEnable = true;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// X and z are pulled 0.05 inside the desktop bounds on each side, while y keeps the full
		// range.
		labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.05f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.05f);
		labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.05f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.05f);

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.mass = labObj.gmeObj.GetComponent<Rigidbody>().mass;

        labObj.scale0 = transform.localScale;

        labObj.prefabName = "ChemTestTubeStandSet";
        labObj.name = gameObject.name;
        labObj.showName = "压力瓶" + (Lab3D.ObjNameNO-1);
        labObj.parentName = "";
        labObj.eulerAngles0 = transform.eulerAngles;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(0, 0, 0);
        // iMenuState, strMenu and iCount all describe the same two entries and must stay the same
        // length.
        labObj.labMenu.iMenuState = new int[2];
        labObj.labMenu.iMenuState[0] = (int)EnumMenuState.Hide;
        labObj.labMenu.iMenuState[1] = (int)EnumMenuState.Hide;
        labObj.labMenu.iCount = 2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "·针簧";
        labObj.labMenu.strMenu[1] = "BC#地球磐";

        labObj.floatDates.Add(5f);

        labObj.settingDialogName = "压力瓶设置对话框";

        Lab3D.AddTCBoxA(labObj, "压力瓶点击控制");
        Lab3D.labObjs.Add(labObj);

        gmeFaMen = Lab3D.GetChildGameObjectStartsWith(gameObject, "FaMen");

        faMenParentW_Z = gmeFaMen.GetComponentInParent<WorldCanvasRaycast>();
		faMenParentG_Z = gmeFaMen.GetComponentInParent<UnityEngine.UI.GraphicRaycaster>();

		Lab3D.LinkByProperty linkByProperty;
        linkByProperty = new Lab3D.LinkByProperty();
		linkByProperty.linkType = "3D平移相连";
        // The link accepts a partner within ±0.01 in x and y but only ±0.0001 in z.
        linkByProperty.rangeMin.x = -0.01f;
        linkByProperty.rangeMin.y = -0.01f;
        linkByProperty.rangeMin.z = -0.0001f;
        linkByProperty.rangeMax.x = 0.01f;
        linkByProperty.rangeMax.y = 0.01f;
        linkByProperty.rangeMax.z = 0.0001f;
        labObj.linkByPropertys.Add(linkByProperty);

		// Index 0 is read here and in UpdateLinkByPropertys, which always writes element 0, so
		// this entry must stay first in linkByPropertys.
		labObj.linkByPropertys[0].maxLinkCount = 1;
		labObj.linkByPropertys[0].linkNameSW = "外壳中心Cylinder";

		UpdateLinkByPropertys();

		UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void Start() {
        if (labObj.isRigidbody) {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Container settings are set in Start rather than Awake, after the record has been built
        // and registered.
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.isAutoFanYing = false;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.AddYP("压力瓶", 1f);

        // Running Update once here applies the link, raycaster and physics state before the first
        // rendered frame.
        Update();
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)] void Update() {
        // Ray path: a trigger press on a child of this object whose name contains "CHObjParent"
        // opens FaMen, and strType depends on which part was hit; a trigger press anywhere else,
        // unless it is on VR UI, closes it.
        if (ShowLine.ShotObj && ShowLine.ShotObj.transform.root == transform && ShowLine.ShotObj.name.Contains("CHObjParent")) {
            if (ShowLine.TriggerPressedThisFrame) {
                ShowLine.UsedByRay = false;
                if (gmeFaMen != null) {
                    if (!gmeFaMen.activeSelf) {
                        if (ShowLine.ShotObj.name.Contains("CollisionExampleSphere")) {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "搅拌";
                        }
                        else if (ShowLine.ShotObj.name.Contains("JiaoJia")) {
                            gmeFaMen.GetComponent<chm_FaMen>().strType = "脚架";
                        }
                        gmeFaMen.SetActive(true);
                    }
                }
                else {
                    Debug.LogError("gmeFaMen==null");
                }
            }
        }
        else if (ShowLine.TriggerPressedThisFrame && !ShowLine.IsVRUI) {
            if (gmeFaMen != null) {
                gmeFaMen.SetActive(false);
            }
        }

        // Mouse path: FaMen opens only while the mouse is over this object and an object named
        // "HandColliderForce" exists; otherwise it is hidden unless IsChange or isMouseCtrlButton
        // is set.
        if (CameraMain_S.hitObjByMouse != null && CameraMain_S.hitObjByMouse == gameObject && GameObject.Find("HandColliderForce")) {
            if (gmeFaMen != null) {
                if (!gmeFaMen.activeSelf) {
                    gmeFaMen.GetComponent<chm_FaMen>().strType = "脚架";
                    gmeFaMen.SetActive(true);
                }
            }
            else {
                Debug.LogError("gmeFaMen==null");
            }
        }
        else if (!CameraMain_S.IsChange && !Lab3D.isMouseCtrlButton) {
            if (gmeFaMen != null) {
                gmeFaMen.SetActive(false);
            }
        }

        // Exactly one of the two raycasters under FaMen is enabled at a time, chosen by
        // CameraMain_S.IsChange.
        faMenParentG_Z.enabled = !CameraMain_S.IsChange;
        faMenParentW_Z.enabled = CameraMain_S.IsChange;

        // While the object is dragged (ignore-raycast layer with the mouse down), gravity is off
        // and all velocity is cleared so it does not drift in the hand.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.moniCHLayerIgnoreRaycastName) && Lab3D.mouseState == MouseState.MouseDown) {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null) {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // When not dragged, horizontal velocity is cleared each frame while y is kept, so
                // the bottle can fall but not slide across the table.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // The cylinder renderer is shown only while something is linked through the "外壳中心Cylinder"
        // link point.
        if (Lab3D.FindLinkedByByLinkNameSW(labObj, "外壳中心Cylinder") == null) {
            Cylinder.GetComponent<Renderer>().enabled = false;
        }
        else {
            Cylinder.GetComponent<Renderer>().enabled = true;
        }

        // Order matters: link positions are refreshed, links resolved, the transform moved and
        // clamped, then the link positions are refreshed again so they match the final position
        // for this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateLinkByPropertys() {
		labObj.linkByPropertys[0].position = linkByCenter.transform.position;
	}

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateLinkToPropertys() {
        foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys) {
            item.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] public void UpdateTransFormForLink() {
        // No link movement happens while the object is being dragged, so the drag controls its
        // position.
        if (gameObject.layer == LayerMask.NameToLayer(Lab3D.moniCHLayerIgnoreRaycastName)) {
            if (Lab3D.mouseState == MouseState.MouseDown) {
                return;
            }
        }
        foreach (Lab3D.LinkedTo item in labObj.linkedTos) {
            if (item.linkType == "质心连接") {
                // For this link type only z is copied from the target, and only when the object is
                // on the ignore-raycast layer or has exactly one link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer(Lab3D.moniCHLayerIgnoreRaycastName) || labObj.linkedTos.Count == 1) {
                    if (Lab3D.FindLabObjectByGuid(item.guid) != null) {
                        GameObject targetGmeObj = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, targetGmeObj.transform.position.z);
                    }
                }
            }
            else {
                // Any other link type makes the body kinematic and places it at the link point
                // plus relativePosition, e.g. (1, 0.8, 2) + (0, 0.1, 0) gives (1, 0.9, 2); with
                // several such links, the last one in the list decides the position.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
            }
        }
    }
}
