// Stand-in for the host app's SDK (the native app that embeds the viewer is not here): ActivateButton0 hands a
// message ("loading:N%", "loaded", "loaderror", "back", ...) to the host, here Engine.onHostMessage, which the
// player prints; with no host listening it goes to the log.
using UnityEngine;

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
      Debug.Log( "SDK " + msg );
    }
  }
}
