/// <summary>
/// The kinds of data the web API serves; each has its own folder under the data folder.
/// </summary>
public enum RDThingType
{
  Common = 0,
  WeddingHall = 1,
  HouseThing = 2,
  Thing = 3,
  WeddingCase = 4,
}
