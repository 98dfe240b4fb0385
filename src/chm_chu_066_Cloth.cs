/*
 * Models a cloth or paper swatch that soaks up liquid drops and shows them as coloured spots on
 * its top and bottom surfaces. Awake builds the LabObjectChem record, its position limits,
 * property link and context menu, then registers it in Lab3D.labObjs; Start sets the container
 * values and reapplies the stored transform. Each frame Update caps the absorbed volume, consumes
 * the drop flag in intDates[0], animates both spot materials, then runs link updates, position
 * clamping and the link updates again. That last pass makes published link positions match the
 * clamped position.
 */
using UnityEngine;

public class chm_chu_066_Cloth : MonoBehaviour
{

    //物体周边信息，根据不同需求添加

    //所有变量统一放到LabObject
    //个性化为化学类AddOn封装的类
    private LabObjectChem labObj = null;

    public GameObject gmeSurfaceTop;

    public GameObject SurfaceBottom;

    public GameObject gmeSurfaceBottom;

    public GameObject gmeTestPaper;
    public GameObject gmeDiGuan;

    private float DianDiCount = 0;

    /// <summary>
    /// Renderer.material returns a per-renderer material instance, so colour and tiling changes
    /// here affect only this object's top surface.
    /// </summary>
    private Material dotMaterialTop;
    private Material dotMaterialBottom;

    //物体创建函数，用于初始化
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        dotMaterialTop = gmeSurfaceTop.GetComponent<MeshRenderer>().material;
        // The counter is post-incremented: with ObjNameNO at 5 the object becomes labObject5 and
        // the counter moves to 6.
        this.gameObject.name = "labObject" + Lab3D.ObjNameNO++;

        //***********************************************************
        //实验器材信息后设置
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;
        labObj.name = this.gameObject.name;
        // Subtracts one to undo the increment above, so the display number matches the object name
        // (5 in the example).
        labObj.showName = "碳酸钠" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "chmClothPrefab";

        labObj.position0 = this.transform.position;
        labObj.eulerAngles0 = this.transform.eulerAngles;
        //3维坐标是左手坐标系，Z轴正方向是向前
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;

        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // X and z are inset 0.005 from each desktop edge so the object cannot sit on the very rim.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.005f);

        // X and y rotation use LIMIT_FIXED with zero minimum angles; z rotation is left
        // unconstrained.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        //物体间连接信息
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = "属性连接";
        linkToProperty.linkNameSW = "属性连接";
        linkToProperty.position = new Vector3(0, 0, 0);
        // The property link advertises this object's position; UpdateLinkToPropertys overwrites
        // the zero position here every frame.
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = 0;
        labObj.linkToPropertys.Add(linkToProperty);

        Lab3D.AddTCBoxA(labObj, "属性连接");
        // intDates[0] is the drop flag that Update consumes: a value of 1 starts one drop
        // animation and is reset to 0 in the same frame.
        labObj.intDates.Add(0);

        labObj.isMenuEnable = true;

        //添加动态修改的菜单
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        // iCount must match the lengths of strMenu and iMenuState, which are all 3 here.
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.strMenu[0] = "设 置";
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.strMenu[1] = "删 除";
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.strMenu[2] = "计 算";
        labObj.labMenu.iMenuState[2] = 2;
        labObj.settingDialogName = "settingDialogCommon";

