/*
 * Drives a lab test-paper object in a Unity scene. Awake builds a 16-entry pH color table, takes
 * instances of the two dot materials, and registers a LabObjectChem with Lab3D that holds
 * placement limits, one link point and one integer flag. Start sets up the chemical container and
 * applies the recorded starting pose, then runs Update once. Each Update sets whether the paper's
 * collider is a trigger, caps the total liquid volume, turns the container's pH into a color, and
 * animates the two dots after intDates[0] is set to 1. Each frame ends by syncing link positions
 * and applying the position and velocity limits.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.CompilerServices;

public class ShiRuiTestPaper_gao_042  :MonoBehaviour
{

    /// <summary>
    /// Created in Awake and read by every other method, so Awake must run before Start, Update or
    /// any trigger callback.
    /// </summary>
    LabObjectChem labObj;

    public GameObject gmeSurfaceTop;
    public GameObject gmeSurfaceBottom;
    public GameObject gmeTestPaper;

    /// <summary>
    /// Taken from renderer.material, which in Unity gives this renderer its own material instance,
    /// so color and texture changes here affect only this object.
    /// </summary>
    Material dotMaterialTop;
    Material dotMaterialBottom;

    float oldMouseX;
    float oldMouseY;

    /// <summary>
    /// Indexed by whole pH values 0 to 15. Entries 0–8 hold one pink-red color and entries 9–15
    /// hold one blue color, so the blended color only changes for pH between 8 and 9.
    /// </summary>
    Color[] colPHS = null;

    [MethodImpl(MethodImplOptions.NoInlining)] private void Awake()
    {
        colPHS = new Color[16];
        colPHS[0] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[1] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[2] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[3] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[4] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[5] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[6] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[7] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[8] = new Color(236.0f / 255.0f, 132.0f / 255.0f, 138.0f / 255.0f);
        colPHS[9] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[10] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[11] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[12] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[13] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[14] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);
        colPHS[15] = new Color(121.0f / 255.0f, 138.0f / 255.0f, 229.0f / 255.0f);

        dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
        dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;

        // The counter is read and then incremented, which is why showName below subtracts 1.
        // Example: with ObjNameNO at 3, name ends in 3, the counter becomes 4, and showName uses 4
        // − 1 = 3.
        gameObject.name = "时瑞试卷" + (Lab3D.ObjNameNO++);

        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;

        labObj.showName = "时瑞试卷" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.prefabName = "3D/Curtain/ShiRuiTestPaper_gao_042";

        ///以下代码是自动生成的，不在生成的代码里添加其他代码
        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;

        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and Z are kept 0.005 inside the desktop bounds. Y uses the desktop's own min and max.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);

        // X and Y rotation are marked fixed and Z is left free. These limit settings go into
        // labObj, which Start and Update pass to Lab3D.FixPosition and FixVelocity.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        {
            // This is the object's only link-to point. UpdateLinkToPropertys overwrites its
            // position with the object's world position, so the zero set here is only an initial
            // value.
            Lab3D.LinkToProperty linkToPropertys_ = new Lab3D.LinkToProperty();
            linkToPropertys_.linkType = "螺杆打开杯";
            linkToPropertys_.linkNameSW = "螺杆打开杯";
            linkToPropertys_.position = new Vector3(0, 0, 0);
            linkToPropertys_.yRevType = Lab3D.RevType.DingDian;
            linkToPropertys_.rangeMin.y = 0;
            labObj.linkToPropertys.Add(linkToPropertys_);
        }
        // Uses the same link type string that Update checks when it decides to make the paper's
        // collider a trigger.
        Lab3D.AddTCBoxA(labObj, "螺杆打开杯");

        // intDates[0] works as a one-shot signal. When it is set to 1, Update clears it back to 0
        // and restarts the dot animation.
        labObj.intDates.Add(0);

        labObj.settingDialogName = "SettingDialog";

        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    [MethodImpl(MethodImplOptions.NoInlining)] private void Start()
    {
        ///以下代码是自动生成的，不在生成的代码里添加其他代码
        labObj.labRongQi.cutPlanePosition = Vector3.zero;
        labObj.labRongQi.maxHeightQD = 0.1f;
        labObj.chemContainer.fMaxV = 0.000001f;
        labObj.chemContainer.isAutoFanYing = true;
        labObj.chemContainer.fanYingSpeed = 1;
        labObj.chemContainer.isHydrogenion = true;
        labObj.chemContainer.isDissolving = false;
        // The rotation is reset to identity and then rotated by eulerAngles0, so the stored angles
        // are applied from a clean start.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update right away, so the collider state, colors, link sync and limits are
        // applied before the first regular frame.
        Update();
    }

    [MethodImpl(MethodImplOptions.NoInlining)] private void LateUpdate()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)] private void OnTriggerStay(Collider other)
    {
        LabObjectChem labContainer = null;

        // Reacts only to a collider named "Grip". The grip's root object must be a LabObjectChem
        // holding 熟石膏, and this paper must already hold ReagentA.
        if (other.name == "Grip")
        {
            labContainer = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(other.gameObject, 1)) as LabObjectChem;
            if (labContainer == null)
                return;
            if (labContainer.chemContainer.GetYPIndex("熟石膏") == -1)
                return;
            if (labObj.chemContainer.GetYPIndex("ReagentA") == -1)
                return;
            if (labObj.chemContainer.GetPH() < 10f)
            {
                // Adds ReagentB at 0.0001 per second, scaled by frame time, and only while pH is
                // below 10.
                labObj.chemContainer.AddYP("ReagentB", 0.0001f * Time.deltaTime);
            }
            // Runs whenever the guards pass, even when pH is 10 or more.
            dotMaterialTop.color = dotMaterialBottom.color;
        }
    }

    public void UpdateLinkByPropertys()
    {
    }

    public void UpdateLinkToPropertys()
    {
        foreach(Lab3D.LinkToProperty b in labObj.linkToPropertys)
        {
            b.position = labObj.gmeObj.transform.position;
        }
    }

    Color colorTop;
    Color colorBottom;
    float baseScaleTop;
    float baseScaleBottom;
    float col_aTop;
    float col_aBottom;

    public void UpdateTransFormForLink(  )
    {
        // While the object is being dragged, link-following is skipped so that the mouse controls
        // the position.
        if (gameObject.layer == LayerMask.NameToLayer("MouseTranslate") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }
        foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
        {
            // For any link type other than 血清板, the object is placed at the link's position plus a
            // stored offset. The rigidbody is made kinematic so that physics does not pull it
            // away.
            if (lt.linkType != "血清板")
            {
                if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
                    labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
                continue;
            }
            // For 血清板 links, only Z is matched to the linked object. This happens when the object
            // is on the drag layer or has exactly one link.
            if (labObj.gmeObj.layer == LayerMask.NameToLayer("MouseTranslate") || labObj.linkedTos.Count == 1)
            {
                GameObject gmeLinkTo = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkTo.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Set on the first trigger and never cleared in this code, so once started the bottom dot
    /// keeps updating every frame.
    /// </summary>
    bool isBottomEnabled = false;

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)] private void Update()
    {
        // Reset to non-trigger every frame. It becomes a trigger only while some link has the type
        // 螺杆打开杯.
        gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;
        for (int i = 0; i < labObj.linkedTos.Count; i++)
        {
            if (labObj.linkedTos[i].linkType == "螺杆打开杯")
            {
                gmeTestPaper.GetComponent<BoxCollider>().isTrigger = true;
                break;
            }
        }

        // Scales every reagent down proportionally so that total volume returns to 0.05. Example:
        // a total of 0.1 gives d = 0.5, which halves each entry's moles, mass and volume.
        if (labObj.chemContainer.all_yeti_tiji > 0.05f)
        {
            float d = 0.05f / labObj.chemContainer.all_yeti_tiji;
            for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
            {
                labObj.chemContainer.yp_mol[i] = labObj.chemContainer.yp_mol[i] * d;
                labObj.chemContainer.yp_zhiliang[i] = labObj.chemContainer.yp_zhiliang[i] * d;
                labObj.chemContainer.yp_tiji[i] = labObj.chemContainer.yp_tiji[i] * d;
            }
        }

        //开始颜色渐变
        float ph = labObj.chemContainer.GetPH();
        Color colPH = Color.black;
        // At pH 0 or below the first entry is used, and at 15 or above the last. Otherwise the
        // code blends linearly between the entries for floor(pH) and floor(pH)+1. Example: pH 8.5
        // gives i = 8 and t = 0.5, so red = (236 + 0.5 × (121 − 236)) / 255 = 178.5 / 255.
        if (ph <= 0)
        {
            colPH = colPHS[0];
        }
        else if (ph >= 15f)
        {
            colPH = colPHS[15];
        }
        else
        {
            for (int i = 0; i < 15; i++)
            {
                if (ph >= i && ph < i + 1)
                {
                    float t = ph - i;
                    colPH = new Color(colPHS[i].r + t * (colPHS[i + 1].r - colPHS[i].r), colPHS[i].g + t * (colPHS[i + 1].g - colPHS[i].g), colPHS[i].b + t * (colPHS[i + 1].b - colPHS[i].b));
                    break;
                }
            }
        }
        // Black can only remain when every comparison above fails, which happens when pH is NaN.
        if (colPH == Color.black)
        {
            Debug.Log("pH color is black");
        }

        if (labObj.intDates[0] == 1)
        {
            labObj.intDates[0] = 0;
            colorTop = colPH;
            col_aTop = 0f;
            // A top scale of 0 means the top dot is idle. If the flag arrives mid-animation, the
            // current scale is kept and only the alpha restarts.
            if (baseScaleTop == 0)
            {
                baseScaleTop = 1;
                col_aTop = 0f;
            }
            if (isBottomEnabled == false)
            {
                isBottomEnabled = true;
                baseScaleBottom = 1;
                colorBottom = colPH;
                col_aBottom = 0f;
            }
        }

        // Scale shrinks by a fraction of itself equal to deltaTime each frame, with a floor of
        // 0.25, while alpha rises by 1 per second up to 1. Going from 1 to 0.25 takes roughly ln 4
        // ≈ 1.4 seconds.
        if (baseScaleTop > 0)
        {
            baseScaleTop -= baseScaleTop * Time.deltaTime;
            if (baseScaleTop < 0.25f)
                baseScaleTop = 0.25f;
            col_aTop += 1.0f * Time.deltaTime;
            if (col_aTop > 1)
                col_aTop = 1;

            float baseScaleXTop = baseScaleTop;
            // The texture is tiled eight times more along Y than along X.
            float baseScaleYTop = baseScaleTop * 8f;

            dotMaterialTop.color = new Color(colPH.r * 0.9f, colPH.g * 0.9f, colPH.b * 0.9f, col_aTop);

            dotMaterialTop.SetTextureScale("_MainTex", new Vector2(baseScaleXTop, baseScaleYTop));
            // An offset of −s/2 + 0.5 keeps the scaled texture centered. Example: a scale of 0.25
            // gives an offset of 0.375.
            dotMaterialTop.SetTextureOffset("_MainTex", new Vector2(-baseScaleXTop / 2 + 0.5f, -baseScaleYTop / 2 + 0.5f));

            // Once the floor is reached, the scale is set to 0 so this block stops running. The
            // material keeps the color and tiling from the last frame.
            if (baseScaleTop == 0.25f)
                baseScaleTop = 0f;
        }

        if (isBottomEnabled == true)
        {
            baseScaleBottom -= baseScaleBottom * Time.deltaTime;
            if (baseScaleBottom < 0.25f)
                baseScaleBottom = 0.25f;
            col_aBottom += 1.0f * Time.deltaTime;
            if (col_aBottom > 1)
                col_aBottom = 1;

            float baseScaleXBottom = baseScaleBottom;
            float baseScaleYBottom = baseScaleBottom * 8f;

            // Each second the bottom color moves half of the remaining gap toward the current pH
            // color. Example: a gap of 0.4 with deltaTime 0.02 moves the color by 0.004.
            float deltaR = colPH.r - colorBottom.r;
            float deltaG = colPH.g - colorBottom.g;
            float deltaB = colPH.b - colorBottom.b;
            colorBottom = new Color(colorBottom.r + deltaR / 2 * Time.deltaTime, colorBottom.g + deltaG / 2 * Time.deltaTime, colorBottom.b + deltaB / 2 * Time.deltaTime);

            dotMaterialBottom.color = new Color(colorBottom.r * 0.9f, colorBottom.g * 0.9f, colorBottom.b * 0.9f, col_aBottom);

            dotMaterialBottom.SetTextureScale("_MainTex", new Vector2(baseScaleXBottom, baseScaleYBottom));
            dotMaterialBottom.SetTextureOffset("_MainTex", new Vector2(-baseScaleXBottom / 2 + 0.5f, -baseScaleYBottom / 2 + 0.5f));
        }

        // While the object is dragged, gravity is turned off and velocity is zeroed. Otherwise the
        // stored flags are restored and only the vertical velocity is kept.
        if (gameObject.layer == LayerMask.NameToLayer("MouseTranslate") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
                labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
            }
        }

        // Link points are synced first, then Lab3D updates the links, then the object follows its
        // links and the limits are applied. The final sync makes the link points match the
        // position after limits.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
}
