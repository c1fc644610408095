/// <summary>
/// How a ceiling style lays its main tiles out; one to one with MultiSkyProperty.CeilingSortTyle.
/// </summary>
public enum SortTyple
{
    SquareTiling,
    TwoTiling,
    Only,
}
