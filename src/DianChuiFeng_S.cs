/*
 * Makes a hair-dryer lab object that registers with the shared Lab3D scene list in Awake and then
 * drives its pose and heating each frame. While it is dragged or blowing, it tilts and rises above
 * the desk; otherwise it lies flat at desk height. While labObj.isChuiFeng is set, its heating
 * element glows, and a ray cast from it clears "碳酸" from a hit virtual candle and speeds up that
 * target's ZhiHua_S colour change. UpdateTransFormForLink snaps the dryer onto the objects it is
 * linked to.
 */
using UnityEngine;

public class DianChuiFeng_S : MonoBehaviour
{
    GameObject gmeMain;
    GameObject gmeBody;
    LabObject labObj; // 实验物体
    bool bIsUsing;
    Material matDianReSi;
    float fChuiFengTime; // 吹风时间
    LabObjectChem labTargetZhiHua; // 加热靶子

    // Use this for initialization
    void Awake()
    {
        gmeMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectByName(gmeMain, "dd");
        // The counter is read and then incremented, so showName below uses ObjNameNO - 1 to get
        // the same number as the name.
        name = "Graduate" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = name;

        // 公共设置
        labObj.showName = "电吹风" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.isFreeObject = true;

        // 位置、旋转、缩放
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        // 物理参数
        labObj.isRigidbody = true;
        // Gravity is off and the object is non-kinematic, so position is held only by the desk
        // limits and the y writes in Update.
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        // 限制方式
        labObj.limitPXType = Lab3D.LimitType.desk; //0无限制 1常量 2区域
        labObj.limitPYType = Lab3D.LimitType.desk; //0无限制 1常量 2区域
        labObj.limitPZType = Lab3D.LimitType.desk; //0无限制 1常量 2区域

        // 限制最大最小值
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.00f, Lab3D.labScene.desktopMin.y + 0.0461f, Lab3D.labScene.desktopMin.z + 0.00f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.00f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.00f);

        labObj.limitEXType = Lab3D.LimitType.none; //0无限制 1常量 2区域
        labObj.limitEYType = Lab3D.LimitType.none; //0无限制 1常量 2区域
        labObj.limitEZType = Lab3D.LimitType.none; //0无限制 1常量 2区域
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        Lab3D.AddTCBoxA(labObj, "Graduate");

        labObj.isMenuEnable = true;

