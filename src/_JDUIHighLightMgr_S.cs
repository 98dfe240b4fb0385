/*
 * Flashes one UI target, or an object[] of them, by switching its colour between the saved normal
 * colour and a highlight colour on a timer. SetUIHighLight stores the target in static fields, and
 * each frame Update drives HighLight, which alternates ChangeHighLightColor and ChangeNormalColor.
 * After 2 * highLightCount switches, CloseUIHighLight restores the colours and clears the state.
 * Because that state is static, only one target flashes at a time. Requests made in the first 3
 * seconds after Start are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class _JDUIHighLightMgr_S : MonoBehaviour
{
    /// <summary>
    /// Only Selectable targets use this: relative takes the target's own highlightedColor,
    /// irrelative takes highLightColor.
    /// </summary>
    public enum ChangeType { relative = 0, irrelative = 1 }//相对变化与绝对变化

    /// <summary>
    /// Start overwrites this with a grey of 0.4 per channel, so a value set in the Inspector does
    /// not survive.
    /// </summary>
    public Color highLightColor;//用于闪烁的颜色
    public int highLightCount;//闪烁的次数（1-*），完成多少次真正的闪烁
    public static bool isUIHighLighting = false;//是否正在做高亮闪烁
    public static object highLightObj;//即将做高亮闪烁的物体（object[]、MaskableGraphic 或 Selectable 对象）

    /// <summary>
    /// A switch in either direction counts once, so one full flash counts two.
    /// </summary>
    private static int totalCount = 0;//用于记录颜色切换了多少次
    private float tmpTime;//用于记录距上次切换经过的时间
    private float frequency = 2;//用于记录闪烁频率
    private static bool isHighLightColor;//用于（正常-高亮-正常）间的切换
    private static ColorBlock tmpCb;//控制按钮变色的方块（Selectable.ColorBlock类型）
    private static List<Color> tmpHighLightColorList = new List<Color>();//用于记录按钮变化高亮颜色的记录
    /// <summary>
    /// Filled on every highlight step and read by position: element i of an object[] target uses
    /// index i, and a single target uses index 0. The first entries hold the colours from before
    /// any change.
    /// </summary>
    private static List<Color> tmpNormalColorList = new List<Color>();//用于记录按钮变化原始颜色的记录
    private static ChangeType tmpCt = ChangeType.relative;//用于记录上一次（变化-不变化）间的变色方式

    /// <summary>
    /// Seconds since Start in scaled time; SetUIHighLight ignores requests until this reaches 3.
    /// </summary>
    private static float time;
    void Start()
    {
        time = 0;
        highLightColor = new Color(0.4f, 0.4f, 0.4f);
    }

    void Update()
    {
        time += Time.deltaTime;
        UpdateHighLighting();
    }

    void UpdateHighLighting()//用于判断闪烁是否开始
    {
        if (!isUIHighLighting)//是否在做闪烁
        {
            return;
        }

        // SetUIHighLight(null) ends up here: it closes any running flash, and this check then
        // stops flashing on the next frame.
        if (highLightObj == null)//是否绑定了被高亮对象
        {
            isUIHighLighting = false;
            Debug.Log("isUIHighLighting为否");
            return;
        }

        HighLight(highLightObj, frequency, highLightCount, tmpCt);
    }

    public static void SetUIHighLight(object obj, ChangeType ct = ChangeType.relative)//UI外输入需要高亮的目标
    {
        if (time < 3)
        {
            return;
        }
        // A repeat request for the same target keeps the running flash and its count, while a
        // different target is first restored and reset.
        if (highLightObj != null)//判断是否存在中断当前高亮
        {
            if (!isSameHighLightObj(obj))
            {
                CloseUIHighLight();
            }
        }

        isUIHighLighting = true;
        highLightObj = obj;
        tmpCt = ct;
    }

    /// <summary>
    /// Targets match when both are arrays of equal length whose elements, in order, are both
    /// MaskableGraphic or both Selectable with equal names, or when both are single components of
    /// that kind with equal names. Anything else, null included, counts as different.
    /// </summary>
    static bool isSameHighLightObj(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (highLightObj == null)
        {
            return false;
        }

        if (obj is object[])
        {
            if (!(highLightObj is object[]))
            {
                return false;
            }

            object[] tmpObj1 = (object[])obj;
            object[] tmpObj2 = (object[])highLightObj;

            if (tmpObj1.Length != tmpObj2.Length)
            {
                return false;
            }

            for (int i = 0; i < tmpObj1.Length; i++)
            {
                if (tmpObj1[i] is MaskableGraphic && tmpObj2[i] is MaskableGraphic)
                {
                    if (((MaskableGraphic)tmpObj1[i]).name != ((MaskableGraphic)tmpObj2[i]).name)
                    {
                        return false;
                    }
                }
                else if (tmpObj1[i] is Selectable && tmpObj2[i] is Selectable)
                {
                    if (((Selectable)tmpObj1[i]).name != ((Selectable)tmpObj2[i]).name)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        else
        {
            if (highLightObj is object[])
            {
                return false;
            }

            if (obj is MaskableGraphic && highLightObj is MaskableGraphic)
            {
                if (((MaskableGraphic)obj).name == ((MaskableGraphic)highLightObj).name)
                {
                    return true;
                }
                return false;
            }
            else if (obj is Selectable && highLightObj is Selectable)
            {
                if (((Selectable)obj).name == ((Selectable)highLightObj).name)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    void HighLight(object obj, float frequency, int count, ChangeType ct = ChangeType.relative)//闪烁（正常-高亮-正常）
    {
        // Unscaled time keeps the flash running while Time.timeScale is 0.
        tmpTime += Time.unscaledDeltaTime;
        // With the default frequency of 2, a switch happens every 0.5 s. With highLightCount 3,
        // the flash ends after 6 switches, about 3 s, and the last switch returns the target to
        // normal.
        if (tmpTime > 1 / frequency)
        {
            if (isHighLightColor)
            {
                ChangeNormalColor(obj, ct);
            }
            else
            {
                ChangeHighLightColor(obj, ct);
            }
            tmpTime = 0;
            totalCount++;
        }
        if (totalCount >= 2 * count)//切换次数达到 2 * count 时视为闪烁完成，以防影响UI的正常工作，将闪烁结束并释放引用
        {
            CloseUIHighLight();
        }
    }

    public static void CloseUIHighLight()
    {
        // Restore before resetting, because ReSetUIHighLight clears the saved colours that the
        // restore needs.
        if (isHighLightColor)
        {
            ChangeNormalColor(highLightObj, tmpCt);
        }
        ReSetUIHighLight();
    }

    static void ReSetUIHighLight()
    {
        totalCount = 0;
        isUIHighLighting = false;
        highLightObj = null;
        tmpNormalColorList.Clear();
        tmpHighLightColorList.Clear();
    }

    void ChangeHighLightColor(object obj, ChangeType ct = ChangeType.relative)//变为高亮颜色
    {
        if (obj is object[])
        {
            object[] allObjs = (object[])obj;
            for (int i = 0; i < allObjs.Length; i++)
            {
                ChangeHighLightColorSingle(allObjs[i], ct, i);
            }
            isHighLightColor = true;
        }
        else
        {
            ChangeHighLightColorSingle(obj, ct);
            isHighLightColor = true;
        }
    }

    void ChangeHighLightColorSingle(object obj, ChangeType ct = ChangeType.relative, int i = -1)//变为高亮颜色
    {
        if (obj is MaskableGraphic)
        {
            MaskableGraphic mg = (MaskableGraphic)obj;
            tmpNormalColorList.Add(mg.color);
            // Unity's bool check skips writing to a destroyed component.
            if (mg)
            {
                // MaskableGraphic targets always take highLightColor, whatever the ChangeType.
                mg.color = highLightColor;
            }
        }
        else if (obj is Selectable)
        {
            Selectable sa = (Selectable)obj;
            // ColorBlock is a struct, so it is copied, edited and assigned back through sa.colors
            // for the change to take effect.
            tmpCb = sa.colors;
            tmpNormalColorList.Add(tmpCb.normalColor);
            if (ct == ChangeType.relative)
            {
                // Relative mode shows the button's own highlighted colour as its normal colour,
                // and the value is stored so that index i finds the colour for element i.
                tmpHighLightColorList.Add(tmpCb.highlightedColor);
                if (i == -1)
                {
                    tmpCb.normalColor = tmpHighLightColorList[0];
                }
                else
                {
                    tmpCb.normalColor = tmpHighLightColorList[i];
                }
            }
            else if (ct == ChangeType.irrelative)
            {
                tmpCb.normalColor = highLightColor;
            }
            if (sa)
            {
                sa.colors = tmpCb;
            }
        }
        else
        {
            // A target that is neither kind ends the highlight through CloseUIHighLight.
            Debug.Log("变化颜色的类型没有选择");
            CloseUIHighLight();
        }
    }

    /// <summary>
    /// This is static so that CloseUIHighLight can call it; it writes back the colours saved by the
    /// highlight step, matched by position.
    /// </summary>
    static void ChangeNormalColor(object obj, ChangeType ct = ChangeType.relative)//还原原色（点击时的状态）
    {
        if (obj is object[])
        {
            object[] allObjs = (object[])obj;
            for (int i = 0; i < allObjs.Length; i++)
            {
                ChangeNormalColorSingle(allObjs[i], ct, i);
            }
            isHighLightColor = false;
        }
        else
        {
            ChangeNormalColorSingle(obj, ct);
            isHighLightColor = false;
        }
    }

    static void ChangeNormalColorSingle(object obj, ChangeType ct = ChangeType.relative, int i = -1)//还原原色（点击时的状态）
    {
        if (obj is MaskableGraphic)
        {
            MaskableGraphic mg = (MaskableGraphic)obj;
            if (i == -1)
            {
                mg.color = tmpNormalColorList[0];
            }
            else
            {
                mg.color = tmpNormalColorList[i];
            }
        }
        else if (obj is Selectable)
        {
            Selectable sa = (Selectable)obj;
            tmpCb = sa.colors;
            // Index -1 marks a single target, whose saved colour is the first entry.
            if (i == -1)
            {
                tmpCb.normalColor = tmpNormalColorList[0];
            }
            else
            {
                tmpCb.normalColor = tmpNormalColorList[i];
            }
            if (sa)
            {
                sa.colors = tmpCb;
            }
        }
    }
}
