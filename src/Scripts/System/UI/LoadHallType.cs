/// <summary>
/// How the next load goes: a hall for a new case, another hall under the case, a case with its hall,
/// or a case only, in the hall loaded now.
/// </summary>
public enum LoadHallType
{
    FirstLoadHall,
    ChangeHall,
    CaseAndHall,
    OnlyCase,
}
