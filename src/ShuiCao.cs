/*
 * Keeps a pair of ShaoBei objects seated on this object. Trigger callbacks set a flag for each
 * ShaoBei while it overlaps, and Update acts once both flags are set: it pulls the pair to fixed
 * offsets around this object's x if they are more than 0.0571 apart, or else recentres this object
 * between them. Each frame then ends by applying the links stored on the LabObjectChem that Awake
 * builds and registers.
 */
using UnityEngine;
using Valve.VR;
using static Lab3D;
using DG.Tweening;

public partial class ShuiCao : MonoBehaviour
{
    public GameObject ShaoBeiA;
    public GameObject ShaoBeiB;
    Vector3 _ShaoBeiA;
    Vector3 _ShaoBeiB;

    public GameObject DiGuanA;
    public GameObject DiGuanB;


    /// <summary>
    /// Set while ShaoBeiA or ShaoBeiB overlaps this trigger; Update needs both before it aligns
    /// anything.
    /// </summary>
    bool _A;
    bool _B;

    public bool _InShuiCao;

    GameObject gmeObjMain;
    LabObjectChem labObj;
    void Awake()
    {
            gmeObjMain = gameObject;

            labObj = new LabObjectChem();
            labObj.gmeObj = gmeObjMain;
            labObj.name = gmeObjMain.name;
            // The display name takes Lab3D.ObjNameNO minus one as its suffix.
            labObj.showName = "ShuiCao" + (Lab3D.ObjNameNO - 1);
            labObj.parentName = "";
            labObj.chemContainer.labObj = labObj;
            Lab3D.AddTCBoxA(labObj, "ShuiCao");
            return;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _ShaoBeiA = ShaoBeiA.transform.position;
        _ShaoBeiB = ShaoBeiB.transform.position;

        // While this object is being dragged with the mouse held, it is kept at y 0.1649 or above
        // and at a rotation of (0, 0, 180).
        if (gameObject.layer == LayerMask.NameToLayer("LabObj_DragNow") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (transform.position.y < 0.1649f)
            {
                transform.position = new Vector3(transform.position.x, 0.1649f, transform.position.z);
            }
            transform.localEulerAngles = new Vector3(0, 0, 180);
        }

        if (_A == true && _B == true)
        {
            // Measured in 3D, so a height gap counts too; beyond 0.0571 the pair is pulled back
            // instead of this object moving.
            if (Vector3.Distance(_ShaoBeiA, _ShaoBeiB) > 0.0571f)//限制距离
            {
                // The ShaoBei with the smaller x goes 0.0255528 left of this object's x and the
                // other goes as far right; if both x values are equal, neither branch runs.
                if (ShaoBeiA.transform.position.x < ShaoBeiB.transform.position.x)
                {
                    ShaoBeiA.transform.position = new Vector3(transform.position.x - 0.0255528f, ShaoBeiB.transform.position.y, ShaoBeiB.transform.position.z);//左瓶盖
                    ShaoBeiB.transform.position = new Vector3(transform.position.x + 0.0255528f, ShaoBeiA.transform.position.y, ShaoBeiA.transform.position.z);//右瓶盖
                }
                else if (ShaoBeiA.transform.position.x > ShaoBeiB.transform.position.x)
                {
                    ShaoBeiA.transform.position = new Vector3(transform.position.x + 0.0255528f, ShaoBeiA.transform.position.y, ShaoBeiA.transform.position.z);//右瓶盖
                    ShaoBeiB.transform.position = new Vector3(transform.position.x - 0.0255528f, ShaoBeiA.transform.position.y, ShaoBeiA.transform.position.z);//左瓶盖
                }
            }
            else
            {
                ShuiCaoPosition();
            }
            _InShuiCao = true;
        }
        else
        {
            _InShuiCao = false;
        }

        // Runs after the alignment, so a link can override this object's position in the same
        // frame.
        UpdateTransFormForLink();
    }

    void OnTriggerEnter(Collider other)
    {
        // Objects are matched by name, so any collider with a ShaoBei's name sets the same flag.
        if (other.name == ShaoBeiA.name)
        {
            _A = true;
        }
        else if (other.name == ShaoBeiB.name)
        {
            _B = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.name == ShaoBeiA.name)
        {
            _A = true;
        }
        else if (other.name == ShaoBeiB.name)
        {
            _B = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == ShaoBeiA.name)
        {
            _A = false;
        }
        if (other.name == ShaoBeiB.name)
        {
            _B = false;
        }
    }
    void ShuiCaoPosition()
    {
        // Moves this object to the x midpoint of the pair: with A.x 0.10 and B.x 0.06 the distance
        // is 0.04, and the new x is 0.10 - 0.02 = 0.08. If both x values are equal, it does not
        // move.
        float distance = Mathf.Abs(_ShaoBeiA.x - _ShaoBeiB.x);
        if (distance <= 0.0571f)
        {
            if (_ShaoBeiA.x > _ShaoBeiB.x)
            {
                transform.position = new Vector3(_ShaoBeiA.x - distance / 2, transform.position.y, transform.position.z);
            }
            else if (_ShaoBeiA.x < _ShaoBeiB.x)
            {
                transform.position = new Vector3(_ShaoBeiB.x - distance / 2, transform.position.y, transform.position.z);
            }
        }
        else
        {
            // Past 0.0571 in x, this object snaps to the x of whichever ShaoBei is nearer in 3D,
            // or to ShaoBeiB on a tie.
            float dis1 = Vector3.Distance(transform.position, ShaoBeiA.transform.position);
            float dis2 = Vector3.Distance(transform.position, ShaoBeiB.transform.position);
            if (dis1 < dis2)
            {
                transform.position = new Vector3(ShaoBeiA.transform.position.x, transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(ShaoBeiB.transform.position.x, transform.position.y, transform.position.z);
            }
        }
    }

    public void UpdateTransFormForLink()
    {
        // No link is applied while the user drags with the mouse held, so the drag is not
        // overridden.
        if (gmeObjMain.layer == LayerMask.NameToLayer("LabObj_DragNow"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }
        foreach (LinkedTo target in labObj.linkedTos)
        {
            // A FullMatch link copies only the linked object's z, and only while dragging or when
            // it is the sole link; a guid with no object is skipped.
            if (target.linkType == "FullMatch")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("LabObj_DragNow") || labObj.linkedTos.Count == 1)
                {
                    if (Lab3D.FindLabObjectByGuid(target.guid) != null)
                    {
                        GameObject linkedObj = Lab3D.FindLabObjectByGuid(target.guid).gmeObj;
                        labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
                    }
                }
            }
            else
            {
                // Other links make the body kinematic and set its position to the linked transform
                // plus the stored offset; with several such links, the last one wins.
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = target.linkByProperty.position + target.relativePosition;
            }
        }
    }
}
