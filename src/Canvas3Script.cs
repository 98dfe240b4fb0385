/*
 * Rebuilds a UI menu strip under this object from a lab object's menu list, then resizes the strip
 * to fit. Rerect clears the existing children, loads one prefab from Resources per qualifying menu
 * entry using its path in strMenu, and counts them; that count alone picks the RectTransform size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas3Script : MonoBehaviour
{
    public bool IsRerect;
    /// <summary>
    /// Supplies labMenu with iCount, iShowType, iMenuState and strMenu; when null, no menus are
    /// built and the strip becomes 0 by 50.
    /// </summary>
    public LabObject labObj;
    private RectTransform RT;

    public void Rerect()
    {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // while this loop runs, and the old children still exist for the rest of the call.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            Destroy(this.gameObject.transform.GetChild(i).gameObject);
        }
        int iMenuCount = 0;
        if (this.labObj != null)
        {
            // iMenuState and strMenu are indexed up to iCount, so both must hold at least iCount
            // entries.
            for (int i = 0; i < this.labObj.labMenu.iCount; i++)
            {
                // Show type 1 builds entries in the enable state or state 3, and show type 2
                // builds entries in the enable state or state 2; any other show type builds
                // nothing.
                if (this.labObj.labMenu.iShowType == 1)
                {
                    if (this.labObj.labMenu.iMenuState[i] == LabMenu.MENU_STATE_ENABLE)
                    {
                        GameObject NEWLabMenu = Instantiate(Resources.Load(this.labObj.labMenu.strMenu[i]), Vector3.zero, Quaternion.identity) as GameObject;
                        // SetParent keeps the world transform by default, so the next lines reset
                        // scale and rotation and zero the local z to place the item flat in this
                        // canvas.
                        NEWLabMenu.transform.SetParent(this.gameObject.transform);
                        NEWLabMenu.transform.localScale = new Vector3(1, 1, 1);
                        NEWLabMenu.GetComponent<RectTransform>().transform.localRotation = Quaternion.identity;
                        NEWLabMenu.transform.localPosition = new Vector3(NEWLabMenu.transform.localPosition.x, NEWLabMenu.transform.localPosition.y, 0);
                        iMenuCount++;
                    }
                    else if (this.labObj.labMenu.iMenuState[i] == 3)
                    {
                        GameObject NEWLabMenu = Instantiate(Resources.Load(this.labObj.labMenu.strMenu[i]), Vector3.zero, Quaternion.identity) as GameObject;
                        NEWLabMenu.transform.SetParent(this.gameObject.transform);
                        NEWLabMenu.transform.localScale = new Vector3(1, 1, 1);
                        NEWLabMenu.GetComponent<RectTransform>().transform.localRotation = Quaternion.identity;
                        NEWLabMenu.transform.localPosition = new Vector3(NEWLabMenu.transform.localPosition.x, NEWLabMenu.transform.localPosition.y, 0);
                        iMenuCount++;
                    }
                }
                else if (this.labObj.labMenu.iShowType == 2)
                {
                    if (this.labObj.labMenu.iMenuState[i] == LabMenu.MENU_STATE_ENABLE)
                    {
                        GameObject NEWLabMenu = Instantiate(Resources.Load(this.labObj.labMenu.strMenu[i]), Vector3.zero, Quaternion.identity) as GameObject;
                        NEWLabMenu.transform.SetParent(this.gameObject.transform);
                        NEWLabMenu.transform.localScale = new Vector3(1, 1, 1);
                        NEWLabMenu.GetComponent<RectTransform>().transform.localRotation = Quaternion.identity;
                        NEWLabMenu.transform.localPosition = new Vector3(NEWLabMenu.transform.localPosition.x, NEWLabMenu.transform.localPosition.y, 0);
                        iMenuCount++;
                    }
                    else if (this.labObj.labMenu.iMenuState[i] == 2)
                    {
                        GameObject NEWLabMenu = Instantiate(Resources.Load(this.labObj.labMenu.strMenu[i]), Vector3.zero, Quaternion.identity) as GameObject;
                        NEWLabMenu.transform.SetParent(this.gameObject.transform);
                        NEWLabMenu.transform.localScale = new Vector3(1, 1, 1);
                        NEWLabMenu.GetComponent<RectTransform>().transform.localRotation = Quaternion.identity;
                        NEWLabMenu.transform.localPosition = new Vector3(NEWLabMenu.transform.localPosition.x, NEWLabMenu.transform.localPosition.y, 0);
                        iMenuCount++;
                    }
                }
            }
        }
        RT = this.gameObject.GetComponent<RectTransform>();
        // Up to four items get a width of 50 each in a 50-high box, e.g. three items give 150 by
        // 50.
        if (iMenuCount <= 4)
        {
            RT.sizeDelta = new Vector2(50 * iMenuCount, 50);
        }
        else if (iMenuCount <= 8)
        {
            RT.sizeDelta = new Vector2(200, 100);
        }
        else if (iMenuCount <= 12)
        {
            RT.sizeDelta = new Vector2(200, 150);
        }
    }

}
