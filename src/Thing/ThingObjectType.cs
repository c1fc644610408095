/// <summary>
/// What a ThingObject is: a model from a thing bundle (Thing, or an original RawThing), a light, a group of things, or a wedding area.
/// </summary>
public enum ThingObjectType
{
    Thing = 0,
    RawThing = 1,
    Group = 2,
    Light = 3,
    Area = 4,
}
