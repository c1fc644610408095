// Stand-in for UnityEngine.Debug (Unity is not here): the log goes to stderr; errors are also kept in Engine.errors.
namespace UnityEngine
{
  public static class Debug
  {
    public static void Log( object message ) { System.Console.Error.WriteLine( message ); }
    public static void LogWarning( object message ) { System.Console.Error.WriteLine( "Warning: " + message ); }

    public static void LogError( object message )
    {
      Engine.errors.Add( "" + message );
      System.Console.Error.WriteLine( "Error: " + message );
    }
  }
}
