/*
 * Registers this GameObject with Lab3D as a lab object and keeps it clamped and linked each frame.
 * Awake fills a LabObjectChem with names, start transform and movement limits, then adds it to
 * Lab3D.labObjs. Start restores the stored transform and runs one Update pass at once. Each Update
 * may detach the object from certain parents, moves it to follow its links, then clamps position
 * and velocity and republishes the clamped position.
 */
using System.Runtime.CompilerServices;

using UnityEngine;

public class chm_gao_040_Na : MonoBehaviour
{
    private LabObjectChem labObj;
    public GameObject NaShape;//钠块
    public GameObject NieZi; //玻璃夹
    public bool isCaShi;
    public bool isQieGe;
    public bool isQieGeing;
    private bool stayInPeiYangMin;

    private GameObject knife;
    private GameObject peiYangMing;

    private Animation anima;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        anima = GetComponent<Animation>();
        // ObjNameNO++ is a post-increment, so with a counter of 5 the name ends in 5 and the
        // counter becomes 6.
        base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109774) + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        // Subtracting 1 gives the same number the name used, 5 in the example above.
        labObj.showName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109782) + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The object can move only inside the desktop bounds, inset 0.08 on x and 0.04 on z, and
        // its minimum y is 0.005 above the desktop minimum.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.04f);
        // Adding 1000 to the maximum y leaves the height almost unbounded.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 1000f, Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0f, 180f, 0f);
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        Lab3D.AddTCBoxA(labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(109774));
        labObj.settingDialogName = "chm_gao_040_Na";
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        // The rotation is reset to identity before applying the stored Euler angles, so any
        // existing rotation is replaced rather than added to.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        // Awake sets isRigidbody to false, so this branch runs only if something changes it before
        // Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update here applies the links and clamps in the same frame that Start runs.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Each detach applies only when its flag is set and the parent's name starts with the
        // given string.
        if (isCaShi && base.transform.parent != null && base.transform.parent.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42094)))
        {
            base.transform.parent = null;
        }
        if (isQieGe && base.transform.parent != null && base.transform.parent.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(42228)))
        {
            base.transform.parent = null;
        }
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        // Clamping runs after following the links, so the limits take precedence over the
        // positions the links set.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        // The link properties are refreshed again so they carry the clamped position rather than
        // the one from before the clamp.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Each link target receives the current world position; an empty list leaves nothing
            // to update.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While the mouse is down and the object is on this layer, links do not move it.
        if (base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        // Each link writes the position in turn, so with several links the last one in the list
        // decides the result.
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                // For example, a link position of (1, 0.8, 2) plus a relative position of (0,
                // 0.05, 0) places the object at (1, 0.85, 2).
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    // Only z is taken from the linked object; x and y keep their current values.
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
                }
            }
        }
    }
}
