/*
 * Tracks which other lab object's root sits in this flask-mouth trigger, through the parent's
 * shared CollideByYaoChi field: enter claims it only while empty, and exit clears it only for the
 * holder. Stay also warns when an "enemitanguan01" collider touches the mouth of a flask holding
 * no solid. The trigger handlers rely on Start having filled both references from the parent.
 */
using UnityEngine;

public class chm_gao_058_YCcollider  : MonoBehaviour {
    //壶口身上的碰撞脚本
    chm_gao_058_YaoChi yaochi;//和上面的一样都是壶口上的
    LabObjectChem labYaoChi;
    void Start () {
        yaochi = transform.parent.GetComponent<chm_gao_058_YaoChi>();
        labYaoChi = Lab3D.FindLabObjectByGameObject (transform.parent.gameObject) as LabObjectChem;
    }
	
	
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        // While another object holds the mouth, new arrivals are ignored until it leaves.
        if (yaochi.CollideByYaoChi == null)
        {
            if (other.gameObject.name == "shiguan01Solid01") { 
                return;
            }
            LabObjectChem labObject = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(other.gameObject, 1)) as LabObjectChem;
            // Skips objects not registered as chemistry lab objects and the flask itself.
            if (labObject != null && labObject.gmeObj != transform.parent.gameObject)
            {
                // Objects named with this prefix are only accepted while their first child is
                // active.
                if (!labObject.gmeObj.name.StartsWith("TUBE_NAME_PREFIX") || labObject.gmeObj.transform.GetChild(0).gameObject.activeSelf)
                {
                    yaochi.CollideByYaoChi = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        //当弯曲的延长管离开的时候要初始化重置壶口
        if(yaochi.CollideByYaoChi != null && yaochi.CollideByYaoChi == Lab3D.GetRootGameObjectFormChild(other.gameObject, 1))
        {
            // Only the holder's own exit resets the mouth, so another object leaving has no
            // effect.
            yaochi.CollideByYaoChi = null;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (yaochi.CollideByYaoChi != null && yaochi.CollideByYaoChi == Lab3D.GetRootGameObjectFormChild(other.gameObject, 1))
        {
            yaochi.CollideByYaoChi = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);
        }
        LabObject labObject = null;
        if (!other.name.StartsWith("enemitanguan01")) { 
            return;
        }
        labObject = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(other.gameObject, 1));
        if (labObject == null)
        {
            return;
        }
        if (labObject.linkedBys.Count >= 2)
        {//该容器已经装满了
            return;
        }
        if(labYaoChi == null)
        {
            return;
        }
        // Any positive solid volume returns here; zero, negative or NaN volume goes on to the warning.
        if(labYaoChi.chemContainer.all_guti_tiji > 0)
        {
            return;
        }
        if (labYaoChi.gmeObj.layer != LayerMask.NameToLayer("Clickable"))
        {
            return;
        }
        // The warning only shows while the mouse state is MouseDown, not on mere contact.
        if (Lab3D.mouseState == MouseState.MouseDown)
        {
            WaringMessage._instance.ShowWarningMesssage("请先为仪器加入固体",0,3);
        }
    }
}
