/*
 * Keeps the user's name, edit right and the two tokens as static state. These are loaded lazily
 * from PlayerPrefs the first time any getter runs, unless SetUser has already marked the data as
 * initialised.
 */
using UnityEngine;

public class MySettings
{
  private static bool m_Init = false;

  private static string m_UserName = string.Empty;

  public static string UserName
  {
    get
    {
      InitData();
      return m_UserName;
    }
  }

  private static bool m_CanEditThing = false;

  public static bool CanEditThing
  {
    get
    {
      InitData();
      return m_CanEditThing;
    }
  }

  /// <summary>
  /// Setting m_Init here means later reads never consult PlayerPrefs, so token and uptoken stay as
  /// set or empty.
  /// </summary>
  public static void SetUser( string name , bool editThing )
  {
    m_Init = true;
    m_UserName = name;
    m_CanEditThing = editThing;
  }

  /// <summary>
  /// Runs its body only once. Each field is filled from PlayerPrefs only if it is still empty or
  /// false, so a token assigned through the setter before the first read survives. Missing keys
  /// read as an empty string or 0, so userpublic must be exactly 1 to grant editing.
  /// </summary>
  private static void InitData()
  {
    if( !m_Init )
    {
      m_Init = true;
      if( string.IsNullOrEmpty( m_UserName ) )
      {
        m_UserName = PlayerPrefs.GetString( "usernick" );
      }

      if( !m_CanEditThing )
      {
        m_CanEditThing = PlayerPrefs.GetInt( "userpublic" ) == 1;
      }

      if( string.IsNullOrEmpty( m_Token ) )
      {
        m_Token = PlayerPrefs.GetString( "token" );
      }

      if( string.IsNullOrEmpty( m_UpToken ) )
      {
        m_UpToken = PlayerPrefs.GetString( "uptoken" );
      }
    }
  }

  /// <summary>
  /// 游戏存放数据路径
  /// </summary>
  public static string HH_PATH_LocalData = string.Empty;

  #region 网络配置

  private static string m_Token = string.Empty;
  public static string token
  {
    get
    {
      InitData();
      return m_Token;
    }
    set
    {
      m_Token = value;
    }
  }

  private static string m_UpToken = string.Empty;
  public static string uptoken
  {
    get
    {
      InitData();
      return m_UpToken;
    }
    set
    {
      m_UpToken = value;
    }
  }
  #endregion

  /// <summary>
  /// 判断是否是联网模式
  /// </summary>
  public static bool IsOnlineMode = true;

  /// <summary>
  /// 是否是HaloHotel 中的 HaloDecorateTool
  /// </summary>
  public static bool IsHaloHotel = false;

}
