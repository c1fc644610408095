namespace FenvoVan
{
    /// <summary>
    /// What a thing placed in the plan is.
    /// </summary>
    public enum CRThingType
    {
        Invalid,
        DoorOpening,
        DoubleDoor,
        SingleDoor,
        MultipDoor,
        Pillar,
        Stage,
        Welcome,
        Sign,
        Food,
        MainTable,
        GuestTable,
        TrussLight,
    }
}
