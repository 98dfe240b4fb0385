/*
 * Walks a chain of linked lab objects joined port to port and records its two end objects in a
 * ChemCommon.LogicDaoGuan, which is then appended to ChemCommon.logicDaoGuans. Each object has two
 * ports, found through the link names "上层容积" (port 1) and "Hack设备挂接下层容积" (port 2). An object
 * counts as an end when a port is unlinked or has only an outgoing link to an object whose name
 * does not start with "L". Otherwise the walk recurses into the neighbour. The same LogicDaoGuan
 * instance is passed down the recursion so the far end can fill in its second half. intDates[0] on
 * each object is a visited flag shared across calls, so each object joins at most one chain.
 */
using System;
using UnityEngine;

public static partial class ChemKernel
{
    #region 判断物体逻辑道馆
    /// <summary>
    /// Returns true only when a complete chain was added to ChemCommon.logicDaoGuans. The top-level
    /// call passes linkNo 0, and the recursion passes 1 or 2. That number picks the port to examine
    /// on thisObj: when the link just followed has a name starting with "上层容积", the next object is
    /// examined at port 2, and a name starting with "Hack设备挂接下层容积" sends it to port 1.
    /// </summary>
    static bool CreatLogicDaoGuan(object labObjDaoGuan, object newLogicDaoGuan, int linkNo)
    {
        // The cast requires labObjDaoGuan to be a LabObject; any other type throws here.
        LabObject thisObj = (LabObject)labObjDaoGuan;

        // Each port gets its own outgoing (LinkedTo) and incoming (LinkedBy) lookup, because a
        // link may be stored on either object.
        Lab3D.LinkedTo linkTo1 = null;
        Lab3D.LinkedBy linkBy1 = null;
        LabObject labObj1;

        Lab3D.LinkedTo linkTo2 = null;
        Lab3D.LinkedBy linkBy2 = null;
        LabObject labObj2;

        // An object already claimed by a chain is skipped. This stops the same chain from being
        // built again when each of its members is tried in turn.
        if (thisObj.intDates[0] == 1) { return false; }

        #region 从1号港口开始查找
        if (linkNo == 0)
        {
            // With linkNo 0, port 1 is tried as the first end. If it does not qualify, the else
            // branch tries port 2 instead.
            bool isDaoGuan1Set = false;

            linkTo1 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "上层容积");
            linkBy1 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "上层容积");
            // No link in either direction means port 1 is open, so this object is end one with no
            // neighbour recorded.
            if (linkTo1 == null && linkBy1 == null)
            {
                //设置logic道馆对象
                if (newLogicDaoGuan == null) { newLogicDaoGuan = new ChemCommon.LogicDaoGuan(); }
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1 = thisObj;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1LinkNO = 1;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj1 = null;
                thisObj.intDates[0] = 1;
                isDaoGuan1Set = true;
            }
            else if (linkTo1 != null && linkBy1 == null)
            {
                labObj1 = Lab3D.FindLabObjectByGuid(linkTo1.guid);
                // A neighbour whose name does not start with "L" ends the chain here. It is stored
                // as labObj1 through an `as` cast, so it becomes null if it is not a
                // LabObjectChem.
                if (!labObj1.name.StartsWith("L"))
                {
                    //设置logic道馆对象
                    if (newLogicDaoGuan == null) { newLogicDaoGuan = new ChemCommon.LogicDaoGuan(); }
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1 = thisObj;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1LinkNO = 1;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj1 = labObj1 as LabObjectChem;
                    thisObj.intDates[0] = 1;
                    isDaoGuan1Set = true;
                }
            }

