/*
 * Builds a lab object for a chemistry container, registers it with Lab3D in Awake, and loads one
 * reagent in Start. Each frame, Update finds the container it sits in. It copies that container's
 * name, temperature and a scaled gas amount into its own state, then refreshes its link entries
 * and applies link-based positioning. LateUpdate then holds its local position inside a fixed
 * vertical slot and stretches the collider to match. Every method uses the labObj created in
 * Awake, so Awake must run before Start, Update or LateUpdate.
 */
using UnityEngine;


public class chm_gao_036_TongSi : MonoBehaviour
{
    GameObject gmeBody;
    LabObjectChem labObj;

    GameObject gmeCollider;

    // Use this for initialization
    void Awake()
    {
        labObj = new LabObjectChem();

        labObj.scale0 = this.transform.localScale;
        Lab3D.labObjs.Add(labObj);

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;    //限制Y的位置移动。0-不限制。1-立即限制为0。2-受物理定律影响
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.isFreeObject = true;    //自由修改被拖动的对象

        // Post-increment gives the transform the current counter value and then advances it, so
        // showName subtracts one to reuse the same number: with a counter of 5 both names end in 5
        // and the counter becomes 6.
        this.transform.name = "设备" + (Lab3D.ObjNameNO++);

        labObj.showName = "设备" + (Lab3D.ObjNameNO - 1);
        labObj.name = gameObject.name;

        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.position0 = this.transform.position;

        labObj.limitEZType = ConstLimit.LIMIT_NONE;    //0-旋转Z轴为0
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitEYType = ConstLimit.LIMIT_NONE;    //0-旋转Y轴为0
        labObj.limitEXType = ConstLimit.LIMIT_NONE;    //0-旋转X轴为0

        // Position limits are the desktop bounds with zero margin, so the object cannot be placed
        // outside the desktop box.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0);
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);

        labObj.isUseGravity = false;    //true-使用重力 false-不使用重力
        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.gmeObj = this.gameObject;

        labObj.prefabName = "";
        labObj.parentName = "";
        labObj.isCastShadows = true;    //true-绘制阴影 false-不绘制阴影

        // Children are found by name prefix; LateUpdate rescales gmeCollider on every frame, so a
        // child whose name starts with "_Collider" has to exist.
        gmeCollider = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_Collider");
        gmeBody = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "_Model");

        labObj.type = "";    //rongqi 容器.载体

        //通过位置联系
        Lab3D.LinkToProperty ltp = new Lab3D.LinkToProperty();
        ltp.linkType = "byProperty";
        ltp.linkNameSW = "";

        ltp.position = this.gameObject.transform.position;
        // The only link entry this object offers to others; UpdateLinkToPropertys keeps its
        // position in step with the object.
        ltp.rangeMin = new Vector3(0, 0.002f, 0);
        ltp.isCheckByColliderTrigger = false;

        ltp.xRevType = Lab3D.RevType.DingDian;
        ltp.yRevType = Lab3D.RevType.DingDian;
        ltp.zRevType = Lab3D.RevType.DingDian;

        labObj.linkToPropertys.Add(ltp);


    }

    // Start is called before the first frame update
    void Start()
    {
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.fMaxV = 1f;
        labObj.chemContainer.fMaxSolidV = 1.4e-6f;
        LabRongQi.initGasDX(labObj.chemContainer);
        labObj.chemContainer.ClearYP();
        labObj.mass = 0.01f;


        labObj.chemContainer.AddYP("w芒掳麓", 1f);

        // The reagent's slot is found by the same key used in AddYP, and its iType entry is set to
        // 1.
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("w芒掳麓")] = 1;

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Update runs once here so that parent, liquid and link state are already set before the
        // first frame.
        Update();
    }

    void LateUpdate()
    {
        
        // Local y is held between -0.155 and -0.03, while x and z are always reset to fixed
        // values.
        if (this.transform.localPosition.y > -0.03f)
        {
            this.transform.localPosition = new Vector3(-0.0023f, -0.03f, 0);
        }
        else if (this.transform.localPosition.y < -0.155f)
        {
            this.transform.localPosition = new Vector3(-0.0023f, -0.155f, 0);
        }
        else
        {
            this.transform.localPosition = new Vector3(-0.0023f, this.transform.localPosition.y, 0);
            // Collider Y scale maps y linearly from 0.3 at -0.155 to 1 at -0.03; for example, y =
            // -0.0925 gives 0.3 + 0.5 * 0.7 = 0.65. The clamped branches leave the scale
            // unchanged.
            gmeCollider.transform.localScale = new Vector3(1f, 0.3f + (this.transform.localPosition.y - (-0.155f)) / (-0.03f - -0.155f) * (1f - 0.3f), 1);
        }
    }

    void Update()
    {
        string beforeParentName = labObj.parentName;

        float waterHeight = 0f;
        LabObject rongqi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, this.gameObject.transform.position, out waterHeight);
        if (rongqi != null)
        {
            LabObjectChem rqWater = (LabObjectChem)rongqi;
            // Parent links are set only while this transform has a parent.
            if (this.gameObject.transform.parent != null)
            {
                if (DG.Tweening.DOTween.IsTweening(this.transform))
                {
                    this.gameObject.layer = LayerMask.NameToLayer("ObjInRongQi");
                    rqWater.gmeObj.layer = LayerMask.NameToLayer("ObjInRongQi");
                }

                labObj.parentName = rqWater.name;
                labObj.chemContainer.parentLabObj = rqWater;

                // The parent receives this object's gas amount divided by 1000, replacing its
                // previous value.
                rqWater.chemContainer.qi_pao_molA = labObj.chemContainer.qi_pao_molA / 1000;

                // A positive height marks the object as outside the liquid; otherwise it counts as
                // in the liquid and takes on the container's temperature.
                if (waterHeight > 0)
                {
                    labObj.chemContainer.isInParentLiquid = false;
                }
                else
                {
                    labObj.chemContainer.isInParentLiquid = true;
                    labObj.chemContainer.wendu = rqWater.chemContainer.wendu;
                }


            }

        }
        else
        {
            // isInParentLiquid keeps its last value here; only the parent references are cleared.
            labObj.parentName = "";
            labObj.chemContainer.parentLabObj = null;
        }

        // A change of parent triggers a reaction refresh only when the object is in liquid.
        if (beforeParentName != labObj.parentName)
        {
            if (labObj.chemContainer.isInParentLiquid)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    /// <summary>
    /// 更新被联系的属性值
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// 更新联系他人的属性值
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = labObj.gmeObj.transform.position;
    }

    public void UpdateTransFormForLink()
    {
        // While a Tanimizu-layer object is held under the mouse, link positioning is skipped.
        if (this.gameObject.layer == LayerMask.NameToLayer("Tanimizu"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkto in this.labObj.linkedTos)
        {
            // For links that are not by property, rotation resets and the object snaps to the link
            // position plus its stored offset.
            if (linkto.linkType != "byProperty")
            {
                base.transform.localEulerAngles = Vector3.zero;
                labObj.gmeObj.transform.position = linkto.linkByProperty.position + linkto.relativePosition;
                continue;
            }

            // Property links apply only on the Tanimizu layer or when exactly one link exists.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Tanimizu") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkto.guid) == null)
            {
                continue;
            }
            GameObject gmeTo = Lab3D.FindLabObjectByGuid(linkto.guid).gmeObj;

            // Only z follows the linked object; x and y stay where they were.
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTo.transform.position.z);
        }
    }
}
