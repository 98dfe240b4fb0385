/*
 * Sets up one lab object in Awake by filling a LabObjectChem with its start transform, desktop
 * position limits, link rules and a one-entry menu, and then registers it in Lab3D.labObjs. Start
 * applies those stored values to the transform and clamps position and velocity through Lab3D.
 * Each Update runs a fixed sequence of steps. It rescales the object and its gmeShapeH child by
 * the name of what it is linked to, switches rigidbody and shadow state from the lwsed layer and
 * the mouse state, and moves the object to follow its links. intDates[0] is the shared rotation
 * value: links write it, and the rotation limit reads it.
 */
using System;
using System.Runtime.CompilerServices;


using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class _ShiGuanSaiAndJianZuiDaoGuan_S : MonoBehaviour
{

    /// <summary>
    /// Child found by the Sys.gmeShape name prefix; its MeshRenderer is the one whose shadow mode
    /// Update switches.
    /// </summary>
    GameObject gmeShape;
    /// <summary>
    /// Child found by the Sys.gmeShapeH prefix; Update resets its local scale whenever a matching
    /// link is found.
    /// </summary>
    GameObject gmeShapeH;
    MeshRenderer meshRenderShapeXiangPiSai;
    LabObjectChem labObj;
    float shapeHZ;


    void Awake()
    {
        // The child must be found before its MeshRenderer is read on the next line.
        gmeShape = Lab3D.GetChildGameObjectStartsWith(gameObject, Sys.gmeShape);
        meshRenderShapeXiangPiSai = gmeShape.GetComponent<MeshRenderer>();
        // The counter is post-incremented, so each instance gets the next number: with ObjNameNO
        // at 5 the name is nameBase + "5" and the counter becomes 6. labObj.name copies this, so
        // the rename must come first.
        gameObject.name = Lab3D.instance.nameBase + Lab3D.ObjNameNO++;
        gmeShapeH = Lab3D.GetChildGameObjectStartsWith(gameObject, Sys.gmeShapeH);
        //…………………………………………………………………………初始值
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.prefabName = Sys.ShiGuanSaiAndJianZuiDaoGuan;
        labObj.parentName = "";
        labObj.type = Sys.ks;
        // Snapshot of the placed transform, which Start writes back onto the object.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType = 2;
        labObj.limitPYType = 2;
        labObj.limitPZType = 2;
        // Keeps the object 0.04 inside the desktop edges on x and z and 0.01 above its floor. For
        // example, a desktopMin.x of -0.5 gives a minimum x of -0.46.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f,
                   Lab3D.labScene.desktopMin.y + 0.01f,
                   Lab3D.labScene.desktopMin.z + 0.04f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.04f,
                   Lab3D.labScene.desktopMax.y,
                   Lab3D.labScene.desktopMax.z - 0.04f);
        labObj.limitEXType = 0;
        labObj.limitEYType = 1;
        labObj.limitEZType = 0;
        // Starts at zero, but Start and every Update overwrite it with intDates[0] on the z axis.
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        //………………………………………………………………………………link限制的Property
        Lab3D.LinkByProperty lbProperty;
        // Accepts at most one link, within ±0.01 on x and y but only ±0.0001 on z.
        lbProperty = new Lab3D.LinkByProperty();
        lbProperty.linkType = Sys.lwEx;
        lbProperty.linkNameSW = "null";
        lbProperty.maxLinkCount = 1;
        lbProperty.rangeMax = new Vector3(0.01f, 0.01f, 0.0001f);
        lbProperty.rangeMin = new Vector3(-0.01f, -0.01f, -0.0001f);
        labObj.linkByPropertys.Add(lbProperty);
        //…………………………………………………………………………添加LinkTo限制Property
        Lab3D.LinkToProperty lbToProperty = new Lab3D.LinkToProperty();
        lbToProperty.linkType = Sys.nullCN;
        lbToProperty.linkNameSW = Sys.ks;
        lbToProperty.position = gameObject.transform.position;
        lbToProperty.xRevType = 1;
        lbToProperty.yRevType = 1;
        lbToProperty.zRevType = 1;
        lbToProperty.rangeMin = new Vector3(0, 0, 0);
        lbToProperty.isStrong = true;
        labObj.linkToPropertys.Add(lbToProperty);

        Lab3D.AddTCBoxA(labObj, Sys.ks);
        // Creates intDates[0], which Start, Update and UpdateTransFormForLink all index, so it
        // must exist before they run.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;
        // One menu entry with empty text and state -1.
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(10, 10, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.strMenu[0] = "";
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.iMenuState[0] = -1;
        // Registration puts the object in the list that Lab3D lookups such as FindLabObjectByGuid
        // search.
        Lab3D.labObjs.Add(labObj);

    }
    void Start()
    {
        // Cases 0 to 9 each run once and in order, so this is a straight sequence. The clamps and
        // link refreshes come after the transform is restored, so they act on the final start
        // pose.
        for (int i = 0; i < 10; i++)
        {
            switch (i)
            {
                case 0:
                    gameObject.transform.position = labObj.position0;

                    break;
                case 1:
                    // Resetting to identity first makes eulerAngles0 an absolute rotation instead
                    // of one added to the prefab's rotation.
                    transform.rotation = Quaternion.identity;
                    break;
                case 2:
                    transform.Rotate(labObj.eulerAngles0);
                    break;
                case 3:
                    transform.localScale = labObj.scale0;
                    break;
                case 4:
                    // Awake sets isRigidbody to false, so this branch is skipped unless something
                    // else sets it.
                    if (labObj.isRigidbody)
                    {
                        //如果是刚体的话
                        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;

                    }//rigidbody
                    break;
                case 5:
                    labObj.limitMinEulerAngles = new Vector3(0, 0, (float)labObj.intDates[0]);
                    break;
                case 6:
                    Lab3D.FixPosition(labObj);
                    break;
                case 7:
                    Lab3D.FixVelocity(labObj);
                    break;
                case 8:
                    UpdateLinkByPropertys();
                    break;
                case 9:
                    UpdateLinkToPropertys();
                    break;
            }//switch


        }//for i

    }//start

    void Update()
    {//Idle  update

        // Fourteen steps run in this order every frame. The link property refreshes run both
        // before and after the link move and clamps, so they hold the frame's final position.
        for (int i = 0; i < 14; i++)
        {//for i
            switch (i)
            {
                case 0:
                    labObj.limitMinEulerAngles = new Vector3(0, 0, (float)labObj.intDates[0]);
                    break;
                case 1:
                    // Runs once: after the object is first on the lwsed layer, limitEXType becomes
                    // 1 and the minimum y rises from +0.01 to +0.02 above the desktop floor.
                    // Nothing here lowers it again.
                    if (labObj.limitEXType == 0 && gameObject.layer == LayerMask.NameToLayer(Sys.lwsed))
                    {
                        labObj.limitEXType = 1;
                        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.04f,
                                   Lab3D.labScene.desktopMin.y + 0.02f,
                                   Lab3D.labScene.desktopMin.z + 0.04f);
                    }
                    break;
                case 2:
                    // Links whose guid no longer resolves are skipped. The first linked name that
                    // matches a prefix sets both scales, and its break leaves the for loop. If
                    // nothing matches, last frame's scales stay.
                    for (int j = 0; j < labObj.linkedTos.Count; j++)
                    {
                        if (Lab3D.FindLabObjectByGuid(labObj.linkedTos[j].guid) == null)
                        {
                            continue;
                        }
                        string linkedName = Lab3D.FindLabObjectByGuid(labObj.linkedTos[j].guid).name;
                        if (linkedName.StartsWith(Sys.ShengRuanJianCheng))
                        {
                            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            gmeShapeH.transform.localScale = new Vector3(5.0f, 5.0f, shapeHZ);
                            break;
                        }
                        if (linkedName.StartsWith(Sys.TJianRencAOBanHB))
                        {
                            // The child's x and y offset the root's x and z: 0.78 × 6.410256 ≈
                            // 5.0, the same as the 1 × 5 case.
                            transform.localScale = new Vector3(0.78f, 1, 0.78f);
                            gmeShapeH.transform.localScale = new Vector3(6.410256f, 6.410256f, shapeHZ);
                            break;
                        }
                        if (linkedName.StartsWith(Sys.BoliBaoHEFYGuan))
                        {
                            transform.localScale = new Vector3(0.72f, 1, 0.72f);
                            gmeShapeH.transform.localScale = new Vector3(6.944444f, 6.944444f, shapeHZ);
                            break;
                        }
                        if (linkedName.StartsWith(Sys.TMoRan))
                        {
                            transform.localScale = new Vector3(0.6f, 1, 0.6f);
                            gmeShapeH.transform.localScale = new Vector3(8.0f, 8.0f, shapeHZ);
                            break;
                        }
                    }
                    break;
                case 3:
                    // While on the lwsed layer with mouseState 1, the rigidbody is held still: no
                    // gravity, asleep and with zero velocity. Otherwise gravity comes back from
                    // isUseGravity and only vertical speed is kept, so a velocity of (0.3, -1,
                    // 0.2) becomes (0, -1, 0).
                    if (gameObject.layer == LayerMask.NameToLayer(Sys.lwsed) && Lab3D.mouseState == 1)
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
                    {//有刚体
                        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                        labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                        labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,
                            labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
                    }//有刚体
                    break;
                case 4:
                    // Shadows are cast only when the global flag is set or the object is on the
                    // lwsed layer.
                    if (Lab3D.isAlwaysShowShadow || gameObject.layer == LayerMask.NameToLayer(Sys.lwsed))
                    {
                        meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    }
                    else
                    {
                        meshRenderShapeXiangPiSai.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

                    }
                    break;
                case 5:
                    UpdateLinkByPropertys();
                    break;
                case 6:
                    UpdateLinkToPropertys();
                    break;
                case 7:
                    Lab3D.UpdateLinkTos(labObj);
                    break;
                case 8:
                    UpdateTransFormForLink();
                    break;
                case 9:
                    Lab3D.FixPosition(labObj);
                    break;
                case 10:
                    Lab3D.FixVelocity(labObj);
                    break;
                case 11:
                    UpdateLinkByPropertys();
                    break;
                case 12:
                    UpdateLinkToPropertys();
                    break;
                case 13:
                    // Receives the world position after all of this frame's moves and clamps.
                    labObj.labMenu.screen2DCenterPosition = gameObject.transform.position;
                    break;
            }
        }//for i

    }//IDle update

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
      
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {

        // Keeps every LinkToProperty at the object's current world position, so objects linking to
        // it see where it is now.
        foreach (Lab3D.LinkToProperty ablp in labObj.linkToPropertys)
        {
            ablp.position = labObj.gmeObj.transform.position;
        }


    }
    public void UpdateTransFormForLink()
    {

        // Leaves the transform alone while the object is on the lwsed layer and mouseState is 1.
        if (gameObject.layer == LayerMask.NameToLayer(Sys.lwsed))//不能运动
        {
            if (Lab3D.mouseState == 1)
            {
                return;
            }
        }
        GameObject linkGmeObject;
        foreach (Lab3D.LinkedTo alt in labObj.linkedTos)
        {
            // For a TTuoBansb link only the z coordinate follows the linked object. This happens
            // only when this object is on the lwsed layer or has exactly one link.
            if (alt.linkType == Sys.TTuoBansb)
            {
                if (labObj.gmeObj.layer != LayerMask.NameToLayer(Sys.lwsed) && labObj.linkedTos.Count != 1)
                {
                    continue;
                }
                if (Lab3D.FindLabObjectByGuid(alt.guid) == null)
                {
                    continue;
                }
                linkGmeObject = Lab3D.FindLabObjectByGuid(alt.guid).gmeObj;
                transform.position = new Vector3(transform.position.x, transform.position.y,
                   linkGmeObject.transform.position.z);
            }
            else
            {
                // Position comes from the link's anchor plus the stored offset. The loop does not
                // stop, so a later link overrides an earlier one.
                transform.position = alt.linkByProperty.position +
                          alt.relativePosition;
                // Copies the linked object's rotation value. The rotation is then rebuilt from
                // identity about z, so a value of 30 gives exactly 30 degrees, and the next
                // frame's rotation limit reads it too.
                labObj.intDates[0] = Lab3D.FindLabObjectByGuid(alt.guid).intDates[0];
                transform.rotation = Quaternion.identity;
                transform.Rotate(0, 0, (float)labObj.intDates[0]);
            }//linkType
        }//foreach
    }//update转换

}
