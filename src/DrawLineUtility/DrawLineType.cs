namespace DrawLineUtility
{
    /// <summary>
    /// The 2D editor's drawing mode (FindUIObject.drawLineType).
    /// </summary>
    public enum DrawLineType
    {
        HouseType,
        SkyDivide,
        Classic,
    }
}
