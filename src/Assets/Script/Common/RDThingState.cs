/// <summary>
/// Where an item's download stands.
/// </summary>
public enum RDThingState
{
  None = 0,
  Downloading = 1,
  Done = 2,
  Failed = 3,
}
