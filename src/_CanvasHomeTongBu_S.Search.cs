/*
 * Filters the home canvas's lab list by a lowercased keyword taken from one of two search boxes,
 * chosen by _style. In text mode (1), rows whose label lacks the keyword are destroyed and the
 * remaining rows are restacked. In picture mode (0), non-matching tiles are hidden, matches are
 * recorded in remNum, and the container height is fitted to the grid rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class _CanvasHomeTongBu_S : MonoBehaviour {

    public void SearchLab()
    {
        string keyword = null;

        if (_style == 1)
        {
            keyword = seachInput_Text.text.ToLower();
        }
        else if (_style == 0)
        {
            keyword = seachInput_Pic.text.ToLower();
        }

        // keyword stays null when _style is neither 0 nor 1, so nothing changes.
        if (keyword == null) return;


        if ( _style == 1)
        {
            for (int i = 0; i < gmeContentItems.transform.childCount; i++)
            {
                GameObject g = gmeContentItems.transform.GetChild(i).gameObject;
               
                if (g.GetComponentInChildren<Text>().text.ToLower().Contains(keyword) )
                {
                    // i counts only the rows kept so far, so survivors are packed 21 units apart:
                    // i=0 gives y -11, and i=1 gives y -32.
                    g.transform.localPosition = new Vector2(
                       Lab3D.GetChildGameObjectStartsWith(g, "_Text").GetComponent<Text>().preferredWidth / 4f,
                      10 - 21 * (i + 1));
                }
                else
                {
                    DestroyImmediate(g);
                    // DestroyImmediate removes the child at once, so the next sibling shifts into
                    // index i; stepping back keeps it from being skipped.
                    i--;
                }
            }

            gmeContentItems.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 21 * gmeContentItems.transform.childCount);
        }
        else if (_style == 0)
        {
            remNum.Clear();

            int g = 0;  // 图片所在的行
            int h = 0;  // 图片所在的列

            int i = 0; // 图片index

            for (int f = 0; f < gmeContentItems_Pic.transform.childCount; f++)
            {
                GameObject g2 = gmeContentItems_Pic.transform.GetChild(f).gameObject;
                g2.SetActive(false);
               
                if (g2.GetComponentInChildren<Text>(true).text.ToLower().Contains(keyword))
                {
                    g2.SetActive(true);
                    i++;
                    // Stores the SceneNameToIndex result plus one for each visible tile.
                    remNum.Add(Chm_Chu_Labs.SceneNameToIndex(gmeContentItems_Pic.transform.GetChild(f).name) + 1);
                }
                else
                {
                    g2.SetActive(false);
                }
            }

            // Row count is the ceiling of i/col: with 7 matches and col 3, h=1, g=3, and the
            // height becomes 124*3+20=392.
            h = i % col;

            if (h == 0)
            {
                g = i / col;
            }
            else
            {
                g = ((i - h) / col) + 1;
            }

            gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta = new Vector2(gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta.x, 124 * g + 20);
        }
    }
}
