/*
 * Eleven toggles form a single-choice group for filling the container of the lab object taken from
 * the menu. Turning a toggle on calls SetAllToggleFalse with its own number, which switches every
 * other toggle off. OnOk then empties the container, adds 100 of the substance matching the toggle
 * that is on, refreshes the container through LabRongQi and marks the object changed. OnOk uses
 * labObj without a check, so Awake must have found a LabObjectChem before OnOk runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class _GanZaoGuan_Setting_S : MonoBehaviour
{
    LabObjectChem labObj;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    public Toggle toggle4;
    public Toggle toggle5;
    public Toggle toggle6;
    public Toggle toggle7;
    public Toggle toggle8;
    public Toggle toggle9;
    public Toggle toggle10;
    public Toggle toggle11;

    // Use this for initialization
    void Awake()
    {
        // The "as" cast gives null when the menu object is not a LabObjectChem, and then the
        // toggles keep the state they had in the scene.
        labObj = Lab3D.menuLabObject as LabObjectChem;
        if (labObj != null)
        {
            // Passing 0 matches no toggle number, so all eleven start off.
            SetAllToggleFalse(0);
        }
    }
    /// <summary>
    /// iExcept is the one toggle left untouched. For example, 3 clears toggles 1, 2 and 4 to 11
    /// while toggle3 stays on.
    /// </summary>
    private void SetAllToggleFalse(int iExcept)
    {
        if (iExcept != 1) toggle1.isOn = false;
        if (iExcept != 2) toggle2.isOn = false;
        if (iExcept != 3) toggle3.isOn = false;
        if (iExcept != 4) toggle4.isOn = false;
        if (iExcept != 5) toggle5.isOn = false;
        if (iExcept != 6) toggle6.isOn = false;
        if (iExcept != 7) toggle7.isOn = false;
        if (iExcept != 8) toggle8.isOn = false;
        if (iExcept != 9) toggle9.isOn = false;
        if (iExcept != 10) toggle10.isOn = false;
        if (iExcept != 11) toggle11.isOn = false;
    }

    /// <summary>
    /// Each handler acts only when its toggle is on. If these handlers are wired to value changes,
    /// toggles switched off by SetAllToggleFalse trigger no further clearing.
    /// </summary>
    public void OnToggle1Changed()
    {
        if (toggle1.isOn)
        {
            SetAllToggleFalse(1);
        }
    }
    public void OnToggle2Changed()
    {
        if (toggle2.isOn)
        {
            SetAllToggleFalse(2);
        }
    }
    public void OnToggle3Changed()
    {
        if (toggle3.isOn)
        {
            SetAllToggleFalse(3);
        }
    }
    public void OnToggle4Changed()
    {
        if (toggle4.isOn)
        {
            SetAllToggleFalse(4);
        }
    }
    public void OnToggle5Changed()
    {
        if (toggle5.isOn)
        {
            SetAllToggleFalse(5);
        }
    }
    public void OnToggle6Changed()
    {
        if (toggle6.isOn)
        {
            SetAllToggleFalse(6);
        }
    }
    public void OnToggle7Changed()
    {
        if (toggle7.isOn)
        {
            SetAllToggleFalse(7);
        }
    }
    public void OnToggle8Changed()
    {
        if (toggle8.isOn)
        {
            SetAllToggleFalse(8);
        }
    }
    public void OnToggle9Changed()
    {
        if (toggle9.isOn)
        {
            SetAllToggleFalse(9);
        }
    }
    public void OnToggle10Changed()
    {
        if (toggle10.isOn)
        {
            SetAllToggleFalse(10);
        }
    }
    public void OnToggle11Changed()
    {
        if (toggle11.isOn)
        {
            SetAllToggleFalse(11);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnOk()
    {
        // Both clears run first, so the chosen substance replaces the earlier contents instead of
        // being added to them.
        labObj.chemContainer.ClearSolid();
        labObj.chemContainer.ClearLiquid();
        // The else-if chain takes only the first toggle found on, checking from 1 to 11. If none
        // is on, the container stays empty but is still refreshed and flagged.
        if (toggle1.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_Cu_NO16, 100);
        }
        else if (toggle2.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_Zn_Bulk, 100);
        }
        else if (toggle3.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_Fe_LiShanZi, 100);
        }
        else if (toggle4.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_SiO2_BoLiBaiShaJing, 100);
        }
        else if (toggle5.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_CaCO3_DaLiShi, 100);
        }
        else if (toggle6.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_NaCl, 100);
        }
        else if (toggle7.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_NaHCO3, 100);
        }
        else if (toggle8.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_NaOH, 100);
        }
        else if (toggle9.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_NH3_H2O_NongAn25, 100);
        }
        else if (toggle10.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_H2O, 100);
        }
        else if (toggle11.isOn)
        {
            labObj.chemContainer.AddYP_By_g(LabChemLib.yaoPin_IceWater, 100);
        }
        LabRongQi.UpdateChemContainer(labObj.chemContainer, 0);
        // The object is flagged changed only after its container has been rebuilt and refreshed.
        labObj.isChanged = true;
    }
}