        //在所有信息赋值之后
        Lab3D.labObjs.Add(labObj);

    }


    //物体创建后，Awake结束后
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        //玻璃容器的相关信息
        labObj.labRongQi.cutPlanePosition = new Vector3(0, 0, 0);
        labObj.labRongQi.maxHeightQD = 0.03f;

        // The container holds at most 1e-6 volume units.
        labObj.chemContainer.fMaxV = 1e-6f;
        labObj.chemContainer.isAutoFanYing = true;
        labObj.chemContainer.fanYingSpeed = 1;
        labObj.chemContainer.isHydrogenion = true;
        labObj.chemContainer.isDissolving = false;

        labObj.gmeObj.transform.position = labObj.position0;
        // Resets to identity before Rotate so the stored Euler angles are applied absolutely
        // rather than added to the prefab rotation.
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;

        //注意修改对象属性后需要进行一次Transform位置,缩放等
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        //设置在所有信息赋值之后
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one Update pass at once so limits, links and materials are in a valid state before
        // the first frame.
        Update();
    }

    Color colorPH;

    float fOldPH = 7;
    Color[] colPHS = { Lab3D.HTMLStringToColor("D51C1C"), Lab3D.HTMLStringToColor("D75210"), Lab3D.HTMLStringToColor("F79621"),
        Lab3D.HTMLStringToColor("F8D529"), Lab3D.HTMLStringToColor("B6D82B"), Lab3D.HTMLStringToColor("35EA4B"),
        Lab3D.HTMLStringToColor("26E6B8"), Lab3D.HTMLStringToColor("2FD5EF"), Lab3D.HTMLStringToColor("3BB5EA"),
         Lab3D.HTMLStringToColor("3086ED"), Lab3D.HTMLStringToColor("2D61EC"), Lab3D.HTMLStringToColor("762BEB"),
         Lab3D.HTMLStringToColor("9E27EA"), Lab3D.HTMLStringToColor("E225EA")          };

    /// <summary>
    /// Zero means the top spot has never been started. Once a drop sets it to 1 it decays to a
    /// floor of 0.25 and never returns to zero.
    /// </summary>
    float baseScaleTop = 0;
    float baseScaleBottom = 0;
    float col_aTop = 0;
    float col_aBottom = 0;
    Color colorTop;
    Color colorBottom;
    /// <summary>
    /// Set by the first drop only; later drops leave the bottom scale and colour untouched.
    /// </summary>
    bool isBottomEnabled = false;

    //每帧执行
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        // The test paper collider is forced to be solid every frame, overriding any trigger
        // setting.
        gmeTestPaper.GetComponent<BoxCollider>().isTrigger = false;

        //吸收的液体总体积不超过0.05
        if (labObj.chemContainer.all_yeti_tiji > 0.05f)
        {
            // Scales every component proportionally so the total returns to 0.05: with a total of
            // 0.1, fScale is 0.5 and each mol, mass and volume entry is halved.
            float fScale = 0.05f / labObj.chemContainer.all_yeti_tiji;
            for (int i = 0; i < labObj.chemContainer.yp.Count; i++)
            {
                labObj.chemContainer.yp_mol[i] = labObj.chemContainer.yp_mol[i] * fScale;
                labObj.chemContainer.yp_zhiliang[i] = labObj.chemContainer.yp_zhiliang[i] * fScale;
                labObj.chemContainer.yp_tiji[i] = labObj.chemContainer.yp_tiji[i] * fScale;
            }
        }

        //有液滴滴落
        if (labObj.intDates[0] == 1)
        {
            DianDiCount = DianDiCount + 1;
            // The bottom material instance is fetched on a drop before isBottomEnabled can become
            // true, so the bottom branch below always has a material.
            dotMaterialBottom = gmeSurfaceBottom.GetComponent<MeshRenderer>().material;
            labObj.intDates[0] = 0;

            colorTop = colorPH;
            // Every drop restarts the top spot's fade-in from transparent, even when the spot is
            // already spread.
            col_aTop = 0;
            // Because the scale floors at 0.25, this reset happens only on the first drop; later
            // drops just restart the alpha.
            if (baseScaleTop == 0)
            {
                baseScaleTop = 1;
                col_aTop = 0;
            }

            //底部扩大
            if (!isBottomEnabled)
            {
                isBottomEnabled = true;
                baseScaleBottom = 1;
                colorBottom = colorPH;
                col_aBottom = 0;
            }
        }

        if (baseScaleTop > 0)
        {
            // This is exponential decay of about (1 - dt) per frame. At 60 fps, 1 becomes about
            // 0.983 after one frame and reaches the 0.25 floor after roughly 1.4 seconds.
            baseScaleTop -= baseScaleTop * Time.deltaTime;
            if (baseScaleTop < 0.25f)
            {
                baseScaleTop = 0.25f;
            }

            // Alpha rises linearly at 1 per second, so a spot is fully opaque one second after a
            // drop.
            col_aTop += 1 * Time.deltaTime;
            if (col_aTop > 1)
            {
                col_aTop = 1;
            }

            // Smaller tiling makes the texture look larger, so the spot appears to spread as
            // baseScaleTop shrinks. The 1:4 ratio stretches it unevenly along the two texture
            // axes.
            float scaleX = baseScaleTop * 2;
            float scaleY = baseScaleTop * 8;

            dotMaterialTop.color = new Color(colorPH.r * 0.9f, colorPH.g * 0.9f, colorPH.b * 0.9f, col_aTop);
            dotMaterialTop.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
            // The offset keeps the texture centre at UV 0.5. At scale 1 the tiling is (2, 8) and
            // the offset is (-0.5, -3.5), so 0.5·2 - 0.5 = 0.5 and 0.5·8 - 3.5 = 0.5.
            dotMaterialTop.SetTextureOffset("_MainTex", new Vector2(-scaleX / 2 + 0.5f, -scaleY / 2 + 0.5f));
        }

        if (isBottomEnabled)
        {
            baseScaleBottom -= baseScaleBottom * Time.deltaTime;
            if (baseScaleBottom < 0.25f)
            {
                baseScaleBottom = 0.25f;
            }

            col_aBottom += 1 * Time.deltaTime;
            if (col_aBottom > 1)
            {
                col_aBottom = 1;
            }

            float scaleX2 = baseScaleBottom * 2;
            float scaleY2 = baseScaleBottom * 8;

            //底部颜色逐渐过渡到当前颜色
            float dR = colorPH.r - colorBottom.r;
            float dG = colorPH.g - colorBottom.g;
            float dB = colorPH.b - colorBottom.b;
            // The three-argument Color constructor sets alpha to 1; transparency comes only from
            // col_aBottom below.
            colorBottom = new Color(colorBottom.r + dR / 2 * Time.deltaTime, colorBottom.g + dG / 2 * Time.deltaTime, colorBottom.b + dB / 2 * Time.deltaTime);

            dotMaterialBottom.color = new Color(colorBottom.r * 0.9f, colorBottom.g * 0.9f, colorBottom.b * 0.9f, col_aBottom);
            dotMaterialBottom.SetTextureScale("_MainTex", new Vector2(scaleX2, scaleY2));
            dotMaterialBottom.SetTextureOffset("_MainTex", new Vector2(-scaleX2 / 2 + 0.5f, -scaleY2 / 2 + 0.5f));
        }

        //修改物体速度和加速度
        if (base.gameObject.layer == LayerMask.NameToLayer("terminalLab") && Lab3D.mouseState == MouseState.MouseDown)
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
            // Horizontal velocity is cleared but vertical velocity is kept, so the object can fall
            // yet never slides.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
        }

        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        //所有位置信息全，在Start赋值，在接口函数中重新赋值
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        // Link data is refreshed again so other objects read the clamped position, not the
        // pre-clamp one.
        UpdateLinkByPropertys();

        UpdateLinkToPropertys();

    }

    //根据LinkedTo信息更新其它的变量信息
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkByPropertys()
    {

    }

    //根据LinkToPropertys信息更新连接到这个物体的其它物体的变量信息
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateLinkToPropertys()
    {
        //物体属性连接，输送的信息如下
        foreach (Lab3D.LinkToProperty linktoProperty in labObj.linkToPropertys)
        {
            // Publishes this object's current world position to every outgoing property link for
            // linked objects to follow.
            linktoProperty.position = labObj.gmeObj.transform.position;
        }
    }

    //物体的transform参数根据连接进行修正，由linkedTo修正。
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        // Link snapping is suspended while the object is being dragged, so the mouse keeps
        // control.
        if (base.gameObject.layer == LayerMask.NameToLayer("terminalLab") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "属性连接")
            {
                // For a non-property link the object becomes kinematic and takes the parent link
                // position plus its stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("terminalLab") || labObj.linkedTos.Count == 1)
            {
                // For a property link, the object follows only the linked object's z coordinate,
                // and only in the terminalLab layer or when this is its sole link; x and y stay
                // unchanged.
                GameObject gmeTemp = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                //物体间连接时，跟基础连接于物体的位置
                labObj.gmeObj.transform.position = new Vector3(
                    labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeTemp.transform.position.z);
            }
        }
    }
}
