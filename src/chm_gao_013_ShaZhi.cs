/*
 * Registers this object with Lab3D as a free object confined to the desktop, and each frame keeps
 * it aligned with its links and clamped to its limits. When a collider named with the
 * "chm_gao_013_shazhi" prefix enters the trigger, its chm_gao_013_LvBo is neither isCaShi nor
 * hasRanShao, and its x tilt is under 1, this object snaps onto it and starts a contact. Update
 * then runs a looping DOTween move, keeps both objects on the Default layer, and after more than 4
 * seconds marks the other object isCaShi and resets the state for the next contact.
 */
using DG.Tweening;
using UnityEngine;

public class chm_gao_013_ShaZhi : MonoBehaviour {
    /// <summary>
    /// Created in Awake, so Start and Update rely on Awake having run first.
    /// </summary>
    private LabObject labObj;
    /// <summary>
    /// True while a contact runs; timeToMoCa counts its seconds, and a value of zero also lets
    /// OnTriggerEnter accept a new contact.
    /// </summary>
    private bool MoCaToMeiTiao;
    private float timeToMoCa;
    private GameObject meiTiao;
    private GameObject shapeMeiTiao;
    private LabObject labMeiTiao;

    private void Awake() {
        // The post-increment means name and showName carry the same number: with ObjNameNO at 5,
        // the name ends in 5, the counter becomes 6, and showName uses 6 - 1 = 5.
        gameObject.name = "Chem烧杯" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "烧杯" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.isFreeObject = true;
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
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.001f, Lab3D.labScene.desktopMin.z + 0.0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.0f);
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0.0f, 0.0f);
        Lab3D.AddTCBoxA(labObj, "6000036");
        Lab3D.labObjs.Add(labObj);
    }

    private void Start() {
        // Rotation is reset to identity before Rotate so the saved angles are applied once, not
        // added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update pass at once so links and limits hold before the first frame.
        Update();
    }

    private void Update() {
        // Runs at most once: after the object enters the "physics" layer, X rotation becomes fixed
        // and the minimum height rises from 0.001 to 0.03, so the check fails afterwards.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && gameObject.layer == LayerMask.NameToLayer("physics")) {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.0f, Lab3D.labScene.desktopMin.y + 0.03f, Lab3D.labScene.desktopMin.z + 0.0f);
        }

        if (MoCaToMeiTiao && timeToMoCa == 0) {
            Vector3[] PingPongVec3 = new Vector3[2];
            PingPongVec3[0] = transform.position + new Vector3(-0.03f * Mathf.Sin(transform.localEulerAngles.z), -0.045f, 0);
            PingPongVec3[1] = transform.position;
            PingPong(PingPongVec3[1], PingPongVec3[0]);
            if (shapeMeiTiao != null) {
                shapeMeiTiao.GetComponent<SkinnedMeshRenderer>().material.DOColor(new Color(1, 1, 1, 1), 4);
            }
        }

        // Every contact frame forces this object, the other object and its parent onto Default,
        // and sets ShowLine.IsResUse when ShowLine.UseObj is one of them.
        if (MoCaToMeiTiao) {
            meiTiao.layer = LayerMask.NameToLayer("Default");
            if (ShowLine.UseObj == meiTiao) {
                ShowLine.IsResUse = true;
            }

            gameObject.layer = LayerMask.NameToLayer("Default");
            if (ShowLine.UseObj == gameObject) {
                ShowLine.IsResUse = true;
            }

            if (meiTiao.transform.parent != null) {
                meiTiao.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
            }

            timeToMoCa += Time.deltaTime;
            meiTiao.GetComponent<chm_gao_013_LvBo>().isMoCaing = true;
            // At 60 frames per second this passes after about 241 frames.
            if (timeToMoCa > 4) {
                meiTiao.GetComponent<chm_gao_013_LvBo>().isCaShi = true;
                meiTiao.GetComponent<chm_gao_013_LvBo>().isMoCaing = false;
                MoCaToMeiTiao = false;
                meiTiao = null;
                if (DOTween.IsTweening(transform)) {
                    transform.DOPause();
                }

                // Back at zero, OnTriggerEnter will accept the next contact.
                timeToMoCa = 0f;
            }
        }

        // Link properties are refreshed before and after snapping and clamping, so linkToPropertys
        // end the frame with the clamped position.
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
        foreach (var linkToProperty in labObj.linkToPropertys) {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink() {
        // While a physics-layer object is held with the mouse down, link snapping is skipped.
        if (gameObject.layer == LayerMask.NameToLayer("physics") && Lab3D.mouseState == MouseState.MouseDown) {
            return;
        }

        foreach (var linkedTo in labObj.linkedTos) {
            // A "定位" link copies only the target's z, and only on the physics layer or when it is
            // the only link. Every other link makes the Rigidbody kinematic and places the object
            // at the property position plus offset, so a later link overrides an earlier one.
            if (linkedTo.linkType == "定位") {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("physics") || labObj.linkedTos.Count == 1) {
                    GameObject to_obj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, to_obj.transform.position.z);
                }

                continue;
            }

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
            labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (!other.name.StartsWith("chm_gao_013_shazhi"))
            return;
        // A contact already running blocks a new one.
        if (timeToMoCa != 0)
            return;

        meiTiao = other.gameObject;
        shapeMeiTiao = Lab3D.GetChildGameObjectByName(meiTiao, "Shape_MeiTiao");
        // Linear scan over all lab objects; if none matches, labMeiTiao keeps its earlier value.
        foreach (var labObject in Lab3D.labObjs) {
            if (labObject.gmeObj == meiTiao) {
                labMeiTiao = labObject;
            }
        }

        if (labMeiTiao == null) return;
        if (other.GetComponent<chm_gao_013_LvBo>().isCaShi)
            return;
        if (other.GetComponent<chm_gao_013_LvBo>().hasRanShao)
            return;

        // A tilt of one degree or more shows warning "6000105" for 3 seconds and starts no
        // contact.
        if (labMeiTiao.gmeObj.transform.localEulerAngles.x >= 1) {
            WaringMessage._instance.ShowWarningMesssage(Lab3D.languagesDic["6000105"], 0, 3f);
            return;
        }

        // Only one of the two objects leaves the physics layer, and this object is checked first.
        if (gameObject.layer == LayerMask.NameToLayer("physics")) {
            gameObject.layer = LayerMask.NameToLayer("Default");
            if (ShowLine.UseObj == gameObject) {
                ShowLine.IsResUse = true;
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("physics")) {
            other.gameObject.layer = LayerMask.NameToLayer("Default");
            if (ShowLine.UseObj == other.gameObject) {
                ShowLine.IsResUse = true;
            }
        }

        // Takes the other object's rotation and sits 0.01 left and 0.02 above it.
        transform.localEulerAngles = other.transform.localEulerAngles;
        transform.position = other.transform.position + new Vector3(-0.01f, 0.02f, 0);
        MoCaToMeiTiao = true;
    }

    private void PingPong(Vector3 from, Vector3 to) {
        // Each one-second leg starts the reverse leg on completion, so the motion keeps going
        // until Update pauses it.
        transform.DOMove(to, 1f, false).OnComplete(() => PingPong(to, from));
    }
}
