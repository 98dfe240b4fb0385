/*
 * Registers the object on creation as a movable LabObject whose position is held to a box above
 * the desktop and whose rotation is fixed, then reapplies those limits every frame through
 * Lab3D.FixPosition. When LabRongQi reports that the object sits in a container whose name starts
 * with a certain prefix, it measures how far the object moved since the previous frame. It sets
 * that container's fanYingSpeed to 10 while the object moves and to 1 while it rests.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class chm_chu_081_YanBoBang_S : MonoBehaviour
{
    private GameObject gmeBody;
    private Vector3 oldPos, newPos;

    private LabObject labObj;

    private bool isFirstMove;

    private bool _YboBangTc;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // The shared counter Lab3D.ObjNameNO is post-incremented, so each instance gets a distinct
        // numbered name, which labObj.name then copies.
        base.gameObject.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106076) + Lab3D.ObjNameNO++;
        gmeBody = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(33102));
        labObj = new LabObject();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.parentName = "";
        labObj.prefabName = "";
        labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(106100);
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_FIXED;
        // X may range over the desktop width inset by 0.04 on each side, and Y from the desktop
        // surface up to 0.3 above it; Z is fixed.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMin.y + 0.3f, Lab3D.labScene.desktopMax.z);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        // The entry is shared through Lab3D.labObjs, which other scripts search by gmeObj.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        // Both start at the spawn point, so the first distance measured is zero.
        oldPos = base.gameObject.transform.position;
        newPos = base.gameObject.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        Lab3D.FixPosition(labObj);
        if (isFirstMove && base.gameObject.layer == LayerMask.NameToLayer(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && Lab3D.mouseState == MouseState.MouseDown)
        {
            gmeBody.transform.localPosition = new Vector3(0.00816f, 0.04f, 0f);
            gmeBody.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            isFirstMove = false;
        }
        float length;
        LabObjectChem labObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, base.gameObject.transform.position, out length);
        if (labObjectChem != null && labObjectChem.name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(56560)))
        {
            newPos = base.gameObject.transform.position;
            // oldPos is updated only inside this branch, so after leaving and re-entering a
            // matching container the first distance is taken from where the object last was inside
            // one. Example: moving 0.003 in one frame gives speed 10, and moving 0.001 gives 1.
            if (Vector3.Distance(newPos, oldPos) > 0.002f)
            {
                labObjectChem.chemContainer.fanYingSpeed = 10f;
            }
            else
            {
                labObjectChem.chemContainer.fanYingSpeed = 1f;
            }
            oldPos = newPos;
        }
    }
}
