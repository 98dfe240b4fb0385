/*
 * A pH sensor probe that registers itself as a lab object in Awake, with desktop position limits
 * and one link slot. Each frame it checks whether its check point is below a container's liquid
 * surface. Once it is immersed without being linked, it reads the container's pH, capped for
 * Fe(SCN)3 solutions. It shows that pH as text and as lit digit objects, and lifts itself so its
 * metal ball is not below the liquid's cut plane. Update then follows linked objects and applies
 * Lab3D's position and velocity fixes. The link positions are synced both before and after those
 * fixes, so they match the final transform.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class chm_gao_088_PHJi : MonoBehaviour
{
    private LabObject labObj;

    /// <summary>
    /// Decimal-digit objects indexed by digit value; ShowPH turns on only the one whose index
    /// equals the first decimal place.
    /// </summary>
    public GameObject[] xiaoShu;

    /// <summary>
    /// Units-digit objects indexed by digit value, shown the same way as xiaoShu.
    /// </summary>
    public GameObject[] geWei;

    /// <summary>
    /// Index 0 is shown for pH below 10 and index 1 for pH of 10 or more.
    /// </summary>
    public GameObject[] ShiWei;

    private GameObject checkPoint;

    private GameObject gmeJinMoPoint;

    /// <summary>
    /// Vertical gap from the metal ball up to the liquid cut plane; a positive value means the ball
    /// is below the surface.
    /// </summary>
    private float hight;

    /// <summary>
    /// Kept between frames: cleared whenever no container holds the check point below its surface,
    /// and set only when immersed with no linkedBys.
    /// </summary>
    private bool isInWater;

    private float ph;

    public TextMesh text;

    private string strHint;

    private int ge;

    private int xs;

    public float Ph
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => ph;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        checkPoint = Lab3D.GetChildGameObjectByName(base.gameObject, "检测点");

        gmeJinMoPoint = Lab3D.GetChildGameObjectByName(base.gameObject, "PH金属球");

        // ObjNameNO is post-incremented, so showName subtracts 1 to reuse the same number: with a
        // counter of 5, the name ends in 5 and showName is "传感器-5".
        base.gameObject.name = "chm_gao_088_PHJi_Link" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();
        labObj.gmeObj = base.gameObject;
        labObj.name = base.gameObject.name;
        labObj.showName = "传感器-" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";

        labObj.isFreeObject = true;
        labObj.position0 = base.transform.position;
        labObj.eulerAngles0 = base.transform.eulerAngles;
        labObj.scale0 = base.transform.localScale;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);

        labObj.limitEXType = ConstLimit.LIMIT_NONE;

        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;

        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
        // Lowest allowed position is 0.003 above the desktop; Update later replaces this floor.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y + 0.003f, Lab3D.labScene.desktopMin.z + 0);

        // A single link slot (maxLinkCount 1) with a range box of ±0.024 in x, −0.025 to 0.012 in
        // y and ±0.1 in z.
        Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty();
        linkByProperty.linkType = "chm_gao_088_PHJi_Link";
        linkByProperty.linkNameSW = "hx1_xuNiHx 1_遮挡片";
        linkByProperty.maxLinkCount = 1;
        linkByProperty.rangeMin.x = -0.024f;
        linkByProperty.rangeMin.y = -0.025f;
        linkByProperty.rangeMin.z = -0.1f;
        linkByProperty.rangeMax.x = 0.024f;
        linkByProperty.rangeMax.y = 0.012f;
        linkByProperty.rangeMax.z = 0.1f;
        this.labObj.linkByPropertys.Add(linkByProperty);
        Lab3D.AddTCBoxA(labObj, "chm_gao_088_PHJi_Link");
        // Adding it to labObjs makes it visible to scripts that scan that list, such as
        // MoveToPHPaper.
        Lab3D.labObjs.Add(labObj);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        strHint = Lab3D.languagesDic["实验台上不要滴入酸碱溶液"];
        // Restores the transform captured in Awake; rotation is rebuilt from identity plus the
        // stored Euler angles.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one frame of logic at once so the display and limits are set before the first
        // rendered frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Runs once: after EX is switched to fixed, this condition is false on later frames.
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE && base.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            labObj.limitEXType = ConstLimit.LIMIT_FIXED;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
        }

        if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
        {
            // The floor is the desktop height while something is linked to the probe, and 0.006
            // lower when it is free.
            if (labObj.linkedBys.Count > 0)
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0);
            }
            else
            {
                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0, Lab3D.labScene.desktopMin.y - 0.006f, Lab3D.labScene.desktopMin.z + 0);
            }
        }

        float height = 0f;
        LabObjectChem rongQi = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, checkPoint.transform.position, out height);
        // Immersion requires both a container and a negative height from the lookup.
        if (rongQi == null || !(height < 0f))
        {
            isInWater = false;
            ph = 0f;
        }
        else if (labObj.linkedBys.Count != 0)
        {
            // While immersed and linked, the warning repeats every frame and isInWater keeps its
            // previous value.
            WaringMessage._instance.ShowWarningMesssage(strHint, 0, 2f);
        }
        else if (!isInWater)
        {
            isInWater = true;
        }

        if (isInWater)
        {
            ph = PH_Fe(rongQi);
            text.gameObject.SetActive(true);
            text.text = this.ph.ToString("0.00");
            // Example: a surface at y 0.10 and a ball at 0.08 give 0.02, and the probe rises 0.02;
            // a negative gap leaves it where it is.
            hight = (rongQi.gmeObj.transform.position + rongQi.labRongQi.cutPlanePosition).y - gmeJinMoPoint.transform.position.y;
            if (hight > 0)
            {
                base.transform.position += new Vector3(0, hight, 0);
            }
        }
        else
        {
            text.gameObject.SetActive(false);
            ph = 0f;
        }

        // Also called when ph is 0, so the digits then read 0.0.
        ShowPH(ph);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        // Clamping runs after the link moves, and the link properties are synced again so stored
        // positions match the clamped transform.
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {
        // Relies on the single entry added in Awake.
        labObj.linkByPropertys[0].position = base.gameObject.transform.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys)
        {
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // No link-driven movement while the probe is on the Default layer and the mouse is held
        // down.
        if (base.gameObject.layer == LayerMask.NameToLayer("Default") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "hx1_xuNiHx_Link")
            {
                // Requires a Rigidbody on the probe; the probe is pinned at the linked slot's
                // position plus its stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("Default") || labObj.linkedTos.Count == 1)
            {
                // For an hx1_xuNiHx_Link, only z is copied from the linked object, so x and y stay
                // free.
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowPH(float pH)
    {
        if (pH < 10)
        {
            string digits = pH.ToString("0.00");
            // Subtracting 48 turns a digit character into its value: 7.36 gives "7.36", ge 7 and
            // xs 3.
            ge = digits[0] - 48;
            xs = digits[2] - 48;
            ShiWei[0].SetActive(true);
            ShiWei[1].SetActive(false);
        }
        else
        {
            ShiWei[0].SetActive(false);
            ShiWei[1].SetActive(true);
            // Only the part above 10 is shown in the digits: 12.58 becomes "2.58", giving ge 2 and
            // xs 5, with ShiWei[1] supplying the tens.
            float pHAboveTen = pH - 10;
            string digits = pHAboveTen.ToString("0.00");
            ge = digits[0] - 48;
            xs = digits[2] - 48;
        }

        // At most one units object is lit; none is lit if ge is outside the array.
        for (int i = 0; i < geWei.Length; i++)
        {
            if (i != ge)
            {
                geWei[i].SetActive(false);
            }
            else
            {
                geWei[i].SetActive(true);
            }
        }

        for (int j = 0; j < xiaoShu.Length; j++)
        {
            if (j != xs)
            {
                xiaoShu[j].SetActive(false);
            }
            else
            {
                xiaoShu[j].SetActive(true);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private float PH_Fe(LabObjectChem labObject)
    {
        int feIndex = labObject.chemContainer.GetYPIndex("Fe(SCN)3");
        int otherIndex = labObject.chemContainer.GetYPIndex("YP_NAME_PLACEHOLDER");
        // The container's own pH is used unless Fe(SCN)3 is present and the second species is
        // absent.
        if (feIndex == -1)
        {
            return labObject.chemContainer.GetPH();
        }

        if (otherIndex != -1)
        {
            return labObject.chemContainer.GetPH();
        }

        // Moles divided by liquidV, scaled by 1000.
        float feConc = labObject.chemContainer.yp_mol[feIndex] / labObject.labRongQi.liquidV * 1000f;
        // Example: a concentration of 0.1 gives the cube root of 2.79E-38, about 3.03E-13. Then
        // -log10(1E-14 / 3.03E-13) gives a limit of about 1.48.
        float ohConc = Mathf.Pow(2.79E-39f / feConc, 1f / 3f);
        float feLimitPH = (0f - Mathf.Log10(1E-14f / ohConc));
        // Returns the smaller of the container pH and the limit.
        if (labObject.chemContainer.GetPH() > feLimitPH)
        {
            return feLimitPH;
        }

        return labObject.chemContainer.GetPH();
    }
}
