// The web API's address: MyGlobal's API addresses (static fields of NetDefine.cs) pointed at the server stand-in,
// so that no run reaches the names in NetDefine.cs.
using System;
using System.Reflection;

public static class WebApi
{
  // What MyGlobal's API and upload addresses start with now.
  private static string s_apiRoot;
  private static string s_uploadRoot;

  // Replaces the root of every API address (API_RootUrl without its "/v1") by root, and the upload host by
  // root + "/upload": ".../client/v1/common/resource" becomes "http://127.0.0.1:PORT/v1/common/resource".
  public static void PointMyGlobalAt( string root )
  {
    if( s_apiRoot == null )
    {
      s_apiRoot = MyGlobal.API_RootUrl.Substring( 0 , MyGlobal.API_RootUrl.LastIndexOf( '/' ) );
      s_uploadRoot = MyGlobal.API_UploadFileUrl;
    }
    foreach( FieldInfo field in typeof( MyGlobal ).GetFields( BindingFlags.Public | BindingFlags.Static ) )
    {
      var value = field.GetValue( null ) as string;
      if( field.IsLiteral || value == null )
      {
        continue;
      }
      if( value.StartsWith( s_uploadRoot , StringComparison.Ordinal ) )
      {
        field.SetValue( null , root + "/upload" + value.Substring( s_uploadRoot.Length ) );
      }
      else if( value.StartsWith( s_apiRoot , StringComparison.Ordinal ) )
      {
        field.SetValue( null , root + value.Substring( s_apiRoot.Length ) );
      }
    }
    s_apiRoot = root;
    s_uploadRoot = root + "/upload";
  }
}
