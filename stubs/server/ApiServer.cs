// Stand-in for the app's web API server (the real one is not here): a small HTTP server on 127.0.0.1 that answers
// each request from a file under a data folder and stores what is posted.
//   mono Server.exe PORT DATA_DIR        (PORT 0 takes a free port; the address is printed)
// A request maps to a file: its URL path under DATA_DIR, where a path that is a folder means that folder's "_index"
// file. With a query, "<file>@<query>" is tried first (the characters \ / : * ? " < > | of the query made "_"), then
// the file alone. A missing file answers 404. The body of a POST or PUT is stored as
// DATA_DIR/posted/<time>-<n>_<path with "/" made "_">[@query], and answered from the mapped file, or with "{}".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ApiServer : IDisposable
{
  private HttpListener m_listener;
  private string m_dataDir;
  private int m_posted;

  public int Port { get; private set; }

  // The address the game's web API settings point at, e.g. "http://127.0.0.1:8642".
  public string Root { get { return "http://127.0.0.1:" + Port; } }

  // Each request's line (method, path, file, status), when set.
  public Action<string> log;

  public static ApiServer Start( int port , string dataDir )
  {
    var server = new ApiServer();
    server.m_dataDir = Path.GetFullPath( dataDir );
    server.Port = port > 0 ? port : FreePort();
    server.m_listener = new HttpListener();
    server.m_listener.Prefixes.Add( server.Root + "/" );
    server.m_listener.Start();
    var loop = new Thread( server.Serve );
    loop.IsBackground = true;
    loop.Start();
    return server;
  }

  private static int FreePort()
  {
    var socket = new TcpListener( IPAddress.Loopback , 0 );
    socket.Start();
    int port = ( (IPEndPoint)socket.LocalEndpoint ).Port;
    socket.Stop();
    return port;
  }

  private void Serve()
  {
    while( m_listener.IsListening )
    {
      HttpListenerContext context;
      try
      {
        context = m_listener.GetContext();
      }
      catch( Exception )
      {
        return;
      }
      ThreadPool.QueueUserWorkItem( _ => Answer( context ) );
    }
  }

  // The file a request path and query map to, or null.
  private string MapFile( string path , string query )
  {
    string relative = Uri.UnescapeDataString( path ).Trim( '/' );
    string file = Path.Combine( m_dataDir , relative );
    if( Directory.Exists( file ) )
    {
      file = Path.Combine( file , "_index" );
    }
    if( !string.IsNullOrEmpty( query ) )
    {
      string withQuery = file + "@" + SafeName( query );
      if( File.Exists( withQuery ) )
      {
        return withQuery;
      }
    }
    return File.Exists( file ) ? file : null;
  }

  private static string SafeName( string text )
  {
    var name = new StringBuilder( Uri.UnescapeDataString( text.TrimStart( '?' ) ) );
    foreach( char c in "\\/:*?\"<>|" )
    {
      name.Replace( c , '_' );
    }
    return name.ToString();
  }

  private void Answer( HttpListenerContext context )
  {
    HttpListenerRequest request = context.Request;
    HttpListenerResponse response = context.Response;
    string path = request.Url.AbsolutePath;
    string query = request.Url.Query.TrimStart( '?' );
    string file = MapFile( path , query );
    try
    {
      byte[] body;
      if( request.HttpMethod == "POST" || request.HttpMethod == "PUT" )
      {
        StorePosted( request , path , query );
        body = file != null ? File.ReadAllBytes( file ) : Encoding.UTF8.GetBytes( "{}" );
      }
      else if( file != null )
      {
        body = File.ReadAllBytes( file );
      }
      else
      {
        response.StatusCode = 404;
        body = Encoding.UTF8.GetBytes( "{\"message\":\"not found\"}" );
      }
      response.ContentType = ContentType( file );
      response.ContentLength64 = body.Length;
      response.OutputStream.Write( body , 0 , body.Length );
    }
    catch( Exception e )
    {
      response.StatusCode = 500;
      Console.Error.WriteLine( e );
    }
    finally
    {
      if( log != null )
      {
        string mapped = file != null ? file.Substring( m_dataDir.Length + 1 ) : "-";
        log( request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + mapped + " " + response.StatusCode );
      }
      response.Close();
    }
  }

  private void StorePosted( HttpListenerRequest request , string path , string query )
  {
    string dir = Path.Combine( m_dataDir , "posted" );
    Directory.CreateDirectory( dir );
    string name = DateTime.Now.ToString( "yyyyMMdd-HHmmss" ) + "-" + Interlocked.Increment( ref m_posted ) + "_" +
      SafeName( path.Trim( '/' ) ) + ( query.Length > 0 ? "@" + SafeName( query ) : string.Empty );
    using( FileStream stored = File.Create( Path.Combine( dir , name ) ) )
    {
      request.InputStream.CopyTo( stored );
    }
  }

  private static string ContentType( string file )
  {
    string ext = file != null ? Path.GetExtension( file ).ToLowerInvariant() : string.Empty;
    if( ext == ".xml" )
    {
      return "text/xml; charset=utf-8";
    }
    return ext == "" || ext == ".json" ? "application/json; charset=utf-8" : "application/octet-stream";
  }

  public void Dispose()
  {
    m_listener.Close();
  }

  public static int Main( string[] args )
  {
    int port;
    if( args.Length != 2 || !int.TryParse( args[0] , out port ) || !Directory.Exists( args[1] ) )
    {
      Console.Error.WriteLine( "usage: mono Server.exe PORT DATA_DIR" );
      return 2;
    }
    using( ApiServer server = Start( port , args[1] ) )
    {
      server.log = Console.WriteLine;
      Console.WriteLine( "serving " + server.m_dataDir + " on " + server.Root );
      Thread.Sleep( Timeout.Infinite );
    }
    return 0;
  }
}
