/// <summary>
/// The areas of a wedding case: the case itself and its nine areas.
/// </summary>
public enum WeddingAreaType
{
    Case = 0,
    Hall = 1,
    Stage = 2,
    Welcome = 3,
    Sign = 4,
    Food = 5,
    MainTable = 6,
    GuestTable = 7,
    TrussLight = 8,
    Decorate = 9,
}
