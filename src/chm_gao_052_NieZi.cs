/*
 * Registers the attached object as a lab item with position, rotation and velocity limits and a
 * one-entry menu, then each frame keeps it inside those limits and in step with its links. When an
 * unparented collider whose name starts with "chm_267NaKuaiZi" enters its trigger, the object
 * takes it as Na, swaps bigNieZi for smallNieZi and sets isHaveNa. While isHaveNa is set, Update
 * casts a short ray down, and over a matching LabObjectChem container it hands Na to that
 * container. Awake must run first, because it builds labObj, which every other method reads.
 */
using UnityEngine;

public class chm_gao_052_NieZi : MonoBehaviour
{
    private LabObject labObj;
    public GameObject bigNieZi;
    public GameObject smallNieZi;

    private bool isHaveNa;
    private bool isMove;

    private GameObject Na;

    private Ray ray;
    private RaycastHit hit;
    //Lab3D.FixPosition 的限制类型：0 不限，1 定在最小值，2 夹在最小最大之间
    static class LimitType { public const int FREE = 0, FIXED = 1, LIMIT = 2; }

    void Awake()
    {
        // ObjNameNO is post-incremented, so the name uses the old counter and showName subtracts 1
        // to show the same number; a counter of 5 gives the suffix 5 in both and leaves 6.
        gameObject.name = "chm_261NieZi" + Lab3D.ObjNameNO++;
        labObj = new LabObject();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "捏子" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";
        labObj.prefabName = "";

        //保存初始位置
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = LimitType.LIMIT;
        labObj.limitPYType = LimitType.LIMIT;
        labObj.limitPZType = LimitType.LIMIT;

        // The allowed box sits 0.08 inside the desktop in x, 0.04 inside in z and 0.005 above its
        // minimum y; the maximum y is desktopMax.y + 2000, which leaves height open upward.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f,
                                              Lab3D.labScene.desktopMin.y + 0.005f,
                                              Lab3D.labScene.desktopMin.z + 0.04f);

        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.08f,
                                              Lab3D.labScene.desktopMax.y + 2000,
                                              Lab3D.labScene.desktopMax.z - 0.04f);

        // Following the LimitType rule, X and Y rotation are pinned to limitMinEulerAngles (zero)
        // while Z rotation is left free.
        labObj.limitEXType = LimitType.FIXED;
        labObj.limitEYType = LimitType.FIXED;
        labObj.limitEZType = LimitType.FREE;

        labObj.limitMinEulerAngles = new Vector3(0f, 0f, 0f);

        // All three velocity axes are pinned to limitMinVelocity, so the object is held at zero
        // velocity.
        labObj.limitVXType = LimitType.FIXED;
        labObj.limitVYType = LimitType.FIXED;
        labObj.limitVZType = LimitType.FIXED;

        labObj.limitMinVelocity = new Vector3(0f, 0f, 0f);

        Lab3D.AddTCBoxA(labObj, "贴磁属性");//添加贴磁属性
        labObj.isMenuEnable = true;

        //保存菜单
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(30, 30, 0);
        labObj.labMenu.iCount = 1;
        labObj.labMenu.strMenu = new string[1];
        labObj.labMenu.iMenuState = new int[1];
        labObj.labMenu.strMenu[0] = "删除";
        labObj.labMenu.iMenuState[0] = 0;

        labObj.settingDialogName = "";
        // Adding to Lab3D.labObjs is what lets searches by gmeObj, such as the container lookup in
        // Update, find lab objects.
        Lab3D.labObjs.Add(labObj);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Rotation is reset to identity before Rotate, so eulerAngles0 is applied from scratch
        // instead of being added to the current rotation.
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
        // Running Update once here applies the clamps and link updates before the first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
            gameObject.layer = LayerMask.NameToLayer("MoveLayerName");

        if (isHaveNa)
        {
            ray.origin = transform.position;
            ray.direction = Vector3.down;

            // The mask is the chm_267NaKuaiZi layer bit inverted, so the ray ignores that layer
            // and can hit every other one.
            int mask = (1 << LayerMask.NameToLayer("chm_267NaKuaiZi"));
            mask = ~mask;

            // The ray is only 0.02 units long, so it finds a container only when one lies directly
            // below and close.
            if (Physics.Raycast(ray, out hit, 0.02f, mask))
            {
                // The hit collider is resolved to its root, and labObjs is searched for the entry
                // with that gmeObj; the as cast leaves chem null for entries that are not
                // LabObjectChem, and then nothing happens.
                GameObject obj = Lab3D.GetRootGameObjectFormChild(hit.collider.gameObject, 1);
                LabObjectChem chem = null;
                if (obj.name.StartsWith("ContainerNamePrefix"))
                {
                    for (int i = 0; i < Lab3D.labObjs.Count; i++)
                    {
                        if (Lab3D.labObjs[i].gmeObj == obj)
                        {
                            chem = Lab3D.labObjs[i] as LabObjectChem;
                            break;
                        }
                    }
                }
                if (chem != null)
                {
                    if (chem.chemContainer.GetYPIndex("chm_133XiaoHanDan") != -1 ||
                        chem.chemContainer.GetYPIndex("naB") != -1)
                    {
                        // Only x is aligned with the container. Na is reparented so it follows the
                        // container, and it glides over 0.5 s to 0.006 above the container's
                        // origin. Clearing isHaveNa stops the drop from repeating.
                        transform.position = new Vector3(chem.gmeObj.transform.position.x, transform.position.y, transform.position.z);
                        Na.transform.parent = chem.gmeObj.transform;

                        iTween.MoveTo(Na, new Vector3(chem.gmeObj.transform.position.x, chem.gmeObj.transform.position.y + 0.006f, chem.gmeObj.transform.position.z), 0.5f);
                        isHaveNa = false;
                    }
                }
            }
        }

        // On the UITransparent layer with the mouse down, the object is laid at Z -90, its minimum
        // y is raised to 0.016, and its physics is paused with velocity zeroed.
        if (gameObject.layer == LayerMask.NameToLayer("UITransparent") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.transform.localEulerAngles = new Vector3(0, 0, -90f);

                labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.08f,
                                                      Lab3D.labScene.desktopMin.y + 0.016f,
                                                      Lab3D.labScene.desktopMin.z + 0.04f);

                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            }
        }
        else
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            // Otherwise gravity and kinematic settings are restored from labObj and only vertical
            // velocity is kept, which drops any horizontal drift.
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0f, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0f);
        }

        // Order matters here: properties are synced, Lab3D updates the links, the object follows
        // its links, then it is clamped, and properties are synced again so linked objects see the
        // clamped position.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos(labObj);
        UpdateTransFormForLink();
        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }


    //根据prpperty更新自己
    public void UpdateLinkByPropertys()
    {
    }

    //根据property更新其他
    public void UpdateLinkToPropertys()
    {
        // The current world position is published to each linkToProperty, so objects linked to
        // this one can follow it.
        foreach (Lab3D.LinkToProperty ltp in labObj.linkToPropertys)
        {
            ltp.position = labObj.gmeObj.transform.position;
        }
    }

    //根据LinkTo更新自己的Transform
    public void UpdateTransFormForLink()
    {
        // Link following is skipped during the same drag condition as in Update, so the user can
        // move the object freely.
        if (gameObject.layer == LayerMask.NameToLayer("UITransparent") && Lab3D.mouseState == MouseState.MouseDown)
            return;

        GameObject linkByGameObject = null;
        foreach (Lab3D.LinkedTo link in labObj.linkedTos)
        {
            // Type "0" links copy only the linked object's z, and only while on UITransparent or
            // when it is the single link. Other types make the body kinematic and place it at the
            // link position plus its offset, so later links in the list overwrite earlier ones.
            if(link.linkType == "0")
            {
                if (labObj.gmeObj.layer == LayerMask.NameToLayer("UITransparent") || labObj.linkedTos.Count == 1)
                {
                    linkByGameObject = Lab3D.FindLabObjectByGuid(link.guid).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkByGameObject.transform.position.z);
                }
            }
            else
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = link.linkByProperty.position + link.relativePosition;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.name.StartsWith("chm_267NaKuaiZi"))
        {
            // Requiring no parent means an object already held here or dropped into a container is
            // not taken again; a new one is attached 0.01 along local x.
            if(other.transform.parent == null)
            {
                other.transform.SetParent(transform);
                other.transform.localPosition = new Vector3(0.01f, 0, 0);
                Na = other.gameObject;
                isHaveNa = true;
                bigNieZi.SetActive(false);
                smallNieZi.SetActive(true);
            }
        }
    }
}
