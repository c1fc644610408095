// Stand-in for UnityEngine.RectOffset and UnityEngine.UI.LayoutGroup and GridLayoutGroup (Unity is not here). The
// grid lays out its active children each LateUpdate as Unity's default grid does (from the upper left, row by row,
// as many columns as fit).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;

namespace UnityEngine
{
  [Serializable]
  public class RectOffset
  {
    [SerializeField] private int m_Left;
    [SerializeField] private int m_Right;
    [SerializeField] private int m_Top;
    [SerializeField] private int m_Bottom;

    public RectOffset()
    {
    }

    // Not Unity API: "(left, right, top, bottom)" as the plain format writes it.
    public RectOffset( string text )
    {
      string[] n = text.Trim( '(' , ')' ).Split( ',' );
      m_Left = int.Parse( n[0].Trim() , CultureInfo.InvariantCulture );
      m_Right = int.Parse( n[1].Trim() , CultureInfo.InvariantCulture );
      m_Top = int.Parse( n[2].Trim() , CultureInfo.InvariantCulture );
      m_Bottom = int.Parse( n[3].Trim() , CultureInfo.InvariantCulture );
    }

    public int left { get { return m_Left; } set { m_Left = value; } }
    public int right { get { return m_Right; } set { m_Right = value; } }
    public int top { get { return m_Top; } set { m_Top = value; } }
    public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
  }
}

namespace UnityEngine.UI
{
  [RequireComponent( typeof( RectTransform ) )]
  public abstract class LayoutGroup : UIBehaviour
  {
    [SerializeField] private RectOffset m_Padding = new RectOffset();

    public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

    // The active children that the layout places.
    protected List<RectTransform> RectChildren()
    {
      var list = new List<RectTransform>();
      foreach( Transform child in transform )
      {
        var rt = child as RectTransform;
        if( rt != null && child.gameObject.activeSelf )
        {
          list.Add( rt );
        }
      }
      return list;
    }

    // Unity's SetChildAlongAxis: the child anchored at the upper left, pos from the left or down from the top.
    protected static void SetChildAlongAxis( RectTransform rect , int axis , float pos , float size )
    {
      rect.anchorMin = Vector2.up;
      rect.anchorMax = Vector2.up;
      Vector2 sizeDelta = rect.sizeDelta;
      Vector2 anchored = rect.anchoredPosition;
      if( axis == 0 )
      {
        sizeDelta.x = size;
        anchored.x = pos + size * rect.pivot.x;
      }
      else
      {
        sizeDelta.y = size;
        anchored.y = -pos - size * ( 1f - rect.pivot.y );
      }
      rect.sizeDelta = sizeDelta;
      rect.anchoredPosition = anchored;
    }
  }

  // Start corner upper left, start axis horizontal, alignment upper left, flexible column count.
  public class GridLayoutGroup : LayoutGroup
  {
    [SerializeField] private Vector2 m_CellSize = new Vector2( 100f , 100f );
    [SerializeField] private Vector2 m_Spacing = Vector2.zero;

    public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }

    public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

    protected virtual void LateUpdate()
    {
      List<RectTransform> children = RectChildren();
      float width = ( (RectTransform)transform ).rect.width;
      int columns = m_CellSize.x + m_Spacing.x <= 0f ? int.MaxValue :
                    Mathf.Max( 1 , Mathf.FloorToInt( ( width - padding.left - padding.right + m_Spacing.x + 0.001f ) / ( m_CellSize.x + m_Spacing.x ) ) );
      for( int i = 0; i < children.Count; i++ )
      {
        SetChildAlongAxis( children[i] , 0 , padding.left + ( m_CellSize.x + m_Spacing.x ) * ( i % columns ) , m_CellSize.x );
        SetChildAlongAxis( children[i] , 1 , padding.top + ( m_CellSize.y + m_Spacing.y ) * ( i / columns ) , m_CellSize.y );
      }
    }
  }
}
