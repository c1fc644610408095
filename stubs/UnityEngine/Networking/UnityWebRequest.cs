// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW (Unity is not here): real HTTP (and
// file://) requests run on a worker thread; the game polls isDone, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
  public class DownloadHandler
  {
    internal byte[] m_data = new byte[0];

    public byte[] data { get { return m_data; } }

    public string text { get { return System.Text.Encoding.UTF8.GetString( m_data ); } }
  }

  public class UploadHandler
  {
    internal byte[] m_data;

    public UploadHandler( byte[] data )
    {
      m_data = data;
    }
  }

  public class UnityWebRequestAsyncOperation : AsyncOperation
  {
    internal UnityWebRequest m_request;

    public override bool isDone
    {
      get { return m_request.isDone; }
      internal set { }
    }

    public override float progress { get { return m_request.downloadProgress; } }
  }

  public class UnityWebRequest : IDisposable
  {
    private Dictionary<string, string> m_headers = new Dictionary<string, string>();
    private volatile bool m_done;

    public string url { get; set; }
    public string method { get; set; }
    public string error { get; private set; }
    public long responseCode { get; private set; }
    public bool isDone { get { return m_done; } }
    public bool isNetworkError { get; private set; }
    public float downloadProgress { get; private set; }
    public DownloadHandler downloadHandler { get; set; }
    public UploadHandler uploadHandler { get; set; }

    public UnityWebRequest( string url , string method )
    {
      this.url = url;
      this.method = method;
      downloadHandler = new DownloadHandler();
    }

    public static UnityWebRequest Get( string uri ) { return new UnityWebRequest( uri , "GET" ); }

    // A form post, as application/x-www-form-urlencoded.
    public static UnityWebRequest Post( string uri , Dictionary<string, string> formFields )
    {
      var parts = new List<string>();
      foreach( var pair in formFields )
      {
        parts.Add( Uri.EscapeDataString( pair.Key ) + "=" + Uri.EscapeDataString( pair.Value ?? string.Empty ) );
      }
      var request = new UnityWebRequest( uri , "POST" );
      request.uploadHandler = new UploadHandler( System.Text.Encoding.UTF8.GetBytes( string.Join( "&" , parts.ToArray() ) ) );
      request.SetRequestHeader( "Content-Type" , "application/x-www-form-urlencoded" );
      return request;
    }

    public void SetRequestHeader( string name , string value ) { m_headers[name] = value; }

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
      Interlocked.Increment( ref Engine.pendingIO );
      var worker = new Thread( Run );
      worker.IsBackground = true;
      worker.Start();
      return new UnityWebRequestAsyncOperation { m_request = this };
    }

    private void Run()
    {
      try
      {
        if( url.StartsWith( "file://" ) )
        {
          string path = new Uri( url ).LocalPath;
          if( File.Exists( path ) )
          {
            downloadHandler.m_data = File.ReadAllBytes( path );
            responseCode = 200;
          }
          else
          {
            error = "Cannot connect to destination host";
            isNetworkError = true;
          }
          return;
        }
        var request = (HttpWebRequest)WebRequest.Create( url );
        request.Method = method;
        // Every request here times out after 30 seconds, whereas a Unity UnityWebRequest defaults
        // to timeout 0, which means it never times out.
        request.Timeout = 30000;
        foreach( var pair in m_headers )
        {
          if( pair.Key == "Content-Type" )
          {
            request.ContentType = pair.Value;
          }
          else
          {
            request.Headers[pair.Key] = pair.Value;
          }
        }
        if( uploadHandler != null && uploadHandler.m_data != null )
        {
          using( Stream body = request.GetRequestStream() )
          {
            body.Write( uploadHandler.m_data , 0 , uploadHandler.m_data.Length );
          }
        }
        HttpWebResponse response;
        try
        {
          response = (HttpWebResponse)request.GetResponse();
        }
        catch( WebException e )
        {
          response = e.Response as HttpWebResponse;
          if( response == null )
          {
            throw;
          }
        }
        using( response )
        using( var memory = new MemoryStream() )
        {
          response.GetResponseStream().CopyTo( memory );
          downloadHandler.m_data = memory.ToArray();
          responseCode = (long)response.StatusCode;
          if( responseCode >= 400 )
          {
            error = "HTTP/1.1 " + responseCode + " " + response.StatusDescription;
          }
        }
      }
      catch( Exception e )
      {
        error = e.Message;
        isNetworkError = true;
      }
      finally
      {
        // Progress stays at 0 while the worker runs and jumps to 1 when it ends, with none of the
        // in-between values Unity reports during a download.
        downloadProgress = 1f;
        m_done = true;
        Interlocked.Decrement( ref Engine.pendingIO );
      }
    }

    /// <summary>
    /// Does nothing in this stub, so the worker thread runs to the end; in Unity, Abort stops the
    /// request and it finishes with an error.
    /// </summary>
    public void Abort() { }

    /// <summary>
    /// Releases nothing here, while Unity's Dispose frees the request and by default disposes its
    /// download and upload handlers.
    /// </summary>
    public void Dispose() { }
  }
}

namespace UnityEngine
{
  // Stand-in for UnityEngine.WWW: a GET through UnityWebRequest, waited for as a CustomYieldInstruction.
  public class WWW : CustomYieldInstruction, System.IDisposable
  {
    private Networking.UnityWebRequest m_request;

    public WWW( string url )
    {
      m_request = Networking.UnityWebRequest.Get( url );
      m_request.SendWebRequest();
    }

    public override bool keepWaiting { get { return !m_request.isDone; } }

    public bool isDone { get { return m_request.isDone; } }

    public string error { get { return m_request.isDone ? m_request.error : null; } }

    public byte[] bytes { get { return m_request.isDone ? m_request.downloadHandler.data : new byte[0]; } }

    public string text { get { return m_request.isDone ? m_request.downloadHandler.text : string.Empty; } }

    public AudioClip GetAudioClip()
    {
      // The clip holds only a name taken from the URL and no audio, unlike Unity, which builds the
      // clip from the downloaded data.
      var clip = new AudioClip();
      clip.name = System.IO.Path.GetFileNameWithoutExtension( m_request.url );
      return clip;
    }

    public void Dispose() { m_request.Dispose(); }
  }
}
