using UnityEngine;
using UnityEngine.UI;

public class _TieJiaTai_PanelSetting_S : MonoBehaviour
{
    LabObject labObj;

    GameObject gmeToggle1;
    GameObject gmeToggle2;
    GameObject gmeToggle3;
    
    Toggle toggle1;
    Toggle toggle2;
    Toggle toggle3;
 
    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Leaves labObj.intDates unchanged, unlike the OnOk in _TieJiaTai_Setting_S.
    /// </summary>
    public void OnOk()
    {

    }
}
