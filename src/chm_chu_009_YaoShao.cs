/*
 * Drives a lab object that scoops 5 g of "C02" out of YaoPing and tips it into _ShiGuang, using
 * trigger contacts and iTween moves rather than physics. Start finds both containers in
 * Lab3D.labObjs and puts 80 g into YaoPing. Touching YaoPing moves the object down to
 * Link_byCenter2, where OnTriggerStay shows the YeYan child as the load and Update lifts it back
 * out. Touching a tilted _ShiGuang moves it to the pour point, where OnTriggerStay tilts the Link
 * child and starts the transfer. Update then adds the 5 g over about one second while shrinking
 * the load, and hides it at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class chm_chu_009_YaoShao : MonoBehaviour
{
    public GameObject YaoPing;
    public GameObject _ShiGuang;
    [HideInInspector]
    public LabObjectChem labShiGuan;
    [HideInInspector]
    public LabObjectChem labGaoMengSuanJia;

    private GameObject _Link;
    private GameObject _LinkByCenter1;
    private GameObject _LinkByCenter2;
    public GameObject _XiKouPingGai;
    private GameObject _gmeYan;

    /// <summary>
    /// Time.time stamps collected each frame at the pour point; only the first stamp after a clear
    /// starts a transfer.
    /// </summary>
    List<float> _time = new List<float>();
    /// <summary>
    /// Set when the load is picked up; Update keeps moving the object only while this is true and
    /// it is below Link_byCenter1.
    /// </summary>
    bool _shangSheng = false;
    private GameObject YsPos;
    private GameObject YsMovepos;

    public int stepnum = 0;
    void Start()
    {
        _LinkByCenter2 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "Link_byCenter2");
        _gmeYan = Lab3D.GetChildGameObjectStartsWith(gameObject, "YeYan");
        _Link = Lab3D.GetChildGameObjectStartsWith(gameObject, "Link ");
        transform.localEulerAngles = new Vector3(0, 0, 0);
        _gmeYan.SetActive(false);
        _LinkByCenter1 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "Link_byCenter1");
        YsPos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "Shiguang YeMian");
        YsMovepos = Lab3D.GetChildGameObjectStartsWith(_ShiGuang, "shiguang yemian move");

        foreach (var labObj in Lab3D.labObjs)
        {
            if (labObj.gmeObj == _ShiGuang)
            {
                labShiGuan = labObj as LabObjectChem;
                // The _ShiGuang container must be found here, because Update and OnTriggerStay use
                // labShiGuan without a null check.
                labShiGuan.chemContainer.fanYingSpeed = 2.0f;
                labShiGuan.chemContainer.isDissolving = true;
            }
            if (labObj.gmeObj == YaoPing)
            {
                labGaoMengSuanJia = labObj as LabObjectChem;
                // The 80 g seeded here is what GaoMengSuanJia later draws from.
                labGaoMengSuanJia.chemContainer.AddYP_By_g("C02", 80);
                labGaoMengSuanJia.isMenuEnable = false;
            }
        }
    }


    void Update()
    {
        // While the object is held with the mouse: if loaded, its collider turns solid; if empty,
        // it tilts to -80 degrees on z and the Link child is reset.
        if (gameObject.layer == LayerMask.NameToLayer("Drag") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (_gmeYan.activeSelf)
            {
                gameObject.GetComponent<BoxCollider>().isTrigger = false;
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, -80);
                Lab3D.GetChildGameObjectStartsWith(gameObject, "Link ").transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // An empty object held upright above Link_byCenter1, within 0.01 horizontally, becomes a
        // trigger so it can pass into YaoPing.
        if (Mathf.Abs(_Link.transform.position.x - _LinkByCenter1.transform.position.x) < 0.01f
            && _Link.transform.position.y > _LinkByCenter1.transform.position.y
            && !_gmeYan.activeSelf)
        {
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }

        if (_isAdding)
        {
            float a = 5 * Time.deltaTime;
            // Clamps the last step so the total added is exactly 5 g; at 60 fps each step is about
            // 0.083 g, so about 60 frames are needed.
            if (fAdded + a >= 5)
            {
                a = 5 - fAdded;
                _isAdding = false;
            }
            labShiGuan.chemContainer.AddYP_By_g("C02", a);
            fAdded += 5 * Time.deltaTime;
            if (_isAdding)
            {
                // Shrinks the load in step with the transfer, for example 2.5 g added gives scale
                // (5-2.5)/5 = 0.5.
                float b = (5f - fAdded) / 5f;
                _gmeYan.transform.localScale = new Vector3(b, b, b);
            }
            else
            {
                _gmeYan.transform.Find("Ball_item").gameObject.SetActive(false);
                _gmeYan.SetActive(false);
                // Rotates back upright only when the angles are exactly (45,0,0) or (315,0,0).
                if (transform.localEulerAngles == new Vector3(45, 0, 0)
                    || transform.localEulerAngles == new Vector3(315, 0, 0))
                {
                    iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 1);
                }
            }
        }

        if (transform.position.y >= _LinkByCenter1.transform.position.y)
        {
            _shangSheng = false;
        }
        else if (_shangSheng)
        {
            float c = transform.position.y;
            // Moves y by the gap between the two link points at a speed that covers it in 0.2 s;
            // when Link_byCenter2 is below Link_byCenter1 this lifts the object, and the branch
            // above stops it at Link_byCenter1's height.
            c -= (_LinkByCenter2.transform.position.y - _LinkByCenter1.transform.position.y) / 0.2f * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, c, transform.position.z);
        }
    }
    /// <summary>
    /// Grams added so far in the current transfer, and whether Update is still adding.
    /// </summary>
    float fAdded = 0f;
    bool _isAdding = false;
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.name == YaoPing.name)
        {
            // Only empty, at step 0, and with nothing linked to YaoPing does it descend to the
            // scoop point; setting mouseState to None drops it from the drag.
            if (stepnum == 0 && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
            {
                _gmeYan.transform.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(gameObject, _LinkByCenter2.transform.position, 1.5f);
                Lab3D.mouseState = MouseState.None;
            }
        }
        // Contact with xiKouPingGai1 while empty and with YaoPing unlinked removes 5 g from
        // YaoPing.
        if (other.transform.name == "xiKouPingGai1")
        {
            if (!_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
            {
                GaoMengSuanJia();
            }
        }
        if (other.transform.name == _ShiGuang.name && _gmeYan.activeSelf)
        {
            // _ShiGuang must be tilted 45–90 or 270–315 degrees on z; the object takes that tilt
            // minus 90 degrees (a 60 degree tilt gives -30), and _ShiGuang's collider becomes a
            // trigger so it can move in to Shiguang YeMian.
            if (_ShiGuang.transform.localEulerAngles.z >= 45 && _ShiGuang.transform.localEulerAngles.z <= 90)
            {
                transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0, 0, 90);
                Lab3D.GetChildGameObjectStartsWith(gameObject, "Link ").transform.localEulerAngles = new Vector3(0, 0, 0);
                _ShiGuang.GetComponent<CapsuleCollider>().isTrigger = true;
                iTween.MoveTo(gameObject, YsPos.transform.position, 1.5f);
            }
            else if (_ShiGuang.transform.localEulerAngles.z >= 270 && _ShiGuang.transform.localEulerAngles.z <= 315)
            {
                transform.localEulerAngles = _ShiGuang.transform.localEulerAngles - new Vector3(0, 0, 90);
                // For the opposite tilt, the Link child is turned 180 degrees on y and z so it
                // faces the other way.
                Lab3D.GetChildGameObjectStartsWith(gameObject, "Link ").transform.localEulerAngles = new Vector3(0, 180, 180);
                _ShiGuang.GetComponent<CapsuleCollider>().isTrigger = true;
                iTween.MoveTo(gameObject, YsPos.transform.position, 1.5f);
            }
        }
    }
    /// <summary>
    /// Places the object directly at the given world position.
    /// </summary>
    void fun(Vector3 value)
    {
        gameObject.transform.position = value;
    }
    private void OnTriggerStay(Collider other)
    {
        // The spoon counts as at the scoop point once the iTween move has brought it within 0.01
        // of its height.
        if (other.transform.name == YaoPing.name && Mathf.Abs(transform.position.y - _LinkByCenter2.transform.position.y) < 0.01f)
        {
            _shangSheng = true;
            _gmeYan.SetActive(true);
            stepnum = 1;
        }
        // In the same call, after the block above sets stepnum to 1, this rotates the object
        // upright and sets stepnum back to 0.
        if (other.transform.name == YaoPing.name && stepnum == 1)
        {
            iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 1);
            stepnum = 0;
        }
        // Keeps y at 0.155 or above and z at 0 while touching _XiKouPingGai.
        if (other.transform.name == _XiKouPingGai.name)
        {
            Vector3 postionStart = transform.position;
            if (transform.position.y < 0.155f)
            {
                transform.position = new Vector3(postionStart.x, 0.155f, 0);
            }
        }
        if (other.name != _ShiGuang.name)
        {
            return;
        }

        if (Vector3.Distance(_Link.transform.position, YsPos.transform.position) <= 0.001f)
        {
            if (_gmeYan.activeSelf)
            {
                _time.Add(Time.time);
                // True only when the newest stamp equals the first, which is the first frame after
                // _time was cleared, so repeated stay frames start only one transfer.
                if (_time[_time.Count - 1] - _time[0] <= 0)
                {
                    _isAdding = true;
                    fAdded = 0f;
                }

                if ((_ShiGuang.transform.localEulerAngles.z >= 45 && _ShiGuang.transform.localEulerAngles.z <= 90)
                    || (_ShiGuang.transform.localEulerAngles.z >= 270 && _ShiGuang.transform.localEulerAngles.z <= 315))
                {
                    GameObject g_Object = transform.Find("Link ").gameObject;
                    // A Link x angle of exactly 0 is nudged by -1 so that it wraps to 359 and the
                    // tilt below can run.
                    if (g_Object.transform.localEulerAngles.x == 0)
                    {
                        g_Object.transform.localEulerAngles = new Vector3(g_Object.transform.localEulerAngles.x - 1f, g_Object.transform.localEulerAngles.y, g_Object.transform.localEulerAngles.z);
                    }
                    // Tilts at 52.666668 degrees per second down to 280, so the 79 degrees from
                    // 359 take about 1.5 s.
                    if (g_Object.transform.localEulerAngles.x > 280)
                    {
                        g_Object.transform.localEulerAngles = new Vector3(g_Object.transform.localEulerAngles.x - Time.deltaTime * 52.666668f, g_Object.transform.localEulerAngles.y, g_Object.transform.localEulerAngles.z);
                    }
                }
            }
            else
            {
                // Once the load is gone, the object moves to shiguang yemian move, releases the
                // drag and clears the stamps for the next transfer.
                iTween.MoveTo(gameObject, YsMovepos.transform.position, 1.5f);
                Lab3D.mouseState = MouseState.None;
                _time.Clear();
            }
        }

        // When empty and more than 0.044 from _ShiGuang, the Link child turns back at the same
        // rate until it reaches 359.
        if (!_gmeYan.activeSelf && Vector3.Distance(_Link.transform.position, _ShiGuang.transform.position) > 0.044f)
        {
            GameObject g_Object1 = transform.Find("Link ").gameObject;
            if (g_Object1.transform.localEulerAngles.x < 359)
            {
                g_Object1.transform.localEulerAngles = new Vector3(g_Object1.transform.localEulerAngles.x + Time.deltaTime * 52.666668f, g_Object1.transform.localEulerAngles.y, g_Object1.transform.localEulerAngles.z);
            }
        }
    }
    void GaoMengSuanJia()
    {
        for (int a = 0; a < labGaoMengSuanJia.chemContainer.yp.Count; ++a)
        {
            if (labGaoMengSuanJia.chemContainer.yp[a].symbol == "C02")
            {
                ChemYP chemYP;
                chemYP = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("C02")];
                // Turns 5 g into moles using the fenziliang of the "C02" catalogue entry, and
                // removes that amount from every matching slot in YaoPing before the container is
                // updated.
                float mol = 5.0f / chemYP.fenziliang;
                labGaoMengSuanJia.chemContainer.yp_mol[a] -= mol;
                LabRongQi.UpdateChemContainer(labGaoMengSuanJia.chemContainer, 0);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.name == YaoPing.name)
        {
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // After any collision the object is put back on the z = 0 plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    /// <summary>
    /// Projects the container's cut plane onto an angle, using forceDeg when isForceDeg is set and
    /// oldTalmeRelDeg otherwise; at 0 degrees it returns the cut plane's y, and at 90 degrees its
    /// x.
    /// </summary>
    float YeMian(LabObjectChem labObj)
    {
        float deg;
        if (labObj.labRongQi.isForceDeg)
        {
            deg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
        }
        else
        {
            deg = labObj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        }
        return labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg);
    }
}
