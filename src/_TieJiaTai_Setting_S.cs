/*
 * Shows three stored on/off flags of the menu lab object as toggles and writes them back on
 * confirm. Awake takes Lab3D.menuLabObject once and copies intDates[0..2] into the three Toggles.
 * OnOk copies the toggle states back as 1 or 0, so the stored flags change only when OnOk is
 * called.
 */
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class _TieJiaTai_Setting_S : MonoBehaviour
{
    LabObject labObj;

    public GameObject gmeToggle1;
    public GameObject gmeToggle2;
    public GameObject gmeToggle3;

    Toggle toggle1;
    Toggle toggle2;
    Toggle toggle3;

    void Awake()
    {
        labObj = Lab3D.menuLabObject;

        // The three GameObjects must be assigned in the inspector, since GetComponent is called on
        // them during Awake.
        toggle1 = gmeToggle1.GetComponent<Toggle>();
        toggle2 = gmeToggle2.GetComponent<Toggle>();
        toggle3 = gmeToggle3.GetComponent<Toggle>();

        if(labObj != null)
        {
            // Only the exact value 1 checks a toggle; 0 or any other stored value shows it
            // unchecked.
            if (labObj.intDates[0] == 1)
            {
                toggle1.isOn = true;
            }
            else
            {
                toggle1.isOn = false;
            }

            if (labObj.intDates[1] == 1)
            {
                toggle2.isOn = true;
            }
            else
            {
                toggle2.isOn = false;
            }

            if (labObj.intDates[2] == 1)
            {
                toggle3.isOn = true;
            }
            else
            {
                toggle3.isOn = false;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnOk()
    {
        // A checked toggle is stored as 1 and an unchecked one as 0, matching what Awake reads.
        if(toggle1.isOn)
        {
            labObj.intDates[0] = 1;
        }
        else
        {
            labObj.intDates[0] = 0;
        }

        if (toggle2.isOn)
        {
            labObj.intDates[1] = 1;
        }
        else
        {
            labObj.intDates[1] = 0;
        }

        if (toggle3.isOn)
        {
            labObj.intDates[2] = 1;
        }
        else
        {
            labObj.intDates[2] = 0;
        }
    }
}
