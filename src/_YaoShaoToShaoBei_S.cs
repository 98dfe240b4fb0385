/*
 * Drives a spoon that scoops a reagent from a bottle and tips it into a beaker, moving the spoon
 * with iTween tweens and physics triggers and recording the amounts in the lab objects' chemical
 * containers. Start seeds the bottle with yp_g grams and finds both containers in Lab3D.labObjs.
 * Trigger callbacks lower the spoon into the bottle, fill it (the "Yan" child shows the load) and
 * raise it back out. Update then lowers it onto the beaker's "Dot", tips it and feeds the beaker
 * over about one second. YaoShaoState, stepnum and _shangSheng carry this sequence between frames
 * and callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class _YaoShaoToShaoBei_S : MonoBehaviour
{
    public string ypName;
    public float yp_g;
    /// <summary>
    /// Grams moved per scoop: added to the beaker while pouring, and converted to moles when taken
    /// from the bottle in GaoMengSuanJia.
    /// </summary>
    public float YaoShaoLiang;
    public GameObject YaoPing;
    public GameObject _ShaoBei;
    public GameObject _XiKouPingGai;
    public LabObjectChem labShaoBei, labGaoMengSuanJia;
    GameObject _Link, GmePs, _LinkByCenter1, _LinkByCenter2, _gmeYan, Dot, JianCeHit;
    List<float> _time;
    /// <summary>
    /// True while the spoon is being lifted back up to LinkByCenter1's height after filling.
    /// </summary>
    bool _shangSheng = false;
    public int stepnum = 0;
    bool _isAdding = false;
    float fAdded = 0.0f;
    RaycastHit Uphit;
    /// <summary>
    /// Pour sequence: 0 idle, 1 moving to Dot, 2 start tipping, 3 pouring until the load is gone.
    /// </summary>
    int YaoShaoState = 0;
    /// <summary>
    /// The bottle-side links and Dot are looked up on YaoPing and _ShaoBei, so those must be
    /// assigned before Start runs.
    /// </summary>
    private void Start()
    {
        _Link = Lab3D.GetChildGameObjectStartsWith(gameObject, "Link");
        _LinkByCenter1 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "LinkByCenter1");
        _LinkByCenter2 = Lab3D.GetChildGameObjectStartsWith(YaoPing, "LinkByCenter2");
        _gmeYan = Lab3D.GetChildGameObjectStartsWith(gameObject, "Yan");
        _gmeYan.SetActive(false);
        Dot = Lab3D.GetChildGameObjectStartsWith(_ShaoBei, "Dot");
        GmePs = Lab3D.GetChildGameObjectStartsWith(gameObject, "Ps");
        JianCeHit = Lab3D.GetChildGameObjectStartsWith(gameObject, "HITJQ");
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        foreach (LabObject a in Lab3D.labObjs)
        {
            if (a.gmeObj == _ShaoBei)
            {
                labShaoBei = a as LabObjectChem;
                labShaoBei.chemContainer.fanYingSpeed = 2.0f;
                labShaoBei.chemContainer.isDissolving = true;
            }
            if (a.gmeObj == YaoPing)
            {
                labGaoMengSuanJia = a as LabObjectChem;
                // The bottle is seeded with yp_g grams, so later scoops have stock to draw on.
                labGaoMengSuanJia.chemContainer.AddYP_By_g(ypName, yp_g);
                labGaoMengSuanJia.isMenuEnable = false;
            }
        }
    }
    private void Update()
    {
        // An empty spoon grabbed with the mouse is tilted to -80 degrees about z; a loaded one
        // instead turns solid so it can rest on objects.
        if (gameObject.layer == LayerMask.NameToLayer("LAYER_NAME") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (!_gmeYan.activeSelf)
            {
                transform.localEulerAngles = new Vector3(0, 0, -80);
                Lab3D.GetChildGameObjectStartsWith(gameObject, "CHILD_NAME").transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                GetComponent<BoxCollider>().isTrigger = false;
            }
        }
        // When the spoon's Link sits within 0.01 in x above LinkByCenter1 and is empty, it becomes
        // a trigger so it can pass into the bottle.
        if (Mathf.Abs(_Link.transform.position.x - _LinkByCenter1.transform.position.x) < 0.01f)
        {
            if (_Link.transform.position.y > _LinkByCenter1.transform.position.y && !_gmeYan.activeSelf)
            {
                GetComponent<BoxCollider>().isTrigger = true;
            }
        }
        if (_gmeYan.activeSelf)
        {
            // Casting straight down from HITJQ checks whether the loaded spoon is held over the
            // beaker once the mouse is released.
            if (Physics.Raycast(new Ray(JianCeHit.transform.position, Vector3.down), out Uphit))
            {
                if (Uphit.transform.name == _ShaoBei.name && Lab3D.mouseState == MouseState.None && YaoShaoState == 0)
                {
                    YaoShaoState = 1;
                    Lab3D.mouseState = MouseState.None;
                    iTween.MoveTo(gameObject, Dot.transform.position, 2.0f);
                }
            }
            // Pouring starts only after the 2-second move has brought the spoon within 0.001 of
            // Dot.
            if (Vector3.Distance(gameObject.transform.position, Dot.transform.position) < 0.001f && YaoShaoState == 1)
            {
                _isAdding = true;
                fAdded = 0.0f;
                YaoShaoState = 2;
            }
            if (YaoShaoState == 2)
            {
                iTween.RotateTo(gameObject, new Vector3(300, 0, 0), 1.0f);
                GmePs.SetActive(true);
                YaoShaoState = 3;
            }
        }
        // Returns to idle once the load has been used up, so a later scoop can start a new pour.
        if (YaoShaoState == 3 && !_gmeYan.activeSelf)
        {
            YaoShaoState = 0;
        }
        if (_isAdding)
        {
            // YaoShaoLiang * deltaTime empties the scoop in about one second; the last step is cut
            // to the remainder so the beaker receives exactly YaoShaoLiang.
            float YaoShaoAdd = YaoShaoLiang * Time.deltaTime;
            if (fAdded + YaoShaoAdd >= this.YaoShaoLiang)
            {
                YaoShaoAdd = YaoShaoLiang - fAdded;
                _isAdding = false;
            }
            labShaoBei.chemContainer.AddYP_By_g(ypName, YaoShaoAdd);
            fAdded += YaoShaoLiang * Time.deltaTime;
            if (_isAdding)
            {
                // Shrinks the visible load as it pours: with YaoShaoLiang 0.5 and fAdded 0.25, t
                // is 0.05.
                float t = (YaoShaoLiang - fAdded) / 5;
                _gmeYan.transform.localScale = new Vector3(t, t, t);
            }
            else
            {
                _gmeYan.transform.Find("Ps").gameObject.SetActive(false);
                _gmeYan.SetActive(false);
                // Only returns the spoon to level if it is tipped about x.
                if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.x, 0)) > 0.01f)
                {
                    iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 1.0f);
                }
            }
        }
        // Lifting stops as soon as the spoon reaches LinkByCenter1's height.
        if (transform.position.y >= _LinkByCenter1.transform.position.y)
        {
            _shangSheng = false;
        }
        if (_shangSheng)
        {
            if (transform.position.y < _LinkByCenter1.transform.position.y)
            {
                float C = transform.position.y;
                // If LinkByCenter2 lies below LinkByCenter1 the difference is negative, so
                // subtracting it raises the spoon, covering the gap in about 0.2 seconds.
                C -= (_LinkByCenter2.transform.position.y - _LinkByCenter1.transform.position.y) / 0.2f * Time.deltaTime;
                transform.position = new Vector3(transform.position.x, C, transform.position.z);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.name == this.YaoPing.name)
        {
            // An empty spoon enters only when the bottle has no linked objects; it is then moved
            // down to LinkByCenter2 and the mouse hold is released.
            if (stepnum == 0 && !_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
            {
                _gmeYan.transform.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(gameObject, _LinkByCenter2.transform.position, 1.5f);
                Lab3D.mouseState = MouseState.None;
            }
        }

        // Touching "XiKouPingZhi" with an empty spoon takes one scoop's worth out of the bottle's
        // stock.
        if (other.transform.name == "XiKouPingZhi")
        {
            if (!_gmeYan.activeSelf && labGaoMengSuanJia.linkedBys.Count == 0)
            {
                GaoMengSuanJia();
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.transform.name == this.YaoPing.name)
        {
            // Fires once the iTween move started on entry has brought the spoon within 0.01 of
            // LinkByCenter2's height.
            if (Mathf.Abs(transform.position.y - _LinkByCenter2.transform.position.y) < 0.01f)
            {
                // Filling happens here: the load appears, lifting begins, and stepnum 1 queues the
                // level-out below.
                _shangSheng = true;
                _gmeYan.SetActive(true);
                stepnum = 1;
            }
            if (stepnum == 1)
            {
                iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 1.0f);
                stepnum = 0;
            }
        }

        // Keeps the spoon at least 0.155 high and at z 0 while it overlaps the cap.
        if (other.transform.name == this._XiKouPingGai.name)
        {
            Vector3 a = transform.position;
            if (transform.position.y < 0.155f) transform.position = new Vector3(a.x, 0.155f, 0);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.name == this.YaoPing.name)
        {
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Pins the spoon to z 0 after any collision.
        transform.position =new Vector3( transform.position.x, transform.position.y,0);
    }

    void fun(Vector3 value)
    {
        this.gameObject.transform.position = value;
    }
    /// <summary>
    /// Only entries whose symbol equals ypName are reduced.
    /// </summary>
    void GaoMengSuanJia()
    {
        for (int i=0;i< labGaoMengSuanJia.chemContainer.yp.Count;i++)
        {
            if(labGaoMengSuanJia.chemContainer.yp[i].symbol == ypName)
            {
                ChemYP yp = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(ypName)];
                // YaoShaoLiang is taken as grams: 0.5 g at a fenziliang of 100 removes 0.005 mol.
                float molAdd = YaoShaoLiang/ yp.fenziliang;
                labGaoMengSuanJia.chemContainer.yp_mol[i] -= molAdd;
                LabRongQi.UpdateChemContainer(labGaoMengSuanJia.chemContainer, 0);
            }
        }
    }
    /// <summary>
    /// Returns the container's cut-plane height for its current tilt, using forceDeg when
    /// isForceDeg is set and otherwise oldTalmeRelDeg.
    /// </summary>
    float YeMian(LabObjectChem labObj)
    {
        float deg;
        if (labObj.labRongQi.isForceDeg)
            deg = labObj.labRongQi.forceDeg * Mathf.Deg2Rad;
        else deg = (labObj.labRongQi.oldTalmeRelDeg) * Mathf.Deg2Rad;
        // y·cos + x·sin of the tilt; at 0 degrees this is just cutPlanePosition.y.
        return labObj.labRongQi.cutPlanePosition.y * Mathf.Cos(deg) + labObj.labRongQi.cutPlanePosition.x * Mathf.Sin(deg);
    }
    
}
