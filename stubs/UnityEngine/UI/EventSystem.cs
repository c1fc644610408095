// Stand-in for UnityEngine.EventSystems (Unity is not here): the EventSystem with the mouse part of Unity's
// StandaloneInputModule built in. Each Update it reads the host's mouse through Input, raycasts the UI Graphics
// under it and sends pointer enter/exit, down/up/click and begin-drag/drag/end-drag to the handlers, in Unity's
// order and with Unity's rules (see Process).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
  public interface IEventSystemHandler
  {
  }

  public interface IPointerEnterHandler : IEventSystemHandler
  {
    void OnPointerEnter( PointerEventData eventData );
  }

  public interface IPointerExitHandler : IEventSystemHandler
  {
    void OnPointerExit( PointerEventData eventData );
  }

  public interface IPointerDownHandler : IEventSystemHandler
  {
    void OnPointerDown( PointerEventData eventData );
  }

  public interface IPointerUpHandler : IEventSystemHandler
  {
    void OnPointerUp( PointerEventData eventData );
  }

  public interface IPointerClickHandler : IEventSystemHandler
  {
    void OnPointerClick( PointerEventData eventData );
  }

  public interface IBeginDragHandler : IEventSystemHandler
  {
    void OnBeginDrag( PointerEventData eventData );
  }

  public interface IDragHandler : IEventSystemHandler
  {
    void OnDrag( PointerEventData eventData );
  }

  public interface IEndDragHandler : IEventSystemHandler
  {
    void OnEndDrag( PointerEventData eventData );
  }

  // The base of the UI components: a MonoBehaviour that the player loop calls like any other.
  public abstract class UIBehaviour : MonoBehaviour
  {
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual bool IsActive() { return isActiveAndEnabled; }
  }

  public class BaseEventData
  {
    public BaseEventData( EventSystem eventSystem )
    {
    }
  }

  public class PointerEventData : BaseEventData
  {
    public enum InputButton
    {
      Left = 0,
      Right = 1,
      Middle = 2,
    }

    private GameObject m_PointerPress;

    public PointerEventData( EventSystem eventSystem ) : base( eventSystem )
    {
    }

    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
    public Vector2 pressPosition { get; set; }
    public InputButton button { get; set; }
    public int clickCount { get; set; }
    public float clickTime { get; set; }
    public bool eligibleForClick { get; set; }
    public bool dragging { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }

    // The object under the pointer, and it and its parents that had the enter event.
    public GameObject pointerEnter { get; set; }
    public List<GameObject> hovered = new List<GameObject>();

    // The object that took the press; setting it keeps the one before as lastPress.
    public GameObject pointerPress
    {
      get { return m_PointerPress; }
      set
      {
        if( m_PointerPress != value )
        {
          lastPress = m_PointerPress;
          m_PointerPress = value;
        }
      }
    }

    public GameObject lastPress { get; private set; }
    public GameObject rawPointerPress { get; set; }
    public GameObject pointerDrag { get; set; }

    // The UI here is a screen-space overlay, which has no camera.
    public Camera pressEventCamera { get { return null; } }

    public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
  }

  public struct RaycastResult
  {
    public GameObject gameObject { get; set; }

    // Draw order: a later object is drawn over an earlier one; sortingOrder is that of the root canvas.
    public int depth;
    public int sortingOrder;
    public Vector2 screenPosition;
  }

  // How Unity's ExecuteEvents sends an event: to every active and enabled component of the object that handles it,
  // an exception in one logged and the others still called.
  internal static class ExecuteEvents
  {
    internal static bool Execute<T>( GameObject target , PointerEventData data , Action<T, PointerEventData> function ) where T : IEventSystemHandler
    {
      if( target == null || !target.activeInHierarchy )
      {
        return false;
      }
      bool handled = false;
      foreach( T handler in target.GetComponents<T>() )
      {
        var behaviour = handler as Behaviour;
        if( behaviour != null && !behaviour.isActiveAndEnabled )
        {
          continue;
        }
        handled = true;
        try
        {
          function( handler , data );
        }
        catch( Exception e )
        {
          Engine.LogException( e );
        }
      }
      return handled;
    }

    // Sends to the object, or else to the nearest parent that handles the event; returns the one that did.
    internal static GameObject ExecuteHierarchy<T>( GameObject root , PointerEventData data , Action<T, PointerEventData> function ) where T : IEventSystemHandler
    {
      for( Transform t = root != null ? root.transform : null; t != null; t = t.parent )
      {
        if( Execute( t.gameObject , data , function ) )
        {
          return t.gameObject;
        }
      }
      return null;
    }

    internal static GameObject GetEventHandler<T>( GameObject root ) where T : IEventSystemHandler
    {
      for( Transform t = root != null ? root.transform : null; t != null; t = t.parent )
      {
        foreach( T handler in t.GetComponents<T>() )
        {
          var behaviour = handler as Behaviour;
          if( behaviour == null || behaviour.isActiveAndEnabled )
          {
            return t.gameObject;
          }
        }
      }
      return null;
    }

    internal static readonly Action<IPointerEnterHandler, PointerEventData> pointerEnter = ( h , d ) => h.OnPointerEnter( d );
    internal static readonly Action<IPointerExitHandler, PointerEventData> pointerExit = ( h , d ) => h.OnPointerExit( d );
    internal static readonly Action<IPointerDownHandler, PointerEventData> pointerDown = ( h , d ) => h.OnPointerDown( d );
    internal static readonly Action<IPointerUpHandler, PointerEventData> pointerUp = ( h , d ) => h.OnPointerUp( d );
    internal static readonly Action<IPointerClickHandler, PointerEventData> pointerClick = ( h , d ) => h.OnPointerClick( d );
    internal static readonly Action<IBeginDragHandler, PointerEventData> beginDrag = ( h , d ) => h.OnBeginDrag( d );
    internal static readonly Action<IDragHandler, PointerEventData> drag = ( h , d ) => h.OnDrag( d );
    internal static readonly Action<IEndDragHandler, PointerEventData> endDrag = ( h , d ) => h.OnEndDrag( d );
  }

  public class EventSystem : UIBehaviour
  {
    private static List<EventSystem> s_Systems = new List<EventSystem>();

    [SerializeField] private int m_DragThreshold = 10;

    // The pointer data of the mouse buttons Left, Right and Middle.
    [NonSerialized] private PointerEventData[] m_Pointers;
    [NonSerialized] private List<RaycastResult> m_Hits = new List<RaycastResult>();

    // The first enabled EventSystem; only it takes the input.
    public static EventSystem current
    {
      get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      s_Systems.Add( this );
    }

    protected override void OnDisable()
    {
      s_Systems.Remove( this );
      m_Pointers = null;
      base.OnDisable();
    }

    protected virtual void Update()
    {
      if( current == this )
      {
        Process();
      }
    }

    // Every raycast target under the point, the top-most (drawn last) first. A target is the RectTransform of an
    // active, enabled Graphic with raycastTarget under an enabled Canvas, where its Raycast lets the point through;
    // root canvases of a higher sortingOrder come first, then the later in hierarchy order.
    public void RaycastAll( PointerEventData eventData , List<RaycastResult> raycastResults )
    {
      raycastResults.Clear();
      int order = 0;
      foreach( GameObject root in Engine.Roots() )
      {
        Collect( root.transform , null , eventData.position , raycastResults , ref order );
      }
      raycastResults.Sort( ( a , b ) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo( a.sortingOrder ) : b.depth.CompareTo( a.depth ) );
    }

    private static void Collect( Transform t , Canvas rootCanvas , Vector2 point , List<RaycastResult> hits , ref int order )
    {
      GameObject go = t.gameObject;
      if( !go.activeSelf )
      {
        return;
      }
      var canvas = go.GetComponent<Canvas>();
      if( canvas != null )
      {
        if( !canvas.enabled )
        {
          return;
        }
        rootCanvas = rootCanvas ?? canvas;
      }
      order++;
      var graphic = rootCanvas != null ? go.GetComponent<UnityEngine.UI.Graphic>() : null;
      var rect = t as RectTransform;
      if( graphic != null && graphic.enabled && graphic.raycastTarget && rect != null && rect.ContainsScreenPoint( point ) && graphic.Raycast( point , null ) )
      {
        hits.Add( new RaycastResult { gameObject = go , depth = order , sortingOrder = rootCanvas.sortingOrder , screenPosition = point } );
      }
      foreach( Transform child in t )
      {
        Collect( child , rootCanvas , point , hits , ref order );
      }
    }

    // One frame of mouse input, as StandaloneInputModule.ProcessMouseEvent: the left button's press, hover and
    // drag, then the right's and the middle's press and drag. All three share the position and the raycast.
    private void Process()
    {
      Vector2 position = Input.mousePosition;
      if( m_Pointers == null )
      {
        m_Pointers = new PointerEventData[3];
        for( int i = 0; i < 3; i++ )
        {
          m_Pointers[i] = new PointerEventData( this );
          m_Pointers[i].button = (PointerEventData.InputButton)i;
          m_Pointers[i].position = position;
        }
      }
      PointerEventData left = m_Pointers[0];
      left.delta = position - left.position;
      left.position = position;
      RaycastAll( left , m_Hits );
      left.pointerCurrentRaycast = m_Hits.Count > 0 ? m_Hits[0] : new RaycastResult();
      m_Hits.Clear();
      for( int i = 1; i < 3; i++ )
      {
        m_Pointers[i].position = left.position;
        m_Pointers[i].delta = left.delta;
        m_Pointers[i].pointerCurrentRaycast = left.pointerCurrentRaycast;
        m_Pointers[i].pointerEnter = left.pointerEnter;
      }
      GameObject over = left.pointerCurrentRaycast.gameObject;
      for( int i = 0; i < 3; i++ )
      {
        ProcessPress( m_Pointers[i] , i , over );
        if( i == 0 )
        {
          HandlePointerExitAndEnter( left , over );
        }
        ProcessDrag( m_Pointers[i] );
      }
    }

    // A press goes to the object under the pointer or its nearest parent with a down handler (else a click
    // handler); the press time counts a press of the same object within 0.3 s of the one before as a double click.
    private void ProcessPress( PointerEventData data , int button , GameObject over )
    {
      if( Input.GetMouseButtonDown( button ) )
      {
        data.eligibleForClick = true;
        data.delta = Vector2.zero;
        data.dragging = false;
        data.pressPosition = data.position;
        GameObject pressed = ExecuteEvents.ExecuteHierarchy( over , data , ExecuteEvents.pointerDown ) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>( over );
        float time = Time.time;
        if( pressed == data.lastPress && time - data.clickTime < 0.3f )
        {
          data.clickCount++;
        }
        else
        {
          data.clickCount = 1;
        }
        data.clickTime = time;
        data.pointerPress = pressed;
        data.rawPointerPress = over;
        data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>( over );
      }
      if( Input.GetMouseButtonUp( button ) )
      {
        Release( data , over );
      }
    }

    // Up to the pressed object; a click when the click handler under the pointer is that same object; then the
    // end of a drag, and the hover brought up to date.
    private void Release( PointerEventData data , GameObject over )
    {
      ExecuteEvents.Execute( data.pointerPress , data , ExecuteEvents.pointerUp );
      GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>( over );
      if( data.pointerPress == clickHandler && data.eligibleForClick )
      {
        ExecuteEvents.Execute( data.pointerPress , data , ExecuteEvents.pointerClick );
      }
      data.eligibleForClick = false;
      data.pointerPress = null;
      data.rawPointerPress = null;
      if( data.pointerDrag != null && data.dragging )
      {
        ExecuteEvents.Execute( data.pointerDrag , data , ExecuteEvents.endDrag );
      }
      data.dragging = false;
      data.pointerDrag = null;
      if( over != data.pointerEnter )
      {
        HandlePointerExitAndEnter( data , null );
        HandlePointerExitAndEnter( data , over );
      }
    }

    // A drag begins once the pointer is m_DragThreshold pixels away from where it was pressed; a drag of another
    // object than the pressed one takes the press away (up, and no click).
    private void ProcessDrag( PointerEventData data )
    {
      if( !data.IsPointerMoving() || data.pointerDrag == null )
      {
        return;
      }
      if( !data.dragging && ( data.pressPosition - data.position ).sqrMagnitude >= (float)m_DragThreshold * m_DragThreshold )
      {
        ExecuteEvents.Execute( data.pointerDrag , data , ExecuteEvents.beginDrag );
        data.dragging = true;
      }
      if( data.dragging )
      {
        if( data.pointerPress != data.pointerDrag )
        {
          ExecuteEvents.Execute( data.pointerPress , data , ExecuteEvents.pointerUp );
          data.eligibleForClick = false;
          data.pointerPress = null;
          data.rawPointerPress = null;
        }
        ExecuteEvents.Execute( data.pointerDrag , data , ExecuteEvents.drag );
      }
    }

    // Exit to the objects left (the old target and its parents up to the one both share), enter to the new
    // target and its parents up to that shared one.
    private static void HandlePointerExitAndEnter( PointerEventData data , GameObject target )
    {
      if( target == null || data.pointerEnter == null )
      {
        foreach( GameObject go in data.hovered.ToArray() )
        {
          ExecuteEvents.Execute( go , data , ExecuteEvents.pointerExit );
        }
        data.hovered.Clear();
        if( target == null )
        {
          data.pointerEnter = null;
          return;
        }
      }
      if( data.pointerEnter == target )
      {
        return;
      }
      GameObject common = CommonRoot( data.pointerEnter , target );
      if( data.pointerEnter != null )
      {
        for( Transform t = data.pointerEnter.transform; t != null; t = t.parent )
        {
          if( common != null && common.transform == t )
          {
            break;
          }
          ExecuteEvents.Execute( t.gameObject , data , ExecuteEvents.pointerExit );
          data.hovered.Remove( t.gameObject );
        }
      }
      data.pointerEnter = target;
      for( Transform t = target.transform; t != null && t.gameObject != common; t = t.parent )
      {
        ExecuteEvents.Execute( t.gameObject , data , ExecuteEvents.pointerEnter );
        data.hovered.Add( t.gameObject );
      }
    }

    private static GameObject CommonRoot( GameObject a , GameObject b )
    {
      if( a == null || b == null )
      {
        return null;
      }
      for( Transform ta = a.transform; ta != null; ta = ta.parent )
      {
        for( Transform tb = b.transform; tb != null; tb = tb.parent )
        {
          if( ta == tb )
          {
            return ta.gameObject;
          }
        }
      }
      return null;
    }
  }
}
