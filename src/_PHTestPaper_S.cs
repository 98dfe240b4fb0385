/*
 * Simulates a pH test paper in the 3D lab scene. Awake registers the paper with Lab3D as a
 * chemistry object pinned to the desktop, and Start sets up its tiny liquid container. Each frame,
 * Update trims the container's liquid, reads its pH and maps it onto a 16-colour scale. That
 * colour drives two dot materials: a top dot that fades in and shrinks on each new drop, and a
 * bottom stain that drifts toward the current colour. Update then settles the rigidbody and link
 * positions, writing link positions before and after clamping so linked objects see the final
 * transform.
 */
using DG.Tweening;
using UnityEngine;
using System.Runtime.CompilerServices;

public class _PHTestPaper_S : MonoBehaviour
{
    private LabObjectChem labObj;
    public GameObject gmeSurfaceTop, gmeSurfaceBottom;
    public GameObject gmeTestPaper;
    private Material dotMaterialTop, dotMaterialBottom;
    private float oldMouseX, oldMouseY;

    /// <summary>
    /// Reference colours for integer pH 0 through 15; Update interpolates between neighbouring
    /// entries.
    /// </summary>
    private Color[] colPHS = new Color[16];
    /// <summary>
    /// Bump-map scale of the top dot; 0 means the top dot is idle, and any positive value means it
    /// is still shrinking.
    /// </summary>
    private float baseScaleTop = 0;
    private float baseScaleBottom = 0;
    /// <summary>
    /// Alpha of each dot, raised from 0 toward 1 at one unit per second.
    /// </summary>
    private float col_aTop = 0, col_aBottom = 0;
    private Color colorTop = new Color(), colorBottom = new Color();

    /// <summary>
    /// Set on the first drop and never cleared, so after that the bottom stain keeps updating every
    /// frame.
    /// </summary>
    private bool isBottomEnabled = false;

    private float timeForJiShi = 0;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        colPHS[0] = new Color(176 / 255.0f, 84 / 255.0f, 90 / 255.0f, 255 / 255.0f);
        colPHS[1] = new Color(200f / 255, 95 / 255.0f, 102 / 255.0f, 255 / 255.0f);
        colPHS[2] = new Color(235f / 255, 93 / 255.0f, 70 / 255.0f, 255 / 255.0f);
        colPHS[3] = new Color(240f / 255, 135 / 255.0f, 92 / 255.0f, 255 / 255.0f);
        colPHS[4] = new Color(250 / 255.0f, 140 / 255.0f, 65 / 255.0f, 255 / 255.0f);
        colPHS[5] = new Color(242 / 255.0f, 183 / 255.0f, 95 / 255.0f, 255 / 255.0f);
        colPHS[6] = new Color(250 / 255.0f, 183 / 255.0f, 60 / 255.0f, 255 / 255.0f);
        colPHS[7] = new Color(182 / 255.0f, 176 / 255.0f, 83 / 255.0f, 255 / 255.0f);
        colPHS[8] = new Color(130 / 255.0f, 143 / 255.0f, 91 / 255.0f, 255 / 255.0f);
        colPHS[9] = new Color(92 / 255.0f, 128 / 255.0f, 115 / 255.0f, 255 / 255.0f);
        colPHS[10] = new Color(70 / 255.0f, 93 / 255.0f, 132 / 255.0f, 255 / 255.0f);
        colPHS[11] = new Color(86 / 255.0f, 80 / 255.0f, 140 / 255.0f, 255 / 255.0f);
        colPHS[12] = new Color(94 / 255.0f, 71 / 255.0f, 140 / 255.0f, 255 / 255.0f);
        colPHS[13] = new Color(92 / 255.0f, 56 / 255.0f, 128 / 255.0f, 255 / 255.0f);
        colPHS[14] = new Color(72 / 255.0f, 50 / 255.0f, 106 / 255.0f, 255 / 255.0f);
        colPHS[15] = new Color(56 / 255.0f, 39 / 255.0f, 83 / 255.0f, 255 / 255.0f);

        dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
        dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;

        // ObjNameNO is post-incremented here, so showName below uses ObjNameNO - 1 to get the same
        // number.
        gameObject.name = "测试纸-" + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;

        labObj.showName = "测试纸-" + (Lab3D.ObjNameNO - 1);

        labObj.parentName = "";

        labObj.prefabName = "Containers/uPHTestPaper_S";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        // The x and z limits sit 0.005 inside the desktop edges, while y may reach the desktop
        // bounds exactly.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);

        // X and y rotation are fixed at zero, and only z rotation is free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        Lab3D.LinkToProperty linkToProperty1 = new Lab3D.LinkToProperty();

        linkToProperty1.linkType = "固定在";
        linkToProperty1.linkNameSW = "桌面";

        linkToProperty1.position = new Vector3(0, 0, 0);

        linkToProperty1.yRevType = Lab3D.RevType.DingDian;

