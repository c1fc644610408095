/// <summary>
/// A wedding case: its XML file and the hall it stands in.
/// </summary>
public class RDCaseItem : RequestDataItem
{
  public bool isNewCase;
  public string xml_file = string.Empty;
  public RDHallItem hallItem = new RDHallItem();

  public RDCaseItem( bool isNewCase )
  {
    this.isNewCase = isNewCase;
    type = RDThingType.WeddingCase;
  }
}
