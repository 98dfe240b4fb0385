/*
 * Simulates heating and cooling of the chemical container on this object's parent. Start finds the
 * lab object whose game object is the parent and notes whether it is a chemical object. Each
 * FixedUpdate clears the heating flag, and trigger contact with a recognised heat source sets it
 * again along with a heat value. Update then raises the container temperature toward that value,
 * or lets it fall toward ambient, and derives the absolute temperature from it.
 */
using UnityEngine;

public class chm_chu_040_canbefired : MonoBehaviour
{
    LabObject labObj = null;
    LabObjectChem labObjChem = null;

    GameObject gmeParent;

    GameObject gmeCanvasMain;
    float fHeart = 0;//温度蜡加热后
    bool isHeart = false;//加热
    bool isLabObjectChem = false;//化学对象
    float fTimeStay = 0;//外面停留时间

    bool isFirstUpdate = false;

    _CanvasMain_TongBu_S _canvasMain_S;

    void Start()
    {
        gmeParent = transform.parent.gameObject;

        // The loop does not stop at a match, so the last matching entry wins. With no match,
        // labObj stays null and the object is treated as non-chemical.
        foreach (LabObject item in Lab3D.labObjs)
        {
            if (item.gmeObj == gmeParent)
            {
                labObj = item;
                labObjChem = item as LabObjectChem;
                if (labObjChem == null)
                {
                    isLabObjectChem = false;
                }
                else
                {
                    isLabObjectChem = true;
                }
            }
        }
    }
    void Update()
    {
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
            if (Lab3D.LabModel == "practice")
            {
                gmeCanvasMain = GameObject.Find("CANVAS_MAIN_OBJECT");
                if (gmeCanvasMain != null) _canvasMain_S = gmeCanvasMain.GetComponent<_CanvasMain_TongBu_S>();
                if (_canvasMain_S == null) Debug.LogError("CANVAS_MAIN_MISSING");
            }
        }
        if (!isLabObjectChem)
        {
            isHeart = false;
            return;
        }

        float shi = (labObjChem.mass / 4f) * 1000;//质量单位毫克，除以4

        // A mass of zero or less would make the divisor below zero or negative, so 0.1 is used
        // instead.
        if (shi <= 0)
        {
            Debug.LogError("参数错误" + labObjChem.name);
            shi = 0.1f;
        }

        float zhong = shi + labObjChem.chemContainer.all_zhi_liang;
        if (isHeart)
        {
            // The heating rate falls as total mass grows. For example, fHeart 500 and zhong 1000
            // give 0.5 degrees per second.
            labObjChem.chemContainer.wendu += (fHeart) / (zhong) * Time.deltaTime;
            // The heat value also caps the temperature, so 500 is the highest a lamp can reach.
            if (labObjChem.chemContainer.wendu > fHeart) labObjChem.chemContainer.wendu = fHeart;
        }
        else
        {
            //自然散热
            labObjChem.chemContainer.wendu -= (fHeart) / (zhong) * Time.deltaTime * (labObjChem.chemContainer.wenduK - Lab3D.environmentT + 50) * 0.002f;
            // Cooling runs faster the further wenduK is above ambient. The floor equals
            // environmentT once standardT is added back into wenduK.
            if (labObjChem.chemContainer.wendu < Lab3D.environmentT - Lab3D.standardT)
            {
                labObjChem.chemContainer.wendu = Lab3D.environmentT - Lab3D.standardT;
            }
        }
        labObjChem.chemContainer.wenduK = labObjChem.chemContainer.wendu + Lab3D.standardT;

        // OnTriggerStay sets isHeart again after each physics step while the contact lasts; once
        // the contact ends, cooling starts on the next frame.
    }
    void FixedUpdate()
    {
        // Cleared before the physics step, so the trigger callbacks of that step set it again.
        isHeart = false;
    }
    private void OnTriggerStay(Collider other)
    {
        string name = other.gameObject.name;
        if (name.StartsWith("chm_chu_042_lamp"))
        {
            fHeart = 500;
            isHeart = true;
        }
        else if (name.StartsWith("zsy_080_nihuagiang_gai"))//电炉加热
        {
            fHeart = 1000;
            isHeart = true;
        }
        else if (name.StartsWith("chm_chu_041_lampV2"))//火焰灯
        {
            fHeart = 500;
            isHeart = true;
        }
        else if (name.StartsWith("chm_chu_044_tanci"))
        {
            // Only containers with the hot heating type get the full 500; any other type gets 80.
            if (labObjChem != null && labObjChem.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) fHeart = 500;
            else fHeart = 80;
            isHeart = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        fTimeStay = 0f;
    }
}
