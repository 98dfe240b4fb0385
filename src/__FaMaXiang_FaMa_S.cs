using UnityEngine;

/// <summary>
/// One-shot setup that frees the weights from this holder and records the box as each weight's
/// parent. The holder then removes itself.
/// </summary>
public class __FaMaXiang_FaMa_S : MonoBehaviour
{
    // 法码箱对象
    public GameObject gmeFaMaXiang;
    // 法码对象
    public GameObject gmeFaMa5g;
    public GameObject gmeFaMa5g2;
    public GameObject gmeFaMa10g;
    public GameObject gmeFaMa10g2;
    public GameObject gmeFaMa20g;
    public GameObject gmeFaMa50g;
    public GameObject gmeFaMa100g;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Children are detached first so the weights survive when this object is destroyed below.
        base.transform.DetachChildren();
        Lab3D.FindLabObjectByGameObject(gmeFaMa100g).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa10g2).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa5g).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa10g).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa5g2).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa50g).parentName = gmeFaMaXiang.name;
        Lab3D.FindLabObjectByGameObject(gmeFaMa20g).parentName = gmeFaMaXiang.name;
        // The holder is removed at once, before the player and control refresh runs.
        DestroyImmediate(this.gameObject);
        Lab3D.UpdatePlayerAndPlayerControl();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 根据属性使该链接的多个Gameobject使其反应对应的属性值
    public void UpdateLinkByPropertys()
    {

    }


    // 使Link到该gameobject上的物体属性更新
    public void UpdateLinkToPropertys()
    {
        
    }
}
