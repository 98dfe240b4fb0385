/*
 * Registers a freely movable lab object with the Lab3D scene in Awake, confined to the desktop box
 * and able to accept one link. Each frame it asks LabRongQi which container holds the checkPoint
 * child. While that point is below the container's surface and nothing is linked onto this object,
 * it latches a fixed ph for the gmeShaoBei1 or gmeShaoBei3 container and shows it on the TextMesh
 * and on the digit objects. Start must run after the other objects' Awake, because it finds the
 * two containers' LabObjectChem entries by scanning Lab3D.labObjs.
 */
using UnityEngine;

public class chm_gao_034_PHJi : MonoBehaviour {
    private LabObject labObj;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei3;
    private LabObjectChem labShaoBei1;
    private LabObjectChem labShaoBei3;
    /// <summary>
    /// Digit objects indexed by digit value: ShowPH turns on only the entry whose index equals the
    /// digit shown.
    /// </summary>
    public GameObject[] xiaoShu;
    public GameObject[] geWei;

    private GameObject checkPoint;
    /// <summary>
    /// Latch flag: once set, ph is not recomputed until the checkPoint leaves the container's
    /// surface or leaves every container.
    /// </summary>
    private bool isInWater;

    private float ph = 0;
    public TextMesh text;

    private string strHint;

    private int ge;
    private int xs;

    //获取相关组建，初始化事物对象，将对象装入到TCObject中
    void Awake() {
        labObj = new LabObjectChem();
        labObj.gmeObj = this.gameObject;

        this.gameObject.name = "chm_gao_034_PH" + Lab3D.ObjNameNO++;
        labObj.name = this.gameObject.name;
        // Lab3D.ObjNameNO has already been incremented on the previous line, so the two numbers in
        // showName can differ.
        labObj.showName = this.gameObject.name + Lab3D.ObjNameNO;

        labObj.parentName = "";
        labObj.prefabName = "";

        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        labObj.eulerAngles0 = transform.eulerAngles;


        labObj.isCastShadows = true;

        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.isRigidbody = false;
        labObj.isFreeObject = true;

        // The minimum y starts 0.003 above the desktop; Update replaces it once the VrControl
        // layer is first seen.
        labObj.limitMinPosition = new Vector3(
            Lab3D.labScene.desktopMin.x + 0,
            Lab3D.labScene.desktopMin.y + 0.003f,
            Lab3D.labScene.desktopMin.z + 0
        );
        labObj.limitMaxPosition = new Vector3(
            Lab3D.labScene.desktopMax.x - 0,
            Lab3D.labScene.desktopMax.y,
            Lab3D.labScene.desktopMax.z - 0
        );
        
        
        // limitEXType also serves as a one-way flag in Update, which switches it from NONE to
        // FIXED.
        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        checkPoint = Lab3D.GetChildGameObjectByName(this.gameObject, "checkPoint");
        
        //初始化Link监听属性
        var p = new Lab3D.LinkByProperty();
        p.linkNameSW = "chm_gao_034_PH";
        p.linkType = "chm_gao_034_PH";

        // This link slot accepts at most one linked object, and it uses these range offsets per
        // axis.
        p.maxLinkCount = 1;
        p.rangeMin.x = -0.025f;
        p.rangeMin.y = -0.025f;
        p.rangeMin.z = -0.1f;
        p.rangeMax.x = 0.025f;
        p.rangeMax.y = 0.013f;
        p.rangeMax.z = 0.1f;
        labObj.linkByPropertys.Add(p);

        Lab3D.AddTCBoxA(labObj, "chm_gao_034_PH");
        Lab3D.labObjs.Add(labObj);
    }

    // Use this for initialization
    void Start() {
        strHint = Lab3D.languagesDic["ShiGiZhunE"];
        foreach (LabObject tc in Lab3D.labObjs)
        {
            if (tc.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = tc as LabObjectChem;
            }
            else if (tc.gmeObj == gmeShaoBei3)
            {
                labShaoBei3 = tc as LabObjectChem;
            }
        }
        // Restores the placement recorded in Awake; the rotation is reset before Rotate so the
        // stored Euler angles are not added to the current rotation.
        labObj.gmeObj.transform.position = labObj.position0;
        
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Runs one frame of logic right away so that the display and links match the starting
        // placement.
        Update();
    }


