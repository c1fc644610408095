/*
 * Keeps a placed element's plan geometry in its own RectTransform: Length and Width read and write
 * sizeDelta x and y, Angle maps to the negated z rotation, and XScale and YScale map to the local
 * scale, so only Height and the CrThing data live in fields. GetInsidePlane scans the children of
 * FindUIObject.planeAreaRect for UIPlanes whose raycast filter accepts the element's position and
 * lets IsLessThenLayer choose among them. A left click shows the element's properties and
 * measurements only while classic drawing is on and no brush is chosen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using FenvoVan;

/// <summary>
/// 2D画布上的元素（门、柱子、舞台、桌子等）：长宽为RectTransform的大小，角度和镜像为它的旋转和缩放
/// </summary>
public class UIThingElement : MonoBehaviour, IPointerClickHandler
{
    public enum ElementType
    {
        DoorWay,
        DoubleDoor,
        SingDoor,
        MultiDoor,
        TrussLight,
        Pillar,
        Stage,
        GuestDesk,
        TStage,
    }

    public ElementType elementType;

    private CRThing m_CrThing;
    private float m_Height;

    /// <summary>
    /// 元素的数据
    /// </summary>
    public CRThing CrThing
    {
        get { return m_CrThing; }
        set { m_CrThing = value; }
    }

    /// <summary>
    /// 属性面板上显示的名称
    /// </summary>
    public string Name
    {
        get
        {
            switch (elementType)
            {
                case ElementType.DoorWay: return "门洞";
                case ElementType.DoubleDoor: return "双开门";
                case ElementType.SingDoor: return "单开门";
                case ElementType.MultiDoor: return "多扇门";
                case ElementType.TrussLight: return "桁架灯";
                case ElementType.Pillar: return "柱子";
                case ElementType.Stage: return "舞台";
                case ElementType.GuestDesk: return "桌子";
                // TStage falls to this default name, and so does any value outside the enum.
                default: return "T台";
            }
        }
    }

    private RectTransform Rect
    {
        get { return transform as RectTransform; }
    }

    /// <summary>
    /// 长度（画布单位）
    /// </summary>
    public float Length
    {
        get { return Rect.sizeDelta.x; }
        set { Rect.sizeDelta = new Vector2(value, Rect.sizeDelta.y); }
    }

    /// <summary>
    /// 宽度（画布单位）
    /// </summary>
    public float Width
    {
        get { return Rect.sizeDelta.y; }
        set { Rect.sizeDelta = new Vector2(Rect.sizeDelta.x, value); }
    }

    /// <summary>
    /// 高度（画布单位），平面上不显示
    /// </summary>
    public float Height
    {
        get { return m_Height; }
        set { m_Height = value; }
    }

    /// <summary>
    /// 角度：三维中绕Y轴顺时针，平面上即反向绕Z轴
    /// </summary>
    public float Angle
    {
        // Unity reports z in 0..360, so z 270 reads as (360-270)%360 = 90, and z 0 gives 360%360 =
        // 0. The setter writes -value, which reads back as the same angle.
        get { return (360 - transform.localEulerAngles.z) % 360; }
        set { transform.localRotation = Quaternion.Euler(0, 0, -value); }
    }

    /// <summary>
    /// 门的左右镜像（1 或 -1）
    /// </summary>
    public float XScale
    {
        get { return transform.localScale.x; }
        // The z scale is reset to 1 on every write, leaving only the mirror sign on x and y.
        set { transform.localScale = new Vector3(value, transform.localScale.y, 1); }
    }

    /// <summary>
    /// 门的开向（1 或 -1）
    /// </summary>
    public float YScale
    {
        get { return transform.localScale.y; }
        set { transform.localScale = new Vector3(transform.localScale.x, value, 1); }
    }

    /// <summary>
    /// 设置长宽和缩放
    /// </summary>
    public void SetThingLengthAndScale(float length, float width, Vector2 scale)
    {
        Rect.sizeDelta = new Vector2(length, width);
        transform.localScale = new Vector3(scale.x, scale.y, 1);
    }

    /// <summary>
    /// 元素所在的户型区域：包含它的最小区域
    /// </summary>
    public UIPlane GetInsidePlane()
    {
        UIPlane inside = null;
        for (int i = 0; i < FindUIObject.planeAreaRect.childCount; i++)
        {
            UIPlane plane = FindUIObject.planeAreaRect.GetChild(i).GetComponent<UIPlane>();
            // The element's world position is tested as a screen point with no camera. A plane
            // replaces the current pick when IsLessThenLayer returns true. Children without a
            // UIPlane are skipped, and null is returned when no plane holds the point.
            if (plane && plane.IsRaycastLocationValid(transform.position, null) && (inside == null || inside.IsLessThenLayer(plane)))
            {
                inside = plane;
            }
        }
        return inside;
    }

    /// <summary>
    /// 户型绘制中点击选中元素：显示它的属性和尺寸标注
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && FindUIObject.drawLineType == DrawLineUtility.DrawLineType.Classic
            && PointLineManage.brushType == PointLineManage.BrushType.None)
        {
            FindUIObject.show2DProperty.ShowAttributPlane(transform);
            FindUIObject.uIMeasuring.ShowMeasuring(transform as RectTransform);
        }
    }
}
