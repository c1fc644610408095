/*
 * Lays out a wall or sky line on the 2D canvas: SetLineEndPoint stores the width and places the
 * child "Line" rect between two points through LayLine, a static helper that ScreenShowLine also
 * calls for its own rect. Because the root spans the canvas, IsRaycastLocationValid limits hits to
 * the laid segment. Awake caches the child's Image and RectTransform, so it must run before
 * SetColor, SetLineEndPoint or any raycast. The end points and the door list are only held here
 * for other code to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenvoVan;

/// <summary>
/// 2D画布上的一条线（墙体或天际线）：根节点铺满画布，线段摆在子节点Line上，只有线段处响应射线
/// </summary>
public class UILine : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// 普通墙体颜色
    /// </summary>
    public Color normalColor = new Color(60 / 255f, 60 / 255f, 60 / 255f, 1);

    /// <summary>
    /// 虚拟墙颜色
    /// </summary>
    public Color hideWallColor = new Color(150 / 255f, 150 / 255f, 150 / 255f, 1);

    /// <summary>
    /// 隐形墙颜色
    /// </summary>
    public Color noShowWallColor = new Color(210 / 255f, 210 / 255f, 210 / 255f, 1);

    /// <summary>
    /// 天际线颜色
    /// </summary>
    public Color skyDivideColor = new Color(1, 150 / 255f, 0, 1);

    /// <summary>
    /// 选中颜色
    /// </summary>
    public Color selectColor = new Color(100 / 255f, 155 / 255f, 248 / 255f, 1);

    private CRLine m_Crline;
    private UIPoint m_StartPoint;
    private UIPoint m_EndPoint;
    private string m_WallName = string.Empty;
    private float m_Width;
    //墙上的门窗
    private List<RectTransform> m_DoorList = new List<RectTransform>();

    private Image m_Image;
    private RectTransform m_LineRect;

    void Awake()
    {
        // Both lookups need a child named "Line"; if there is none, Find returns null and the
        // GetComponent call throws.
        m_Image = transform.Find("Line").GetComponent<Image>();
        m_LineRect = transform.Find("Line") as RectTransform;
    }

    public CRLine Crline
    {
        get { return m_Crline; }
        set { m_Crline = value; }
    }

    public UIPoint StartPoint
    {
        get { return m_StartPoint; }
        set { m_StartPoint = value; }
    }

    public UIPoint EndPoint
    {
        get { return m_EndPoint; }
        set { m_EndPoint = value; }
    }

    /// <summary>
    /// 墙体类型的名称（FindUIObject.wallList）
    /// </summary>
    public string WallName
    {
        get { return m_WallName; }
        set { m_WallName = value; }
    }

    /// <summary>
    /// 线的宽度
    /// </summary>
    public float Width
    {
        get { return m_Width; }
    }

    /// <summary>
    /// 起点的屏幕坐标
    /// </summary>
    public Vector2 StartPos
    {
        // Only the x and y of the point's position are kept, and StartPoint and EndPoint must be
        // set before these are read.
        get { return m_StartPoint.transform.position; }
    }

    /// <summary>
    /// 终点的屏幕坐标
    /// </summary>
    public Vector2 EndPos
    {
        get { return m_EndPoint.transform.position; }
    }

    public List<RectTransform> DoorList
    {
        get { return m_DoorList; }
    }

    /// <summary>
    /// 门窗依附到这面墙
    /// </summary>
    public void AddDoorList(RectTransform door)
    {
        // The same door passed in again is not added a second time, so each door appears in the
        // list once.
        if (!m_DoorList.Contains(door))
        {
            m_DoorList.Add(door);
        }
    }

    public void SetColor(Color color)
    {
        m_Image.color = color;
    }

    /// <summary>
    /// 摆放线段，坐标为本节点（画布区域）的局部坐标
    /// </summary>
    public void SetLineEndPoint(Vector2 start, Vector2 end, float width)
    {
        // The width is kept so that Width reports the thickness of the last laid segment.
        m_Width = width;
        LayLine(m_LineRect, start, end, width);
    }

    /// <summary>
    /// 把一个矩形摆成两点间的线段（父节点的局部坐标）
    /// </summary>
    public static void LayLine(RectTransform rect, Vector2 start, Vector2 end, float width)
    {
        // The rect's pivot must be centred for the midpoint to land on the line. For example,
        // start (0,0) and end (100,100) give position (50,50), size (141.4, width) and a 45 degree
        // turn about z.
        Vector2 dir = end - start;
        rect.localPosition = (start + end) * 0.5f;
        rect.sizeDelta = new Vector2(dir.magnitude, width);
        rect.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// 只有线段上的点击有效
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(m_LineRect, sp);
    }
}
