/*
 * Registers a TC_Cube lab object that has fixed Z position and fixed Y and Z rotation, with X and
 * Y kept within an interval based on the desktop. Each frame it clamps its position, changes its
 * body child and limits once on a desk drag while isFirstMove is set, and then follows any links.
 */
using UnityEngine;

public class chm_gao_090_YanBoBang : MonoBehaviour
{
    private GameObject gmeBody;

    private LabObject labObj;

    private bool isFirstMove;

    private LabObjectChem labYanBo;

    private float yanMoTime;

    private bool _YboBangTc;

    private void Awake()
    {
        base.gameObject.name = "LabObj" + Lab3D.ObjNameNO++;
        gmeBody = Lab3D.GetChildGameObjectByName(base.gameObject, "body");
        labObj = new LabObject();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.prefabName = "";
        labObj.position0 = base.transform.position;
        labObj.scale0 = base.transform.localScale;
        labObj.type = "TC_Cube";
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        // X is inset 0.04 from each desktop edge, and Y starts 0.015 above the desktop with a top
        // limit of desktop Y plus 1000, so Y is in effect bounded only from below.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.015f, 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z);
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.parentName = "";
        Lab3D.AddTCBoxA(labObj, labObj.type);
        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Position is clamped before link following, so a link can still move the object after the
        // clamp within the same frame.
        Lab3D.FixPosition(labObj);
        // While the flag is set and the object is dragged on the desk, X rotation is locked, the
        // body child is offset and turned 180 degrees about Y, and the minimum Y drops to the
        // desktop itself. Clearing the flag makes this happen once.
        if (isFirstMove && base.gameObject.layer == LayerMask.NameToLayer("desk") && Lab3D.mouseState == MouseState.MouseDown)
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            gmeBody.transform.localPosition = new Vector3(0.00816f, 0.04f, 0f);
            gmeBody.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            isFirstMove = false;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, 0f);
        }
        UpdateTransFormForLink();
    }

    public void UpdateTransFormForLink()
    {
        // Link following stops during a desk drag; a non-fix link snaps the object to the property
        // position plus the offset, and a fix link copies only Z.
        if (base.gameObject.layer != LayerMask.NameToLayer("desk") || Lab3D.mouseState != MouseState.MouseDown)
        {
            foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
            {
                if (linkedTo.linkType != "fix")
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                }
                else if (labObj.gmeObj.layer == LayerMask.NameToLayer("desk") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObj.transform.position.z);
                }
            }
        }
    }
}
