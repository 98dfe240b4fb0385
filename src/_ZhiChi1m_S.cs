/*
 * Registers this prop as a LabObject and keeps it within set limits while the user moves it. Awake
 * names the game object from a shared counter, records its starting transform, physics flags and
 * axis limits, and adds the record to Lab3D.labObjs. Start applies those flags to the Rigidbody
 * and restores the recorded transform. Update holds the prop still while it is on the Waypoint
 * layer with the mouse down, and otherwise lets it fall without sliding.
 */
using UnityEngine;

public class _ZhiChi1m_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private LabObject labObj;

    // Use this for initialization
    void Awake()
    {
        gmeObjMain = this.gameObject;
        // The counter is read and then increased, so if Lab3D.ObjNameNO is 5, this object becomes
        // "Prop5" and the next one gets 6.
        gmeObjMain.name = "Prop" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        labObj.type = "R_solid";
        labObj.prefabName = "Props/R_solid/_Prefab_YuanLi_ZhenkongHuanBan100T/"; //Resources下的预设名
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.gmeObj = gmeObjMain;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        // These corners bound the three position axes that are given the interval limit type
        // below.
        labObj.limitMinPosition = new Vector3(-0.75f, 0.0025f, -0.400f);
        labObj.limitMaxPosition = new Vector3(0.75f, 3, 0.4f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // Rotation about Y is typed free, while X and Z are typed fixed.
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        Lab3D.labObjs.Add(labObj);
    }
    // Use this for initialization
    void Start()
    {
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        //还原角度缩放
        labObj.gmeObj.transform.position = labObj.position0;
        // Resetting to identity first makes Rotate apply the stored angles as an absolute
        // orientation instead of adding them to the current one.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }
    // Update is called once per frame
    void Update()
    {
        // While the prop is held, gravity is off and velocity is zeroed, so it does not move on
        // its own.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Waypoint") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                // Keeping only the vertical part lets the prop fall while any sideways motion is
                // cancelled each frame.
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        // The limits are applied every frame in both branches, after the velocity changes above.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }
}
