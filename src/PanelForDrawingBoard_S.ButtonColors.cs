/*
 * Recolours the drawing board panel's buttons so they show the current choices of colour, line
 * type and main button. SetColorButtonColor greys every colour button, marks the selected one,
 * copies that swatch image's colour into colNow, then refreshes the size, line-type and main
 * buttons, which read colNow. The two line-type click handlers store a line-type string and
 * refresh only those two buttons.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class PanelForDrawingBoard_S : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetColorButtonColor()
    {
        int[] colorButtonKeys = new int[] { 14080, 14108, 14136, 14164, 14192, 14220, 14248, 14276 };
        int[] colorImageKeys = new int[] { 13872, 13898, 13924, 13950, 13976, 14002, 14028, 14054 };

        // Button.colors returns a ColorBlock struct, so each block is edited as a copy and has to
        // be assigned back to its button, as the last loop does.
        ColorBlock[] blocks = new ColorBlock[colorButtonKeys.Length];
        for (int i = 0; i < colorButtonKeys.Length; i++)
        {
            blocks[i] = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(colorButtonKeys[i])).GetComponent<Button>().colors;
            blocks[i].normalColor = new Color(0.11764706f, 0.11764706f, 0.11764706f);
        }

        // iColButtonIndex counts from 1, so 3 selects the third button (array index 2); 0 or any
        // value above 8 marks nothing and leaves colNow unchanged.
        int selected = this.iColButtonIndex - 1;
        if (selected >= 0 && selected < colorButtonKeys.Length)
        {
            blocks[selected].normalColor = new Color(0.4f, 0.4f, 0.4f);
            this.colNow = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(colorImageKeys[selected])).GetComponent<Image>().color;
        }

        for (int i = 0; i < colorButtonKeys.Length; i++)
        {
            Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(colorButtonKeys[i])).GetComponent<Button>().colors = blocks[i];
        }

        // These run after colNow is updated because the line-type and main buttons take their
        // colour from it.
        this.SetSizeButtonColor();
        this.SetLineTypeButtonColor();
        this.SetMainButtonColor();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnButtonShiXianClick()
    {
        this.strLineType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454);
        this.SetLineTypeButtonColor();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnButtonXuXianClick()
    {
        this.strLineType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466);
        this.SetLineTypeButtonColor();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetLineTypeButtonColor()
    {
        ColorBlock solidBlock = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13668)).GetComponent<Button>().colors;
        ColorBlock dashedBlock = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13698)).GetComponent<Button>().colors;

        // If strLineType matches neither string, both normal colours stay as they were, but the
        // highlighted colours below are still set.
        if (this.strLineType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13454))
        {
            solidBlock.normalColor = this.colNow;
            dashedBlock.normalColor = new Color(0.5f, 0.5f, 0.5f);
        }
        else if (this.strLineType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13466))
        {
            dashedBlock.normalColor = this.colNow;
            solidBlock.normalColor = new Color(0.5f, 0.5f, 0.5f);
        }

        solidBlock.highlightedColor = this.colNow;
        dashedBlock.highlightedColor = this.colNow;

        Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13668)).GetComponent<Button>().colors = solidBlock;
        Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(13698)).GetComponent<Button>().colors = dashedBlock;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetMainButtonColor()
    {
        int[] mainButtonKeys = new int[] { 13516, 13542, 13564, 13588, 13614, 13638, 13726, 13750 };

        ColorBlock[] blocks = new ColorBlock[mainButtonKeys.Length];
        for (int i = 0; i < mainButtonKeys.Length; i++)
        {
            blocks[i] = Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(mainButtonKeys[i])).GetComponent<Button>().colors;
            blocks[i].normalColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        }

        for (int i = 0; i < mainButtonKeys.Length; i++)
        {
            // strMainButton is compared with the same names used to find the buttons; only the
            // first match is marked, and if none match, all eight stay grey.
            if (strMainButton == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(mainButtonKeys[i]))
            {
                // The first main button is marked with the fixed Lab3D.colorOrangeButton instead
                // of the selected drawing colour.
                blocks[i].normalColor = (i == 0) ? Lab3D.colorOrangeButton : this.colNow;
                break;
            }
        }

        for (int i = 0; i < mainButtonKeys.Length; i++)
        {
            Lab3D.GetChildGameObjectByName(base.gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(mainButtonKeys[i])).GetComponent<Button>().colors = blocks[i];
        }
    }
}
