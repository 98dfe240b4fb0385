/*
 * Runs one piece of lab glass (a bottle-mouth lid or a flat cover) in a Unity chemistry scene.
 * Awake builds a hint label chosen by the object's name, and Start gathers child objects and the
 * two LabObjectChem records. Update parks the piece at the tube's GT marker, sets the tilt of the
 * P1 and P2 children, and spawns a copy of CaCO3_yp under NZyp while adding "NZyp" to the tube's
 * container. The trigger callbacks change the rotation and collider flags. Update and the
 * callbacks share `type` ("过量" or "背包") and `_NZstate`, and Update depends on the references that
 * Start fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_008_YP : MonoBehaviour
{
    /// <summary>
    /// The tube the piece lines up with; its position and rotation and its GT, Shiguan_LieWen and
    /// AddToLab_Guankou children are read throughout.
    /// </summary>
    public GameObject gmeShiGuan; // 拖拽指定烧杯

    public GameObject gmeGuanKouPin; // 玻璃片 管口瓶，>4mm
    public GameObject gmePinGai; // 碎片 平盖玻璃，
    /// <summary>
    /// Filled in Start by matching gmeObj in Lab3D.labObjs; it stays null if no entry matches, yet
    /// Update and OnTriggerEnter read it.
    /// </summary>
    LabObjectChem LabGuanKouPin;
    LabObjectChem LabShiGuan;
    GameObject GT; // 光团对象
    GameObject CaCO3_yp, Shiguan_LieWen;

    GameObject TishiText; // 提示
    /// <summary>
    /// Set to "过量" in Awake only for the GuanKouPing object and changed to "背包" the first time the
    /// piece settles at GT, so that settling block runs once; for other names it stays null and no
    /// string branch matches.
    /// </summary>
    string type;
    GameObject P1, P2;
    GameObject NZyp;
    private void Awake()
    {
        if (gameObject.name != ConstTerm.GuanKouPingAttachGai)
        {
            if (TishiText == null)
            {
                // 加载提示Text
                TishiText = Instantiate(Resources.Load(ConstTerm.TishiText), new Vector3(0, 38.9f, 0), Quaternion.identity) as GameObject;
                TishiText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 38.9f, 0);
                if (gameObject.name == ConstTerm.GuanKouPing)
                {
                    type = "过量";
                    TishiText.name = "YP_GuanKouPin";
                    // Assigning transform.parent keeps the world pose, so scale and z are reset
                    // afterwards to fit the canvas.
                    TishiText.transform.parent = GameObject.Find("Canvas_P").transform;
                    TishiText.transform.localScale = new Vector3(1, 1, 1);
                    TishiText.transform.localPosition = new Vector3(TishiText.transform.localPosition.x, TishiText.transform.localPosition.y, 0);
                }
            }
            if (gameObject.name == ConstTerm.GuanKouPing)
            {
                // Hidden until the lid first lands at GT in Update, where it is shown again.
                TishiText.SetActive(false);
                TishiText.GetComponent<Text>().text = "管口瓶";
            }
        }
        else if (gameObject.name == ConstTerm.PingG)
        {
            TishiText.name = "YP_PinGai";
        }
    }
    private void Start()
    {
        // Template that Update clones when it spawns the carbonate copy.
        CaCO3_yp = Lab3D.GetChildGameObjectStartsWith(gmeGuanKouPin, "chm_chu_010_CaCO3_yp");

        NZyp = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "NZyp");

        GT = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "GT");
        Shiguan_LieWen = Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "Shiguan_LieWen(Clone)");
        // If several entries share an object, the last match wins.
        foreach (var item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeGuanKouPin)
            {
                LabGuanKouPin = item as LabObjectChem;
            }
            else if (item.gmeObj == gmeShiGuan)
            {
                LabShiGuan = item as LabObjectChem;
            }
            else continue;
        }
        // These angles and this offset match the "copy present" pose that Update restores; Update
        // switches P1 and P2 between a 272° tilt and a 271° tilt.
        P2 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chm_chu_001_GuanKouPin");
        P2.transform.localEulerAngles = new Vector3(272, 270, 270);
        P1 = Lab3D.GetChildGameObjectStartsWith(this.gameObject, "chm_chu_002_A_PingGai");
        P1.transform.localEulerAngles = new Vector3(272, 90, 270);
        this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        P1.transform.localPosition = new Vector3(0, -0.000498288f, 0);
    }
    /// <summary>
    /// State 1 lasts a single frame, because the next Update moves it to 2, the value OnTriggerStay
    /// needs for its landing clamp.
    /// </summary>
    int _NZstate = 0;
    GameObject nz_yp;
    bool _IsCaCO3 = false;
    /// <summary>
    /// Set only by OnTriggerEnter, and true only while a spawned copy sits under NZyp.
    /// </summary>
    bool _NZCanBeRotate = false;
    /// <summary>
    /// 0 刚碰到试管
    /// 1 二氧化碳已生成
    /// 2 下落
    /// 3 下落完成
    /// </summary>
    void Update()
    {
        // Makes state 1, set by the spawn below or by OnTriggerEnter, become 2 one frame later.
        if (_NZstate == 1)
        {
            _NZstate = 2;
        }
        // This runs every frame while the lid stays below "watherform" and within 0.03 of the tube
        // on x. Each of those frames takes another 0.005 from the first "NZyp" entry, so the
        // amount keeps dropping while the lid rests there, stopping at zero.
        if (transform.position.y < GameObject.Find("watherform").transform.position.y)
        {
            if (Mathf.Abs(transform.position.x - gmeShiGuan.transform.position.x) <= 0.03f)
            {
                for (int i = 0; i < LabGuanKouPin.chemContainer.yp.Count; i++)
                {
                    if (LabGuanKouPin.chemContainer.yp[i].symbol == "NZyp")
                    {
                        // yp and yp_mol are parallel lists, so index i ties the symbol to its
                        // amount; for example 0.02 reaches zero after four frames.
                        LabGuanKouPin.chemContainer.yp_mol[i] -= 0.005f;
                        if (LabGuanKouPin.chemContainer.yp_mol[i] < 0)
                            LabGuanKouPin.chemContainer.yp_mol[i] = 0;
                        // State 3 is set even when the amount is already zero, and it blocks both
                        // the spawn (which needs 0) and the landing clamp (which needs 2).
                        _NZstate = 3;
                        break;
                    }
                }
            }
        }
        if (gameObject.name == ConstTerm.GuanKouPing)
        {

            // True only after OnTriggerStay has parented the piece to the tube.
            if (transform.parent == gmeShiGuan.transform)
            {
                // Once at or below the tube's origin, gravity stops, the bottle collider and the
                // crack mesh turn on, and the piece snaps to GT.
                if (transform.position.y <= gmeShiGuan.transform.position.y)
                {
                    {
                        GetComponent<Rigidbody>().useGravity = false;
                        {
                            gmeGuanKouPin.GetComponent<CapsuleCollider>().enabled = true;
                            {
                                Shiguan_LieWen.GetComponent<MeshRenderer>().enabled = true;
                                transform.position = GT.transform.position;

                                if (type == "过量")
                                {
                                    Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "AddToLab_Guankou").gameObject.GetComponent<MeshRenderer>().enabled = false;
                                    TishiText.SetActive(true);
                                    type = "背包";
                                }
                            }
                        }
                    }
                }
            }

            // Unity's Vector3 == is approximate (within about 1e-5), so after the snap to GT this
            // holds even with float drift.
            if (transform.position == GT.transform.position)
            {
                if (type == "过量")
                {
                    gmeGuanKouPin.GetComponent<CapsuleCollider>().enabled = false;
                    transform.GetComponent<BoxCollider>().isTrigger = true;
                }
                // localEulerAngles reports angles in 0–360, so this matches the value
                // OnTriggerEnter writes, and a tilt of -90 set at 229 reads back as 270.
                if (transform.localEulerAngles == new Vector3(0, 0, 270))
                {
                    // The NZyp child must lie within 0.12 units of the bottle.
                    if (Vector3.Distance(NZyp.transform.position, gmeGuanKouPin.transform.position) < 0.12f)
                    {
                        if (type == "过量")
                        {
                            GetComponent<Rigidbody>().isKinematic = true;
                            Debug.Log("过量会触发");
                            if (_NZCanBeRotate)
                            {
                                transform.localEulerAngles = new Vector3(0, 0, 0);
                            }
                            LabRongQi.UpdateChemContainer(LabGuanKouPin.chemContainer, 0);
                        }
                        gmeGuanKouPin.GetComponent<SphereCollider>().enabled = false;
                    }
                }
            }
            // 小屋下落
            // 插入上盖
            if (NZyp.transform.Find("chm_chu_002_NZyp") == null)
            {
                P1.transform.localEulerAngles = new Vector3(271, 90, 270);
                P1.transform.localPosition = new Vector3(0, -0.0002f, 0);
                P2.transform.localEulerAngles = new Vector3(271, 270, 270);
            }
            else
            {
                P1.transform.localEulerAngles = new Vector3(272, 90, 270);
                P1.transform.localPosition = new Vector3(0, -0.000498288f, 0);
                P2.transform.localEulerAngles = new Vector3(272, 270, 270);
            }

            // 生成
            if (type == "过量")
            {
                // Spawning needs state 0, and each spawn moves the state to 1, so another copy
                // appears only after OnTriggerStay resets the state to 0.
                if (transform.localEulerAngles == new Vector3(0, 0, 270))
                {
                    // 生成二氧化碳
                    if (_NZstate == 0)
                    {
                        {
                            // Puts "NZyp" into the tube's container, while the Update decrement
                            // reads the bottle's container.
                            LabShiGuan.chemContainer.AddYP("NZyp", 0.005f);
                            {
                                // 触发生成二氧化碳
                                nz_yp = Instantiate(CaCO3_yp, NZyp.transform.position, new Quaternion(Random.Range(0, 360),
                                                                                                  Random.Range(0, 360),
                                                                                                  Random.Range(0, 360),
                                                                                                  Random.Range(0, 360)));
                                // This exact name is what the Find calls elsewhere look for to
                                // tell whether a copy exists.
                                nz_yp.name = "chm_chu_002_NZyp";
                                nz_yp.transform.parent = NZyp.transform;
                                _NZstate = 1;
                            }
                        }
                    }
                }
                else if (nz_yp != null)
                {
                    // When the lid is not tilted to 270, an existing copy is activated again
                    // instead of a new one being spawned.
                    nz_yp.SetActive(true);
                }
            }
        }
        else if (gameObject.name == ConstTerm.PingG)
        {
        }
        else
        {
            // Objects named neither GuanKouPing nor PingG remove themselves on their first Update.
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    { // 进入试管 或者 进入管口瓶
        if (other.name == "chm_chu_008_YP")
        {
            // Nothing happens while the bottle has no links.
            if (LabGuanKouPin.linkedBys.Count == 0)
            {
                return;
            }
            if (type == "背包")
            {
                if (transform.localEulerAngles == new Vector3(0, 0, 0))
                {
                    _NZstate = 1;
                    // Example: with the tube's z at 0 this gives -90, which reads back as 270 and
                    // so meets the tilt checks in Update.
                    transform.localEulerAngles = gmeShiGuan.transform.localEulerAngles - new Vector3(0, 0, 90);
                }
                return;
            }
            else if (type == "过量")
            {
                // 只有一个下方有碳酸盐
                if (NZyp.transform.Find("chm_chu_002_NZyp") != null)
                {
                    _NZCanBeRotate = true; // 检测到的时候开启转动
                }
                else
                {
                    _NZCanBeRotate = false;
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                P1.transform.localEulerAngles = new Vector3(271, 90, 270);
            }
            else Debug.Log("板型不同");
        }
        else if (other.name == gmeGuanKouPin.name)
        {
            if (LabGuanKouPin.linkedBys.Count == 0)
            {
                return;
            }
            if (type == "过量")
            {
                // Tilting to 270 turns on the spawn branch and the GT checks in Update.
                transform.localEulerAngles = new Vector3(0, 0, 270);
            }
            else if (type == "背包") { }
            else
            {
                Debug.Log("板型不同");
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "chm_chu_008_YP")
        {
            // Nothing happens on exit unless a spawned copy exists; both types then return the lid
            // to zero rotation.
            if (NZyp.transform.Find("chm_chu_002_NZyp") == null)
                return;
            if (type == "背包")
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (type == "过量")
            {
                // 打开上盖
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // The checks below run only when the lid is under the tube origin, within 0.01 on x and,
        // for most of them, with the tube exactly upright (z == 0).
        if (transform.position.y < gmeShiGuan.transform.position.y)
        {
            if (Mathf.Abs(transform.position.x - gmeShiGuan.transform.position.x) <= 0.01f)
            {
                if (gmeShiGuan.transform.localEulerAngles.z == 0)
                {
                    transform.position = new Vector3(transform.position.x, gmeShiGuan.transform.position.y, transform.position.z);
                    // While the AddToLab_Guankou mesh is visible, the lid is attached to the tube,
                    // which starts the parented block in Update.
                    if (Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "AddToLab_Guankou").gameObject.GetComponent<MeshRenderer>().enabled)
                    {
                        transform.SetParent(gmeShiGuan.transform);
                        GetComponent<Rigidbody>().useGravity = false;
                        transform.GetComponent<BoxCollider>().isTrigger = true;
                    }
                    else
                    {
                        if (Shiguan_LieWen.GetComponent<MeshRenderer>().enabled)
                        {
                            if (_NZstate == 2)
                            {
                                // Only while falling (state 2): a lid below 0.1231 world y is
                                // lifted to 0.1232 and becomes kinematic with a solid collider, so
                                // it rests there.
                                if (transform.position.y < 0.1231f)
                                {
                                    transform.position = new Vector3(transform.position.x, 0.1232f, transform.position.z);
                                    GetComponent<Rigidbody>().isKinematic = true;
                                    GetComponent<BoxCollider>().isTrigger = false;
                                }
                            }
                        }
                        else
                        {
                            transform.GetComponent<BoxCollider>().isTrigger = true;
                            // The lid is left in place while falling; otherwise it snaps to GT.
                            if (_NZstate != 2)
                                transform.position = GT.transform.position;

                            // Detaches AddToLab_Guankou from the tube, shows the crack and resets
                            // the state to 0 so that Update can spawn again.
                            Lab3D.GetChildGameObjectStartsWith(gmeShiGuan, "AddToLab_Guankou").transform.parent = null;
                            Shiguan_LieWen.GetComponent<MeshRenderer>().enabled = true;
                            _NZstate = 0;
                        }
                    }
                }
                else
                {
                    // When the tube is tilted, only contact with the tube itself turns the lid's
                    // collider into a trigger.
                    if (other.name == gmeShiGuan.name)
                    {
                        transform.GetComponent<BoxCollider>().isTrigger = true;
                    }
                }
            }
            else
            {
                if (type == "过量")
                {
                    if (other.name == gmeShiGuan.name)
                    {
                        transform.GetComponent<BoxCollider>().isTrigger = true;
                    }
                    else
                    {
                        transform.GetComponent<BoxCollider>().isTrigger = true;
                    }
                }
            }
        }
        else if (type == "过量")
        {
            if (other.name == gmeShiGuan.name)
            {
                transform.GetComponent<BoxCollider>().isTrigger = true;
            }
        }
    }

    /// <summary>
    /// Straight-line distance between two points; for example (3,4,0) and (0,0,0) give 5, the same
    /// as Vector3.Distance.
    /// </summary>
    float Juli(Vector3 start, Vector3 end)
    {
        Vector3 difference = start - end;
        return Mathf.Sqrt(Mathf.Pow(difference.x, 2) + Mathf.Pow(difference.y, 2) + Mathf.Pow(difference.z, 2));
    }
}
