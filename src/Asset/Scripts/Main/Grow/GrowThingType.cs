/// <summary>
/// The kind of a grow thing, in the order of the editor's list "无,框架,桁架,板材,桌子,大物件,小物件".
/// </summary>
public enum GrowThingType
{
    None = 0,
    Base = 1,
    Truss = 2,
    Plate = 3,
    Desk = 4,
    Prop = 5,
    SmallProp = 6,
}