            // Once end one is fixed at port 1, the other end is searched through port 2.
            if (isDaoGuan1Set)
            {
                // Example: port 2 is unlinked, so thisObj is both ends (daoGuan1LinkNO 1,
                // daoGuan2LinkNO 2) and the chain is added at once.
                linkTo2 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "Hack设备挂接下层容积");
                linkBy2 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "Hack设备挂接下层容积");
                if (linkTo2 == null && linkBy2 == null)
                {
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 2;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = null;
                    //添加logic道馆对象
                    ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
                }

                // An outgoing link to an "L" object continues the walk into that object. Any other
                // target is the far neighbour, recorded as labObj2.
                if (linkTo2 != null && linkBy2 == null)
                {
                    labObj2 = Lab3D.FindLabObjectByGuid(linkTo2.guid);
                    if (labObj2.name.StartsWith("L"))
                    {
                        // The recursion's result is returned unchanged, so true reaches the top
                        // only when some deeper call added the chain.
                        if (linkTo2.linkNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 2); }
                        if (linkTo2.linkNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 1); }
                        // This is reached only when the link name starts with neither port name.
                        // The method then falls through to return false.
                        Debug.LogError("失真信息！来自 判断物体道馆宠物 ！");
                    }
                    else
                    {
                        if (newLogicDaoGuan == null) { Debug.LogError("失真信息！来自 判断物体道馆宠物 -> 目标物体 为苯基接基物体 ！"); }
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 2;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = labObj2 as LabObjectChem;
                        //添加logic道馆对象
                        ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
                    }
                }
                else if (linkBy2 != null)
                {
                    labObj2 = Lab3D.FindLabObjectByGuid(linkBy2.linkByGuid);
                    if (linkBy2.linkByNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 2); }
                    if (linkBy2.linkByNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 1); }
                }
            }
            else
            {
                // Port 1 did not qualify as an end, so port 2 is tried as end one. A fresh
                // LogicDaoGuan is always created here, and an error is logged first if one was
                // passed in.
                bool isDaoGuan1SetByPort2 = false;

                linkTo2 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "Hack设备挂接下层容积");
                linkBy2 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "Hack设备挂接下层容积");
                if (linkTo2 == null && linkBy2 == null)
                {
                    //设置logic道馆对象
                    if (newLogicDaoGuan != null) { Debug.LogError("失真信息！来自 判断物体道馆宠物 ！"); }
                    newLogicDaoGuan = new ChemCommon.LogicDaoGuan();
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1 = thisObj;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1LinkNO = 2;
                    ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj1 = null;
                    // The flag is set only when an end is found. If neither port qualifies,
                    // thisObj stays unmarked and the call returns false at the bottom.
                    thisObj.intDates[0] = 1;
                    isDaoGuan1SetByPort2 = true;
                }
                else if (linkTo2 != null && linkBy2 == null)
                {
                    labObj2 = Lab3D.FindLabObjectByGuid(linkTo2.guid);
                    if (!labObj2.name.StartsWith("L"))
                    {
                        //设置logic道馆对象
                        if (newLogicDaoGuan != null) { Debug.LogError("失真信息！来自 判断物体道馆宠物 ！"); }
                        newLogicDaoGuan = new ChemCommon.LogicDaoGuan();
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1 = thisObj;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan1LinkNO = 2;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj1 = labObj2 as LabObjectChem;
                        thisObj.intDates[0] = 1;
                        isDaoGuan1SetByPort2 = true;
                    }
                }

                // This mirrors the port-1 case with the ports swapped: end one is port 2
                // (daoGuan1LinkNO 2), and the far side is searched through port 1.
                if (isDaoGuan1SetByPort2)
                {
                    linkTo1 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "上层容积");
                    linkBy1 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "上层容积");
                    if (linkTo1 == null && linkBy1 == null)
                    {
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 1;
                        ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = null;
                        //添加logic道馆对象
                        ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
                    }

                    if (linkTo1 != null && linkBy1 == null)
                    {
                        labObj1 = Lab3D.FindLabObjectByGuid(linkTo1.guid);
                        if (labObj1.name.StartsWith("L"))
                        {
                            if (linkTo1.linkNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 2); }
                            if (linkTo1.linkNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 1); }
                            Debug.LogError("失真信息！来自 判断物体道馆宠物 ！");
                        }
                        else
                        {
                            // This logs when there is no chain object, then assigns to it anyway.
                            if (newLogicDaoGuan == null) { Debug.LogError("失真信息！来自 判断物体道馆宠物 ！"); }
                            ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                            ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 1;
                            ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = labObj1 as LabObjectChem;
                            //添加logic道馆对象
                            ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
                        }
                    }
                    else if (linkBy1 != null)
                    {
                        labObj1 = Lab3D.FindLabObjectByGuid(linkBy1.linkByGuid);
                        if (linkBy1.linkByNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 2); }
                        if (linkBy1.linkByNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 1); }
                    }
                }
            }
        }
        #endregion

        #region 从1号港口进入，查找另一端
        // Continuing a walk whose last link pointed at this object's port 2 side, so port 1 is
        // examined for the far end.
        if (linkNo == 1)
        {
            // thisObj is marked as soon as it is entered, so later top-level calls skip it even if
            // the walk fails further on.
            thisObj.intDates[0] = 1;
            linkTo1 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "上层容积");
            linkBy1 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "上层容积");
            // Example: neighbour X is reached with linkNo 1 and its port 1 is open, so X becomes
            // daoGuan2 with daoGuan2LinkNO 1 and labObj2 null.
            if (linkTo1 == null && linkBy1 == null)
            {
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 1;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = null;
                //添加logic道馆对象
                ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
            }

            if (linkTo1 != null && linkBy1 == null)
            {
                labObj1 = Lab3D.FindLabObjectByGuid(linkTo1.guid);
                if (labObj1.name.StartsWith("L"))
                {
                    if (linkTo1.linkNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 2); }
                    if (linkTo1.linkNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 1); }
                    // Unlike the linkNo 0 path, an unrecognised link name returns false
                    // immediately.
                    Debug.LogError("失真信息！来自 判断物体道馆宠物 ！"); return false;
                }
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 1;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = labObj1 as LabObjectChem;
                //添加logic道馆对象
                ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
            }

            if (linkBy1 != null)
            {
                labObj1 = Lab3D.FindLabObjectByGuid(linkBy1.linkByGuid);
                if (linkBy1.linkByNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 2); }
                if (linkBy1.linkByNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj1, newLogicDaoGuan, 1); }
            }
            // This is reached when an incoming link's name matches neither port prefix.
            return false;
        }
        #endregion

        #region 从2号港口进入，查找另一端
        // This mirrors the linkNo 1 block with port 2 ("Hack设备挂接下层容积") as the port examined.
        if (linkNo == 2)
        {
            thisObj.intDates[0] = 1;
            linkTo2 = Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(thisObj, "Hack设备挂接下层容积");
            linkBy2 = Lab3D.FindLinkedByByLinkNameSW(thisObj, "Hack设备挂接下层容积");
            if (linkTo2 == null && linkBy2 == null)
            {
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 2;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = null;
                //添加logic道馆对象
                ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
            }

            if (linkTo2 != null && linkBy2 == null)
            {
                labObj2 = Lab3D.FindLabObjectByGuid(linkTo2.guid);
                // An "L" neighbour means the chain goes on past this object rather than ending
                // here.
                if (labObj2.name.StartsWith("L"))
                {
                    if (linkTo2.linkNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 2); }
                    if (linkTo2.linkNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 1); }
                    Debug.LogError("失真信息！来自 判断物体道馆宠物 ！"); return false;
                }
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2 = thisObj;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).daoGuan2LinkNO = 2;
                ((ChemCommon.LogicDaoGuan)newLogicDaoGuan).labObj2 = labObj2 as LabObjectChem;
                //添加logic道馆对象
                ChemCommon.logicDaoGuans.Add(((ChemCommon.LogicDaoGuan)newLogicDaoGuan)); return true;
            }

            if (linkBy2 != null)
            {
                // The neighbour is looked up by the linking object's guid, because the link is
                // stored on that object.
                labObj2 = Lab3D.FindLabObjectByGuid(linkBy2.linkByGuid);
                if (linkBy2.linkByNameSW.StartsWith("上层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 2); }
                if (linkBy2.linkByNameSW.StartsWith("Hack设备挂接下层容积")) { return CreatLogicDaoGuan(labObj2, newLogicDaoGuan, 1); }
            }
        }
        #endregion

        // This is reached when linkNo 0 found no end on either port, when linkNo 2 hit an incoming
        // link with an unmatched name, or when linkNo is outside 0–2.
        return false;
    }

    #endregion
}
