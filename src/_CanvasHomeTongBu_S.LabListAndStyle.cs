/*
 * Rebuilds the lab list for the current node in one of two layouts and switches between them: a
 * text list when _style is 1, a picture grid when it is 0. RefreshLabs clears the matching content
 * container and creates one prefab per lab whose unity number is not empty and whose node path
 * starts with "./" plus currentNode. It then fills in the localized name and sizes the container.
 * In picture mode it also records one-based scene numbers in remNum and sets col. ChnageStyle
 * later reads those two values to place the picture scrollbar near the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public partial class _CanvasHomeTongBu_S: MonoBehaviour
{
    #region ListItems

    /// <summary>
    /// Shares iRowCount, TheFirst, TheEnd, remNum and col with ChnageStyle, so those fields only
    /// reflect the layout most recently built.
    /// </summary>
    void RefreshLabs()
    {
        // Widest name label width seen so far; it sets the final content width.
        float max = 0;
        GameObject item=null;

        if (_style == 1)
        {
            gmeScrollbarHorizontal.value = 0;
            // DestroyImmediate removes the child at once, so childCount shrinks and c-- keeps the
            // index at 0. The loop deletes the first child on each pass until the container is
            // empty.
            for (int c = 0; c < gmeContentItems.transform.childCount; c++)
            {
                DestroyImmediate(gmeContentItems.transform.GetChild(c).gameObject);
                c--;
            }
            item = null;
            max = 0;
            iRowCount = 0;
            Resources.Load("ListItems_Pic_S" + Lab3D.languageStr).ToString();
            _ = transform.Find("input").GetComponent<Text>().font;

            for (int i = 0; i < Chm_Chu_Labs.labCount; i++)
            {
                if (Chm_Chu_Labs.strUnityNO[i] != "" && Chm_Chu_Labs.strLabNode[i].StartsWith("./" + Chm_Chu_Labs.currentNode))
                {
                    item = Instantiate(Resources.Load("ListItems_S"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    item.transform.SetParent(gmeContentItems.transform);
                    item.transform.localScale = new Vector3(1, 1, 1);
                    item.transform.localRotation = Quaternion.identity;
                    item.name = Chm_Chu_Labs.strUnityNO[i];
                    item.GetComponent<TextTongBuShiYanName_S>().GmeCanvasHomeTongBu = this.gameObject;
                    item.GetComponent<TextTongBuShiYanName_S>().otherScript = this.gameObject.GetComponent<_CanvasHomeTongBu_S>();

                    GameObject pdec = Lab3D.GetChildGameObjectStartsWith(item, "dec");
                    if (Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_" + Lab3D.languageStr) != null)
                    {
                        Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_" + Lab3D.languageStr).ToString();
                    }
                    else
                    {
                        Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_").ToString();
                    }

                    // Drops the first three characters to form the dictionary key, e.g. "ab-Name"
                    // becomes "-Name". A name shorter than three characters makes Substring throw.
                    string targetString = Chm_Chu_Labs.strLabName[i].Substring(3, Chm_Chu_Labs.strLabName[i].Length - 3);
                    string realText;

                    // An empty translation falls back to the key itself.
                    if (Lab3D.languagesDic[targetString] != "")
                    {
                        realText = Lab3D.languagesDic[targetString];
                    }
                    else
                    {
                        realText = targetString;
                    }
                    pdec.GetComponent<Text>().text = realText;

                    if (pdec.GetComponent<Text>().preferredWidth > max)
                    {
                        max = pdec.GetComponent<Text>().preferredWidth;
                    }

                    // TheFirst holds the first matching item's name and TheEnd the last one's.
                    if (iRowCount == 0)
                    {
                        TheFirst = item.name;
                    }
                    iRowCount++;
                    // Items are half the label's preferred width and 21 units high, stacked 21
                    // units apart: row 1 sits at y = -11 and row 2 at y = -32. The x offset is
                    // half the item width, which puts its left edge at 0 for a centred pivot.
                    item.GetComponent<RectTransform>().sizeDelta = new Vector2(pdec.GetComponent<Text>().preferredWidth / 2, 21);
                    item.transform.localPosition = new Vector2(pdec.GetComponent<Text>().preferredWidth / 4, 10 - 21 * iRowCount);
                    TheEnd = item.name;
                }
            }

            // E.g. a widest label of 200 and 5 rows give a content size of 109 by 105.
            gmeContentItems.GetComponent<RectTransform>().sizeDelta = new Vector2(max / 2 + 9, 21 * iRowCount);
            gmeScrollbarVertical.GetComponent<Scrollbar>().value = 1;
        }
        else if (_style == 0)
        {
            for (int j = 0; j < gmeContentItems_Pic.transform.childCount; j++)
            {
                DestroyImmediate(gmeContentItems_Pic.transform.GetChild(j).gameObject);
                j--;
            }
            // Emptied so remNum only holds scenes from this rebuild.
            remNum.Clear();
            item = null;
            iRowCount = 0;
            Resources.Load("ListItems_Pic_S" + Lab3D.languageStr).ToString();
            _ = transform.Find("input").GetComponent<Text>().font;

            for (int i = 0; i < Chm_Chu_Labs.labCount; i++)
            {
                if (Chm_Chu_Labs.strUnityNO[i] != "" && Chm_Chu_Labs.strLabNode[i].StartsWith("./" + Chm_Chu_Labs.currentNode))
                {
                    item = Instantiate(Resources.Load("ListItems_Pic"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    item.transform.SetParent(gmeContentItems_Pic.transform);
                    item.transform.localScale = new Vector3(1, 1, 1);
                    item.transform.localRotation = Quaternion.identity;
                    // Resets z so the item lies in the canvas plane.
                    item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
                    item.name = Chm_Chu_Labs.strUnityNO[i];
                    item.GetComponent<TextTongBuShiYanName_S>().GmeCanvasHomeTongBu = this.gameObject;
                    item.GetComponent<TextTongBuShiYanName_S>().otherScript = this.gameObject.GetComponent<_CanvasHomeTongBu_S>();

                    GameObject pdec = Lab3D.GetChildGameObjectStartsWith(item, "dec");
                    pdec.GetComponent<Text>().color = Color.white;
                    if (Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_" + Lab3D.languageStr) != null)
                    {
                        Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_" + Lab3D.languageStr).ToString();
                    }
                    else
                    {
                        Resources.Load($"{Chm_Chu_Labs.strUnityNO[i]}_Icon_").ToString();
                    }

                    string targetString = Chm_Chu_Labs.strLabName[i].Substring(3, Chm_Chu_Labs.strLabName[i].Length - 3);
                    string realText;

                    if (Lab3D.languagesDic[targetString] != "")
                    {
                        realText = Lab3D.languagesDic[targetString];
                    }
                    else
                    {
                        realText = targetString;
                    }
                    pdec.GetComponent<Text>().text = realText;

                    Lab3D.GetChildGameObjectStartsWith(item, "pic").GetComponent<RawImage>().texture = Resources.Load(Lab3D.languageStr + "/SceneImage/" + Chm_Chu_Labs.strUnityNO[i] + Lab3D.languageStr) as Texture;
                    iRowCount++;

                    // A scene name that is not found gives index -1, which becomes 0 and is
                    // skipped. Stored values are therefore one-based.
                    int lastscene = Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.strUnityNO[i])+1;
                    if (lastscene != 0)
                    {
                        remNum.Add(lastscene);
                    }
                }
            }

            // Widens the grid only when the panel is wider than 927.5. E.g. a width of 1300 gives
            // 1010.5 / 159.5 = 6.33, so col is 7. Otherwise col keeps its previous value.
            if ((GetComponent<RectTransform>().sizeDelta.x - 145 - 144.5f) / 159.5f > 4)
            {
                col = (int)((GetComponent<RectTransform>().sizeDelta.x - 145 - 144.5f) / 159.5f) + 1;
            }

            // A partial last row counts as a full 124-unit row: 10 items at col 4 give 149 + 248 =
            // 397, while 8 items give 25 + 248 = 273.
            if(iRowCount % col != 0)
            {
                gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 149+124 * (iRowCount / col));
            }
            else
            {
                gmeContentItems_Pic.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 25+124 * (iRowCount / col));
            }
            gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value = 1;
        }
    }

    /// <summary>
    /// Sets the given scrollbar to 1, then yields for one frame.
    /// </summary>
    IEnumerator ChangeVal(GameObject sc)
    {
        sc.GetComponent<Scrollbar>().value = 1;
        yield return 0;
    }


    #endregion

    #region Menu


    /// <summary>
    /// Value 0 selects the picture grid and 1 the text list. Any other value only sets _style and
    /// refresh.
    /// </summary>
    public void ChnageStyle(int i)
    {
        _style = i;
        refresh = true;

        if (i == 0)
        {
            PanelCenter[0].SetActive(false);
            Btn[0].SetActive(false);
            PanelCenter[1].SetActive(true);
            Btn[1].SetActive(true);
            seachInput_Pic.gameObject.SetActive(true);
            gmePanelItems.SetActive(false);
            // The search text carries across so both layouts show the same query.
            seachInput_Pic.text = seachInput_Text.text;

            // Replays the handler for the last category button. LastBtn values outside 0 to 8 call
            // nothing.
            switch (LastBtn)
            {
                case 0:
                    OnQuanBuDown();
                    break;
                case 1:
                    OnLiXueDown();
                    break;
                case 2:
                    OnNengLiangDown();
                    break;
                case 3:
                    OnGuangXueDown();
                    break;
                case 4:
                    OnDianXueDown();
                    break;
                case 5:
                    OnShengXianXiangDown();
                    break;
                case 6:
                    OnYouJiHuaXueJiChuDown();
                    break;
                case 7:
                    OnHuaXueYuJiShuDown();
                    break;
                case 8:
                    OnHuaXueYuShengHuoDown();
                    break;
            }

            // Only lists longer than 12 items are scrolled to the current scene. Shorter ones get
            // a value of 1.
            if (remNum.Count > 12)
            {
                bool found = false;
                // Made one-based to match the entries in remNum.
                int currentScene = Chm_Chu_Labs.SceneNameToIndex(Chm_Chu_Labs.currentScene) + 1;
                int before = 0;
                // before counts entries whose number is at or below the current scene's number.
                for (int d = 0; d < remNum.Count; d++)
                {
                    if (currentScene >= remNum[d])
                    {
                        before++;
                    }
                    if (currentScene == remNum[d])
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    // hang is the total row count and currentRow is ceil(before / col), both
                    // rounded up.
                    int hang = remNum.Count / col;
                    if (remNum.Count % col > 0)
                    {
                        hang = hang + 1;
                    }
                    int currentRow = before / col;
                    if (before % col > 0)
                    {
                        currentRow++;
                    }

                    // The branch needs currentRow >= 1, which found guarantees, so hang is at
                    // least 4 and hang - 3 is never zero. E.g. 20 items at col 4 give hang 5, and
                    // before 6 gives currentRow 2, so the value is 1 - 1/2 * 1 = 0.5. With fewer
                    // than three rows left below, the bar goes to 0.001.
                    if (hang - currentRow >= 3)
                    {
                        Pic_sliderNum = 1 - 1f / (hang - 3) * (currentRow - 1);
                    }
                    else
                    {
                        Pic_sliderNum = 0.001f;
                    }
                }
                else
                {
                    Pic_sliderNum = 1;
                }
            }
            else
            {
                Pic_sliderNum = 1;
            }
            gmeScrollbarVertical_Pic.GetComponent<Scrollbar>().value = Pic_sliderNum;
        }
        else if (i == 1)
        {
            // The text layout reuses whatever list it last built. gmePanelItems is not reactivated
            // here.
            PanelCenter[0].SetActive(true);
            Btn[0].SetActive(true);
            PanelCenter[1].SetActive(false);
            Btn[1].SetActive(false);
            seachInput_Pic.gameObject.SetActive(false);
            seachInput_Text.text = seachInput_Pic.text;
        }
    }



    #endregion
}
