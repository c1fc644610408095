// The scenes the Unity project held, rebuilt with only what the code finds, and the host's settings.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
  // The host: a PC at 1280 x 720; the StreamingAssets folder beside the player, as a URL (WWW reads it).
  public static void SetUpHost()
  {
    Screen.width = 1280;
    Screen.height = 720;
    Application.platform = RuntimePlatform.WindowsEditor;
    Application.streamingAssetsPath = new Uri( Path.Combine( AppDomain.CurrentDomain.BaseDirectory , "StreamingAssets" ) ).AbsoluteUri;
  }

  public static void Load( string name )
  {
    switch( name )
    {
      case "diy":
        DiyScene.Build();
        break;
      case "editor":
        EditorScene.Build();
        break;
      default:
        Console.WriteLine( "scene " + name + " is not the player's" );
        break;
    }
  }
}
