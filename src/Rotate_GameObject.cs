/*
 * Turns a lab object by its drag handle, linkToCenter1, which pivots about linkToCenter2. Each
 * frame Update measures the handle's angle in deg and snaps it near right angles. IsXuanZhuan may
 * then clamp it or push it away from minRotation and maxRotation. While the mouse is down Update
 * turns shapesH to match; once the mouse is released it returns the handle to Dot. ShowDeg shows
 * this object's own z rotation as a degree label on ChemLabCanvas and writes a signed tilt into
 * the matching LabObjectChem, clearing its liquid past set angles. Trigger callbacks and DDCDZ
 * links set IsinZhiJia, which levels the object and parks the handle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;




public partial class Rotate_GameObject : MonoBehaviour
{
    /// <summary>
    /// Rest point for the handle: linkToCenter1 is moved onto Dot when the mouse state is
    /// MouseNone, and the degree label is placed beside Dot's screen position.
    /// </summary>
    public GameObject Dot;

    /// <summary>
    /// Drag handle; its position relative to linkToCenter2 gives the angle stored in deg.
    /// </summary>
    public GameObject linkToCenter1;
    public GameObject linkToCenter2;

    /// <summary>
    /// Reset and turned to deg minus 90 while dragging; its z angle is what IsXuanZhuan tests
    /// against the limits.
    /// </summary>
    public GameObject shapesH;

    GameObject gmeObjMain;
    LabObjectChem labObj;
    /// <summary>
    /// Registered LabObjectChem for this GameObject, found in Start; Update reads it every frame
    /// without a null check, so this object must already be in Lab3D.labObjs when Start runs.
    /// </summary>
    LabObjectChem LabShiGuan;
    /// <summary>
    /// Label created by ShowDeg; while it is null Update skips all label placement.
    /// </summary>
    GameObject _Text;
     private Camera _camera;


    /// <summary>
    /// Limits for shapesH's z angle, used by IsXuanZhuan and by the exact-equality test in Update
    /// that snaps the handle onto its circle.
    /// </summary>
    public int minRotation;
    public int maxRotation;
    /// <summary>
    /// Passed to IsXuanZhuan as Connect: 1 keeps the angle inside the range, 2 pushes it out of the
    /// range, any other value does nothing.
    /// </summary>
    public int IsLianXu;
    /// <summary>
    /// Handle angle in degrees, written each frame in Update and possibly replaced by a limit plus
    /// 90 in IsXuanZhuan before it is used.
    /// </summary>
    float deg;
    public GameObject GmeShiGuanZhiJia;
    Vector2 hotSpot;
    private RaycastHit hit;



    public float _H,_MaxH;

    GameObject L_UI;
    Camera L_E;
    GameObject Mouse3D;
    GameObject gmeCanvas;
    /// <summary>
    /// Set by OnTriggerStay and by a DDCDZ link in Update, cleared only by OnTriggerExit; while
    /// true the handle is parked far away and ShowDeg is not called.
    /// </summary>
    bool IsinZhiJia;
    Vector3 LocalLinkToCenter1;
    Vector3 LocalLinkToCenter2;

    void Start()
    {
        Lab3D.FindLabObjectByGameObject(linkToCenter1);
        gmeObjMain = gameObject;
            LocalLinkToCenter1 = linkToCenter1.transform.localPosition;
            LocalLinkToCenter2 = linkToCenter2.transform.localPosition;
        labObj = new LabObjectChem();
        labObj.gmeObj = gmeObjMain;
        labObj.name = gmeObjMain.name;
        labObj.parentName = "";
        
        _camera = Camera.main;

        gmeCanvas = GameObject.Find("ChemLabCanvas");

        // If several entries share this GameObject, the last match is kept.
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == this.gameObject)
            {
                LabShiGuan = labObject as LabObjectChem;
            }
        }
    }
    void Update()
    {
        // When tilted and linked to more than one object, any DDCDZ link forces the object level,
        // zeroes the stored tilt in intDates[0] and forceDeg, and requests a full redraw.
        if (this.transform.localEulerAngles.z != 0 && LabShiGuan.linkedTos.Count > 1)
        {
            for (int i = 0; i < LabShiGuan.linkedTos.Count; i++)
            {
                if (LabShiGuan.linkedTos[i].linkType == "DDCDZ")
                {
                    LabShiGuan.intDates[0] = 0;
                    LabShiGuan.labRongQi.forceDeg = 0f;
                    LabShiGuan.labRongQi.isReDrawAll = true;
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                    IsinZhiJia = true;
                }
            }
        }

        // Camera lookups are cached and retried only while null, so GameObject.Find runs once per
        // object unless it fails.
        if (Lab3D.showModel == "3-5-11" || CameraMain_S.Is3D)
        {
            if (L_UI == null)
            {
                L_UI = GameObject.Find("L_UICamera").gameObject;
            }
            if (L_E == null)
            {
                L_E = GameObject.Find("L_MainCamera").GetComponent<Camera>();
            }
            if (Mouse3D == null)
            {
                Mouse3D = GameObject.Find("Mouse3D");
            }
        }

        if (_Text != null)
        {
            if (Lab3D.showModel == "4-6-1")
            {
                Vector3 dotScreen = _camera.WorldToScreenPoint(Dot.transform.position);
                _Text.GetComponent<Text>().fontSize = 15;
                // Reads back the number ShowDeg wrote; the parse expects text in the form of a
                // number followed by °.
                float textDeg = float.Parse(_Text.GetComponent<Text>().text.Replace("°", ""));
                _Text.transform.position = new Vector3(dotScreen.x + 60f, dotScreen.y, 0f);
                // Below 90 the label moves to the left of Dot, 30 px instead of 60 px to the
                // right.
                if (textDeg < 90f)
                {
                    _Text.transform.position = new Vector3(dotScreen.x - 30f, dotScreen.y, 0f);
                }
            }
            else if (Lab3D.showModel == "3-5-11")
            {
                Vector3 dotScreen = L_E.WorldToScreenPoint(Dot.transform.position);
                Vector3 camOffset = L_E.transform.position - L_UI.transform.position;
                // Projects Dot through L_E, shifts the screen point by the offset between the two
                // cameras, then converts it back to world space through the L_UI camera at the
                // same depth.
                Vector3 jiaodian = dotScreen - camOffset;
                _Text.transform.position = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(jiaodian.x, jiaodian.y, dotScreen.z));
                // Scale is the label's distance from the UI camera over the canvas's distance from
                // it: a label 5 units away with the canvas 10 units away gets scale 0.5.
                float textScale = Vector3.Distance(L_UI.transform.position, _Text.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position);
                _Text.transform.localScale = new Vector3(textScale, textScale, 1f);
            }

            // Is3D takes precedence, so 3-5-10 uses the camera-pair placement in 3D and a plain 60
            // px screen offset otherwise.
            if (CameraMain_S.Is3D)
            {
                if (Lab3D.showModel == "3-5-10")
                {
                    Vector3 dotScreen = L_E.WorldToScreenPoint(Dot.transform.position);
                    Vector3 camOffset = L_E.transform.position - L_UI.transform.position;
                    Vector3 jiaodian = dotScreen - camOffset;
                    _Text.transform.position = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(jiaodian.x, jiaodian.y, dotScreen.z));
                    float textScale = Vector3.Distance(L_UI.transform.position, _Text.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position);
                    _Text.transform.localScale = new Vector3(textScale, textScale, 1f);
                }
            }
            else if (Lab3D.showModel == "3-5-10")
            {
                Vector3 dotScreen = _camera.WorldToScreenPoint(Dot.transform.position);
                _Text.transform.position = new Vector3(dotScreen.x + 60f, dotScreen.y, 0f);
            }
        }

        bool isLinkedLQRJ = false;

        // Only LQRJ links whose guid still resolves to an object count.
        foreach (Lab3D.LinkedTo l in LabShiGuan.linkedTos)
        {
            if (l.linkType == "LQRJ" && Lab3D.FindLabObjectByGuid(l.guid) != null)
            {
                Lab3D.GetChildGameObjectStartsWith(Lab3D.FindLabObjectByGuid(l.guid).gmeObj, "LR_Flag");
                isLinkedLQRJ = true;
            }
        }

        if (isLinkedLQRJ)
        {
            if (_Text != null)
            {
                _Text.SetActive(false);
            }
        }
        else
        {
            // Distance from pivot to handle, used later as the radius when the handle is placed on
            // its circle; the 0.03 floor keeps that radius from collapsing to zero.
            float bkq = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
            if (bkq < 0.03f)
            {
                bkq = 0.03f;
            }
            float rad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
            // Converts radians to degrees (180/π).
            deg = 57.295776f * rad;

            // Snapping is skipped only when both LQ_RJ and LQ_RJI links are found; otherwise
            // angles within 2 degrees of a right angle snap, so 88.5 becomes 90 and 359 becomes 0.
            if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LQ_RJ") == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "LQ_RJI") == null)
            {
                if (Mathf.Abs(deg - 0f) < 2)
                {
                    deg = 0;
                }
                else if (Mathf.Abs(deg - 90f) < 2)
                {
                    deg = 90;
                }
                else if (Mathf.Abs(deg - 180f) < 2)
                {
                    deg = 180;
                }
                else if (Mathf.Abs(deg - 270f) < 2)
                {
                    deg = 270;
                }
                else if (Mathf.Abs(deg - 360f) < 2)
                {
                    deg = 0;
                }
            }

            // When tilted between 90 and 270 degrees, y is kept at least hkq times the cosine of
            // the tilt past 180: with hkq 0.2 and z 120, Andg is 60 and y is raised to 0.1 if it
            // is lower.
            float hkq = Vector3.Distance(this.transform.position, Dot.transform.position);
            if (this.transform.localEulerAngles.z >= 90 && this.transform.localEulerAngles.z <= 270)
            {
                if (shapesH.transform.localEulerAngles.z <= 180)
                {
                    float Andg = 180f - this.transform.localEulerAngles.z;
                    float x = hkq * Mathf.Cos(Andg * Mathf.Deg2Rad);
                    if (this.transform.position.y - x < 0)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, x, this.transform.position.z);
                    }
                }
                else
                {
                    float Andg = this.transform.localEulerAngles.z - 180f;
                    float y = hkq * Mathf.Cos(Andg * Mathf.Deg2Rad);
                    if (this.transform.position.y - y < 0)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, y, this.transform.position.z);
                    }
                }
            }

            // The label is only refreshed while the handle is on the Transition layer, outside the
            // Lab3D_menu scene and away from ZhiJia.
            if (!IsinZhiJia && linkToCenter1.gameObject.layer == LayerMask.NameToLayer("Transition") && SceneManager.GetActiveScene().name != "Lab3D_menu")
            {
                ShowDeg();
            }

            // Must run before the mouse-down block, which turns shapesH by the possibly clamped
            // deg.
            IsXuanZhuan(minRotation, maxRotation, IsLianXu);

            if (linkToCenter1.gameObject.layer == LayerMask.NameToLayer("Transition") && Lab3D.mouseState == Lab3D.MouseState.MouseDown)
            {
                // Recomputed from deg so the handle placement below uses the clamped or snapped
                // angle, not the raw one.
                rad = deg / 180f * Mathf.PI;
                shapesH.transform.rotation = Quaternion.identity;
                if (!IsinZhiJia)
                {
                    // The 90 degree offset makes a handle pointing straight up (deg 90) leave
                    // shapesH at z 0.
                    shapesH.transform.Rotate(0f, 0f, deg - 90f);
                    if (_Text != null)
                    {
                        _Text.SetActive(true);
                    }
                }

                float nowDeg = shapesH.transform.localEulerAngles.z;
                // At a limit the handle is pinned onto the circle of radius bkq around
                // linkToCenter2 at the limit angle, keeping its own z.
                if (nowDeg == minRotation || nowDeg == maxRotation)
                {
                    linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + bkq * Mathf.Cos(rad), linkToCenter2.transform.position.y + bkq * Mathf.Sin(rad), linkToCenter1.transform.position.z);
                }
            }
            else if (Lab3D.mouseState == Lab3D.MouseState.MouseNone)
            {
                // On release the handle returns to Dot, except in ZhiJia, where it stays parked.
                if (!IsinZhiJia)
                {
                    linkToCenter1.transform.position = Dot.transform.position;
                }
                if (_Text != null)
                {
                    _Text.SetActive(false);
                }
            }
        }

        if (isLinkedLQRJ || IsinZhiJia)
        {
            // Runs after everything else in the frame, so the handle stays at this far-off point
            // whatever the blocks above set.
            linkToCenter1.transform.position = new Vector3(100, 100, 100);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Matches by name, so any collider named like GmeShiGuanZhiJia counts.
        if (other.name == GmeShiGuanZhiJia.name)
        {

            IsinZhiJia = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == GmeShiGuanZhiJia.name)
        {
            IsinZhiJia = false;
        }
    }

    void ShowDeg()
    {
        // Looks up an existing label by name prefix under the canvas and instantiates the
        // HeShaBeiText resource only if none is found.
        if (Lab3D.GetChildGameObjectStartsWith(GameObject.Find("ChemLabCanvas"), name + "_Text") == null)
        {
            _Text = Instantiate(Resources.Load("HeShaBeiText"), Vector3.zero, Quaternion.identity) as GameObject;
            _Text.name = name + "_Text";
            _Text.transform.parent = GameObject.Find("ChemLabCanvas").transform;
            _Text.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Label value from z: 0 gives 90, 30 gives 60, 90 gives 0, 120 gives 330, 270 gives 180.
        float showDeg = 0f;
        Vector3 angles = this.transform.localEulerAngles;
        if (angles.z == 0)
        {
            LabShiGuan.labRongQi.oldTalmeRelDeg = 0f;
        }
        if (angles.z >= 0 && angles.z <= 90)
        {
            showDeg = 90 - angles.z;
        }
        if (angles.z > 90 && angles.z <= 360)
        {
            showDeg = 450 - angles.z;
        }
        if (showDeg == 360)
        {
            showDeg = 0;
        }

        // GameObject.Find only returns active objects, so the text and position are updated only
        // while the label is shown.
        if (GameObject.Find(name + "_Text") != null)
        {
            _Text.GetComponent<Text>().text = showDeg.ToString("0") + "°";

            if (Lab3D.showModel == "4-6-1")
            {
                Vector3 dotScreen = _camera.WorldToScreenPoint(Dot.transform.position);
                _Text.transform.position = new Vector3(dotScreen.x + 60f, dotScreen.y, 0f);
                if (showDeg < 90f)
                {
                    _Text.transform.position = new Vector3(dotScreen.x - 30f, dotScreen.y, 0f);
                }
            }
            else if (Lab3D.showModel == "3-5-11")
            {
                Vector3 dotScreen = L_E.WorldToScreenPoint(Dot.transform.position);
                Vector3 camOffset = L_E.transform.position - L_UI.transform.position;
                Vector3 jiaodian = dotScreen - camOffset;
                _Text.transform.position = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(jiaodian.x, jiaodian.y, dotScreen.z));
                float textScale = Vector3.Distance(L_UI.transform.position, _Text.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position);
                _Text.transform.localScale = new Vector3(textScale, textScale, 1f);
            }

            if (CameraMain_S.Is3D)
            {
                if (Lab3D.showModel == "3-5-10")
                {
                    Vector3 dotScreen = L_E.WorldToScreenPoint(Dot.transform.position);
                    Vector3 camOffset = L_E.transform.position - L_UI.transform.position;
                    Vector3 jiaodian = dotScreen - camOffset;
                    _Text.transform.position = L_UI.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(jiaodian.x, jiaodian.y, dotScreen.z));
                    float textScale = Vector3.Distance(L_UI.transform.position, _Text.transform.position) / Vector3.Distance(L_UI.transform.position, gmeCanvas.transform.position);
                    _Text.transform.localScale = new Vector3(textScale, textScale, 1f);
                }
            }
            else if (Lab3D.showModel == "3-5-10")
            {
                Vector3 dotScreen = _camera.WorldToScreenPoint(Dot.transform.position);
                _Text.transform.position = new Vector3(dotScreen.x + 60f, dotScreen.y, 0f);
            }
        }

        // forceDeg is signed: z up to 95 stays positive, z from 180 up wraps to negative, so 300
        // gives -60 and 200 gives -160.
        int forceDeg = 0;
        LabRongQi labRongQi = LabShiGuan.labRongQi;
        labRongQi.isTalmeRel = false;
        labRongQi.isForceDeg = true;

        if (angles.z >= 0 && angles.z <= 95)
        {
            forceDeg = (int)Mathf.Round(angles.z);
        }

        if (angles.z >= 265 && angles.z <= 360)
        {
            forceDeg = (int)Mathf.Round(angles.z - 360);
        }

        // Liquid is cleared once the tilt passes 120 degrees on either side: z between 120 and
        // 180, or between 180 and 240.
        if (angles.z > 95 && angles.z < 180)
        {
            forceDeg = (int)Mathf.Round(angles.z);
            if (angles.z > 120 && angles.z < 180)
                LabShiGuan.chemContainer.ClearLiquid();
        }
        if (angles.z >= 180 && angles.z < 265)
        {
            forceDeg = (int)Mathf.Round(angles.z - 360);
            if (angles.z >= 180 && angles.z < 240)
                LabShiGuan.chemContainer.ClearLiquid();
        }
        // The same signed angle is stored in intDates[0] and forceDeg, and isReDrawAll makes the
        // container redraw with it.
        LabShiGuan.intDates[0] = forceDeg;
        labRongQi.forceDeg = forceDeg;

        LabShiGuan.labRongQi.isReDrawAll = true;
    }

    void IsXuanZhuan(float _min, float _max,int Connect)
    {
        // Tests shapesH's angle, which Update set from deg on the previous mouse-down frame.
        float nywz = shapesH.transform.localEulerAngles.z;
        switch (Connect)
        {
            // Inside [_min, _max) nothing changes; above or below, deg becomes the limit plus 90
            // so the shape is turned back to that limit.
            case 1:
                if (nywz >= _min && nywz < _max)
                {
                    break;
                }
                if (nywz > _max)
                {
                    // The 90 degree offset matches the one applied to the shape, so the later
                    // equality check with maxRotation still works.
                    deg = _max + 90;
                }
                if (nywz < _min)
                {
                    deg = _min + 90;
                }
                break;

            // Range _min to _max is excluded: a value inside is sent to the nearer end, so with
            // limits 30 and 60 an angle of 50 goes to 60 and 40 goes to 30.
            case 2:
                if (nywz > _min && nywz < _max)
                {
                    if (nywz > (_min + _max) / 2)
                    {
                        deg = _max + 90;
                        if (linkToCenter1.gameObject.layer == LayerMask.NameToLayer("Transition") && Lab3D.mouseState == Lab3D.MouseState.MouseDown)
                        {
                            // Setting _max + 1, or _min - 1 below, leaves the shape just outside
                            // the open interval so the next check does not fire again, and
                            // resetting mouseState ends the drag.
                            shapesH.transform.localEulerAngles = new Vector3(shapesH.transform.localEulerAngles.x, shapesH.transform.localEulerAngles.y, _max + 1);
                            Lab3D.mouseState = Lab3D.MouseState.MouseNone;
                        }
                    }
                    else
                    {
                        deg = _min + 90;
                        if (linkToCenter1.gameObject.layer == LayerMask.NameToLayer("Transition") && Lab3D.mouseState == Lab3D.MouseState.MouseDown)
                        {
                            Lab3D.mouseState = Lab3D.MouseState.MouseNone;
                            shapesH.transform.localEulerAngles = new Vector3(shapesH.transform.localEulerAngles.x, shapesH.transform.localEulerAngles.y, _min - 1);
                        }
                    }
                }
                break;

            default:
                break;
        }
    }

    void XiuZhenInZhiJia()
    {

        foreach (Lab3D.LinkedTo l in LabShiGuan.linkedTos)
        {
            
            if (l.linkType == "DDCDZ")
            {
                
                if (this.transform.localEulerAngles.z > 0)
                {
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                else if (this.transform.localEulerAngles.z < 0)
                {
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
        }

    }
}
