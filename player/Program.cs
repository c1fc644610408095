// The start: the engine host's part. Sets the screen, the paths and the web API's address, builds the scene the
// Unity scene held, then runs frames and reads host commands, one a line, from a file or stdin.
//   mono Player.exe [--scene diy|editor] [--data DIR] [COMMANDS-FILE]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
  public static int Main( string[] args )
  {
    string scene = null, commands = null;
    for( int i = 0; i < args.Length; i++ )
    {
      switch( args[i] )
      {
        case "--scene": scene = args[++i]; break;
        case "--data": Application.persistentDataPath = Path.GetFullPath( args[++i] ); break;
        default: commands = args[i]; break;
      }
    }
    Engine.onLoadScene = name =>
    {
      Console.WriteLine( "LoadScene " + name );
      Scenes.Load( name );
    };
    Engine.onHostMessage = message => Console.WriteLine( "SDK " + message );
    if( scene != null )
    {
      Scenes.Load( scene );
    }
    TextReader input = commands != null ? new StreamReader( commands ) : Console.In;
    var host = new Host();
    string line;
    while( ( line = input.ReadLine() ) != null )
    {
      line = line.Trim();
      if( line.Length == 0 || line.StartsWith( "#" ) )
      {
        continue;
      }
      Console.WriteLine( "> " + line );
      if( !host.Run( line ) )
      {
        break;
      }
    }
    return Engine.errors.Count == 0 ? 0 : 1;
  }
}
