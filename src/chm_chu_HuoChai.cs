/*
 * Registers a draggable object with Lab3D and plays a one-time timed sequence when it is brought
 * near gmeJiuJingDeng while that object's chm_chu_lazhu_006 fire particles are playing. Start
 * caches that component and hides gmePlanes, so both public fields must be assigned. Update checks
 * proximity and timing, then runs the link update and clamp sequence without any Rigidbody
 * handling.
 */
using UnityEngine;
using static Lab3D;

public class chm_chu_HuoChai : MonoBehaviour
{
    public GameObject gmeJiuJingDeng;
    public GameObject gmePlanes;
    chm_chu_lazhu_006 script_LaZhu;

    private float fTimeStart;
    private float fTimeEnd;
    private bool isStart;

    private LabObject labObj;

    #region Mono

    // Use this for initialization
    void Awake() {
        gameObject.name = "HuoChai" + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;

        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.type = "";
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isSeparateXZ = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are inset 0.03 from the desktop edges; Y runs from 0.005 above desktop minimum
        // to 3 above desktop maximum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        Lab3D.AddTCBoxA(labObj, "HuoChai");
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start() {
        // Update reads script_LaZhu every frame, so gmeJiuJingDeng must carry this component.
        script_LaZhu = gmeJiuJingDeng.GetComponent<chm_chu_lazhu_006>();
        gmePlanes.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (script_LaZhu.gmeFire.GetComponent<ParticleSystem>().isPlaying) {
            // Triggers within 0.05 of a point 0.1 above gmeJiuJingDeng.
            if (Vector3.Distance(gameObject.transform.position, gmeJiuJingDeng.transform.position + new Vector3(0.0f, 0.1f, 0.0f)) < 0.05f) {
                // isStart is only ever set true, so this first step runs once per instance: it
                // records the start time, tweens over 1 s to 0.117 above the target, and freezes
                // Lab3D.
                if (!isStart) {
                    // realtimeSinceStartup ignores timeScale, so the 2 s wait still passes if time
                    // is scaled.
                    fTimeStart = Time.realtimeSinceStartup;
                    iTween.MoveTo(gameObject, gmeJiuJingDeng.transform.position + new Vector3(0.0f, 0.117f, 0.0f), 1.0f);
                    Lab3D.isFreeze = true;
                    isStart = true;
                }
                // After 2 s, this step repeats each frame while still in range. The new target
                // offset (0.06, 0.15) is about 0.078 from the (0, 0.1) trigger point, which is
                // beyond 0.05, so it stops once the tween arrives. Moving to the Default layer
                // leaves the "grab" layer, the planes are shown, the mesh is hidden and the freeze
                // is lifted.
                if (Time.realtimeSinceStartup - fTimeStart > 2.0f) {
                    iTween.MoveTo(gameObject, gmeJiuJingDeng.transform.position + new Vector3(0.06f, 0.15f, 0.0f), 1.0f);
                    gameObject.layer = LayerMask.NameToLayer("Default");
                    gmePlanes.SetActive(true);
                    gameObject.GetComponent<MeshRenderer>().enabled = false;
                    Lab3D.isFreeze = false;
                }
            }
        }

        // This runs the same link update and clamp sequence as the registry's other objects, but
        // without the second refresh after clamping.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    // 更新自己定义的属性。
    public void UpdateLinkByPropertys() {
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

        if (gameObject.layer == LayerMask.NameToLayer("grab") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        // For any link type other than "taichuang002", the position snaps to the linked position
        // plus its stored offset, with no kinematic change.
        foreach (LinkedTo lbs in labObj.linkedTos) {
            if (lbs.linkType != "taichuang002") {
                labObj.gmeObj.transform.position = lbs.linkByProperty.position + lbs.relativePosition;
                continue;
            }
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("grab") || labObj.linkedTos.Count == 1) {
                // Only Z is taken from the linked object; X and Y are kept.
                GameObject gmeBox = Lab3D.FindLabObjectByGuid(lbs.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeBox.transform.position.z);
            }
        }
	}

	#endregion
}