        // 菜单
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35, 0, 0); //菜单显示位置 正：右  负：左
        labObj.labMenu.iCount = 2; //菜单数量
        labObj.labMenu.strMenu = new string[] { "吹风机", null }; //菜单子项字符串
        // Two menu slots, but only the first has text and is enabled.
        labObj.labMenu.iMenuState = new int[] { 1, 0 }; //0:未启用 1：启用

        // 加入列表
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start()
    {
        bIsUsing = false;
        fChuiFengTime = 0f;
        // Renderer.material gives this renderer its own material instance, so the colour changes
        // in Update affect only this dryer.
        matDianReSi = Lab3D.GetChildGameObjectByName(gameObject, "DianRe").GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // 拖动时开启吹风机
        if (gameObject.layer == LayerMask.NameToLayer("Client") && Lab3D.mouseState == MouseState.MouseDown)
        {
            // The state latches: it stays true after release and is cleared only on a rotate
            // gesture while not blowing.
            bIsUsing = true;
        }
        else if (gameObject.layer == LayerMask.NameToLayer("Client") && Lab3D.mouseState == MouseState.Rotate && !labObj.isChuiFeng)
        {
            bIsUsing = false;
        }

        if (bIsUsing)
        {
            if (gameObject.transform.position.y < 0.18f)
            {
                // Position is compared in world space, but the limit below is relative to
                // desktopMin.y, so the two only agree when the desk minimum is at zero.
                transform.position = new Vector3(transform.position.x, 0.181f, transform.position.z);
            }
            gameObject.transform.eulerAngles = new Vector3(71.45f, -90, -90);
            // 高度上升
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.00f, Lab3D.labScene.desktopMin.y + 0.181f, Lab3D.labScene.desktopMin.z + 0.00f);
        }
        else
        {
            gameObject.transform.eulerAngles = Vector3.zero;
            transform.position = new Vector3(transform.position.x, 0.0461f, transform.position.z);
            // 高度下降
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.00f, Lab3D.labScene.desktopMin.y + 0.0461f, Lab3D.labScene.desktopMin.z + 0.00f);
        }

        if (labObj.isChuiFeng) // 吹风机吹出风热
        {
            // 记录吹风时间
            fChuiFengTime += Time.deltaTime;

            // 颜色变红
            if (matDianReSi.color.r < 1.0745099f)
            {
                // Red rises 0.949 per second until it passes 1.0745. Starting from the cooled
                // value of about 0.0196, that takes about 1.055 / 0.949 ≈ 1.1 s. Blue drifts
                // slightly downward.
                matDianReSi.color = new Color(matDianReSi.color.r + 0.9490196f * Time.deltaTime, matDianReSi.color.g + 0.32941177f * Time.deltaTime, matDianReSi.color.b + -0.003921569f * Time.deltaTime);
            }

            RaycastHit hit;
            // 从吹风机发射射线，检测虚拟蜡烛
            if (Physics.Raycast(new Ray(gameObject.transform.position, new Vector3(0.1135f, -0.03516f, 0f)), out hit) && hit.collider.gameObject.name.StartsWith("virtualCandle"))
            {
                labTargetZhiHua = Lab3D.FindLabObjectByGameObject(hit.collider.gameObject) as LabObjectChem;
                if (labTargetZhiHua != null && labTargetZhiHua.chemContainer.GetYPIndex("碳酸") != -1)
                {
                    // Adding the negated current amount zeroes it. On later frames the same hit
                    // adds zero, but fColorSpeed is still reasserted.
                    labTargetZhiHua.chemContainer.AddYP("碳酸", -labTargetZhiHua.chemContainer.yp_mol[labTargetZhiHua.chemContainer.GetYPIndex("碳酸")]);
                    // 启用
                    labTargetZhiHua.gmeObj.GetComponent<ZhiHua_S>().fColorSpeed = 2f;
                }
            }
        }
        // 吹风机停止吹风，颜色变灰
        else
        {
            // The last target is kept after the dryer stops, so its speed is reset to 1 on every
            // frame while the dryer is off.
            if (labTargetZhiHua != null)
            {
                labTargetZhiHua.gmeObj.GetComponent<ZhiHua_S>().fColorSpeed = 1f;
            }

            if (matDianReSi.color.r > 0.019607844f)
            {
                // Cooling runs at a third of the heating rate, so a full fade takes about 3.3 s.
                matDianReSi.color = new Color(matDianReSi.color.r - 0.9490196f * Time.deltaTime / 3, matDianReSi.color.g - 0.32941177f * Time.deltaTime / 3, matDianReSi.color.b - -0.003921569f * Time.deltaTime / 3);
            }
        }
    }


    // 设置该物体下联动物体的位置，每帧调用
    public void UpdateTransFormForLink()
    {
        // 吹风机拖动时，不更新联动位置
        if (labObj.gmeObj.layer == LayerMask.NameToLayer("Client"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }
        // Any link type other than "其他" pins the dryer to the linked property's position plus the
        // stored offset and makes the body kinematic.
        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
        {
            if (linkTo.linkType != "其他")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                continue;
            }

            // An "其他" link only matches the target's z, and only while the dryer is on the Client
            // layer or this is its sole link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("Client") || labObj.linkedTos.Count == 1)
            {
                if (Lab3D.FindLabObjectByGuid(linkTo.guid) != null)
                {
                    GameObject targetGme = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, targetGme.transform.position.z);
                }
            }
        }
    }
}
