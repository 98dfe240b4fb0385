/*
 * Registers a scene object as a lab item and keeps it in place each frame. Awake reads the
 * GameObject name prefix to pick a variant, renames the object using the shared Lab3D.ObjNameNO
 * counter, and builds a LabObject with its prefab name, physics flags, position limits and one
 * link-to property, then adds it to Lab3D.labObjs. Start reapplies the stored pose and rigidbody
 * flags, clamps the object, and runs one Update pass. Update adjusts tilt near the floor, pauses
 * or resumes physics, sets body shadow casting, and then runs a fixed sequence of link refresh,
 * link following and clamping.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;
using DG.Tweening;
using System;

public class _XiKouPingGai_S : MonoBehaviour
{
    /// <summary>
    /// The GameObject this component sits on; cached in Awake and used by every later method.
    /// </summary>
    private GameObject gmeObjMain;
    /// <summary>
    /// Child whose name starts with "KX_PingGai_Body"; Update sets its Renderer's shadow mode every
    /// frame, so it needs a Renderer.
    /// </summary>
    private GameObject gmeBody;
    /// <summary>
    /// Variant label set from the name prefix; it selects the prefab name, the lower y limit and
    /// the link type. It stays null when no prefix matches.
    /// </summary>
    private string mlType;
    private LabObject labObj;
    void Awake()
    {
        gmeObjMain = this.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "KX_PingGai_Body");
        // Prefixes are tested top to bottom and the first match wins. The new name takes the
        // current counter, which is then incremented: a counter of 7 gives "XiKouPingGai_L_7" and
        // leaves 8.
        if (gmeObjMain.name.StartsWith("KX_XiKouPingGai_L_"))
        {
            mlType = "侧墙";
            gmeObjMain.name = "XiKouPingGai_L_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("KX_XiKouPingGai_R_"))
        {
            mlType = "侧墙R";
            gmeObjMain.name = "XiKouPingGai_R_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("KX_XiKouPingGai_"))
        {
            mlType = "墙面";
            gmeObjMain.name = "XiKouPingGai_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("KX_XiKouPingGai_D_"))
        {
            mlType = "地面";
            gmeObjMain.name = "XiKouPingGai_D_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("KX_XiKouPingGai5_"))
        {
            mlType = "类型5";
            gmeObjMain.name = "XiKouPingGai5_" + Lab3D.ObjNameNO++;
        }
        else if (gmeObjMain.name.StartsWith("KX_XiKouPingGai6_"))
        {
            mlType = "类型6";
            gmeObjMain.name = "XiKouPingGai6_" + Lab3D.ObjNameNO++;
        }
        else
        {
            Debug.LogError("名字错误无法加载XiKouPingGai");
        }
        // When mlType is null, none of the variant branches below run, so prefabName,
        // limitMinPosition and linkType keep their defaults.
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        if (mlType == "类型5")
        {
            labObj.prefabName = "XiKouPingGai5";
        }
        else if (mlType == "类型6")
        {
            labObj.prefabName = "XiKouPingGai6";
        }
        else if (mlType == "墙面")
        {
            labObj.prefabName = "XiKouPingGai";
        }
        else if (mlType == "地面")
        {
            labObj.prefabName = "XiKouPingGai_D";
        }
        else if (mlType == "侧墙")
        {
            labObj.prefabName = "XiKouPingGai_L";
        }
        else if (mlType == "侧墙R")
        {
            labObj.prefabName = "XiKouPingGai_R";
        }
        else
        {
            Debug.LogError("名字错误无法加载XiKouPingGai");
        }
        labObj.type = "戏剧屏蔽";
        // The starting pose is captured here so that Start can reapply it.
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.mass = 0.02f;
        // Each position axis is confined to an interval: the desk bounds, inset by 0.005 on x and
        // z.
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        if (mlType == "类型5" || mlType == "类型6")
        {
            // The lower y bound sits above desktopMin.y by a variant-specific offset (0.0192,
            // 0.01533 or 0.01193). The upper y bound is desktopMax.y with no inset.
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0192f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        else if (mlType == "墙面" || mlType == "地面")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01533f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        else if (mlType == "侧墙" || mlType == "侧墙R")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01193f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0f, Lab3D.labScene.desktopMax.z - 0.005f);
        // Rotation about x and y is fixed at the zero angles given in limitMinEulerAngles.
        // Rotation about z is not limited.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // The only link-to property added here. UpdateLinkToPropertys overwrites its position with
        // the object's world position every frame.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        if (mlType == "类型5" || mlType == "类型6")
        {
            linkToProperty.linkType = "PingGaiLink_A";
        }
        else if (mlType == "墙面" || mlType == "地面")
        {
            linkToProperty.linkType = "PingGaiLink_B";
        }
        else if (mlType == "侧墙" || mlType == "侧墙R")
        {
            linkToProperty.linkType = "PingGaiLink_C";
        }
        linkToProperty.linkNameSW = "地名海报";
        linkToProperty.isStrong = true;
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);
        Lab3D.AddTCBoxA(labObj, "地名海报");
        Lab3D.labObjs.Add(labObj);
    }
    void Start()
    {
        // The rotation is reset to identity before Rotate(eulerAngles0), so the stored angles are
        // applied absolutely and not added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        // The object is clamped first, and then one Update pass runs so that link and physics
        // state are settled before the first frame.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Update();
    }

    void Update()
    {
        // Below y 0.05 the Euler-angle vector is moved toward (0,0,180); otherwise it is moved
        // toward zero. If z is still under 179 afterwards, y is pinned to 0.04.
        if (base.gameObject.transform.position.y < 0.05f)
        {
            Vector3 newEuler = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0, 0, 180), 0, 10);
            base.gameObject.transform.eulerAngles = newEuler;
            if (base.gameObject.transform.eulerAngles.z < 179)
            {
                base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, 0.04f, base.gameObject.transform.position.z);
            }
        }
        else
        {
            Vector3 newEuler = Vector3.RotateTowards(base.gameObject.transform.eulerAngles, new Vector3(0, 0, 0), 0, 10);
            base.gameObject.transform.eulerAngles = newEuler;
        }
        // While the object is on layer "Desk1" and the mouse is down, physics is paused: gravity
        // is off, the body sleeps and its velocity is zeroed. Otherwise the stored flags are
        // restored and only the vertical velocity is kept.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Desk1") && Lab3D.mouseState == MouseState.MouseDown)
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

        // The global flag forces shadows on. Without it, shadows are on only while the object is
        // on the "Desk1" layer.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            if (gmeObjMain.layer == LayerMask.NameToLayer("Desk1"))
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        // The links are refreshed, Lab3D.UpdateLinkTos resolves them, and the object follows its
        // links before it is clamped. The second refresh makes the link properties carry the
        // clamped position.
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
    /// Empty method; Start and Update call it alongside UpdateLinkToPropertys.
    /// </summary>
    public void UpdateLinkByPropertys()
    {
    }
    /// <summary>
    /// Copies the current world position into the first two link-to entries, so objects linked to
    /// this one read where it is.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = base.gameObject.transform.position;
        labObj.linkToPropertys[1].position = base.gameObject.transform.position;
    }
    /// <summary>
    /// 根据联动物体位置刷新自己的position
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // Following is skipped while the object is on "Desk1" and the mouse is down, so it is not
        // pulled back by its links.
        if (gmeObjMain.layer == LayerMask.NameToLayer("Desk1"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown) return;
        }
        foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
        {
            // For a RUN_LINKTO link, only z is copied from the other object, and only on "Desk1"
            // or when it is the sole link. Any other link type makes the body kinematic and places
            // it at the linker's property position plus relativePosition: (1,0,2) + (0,0.1,0)
            // gives (1,0.1,2). When there are several such links, the last one in the list wins.
            if (linkTo.linkType == Lab3D.RUN_LINKTO)
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("Desk1") || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeObjOther = Lab3D.FindLabObjectByGuid(linkTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjOther.transform.position.z);
                }
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
            }
        }
    }


}
