/*
 * Registers the object as a lab item in the shared Lab3D list during Awake, then keeps its
 * transform, rigidbody and one link point in step with the scene each frame. Awake builds the
 * LabObject with a one-entry menu, fixed rotation, a position limited to the desktop extents, and
 * a link point at the child "汽嘴口". It also snapshots the starting transform. Start restores that
 * snapshot, clamps it and runs Update once. Update does nothing while the object is on the
 * "Dragging" layer. Otherwise it follows linked objects, switches the rigidbody by the shared
 * mouse state, clamps velocity and position, and pushes link changes on through
 * Lab3D.UpdateLinkTos.
 */
using System; // Enum
using System.Collections.Generic; // List<T>
using System.Runtime.CompilerServices;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _QiZui_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeBody;
    /// <summary>
    /// Awake and UpdateLinkToPropertys both read this child's world position, so the child must be
    /// found by name in Awake.
    /// </summary>
    private GameObject gmeQiZuiKou;
    private LabObject labObj;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        gmeObjMain = gameObject;

        gmeBody = Lab3D.GetChildGameObjectByName(gameObject, "body");
        // Awake must finish before Start, because Start reads the snapshot and link point set up
        // here.
        gmeQiZuiKou = Lab3D.GetChildGameObjectByName(gameObject, "汽嘴口");

        labObj = new LabObject();

        labObj.labMenu = new LabMenu();
        // Holds a single enabled menu entry; iCount and both arrays are sized to match it.
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "name_sg";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.menuPosition = new Vector3(30f, 30f, 0f);

        labObj.gmeObj = gmeObjMain;
        labObj.isMenuEnable = false;
        labObj.settingDialogName = "dia_QiZui_Setting_S";

        // The shared counter is post-incremented, so each instance gets its own suffix. For
        // example, a counter of 3 gives "汽嘴3" and leaves the counter at 4.
        gmeObjMain.name = "汽嘴" + Lab3D.ObjNameNO++;
        labObj.type = T.LabO.汽嘴;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";

        Lab3D.AddTCBoxA(labObj, T.LabO.汽嘴);

        // All three rotation axes are fixed. Position may move only within the box from desktopMin
        // to desktopMax, which FixPosition enforces.
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);

        var ltp = new Lab3D.LinkToProperty();

        ltp.linkType = T.LabO.汽嘴口;
        ltp.linkNameSW = "汽嘴口";
        ltp.position = gmeQiZuiKou.transform.position;
        // The 0.0124 x offset is the same amount that UpdateTransFormForLink subtracts when the
        // object follows a 关联 link.
        ltp.rangeMin.x = 0.0124f;
        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.y = 0f;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.rangeMin.z = 0f;
        ltp.zRevType = Lab3D.RevType.DingDian;

        labObj.linkToPropertys.Add(ltp);

        // Start uses this snapshot to reset rotation, position and scale.
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;

        // The stored flags are no gravity, kinematic, no shadows and has a rigidbody. Start and
        // Update apply them to the Rigidbody.
        if (true)
        {
            labObj.isUseGravity = false;
            labObj.isKinematic = true;
        }
        if (!false)
        {
            labObj.isCastShadows = false;

            labObj.isRigidbody = true;
        }

        // The object is added to the shared list only after it is fully configured.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Rotating from identity by the stored Euler angles reproduces the snapshot rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.position = labObj.position0;
        if (true)
        {
            // The link point is refreshed after the move, so it matches the child's new world
            // position.
            UpdateLinkToPropertys();
        }
        labObj.gmeObj.transform.localScale = labObj.scale0;

        Lab3D.FixPosition(labObj);

        if (labObj.isRigidbody)
        {
            Lab3D.FixVelocity(labObj);

            if (true)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            }
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Running Update once applies the per-frame state straight away instead of waiting for the
        // first frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // While the object is being dragged, its transform and physics are left alone.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Dragging"))
        {
            return;
        }

        UpdateTransFormForLink();

        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            // With the mouse down, the body is frozen: no gravity, zero velocity and asleep.
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
            }
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
        }
        else
        {
            // With the mouse up, the stored flags come back and only vertical velocity is kept.
            // For example, (2, -1, 3) becomes (0, -1, 0).
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            }
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Velocity and position are clamped before the links are refreshed and passed on to linked
        // objects.
        Lab3D.FixVelocity(labObj);
        Lab3D.FixPosition(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
    }

    /// <summary>
    /// This has no body, so the calls from Start and Update have no effect.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    ///  因为41.0版修改了LinkBy把父亲视为localScale，所以在此要将汽嘴口的位置修改回来
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (var ltp in labObj.linkToPropertys)
        {
            // The link point tracks the child's current world position as the object moves.
            ltp.position = gmeQiZuiKou.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if (gmeObjMain.layer == LayerMask.NameToLayer("Dragging"))
        {
            return;
        }
        // This skips the same cases as Update, and also skips while the mouse is down.
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var item in labObj.linkedTos)
        {
            if (item.linkType == T.LabO.关联)
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("Dragging"))
                {
                    // The object sits 0.0124 along -x from the linked point. For example, a point
                    // at (1, 0.5, 0) places it at (0.9876, 0.5, 0).
                    labObj.gmeObj.transform.position = item.linkByProperty.position - new Vector3(0.0124f, 0f, 0f);
                }
            }
            else if (item.linkType == T.LabO.依靠)
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("Dragging"))
                {
                    // The target of a 依靠 link may have been removed from the scene; such a link
                    // is skipped.
                    var target = Lab3D.FindLabObjectByGuid(item.guid);
                    if (target == null)
                    {
                        continue;
                    }
                    var gme = target.gmeObj;

                    // Only z is taken from the target; x and y stay as they are.
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gme.transform.position.z);
                }
            }
            else
            {
                // If the only link's target can no longer be found, the body becomes kinematic
                // without gravity, so physics no longer moves it.
                if (Lab3D.FindLabObjectByGuid(item.guid) == null)
                {
                    if (labObj.linkedTos.Count == 1)
                    {
                        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                    }
                }

            }
        }
    }
}
