/*
 * Draws dimension lines along a target's top and right edges with their rounded lengths; InitData
 * must find the line children first, and SetLineWidth redraws the shown target so a width change
 * shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 二维元素的尺寸标注：沿元素的上边标出长度、沿右边标出宽度（毫米）
/// </summary>
public class UIMeasuring : MonoBehaviour
{
    private RectTransform m_LengthLine;
    private RectTransform m_WidthLine;
    private Text m_LengthText;
    private Text m_WidthText;
    //标注线宽（画布缩放的倒数）
    private float m_LineWidth = 1f;
    private RectTransform m_Target;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        m_LengthLine = transform.Find("LengthLine") as RectTransform;
        m_WidthLine = transform.Find("WidthLine") as RectTransform;
        m_LengthText = m_LengthLine.Find("Text").GetComponent<Text>();
        m_WidthText = m_WidthLine.Find("Text").GetComponent<Text>();
    }

    public void Hide()
    {
        m_Target = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 标注元素的长和宽
    /// </summary>
    public void ShowMeasuring(RectTransform target)
    {
        m_Target = target;
        gameObject.SetActive(true);
        RectTransform rect = transform as RectTransform;
        // Reset so this object's local frame has no scale, turn or offset of its own before the
        // target's corners are converted into it.
        rect.localScale = Vector3.one;
        rect.localRotation = Quaternion.identity;
        rect.anchoredPosition = Vector2.zero;
        rect.SetAsLastSibling();

        Vector3[] corners = new Vector3[4];
        target.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order, so
        // corners 1 to 3 give the top edge and the right edge.
        Vector2 leftTop = transform.InverseTransformPoint(corners[1]);
        Vector2 rightTop = transform.InverseTransformPoint(corners[2]);
        Vector2 rightBottom = transform.InverseTransformPoint(corners[3]);
        UILine.LayLine(m_LengthLine, leftTop, rightTop, 2 * m_LineWidth);
        UILine.LayLine(m_WidthLine, rightTop, rightBottom, 2 * m_LineWidth);
        // Canvas lengths become the shown numbers through enlargeConversion, e.g. a 120-unit top
        // edge with a factor of 10 shows 1200.
        m_LengthText.text = Mathf.RoundToInt((rightTop - leftTop).magnitude * PointLineManage.enlargeConversion).ToString();
        m_WidthText.text = Mathf.RoundToInt((rightBottom - rightTop).magnitude * PointLineManage.enlargeConversion).ToString();
    }

    /// <summary>
    /// 设置标注线宽
    /// </summary>
    public void SetLineWidth(float width)
    {
        m_LineWidth = width;
        // Redraws only while a target is shown; after Hide the width is just stored for the next
        // ShowMeasuring.
        if (m_Target != null)
        {
            ShowMeasuring(m_Target);
        }
    }
}
