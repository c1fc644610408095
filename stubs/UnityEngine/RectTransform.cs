// Stand-in for UnityEngine.RectTransform (Unity is not here): anchors, pivot, size and position against the
// parent's rect, as Unity lays them out. A root Canvas covers the screen, so its world units are screen pixels.
using System;

namespace UnityEngine
{
  public sealed class RectTransform : Transform
  {
    [NonSerialized] internal Vector2 m_anchorMin = new Vector2( 0.5f , 0.5f );
    [NonSerialized] internal Vector2 m_anchorMax = new Vector2( 0.5f , 0.5f );
    [NonSerialized] internal Vector2 m_pivot = new Vector2( 0.5f , 0.5f );
    [NonSerialized] internal Vector2 m_anchoredPosition = Vector2.zero;
    [NonSerialized] internal Vector2 m_sizeDelta = new Vector2( 100f , 100f );

    public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
    public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
    public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
    public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }
    public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

    private bool IsScreenCanvas
    {
      get { return !( m_parent is RectTransform ) && m_gameObject.GetComponent<Canvas>() != null; }
    }

    // The parent's rect in the parent's local space; a zero rect when the parent is not a RectTransform.
    private Rect ParentRect
    {
      get
      {
        var p = m_parent as RectTransform;
        return p != null ? p.rect : new Rect( 0f , 0f , 0f , 0f );
      }
    }

    private Vector2 ReferencePoint
    {
      get
      {
        Rect pr = ParentRect;
        return new Vector2( pr.x + pr.width * ( m_anchorMin.x + ( m_anchorMax.x - m_anchorMin.x ) * m_pivot.x ) ,
                            pr.y + pr.height * ( m_anchorMin.y + ( m_anchorMax.y - m_anchorMin.y ) * m_pivot.y ) );
      }
    }

    public Rect rect
    {
      get
      {
        Vector2 size;
        if( IsScreenCanvas )
        {
          size = new Vector2( Screen.width , Screen.height );
        }
        else
        {
          Rect pr = ParentRect;
          size = new Vector2( pr.width * ( m_anchorMax.x - m_anchorMin.x ) + m_sizeDelta.x , pr.height * ( m_anchorMax.y - m_anchorMin.y ) + m_sizeDelta.y );
        }
        return new Rect( -m_pivot.x * size.x , -m_pivot.y * size.y , size.x , size.y );
      }
    }

    public override Vector3 localPosition
    {
      get
      {
        if( IsScreenCanvas )
        {
          return new Vector3( Screen.width * 0.5f , Screen.height * 0.5f , 0f );
        }
        Vector2 p = ReferencePoint + m_anchoredPosition;
        return new Vector3( p.x , p.y , m_localPosition.z );
      }
      set
      {
        m_localPosition = value;
        if( !IsScreenCanvas )
        {
          m_anchoredPosition = new Vector2( value.x , value.y ) - ReferencePoint;
        }
      }
    }

    public Vector2 offsetMin
    {
      get { return m_anchoredPosition - m_sizeDelta * m_pivot; }
      set
      {
        Vector2 offset = value - offsetMin;
        m_sizeDelta -= offset;
        m_anchoredPosition += offset * ( Vector2.one - m_pivot );
      }
    }

    public Vector2 offsetMax
    {
      get { return m_anchoredPosition + m_sizeDelta * ( Vector2.one - m_pivot ); }
      set
      {
        Vector2 offset = value - offsetMax;
        m_sizeDelta += offset;
        m_anchoredPosition += offset * m_pivot;
      }
    }

    // Bottom-left, top-left, top-right, bottom-right, in world space.
    public void GetWorldCorners( Vector3[] fourCornersArray )
    {
      Rect r = rect;
      fourCornersArray[0] = TransformPoint( new Vector3( r.xMin , r.yMin , 0f ) );
      fourCornersArray[1] = TransformPoint( new Vector3( r.xMin , r.yMax , 0f ) );
      fourCornersArray[2] = TransformPoint( new Vector3( r.xMax , r.yMax , 0f ) );
      fourCornersArray[3] = TransformPoint( new Vector3( r.xMax , r.yMin , 0f ) );
    }

    // Does the rect, seen on the screen, hold the point.
    internal bool ContainsScreenPoint( Vector2 screenPoint )
    {
      Vector3 local = InverseTransformPoint( new Vector3( screenPoint.x , screenPoint.y , 0f ) );
      Rect r = rect;
      return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
    }
  }

  // Stand-in for UnityEngine.RectTransformUtility: screen and world are the same plane for an overlay canvas.
  public static class RectTransformUtility
  {
    /// <summary>
    /// The camera is ignored and the result is always true, with the screen point taken as it is;
    /// Unity does this only for a null camera, and with a camera it casts a ray onto the rect's
    /// plane and gives false when the ray misses.
    /// </summary>
    public static bool ScreenPointToWorldPointInRectangle( RectTransform rect , Vector2 screenPoint , Camera cam , out Vector3 worldPoint )
    {
      worldPoint = new Vector3( screenPoint.x , screenPoint.y , rect.position.z );
      return true;
    }

    public static bool RectangleContainsScreenPoint( RectTransform rect , Vector2 screenPoint )
    {
      return rect.ContainsScreenPoint( screenPoint );
    }
  }
}
