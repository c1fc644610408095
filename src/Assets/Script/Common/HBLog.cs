using UnityEngine;

/// <summary>
/// The game's log: each level hands on to Unity's Debug log.
/// </summary>
public static class HBLog
{
  public static void Debug( object message , Object context = null )
  {
    UnityEngine.Debug.Log( message );
  }

  public static void Info( object message )
  {
    UnityEngine.Debug.Log( message );
  }

  public static void Warning( object message , Object context = null )
  {
    UnityEngine.Debug.LogWarning( message );
  }

  public static void Error( object message )
  {
    UnityEngine.Debug.LogError( message );
  }
}
