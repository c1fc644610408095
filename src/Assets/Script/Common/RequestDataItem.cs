using System.Collections.Generic;

/// <summary>
/// An item the web API describes: a hall or a case, with the things it uses and its download state.
/// </summary>
public class RequestDataItem
{
  public string id = string.Empty;
  public string name = string.Empty;
  public RDThingType type;
  public RDThingState downstate = RDThingState.None;
  public float downprogress = 0f;
  public Dictionary<string, RDThingAsset> thingList = new Dictionary<string, RDThingAsset>();
}
