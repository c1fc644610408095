/// <summary>
/// What the loading progress panel loads: a hall, or a case (with its hall).
/// </summary>
public enum LoadProgressDataType
{
    /// <summary>
    /// Loads only with loadHallType FirstLoadHall or ChangeHall.
    /// </summary>
    LOAD_HALL,
    LOAD_CASE,
}
