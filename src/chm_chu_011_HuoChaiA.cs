/*
 * Registers this object with the Lab3D scene on Awake, then watches the _JiuJingDeng_S on
 * gmeJiuJingDeng each frame. Once that script's iDianRanState is 2 and the object is close to the
 * spot above gmeJiuJingDeng, the object is tweened into place and Lab3D is frozen. After 2 seconds
 * it moves aside, gmePlanes is shown, its own mesh is hidden and Lab3D is unfrozen.
 * UpdateTransFormForLink moves the object after the objects it is linked to.
 */
using UnityEngine;
using Valve.VR;

public class chm_chu_011_HuoChaiA : MonoBehaviour
{
    public GameObject gmeJiuJingDeng, gmePlanes;

    /// <summary>
    /// Read in Start from gmeJiuJingDeng, so Update needs that component to exist.
    /// </summary>
    _JiuJingDeng_S script_JiuJingDeng;

    float fTimeStart, fTimeEnd;
    /// <summary>
    /// Set once and never cleared here, so the first tween and freeze run only once.
    /// </summary>
    bool isStart;
    LabObject labObj;

	private void Awake()
    {
        gameObject.name = "OBJECT_NAME_PREFIX" + Lab3D.ObjNameNO++;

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
        // Keeps the object 0.03 inside the desktop on x and z, and between 0.005 above
        // desktopMin.y and 3 above desktopMax.y.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y + 3f, Lab3D.labScene.desktopMax.z - 0.03f);

        // Rotation is fixed on all three axes, starting from zero.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.AddTCBoxA(labObj, "TCBOX_NAME");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        script_JiuJingDeng = gmeJiuJingDeng.GetComponent<_JiuJingDeng_S>();
        gmePlanes.SetActive(false);

    }

    void Update()
    {
        if (script_JiuJingDeng.iDianRanState != 2)
        {
            return;
        }
        // The check point is 0.1 above the lamp. At a distance of 0.05 the code goes on; at 0.07
        // or more it returns.
        if (Vector3.Distance(gameObject.transform.position, gmeJiuJingDeng.transform.position + new Vector3(0, 0.1f, 0)) >= 0.07f)
        {
            return;
        }
        if (!isStart)
        {
            // Real time since startup is used, so the 2-second wait does not depend on
            // Time.timeScale.
            fTimeStart = Time.realtimeSinceStartup;
            iTween.MoveTo(gameObject, gmeJiuJingDeng.transform.position + new Vector3(0, 0.117f, 0), 1);
            Lab3D.isFreeze = true;
            isStart = true;
        }
        if (Time.realtimeSinceStartup - fTimeStart > 2)
        {
            iTween.MoveTo(gameObject, gmeJiuJingDeng.transform.position + new Vector3(0.15f, 0.117f, 0), 1);
            gameObject.layer = LayerMask.NameToLayer("SC_SceneAnimations");
            gmePlanes.SetActive(true);
            GetComponent<MeshRenderer>().enabled = false;
            Lab3D.isFreeze = false;
        }

	}



    public void UpdateTransFormForLink()
    {
        // While the object is in the animation layer and the mouse is down, links do not move it.
        if (gameObject.layer == LayerMask.NameToLayer("SC_SceneAnimations") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (var item in labObj.linkedTos)
        {
            if (item.linkType != "prefab")
            {
                //关联父对象后，必须把子对象的RIgdbody关闭
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                // For a non-prefab link, the object follows the linked transform plus the stored
                // offset.
                labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("SC_SceneAnimations") || labObj.linkedTos.Count == 1)
            {
                // For a prefab link, only z is taken from the master; x and y stay as they are.
                GameObject m_gmeMaster = Lab3D.FindLabObjectByGuid(item.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, m_gmeMaster.transform.position.z);
            }
        }

    }

}
