/// <summary>
/// The kinds of hall part that the style table holds styles for.
/// </summary>
public enum HallElementType
{
    Outside,
    Wall,
    Pillar,
    SkyBoard,
    Floor,
    Door,
}
