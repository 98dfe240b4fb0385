/*
 * Drives a lab object in a Unity scene. Awake builds a LabObjectChem, finds the child meshes, sets
 * the desk movement limits and adds the object to the shared Lab3D.labObjs list. Start sets up the
 * container step tables and the maximum volume, then places the transform. Each frame, Update
 * shows a droplet mesh once there is liquid and blends its color when certain reagent codes are
 * present. It also suspends or restores the Rigidbody while the object is pressed with the mouse,
 * redraws the contents and runs the link, position and velocity passes twice around the move.
 */
using DG.Tweening;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;



public class chm_gao_119_BoLiPian : MonoBehaviour
{
    GameObject gmeObjMain;
    LabObjectChem labObj;
    GameObject gmeLiquidMesh;
    Material materialLiquid;
    /// <summary>
    /// Droplet mesh, found by the child-name prefix "Wendingliuti". It stays hidden until the
    /// container holds liquid.
    /// </summary>
    GameObject gmeShuiDi;
    Material materialShuiDi;
    GameObject gmeGasMesh;
    GameObject gmeSolidMesh;
    GameObject gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes for the suffixes 0 to 9. They are passed by ref to DrawAll every frame.
    /// </summary>
    GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// Counts seconds only while one of the recognized reagent combinations is present, and drives
    /// the color blend.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// Taken from the liquid color on each frame where "#1" is absent, so a blend starts from the
    /// last plain liquid color.
    /// </summary>
    Color startColor;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake() {
        gmeObjMain = gameObject;
        labObj = new LabObjectChem();
        // The post-increment uses the current counter and then advances it, so showName's
        // ObjNameNO - 1 gets the same number. For example, a counter of 5 gives a name ending in
        // 5, the counter becomes 6, and showName is "BoLiPian5".
        gmeObjMain.name = "chm_gao-119_boliping" + Lab3D.ObjNameNO++;
        labObj.name = gmeObjMain.name;
        labObj.showName = "BoLiPian" + (Lab3D.ObjNameNO - 1);
        labObj.gmeObj = gmeObjMain;

        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "Liquid");
        materialLiquid = gmeLiquidMesh.GetComponent<MeshRenderer>().material;
        gmeShuiDi = Lab3D.GetChildGameObjectStartsWith(gameObject, "Wendingliuti");
        materialShuiDi = gmeShuiDi.GetComponent<MeshRenderer>().material;
        gmeShuiDi.SetActive(false);
        gmeGasMesh= Lab3D.GetChildGameObjectStartsWith(gameObject, "GasMesh");
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh");
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh_FenMo");
        // Looks up the children "SolidMesh_KeLi0" through "SolidMesh_KeLi9" by prefix.
        for (int i = 0; i < 10; i++)
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith(gameObject, "SolidMesh_KeLi"+i);
        }

        labObj.parentName = "";

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL; 
        // The lower Y limit is 0.003 above the desk minimum, which holds the object just above the
        // desk surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y-0f, Lab3D.labScene.desktopMax.z);
        labObj.isSeparateXZ = true;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.isKinematic = false;
        labObj.isUseGravity = true;
        // With isRigidbody false, Start skips copying the gravity and kinematic flags. Update
        // still changes any Rigidbody it finds.
        labObj.isRigidbody = false;
        labObj.isCastShadows = true;
        // The scene-placed transform is stored here and reapplied in Start.
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // A multiplier of 1 leaves every step value below unchanged.
        int scale = 1;

        // Three rows of two values each are filled in before CreatInitMesh is called.
        labObj.labRongQi.HRCount = 3;
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount, 2];
        labObj.labRongQi.HRStep[0, 0] = 0.002f * scale;
        labObj.labRongQi.HRStep[0, 1] = 0.01f * scale;
        labObj.labRongQi.HRStep[1, 0] = 0.0021f * scale;
        labObj.labRongQi.HRStep[1, 1] = 0.015f * scale;
        labObj.labRongQi.HRStep[2, 0] = 0.0022f * scale;
        labObj.labRongQi.HRStep[2, 1] = 0.04f * scale;

        labObj.labRongQi.CreatInitMesh(true, true, true);

        labObj.labRongQi.HVCount = 2;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount, 2];
        labObj.labRongQi.HVStep[0, 0] = 0.002f;
        labObj.labRongQi.HVStep[0, 1] = 0f;
        labObj.labRongQi.HVStep[1, 0] = 0.0022f;
        labObj.labRongQi.HVStep[1, 1] = 2f;

        // The maximum volume is the last HVStep second-column value times 1e-6: 2 × 0.000001 =
        // 0.000002.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 0.000001f;

        LabRongQi.initGasDX(labObj.chemContainer);

        gmeObjMain.transform.position = labObj.position0;
        // Resetting to identity before rotating makes the final rotation exactly eulerAngles0,
        // whatever the prior rotation was.
        gmeObjMain.transform.rotation = Quaternion.identity;
        gmeObjMain.transform.Rotate(labObj.eulerAngles0);
        gmeObjMain.transform.localScale = labObj.scale0;

        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // The droplet appears once liquidV is positive. Nothing in this class hides it again.
        if (labObj.labRongQi.liquidV > 0)
        {
            if (!gmeShuiDi.activeSelf)
            {
                gmeShuiDi.SetActive(true);
            }

            // "#1" gates the color effects. Without it, the droplet simply mirrors the liquid
            // color.
            if (labObj.chemContainer.GetYPIndex("#1") != -1)
            {
                // The branches are checked in order, so only the first matching combination
                // blends.
                if (labObj.chemContainer.GetYPIndex("S04") != -1 && labObj.chemContainer.GetYPIndex("KS5") != -1)
                {
                    timer += Time.deltaTime;
                    // Color.Lerp clamps t to [0,1]. The color therefore holds at startColor for 3
                    // seconds and reaches the target at 6; at a timer of 4.5, t is 0.5.
                    materialShuiDi.color = Color.Lerp(startColor, new Color(0.1176471f, 0.1176471f, 0.2745098f, 0.9803922f), (timer - 3) / 3f);
                }
                else if (labObj.chemContainer.GetYPIndex("KS6") != -1 && labObj.chemContainer.GetYPIndex("chm_yao-114c") != -1)
                {
                    timer += Time.deltaTime;
                    materialShuiDi.color = Color.Lerp(startColor, new Color(0.7215686f, 0.7764706f, 0.8f, 0.19607843f), (timer - 3) / 3f);
                }
                else if (labObj.chemContainer.GetYPIndex("chm_yao-114g") != -1 && labObj.chemContainer.GetYPIndex("chm_yao-114k") != -1)
                {
                    timer += Time.deltaTime;
                    // This branch has no delay: t = timer / 5, so the full color arrives at 5
                    // seconds.
                    materialShuiDi.color = Color.Lerp(startColor, new Color(0.36078432f, 0.03137255f, 0.03137255f, 0.98039216f), timer / 5f);
                }
                else if (labObj.chemContainer.GetYPIndex("chm_yao-114n") != -1)
                {
                    timer += Time.deltaTime;
                    materialShuiDi.color = Color.Lerp(startColor, new Color(1f, 0.41568628f, 0.13333334f, 0.9019608f), (timer - 3) / 3f);
                }
            }
            else
            {
                materialShuiDi.color = materialLiquid.color;
                startColor = materialLiquid.color;
            }

            // The base scale grows 0.001 on every axis per unit of liquidV / 0.05 − 1. For
            // example, liquidV 0.1 gives (0.011, 0.011, 0.009), and liquidV 0.05 gives the base
            // scale.
            gmeShuiDi.transform.localScale = new Vector3(0.01f, 0.01f, 0.008f) + Vector3.one * 0.001f * ((labObj.labRongQi.liquidV / 0.05f) - 1);
        }

        // While pressed on the "RongQi" layer, physics is suspended and all velocity is zeroed.
        if (gmeObjMain.layer == LayerMask.NameToLayer("RongQi") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise the body is woken and gravity restored, and only the vertical velocity is
            // kept, which clears horizontal drift.
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // After drawing, links are synced, the object moves to its links and is clamped. The links
        // are then synced again so they carry the clamped position.
        labObj.labRongQi.DrawAll(labObj, ref gmeLiquidMesh,  ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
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
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            // Every link-to property gets this object's world position, so linked objects can
            // follow it.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        //移动
        if (gmeObjMain.layer == LayerMask.NameToLayer("RongQi"))
        {
            // Link-driven moves are skipped while the object is held with the mouse.
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "RongQi")
            {
                // For a non-"RongQi" link, the object snaps to the linked position plus the stored
                // offset. When several such links exist, the last one processed sets the position.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                continue;
            }

            // A "RongQi" link applies only when this object is on the "RongQi" layer or has
            // exactly one link.
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("RongQi") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
            {
                GameObject p = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                // Only Z is taken from the linked object; X and Y stay unchanged.
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, p.transform.position.z);
            }
        }
    }
}
