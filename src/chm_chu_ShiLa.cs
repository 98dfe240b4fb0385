/*
 * Registers this object with Lab3D as a lab object and moves it each frame, floating it in the
 * gmeShuiCao trough. Awake sets up its position limits and one link property, and builds its name
 * from the shared counter. While the object is dragged (MyObject layer and mouse down), its
 * Rigidbody goes kinematic and the float state resets. Otherwise physics resumes, and once inside
 * the trough's rectangle and below its surface height the object stops falling and bobs. Start and
 * every Update then run the same link sync: publish the position, let Lab3D resolve links, apply
 * linked transforms, clamp position and velocity, then publish again.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DG;

public partial class chm_chu_ShiLa : MonoBehaviour
{
    public GameObject gmeShuiCao;
    private GameObject gmedot;

    private LabObjectChem labObj = new LabObjectChem();
    private bool _inShuiCao = false;
    /// <summary>
    /// Float phase: 0 means not floating, 1 means it just touched the surface and the start time is
    /// recorded, 2 means the offset is captured and it is following the trough.
    /// </summary>
    private int state = 0;
    private bool _add=false;
    private float _xiShu = 0.35f;
    private float _Speed;
    private float _StartTime = 0;
    /// <summary>
    /// World y at the last dragged frame. It decides below whether the object bobs and scales how
    /// far it bobs.
    /// </summary>
    private float _height;
    private Vector3 Offset;
    private Vector3 originPos;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.ryRevType = 1;

        linkToProperty.rangeMin.y = 0f;
        linkToProperty.linkType = "Px";
        linkToProperty.ry = 0.1f;
        linkToProperty.linkNameSW = "石蜡";

        linkToProperty.position = new Vector3(0f, 0f, 0f);

        labObj.linkToPropertys.Add(linkToProperty);
        labObj.gmeObj = this.gameObject;
        // The lowest allowed y is 0.0038 above the desktop, and x and z are bounded by the desktop
        // extents.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0f, Lab3D.labScene.desktopMin.y + 0.0038f, Lab3D.labScene.desktopMin.z + 0f);
        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0f);
        // The counter is read and then incremented, so showName subtracts one to get the same
        // number back. For example, if the counter is 3, the name gets 3, the counter becomes 4,
        // and showName uses 4 - 1 = 3.
        this.gameObject.name = "石蜡" + Lab3D.ObjNameNO++;
        Lab3D.AddTCBoxA(labObj, "石蜡");
        Lab3D.labObjs.Add(labObj);

        labObj.showName = "石蜡" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.name = this.gameObject.name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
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
    void Update()
    {
        if (this.gameObject.layer == LayerMask.NameToLayer("MyObject") && Lab3D.mouseState==MouseState.MouseDown)
        {
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            this.gameObject.GetComponent<Rigidbody>().Sleep();
            _inShuiCao = false;
            state = 0;
            _Speed = 0;
            // Recorded on every dragged frame, so after release it holds the height the object was
            // let go from.
            _height = this.gameObject.transform.position.y;
        }
        else
        {
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.gameObject.GetComponent<Rigidbody>().WakeUp();
            if (!_inShuiCao)
            {
                this.gameObject.GetComponent<Rigidbody>().useGravity = true;
            }
            // The surface is 0.061 above the trough's origin. Gravity stays off from here until
            // the next drag, because _inShuiCao blocks the gravity re-enable above.
            if (InShuiCao() && this.gameObject.transform.position.y < gmeShuiCao.transform.position.y + 0.061f)
            {
                if (state == 0)
                {
                    state = 1;
                    _StartTime = Time.time;
                }
                _inShuiCao = true;
                this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            }
        }
        if (state == 1)
        {
            // Chosen so that trough position minus Offset is the object's x and z at the surface
            // height. Subtracting it later therefore keeps the object at the same spot relative to
            // a moving trough.
            Offset = gmeShuiCao.transform.position - new Vector3(this.gameObject.transform.position.x, gmeShuiCao.transform.position.y + 0.061f, this.gameObject.transform.position.z);
            state = 2;
        }
        if (InShuiCao() && _inShuiCao && state == 2)
        {
            originPos = gmeShuiCao.transform.position - Offset;
            this.gameObject.transform.position = new Vector3(originPos.x, this.gameObject.transform.position.y, originPos.z);
            if (_add)
            {
                _Speed = _Speed + _xiShu*(1 + (Time.time - _StartTime));
            }
            // The object bobs only if it was released outside the band from 0.0598 to 0.08 above
            // the trough and _Speed is below a limit that grows with (1 + _height). Otherwise it
            // snaps straight to the surface point.
            if ((_height > gmeShuiCao.transform.position.y + 0.08f || _height < gmeShuiCao.transform.position.y + 0.0598f) && _Speed < 62.831856f * (1 + _height))
            {
                // On the frame the float starts, elapsed time is zero. Skipping the time divisor
                // here avoids dividing by zero.
                if (Time.time - _StartTime == 0)
                {
                    transform.position = new Vector3(this.gameObject.transform.position.x, (gmeShuiCao.transform.position.y + 0.061f) - Mathf.Sin(_Speed) * 0.005f * (1.0f / (1+_height)), this.gameObject.transform.position.z);
                }
                else
                {
                    // The displacement shrinks with elapsed time and release height. For example,
                    // after 2 s with _height 1, the amplitude is 0.005 × 0.5 × 0.5 = 0.00125.
                    transform.position = new Vector3(this.gameObject.transform.position.x, (gmeShuiCao.transform.position.y + 0.061f) - Mathf.Sin(_Speed) * 0.005f * (1.0f / (Time.time - _StartTime))*(1.0f/(1+_height)), this.gameObject.transform.position.z);
                }
            }
            else
            {
                gameObject.transform.position =gmeShuiCao.transform.position- Offset;
            }
        }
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
    /// 判断物理是都在水槽中
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool InShuiCao()
    {
        // Strict bounds of ±0.0966 in x and ±0.0702 in z around the trough's origin. A point
        // exactly on the edge counts as outside, and y is not checked.
        if (this.gameObject.transform.position.x < gmeShuiCao.transform.position.x + 0.0966f)
            if (this.gameObject.transform.position.x > gmeShuiCao.transform.position.x - 0.0966f)
               if(this.gameObject.transform.position.z< gmeShuiCao.transform.position.z + 0.0702f)
                    if (this.gameObject.transform.position.z > gmeShuiCao.transform.position.z - 0.0702f)
                        return true;
        return false;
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
            // Copies the object's current position into every outgoing link, so objects linked to
            // this one read an up-to-date position.
            linkToProperty.position = labObj.gmeObj.transform.position;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateTransFormForLink()
    {
        if (this.gameObject.layer==LayerMask.NameToLayer("MyObject") && Lab3D.mouseState==MouseState.MouseDown)
        {
            // While the object is being dragged, the pointer controls it, so links are not
            // applied.
            return;
        }
        foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos)
        {
            if (linkedTo.linkType != "PositionED")
            {
                // Non-"PositionED" links overwrite the whole position with the linked point plus
                // its offset. With several links, the last one in the list wins.
                labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
            }
            else if (labObj.gmeObj.layer == LayerMask.NameToLayer("MyObject") || labObj.linkedTos.Count==1)
            {
                if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
                {
                    GameObject gmeLinkedTo = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeLinkedTo.transform.position.z);
                }
            }
        }
    }

}
