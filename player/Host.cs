// The host commands: input between frames, frames, prefs, the host app's SendMessage, dump, and the editor's picks that
// no script here makes (a hall or case to load, the spinner, the anchor check, the save-hall prompt, a typed value).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class Host
{
  private static float F( string s ) { return float.Parse( s , CultureInfo.InvariantCulture ); }

  // Runs one command; false to stop.
  public bool Run( string line )
  {
    // Runs of spaces count as one. The line needs at least one word.
    string[] a = line.Split( new[] { ' ' } , StringSplitOptions.RemoveEmptyEntries );
    switch( a[0] )
    {
      case "frames": Engine.Frames( int.Parse( a[1] ) ); break;
      // Seconds are rounded up to whole frames: 0.5 s at a FrameTime of 1/60 gives 30 frames. The
      // small subtraction keeps a float result just over 30 from becoming 31.
      case "wait": Engine.Frames( Mathf.CeilToInt( F( a[1] ) / Engine.FrameTime - 1e-3f ) ); break;
      // Each input step runs a frame, so scripts see it in their Update.
      case "mouse": Input.HostMouse( F( a[1] ) , F( a[2] ) ); Engine.Frame(); break;
      case "down": Input.HostMouseButton( int.Parse( a[1] ) , true ); Engine.Frame(); break;
      case "up": Input.HostMouseButton( int.Parse( a[1] ) , false ); Engine.Frame(); break;
      case "click":
        Click( F( a[1] ) , F( a[2] ) , a.Length > 3 ? int.Parse( a[3] ) : 0 );
        break;
      case "drag": Drag( F( a[1] ) , F( a[2] ) , F( a[3] ) , F( a[4] ) , a.Length > 5 ? int.Parse( a[5] ) : 0 ); break;
      case "scroll": Input.HostScroll( F( a[1] ) ); Engine.Frame(); break;
      case "key":
      case "button":
        // Press and release fall on separate frames, so both are seen.
        Input.HostKey( a[1] , true );
        Engine.Frame();
        Input.HostKey( a[1] , false );
        Engine.Frame();
        break;
      case "keydown": Input.HostKey( a[1] , true ); Engine.Frame(); break;
      case "keyup": Input.HostKey( a[1] , false ); Engine.Frame(); break;
      // No frame is run; the next frame command sees the value.
      case "axis": Input.HostAxis( a[1] , F( a[2] ) ); break;
      // A missing value stores an empty string.
      case "prefs": PlayerPrefs.SetString( a[1] , a.Length > 2 ? a[2] : string.Empty ); break;
      case "send": Send( a ); break;
      // The words after "dump" are joined again with single spaces; null when there are none.
      case "dump": Dump.Print( a.Length > 1 ? string.Join( " " , a , 1 , a.Length - 1 ) : null ); break;
      case "hall": LoadHall( a[1] , a.Length > 2 && a[2] == "change" ); break;
      case "case": LoadCase( a[1] , a.Length > 2 && a[2] == "only" ); break;
      // Passes true unless the word is "left".
      case "spinner": FindUIObject.loadingWait.ShowLoadingPanel( a.Length < 2 || a[1] != "left" ); Engine.Frame(); break;
      case "anchor": Anchor( a ); break;
      case "savehall": SaveHall( a.Length > 1 && a[1] == "as" ); break;
      // The value is the rest of the line, rejoined with single spaces.
      case "set": Set( a[1] , string.Join( " " , a , 2 , a.Length - 2 ) ); break;
      case "quit": return false;
      default: Console.WriteLine( "unknown command: " + a[0] ); break;
    }
    return true;
  }

  private static void Click( float x , float y , int button )
  {
    // Move, press and release each get their own frame, so the button change happens at the new
    // pointer position.
    Input.HostMouse( x , y );
    Engine.Frame();
    Input.HostMouseButton( button , true );
    Engine.Frame();
    Input.HostMouseButton( button , false );
    Engine.Frame();
  }

  private static void Drag( float x1 , float y1 , float x2 , float y2 , int button )
  {
    const int steps = 5;
    Input.HostMouse( x1 , y1 );
    Engine.Frame();
    Input.HostMouseButton( button , true );
    Engine.Frame();
    // Five moves follow the press. From (0, 0) to (100, 50) they pass (20, 10), (40, 20) and so
    // on, ending exactly on (100, 50).
    for( int i = 1; i <= steps; i++ )
    {
      Input.HostMouse( x1 + ( x2 - x1 ) * i / steps , y1 + ( y2 - y1 ) * i / steps );
      Engine.Frame();
    }
    Input.HostMouseButton( button , false );
    Engine.Frame();
  }

  // "send OBJECT METHOD [ARG]": the host app's UnitySendMessage.
  private static void Send( string[] a )
  {
    GameObject target = GameObject.Find( a[1] );
    if( target == null )
    {
      Console.WriteLine( "no object " + a[1] );
      return;
    }
    if( a.Length > 3 )
    {
      // A multi-word argument arrives as one string.
      target.SendMessage( a[2] , string.Join( " " , a , 3 , a.Length - 3 ) );
    }
    else
    {
      target.SendMessage( a[2] );
    }
    Engine.Frame();
  }

  // "hall ID [change]": the editor's banquet hall panel picks a hall (its hall list is not here): the
  // hall asked for, then loaded for a new case, or with "change" under the case edited now, through the loading
  // progress panel, as the panel's button would.
  private static void LoadHall( string id , bool change )
  {
    RDHallItem hall = null;
    bool answered = false;
    IEnumerator request = ThingDownload.RequestHall( id , item => { hall = item; answered = true; } );
    UnityEngine.Object.FindObjectOfType<FindUIObject>().StartCoroutine( request );
    // Frames run until the callback answers, with 3000 as the limit. Without an answer, hall stays
    // null.
    Engine.RunUntil( () => answered , 3000 );
    if( hall == null )
    {
      Console.WriteLine( "no hall " + id );
      return;
    }
    // Set before the panel shows, since UpdateProgress picks the load by it.
    ShowHallManage.loadHallType = change ? LoadHallType.ChangeHall : LoadHallType.FirstLoadHall;
    FindUIObject.loadingProgress.ShowLoadingProgressPanel( hall , LoadProgressDataType.LOAD_HALL );
    Engine.Frame();
  }

  // "case ID [only]": the editor's case panel picks a case: loaded with its hall, or with "only" into the hall
  // loaded now, through the loading progress panel.
  private static void LoadCase( string id , bool only )
  {
    var item = new RDCaseItem( false );
    item.id = id;
    ShowHallManage.loadHallType = only ? LoadHallType.OnlyCase : LoadHallType.CaseAndHall;
    FindUIObject.loadingProgress.ShowLoadingProgressPanel( item , LoadProgressDataType.LOAD_CASE );
    Engine.Frame();
  }

  // "anchor TYPE [MESSAGE]": the 2D plan asks whether its anchor (Stage, Sign, Food, Welcome) is placed already,
  // the message shown when it is.
  private static void Anchor( string[] a )
  {
    var type = (FenvoVan.CRThingType)Enum.Parse( typeof( FenvoVan.CRThingType ) , a[1] );
    // The second argument is true only when a message is given.
    bool placed = FindUIObject.CheckAnchorLoad( type , a.Length > 2 , a.Length > 2 ? string.Join( " " , a , 2 , a.Length - 2 ) : string.Empty );
    Console.WriteLine( "anchor " + type + ": " + placed );
    Engine.Frame();
  }

  // "savehall [as]": the prompt to save the 2D hall layout (or save it as a new one) taken up.
  private static void SaveHall( bool saveAs )
  {
    if( saveAs )
    {
      FindUIObject.TipSaveAs2DDrawHall();
    }
    else
    {
      FindUIObject.TipSave2DDrawHall();
    }
    Engine.Frame();
  }

  // "set PATH VALUE": what the user types into an input field (then Enter) or picks in a drop-down, which the
  // stand-in's UI takes from code only.
  private static void Set( string path , string value )
  {
    GameObject target = GameObject.Find( path );
    UnityEngine.UI.InputField input = target != null ? target.GetComponent<UnityEngine.UI.InputField>() : null;
    UnityEngine.UI.Dropdown dropdown = target != null ? target.GetComponent<UnityEngine.UI.Dropdown>() : null;
    if( input != null )
    {
      input.text = value;
      // Setting text does not raise onEndEdit, so it is invoked here as Enter would.
      input.onEndEdit.Invoke( value );
    }
    else if( dropdown != null )
    {
      // This is the option index; setting it raises onValueChanged when it changes.
      dropdown.value = int.Parse( value );
    }
    else
    {
      Console.WriteLine( "no input field or drop-down " + path );
      return;
    }
    Engine.Frame();
  }
}
