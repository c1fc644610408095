/*
 * A closed region on the 2D canvas: SetPlanePoint stores a copy of the vertex list and its
 * CRRegion, SetData then takes the area name from FindUIObject.areaList by the region's hallClass
 * and scales hallHeight into Height, and the raycast filter lets a click through only inside the
 * polygon of the vertices' current positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenvoVan;

/// <summary>
/// 2D画布上的一个封闭区域：根节点铺满画布，只有区域的多边形内响应射线
/// </summary>
public class UIPlane : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// 正常颜色
    /// </summary>
    public Color NormalColor = new Color(1, 1, 1, 0.3f);

    /// <summary>
    /// 高亮（选中）颜色
    /// </summary>
    public Color HeightColor = new Color(194 / 255f, 222 / 255f, 1, 0.6f);

    /// <summary>
    /// 区域类型的名称（FindUIObject.areaList）
    /// </summary>
    public string AreaName = string.Empty;

    /// <summary>
    /// 区域高度（画布单位）
    /// </summary>
    public float Height;

    /// <summary>
    /// 桌子的横向、纵向间距
    /// </summary>
    public float TableHSpace;
    public float TableVSpace;

    private CRRegion m_Cregion;
    //区域的顶点
    private List<UIPoint> m_PointList = new List<UIPoint>();

    private Image m_Image;

    void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    public CRRegion cregion
    {
        get { return m_Cregion; }
        set { m_Cregion = value; }
    }

    public List<UIPoint> PointList
    {
        get { return m_PointList; }
    }

    public void SetColor(Color color)
    {
        m_Image.color = color;
    }

    /// <summary>
    /// 设置区域的顶点和数据
    /// </summary>
    public void SetPlanePoint(List<UIPoint> points, CRRegion region)
    {
        m_PointList = new List<UIPoint>(points);
        m_Cregion = region;
    }

    /// <summary>
    /// 从区域数据刷新名称和高度
    /// </summary>
    public void SetData()
    {
        if (m_Cregion != null)
        {
            // Clamped so an out-of-range hallClass takes the first or last name, e.g. 9 with five
            // names gives index 4.
            int hallClass = Mathf.Clamp(m_Cregion.hallClass, 0, FindUIObject.areaList.Count - 1);
            AreaName = FindUIObject.areaList[hallClass];
            Height = m_Cregion.hallHeight * PointLineManage.narrowConversion;
        }
    }

    /// <summary>
    /// 面积大的区域放在下层，小区域在上层才能被点到
    /// </summary>
    public bool IsLessThenLayer(UIPlane other)
    {
        // Equal areas or a missing region on either side give false, so neither plane counts as
        // the lower one.
        return m_Cregion != null && other.cregion != null && m_Cregion.area > other.cregion.area;
    }

    /// <summary>
    /// 只有区域内的点击有效
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Vertex positions are read from their transforms on every check, so points moved after
        // SetPlanePoint still count; null entries are skipped, and fewer than three left rejects
        // every click.
        List<Vector2> polygon = new List<Vector2>();
        foreach (UIPoint point in m_PointList)
        {
            if (point != null)
            {
                polygon.Add(point.transform.position);
            }
        }
        return polygon.Count > 2 && MathUtility.InPolygon(sp, polygon);
    }
}
