namespace AnimatSpace
{
    /// <summary>
    /// The kinds of hall part the grow animation plays, each in its own turn.
    /// </summary>
    public enum HallAreaType
    {
        WallPillar,
        Pillar,
        Wall,
        WallFill,
        Door,
        Floor,
        SkyBoard,
    }
}
