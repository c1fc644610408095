namespace DrawLineUtility
{
    /// <summary>
    /// A ceiling region filled with one tile or with two blended; the value is CRRegion.BlendNum.
    /// </summary>
    public enum FillThingType
    {
        OnlyThing,
        BlendThing,
    }
}
