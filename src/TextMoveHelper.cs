/*
 * Finds where part of a UI Text is drawn by laying the text out again with TextGenerator and
 * averaging the four vertices of a character's quad, divided by the canvas scale factor. The
 * string overload finds the fragment and returns the midpoint of its first and last characters
 * through the index overload.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文本位置辅助
/// </summary>
public static class TextMoveHelper
{
    /// <summary>
    /// 查找指定字符所在的世界坐标位置
    /// 如果存在多个指定字符，那么将默认取第一个
    /// </summary>
    /// <param name="canvas">文本所在的Canvas</param>
    /// <param name="text">文本</param>
    /// <param name="strFragment">指定字符</param>
    /// <param name="pos">文本锚点位置</param>
    /// <returns>世界坐标值</returns>
    public static Vector3 GetPosAtText(Canvas canvas, Text text, string strFragment, int pos)
    {
        // 取得字符串起始位置
        int index = text.text.IndexOf(strFragment);

        // 获取首个字符位置
        Vector3 start_pos;

        // A missing fragment passes index -1 on, which the index overload rejects, so the result
        // is Vector3.zero.
        if (index > -1)
        {
            // 获取字符左右两边位置
            Vector3 left_pos = GetPosAtText(canvas, text, index + 1, pos);
            // index + 1 and index + Length are the 1-based numbers of the fragment's first and
            // last characters.
            Vector3 right_pos = GetPosAtText(canvas, text, index + strFragment.Length, pos);
            // 取中间位置
            start_pos = (left_pos + right_pos) * 0.5f;
        }
        else
        {
            // 获取字符位置
            start_pos = GetPosAtText(canvas, text, index, pos);
        }
        // 返回世界位置
        return start_pos;
    }

    /// <summary>
    /// 获取Text中指定字符的位置
    /// </summary>
    /// <param name="canvas">文本所在的画布</param>
    /// <param name="text">文本</param>
    /// <param name="charIndex">字符位置</param>
    /// <param name="pos">锚点偏移位置</param>
    /// <returns></returns>
    public static Vector3 GetPosAtText(Canvas canvas, Text text, int charIndex, int pos)
    {
        // 初始位置
        Vector3 vtSPos = Vector3.zero;

        // 获取构造器
        TextGenerator textGenerator;
        string strText = text.text;

        // Render text
        if (!(charIndex <= 0 || charIndex > strText.Length))
        {
            textGenerator = new TextGenerator(strText.Length);
            textGenerator.Populate(strText, text.GetGenerationSettings(text.gameObject.GetComponent<RectTransform>().rect.size));

            // charIndex is 1-based and each character takes four vertices, so character 3 starts
            // at vertex 8. An index beyond the generated vertices leaves the position at zero.
            int vertIndex = charIndex * 4 - 4;
            if (vertIndex < textGenerator.vertexCount)
            {
                vtSPos = (textGenerator.verts[vertIndex].position
                    + textGenerator.verts[vertIndex + 1].position
                    + textGenerator.verts[vertIndex + 2].position
                    + textGenerator.verts[vertIndex + 3].position) / 4f;
            }
        }

        // 计算锚点偏移
        return vtSPos / canvas.scaleFactor;
    }
}
