using UnityEngine;

/// <summary>
/// The bridge to the native host app that embeds the viewer ("loading:N%", "loaded", "loaderror", "back", ...).
/// The host app is not here: the message goes to the host stand-in (Engine.onHostMessage), which prints it.
/// </summary>
public static class SDK
{
  public static void ActivateButton0( string msg )
  {
    if( Engine.onHostMessage != null )
    {
      Engine.onHostMessage( msg );
    }
    else
    {
      HBLog.Info( "SDK " + msg );
    }
  }
}
