using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads of the web API's files into the data folder. A file is fetched from API_RootUrl + "/file/" + its
/// asset_file and kept at GetThingLocalFile; file names carry their content's version (as the CDN's keys do), so a file
/// present is current and only the missing ones are fetched.
/// A case answers { "data": { "id", "name", "xml_file", "things": [ { "id", "asset_file" } ], "hall": HALL } },
/// a hall layout { "data": HALL }, HALL being { "id", "name", "is_layout", "asset_file", "asset_file_lm",
/// "painting_file", "things": [ ... ] }.
/// </summary>
public static class ThingDownload
{
  private static readonly Dictionary<RDThingType, string> m_Folders = new Dictionary<RDThingType, string>
  {
    { RDThingType.Common , "Common/Common_" },
    { RDThingType.WeddingHall , "WeddingHall/WH_" },
    { RDThingType.HouseThing , "HouseThing/HT_" },
    { RDThingType.Thing , "Thing/T_" },
    { RDThingType.WeddingCase , "WeddingCase/WC_" },
  };

  [System.Serializable]
  private class HallData
  {
    public string id = string.Empty;
    public string name = string.Empty;
    public bool is_layout = false;
    public string asset_file = string.Empty;
    public string asset_file_lm = string.Empty;
    public string painting_file = string.Empty;
    public List<RDThingAsset> things = new List<RDThingAsset>();
  }

  [System.Serializable]
  private class CaseData
  {
    public string name = string.Empty;
    public string xml_file = string.Empty;
    public HallData hall = new HallData();
    public List<RDThingAsset> things = new List<RDThingAsset>();
  }

  private static List<DownloadFileQueue> m_Queues = new List<DownloadFileQueue>();
  private static Dictionary<RDCaseItem, DownloadFileQueue> m_CaseQueues = new Dictionary<RDCaseItem, DownloadFileQueue>();

  /// <summary>
  /// The local path of an item's file: its kind's folder, then kind prefix, id and file name, e.g. "WeddingHall/WH_11_xxx.unity3d".
  /// </summary>
  public static string GetThingLocalFile( string id , string fileName , RDThingType type )
  {
    return Utility.GetDLCPakPath() + m_Folders[type] + id + "_" + fileName;
  }

  /// <summary>
  /// Asks for the case (as shared to the app when fromApp) and, with a houseId, for the hall layout it is matched
  /// into; fills its name, xml_file, things and hallItem. An unknown case leaves xml_file empty.
  /// </summary>
  public static IEnumerator CaseCheckForUpdate( RDCaseItem item , int houseId , bool fromApp )
  {
    item.xml_file = string.Empty;
    MyWebRequest request = RequestData.Request( ( fromApp ? MyGlobal.API_CaseShareUrl : MyGlobal.API_CaseInfoUrl ) + item.id );
    yield return request;
    CaseData data = RequestData.ReadData<CaseData>( request );
    if( data == null )
    {
      HBLog.Warning( "no case " + item.id );
      yield break;
    }
    item.name = data.name ?? string.Empty;
    item.xml_file = data.xml_file ?? string.Empty;
    item.thingList = GetThingList( data.things );
    item.hallItem = GetHallItem( data.hall ?? new HallData() );
    if( houseId > 0 )
    {
      request = RequestData.Request( MyGlobal.API_HallLayoutInfoUrl + houseId );
      yield return request;
      HallData hall = RequestData.ReadData<HallData>( request );
      if( hall != null )
      {
        item.hallItem = GetHallItem( hall );
      }
      else
      {
        HBLog.Warning( "no hall layout " + houseId + ", the case's own hall is kept" );
      }
    }
  }

  /// <summary>
  /// Asks for a hall (API_HallLayoutInfoUrl + id), as the banquet hall panel picks one, and hands on its item, or
  /// null for an unknown hall.
  /// </summary>
  public static IEnumerator RequestHall( string id , System.Action<RDHallItem> onHall )
  {
    MyWebRequest request = RequestData.Request( MyGlobal.API_HallLayoutInfoUrl + id );
    yield return request;
    HallData data = RequestData.ReadData<HallData>( request );
    onHall( data != null ? GetHallItem( data ) : null );
  }

  private static RDHallItem GetHallItem( HallData data )
  {
    var hall = new RDHallItem();
    hall.id = data.id ?? string.Empty;
    hall.name = data.name ?? string.Empty;
    hall.is_layout = data.is_layout;
    hall.asset_file = data.asset_file ?? string.Empty;
    hall.asset_file_lm = data.asset_file_lm ?? string.Empty;
    hall.painting_file = data.painting_file ?? string.Empty;
    hall.thingList = GetThingList( data.things );
    return hall;
  }

