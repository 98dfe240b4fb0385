/*
 * Keeps the drawing-board panel on screen after its parent's scale changes, and shows or hides it
 * together with its paint panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    void LateUpdate()
    {
        if (this.transform.parent.lossyScale.x != fLossyScaleOld)
        {
            // Example: a bottom edge at y = -25 takes three 10-unit raises and ends at y = 5.
            while (gmeBottom.transform.position.y < 0)
            {
                base.gameObject.transform.position += new Vector3(0, 10, 0);
            }
            fLossyScaleOld = this.transform.parent.lossyScale.x;

            // The stored ratio is width over height, so a 1920 by 1080 canvas gives about 1.78.
            fCanvasHeightOld = base.transform.parent.gameObject.GetComponent<RectTransform>().rect.height;
            fCanvasWidthOld = base.transform.parent.gameObject.GetComponent<RectTransform>().rect.width;
            fBiLiXYOld = fCanvasWidthOld / fCanvasHeightOld;
        }
    }

    public void OnClick_CanvasMain()
    {
        if (base.gameObject.activeSelf)
        {
            // OnButtonMouseClick runs while the panel is still active, before both panels are
            // hidden.
            this.OnButtonMouseClick();
            base.gameObject.SetActive(false);
            gmePanelForDrawingBoard_Paint.SetActive(false); 
            Lab3D.isHasPanelShowSelected = false;
        }
        else
        {
            base.gameObject.SetActive(true);
            gmePanelForDrawingBoard_Paint.SetActive(true); 
        }
    }
}
