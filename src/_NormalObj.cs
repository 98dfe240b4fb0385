/*
 * Registers each instance in Lab3D.labObjs under a numbered "NormalObj_" name and drives its
 * Rigidbody and position every frame. Awake fills in the LabObject, and Start applies its stored
 * transform and physics flags. Update and LateUpdate call the Lab3D fix helpers, damp velocity,
 * snap the object onto any linked object, and copy the final position into linkToPropertys[0].
 */
using UnityEngine;

public class _NormalObj : MonoBehaviour
{
    private GameObject gmeObjMain;
    private LabObject labObj;

    private void Awake()
    {
        gmeObjMain = gameObject;
        // The counter is post-incremented, so with Lab3D.ObjNameNO at 0 this object becomes
        // "NormalObj_0" and the next instance gets "NormalObj_1".
        gmeObjMain.name = "NormalObj_" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;

        labObj.name = gmeObjMain.name;
        labObj.parentName = "";  //用于在非根目录下才写

        labObj.prefabName = "NormalObj";   //文件名和prefab名字一致不然导出找不到了    

        labObj.type = "normalobj";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Every position axis uses the interval limit type with bounds x -0.74 to 0.74, y 0.01 to
        // 3 and z -0.39 to 0.39. All rotation axes use the fixed type with zero minimum angles.
        labObj.limitMinPosition = new Vector3(-0.74f, 0.01f, -0.39f);
        labObj.limitMaxPosition = new Vector3(0.74f, 3f, 0.39f);
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        Lab3D.LinkToProperty newObj = new Lab3D.LinkToProperty(); //绑定属性

        newObj.linkType = "move";//这里用来特定关联类型
        newObj.linkNameSW = "normalobj";
        newObj.position = new Vector3(0f, 0f, 0f);

        newObj.yRevType = Lab3D.RevType.DingDian;
        newObj.ryRevType = 1;
        newObj.rangeMin.y = 0.01f;
        newObj.ry = 0.026f;

        labObj.linkToPropertys.Add(newObj);

        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        this.labObj.gmeObj.transform.position = this.labObj.position0;
        // Resetting to identity first makes Rotate apply eulerAngles0 as an absolute orientation
        // instead of adding it to the current rotation.
        this.labObj.gmeObj.transform.rotation = Quaternion.identity;
        this.labObj.gmeObj.transform.Rotate(this.labObj.eulerAngles0);
        this.labObj.gmeObj.transform.localScale = this.labObj.scale0;

        if (labObj.isRigidbody)
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
            this.labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = this.labObj.isKinematic;
        }

        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);
        this.labObj.linkToPropertys[0].position = this.labObj.gmeObj.transform.position;
    }

    private void Update()
    {
        Lab3D.FixPosition(this.labObj);

        // While the mouse is down on a "dynamic_mj" object, its velocity is zeroed. Otherwise a
        // velocity of (2, -3, 1) becomes (0, -3, 0), so only vertical motion survives.
        if (Lab3D.mouseState == MouseState.MouseDown && gmeObjMain.layer == LayerMask.NameToLayer("dynamic_mj"))
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        }
        else
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, this.labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Gravity is switched off under the same condition and restored from isUseGravity
        // otherwise, so a released object falls again if gravity was set.
        if (this.gmeObjMain.layer == LayerMask.NameToLayer("dynamic_mj") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
            }
        }
        else if (this.labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().useGravity = this.labObj.isUseGravity;
        }

        this.labObj.linkToPropertys[0].position = this.labObj.gmeObj.transform.position;
        Lab3D.UpdateLinkTos(this.labObj);

        if (this.labObj.linkedTos.Count <= 0)
        {
            return;
        }

        foreach (Lab3D.LinkedTo current in this.labObj.linkedTos)
        {
            this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep(); //去掉碰撞效果
            // With several linked entries, each pass overwrites the position, so the last entry
            // wins. For example, a linked position of (1, 0.5, 0) plus an offset of (0, 0.2, 0)
            // puts this object at (1, 0.7, 0).
            this.labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
        }
    }

    private void LateUpdate()
    {
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);

        // Repeating the snap here places the object after the frame's Update calls, so it follows
        // linked objects that moved during their own Update.
        if (this.labObj.linkedTos.Count > 0)
        {
            foreach (Lab3D.LinkedTo current in this.labObj.linkedTos)
            {
                this.labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                this.labObj.gmeObj.transform.position = current.linkByProperty.position + current.relativePosition;
            }
        }

        this.labObj.linkToPropertys[0].position = this.labObj.gmeObj.transform.position;
    }
}
