/*
 * Button that opens the PMBShowYP panel by instantiating it from Resources under the overlay
 * canvas that matches Lab3D.LabModel. It then closes the menu it belongs to and gives mouse
 * control back. The image always gets buttonShowYP in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBShowYP_S : MonoBehaviour
{
    public Sprite buttonShowYP;
    public Sprite buttonShowYP_Eng;

    Image image;
    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();

        image.sprite = buttonShowYP;     
    }

    public void OnPointDown()
    {
        if (Lab3D.isShowingDialog) return;

        if ("LabLearn" == Lab3D.LabModel)
        {
            GameObject obj = Object.Instantiate(Resources.Load("Prefab_UI_LabCHM/PMBShowYP"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            GameObject temp = GameObject.Find("PMBCanvasAboveAll");

            // Parenting keeps the world position, rotation and scale, which is why scale is set to
            // 1 and local z to 0 afterwards; only the LabEntry branch also resets rotation.
            obj.transform.SetParent(temp.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            RectTransform rect1 = obj.GetComponent<RectTransform>();
            Rect rect2 = temp.GetComponent<RectTransform>().rect;
            // Anchored x is minus half the canvas width, for example -640 for a 1280-wide canvas.
            rect1.anchoredPosition = new Vector2(-rect2.width / 2, 0);
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
        }
        else if ("LabEntry" == Lab3D.LabModel)
        {
            GameObject obj = Object.Instantiate(Resources.Load("Prefab_UI_LabCHM/PMBShowYP"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            GameObject temp = GameObject.Find("PMBCanvasAboveAll2");

            obj.transform.SetParent(temp.transform);
            // Places the panel second to last among the canvas children, so whatever was the last
            // child keeps drawing on top; the LabLearn branch leaves it last.
            obj.transform.SetSiblingIndex(temp.transform.childCount - 2);
            obj.transform.localScale = new Vector3(1, 1, 1);
            RectTransform rect1 = obj.GetComponent<RectTransform>();
            Rect rect2 = temp.GetComponent<RectTransform>().rect;
            rect1.anchoredPosition = new Vector2(-rect2.width / 2, 0);
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
            obj.transform.localEulerAngles = Vector3.zero;
        }

        // Only a parent named PMBInfos selects that panel; any other parent hides PMBInfosChmYp.
        if (transform.gameObject.transform.parent.name == "PMBInfos")
        {
            GameObject.Find("PMBInfos").SetActive(false);
        }
        else
        {
            GameObject.Find("PMBInfosChmYp").SetActive(false);
        }

        Lab3D.isMouseCtrlButton = true;
        CameraMain_S.hitObjByMouse = null;
    }
}
