/*
 * Drives one of two behaviours, picked by the game object's name: a loose sample that drops into
 * gmeShiGuan, or a holder whose NZyp slot takes a copy of a sample from gmeGuanKouPin and lets it
 * go at gmeShiGuan. Start caches child objects, and the LabObjectChem entries for both vessels,
 * from Lab3D.labObjs. Update and the trigger callbacks then step _NZstate: the trigger keyed 26160
 * sets 1, a spawn sets 2, and a release sets 0. A held copy is found each time by searching NZyp
 * for a child with the sample name, not through a flag. When a sample reaches GT it adds its
 * substance to gmeShiGuan's container and destroys itself, and an upright gmeShiGuan also swaps
 * meshes, shows a hint and pauses time.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Math = System.Math;
using Random = UnityEngine.Random;


public partial class QuGTKLYaoPin: MonoBehaviour
{
    /// <summary>
    /// Target vessel. GT and the crack mesh are taken from its children, and trigger partners are
    /// matched against its name.
    /// </summary>
    public GameObject gmeShiGuan;
    public GameObject gmeGuanKouPin;
    public GameObject gmePinGai;

    /// <summary>
    /// Set in Start by matching gmeObj. Its linkedBys count gates spawning, tilting and the height
    /// push, and its chemContainer is debited for each copy made.
    /// </summary>
    LabObjectChem LabGuanKouPin;
    /// <summary>
    /// Set the same way for gmeShiGuan. A sample that reaches GT credits its chemContainer.
    /// </summary>
    LabObjectChem LabShiGuan;
    /// <summary>
    /// Child of gmeShiGuan. Its world position is both where samples are snapped and the point at
    /// which a sample counts as delivered.
    /// </summary>
    GameObject GT;
    /// <summary>
    /// Child of gmeGuanKouPin that the holder clones into NZyp.
    /// </summary>
    GameObject CaCO3_yp;
    /// <summary>
    /// Child mesh of gmeShiGuan that is switched on by an upright delivery. Once it is on, samples
    /// are no longer parented to or released into gmeShiGuan.
    /// </summary>
    GameObject Shiguan_LieWen;
    public Text TishiText;
    /// <summary>
    /// Holds the string for key 82728 (sample mode) or for key 18618 (holder mode). For any other
    /// name it stays null, so every mode branch below stays idle.
    /// </summary>
    string type;
    /// <summary>
    /// P1 and P2 take one fixed pose (272 degrees) while NZyp is empty and another (271 degrees, P1
    /// raised to -0.0002) while it holds a sample or touches the key-26160 object.
    /// </summary>
    GameObject P1;
    GameObject P2;
    /// <summary>
    /// Slot under the holder. A child carrying the key-82728 name counts as a held sample.
    /// </summary>
    GameObject NZyp;
    int _NZstate=0;
    GameObject nz_yp;
    bool _IsCaCO3;//是否为碳酸钙药品
    /// <summary>
    /// Set when the holder is tilted at gmeGuanKouPin and cleared when it is aligned at gmeShiGuan.
    /// While it is set, a held sample 0.12 or more away from gmeGuanKouPin makes Update level the
    /// holder.
    /// </summary>
    bool _NZCanBeRotate;
    /// <summary>
    /// Local rotation the copy had right after being parented to NZyp. It is reapplied on snap
    /// while this instance's _NZstate is 2.
    /// </summary>
    Vector3 Yp_rotate;

    [MethodImpl(MethodImplOptions.NoInlining)] void Awake()
    {
        // The holder's name (key 82736) maps to a different string (key 18618), so every holder
        // check compares against key 18618.
        if (this.gameObject.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728))
        {
            type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728);
        }
        else if (this.gameObject.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82736))
        {
            type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void Start()
    {
        this.Shiguan_LieWen = Lab3D.GetChildGameObjectStartsWith(this.gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(90204));
        this.GT = Lab3D.GetChildGameObjectStartsWith(this.gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82950));
        this.CaCO3_yp = Lab3D.GetChildGameObjectStartsWith(this.gmeGuanKouPin, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82962));
        if (this.type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618))
        {
            // Resets the holder to the empty-slot pose, with the same values Update writes while
            // NZyp holds nothing.
            this.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            this.P1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(53218));
            this.P2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82980));
            this.NZyp = Lab3D.GetChildGameObjectStartsWith(this.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82996));
            this.P1.transform.localEulerAngles = new Vector3(272f, 90f, 270f);
            this.P1.transform.localPosition = new Vector3(0f, -0.000498288f, 0f);
            this.P2.transform.localEulerAngles = new Vector3(272f, 270f, 270f);
        }
        // A later match overwrites an earlier one, and no match leaves the field null.
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            if (labObject.gmeObj == gmeGuanKouPin)
            {
                LabGuanKouPin = (labObject as LabObjectChem);
            }
            if (labObject.gmeObj == gmeShiGuan)
            {
                LabShiGuan = (labObject as LabObjectChem);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void Update()
    {
        if (this.gameObject.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728))
        {
            type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728);
        }
        else if (this.gameObject.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82736))
        {
            type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618);
        }

        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728))
        {
            // Acts only once the sample is a child of gmeShiGuan (OnTriggerStay sets this) and
            // sits at or below gmeShiGuan's origin.
            if (this.transform.parent == this.gmeShiGuan.transform
                && this.transform.position.y <= this.gmeShiGuan.transform.position.y)
            {
                Debug.Log(this.transform.position);
                // Example: gmeShiGuan at x=0.50 and sample at x=0.52 differ by 0.02, which is
                // within 0.03. The sample then snaps to GT and turns into a kinematic trigger, so
                // physics no longer moves it.
                if (Mathf.Abs(this.transform.position.x - this.gmeShiGuan.transform.position.x) <= 0.03f)
                {
                    this.transform.position = this.GT.transform.position;
                    this.transform.GetComponent<BoxCollider>().isTrigger = true;
                    this.GetComponent<Rigidbody>().useGravity = false;
                    this.GetComponent<Rigidbody>().isKinematic = true;
                    if (this._NZstate == 2)
                    {
                        this.transform.localEulerAngles = this.Yp_rotate;
                        this._NZstate = 3;
                    }
                }
            }
            // Unity's Vector3 == accepts differences under about 1e-5, so a snap to GT, here or in
            // OnTriggerStay, passes this test.
            if (this.transform.position == this.GT.transform.position)
            {
                // Credits 0.01 of the key-82094 substance. The Destroy below takes effect at frame
                // end, so this runs once per sample.
                LabShiGuan.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82094), 0.01f);
                // Exact float comparison, so any nonzero local z angle skips the crack, hint and
                // pause.
                if (gmeShiGuan.transform.localEulerAngles.z == 0f)
                {
                    Shiguan_LieWen.GetComponent<MeshRenderer>().enabled = true;
                    Lab3D.GetChildGameObjectStartsWith(this.gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390)).gameObject.GetComponent<MeshRenderer>().enabled = false;
                    this.TishiText.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(91196);
                    // timeScale 0 halts physics and time-scaled motion for the whole scene, and
                    // nothing in this class sets it back.
                    UnityEngine.Time.timeScale = 0f;
                    Debug.Log(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(83004));
                }
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }

        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618))
        {
            if (NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) == null)
            {
                // Spawns only when armed (state 1) and gmeGuanKouPin has no linkedBys. Moving to
                // state 2 keeps a later empty slot from spawning again until the slot is re-armed.
                if (this._NZstate == 1 && LabGuanKouPin.linkedBys.Count == 0)
                {
                    // The copy spawns at NZyp's position with a randomly chosen rotation.
                    this.nz_yp = UnityEngine.Object.Instantiate<GameObject>(this.CaCO3_yp, this.NZyp.transform.position, new Quaternion((float)Random.Range(0, 360), (float)Random.Range(0, 360), (float)Random.Range(0, 360), (float)Random.Range(0, 360)));
                    this.nz_yp.SetActive(true);
                    // This name is what the Find calls look for, so renaming the copy is what
                    // marks the slot as full.
                    this.nz_yp.name = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728);
                    nz_yp.transform.parent = this.NZyp.transform;
                    this.Yp_rotate = this.nz_yp.transform.localEulerAngles;
                    // Takes 0.008 off every container entry whose symbol matches key 82094, then
                    // refreshes the container. With no match, the copy is still made but nothing
                    // is debited.
                    for (int i = 0; i < this.LabGuanKouPin.chemContainer.yp.Count; i++)
                    {
                        if (LabGuanKouPin.chemContainer.yp[i].symbol == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82094))
                        {
                            LabGuanKouPin.chemContainer.yp_mol[i] = LabGuanKouPin.chemContainer.yp_mol[i] - 0.008f;
                            LabRongQi.UpdateChemContainer(this.LabGuanKouPin.chemContainer, 0f);
                        }
                    }
                    this._NZstate = 2;
                }
                this.P1.transform.localEulerAngles = new Vector3(272f, 90f, 270f);
                this.P1.transform.localPosition = new Vector3(0f, -0.000498288f, 0f);
                this.P2.transform.localEulerAngles = new Vector3(272f, 270f, 270f);
            }
            else
            {
                this.P1.transform.localEulerAngles = new Vector3(271f, 90f, 270f);
                this.P1.transform.localPosition = new Vector3(0f, -0.0002f, 0f);
                this.P2.transform.localEulerAngles = new Vector3(271f, 270f, 270f);
            }

            // gmeGuanKouPin's capsule collider stays off while a sample is held.
            if (NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) == null)
            {
                gmeGuanKouPin.GetComponent<CapsuleCollider>().enabled = true;
            }
            else
            {
                gmeGuanKouPin.GetComponent<CapsuleCollider>().enabled = false;
                if (UnityEngine.Vector3.Distance(NZyp.transform.position, gmeGuanKouPin.transform.position) >= 0.12f && this._NZCanBeRotate)
                {
                    this.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
            }

            // Unity's approximate == matches a holder lying at z=270 (set on touching
            // gmeGuanKouPin). Its y is then clamped up to 0.05605631.
            if (this.transform.localEulerAngles == new Vector3(0f, 0f, 270f) && this.transform.position.y < 0.05605631f)
            {
                this.transform.position = new Vector3(this.transform.position.x, 0.05605631f, this.transform.position.z);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void OnTriggerEnter(Collider other)
    {
        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618))
        {
            // Partners are told apart by name: the key-26160 object has a fixed name, and the
            // others share the vessels' names.
            if (other.name == gmeGuanKouPin.name)
            {
                if (LabGuanKouPin.linkedBys.Count == 0 && NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) == null)
                {
                    // Tilts the holder to z=270 at gmeGuanKouPin, but only while nothing is linked
                    // to it and the slot is empty.
                    this.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    this._NZCanBeRotate = true;
                }
            }
            else if (other.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(26160))
            {
                this.P1.transform.localEulerAngles = new Vector3(271f, 90f, 270f);
                this.P1.transform.localPosition = new Vector3(0f, -0.0002f, 0f);
                this.P2.transform.localEulerAngles = new Vector3(271f, 270f, 270f);
                if (LabGuanKouPin.linkedBys.Count == 0)
                {
                    // Arms the spawn that the next Update performs.
                    this._NZstate = 1;
                }
            }
            else if (other.name == gmeShiGuan.name)
            {
                if (NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) != null)
                {
                    this._NZCanBeRotate = false;
                    // Aligns the holder to gmeShiGuan's local rotation minus 90 on z. For example,
                    // gmeShiGuan at z=30 gives the holder z=-60.
                    this.transform.localEulerAngles = gmeShiGuan.transform.localEulerAngles - new Vector3(0f, 0f, 90f);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void OnTriggerExit(Collider other)
    {
        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618))
        {
            if (other.name == this.gmeGuanKouPin.name)
            {
                if (NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) != null)
                {
                    // Moving away from gmeGuanKouPin while holding a sample levels the holder.
                    this.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
            }
            else if (other.name == gmeShiGuan.name)
            {
                if (NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) == null)
                {
                    // Leaving gmeShiGuan with an empty slot levels the holder.
                    this.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)] void OnTriggerStay(Collider other)
    {
        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728) && other.name == gmeShiGuan.name)
        {
            // Acts only while Lab3D.mouseState is None.
            if (Lab3D.mouseState == MouseState.None)
            {
                this.GetComponent<BoxCollider>().isTrigger = false;
                this.GetComponent<Rigidbody>().useGravity = true;
                float outValue;
                // outValue is ignored. All that matters is whether the position lies in some
                // container.
                if (LabRongQi.WorldPositionInWitchRongQi(this.transform.position, out outValue) != null)
                {
                    // An intact gmeShiGuan (crack hidden, key-49390 child shown) becomes the
                    // sample's parent, which Update's snap requires. Otherwise the sample is
                    // frozen where it is.
                    if (!Shiguan_LieWen.GetComponent<MeshRenderer>().enabled
                        && Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390)).gameObject.GetComponent<MeshRenderer>().enabled)
                    {
                        this.transform.SetParent(gmeShiGuan.transform);
                    }
                    else
                    {
                        this.transform.GetComponent<BoxCollider>().isTrigger = true;
                        this.GetComponent<Rigidbody>().useGravity = false;
                        this.GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
            }
            // A tighter 0.01 snap: a sample under gmeShiGuan and nearly aligned in x jumps
            // straight to GT.
            if (Mathf.Abs(this.transform.position.x - gmeShiGuan.transform.position.x) <= 0.01f
                && this.transform.position.y < gmeShiGuan.transform.position.y)
            {
                this.transform.position = GT.transform.position;
            }
            // An upright gmeShiGuan turns the sample into a trigger when it is within 0.01 in y. A
            // tilted one does so when it is within 0.01 in x.
            if (gmeShiGuan.transform.localEulerAngles.z == 0f)
            {
                if (Mathf.Abs(this.transform.position.y - gmeShiGuan.transform.position.y) <= 0.01f)
                {
                    this.transform.GetComponent<BoxCollider>().isTrigger = true;
                }
            }
            else if (Mathf.Abs(this.transform.position.x - gmeShiGuan.transform.position.x) <= 0.01f)
            {
                this.transform.GetComponent<BoxCollider>().isTrigger = true;
            }
        }

        if (type == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18618))
        {
            // Releases the held copy only in state 2, within 0.12547 of gmeShiGuan, and with
            // mouseState None. The copy turns solid, is detached from NZyp if gmeShiGuan is
            // intact, and state 0 keeps the slot disarmed until the next key-26160 touch.
            if (other.name == gmeShiGuan.name
                && this._NZstate == 2
                && NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)) != null
                && Juli(this.gmeShiGuan.transform.position, this.NZyp.transform.position) < 0.12547f
                && Lab3D.mouseState == MouseState.None)
            {
                NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)).GetComponent<BoxCollider>().isTrigger = false;
                if (!Shiguan_LieWen.GetComponent<MeshRenderer>().enabled
                    && Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(49390)).gameObject.GetComponent<MeshRenderer>().enabled)
                {
                    NZyp.transform.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(82728)).transform.parent = null;
                }
                this._NZstate = 0;
            }
            // While gmeGuanKouPin has linkedBys, a holder dipping below y=0.1231 is lifted to
            // 0.1232.
            if (other.name == gmeGuanKouPin.name
                && LabGuanKouPin.linkedBys.Count != 0
                && this.transform.position.y < 0.1231f)
            {
                this.transform.position = new Vector3(this.transform.position.x, 0.1232f, this.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Euclidean distance, the same as Vector3.Distance. For example, (1,2,2) and (0,0,0) give
    /// sqrt(1+4+4)=3.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] float Juli(UnityEngine.Vector3 start, UnityEngine.Vector3 end)
    {
        UnityEngine.Vector3 diff = start-end;
        return Mathf.Sqrt(Mathf.Pow(diff.x, 2f)+Mathf.Pow(diff.y, 2f)+Mathf.Pow(diff.z, 2f));
    }
}
