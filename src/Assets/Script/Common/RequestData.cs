using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The web API's lists of common resources and house things. Every request of the data classes goes through
/// MyWebRequest: online it caches what it fetched, offline (isOfflineMode) it reads that cache.
/// An answer is JSON { "data": ... }; a list item is { "id": "3", "asset_file": "xxx.unity3d" }.
/// </summary>
public static class RequestData
{
  [System.Serializable]
  private class Answer<T>
  {
    public T data;
  }

  public static bool isOfflineMode = false;

  private static List<RDThingAsset> m_CommonList = new List<RDThingAsset>();
  private static List<RDThingAsset> m_HouseThingList = new List<RDThingAsset>();

  /// <summary>
  /// Asks for the common resources; unless forceUpdate, a list read already is kept.
  /// </summary>
  public static IEnumerator RequestCommon( bool forceUpdate )
  {
    return RequestList( MyGlobal.API_CommonListUrl , RDThingType.Common , m_CommonList , forceUpdate );
  }

  /// <summary>
  /// Asks for the house things (the outside and other hall parts); unless forceUpdate, a list read already is kept.
  /// </summary>
  public static IEnumerator RequestHouseThing( bool forceUpdate )
  {
    return RequestList( MyGlobal.API_HouseThingListUrl , RDThingType.HouseThing , m_HouseThingList , forceUpdate );
  }

  /// <summary>
  /// The common resources; offline, a list not read yet is read from the cache.
  /// </summary>
  public static List<RDThingAsset> GetCommonList()
  {
    return GetList( MyGlobal.API_CommonListUrl , RDThingType.Common , m_CommonList );
  }

  /// <summary>
  /// The house things; offline, a list not read yet is read from the cache.
  /// </summary>
  public static List<RDThingAsset> GetHouseThingList()
  {
    return GetList( MyGlobal.API_HouseThingListUrl , RDThingType.HouseThing , m_HouseThingList );
  }

  private static IEnumerator RequestList( string url , RDThingType type , List<RDThingAsset> list , bool forceUpdate )
  {
    if( forceUpdate || list.Count == 0 )
    {
      MyWebRequest request = Request( url );
      yield return request;
      ReadList( request , type , list );
    }
  }

  private static List<RDThingAsset> GetList( string url , RDThingType type , List<RDThingAsset> list )
  {
    if( isOfflineMode && list.Count == 0 )
    {
      ReadList( Request( url ) , type , list );
    }
    return list;
  }

  private static void ReadList( MyWebRequest request , RDThingType type , List<RDThingAsset> list )
  {
    List<RDThingAsset> items = ReadData<List<RDThingAsset>>( request );
    if( items != null )
    {
      list.Clear();
      foreach( RDThingAsset item in items )
      {
        item.type = type;
        list.Add( item );
      }
    }
  }

  /// <summary>
  /// A GET of the web API: online it fetches and caches, offline it reads the cache (at once).
  /// </summary>
  internal static MyWebRequest Request( string url )
  {
    return new MyWebRequest( url , !isOfflineMode , isOfflineMode );
  }

  /// <summary>
  /// The "data" of a finished request's JSON answer, or null when the request failed or the answer has none.
  /// </summary>
  internal static T ReadData<T>( MyWebRequest request ) where T : class
  {
    if( !request.isSuccess || string.IsNullOrEmpty( request.textData ) )
    {
      return null;
    }
    try
    {
      Answer<T> answer = JsonUtility.FromJson<Answer<T>>( request.textData );
      return answer != null ? answer.data : null;
    }
    catch( System.Exception e )
    {
      HBLog.Warning( "bad answer: " + e.Message );
      return null;
    }
  }
}
