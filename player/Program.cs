// The start: the engine host's part. Reads host commands, one a line, from a file or stdin.
using System;
using System.IO;

public static class Program
{
  public static int Main( string[] args )
  {
    TextReader input = args.Length > 0 ? new StreamReader( args[0] ) : Console.In;
    string line;
    while( ( line = input.ReadLine() ) != null )
    {
      Console.WriteLine( "> " + line.Trim() );
    }
    return 0;
  }
}
