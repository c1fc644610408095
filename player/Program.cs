// The start: the engine host's part. Sets the screen, the paths and the web API's address, builds the scene the
// Unity scene held, then runs frames and reads host commands, one a line, from a file or stdin.
//   mono Player.exe [--scene diy|editor] [--data DIR] [--port N | --api URL | --offline] [--app] [COMMANDS-FILE]
// Unless --api or --offline, the web API stand-in (stubs/server) runs in the player on 127.0.0.1 with its sample
// data. The same port and data folder let a later --offline run read what an online run cached.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
  public static int Main( string[] args )
  {
    string scene = null, commands = null, api = null;
    int port = 8642;
    for( int i = 0; i < args.Length; i++ )
    {
      switch( args[i] )
      {
        case "--scene": scene = args[++i]; break;
        case "--data": Application.persistentDataPath = Path.GetFullPath( args[++i] ); break;
        case "--port": port = int.Parse( args[++i] ); break;
        case "--api": api = args[++i]; break;
        case "--offline": MySettings.IsOnlineMode = false; break;
        // started by the host app: the viewer reads the app's prefs and asks for the case as shared to the app
        case "--app": LoadDiyScene.IsLoadFromApp = true; break;
        default: commands = args[i]; break;
      }
    }
    Scenes.SetUpHost();
    ApiServer server = null;
    if( api == null )
    {
      server = ApiServer.Start( port , Path.Combine( AppDomain.CurrentDomain.BaseDirectory , "server-data" ) );
      api = server.Root;
    }
    WebApi.PointMyGlobalAt( api );
    Engine.onLoadScene = name =>
    {
      Console.WriteLine( "LoadScene " + name );
      Scenes.Load( name );
    };
    Engine.onHostMessage = message => Console.WriteLine( "SDK " + message );
    TextReader input = commands != null ? new StreamReader( commands ) : Console.In;
    var host = new Host();
    string line = NextCommand( input );
    // the prefs the host app sets before it starts the scene
    while( line != null && line.StartsWith( "prefs " ) )
    {
      host.Run( line );
      line = NextCommand( input );
    }
    if( scene != null )
    {
      Scenes.Load( scene );
      // the scene's first frame runs before the host takes any input, as in the engine
      Engine.Frame();
    }
    while( line != null && host.Run( line ) )
    {
      line = NextCommand( input );
    }
    if( server != null )
    {
      server.Dispose();
    }
    return Engine.errors.Count == 0 ? 0 : 1;
  }

  // The next command, echoed; null at the end.
  private static string NextCommand( TextReader input )
  {
    string line;
    while( ( line = input.ReadLine() ) != null )
    {
      line = line.Trim();
      if( line.Length > 0 && !line.StartsWith( "#" ) )
      {
        Console.WriteLine( "> " + line );
        return line;
      }
    }
    return null;
  }
}
