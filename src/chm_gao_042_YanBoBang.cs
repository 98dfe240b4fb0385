/*
 * Drives a movable lab rod that is hidden and replaced by the child yanMoBangInYanBo for a timed
 * grind whenever the linked gmeYanBo container gains solid. Awake registers the rod's LabObject,
 * with position and rotation limits, in the shared Lab3D.labObjs list. Start then searches that
 * list for gmeYanBo's entry, so it depends on the container having registered during its own
 * Awake. Each frame, Update compares the container's solid volume with the previous frame and
 * counts the grind time down. It also switches the container's menu, the reaction speed and the
 * rod's placement to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_gao_042_YanBoBang : MonoBehaviour
    {
    GameObject gmeBody;
    LabObject labObj;

    float solidTiJi;
    bool isFirstMove;
    public GameObject gmeYanBo;
    GameObject yanMoBangInYanBo;
    LabObjectChem labYanBo;
    float yanMoTime;
    bool _YboBangTc;
    //----------------------------------------------------------------

    void Awake()
    {
        yanMoBangInYanBo = Lab3D.GetChildGameObjectByName(gmeYanBo, "yanMoBangInYanBo");
        // ObjNameNO is incremented on each use, so each instance gets YanBoBang followed by a
        // distinct counter value.
        gameObject.name = "YanBoBang" + Lab3D.ObjNameNO++;
        gmeBody = Lab3D.GetChildGameObjectByName(gameObject, "body");

        //关键数据，以及不能修改，或者添加移动位置的脚本,必须用 初始化例子  LabObjectInitCfg 这个脚本。。
        {
            labObj = new LabObject();
            labObj.gmeObj = gameObject;
            labObj.name = gameObject.name;
            labObj.parentName = "";
            labObj.prefabName = "";
            labObj.type = "chem"; // object 类型

            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;

            labObj.isCastShadows = true;

            labObj.isRigidbody = false;
            labObj.isUseGravity = false;
            labObj.isKinematic = false;

            labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
            labObj.limitPZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y + 0.015f, 0f);
            // The y maximum sits 1000 above the desk, which leaves room for Update to park the rod
            // at y = 1000 during grinding.
            labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f, Lab3D.labScene.desktopMax.y + 1000, Lab3D.labScene.desktopMax.z);

            labObj.limitEXType = ConstLimit.LIMIT_NONE;
            labObj.limitEYType = ConstLimit.LIMIT_FIXED;
            labObj.limitEZType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        }
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        foreach (LabObject lbO in Lab3D.labObjs)
        {
            if (lbO.gmeObj == gmeYanBo)
            {
                // The as cast yields null when the matching entry is not a LabObjectChem.
                labYanBo = lbO as LabObjectChem;
            }

        }
    }
    void Update()
    {
        Lab3D.FixPosition(labObj);

        if (isFirstMove && gameObject.layer == LayerMask.NameToLayer("Desktop") && Lab3D.mouseState == MouseState.MouseDown)
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            gmeBody.transform.localPosition = new Vector3(0.00816f, 0.04f, 0f);
            gmeBody.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            isFirstMove = false;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f, Lab3D.labScene.desktopMin.y, 0f);
        }

        // The menu is disabled exactly while the in-container rod is shown, which depends on the
        // grind state left by the previous frame.
        if (yanMoBangInYanBo.activeSelf == true)
        {
            labYanBo.isMenuEnable = false;
        }
        else
        {

            labYanBo.isMenuEnable = true;
        }

        // Only a rise in solid volume starts grinding; the time uses the new volume, so the
        // first addition from zero also grinds. Example: previous 5, new 7 gives 2.8 seconds.
        if (solidTiJi < labYanBo.labRongQi.solidV)
        {
            yanMoTime = labYanBo.labRongQi.solidV / 2.5f;
        }
        solidTiJi = labYanBo.labRongQi.solidV;

        if (yanMoTime > 0)
        {
            // Parking the rod at y = 1000 takes it out of view, and the early return skips the
            // reset below until yanMoTime runs out.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 1000f, gameObject.transform.position.z);
            yanMoBangInYanBo.SetActive(true);
            labYanBo.chemContainer.fanYingSpeed = 10;// 提提高反应速度
            yanMoTime -= Time.deltaTime;//更改时间
            return;
        }

        yanMoBangInYanBo.SetActive(false);
        labYanBo.chemContainer.fanYingSpeed = 1;// 提提高反应速度为1 不加热

        // Only a rod parked above y = 100 by a grind is brought back to desk height; a rod placed
        // normally is left where it is.
        if (gameObject.transform.position.y > 100)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.015f, gameObject.transform.position.z);
        }

        // The countdown usually overshoots below zero, e.g. 0.01 minus a 0.016 frame gives -0.006,
        // so it is reset to zero.
        yanMoTime = 0;
    }
}