    void Update() {
        if (labObj.limitEXType == ConstLimit.LIMIT_NONE)
        {
            if (gameObject.layer == LayerMask.NameToLayer("VrControl"))
            {
                labObj.limitEXType = ConstLimit.LIMIT_FIXED;
                labObj.limitMinPosition = new Vector3(
                    Lab3D.labScene.desktopMin.x + 0,
                    Lab3D.labScene.desktopMin.y,
                    Lab3D.labScene.desktopMin.z + 0
                );
            }
        }
        // When something is linked onto this object, the floor is the desktop itself; otherwise it
        // may sit 0.006 lower.
        if (labObj.limitEXType == ConstLimit.LIMIT_FIXED)
        {
            if (labObj.linkedBys.Count > 0)
            {
                labObj.limitMinPosition = new Vector3(
                    Lab3D.labScene.desktopMin.x + 0,
                    Lab3D.labScene.desktopMin.y,
                    Lab3D.labScene.desktopMin.z + 0
                );
            }
            else
            {
                labObj.limitMinPosition = new Vector3(
                    Lab3D.labScene.desktopMin.x + 0,
                    Lab3D.labScene.desktopMin.y - 0.006f,
                    Lab3D.labScene.desktopMin.z + 0
                );
            }
        }

        float rHeight = 0;
        LabObjectChem tempLab = LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, checkPoint.transform.position, out rHeight);
        if (tempLab != null)
        {
            // A negative rHeight means the checkPoint is below the container's surface.
            if (rHeight < 0)
            {
                if (labObj.linkedBys.Count != 0)
                {
                    // Passes the localized hint with the arguments 0 and 2f; ph and isInWater are
                    // left unchanged.
                    WaringMessage._instance.ShowWarningMesssage(strHint, 0, 2f);
                }
                else if (!isInWater)
                {
                    // A container other than the two known ones leaves ph at 0, yet isInWater
                    // still becomes true, so "0.0" is shown.
                    if (tempLab == labShaoBei1)
                    {
                        ph = 5.6f;
                    }
                    else if (tempLab == labShaoBei3)
                    {
                        ph = 7f;
                    }
                    isInWater = true;
                }
            }
            else
            {
                isInWater = false;
                ph = 0;
            }
        }
        else
        {
            isInWater = false;
            ph = 0;
        }

        if (isInWater)
        {
            text.gameObject.SetActive(true);
            text.text = ph.ToString("#0.0");
        }
        else
        {
            text.gameObject.SetActive(false);
            // Forces ShowPH to select digit 0 in both arrays while hidden.
            ph = 0;
        }

        ShowPH(ph);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Link properties are refreshed both before and after repositioning and clamping, so
        // linked objects read the final position.
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    //更新监听属性（当此物体身上的连接对象连接状态任何改变时）
    public void UpdateLinkByPropertys()
    {
        labObj.linkByPropertys[0].position = gameObject.transform.position;
    }

    //更新被监听物体（本物体受其控制时）身上的相对位置、距离最近的那个距离物体、翻转状态
    public void UpdateLinkToPropertys()
    {
        foreach (var x in labObj.linkToPropertys)
        {
            x.position = labObj.gmeObj.transform.position;
        }
    }

    public void UpdateTransFormForLink()//底下的东西放到上面时触发，把上面的东西相对下面定位
    {
        // While VrControl has the object and the mouse is held down, the drag decides the position
        // and links are ignored.
        if (gameObject.layer == LayerMask.NameToLayer("VrControl") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        GameObject gmeShaoLiang = null;
        foreach (var x in labObj.linkedTos)
        {
            if (x.linkType == "chm_shao_001_BOX_L50W40H30")
            {
                // For this link type only z is copied from the linked object, and only on the
                // VrControl layer or when it is the sole link.
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("VrControl") || labObj.linkedTos.Count == 1)
                {
                    gmeShaoLiang = Lab3D.FindLabObjectByGuid(x.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeShaoLiang.transform.position.z);
                }
            }
            else
            {
                // For any other link the object is made kinematic and snapped to the linked
                // object's recorded position plus the stored offset.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = x.linkByProperty.position + x.relativePosition;
            }
        }
    }

    private void ShowPH(float pH) {
        string ph = pH.ToString("#0.0");
        int geWeiCount = 0;
        int xiaoShuCount = 0;
        // Subtracting 48 (the code of '0') turns a character into its digit: 5.6 formats as "5.6",
        // giving ge = 5 from '5' and xs = 6 from '6'.
        ge = ph[0]-48;
        xs = ph[2]-48;
        // Every entry is set on or off, so the one from the previous frame is switched off when
        // the digit changes.
        for (geWeiCount = 0; geWeiCount < geWei.Length; geWeiCount++)
        {
            if (geWeiCount == ge)
            {
                geWei[geWeiCount].SetActive(true);
            }
            else
            {
                geWei[geWeiCount].SetActive(false);
            }
        }
        for (xiaoShuCount = 0; xiaoShuCount < xiaoShu.Length; xiaoShuCount++)
        {
            if (xiaoShuCount == xs)
            {
                xiaoShu[xiaoShuCount].SetActive(true);
            }
            else
            {
                xiaoShu[xiaoShuCount].SetActive(false);
            }
        }
    }
    
}
