using UnityEngine;

/// <summary>
/// 画线时的辅助提示线（同轴对齐线），坐标以UIRoot中心为原点
/// </summary>
public class ScreenShowLine : MonoBehaviour
{
    private RectTransform m_Rect;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        m_Rect = transform as RectTransform;
    }

    /// <summary>
    /// 显示两点间的线
    /// </summary>
    public void SetLine(Vector2 start, Vector2 end, float width)
    {
        UILine.LayLine(m_Rect, start, end, width);
    }
}
