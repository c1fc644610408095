// Stand-in for UnityEngine.Debug (Unity is not here): the log goes to standard error.
namespace UnityEngine
{
  public static class Debug
  {
    public static void Log( object message ) { System.Console.Error.WriteLine( message ); }
    public static void LogWarning( object message ) { System.Console.Error.WriteLine( "Warning: " + message ); }
  }
}
