/// <summary>
/// The left panel's source of things: favourites, the things, my things, or my designs (the raw things).
/// </summary>
public enum ClassifyType
{
    COLLECTSOURCE,
    SOURCE,
    MYSOURCE,
    MYDESIGN,
}
