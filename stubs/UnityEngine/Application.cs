// Stand-in for UnityEngine.Application (Unity is not here). The host (player or test) sets the platform and paths.
namespace UnityEngine
{
  public static class Application
  {
    private static string s_persistentDataPath;

    public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

    public static string streamingAssetsPath = System.IO.Path.Combine( System.AppDomain.CurrentDomain.BaseDirectory , "StreamingAssets" );

    public static string persistentDataPath
    {
      get
      {
        if( s_persistentDataPath == null )
        {
          s_persistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath() , "weddinghall-data" );
        }
        System.IO.Directory.CreateDirectory( s_persistentDataPath );
        return s_persistentDataPath;
      }
      // Unity's persistentDataPath has no setter; here the host sets it.
      set { s_persistentDataPath = value; }
    }
  }

  // Unity's numbering, which the game compares with < and >.
  public enum RuntimePlatform
  {
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13,
  }
}
