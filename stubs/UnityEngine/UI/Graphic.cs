// Stand-in for UnityEngine.UI.Graphic, Image, RawImage and Text (Unity is not here). Nothing is drawn: a Graphic
// keeps its values, and with raycastTarget its RectTransform is what the EventSystem hit-tests.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
  [RequireComponent( typeof( RectTransform ) )]
  [RequireComponent( typeof( CanvasRenderer ) )]
  public abstract class Graphic : UIBehaviour
  {
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private bool m_RaycastTarget = true;

    public virtual Color color { get { return m_Color; } set { m_Color = value; } }

    public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

    // The point counts only where every enabled ICanvasRaycastFilter on the object and its parents lets it.
    public virtual bool Raycast( Vector2 sp , Camera eventCamera )
    {
      for( Transform t = transform; t != null; t = t.parent )
      {
        foreach( ICanvasRaycastFilter filter in t.GetComponents<ICanvasRaycastFilter>() )
        {
          var behaviour = filter as Behaviour;
          if( ( behaviour == null || behaviour.enabled ) && !filter.IsRaycastLocationValid( sp , eventCamera ) )
          {
            return false;
          }
        }
      }
      return true;
    }
  }

  public class Image : Graphic
  {
  }

  public class RawImage : Graphic
  {
    [SerializeField] private Texture m_Texture;

    public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
  }

  // A new Text has Unity's built-in Arial at size 14.
  public class Text : Graphic
  {
    [SerializeField] private string m_Text = string.Empty;
    [SerializeField] private Font m_Font = Font.s_Arial;
    [SerializeField] private int m_FontSize = 14;
    [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;

    public virtual string text
    {
      get { return m_Text; }
      set { m_Text = value ?? string.Empty; }
    }

    public Font font { get { return m_Font; } set { m_Font = value; } }

    public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

    public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
  }
}

namespace UnityEngine
{
  // A component that narrows where its Graphic takes raycasts (Graphic.Raycast asks it).
  public interface ICanvasRaycastFilter
  {
    bool IsRaycastLocationValid( Vector2 sp , Camera eventCamera );
  }
}
