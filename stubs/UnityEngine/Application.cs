// Stand-in for UnityEngine.Application (Unity is not here). The host (player or test) sets the paths.
namespace UnityEngine
{
  public static class Application
  {
    private static string m_persistentDataPath;

    public static string persistentDataPath
    {
      get
      {
        if( m_persistentDataPath == null )
        {
          m_persistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath() , "weddinghall-data" );
        }
        System.IO.Directory.CreateDirectory( m_persistentDataPath );
        return m_persistentDataPath;
      }
      set { m_persistentDataPath = value; }
    }
  }
}