        linkToProperty1.rangeMin.y = 0;

        // This link property is kept at the paper's current position by UpdateLinkToPropertys.
        labObj.linkToPropertys.Add(linkToProperty1);

        Lab3D.AddTCBoxA(labObj, "桌面");

        // intDates[0] is a drop flag: when it reads 1, Update starts a new dot and resets it to 0.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;

        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30);
        labObj.labMenu.iCount = 4;
        labObj.labMenu.strMenu = new string[4];
        labObj.labMenu.iMenuState = new int[4];
        labObj.labMenu.strMenu[0] = "移动";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "旋转";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "删除";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.strMenu[3] = "设置";
        labObj.labMenu.iMenuState[3] = 2;

        labObj.settingDialogName = "_SWindow 溶液盒";

        // The paper is registered in the global object list only after every property above is
        // filled in.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        labObj.labRongQi.cutPlanePosition = Vector3.zero;
        labObj.labRongQi.maxHeightQD = -0.1f;

        // A capacity of 0.000001 keeps the container very small; Update also caps total liquid
        // volume at 0.05.
        labObj.chemContainer.fMaxV = 0.000001f;
        labObj.chemContainer.isAutoFanYing = true;
        labObj.chemContainer.fanYingSpeed = 1f;
        labObj.chemContainer.isHydrogenion = true;
        labObj.chemContainer.isDissolving = false;

        // The transform is rebuilt from the values saved in Awake, with rotation applied to
        // identity.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this branch is skipped unless that flag is changed
        // before Start.
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Running one Update pass here sets the colours, collider and link positions at once.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        if (labObj.chemContainer.all_yeti_tiji > 0)
        {
            if (Time.time - timeForJiShi > 0.1f)
            {
                // When liquid is present, any "H+" entry is removed, and the parallel mol, mass
                // and volume lists are shifted down one slot from that index.
                int iYPIndex = labObj.chemContainer.GetYPIndex("H+");
                if (iYPIndex >= 0)
                {
                    labObj.chemContainer.yp.RemoveAt(iYPIndex);
                    for (int k = iYPIndex; k < labObj.chemContainer.yp.Count; k++)
                    {
                        labObj.chemContainer.yp_mol[k] = labObj.chemContainer.yp_mol[k + 1];
                        labObj.chemContainer.yp_zhiliang[k] = labObj.chemContainer.yp_zhiliang[k + 1];
                        labObj.chemContainer.yp_tiji[k] = labObj.chemContainer.yp_tiji[k + 1];
                    }
                }
            }
        }

        // The collider is solid by default and becomes a trigger while any link of type "固定在"
        // exists.
        gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;

        for (int iLink = 0; iLink < labObj.linkedTos.Count; iLink++)
        {
            if (labObj.linkedTos[iLink].linkType == "固定在")
            {
                gmeTestPaper.GetComponent<BoxCollider>().isTrigger = true;
                break;
            }
        }

        // Every entry is scaled by one factor, so proportions and pH are kept. For example, a
        // volume of 0.2 gives fTemp = 0.25, so each mol, mass and volume is quartered.
        if (labObj.chemContainer.all_yeti_tiji > 0.05f)
        {
            float fTemp = 0.05f / labObj.chemContainer.all_yeti_tiji;

            for (int iBBC = 0; iBBC < labObj.chemContainer.yp.Count; iBBC++)
            {
                labObj.chemContainer.yp_mol[iBBC] *= fTemp;
                labObj.chemContainer.yp_zhiliang[iBBC] *= fTemp;
                labObj.chemContainer.yp_tiji[iBBC] *= fTemp;
            }
        }

        float fPH = labObj.chemContainer.GetPH();
        Color colorPH = Color.black;

        // The pH is clamped to the 0 to 15 range of the colour table.
        if (fPH <= 0)
        {
            colorPH = colPHS[0];
        }
        else if (fPH >= 15)
        {
            colorPH = colPHS[15];
        }
        else
        {
            // Linear interpolation between neighbouring colours. For example, pH 3.25 gives iPH =
            // 3 and fBL = 0.25, so red = (240 + 0.25 × 10) / 255 = 242.5 / 255.
            for (int iPH = 0; iPH < 15; iPH++)
            {
                if (fPH >= iPH && fPH < iPH + 1)
                {
                    float fBL = fPH - iPH;

                    colorPH = new Color(
                        colPHS[iPH].r + fBL * (colPHS[iPH + 1].r - colPHS[iPH].r),
                        colPHS[iPH].g + fBL * (colPHS[iPH + 1].g - colPHS[iPH].g),
                        colPHS[iPH].b + fBL * (colPHS[iPH + 1].b - colPHS[iPH].b));
                    break;
                }
            }
        }

        // The colour stays black only when no branch matched, for example when GetPH returns NaN,
        // because every comparison with NaN is false.
        if (colorPH == Color.black)
        {
            Debug.Log("pH color not found");
        }

        if (labObj.intDates[0] == 1)
        {
            labObj.intDates[0] = 0;
            colorTop = colorPH;
            col_aTop = 0;

            // A top dot that is still shrinking keeps its current scale instead of restarting from
            // 1.
            if (baseScaleTop == 0)
            {
                baseScaleTop = 1;
            }

            // The bottom stain starts only on the first drop; later drops do not reset its scale
            // or colour.
            if (isBottomEnabled == false)
            {
                isBottomEnabled = true;
                baseScaleBottom = 1;
                colorBottom = colorPH;
                col_aBottom = 0;
            }
        }

        if (baseScaleTop > 0)
        {
            // Subtracting scale × deltaTime gives roughly exponential decay. Starting from 1, the
            // scale reaches the 0.25 floor after about 1.4 seconds.
            baseScaleTop -= baseScaleTop * Time.deltaTime;
            if (baseScaleTop < 0.25f)
            {
                baseScaleTop = 0.25f;
            }

            col_aTop += 1f * Time.deltaTime;
            if (col_aTop > 1) col_aTop = 1;

            float scaleX = baseScaleTop;
            float scaleY = baseScaleTop * 8f;

            // The top dot is tinted with the current pH colour at 90 percent brightness, not with
            // the stored colorTop.
            dotMaterialTop.color = new Color(colorPH.r * 0.9f, colorPH.g * 0.9f, colorPH.b * 0.9f, col_aTop);
            dotMaterialTop.SetTextureScale("_BumpMap", new Vector2(scaleX, scaleY));
            // An offset of -s/2 + 0.5 keeps the texture centred while it is scaled: uv 0.5 maps to
            // 0.5 × s − s/2 + 0.5 = 0.5. The y scale is eight times the x scale.
            dotMaterialTop.SetTextureOffset("_BumpMap", new Vector2(-scaleX / 2f + 0.5f, -scaleY / 2f + 0.5f));

            // After the clamp above, this equality holds as soon as the floor is reached. The top
            // dot then goes idle, and the container's fcs list is cleared.
            if (baseScaleTop == 0.25f)
            {
                baseScaleTop = 0;
                labObj.chemContainer.fcs.Clear();
            }
        }

        if (isBottomEnabled == true)
        {
            // The bottom scale decays in the same way but stays at 0.25 once it reaches the floor,
            // because nothing resets it.
            baseScaleBottom -= baseScaleBottom * Time.deltaTime;
            if (baseScaleBottom < 0.25f)
            {
                baseScaleBottom = 0.25f;
            }

            col_aBottom += 1f * Time.deltaTime;
            if (col_aBottom > 1) col_aBottom = 1;

            float scaleX = baseScaleBottom;
            float scaleY = baseScaleBottom * 8f;

            // diff color
            float tempR = colorPH.r - colorBottom.r;
            float tempG = colorPH.g - colorBottom.g;
            float tempB = colorPH.b - colorBottom.b;
            colorBottom = new Color(
                colorBottom.r + tempR / 2.0f * Time.deltaTime,
                colorBottom.g + tempG / 2.0f * Time.deltaTime,
                colorBottom.b + tempB / 2.0f * Time.deltaTime);

            dotMaterialBottom.color = new Color(colorBottom.r * 0.9f, colorBottom.g * 0.9f, colorBottom.b * 0.9f, col_aBottom);
            dotMaterialBottom.SetTextureScale("_BumpMap", new Vector2(scaleX, scaleY));
            dotMaterialBottom.SetTextureOffset("_BumpMap", new Vector2(-scaleX / 2f + 0.5f, -scaleY / 2f + 0.5f));
        }

        Rigidbody rb = labObj.gmeObj.GetComponent<Rigidbody>();

        // While the paper is on the "桌面" layer and the mouse is down, physics is frozen. Otherwise
        // the stored gravity and kinematic settings are restored, and horizontal velocity is
        // zeroed.
        if (gameObject.layer == LayerMask.NameToLayer("桌面") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                rb.Sleep();
                rb.velocity = new Vector3(0, 0, 0);
            }
        }
        else if (rb != null)
        {
            rb.useGravity = labObj.isUseGravity;
            rb.isKinematic = labObj.isKinematic;
            rb.WakeUp();
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }

        // Links are written, resolved, applied and clamped, then written again, so link properties
        // end the frame at the clamped position.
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
        // Each link property is set to this object's world position, which objects linked to the
        // paper read.
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) linkToProperty.position = labObj.gmeObj.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Link positions are not applied on the "桌面" layer while the mouse is down.
        if (gameObject.layer == LayerMask.NameToLayer("桌面") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            // Any link type other than "浮动在" makes the body kinematic and places it at the linked
            // object's position plus the stored offset.
            if (linkedTo.linkType != "浮动在")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("桌面") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinked = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinked.transform.position.z);
            }
        }
    }
}
