using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the downloaded data.
/// </summary>
public static class Utility
{
  /// <summary>
  /// The writable data folder (with its UrlCache folder), ending in "/".
  /// </summary>
  public static string GetDLCPakPath()
  {
    string path = Application.persistentDataPath + "/DLC/";
    Directory.CreateDirectory( path + "UrlCache" );
    return path;
  }

  /// <summary>
  /// The folder name of this platform's bundles.
  /// </summary>
  public static string GetPlatformName()
  {
    switch( Application.platform )
    {
      case RuntimePlatform.Android:
        return "Android";
      case RuntimePlatform.IPhonePlayer:
        return "iOS";
      case RuntimePlatform.OSXEditor:
      case RuntimePlatform.OSXPlayer:
        return "OSX";
      default:
        return "Windows";
    }
  }
}
