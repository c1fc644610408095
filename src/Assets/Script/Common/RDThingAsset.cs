/// <summary>
/// A thing's bundle, as a case or a hall lists it: the thing's id, its bundle file and its kind.
/// </summary>
[System.Serializable]
public class RDThingAsset
{
  public string id = string.Empty;
  public string asset_file = string.Empty;
  /// <summary>
  /// Starts as Thing until the data sets another kind.
  /// </summary>
  public RDThingType type = RDThingType.Thing;
}