  private static Dictionary<string, RDThingAsset> GetThingList( List<RDThingAsset> things )
  {
    var list = new Dictionary<string, RDThingAsset>();
    if( things != null )
    {
      foreach( RDThingAsset thing in things )
      {
        list[thing.id] = thing;
      }
    }
    return list;
  }

  /// <summary>
  /// Starts the downloads of the case's XML, its hall's files and the things' bundles that are missing; the case
  /// is then Downloading until GameUpdateCase sees them all done. A case without xml_file is Failed at once.
  /// </summary>
  public static void GameDownloadCase( RDCaseItem item )
  {
    if( string.IsNullOrEmpty( item.xml_file ) )
    {
      item.downstate = RDThingState.Failed;
      return;
    }
    DownloadFileQueue queue = NewQueue();
    AddFile( queue , item.id , item.xml_file , item.type , false );
    AddHall( queue , item.hallItem );
    AddThings( queue , item.thingList.Values , false );
    item.downstate = RDThingState.Downloading;
    item.downprogress = 0f;
    m_CaseQueues[item] = queue;
    GameUpdateCase( item );
  }

  /// <summary>
  /// Moves the case's downloads on: downprogress from 0 to 1, then downstate Done (or Failed when a file failed).
  /// </summary>
  public static void GameUpdateCase( RDCaseItem item )
  {
    DownloadFileQueue queue;
    if( !m_CaseQueues.TryGetValue( item , out queue ) )
    {
      return;
    }
    queue.Update();
    item.downprogress = queue.downloadProgresss;
    if( queue.IsDone )
    {
      item.downstate = queue.failedCount > 0 ? RDThingState.Failed : RDThingState.Done;
      m_CaseQueues.Remove( item );
    }
  }

  /// <summary>
  /// Downloads the common resources that are missing.
  /// </summary>
  public static DownloadFileQueue DownloadCommon( List<RDThingAsset> list )
  {
    return DownloadList( list , false );
  }

  /// <summary>
  /// Downloads the house things that are missing, or all of them when forceDownload.
  /// </summary>
  public static DownloadFileQueue DownloadHouseThing( List<RDThingAsset> list , bool forceDownload )
  {
    return DownloadList( list , forceDownload );
  }

  private static DownloadFileQueue DownloadList( List<RDThingAsset> list , bool forceDownload )
  {
    DownloadFileQueue queue = NewQueue();
    AddThings( queue , list , forceDownload );
    queue.Update();
    return queue;
  }

  /// <summary>
  /// Downloads the hall's files and its things' bundles that are missing (the editor's hall change).
  /// </summary>
  public static DownloadFileQueue DownloadHall( RDHallItem hall )
  {
    DownloadFileQueue queue = NewQueue();
    AddHall( queue , hall );
    queue.Update();
    return queue;
  }

  private static void AddHall( DownloadFileQueue queue , RDHallItem hall )
  {
    if( !string.IsNullOrEmpty( hall.id ) )
    {
      AddFile( queue , hall.id , hall.asset_file , hall.type , false );
      AddFile( queue , hall.id , hall.asset_file_lm , hall.type , false );
      AddThings( queue , hall.thingList.Values , false );
    }
  }

  /// <summary>
  /// Stops every download; a case being downloaded is Failed.
  /// </summary>
  public static void CancelAllDownload()
  {
    foreach( DownloadFileQueue queue in m_Queues )
    {
      queue.Cancel();
    }
    m_Queues.Clear();
    foreach( RDCaseItem item in m_CaseQueues.Keys )
    {
      item.downstate = RDThingState.Failed;
    }
    m_CaseQueues.Clear();
  }

  private static DownloadFileQueue NewQueue()
  {
    m_Queues.RemoveAll( queue => queue.IsDone );
    var created = new DownloadFileQueue();
    m_Queues.Add( created );
    return created;
  }

  private static void AddThings( DownloadFileQueue queue , IEnumerable<RDThingAsset> things , bool forceDownload )
  {
    foreach( RDThingAsset thing in things )
    {
      AddFile( queue , thing.id , thing.asset_file , thing.type , forceDownload );
    }
  }

  private static void AddFile( DownloadFileQueue queue , string id , string fileName , RDThingType type , bool forceDownload )
  {
    if( string.IsNullOrEmpty( fileName ) )
    {
      return;
    }
    string localFile = GetThingLocalFile( id , fileName , type );
    if( forceDownload || !System.IO.File.Exists( localFile ) )
    {
      queue.Add( MyGlobal.API_RootUrl + "/file/" + System.Uri.EscapeDataString( fileName ) , localFile );
    }
  }
}
