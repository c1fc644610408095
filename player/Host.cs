// The host commands: input between frames, frames, prefs, the host app's SendMessage, and dump.
using System;
using System.Globalization;
using UnityEngine;

public class Host
{
  private static float F( string s ) { return float.Parse( s , CultureInfo.InvariantCulture ); }

  // Runs one command; false to stop.
  public bool Run( string line )
  {
    string[] a = line.Split( new[] { ' ' } , StringSplitOptions.RemoveEmptyEntries );
    switch( a[0] )
    {
      case "frames": Engine.Frames( int.Parse( a[1] ) ); break;
      case "wait": Engine.Frames( Mathf.CeilToInt( F( a[1] ) / Engine.FrameTime - 1e-3f ) ); break;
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
        Input.HostKey( a[1] , true );
        Engine.Frame();
        Input.HostKey( a[1] , false );
        Engine.Frame();
        break;
      case "keydown": Input.HostKey( a[1] , true ); Engine.Frame(); break;
      case "keyup": Input.HostKey( a[1] , false ); Engine.Frame(); break;
      case "axis": Input.HostAxis( a[1] , F( a[2] ) ); break;
      case "prefs": PlayerPrefs.SetString( a[1] , a.Length > 2 ? a[2] : string.Empty ); break;
      case "send": Send( a ); break;
      case "dump": Dump.Print( a.Length > 1 ? a[1] : null ); break;
      case "quit": return false;
      default: Console.WriteLine( "unknown command: " + a[0] ); break;
    }
    return true;
  }

  private static void Click( float x , float y , int button )
  {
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
      target.SendMessage( a[2] , string.Join( " " , a , 3 , a.Length - 3 ) );
    }
    else
    {
      target.SendMessage( a[2] );
    }
    Engine.Frame();
  }
}
