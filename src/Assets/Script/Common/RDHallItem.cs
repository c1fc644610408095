/// <summary>
/// A wedding hall: a bundle scene with its light-map file, or (is_layout) a 2D layout file that Hall3D builds.
/// </summary>
public class RDHallItem : RequestDataItem
{
  public bool is_layout = false;
  public string asset_file = string.Empty;
  public string asset_file_lm = string.Empty;
  public string painting_file = string.Empty;

  public RDHallItem()
  {
    type = RDThingType.WeddingHall;
  }
}
