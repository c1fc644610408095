// Stand-in for UnityEngine.Input (Unity is not here): the host feeds the mouse, keys, buttons and axes between
// frames; "down" and "up" last one frame. The Host* members are the host's side, not Unity API.
using System.Collections.Generic;

namespace UnityEngine
{
  public static class Input
  {
    private static Vector3 s_mouse;
    private static Vector3 s_lastMouse;
    private static HashSet<int> s_mouseHeld = new HashSet<int>();
    private static HashSet<int> s_mouseDown = new HashSet<int>();
    private static HashSet<int> s_mouseUp = new HashSet<int>();
    private static HashSet<string> s_held = new HashSet<string>();
    private static HashSet<string> s_down = new HashSet<string>();
    private static HashSet<string> s_up = new HashSet<string>();
    private static Dictionary<string, float> s_axes = new Dictionary<string, float>();
    private static float s_scroll;

    public static Vector3 mousePosition { get { return s_mouse; } }

    public static int touchCount { get { return 0; } }

    public static Touch GetTouch( int index ) { return new Touch(); }

    public static bool GetMouseButton( int button ) { return s_mouseHeld.Contains( button ); }
    public static bool GetMouseButtonDown( int button ) { return s_mouseDown.Contains( button ); }
    public static bool GetMouseButtonUp( int button ) { return s_mouseUp.Contains( button ); }

    public static bool GetKey( KeyCode key ) { return s_held.Contains( key.ToString() ); }
    public static bool GetKeyDown( KeyCode key ) { return s_down.Contains( key.ToString() ); }
    public static bool GetKeyUp( KeyCode key ) { return s_up.Contains( key.ToString() ); }

    public static bool GetButtonUp( string name ) { return s_up.Contains( name ); }

    // A set axis holds its value; "Mouse X"/"Mouse Y" follow the mouse and "Mouse ScrollWheel" the wheel otherwise.
    public static float GetAxis( string name )
    {
      float v;
      if( s_axes.TryGetValue( name , out v ) )
      {
        return v;
      }
      switch( name )
      {
        case "Mouse X": return ( s_mouse.x - s_lastMouse.x ) * 0.1f;
        case "Mouse Y": return ( s_mouse.y - s_lastMouse.y ) * 0.1f;
        case "Mouse ScrollWheel": return s_scroll;
      }
      return 0f;
    }

    public static void HostMouse( float x , float y ) { s_mouse = new Vector3( x , y , 0f ); }

    public static void HostMouseButton( int button , bool down )
    {
      if( down )
      {
        s_mouseHeld.Add( button );
        s_mouseDown.Add( button );
      }
      else
      {
        s_mouseHeld.Remove( button );
        s_mouseUp.Add( button );
      }
    }

    // A key by KeyCode name, or a button by its name ("Fire2", "Cancel").
    public static void HostKey( string key , bool down )
    {
      if( down )
      {
        s_held.Add( key );
        s_down.Add( key );
      }
      else
      {
        s_held.Remove( key );
        s_up.Add( key );
      }
    }

    public static void HostAxis( string name , float value )
    {
      if( value == 0f )
      {
        s_axes.Remove( name );
      }
      else
      {
        s_axes[name] = value;
      }
    }

    public static void HostScroll( float delta ) { s_scroll = delta; }

    internal static void EndFrame()
    {
      s_mouseDown.Clear();
      s_mouseUp.Clear();
      s_down.Clear();
      s_up.Clear();
      s_scroll = 0f;
      s_lastMouse = s_mouse;
    }
  }

  public struct Touch
  {
    public TouchPhase phase { get { return TouchPhase.Canceled; } }
  }

  public enum TouchPhase
  {
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4,
  }

  // The keys the game reads, with Unity's values.
  public enum KeyCode
  {
    None = 0,
    Delete = 127,
    Space = 32,
    Escape = 27,
    O = 111,
    P = 112,
    R = 114,
    Y = 121,
    Z = 122,
    LeftControl = 306,
  }
}
