using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds one slider to one of two valve fields on the enclosing lab object: strType "fSwitch1", or
/// "fSwitch2" and the separating funnel's tap panels "ShuXiang" and "HengXiang"; any other type
/// reads and writes nothing.
/// </summary>
public class chm_FaMen : MonoBehaviour
{
    public GameObject gmeSlider;
    public string strType;
    public Text textClose;
    public Text textOpen;
    private LabObject labObject;
    void Start()
    {
        // If no lab object is found, the slider keeps its default and later changes are ignored.
        labObject = Lab3D.FindLabObjectByGameObject(Lab3D.GetRootGameObjectFormChild(gameObject, 1));
        if (labObject != null)
        {
            switch (strType)
            {
                case "fSwitch1":
                    gmeSlider.GetComponent<Slider>().value = labObject.fSwitch1;
                    break;
                case "fSwitch2":
                case "ShuXiang":
                case "HengXiang":
                    gmeSlider.GetComponent<Slider>().value = labObject.fSwitch2;
                    break;
            }
        }
        textClose.text = Lab3D.languagesDic["Text_Delicacy"];
        textOpen.text = Lab3D.languagesDic["Text_Delicacy_mm"];
    }

    public void OnSliderDown()
    {
        // Flags that a control is being dragged.
        Lab3D.isMouseCtrlButton = true;
    }

    public void OnSliderValueChange()
    {
        // Slider events can fire before Start resolves the lab object.
        if (labObject == null)
        {
            return;
        }
        switch (strType)
        {
            case "fSwitch1":
                labObject.fSwitch1 = ((Slider)gmeSlider.GetComponent("Slider")).value;
                break;
            case "fSwitch2":
            case "ShuXiang":
            case "HengXiang":
                labObject.fSwitch2 = ((Slider)gmeSlider.GetComponent("Slider")).value;
                break;
        }
    }
}
