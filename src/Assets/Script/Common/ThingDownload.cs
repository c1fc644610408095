using System.Collections.Generic;

/// <summary>
/// Downloads of the web API's files into the data folder.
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

  /// <summary>
  /// The local path of an item's file: its kind's folder, then kind prefix, id and file name, e.g. "WeddingHall/WH_11_xxx.unity3d".
  /// </summary>
  public static string GetThingLocalFile( string id , string fileName , RDThingType type )
  {
    return Utility.GetDLCPakPath() + m_Folders[type] + id + "_" + fileName;
  }
}
