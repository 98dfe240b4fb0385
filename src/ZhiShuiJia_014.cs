/*
 * Registers this game object as a lab object in Start and then, every frame, keeps it attached to
 * whatever it is linked to. Start builds labObj with fixed rotation, a position range inset from
 * the desktop bounds, and two strong link points at its own position, then adds it to
 * Lab3D.labObjs. Update first copies a linked object's tip angle into the rotation limit when that
 * object's name matches a prefix. It then refreshes the link points, lets Lab3D adjust the links,
 * snaps the transform to the links, and clamps position and velocity. Update relies on labObj from
 * Start.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using DG.Tweening;
using vJiGl01UUJfXfNWas3;

public class ZhiShuiJia_014 : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObject labObj;
    /// <summary>
    /// Holds the game object of the last linked object whose name matched the prefix in Update.
    /// </summary>
    GameObject RuanDaoGuan=null;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // The main object is this instance's own game object, taken before the rename below.
        gmeObjMain = gameObject;
        gameObject.name = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84420) + Lab3D.ObjNameNO++;

        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.type = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84396);

        labObj.mass = 0.02f;
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;

        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Insets the range 0.04 in x and z and raises the floor by 0.013, so desktopMin (0,0,0)
        // gives a minimum of (0.04, 0.013, 0.04); the maximum keeps desktopMax.y.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f,
            Lab3D.labScene.desktopMin.y + 0.013f,
            Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f,
            Lab3D.labScene.desktopMax.y - 0,
            Lab3D.labScene.desktopMax.z - 0.04f);
        // This starting value is replaced in Update while a matching object is linked.
        labObj.limitMinEulerAngles = new Vector3(90, 180, 0);

        //连接导管
        {
            // Both link points differ only in linkType; their positions are taken here once and
            // kept current by UpdateLinkToPropertys.
            Lab3D.LinkToProperty p = new Lab3D.LinkToProperty();
            p.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042);
            p.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84396);
            p.position = gmeObjMain.transform.position;
            p.xRevType = Lab3D.RevType.DingDian;
            p.yRevType = Lab3D.RevType.DingDian;
            p.zRevType = Lab3D.RevType.DingDian;
            p.rangeMin.x = 0;
            p.rangeMin.y = 0;
            p.rangeMin.z = 0;

            p.isStrong = true;
            labObj.linkToPropertys.Add(p);

            p = new Lab3D.LinkToProperty();
            p.linkType = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84446);
            p.linkNameSW = DyyVDbaRvM1YfIq9il.KX0HrYNeb(84396);
            p.position = gmeObjMain.transform.position;
            p.xRevType = Lab3D.RevType.DingDian;
            p.yRevType = Lab3D.RevType.DingDian;
            p.zRevType = Lab3D.RevType.DingDian;
            p.rangeMin.x = 0;
            p.rangeMin.y = 0;
            p.rangeMin.z = 0;

            p.isStrong = true;
            labObj.linkToPropertys.Add(p);
        }

        Lab3D.AddTCBoxA(labObj, DyyVDbaRvM1YfIq9il.KX0HrYNeb(84396));
        Lab3D.labObjs.Add(labObj);
    }
       
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        for (int i = 0; i < labObj.linkedTos.Count; i++) //迭代连接
        {
            // Skips links whose guid no longer resolves to a lab object.
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid)==null) continue;
            if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).name.StartsWith(DyyVDbaRvM1YfIq9il.KX0HrYNeb(84336)))
            {
                RuanDaoGuan = Lab3D.FindLabObjectByGuid(labObj.linkedTos[i].guid).gmeObj;

                GameObject goTip = Lab3D.GetChildGameObjectStartsWith(RuanDaoGuan, DyyVDbaRvM1YfIq9il.KX0HrYNeb(33492));
                // Takes the tip's local z angle as the x limit, so a tip at z 30 gives (30, 270,
                // 90); if several links match, the last one wins.
                labObj.limitMinEulerAngles = new Vector3(goTip.transform.localEulerAngles.z, 270, 90);
            }
        }

        // Link points are refreshed before the link adjustment and again at the end, so they match
        // the position after this frame's moves.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        //根据连接类型进行调整
        Lab3D.UpdateLinkTos(labObj);

        // Snapping runs before FixPosition, so FixPosition works on the snapped position.
        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        //计算力并且调整 速度 
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkP in labObj.linkToPropertys)
        {
            // Without this, link points would stay at the position captured in Start.
            linkP.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // While this object is on that layer and the mouse is down, it is not moved to its links.
        if (gameObject.layer == LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkTO in labObj.linkedTos)
        {
            if (linkTO.linkType == DyyVDbaRvM1YfIq9il.KX0HrYNeb(2940))
            {
                // Links of this type are skipped unless the object is on that layer or this is its
                // only link.
                if (labObj.gmeObj.layer != LayerMask.NameToLayer(DyyVDbaRvM1YfIq9il.KX0HrYNeb(2812)) && labObj.linkedTos.Count != 1)
                {
                    continue;
                }

                if (Lab3D.FindLabObjectByGuid(linkTO.guid) == null)
                {
                    continue;
                }

                GameObject go = Lab3D.FindLabObjectByGuid(linkTO.guid).gmeObj;
                // Only z follows the linked object; x and y stay where they are.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, go.transform.position.z);
            }
            else
            {
                // The position becomes the linked point plus the stored offset, e.g. (1,0,0) +
                // (0,0.1,0) gives (1,0.1,0); with several links, the last one decides.
                labObj.gmeObj.transform.position = linkTO.linkByProperty.position + linkTO.relativePosition;
            }
        }
    }
}
