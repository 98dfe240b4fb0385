/*
 * Registers a test tube as a lab object and drives it every frame. Awake builds a LabObjectChem
 * with desk limits, two link-by points at the tube-mouth children and a five-entry menu, then adds
 * it to Lab3D.labObjs. Start fills the volume-to-height and volume-to-angle tables and restores
 * the saved pose. Each Update works out whether the mouth is sealed and refreshes the menu. It
 * tilts the tube about its pour point by an angle taken from the liquid volume, snaps it to
 * whatever it is linked to, and clamps its position and velocity.
 */
using System;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using static Lab3D;

    public partial class UXinGuan_127_S : MonoBehaviour {
        GameObject gmeBody;
        /// <summary>
        /// Its world position is the first link-by point. It is also the point checked for a seal,
        /// and the offset used when the tube is linked to "linkToShaoBeiKou".
        /// </summary>
        GameObject linkByCenterShiGuanKou1;
        /// <summary>
        /// Its world position is the second link-by point, and the offset used when the tube is
        /// linked to "linkToCenter".
        /// </summary>
        GameObject linkByCenterShiGuanKou2;
        /// <summary>
        /// Every method reads and writes the tube's state through this record, which Awake adds to
        /// Lab3D.labObjs.
        /// </summary>
        LabObjectChem labObj;
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Awake()
        {
            // Both mouth children must be found here, because UpdateLinkByPropertys at the end of
            // Awake reads their positions.
            gmeBody = Lab3D.GetChildGameObjectStartsWith(gameObject, "gmeBody");
        linkByCenterShiGuanKou1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou1");
        linkByCenterShiGuanKou2 = Lab3D.GetChildGameObjectStartsWith(gameObject, "linkByCenterShiGuanKou2");
        // The post-increment puts the current counter into the name and then advances it, so
        // showName uses ObjNameNO - 1 to get the same number. With the counter at 4, the name ends
        // in 4, showName ends in 4, and the counter becomes 5.
        gameObject.name = "UXinGuan_127_S" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "试管" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.chemContainer.labObj = labObj;
            // Start restores the transform from these saved values.
            labObj.position0 = transform.position;
            labObj.eulerAngles0 = transform.eulerAngles;
            labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;//阴影
            labObj.isRigidbody = true;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        // Mass comes from the Rigidbody if one is attached, and is 1 otherwise.
        Rigidbody rigidbody = labObj.gmeObj.GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            labObj.mass = rigidbody.mass;
        }
        else
        {
            labObj.mass = 1;
        }
        // Each position axis is kept between desktopMin and desktopMax.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;//满足最低约束
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z);
        // X and Y angles are fixed and Z is free, so the tube can only tilt about Vector3.forward,
        // as the pour rotation in Update does. Velocity and angular velocity are fixed at zero.
        labObj.limitEXType = labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        labObj.limitVXType = labObj.limitVYType = labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;
        labObj.limitAVXType = labObj.limitAVYType = labObj.limitAVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinAngleVelocity = Vector3.zero;
        // Two link-by points, one for each mouth child. Each has the same acceptance box (x and z
        // within ±0.02, y from -0.05 to 0.03) and allows one link. UpdateLinkByPropertys relies on
        // their order.
        LinkByProperty linkByProperty = new LinkByProperty();
        linkByProperty.linkType = "1";
        linkByProperty.linkNameSW = "linkByCenterShiGuanKou1";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);
        linkByProperty = new LinkByProperty();
        linkByProperty.linkType = "1";
            linkByProperty.linkNameSW = "linkByCenterShiGuanKou2";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.02f;
        linkByProperty.rangeMax.x = 0.02f;
        linkByProperty.rangeMin.y = -0.05f;
        linkByProperty.rangeMax.y = 0.03f;
        linkByProperty.rangeMin.z = -0.02f;
        linkByProperty.rangeMax.z = 0.02f;
        labObj.linkByPropertys.Add(linkByProperty);
        Lab3D.AddTCBoxA(labObj, "试管127");
        labObj.intDates.Add(0);
        labObj.isMenuEnable = true;
            // Entries 0 and 1 start enabled and entries 2 to 4 hidden. Update only recalculates
            // entries that are not hidden, so the last three stay hidden unless something else
            // changes them.
            labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition= new Vector3(30,30,0);
        labObj.labMenu.iCount = 5;
        labObj.labMenu.strMenu = new string[5];
        labObj.labMenu.iMenuState = new int[5];
        labObj.labMenu.strMenu[0] = "取用试管";
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[1] = "使用小烧杯向试管内转移水";
        labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
        labObj.labMenu.strMenu[2] = "使用药匙向试管内转移药品";
        labObj.labMenu.iMenuState[2] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[3] = "使用试剂瓶向试管内加药参考视频";
        labObj.labMenu.iMenuState[3] = (int)EnumMenuState.Hide;
        labObj.labMenu.strMenu[4] = "正确加热试管";
        labObj.labMenu.iMenuState[4] = (int)EnumMenuState.Hide;
        labObj.settingDialogName = "UXinGuan_127_S";
        // Registered before the link positions are first written, so the record is already in the
        // scene list.
        Lab3D.labObjs.Add(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Start()
    {
        // Each HVStep row is {liquid height, volume}. Column 1 must rise from row to row for the
        // lookup in GetTalmeRelDeg.
        labObj.labRongQi.HVCount = 3;
        // Values between rows are interpolated linearly. Volume 7.5 falls between rows 0 and 1,
        // giving height 0.001 + 0.5 * 0.012 = 0.007.
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.001f;
        labObj.labRongQi.HVStep[0, 1] = 0;
        labObj.labRongQi.HVStep[1, 0] = 0.013f;
        labObj.labRongQi.HVStep[1, 1] = 15;
        labObj.labRongQi.HVStep[2, 0] = 0.10718f;
        labObj.labRongQi.HVStep[2, 1] = 98;
        // Heights used while pouring, with the same volume column as HVStep. GetTalmeRelDeg
        // indexes it with HVCount, so the two tables must keep the same row count.
        talmeRelGaoDu = new float[labObj.labRongQi.HVCount, 2];
        talmeRelGaoDu[0, 0] = -0.0275f;
        talmeRelGaoDu[0, 1] = 0;
        talmeRelGaoDu[1, 0] = -0.02621f;
        talmeRelGaoDu[1, 1] = 15;
        talmeRelGaoDu[2, 0] = 0.0275f;
        talmeRelGaoDu[2, 1] = 98;
        // Rows are {angle, volume, 0}, and the angle falls as the volume rises. Volume 45 lies
        // between rows 1 and 2 (30 and 60), giving 85 + 0.5 * (80 - 85) = 82.5.
        labObj.labRongQi.QDCount = 6;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount, 3];
        labObj.labRongQi.QDStep[0, 0] = 90;
        labObj.labRongQi.QDStep[0, 1] = 0;
        labObj.labRongQi.QDStep[0, 2] = 0;
        labObj.labRongQi.QDStep[1, 0] = 85;
        labObj.labRongQi.QDStep[1, 1] = 30;
        labObj.labRongQi.QDStep[1, 2] = 0;
        labObj.labRongQi.QDStep[2, 0] = 80;
        labObj.labRongQi.QDStep[2, 1] = 60;
        labObj.labRongQi.QDStep[2, 2] = 0;
        labObj.labRongQi.QDStep[3, 0] = 75;
        labObj.labRongQi.QDStep[3, 1] = 80;
        labObj.labRongQi.QDStep[3, 2] = 0;
        labObj.labRongQi.QDStep[4, 0] = 70;
        labObj.labRongQi.QDStep[4, 1] = 90;
        labObj.labRongQi.QDStep[4, 2] = 0;
        labObj.labRongQi.QDStep[5, 0] = 30;
        labObj.labRongQi.QDStep[5, 1] = 98;
        labObj.labRongQi.QDStep[5, 2] = 0;
        // Local point the tube rotates about while pouring; Update converts it to world space each
        // frame.
        labObj.labRongQi.talmeRelPoint = new Vector2(-0.02851f, 0.10718f);
        labObj.labRongQi.yBottomQD = 2 / 1000f;
        labObj.labRongQi.maxHeightQD = 0.22f;
        labObj.chemContainer.fMaxV = 0.2f / 1000f;
        LabRongQi.initGasDX(labObj.chemContainer);
        // The rotation is rebuilt from identity by applying the saved Euler angles, which discards
        // any rotation the object had.
        gameObject.transform.position = labObj.position0;
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.transform.Rotate(labObj.eulerAngles0);
        gameObject.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // Clamps the restored pose to the limits set in Awake before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update here applies the first frame's tilt, seal state and links at once.
        Update();
    }
        /// <summary>
        /// Angle computed this frame, and the world-space pivot it is applied about.
        /// </summary>
        float tmpDeg;
        Vector3 rotateAround;
        float[,] talmeRelGaoDu;
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update()
        {
            // While pouring, the lower Y limit is raised by 28.5 / 1000 = 0.0285 so the tilted
            // tube stays above the desk.
            if (labObj.labRongQi.isTalmeRel)
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 28.5f
                    /1000f, Lab3D.labScene.desktopMin.z);
            }
            else
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
            }
            #region 判断试管口是否密封
            // The seal flag is cleared every frame and set again only if a matching object sits at
            // the mouth.
            labObj.chemContainer.isMiFeng = false;
            for (int i = 0; i < labObj.linkedBys.Count; i++)
            {
                LabObject bObj = Lab3D.FindLabObjectByGuid(labObj.linkedBys[i].linkByGuid);
                // The first UKongXinYi that has links of its own settles the result and ends the
                // loop. It seals the tube only if it lies within 1 mm of mouth 1.
                if (bObj.name.StartsWith("UKongXinYi") && bObj.linkedBys.Count > 0)
                {
                    if (Vector3.Distance(linkByCenterShiGuanKou1.transform.position, bObj.gmeObj.transform.position) < 0.001f)
                    {
                        labObj.chemContainer.isMiFeng = true;
                    }
                    break;
                }
                // Objects within 1 mm of mouth 1 are checked by name. UJiaoBan always seals.
                // UShaoBei seals with at least 1 link, UYaoShi with at least 2, UShiGuan with at
                // least 3. Any other name at the mouth lets the loop go on.
                if (Vector3.Distance(bObj.gmeObj.transform.position, linkByCenterShiGuanKou1.transform.position) < 0.001)
                {
                    if (bObj.name.StartsWith("UJiaoBan"))
                    {
                        labObj.chemContainer.isMiFeng = true;
                        break;
                    }
                    if (bObj.name.StartsWith("UShaoBei"))
                    {
                        if (bObj.linkedBys.Count > 0)
                            labObj.chemContainer.isMiFeng = true;
                        break;
                    }
                    if (bObj.name.StartsWith("UYaoShi"))
                    {
                        if (bObj.linkedBys.Count > 1)
                            labObj.chemContainer.isMiFeng = true;
                        break;
                    }
                    if (bObj.name.StartsWith("UShiGuan"))
                    {
                        if (bObj.linkedBys.Count > 2)
                            labObj.chemContainer.isMiFeng = true;
                        break;
                    }
                }
            }
            #endregion

            #region 更新菜单状态
            // Menu states are only rewritten when automatic control is on. A state of 0 disables
            // an entry.
            if (labObj.isMenuEnable && labObj.isMenuAutoControl)
            {
                // Entry 0 is enabled only if the tube is not sealed, pouring or inverted, and
                // nothing is linked to it. It may have at most one outgoing link, and that link
                // must be "lineTo".
                if (labObj.labMenu.iMenuState[0] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
                    if (labObj.chemContainer.isMiFeng)
                        labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.labRongQi.isTalmeRel)
                        labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.labRongQi.isDaoZhi)
                        labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.linkedBys.Count > 0)
                        labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.linkedTos.Count > 1)
                        labObj.labMenu.iMenuState[0] = 0;
                    if (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType != "lineTo")
                        labObj.labMenu.iMenuState[0] = 0;
                }
                // Entry 1 is enabled only while the tube is inverted or pouring.
                if (labObj.labMenu.iMenuState[1] != (int)EnumMenuState.Hide)
                {
                    labObj.labMenu.iMenuState[1] = LabMenu.MENU_STATE_ENABLE;
                    if (!labObj.labRongQi.isDaoZhi && !labObj.labRongQi.isTalmeRel)
                        labObj.labMenu.iMenuState[1] = 0;
                }
            }
            #endregion

            // These run before the tilt block, so any change they make to isTalmeRel or liquidV is
            // seen by GetTalmeRelDeg in the same frame.
            labObj.labRongQi.DealTalmeRel(labObj, 0);
            labObj.labRongQi.DealYiChu(labObj);

            #region 处理刚体
            // While the user drags an object in the C3D layer, physics is frozen: no gravity, the
            // body sleeps and the velocity is zero. Otherwise the stored settings come back, the
            // body wakes, and only vertical velocity is kept.
            if (gameObject.layer == LayerMask.NameToLayer("C3D") && Lab3D.mouseState == Lab3D.MouseState.用户控制)
            {
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                    labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                    labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                }
            }
            else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
            #endregion

            #region 倾倒时动态调整倾倒角度
            // GetTalmeRelDeg must run before the rotation below, because it also refreshes
            // liquidHeight for this frame.
            tmpDeg = GetTalmeRelDeg();
            // The pivot is recomputed in world space each frame, so it follows the tube's current
            // pose.
            rotateAround = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
            // Undoes last frame's tilt about the pour point before applying the new one, so the
            // tilt never builds up from frame to frame. oldTalmeRelDeg must always hold exactly the
            // angle that was last applied.
            labObj.gmeObj.transform.RotateAround(rotateAround, Vector3.forward, -labObj.labRongQi.oldTalmeRelDeg);
            if (labObj.labRongQi.isTalmeRel)
            {
                labObj.gmeObj.transform.RotateAround(rotateAround, Vector3.forward, tmpDeg);
            }
            else
            {
                // Storing 0 means the next frame's undo rotation does nothing once pouring stops.
                tmpDeg = 0;
            }
            labObj.labRongQi.oldTalmeRelDeg = tmpDeg;
            #endregion

            // While pouring, all link-by points and every link-to except "lineTo" are disabled.
            // Otherwise they are all re-enabled.
            if (labObj.labRongQi.isTalmeRel)
            {
                foreach (LinkByProperty		property in labObj.linkByPropertys)
                {
                    property.isEnable = false;
                }
                foreach (LinkToProperty		toProperty in labObj.linkToPropertys)
                {
                    if (toProperty.linkType != "lineTo")
                    {
                        toProperty.isEnable = false;
                    }
                }
            }
            else
            {
                foreach (LinkByProperty		property in labObj.linkByPropertys)
                {
                    property.isEnable = true;
                }
                foreach (LinkToProperty		toProperty in labObj.linkToPropertys)
                {
                    toProperty.isEnable = true;
                }
            }
            // First the link points are refreshed so UpdateLinkTos sees current positions. Then
            // the tube snaps to its links and is clamped. Refreshing again leaves the stored
            // points matching the final pose.
            UpdateLinkByPropertys();
            UpdateLinkToPropertys();
            Lab3D.UpdateLinkTos(labObj);
            UpdateTransFormForLink();
            Lab3D.FixPosition(labObj);
            Lab3D.FixVelocity(labObj);
            UpdateLinkByPropertys();
            UpdateLinkToPropertys();
        }
        #region 更新LinkBy属性
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLinkByPropertys()
        {
            // Indices 0 and 1 are the two entries Awake adds, in that order.
            labObj.linkByPropertys[0].position = linkByCenterShiGuanKou1.transform.position;
            labObj.linkByPropertys[1].position = linkByCenterShiGuanKou2.transform.position;
        }
        #endregion

        #region 更新LinkTo属性
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLinkToPropertys()
        {
            // The link-to point is the tube's own origin.
            labObj.linkToPropertys[0].position = gameObject.transform.position;
        }
        #endregion
        #region 作为连接体时更新位置
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTransFormForLink()
        {
            // The user's drag takes priority, so linking does not move the tube then.
            if (Lab3D.mouseState == Lab3D.MouseState.用户控制 && gameObject.layer == LayerMask.NameToLayer("C3D"))
                return;
            // A link other than "lineTo" makes the body kinematic and places the tube so the
            // matching mouth child lands on the link-by point plus relativePosition.
            // TransformVector includes the tube's rotation and scale in that offset.
            foreach (LinkedTo		linked in labObj.linkedTos)
            {
                if (linked.linkType != "lineTo")
                {
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                    if (linked.linkToProperty.linkNameSW == "linkToShaoBeiKou")
                    {
                        gameObject.transform.position = linked.linkByProperty.position + linked.relativePosition - gameObject.transform.TransformVector(linkByCenterShiGuanKou1.transform.localPosition);
                    }
                    else
                        if (linked.linkToProperty.linkNameSW == "linkToCenter")
                    {
                        gameObject.transform.position = linked.linkByProperty.position + linked.relativePosition - gameObject.transform.TransformVector(linkByCenterShiGuanKou2.transform.localPosition);
                    }
                }
                else
                {
                    // A "lineTo" link only copies the target's Z. It is skipped outside the C3D
                    // layer unless it is the tube's only link, and skipped when the target record
                    // is not found.
                    if (labObj.gmeObj.layer != LayerMask.NameToLayer("C3D") && labObj.linkedTos.Count != 1)
                    {
                        continue;
                    }
                    LabObject toLabObj = Lab3D.FindLabObjectByGuid(linked.guid);
                    if (toLabObj == null)
                    {
                        continue;
                    }
                    GameObject toObj = toLabObj.gmeObj;
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                            gameObject.transform.position.y, toObj.transform.position.z);
                }
            }
        }
        #endregion

        #region 获取控制面倒指角度
        /// <summary>
        /// Returns the pour angle and sets liquidHeight and cutPlanePosition as a side effect.
        /// While pouring, the angle comes from QDStep and the height from talmeRelGaoDu. Otherwise
        /// the angle is 0 and the height comes from HVStep.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        float GetTalmeRelDeg()
        {
            // Stays 0 when not pouring, or when the volume is below the first row.
            float talmeRelDeg = 0;
            int j = 0, k = 0;
                if (labObj.labRongQi.isTalmeRel)
                {
                    // At or above the last row's volume, the last row's value is used unchanged.
                    if (labObj.labRongQi.liquidV >= labObj.labRongQi.QDStep[labObj.labRongQi.QDCount - 1, 1])
                    {
                        talmeRelDeg = labObj.labRongQi.QDStep[labObj.labRongQi.QDCount - 1, 0];
                    }
                    else
                    {
                        for (k = 0; k < labObj.labRongQi.QDCount - 1; k++)
                        {
                            // Finds the row pair whose half-open volume range [v0, v1) holds
                            // liquidV. A volume below row 0 matches nothing, so talmeRelDeg stays
                            // 0.
                            if (labObj.labRongQi.liquidV >= labObj.labRongQi.QDStep[k, 1] 
                                && labObj.labRongQi.liquidV < labObj.labRongQi.QDStep[k+1, 1])
                            {
                                // 1 - (v1 - v) / (v1 - v0) equals (v - v0) / (v1 - v0), the
                                // fraction of the way through the segment.
                                talmeRelDeg = labObj.labRongQi.QDStep[k, 0] +
                                    (1 - (labObj.labRongQi.QDStep[k + 1, 1] - labObj.labRongQi.liquidV) 
                                    / (labObj.labRongQi.QDStep[k + 1, 1] - labObj.labRongQi.QDStep[k, 1])) * (labObj.labRongQi.QDStep[k + 1, 0] - labObj.labRongQi.QDStep[k, 0]);
                                break;
                            }
                        }
                    }
                    // talmeRelGaoDu is sized with HVCount, so it must keep the same row count as
                    // HVStep.
                    if (labObj.labRongQi.liquidV >= talmeRelGaoDu[labObj.labRongQi.HVCount - 1, 1])
                    {
                        labObj.labRongQi.liquidHeight = talmeRelGaoDu[labObj.labRongQi.HVCount - 1, 0];
                    }
                    else
                    {
                        for (j = 0; j < labObj.labRongQi.HVCount - 1; j++)
                        {
                            // Volume 56.5 lies between 15 and 98, giving -0.02621 + 0.5 * 0.05371
                            // ≈ 0.00065. A volume below row 0 leaves liquidHeight at its previous
                            // value.
                            if (labObj.labRongQi.liquidV >= talmeRelGaoDu[j, 1] 
                                && labObj.labRongQi.liquidV < talmeRelGaoDu[j+1, 1])
                            {
                                labObj.labRongQi.liquidHeight = talmeRelGaoDu[j, 0] +
                                    (1 - (talmeRelGaoDu[j + 1, 1] - labObj.labRongQi.liquidV) 
                                    / (talmeRelGaoDu[j + 1, 1] - talmeRelGaoDu[j, 1])) * (talmeRelGaoDu[j + 1, 0] - talmeRelGaoDu[j, 0]);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (labObj.labRongQi.liquidV >= labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1])
                    {
                        labObj.labRongQi.liquidHeight = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 0];
                    }
                    else
                    {
                        for (k = 0; k < labObj.labRongQi.HVCount - 1; k++)
                        {
                            // Same segment search as the pour table, applied to HVStep when the
                            // tube is upright.
                            if (labObj.labRongQi.liquidV >= labObj.labRongQi.HVStep[k, 1] 
                                && labObj.labRongQi.liquidV < labObj.labRongQi.HVStep[k+1, 1])
                            {
                                labObj.labRongQi.liquidHeight = labObj.labRongQi.HVStep[k, 0] +
                                    (1 - (labObj.labRongQi.HVStep[k + 1, 1] - labObj.labRongQi.liquidV) / (labObj.labRongQi.HVStep[k + 1, 1] - labObj.labRongQi.HVStep[k, 1])) * (labObj.labRongQi.HVStep[k + 1, 0] - labObj.labRongQi.HVStep[k, 0]);
                                break;
                            }
                        }
                    }
                }
                // The cut plane moves only in local Y, to the height just computed.
                labObj.labRongQi.cutPlanePosition = new Vector3(0, labObj.labRongQi.liquidHeight, 0);
            return talmeRelDeg;
        }
        #endregion
    }
