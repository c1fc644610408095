namespace DrawLineUtility
{
    /// <summary>
    /// A ceiling region's tile layout; the value is CRRegion.SortNum (0..9).
    /// </summary>
    public enum SortType
    {
        SORT_1,
        SORT_2,
        SORT_3,
        SORT_4,
        SORT_5,
        SORT_6,
        SORT_7,
        SORT_8,
        SORT_9,
        SORT_10,
    }
}
