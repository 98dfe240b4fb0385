/*
 * Sets up a lab-scene object from its GameObject's name, registers a LabObject record for it with
 * Lab3D, and keeps its pose, physics, shadows and links in step each frame. Awake picks a settings
 * branch by mlType and name prefix. It fills the record with mass, position and angle limits and
 * link-to entries, then renames the object using Lab3D's shared counter. Start applies the
 * recorded pose and rigidbody flags, then runs Update once. Update adjusts the Euler angles by
 * height, freezes physics during a drag, sets shadow casting, and runs the link, position-clamp
 * and velocity-clamp sequence.
 */
using UnityEngine;
using DG.Tweening;

public class _XiangPiSai : MonoBehaviour
{
    /// <summary>
    /// The object this script sits on; it is the same GameObject as labObj.gmeObj once Awake has
    /// run.
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// The first child whose name starts with "Body"; its Renderer is the one whose shadow casting
    /// Update switches.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Selects which configuration branch Awake runs; Awake assigns it before any branch is tested.
    /// </summary>
    private string mlType;
    /// <summary>
    /// Record created in Awake and added to Lab3D.labObjs; Start and Update read its pose, physics
    /// flags and link lists.
    /// </summary>
    private LabObject labObj;
    /// <summary>
    /// Awake must finish before Start, because Start reads the pose and physics flags stored here.
    /// </summary>
    void Awake()
    {
        gmeObjMain = gameObject;
        mlType = "Lab3D";
        // For Bio3D, renaming must happen before labObj.name is copied, so only a name starting "Cylinder" at
        // this point gets a numbered name; later StartsWith checks then see the new name.
        if (mlType == "Bio3D" && gmeObjMain.name.StartsWith("Cylinder")) gmeObjMain.name = "XiangPiSai" + Lab3D.ObjNameNO++;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gmeObjMain, "Body");

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        // The name is copied before any rename below, so labObj.name keeps the scene name while
        // the GameObject gets a numbered one.
        labObj.name = gmeObjMain.name;
        if (mlType == "Bio3D")
        {
            labObj.type = Lab3D.GetLabType(gameObject.name, 0).Item2;
            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;
            labObj.prefabName = "XiangPiSai";
        }
        if (mlType == "Lab3D")
        {
            labObj.prefabName = "XiangPiSai_Lab";

            labObj.eulerAngles0 = transform.eulerAngles;
            // Reads labObj.name, which still holds the original name in this branch, so a
            // "Cylinder" object matches here.
            if (labObj.name.StartsWith("Cylinder"))
            {
                labObj.type = 2;
                labObj.mass = 0.02f;
                // The position limits are the desktop bounds inset by 0.005 on x and z, with the
                // floor raised by 0.0192 and the top left at the desktop maximum; the ZJCylinder
                // branch raises the floor by 0.0089 instead.
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0192f, Lab3D.labScene.desktopMin.z + 0.005f);
                labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
                labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
                labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);
                labObj.limitEXType = 1;
                labObj.limitEYType = 1;
                labObj.limitEZType = 0;
                labObj.limitPXType = 2;
                labObj.limitPYType = 2;
                labObj.limitPZType = 2;
            }
            // "ZJCylinder" does not start with "Cylinder", so at most one of these two branches
            // fills the record.
            if (labObj.name.StartsWith("ZJCylinder"))
            {
                labObj.type = 6;
                labObj.prefabName = "XiangPiSai_Lab";

                // This branch turns on a non-kinematic rigidbody with gravity, and Update pushes
                // these flags onto the Rigidbody component every frame.
                labObj.isRigidbody = true;
                labObj.isCastShadows = true;
                labObj.isUseGravity = true;
                labObj.isKinematic = false;
                labObj.mass = 0.02f;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0089f, Lab3D.labScene.desktopMin.z + 0.005f);
                labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
                labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
                labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);
                labObj.limitEXType = 1;
                labObj.limitEYType = 1;
                labObj.limitEZType = 0;
                labObj.limitPXType = 2;
                labObj.limitPYType = 2;
                labObj.limitPZType = 2;

                // A single link-to entry of type "JCProperty" naming "TCBoxA", marked strong, with
                // zero position and range; UpdateLinkToPropertys overwrites its position each
                // frame.
                Lab3D.LinkToProperty tpl = new Lab3D.LinkToProperty();
                tpl.linkType = "JCProperty";
                tpl.linkNameSW = "TCBoxA";
                tpl.rangeMin = new Vector3(0, 0, 0);
                tpl.isStrong = true;
                tpl.rangeMin.y = 0;
                tpl.zRevType = 1;
                tpl.yRevType = 1;
                tpl.linkType = "JCProperty";
                tpl.linkNameSW = "TCBoxA";
                tpl.position = new Vector3(0, 0, 0);
                tpl.rangeMin.z = 0;
                labObj.linkToPropertys.Add(tpl);
            }
            // The post-increment uses the shared counter's current value and then advances it:
            // with ObjNameNO at 5 the object becomes "XiangPiSai_Lab5" and the counter becomes 6.
            if (gmeObjMain.name.StartsWith("Cylinder"))
            {
                gmeObjMain.name = "XiangPiSai_Lab" + Lab3D.ObjNameNO++;
            }
            else if (gmeObjMain.name.StartsWith("ZJCylinder"))
            {
                gmeObjMain.name = "XiangPiSai_Lab" + Lab3D.ObjNameNO++;
            }
            else Debug.LogError("未处理的情况");
        }
        if (mlType == "BioLab")
        {
            labObj.prefabName = "XiangPiSai_Bio3D_Lab";

            labObj.eulerAngles0 = transform.eulerAngles;
            // No rename has happened yet in this branch, so the GameObject name is tested
            // directly; the rename below runs whatever the name is.
            if (gmeObjMain.name.StartsWith("Cylinder"))
            {
                labObj.isCastShadows = true;
                labObj.isUseGravity = true;
                labObj.isRigidbody = true;
                labObj.isKinematic = true;
                labObj.mass = 0.02f;
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0089f, Lab3D.labScene.desktopMin.z + 0.005f);
                labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
                labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
                labObj.limitMaxEulerAngles = new Vector3(0, 0, 180);
                labObj.limitEXType = 1;
                labObj.limitEYType = 1;
                labObj.limitEZType = 0;
                labObj.limitPXType = 2;
                labObj.limitPYType = 2;
                labObj.limitPZType = 2;
                labObj.type = 6;

                Lab3D.LinkToProperty tpl = new Lab3D.LinkToProperty();
                tpl.linkType = "JCProperty";
                tpl.linkNameSW = "TCBoxA";
                tpl.rangeMin = new Vector3(0, 0, 0);
                tpl.isStrong = true;
                tpl.rangeMin.y = 0;
                tpl.zRevType = 1;
                tpl.yRevType = 1;
                tpl.linkType = "JCProperty";
                tpl.linkNameSW = "TCBoxA";
                tpl.position = new Vector3(0, 0, 0);
                tpl.rangeMin.z = 0;
                labObj.linkToPropertys.Add(tpl);
            }
            gmeObjMain.name = "XiangPiSai_Bio3D_Lab" + Lab3D.ObjNameNO++;
        }
        // Each instance adds its own record, so the shared list grows by one per Awake.
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        gameObject.transform.position = labObj.position0;
        // Resetting to identity first makes the Rotate call absolute, so the object ends at
        // eulerAngles0 rather than at eulerAngles0 added to the rotation it already had.
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.localScale = labObj.scale0;
        // Only records flagged isRigidbody copy their flags here; Update sets them again every
        // frame whenever a Rigidbody component exists.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs the frame logic once before the first regular Update, so angles, physics state and
        // the clamped position are already applied.
        Update();
    }
    void Update()
    {
        // Vector3.RotateTowards with a maxRadiansDelta of 0 keeps the angle vector's direction and
        // only moves its length, by at most 10, toward the target's length. For example, (0,0,90)
        // becomes (0,0,100) below height 0.04 and (0,0,80) above it.
        if (transform.position.y < 0.04f)
        {
            Vector3 vt3 = Vector3.RotateTowards(transform.eulerAngles, new Vector3(0, 0, 180), 0, 10);
            transform.eulerAngles = vt3;
            // Until z reaches 179, the height is raised to exactly 0.04.
            if (transform.eulerAngles.z < 179) transform.position = new Vector3(transform.position.x, 0.04f, transform.position.z);
        }
        else
        {
            Vector3 vt3 = Vector3.RotateTowards(transform.eulerAngles, new Vector3(0, 0, 0), 0, 10);
            transform.eulerAngles = vt3;
        }

        // Being on the DragObj layer while mouseState is 1 counts as an active drag. The body is
        // put to sleep with zero velocity, so neither gravity nor leftover speed moves it while it
        // is dragged.
        if (gmeObjMain.layer == LayerMask.NameToLayer("DragObj") && Lab3D.mouseState == 1)
        { //拖动的时候
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                // Outside a drag, x and z velocity are cleared every frame and only the vertical
                // part is kept.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Shadows are on whenever isAlwaysShowShadow is set or the object is on the DragObj layer,
        // whatever mouseState is; labObj.isCastShadows is not read here.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("DragObj"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // The order matters: link-to positions are refreshed, Lab3D resolves the links, this
        // object snaps to what it is linked to, and then position and velocity are clamped. The
        // last two calls store the clamped position, so strongly linked objects follow where this
        // object actually ended up.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
    }
    /// <summary>
    /// Copies the current world position into entries 0 and 1 of linkToPropertys, so the list must
    /// hold at least two entries whenever Start or Update runs.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        //其他强连接物体跟随自己动
        labObj.linkToPropertys[0].position = gameObject.transform.position;
        labObj.linkToPropertys[1].position = gameObject.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        //自己正在被拖动时，不用管
        if (gmeObjMain.layer == LayerMask.NameToLayer("DragObj") && Lab3D.mouseState == 1) return;

        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // Any link type other than "Other" makes the body kinematic and places it at the
            // linked property's position plus the stored offset; with several such links, the last
            // one in the list wins.
            if (lt.linkType != "Other")
            {
                //取消刚体物理作用
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                //改变自身位置
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
            }
            else
            {
                // An "Other" link is followed only while the object is on the DragObj layer
                // without an active drag, or when it is the only link; with two links on another
                // layer, it is skipped.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer("DragObj") && labObj.linkedTos.Count != 1) continue;
                //改变自身位置
                GameObject otherGmeObj = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                // Only z is taken from the other object; x and y stay as they were.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, otherGmeObj.transform.position.z);
            }
        }
    }
}
