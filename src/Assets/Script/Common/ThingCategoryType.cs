/// <summary>
/// The category trees the web API serves: of the wedding things, and of the raw (original) things.
/// </summary>
public enum ThingCategoryType
{
  Thing = 0,
  RawThing = 1,
}
