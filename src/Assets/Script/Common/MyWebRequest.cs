/*
 * Runs an HTTP GET as a coroutine wait object, or answers from a local cache file instead. The
 * constructor either sends the request at once or reads the cache synchronously. A coroutine
 * yielding the object then polls keepWaiting until the request is released and isSuccess and
 * textData are filled, optionally writing the body to the cache.
 */
using IO = System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class MyWebRequest : CustomYieldInstruction
{
  private UnityWebRequest www;
  private string m_url;
  private bool m_toCache = false;

  public MyWebRequest( string url , bool toCache = false , bool useCache = false )
  {
    HBLog.Info( "--> GetUrl : " + url + " | cache: " + toCache + " | offline: " + useCache );
    m_url = url;
    if( !useCache )
    {
      m_toCache = toCache;
      www = UnityWebRequest.Get( url );
      www.SetRequestHeader( "Halo-App" , "client" );
      // Reading MySettings.token may trigger its lazy load from PlayerPrefs.
      www.SetRequestHeader( "Authorization" , "Bearer " + MySettings.token );
      www.SendWebRequest();
    }
    else
    {
      GetLocalCacheData();
    }
  }

  public bool isSuccess
  {
    get;
    private set;
  }

  public string textData
  {
    get;
    private set;
  }

  public override bool keepWaiting
  {
    get
    {
      if( www != null )
      {
        // A 422 response is not treated as failure: it falls through to the isDone branch, so its
        // body becomes textData with isSuccess true.
        if( www.error != null && www.responseCode != 422 )
        {
          HBLog.Warning( "error: " + www.error );
          isSuccess = false;
          www.Dispose();
          www = null;
          return false;
        }
        else if( www.isDone )
        {
          isSuccess = true;
          textData = www.downloadHandler.text;
          www.Dispose();
          www = null;
          if( m_toCache )
          {
            CacheDataToLocal();
          }
          return false;
        }
      }
      else
      {
        // With no request, as after a cache read or once a result is in, waiting ends at once and
        // the earlier results stay.
        return false;
      }
      return true;
    }
  }

  private string GetLocalCacheFile( string url )
  {
    if( string.IsNullOrEmpty( url ) )
    {
      HBLog.Warning( "request url is null" );
      return string.Empty;
    }
    // The file name comes from the URL's hash code, so equal URLs share a file but different URLs
    // can collide.
    return Utility.GetDLCPakPath() + "UrlCache/url" + url.GetHashCode();
  }

  public bool CacheDataToLocal()
  {
    if( !string.IsNullOrEmpty( textData ) )
    {
      string path = GetLocalCacheFile( m_url );
      if( !string.IsNullOrEmpty( path ) )
      {
        // StreamWriter does not create folders, so the UrlCache folder must already exist.
        // WriteLine adds a line terminator, which a later cache read keeps in textData.
        var writer = new IO.StreamWriter( path );
        writer.WriteLine( textData );
        writer.Close();
        writer.Dispose();
        return true;
      }
    }
    return false;
  }

  private bool GetLocalCacheData()
  {
    string path = GetLocalCacheFile( m_url );
    if( !string.IsNullOrEmpty( path ) )
    {
      if( IO.File.Exists( path ) )
      {
        var reader = IO.File.OpenText( path );
        textData = reader.ReadToEnd();
        reader.Close();
        reader.Dispose();
        isSuccess = true;
      }
      else
      {
        HBLog.Warning( "error: has no cache file: " + path );
        isSuccess = false;
      }
    }
    else
    {
      isSuccess = false;
    }
    return isSuccess;
  }
}
