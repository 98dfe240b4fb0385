/*
 * Edits a color with four sliders and shows it on a panel image, then copies the final color to
 * the gmeReturn image when the object is disabled. Start seeds the sliders from color, and Update
 * opens the isCanSlider gate that OnSliderChanger checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class _ColorSetting_S : MonoBehaviour
{
    public Color color;
    public GameObject gmePanelColor;
    public Slider sliderR;
    public Slider sliderG;
    public Slider sliderB;
    public Slider sliderA;
    public GameObject gmeReturn;

    /// <summary>
    /// Stays false until the first Update, so slider callbacks that fire while Start sets the
    /// sliders one at a time are ignored and cannot overwrite color with a half-seeded mix.
    /// </summary>
    bool isCanSlider = false;
    void Start()
    {
        gmePanelColor.GetComponent<Image>().color = color;
        if (Lab3D.showModel == Lab3D.ShowModel.WebGL)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
        sliderR.value = color.r;
        sliderG.value = color.g;
        sliderB.value = color.b;
        sliderA.value = color.a;
    }

    void Update()
    {
        isCanSlider = true;
    }

    public void OnSliderChanger()
    {
        if (!isCanSlider)
        {
            return;
        }
        color = new Color(sliderR.value, sliderG.value, sliderB.value, sliderA.value);
        gmePanelColor.GetComponent<Image>().color = color;
    }

    public void OnDisable()
    {
        if (gmeReturn != null)
        {
            gmeReturn.GetComponent<Image>().color = color;
        }
    }
}
