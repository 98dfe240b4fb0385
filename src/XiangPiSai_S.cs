/*
 * Registers a draggable lab block with the shared Lab3D scene and keeps its physics, limits and
 * link data in step each frame. Awake works out the block kind from the spawned object's name,
 * renames it with a shared counter, and fills a LabObject with its start pose, rigidbody flags,
 * position and rotation limits and one outgoing link. It then adds that record to Lab3D.labObjs.
 * Start applies the stored pose and rigidbody flags. Update handles tilt, dragging, shadows and
 * links in a fixed order, calling the Lab3D helpers between the local link updates.
 */
using System;
using UnityEngine;

public class XiangPiSai_S : MonoBehaviour
{
    GameObject gmeObjMain;
    /// <summary>
    /// Child found by the "Cube" name prefix; Update switches shadow casting on its Renderer.
    /// </summary>
    GameObject gmeBody;
    /// <summary>
    /// Spawn-name prefix matched in Awake; it picks the prefab name, the lower position limit and
    /// the link type.
    /// </summary>
    string mlType;
    LabObject labObj;

    void Awake()
    {
        gmeObjMain = this.gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "Cube");
        // Each branch renames the object to a kind prefix plus the next Lab3D.ObjNameNO, then
        // increments the counter. For example, "mbBlockA_prefab(Clone)" with the counter at 7
        // becomes "BlockA_7" and leaves the counter at 8. An unmatched name logs an error and
        // leaves mlType null.
        if (gameObject.name.StartsWith("mbBlockA_prefab"))
        {
            mlType = "mbBlockA_prefab";
            gameObject.name = "BlockA_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("mbBlockB_prefab"))
        {
            mlType = "mbBlockB_prefab";
            gameObject.name = "BlockB_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("mbBlockC_prefab"))
        {
            mlType = "mbBlockC_prefab";
            gameObject.name = "BlockC_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("mbBlockD_prefab"))
        {
            mlType = "mbBlockD_prefab";
            gameObject.name = "BlockD_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("mbXiangPiSai_prefab"))
        {
            mlType = "mbXiangPiSai_prefab";
            gameObject.name = "XiangPiSai_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("mbGrayPlank_prefab"))
        {
            mlType = "mbGrayPlank_prefab";
            gameObject.name = "GrayPlank_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("BoxLH"))
        {
            mlType = "BoxLH";
            gameObject.name = "BoxLH_" + Lab3D.ObjNameNO++;
        }
        else if (gameObject.name.StartsWith("BoxStackTC"))
        {
            mlType = "BoxStackTC";
            gameObject.name = "BoxStackTC_" + Lab3D.ObjNameNO++;
        }
        else
        {
            Debug.LogError("添加进来了其他test块");
        }
        labObj = new LabObject();
        labObj.gmeObj = gmeObjMain;
        // Read after the rename, so the record stores the numbered name and not the prefab name.
        labObj.name = gameObject.name;
        labObj.parentName = "";
        // Copies mlType into prefabName; a null mlType leaves prefabName unset and logs a second
        // error.
        if (mlType == "mbXiangPiSai_prefab")
        {
            labObj.prefabName = "mbXiangPiSai_prefab";
        }
        else if (mlType == "mbGrayPlank_prefab")
        {
            labObj.prefabName = "mbGrayPlank_prefab";
        }
        else if (mlType == "mbBlockC_prefab")
        {
            labObj.prefabName = "mbBlockC_prefab";
        }
        else if (mlType == "mbBlockD_prefab")
        {
            labObj.prefabName = "mbBlockD_prefab";
        }
        else if (mlType == "mbBlockA_prefab")
        {
            labObj.prefabName = "mbBlockA_prefab";
        }
        else if (mlType == "mbBlockB_prefab")
        {
            labObj.prefabName = "mbBlockB_prefab";
        }
        else if (mlType == "BoxLH")
        {
            labObj.prefabName = "BoxLH";
        }
        else if (mlType == "BoxStackTC")
        {
            labObj.prefabName = "BoxStackTC";
        }
        else
        {
            Debug.LogError("添加进来了其他test块");
        }
        labObj.type = "XiangPiSai";
        // Starting pose captured here is what Start reapplies, so a pose changed between Awake and
        // Start is reset.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = true;
        labObj.isUseGravity = true;
        labObj.isKinematic = false;
        labObj.mass = 0.02f;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // Each kind gets its own vertical offset above desktopMin.y for the lower limit. X and Z
        // are inset 0.005 from the desktop edge. An unmatched kind keeps the default
        // limitMinPosition.
        if (mlType == "mbXiangPiSai_prefab" || mlType == "mbGrayPlank_prefab")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0192f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        if (mlType == "mbBlockC_prefab" || mlType == "mbBlockD_prefab")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01533f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        if (mlType == "mbBlockA_prefab" || mlType == "mbBlockB_prefab")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.01193f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        if (mlType == "BoxLH")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,  Lab3D.labScene.desktopMin.y + 0.0053f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        if (mlType == "BoxStackTC")
        {
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.0053f, Lab3D.labScene.desktopMin.z + 0.005f);
        }
        // Upper limit is inset 0.005 on X and Z, with no inset on Y.
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0.0f, Lab3D.labScene.desktopMax.z - 0.005f);
        // Rotation about X and Y is fixed, and Z is unlimited.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        // How this block attaches depends on its kind; an unmatched kind leaves linkType at its
        // default.
        if (mlType == "mbXiangPiSai_prefab" || mlType == "mbGrayPlank_prefab" || mlType == "BoxStackTC")
        {
            linkToProperty.linkType = "Rigidbody";
        }
        else if (mlType == "mbBlockC_prefab" || mlType == "mbBlockD_prefab")
        {
            linkToProperty.linkType = "Transform";
        }
        else if (mlType == "mbBlockA_prefab" || mlType == "mbBlockB_prefab" || mlType == "BoxLH")
        {
            linkToProperty.linkType = "Position";
        }

        linkToProperty.linkNameSW = "TCBack";
        linkToProperty.isStrong = true;
        linkToProperty.position = new Vector3(0, 0, 0);
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0;
        linkToProperty.rangeMin.y = 0;
        linkToProperty.rangeMin.z = 0;
        labObj.linkToPropertys.Add(linkToProperty);
        // Registers the link under the same "TCBack" name set on linkNameSW above.
        Lab3D.AddTCBoxA(labObj, "TCBack");

        // Only after this call can other Lab3D code find this block's record.
        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        // Rotation is reset to identity first, so Rotate applies eulerAngles0 as an absolute
        // orientation and not on top of the prefab's own rotation.
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
        }
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update pass straight away, so the tilt, shadow and link logic takes effect
        // before the first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Below 0.04, the euler vector is passed to RotateTowards with a zero angle step. Its
        // direction stays the same and only its length moves toward 180 by up to 10. For example,
        // (0, 90, 0) becomes (0, 100, 0). The height is clamped back to 0.04 only while euler z is
        // under 179.
        if (gameObject.transform.position.y < 0.04f)
        {
            Vector3 vec3tt = Vector3.RotateTowards(gameObject.transform.eulerAngles, new Vector3(0f, 0f, 180f), 0f, 10f);
            gameObject.transform.eulerAngles = vec3tt;
            if (gameObject.transform.eulerAngles.z < 179)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.04f, gameObject.transform.position.z);
            }
        }
        else
        {
            // Same zero-angle call toward the zero vector, so the euler vector's length shrinks by
            // up to 10 per frame. For example, (0, 30, 0) becomes (0, 20, 0).
            Vector3 vec3Angles = Vector3.RotateTowards(gameObject.transform.eulerAngles, new Vector3(0, 0, 0f), 0f, 10f);
            gameObject.transform.eulerAngles = vec3Angles;
        }

        // While the block is on the "LabAxis" layer and the mouse is down, gravity is switched off
        // and the body is put to sleep with zero velocity, so the drag is not fought by physics.
        if (gmeObjMain.layer == LayerMask.NameToLayer("LabAxis") && Lab3D.mouseState == MouseState.MouseDown)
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
            // When not dragging, the stored gravity and kinematic flags are restored and
            // horizontal velocity is cleared, leaving only vertical motion.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        // Shadows are on when the global flag is set or the block is on the "LabAxis" layer, and
        // off otherwise.
        if (Lab3D.isAlwaysShowShadow)
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer == LayerMask.NameToLayer("LabAxis"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Link positions are refreshed before Lab3D.UpdateLinkTos reads them. After position and
        // velocity are fixed, they are refreshed again so the stored values match the final
        // transform.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    public void UpdateLinkByPropertys()
    {
    }

    /// <summary>
    /// Writes the current position into the first two link entries, so linkToPropertys must hold at
    /// least two entries when this runs.
    /// </summary>
    public void UpdateLinkToPropertys()
    {
        labObj.linkToPropertys[0].position = gameObject.transform.position;
        labObj.linkToPropertys[1].position = gameObject.transform.position;
    }
    public void UpdateTransFormForLink()
    {
        // Link-driven moves are skipped while the block is being dragged.
        if ((gmeObjMain.layer == LayerMask.NameToLayer("LabAxis") )     
            && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lTo in labObj.linkedTos)
        {
            // Links that are not "Rigidbody" make the body kinematic and snap it to the linked
            // position plus the stored offset. If there are several such links, the last one wins.
            if (lTo.linkType != "Rigidbody")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lTo.linkByProperty.position + lTo.relativePosition;
                continue;
            }
            // Rigidbody links are applied only while the block is on "LabAxis" or has exactly one
            // incoming link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("LabAxis") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if (Lab3D.FindLabObjectByGuid(lTo.guid) != null)
            {
                // Only z is copied from the linked object, so the block follows it along that axis
                // and keeps its own x and y.
                GameObject gmeObjTC = Lab3D.FindLabObjectByGuid(lTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjTC.transform.position.z);
            }
        }

    }

}
