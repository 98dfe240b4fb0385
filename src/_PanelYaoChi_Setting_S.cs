/*
 * Drives a slider panel that follows a chemical object on screen and sets how much of chemName it
 * holds. Start caches the object's LabObjectChem plus the reagent's midu and fenziliang; each
 * slider change shows grams and moles, then clears the container's reagents and adds chemName
 * again through AddYP_By_ml.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class _PanelYaoChi_Setting_S : MonoBehaviour {


    public Vector2 relativePosition;
    private LabObjectChem labObject;
    public GameObject gmeRelative;
    public Slider gmeSlider;
    public Text gmeTextZhiLiang;
    public Text gmeTextMol;
    private float maxTiJi;
    public string chemName;
    private string ShowName;
    private float maxZhiLing;
    float FenZiLiang;

    void Start () {
        do
        {
            labObject = Lab3D.FindLabObjectByGameObject(gmeRelative) as LabObjectChem;
        } while (false);
        // The slider value times 3 is what AddYP_By_ml receives, so the full-scale mass is midu
        // times 3.
        maxZhiLing = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(chemName)].midu * 3;

        do { FenZiLiang = ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(chemName)].fenziliang; } while (false);
        do { gmeSlider.value = 1; } while (false);
    }

    void Update () {

        if (gmeRelative != null){
            var tempPos = Camera.main.WorldToScreenPoint(gmeRelative.transform.position);
            // Screen-space placement: the offset is added in pixels to the object's projected
            // position.
            do { transform.position = new Vector3(tempPos.x + relativePosition.x, tempPos.y + relativePosition.y, 0); } while (false);}
    }

    public void OnValueChangeSlide()
    {
        do
        {
            // E.g. value 0.5 and midu 1.2 give maxZhiLing 3.6, so 1.80g; with fenziliang 18 that
            // shows 0.10mol, and the container gets 1.5.
            float zhiLiang = gmeSlider.value * maxZhiLing;
            do { gmeTextZhiLiang.text = zhiLiang.ToString("f2") + "g"; } while (false);
            do
            {
                float mols = zhiLiang / FenZiLiang;
                do { gmeTextMol.text = mols.ToString("0.00") + "mol"; } while (false);
            } while (false);
        } while (false);
        do { labObject.chemContainer.ClearYP(); } while (false);
        do { labObject.chemContainer.AddYP_By_ml(chemName, gmeSlider.value * 3); } while (false);
    }

    public void OnPointDown()
    {
        do { Lab3D.isMouseCtrlButton = true; } while (false);
    }
}
