/*
 * A settings panel whose one toggle mirrors Lab3D.labScene.isTCBoxA. Awake reads the flag into the
 * toggle. OnOk writes the toggle back and adds or removes the SlotA object to match. After either
 * change it refreshes player control and the links of every lab object, then destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class _Desktop_PanelSetting_S : MonoBehaviour
{
    GameObject gmeToggle1;
    Toggle toggle1;

    private void Awake()
    {
        Debug.Log("Ttttttttt");
        gmeToggle1 = Lab3D.GetChildGameObjectStartsWith(gameObject, "Toggle1");
        toggle1 = gmeToggle1.GetComponent<Toggle>();
        if (Lab3D.labScene.isTCBoxA == true)
        {
            toggle1.isOn = true;
        }
        else
        {
            toggle1.isOn = false;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnOk()
    {
        if (toggle1.isOn == true)
        {
            Lab3D.labScene.isTCBoxA = true;
            // Only instantiates when FindLabObjectByNameSW finds nothing, so repeated OK presses
            // with the toggle on add no second SlotA.
            if (Lab3D.FindLabObjectByNameSW("SlotA") == null)
            {
                GameObject gme = GameObject.Instantiate(Resources.Load("Models/SlotA"), new Vector3(0f,-0.0004f,0f), Quaternion.identity) as GameObject;

                Lab3D.UpdatePlayerAndPlayerControl();
                foreach (LabObject obj in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(obj);
                }
            }
        }
        else
        {
            Lab3D.labScene.isTCBoxA = false;

            LabObject labObject = Lab3D.FindLabObjectByNameSW("SlotA");
            if (labObject != null)
            {
                // Links are cleared before the object is destroyed and dropped from labObjs, then
                // rebuilt below for the objects that remain.
                Lab3D.RemoveAllLinkeds();
                labObject.gmeObj.tag = "SlotA";
                GameObject.DestroyImmediate(labObject.gmeObj);
                Lab3D.labObjs.Remove(labObject);

                Lab3D.UpdatePlayerAndPlayerControl();
                foreach (LabObject obj in Lab3D.labObjs)
                {
                    Lab3D.UpdateLinkTos(obj);
                }
            }
        }

        // The panel destroys itself whichever branch ran.
        GameObject.DestroyImmediate(gameObject);
    }
}
