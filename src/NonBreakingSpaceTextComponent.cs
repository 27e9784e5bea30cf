/*
 * Replaces each ordinary space in the attached Text with U+00A0 whenever the Text dirties its
 * vertices, so line wrapping cannot break at those spaces.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 作用, 兼容no_breaking_space 避免因为多一个非中断符号,多了一行
/// 解决日文文字链接问题,所有的日文链接相连，换行会从最后一行开始换，不是文字单位
/// 不是一次性能处理所有情况的空格
/// </summary>
[RequireComponent(typeof(Text))]
public class NonBreakingSpaceTextComponent : MonoBehaviour
{
    public static readonly string no_breaking_space = "\u00A0";
    protected Text text;

    #region MonoBehaviour
    void Awake()
    {
        text = GetComponent<Text>();
        text.RegisterDirtyVerticesCallback(OnTextChange);
    }

    #endregion

    #region Function
    /// <summary>
    /// 文本发生变化,自动替换空格,避免因为多一个非中断符号,多了一行
    /// </summary>
    public void OnTextChange()
    {
        if (text.text.Contains(" "))
        {
            // Setting text dirties the vertices and runs this callback again, but the second pass
            // finds no space and stops.
            text.text = text.text.Replace(" ", no_breaking_space);
        }
    }
    #endregion
}
