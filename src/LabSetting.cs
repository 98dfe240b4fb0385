/*
 * Holds a lab's environment settings: background type and colour, two light values, shadow and
 * reflection switches, the anti-aliasing level, and the glass colour, metallic and smoothness
 * values.
 */
using UnityEngine;

/// <summary>
/// 实验场景设置。
/// 实验室设置，包括背景类型，光效，背景图等
/// </summary>
public class LabSetting
{
    public string strSurrounding;//background surronding 背景类型
    public Color colGB;
    public float fHJLight;
    public float fSYLight;
    public bool isShadow;
    public bool isRefect;//achromatism 消差
    public int iAntiAliasing ;//anti-aliasing 抗锯齿
    public Color colGlass;//玻璃的颜色
    public float fMetallicGlass;//金属性
    public float fSmoothnessGlass;//光滑度

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Copy(LabSetting from)
    {
        strSurrounding = from.strSurrounding;
        colGB = from.colGB;
        fHJLight = from.fHJLight;
        fSYLight = from.fSYLight;
        isShadow = from.isShadow;
        isRefect = from.isRefect;
        iAntiAliasing = from.iAntiAliasing;
        colGlass = from.colGlass;
        fMetallicGlass = from.fMetallicGlass;
        fSmoothnessGlass = from.fSmoothnessGlass;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void LoadSetting()//加载实验设置
    {
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SaveSetting()//保存实验设置
    {
    }
}
