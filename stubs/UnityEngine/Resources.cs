// Stand-in for UnityEngine.Resources, AssetBundle and SceneManagement.SceneManager (Unity is not here).
// Resources reads src/Assets/Resources (copied beside the build as Resources/): "<path>.txt" is a prefab in the
// plain format (or a TextAsset when one is asked for), .xml/.json/.bytes a TextAsset, .png a texture.
// A bundle file holds several assets, each under an "[AssetName]" line: a prefab, a TextAsset when the name has a
// text extension, or a scene when the line is "[scene:Name]".
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
  public static class Resources
  {
    private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

    public static string root = Path.Combine( AppDomain.CurrentDomain.BaseDirectory , "Resources" );

    public static T Load<T>( string path ) where T : Object
    {
      return Load( path , typeof( T ) ) as T;
    }

    public static Object Load( string path , Type type )
    {
      string key = path + "|" + type.Name;
      Object cached;
      if( s_cache.TryGetValue( key , out cached ) && cached )
      {
        return cached;
      }
      Object asset = LoadFile( Path.Combine( root , path ) , type );
      if( asset != null )
      {
        asset.name = Path.GetFileName( path );
        s_cache[key] = asset;
      }
      return asset;
    }

    internal static Object LoadFile( string basePath , Type type )
    {
      string dir = Path.GetDirectoryName( basePath );
      if( !Directory.Exists( dir ) )
      {
        return null;
      }
      foreach( string file in Directory.GetFiles( dir , Path.GetFileName( basePath ) + ".*" ) )
      {
        string ext = Path.GetExtension( file ).ToLowerInvariant();
        if( ext == ".png" || ext == ".jpg" )
        {
          if( type.IsAssignableFrom( typeof( Texture2D ) ) )
          {
            return ReadTexture( File.ReadAllBytes( file ) );
          }
          if( type == typeof( Sprite ) )
          {
            Texture2D tex = ReadTexture( File.ReadAllBytes( file ) );
            return Sprite.Create( tex , new Rect( 0 , 0 , tex.width , tex.height ) , new Vector2( 0.5f , 0.5f ) );
          }
        }
        else if( type == typeof( TextAsset ) )
        {
          return new TextAsset( File.ReadAllText( file ) );
        }
        else if( ext == ".txt" && type.IsAssignableFrom( typeof( GameObject ) ) )
        {
          return PlainFormat.Read( File.ReadAllLines( file ) , false )[0];
        }
      }
      return null;
    }

    // A PNG's size from its header; the pixels are not read (nothing is drawn).
    internal static Texture2D ReadTexture( byte[] data )
    {
      int w = 1, h = 1;
      // A file without a PNG header, such as a .jpg, stays a 1 by 1 texture here, while Unity
      // reads the real size of a JPG as well.
      if( data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' )
      {
        w = ( data[16] << 24 ) | ( data[17] << 16 ) | ( data[18] << 8 ) | data[19];
        h = ( data[20] << 24 ) | ( data[21] << 16 ) | ( data[22] << 8 ) | data[23];
      }
      return new Texture2D( w , h );
    }

    /// <summary>
    /// Unloads nothing, and the returned operation is already done, so assets held in the Load
    /// cache stay alive; Unity frees assets that are no longer referenced.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets()
    {
      return new AsyncOperation { isDone = true };
    }
  }

  public sealed class AssetBundle : Object
  {
    private static List<AssetBundle> s_loaded = new List<AssetBundle>();
    private string m_path;
    private Dictionary<string, List<string>> m_sections = new Dictionary<string, List<string>>();
    private Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

    // Null, with an error, when the file is missing or the bundle is loaded already (as in Unity).
    public static AssetBundle LoadFromFile( string path )
    {
      string full = Path.GetFullPath( path );
      if( !File.Exists( full ) )
      {
        Debug.LogError( "Unable to open archive file: " + path );
        return null;
      }
      if( s_loaded.Exists( b => b.m_path == full ) )
      {
        Debug.LogError( "The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded." );
        return null;
      }
      var bundle = new AssetBundle();
      bundle.m_path = full;
      bundle.name = Path.GetFileName( path );
      List<string> section = null;
      foreach( string line in File.ReadAllLines( full ) )
      {
        string t = line.Trim();
        if( t.StartsWith( "[" ) && t.EndsWith( "]" ) && !t.Contains( "=" ) )
        {
          section = new List<string>();
          bundle.m_sections[t.Substring( 1 , t.Length - 2 ).ToLowerInvariant()] = section;
        }
        else if( section != null )
        {
          section.Add( line );
        }
      }
      s_loaded.Add( bundle );
      return bundle;
    }

    internal static List<string> FindScene( string name )
    {
      foreach( AssetBundle b in s_loaded )
      {
        List<string> lines;
        if( b.m_sections.TryGetValue( "scene:" + name.ToLowerInvariant() , out lines ) )
        {
          return lines;
        }
      }
      return null;
    }

    public string[] GetAllScenePaths()
    {
      var list = new List<string>();
      foreach( string key in m_sections.Keys )
      {
        if( key.StartsWith( "scene:" ) )
        {
          list.Add( key.Substring( 6 ) );
        }
      }
      return list.ToArray();
    }

    public T LoadAsset<T>( string name ) where T : Object { return LoadAsset( name , typeof( T ) ) as T; }

    public Object LoadAsset( string name , Type type )
    {
      string key = name.ToLowerInvariant();
      Object asset;
      if( m_assets.TryGetValue( key , out asset ) )
      {
        return type.IsInstanceOfType( asset ) ? asset : null;
      }
      List<string> lines;
      if( !m_sections.TryGetValue( key , out lines ) )
      {
        return null;
      }
      string ext = Path.GetExtension( key );
      if( ext == ".xml" || ext == ".txt" || ext == ".json" || ext == ".bytes" )
      {
        asset = new TextAsset( string.Join( "\n" , lines.ToArray() ) );
      }
      else
      {
        asset = PlainFormat.Read( lines , false )[0];
      }
      asset.name = name;
      m_assets[key] = asset;
      return type.IsInstanceOfType( asset ) ? asset : null;
    }

    public void Unload( bool unloadAllLoadedObjects )
    {
      s_loaded.Remove( this );
      if( unloadAllLoadedObjects )
      {
        foreach( Object asset in m_assets.Values )
        {
          Engine.Destroy( asset , true );
        }
      }
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode
  {
    Single = 0,
    Additive = 1,
  }

  public static class SceneManager
  {
    // the root objects of each scene loaded additively, for UnloadSceneAsync
    private static Dictionary<string, List<GameObject>> s_additive = new Dictionary<string, List<GameObject>>();

    public static void LoadScene( string sceneName )
    {
      LoadScene( sceneName , LoadSceneMode.Single );
    }

    // A scene of a loaded bundle replaces the scene's objects (Additive: joins them); any other name goes to the host.
    public static void LoadScene( string sceneName , LoadSceneMode mode )
    {
      // The scene's objects are built within this call, whereas Unity's LoadScene does not load at
      // once but in the next frame.
      List<string> lines = AssetBundle.FindScene( sceneName );
      if( lines == null )
      {
        if( Engine.onLoadScene != null )
        {
          Engine.onLoadScene( sceneName );
        }
        return;
      }
      if( mode == LoadSceneMode.Single )
      {
        Engine.ClearScene();
        s_additive.Clear();
      }
      List<GameObject> roots = PlainFormat.Read( lines , true );
      if( mode == LoadSceneMode.Additive )
      {
        s_additive[sceneName] = roots;
      }
      foreach( GameObject root in roots )
      {
        Engine.SetAsset( root , false );
        Engine.AddRoot( root );
        Engine.Arrived( root );
      }
    }

    // An additive scene's root objects are destroyed; null for a scene not loaded so.
    public static AsyncOperation UnloadSceneAsync( string sceneName )
    {
      List<GameObject> roots;
      if( !s_additive.TryGetValue( sceneName , out roots ) )
      {
        return null;
      }
      s_additive.Remove( sceneName );
      foreach( GameObject root in roots )
      {
        Object.DestroyImmediate( root );
      }
      return new AsyncOperation { isDone = true };
    }

    public static AsyncOperation LoadSceneAsync( string sceneName , LoadSceneMode mode )
    {
      // Loads at once and returns an operation that is already done; in Unity the operation
      // finishes in a later frame, so isDone starts out false.
      LoadScene( sceneName , mode );
      return new AsyncOperation { isDone = true };
    }
  }
}
