/*
 * Draws one character with seven child objects: Start looks each one up by name, and Update, every
 * frame, switches each on or off to match the character in Value. Other code only needs to set
 * Value. All seven pieces are reset from it each frame, so a change shows on the next Update, and
 * any toggling of the pieces done elsewhere is overwritten.
 */
using UnityEngine;

public class Common_Digit_Number_S : MonoBehaviour
{
    /// <summary>
    /// Character to show, read every frame. Digits '0' to '9', space and '-' have their own
    /// patterns. Every other character, including the '\0' of an unset field, falls to the default
    /// pattern.
    /// </summary>
    public char Value;

    /// <summary>
    /// Filled once by Start. Each must match a direct child's name, or UpdateShow throws on its
    /// first SetActive call for that piece.
    /// </summary>
    private GameObject Slice1;
    private GameObject Slice2;
    private GameObject Slice3;
    private GameObject Slice4;
    private GameObject Slice5;
    private GameObject Slice6;
    private GameObject Slice7;


    void Start()
    {
        // Lookup order here is free, since each field depends only on its own name. Start runs
        // before the first Update, so the fields are set before UpdateShow reads them.
        Slice1 = GetChild("Slice1");
        Slice4 = GetChild("Slice4");
        Slice7 = GetChild("Slice7");
        Slice6 = GetChild("Slice6");
        Slice3 = GetChild("Slice3");
        Slice2 = GetChild("Slice2");
        Slice5 = GetChild("Slice5");
    }

    void Update()
    {
        UpdateShow();
    }

    /// <summary>
    /// Scans only direct children, not deeper descendants, and returns the first whose name matches
    /// exactly. With duplicate names the earlier sibling wins, and with no match it returns null.
    /// </summary>
    GameObject GetChild(string childName)
    {
        foreach (Transform t in this.gameObject.transform)
        {
            if (t.gameObject.name == childName)
            {
                return t.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Every branch sets all seven pieces, so the result never depends on the previous state.
    /// Example: '7' turns on Slice1, Slice3 and Slice6 and turns the other four off.
    /// </summary>
    void UpdateShow()
    {
        switch (Value)
        {
            case '0':
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(true);
                // Slice4 is the only piece off for '0' and the only piece on for '-'.
                Slice4.SetActive(false);
                Slice5.SetActive(true);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            case '1':
                Slice1.SetActive(false);
                Slice2.SetActive(false);
                Slice3.SetActive(true);
                Slice4.SetActive(false);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(false);
                break;
            case '2':
                Slice1.SetActive(true);
                Slice2.SetActive(false);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(true);
                Slice6.SetActive(false);
                Slice7.SetActive(true);
                break;
            case '3':
                Slice1.SetActive(true);
                Slice2.SetActive(false);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            case '4':
                Slice1.SetActive(false);
                Slice2.SetActive(true);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(false);
                break;
            case '5':
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(false);
                Slice4.SetActive(true);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            case '6':
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(false);
                Slice4.SetActive(true);
                Slice5.SetActive(true);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            case '7':
                Slice1.SetActive(true);
                Slice2.SetActive(false);
                Slice3.SetActive(true);
                Slice4.SetActive(false);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(false);
                break;
            case '8':
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(true);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            case '9':
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(false);
                Slice6.SetActive(true);
                Slice7.SetActive(true);
                break;
            // Space turns every piece off, blanking the character.
            case ' ':
                Slice1.SetActive(false);
                Slice2.SetActive(false);
                Slice3.SetActive(false);
                Slice4.SetActive(false);
                Slice5.SetActive(false);
                Slice6.SetActive(false);
                Slice7.SetActive(false);
                break;
            case '-':
                Slice1.SetActive(false);
                Slice2.SetActive(false);
                Slice3.SetActive(false);
                Slice4.SetActive(true);
                Slice5.SetActive(false);
                Slice6.SetActive(false);
                Slice7.SetActive(false);
                break;
            // '/', '.' and any unlisted character light every piece but Slice7, so an unexpected
            // Value shows this shape rather than raising an error.
            case '/':
            case '.':
            default:
                Slice1.SetActive(true);
                Slice2.SetActive(true);
                Slice3.SetActive(true);
                Slice4.SetActive(true);
                Slice5.SetActive(true);
                Slice6.SetActive(true);
                Slice7.SetActive(false);
                break;
        }
    }
}
