/// <summary>
/// How a grow thing appears, in the order of the editor's list "直接显示,从下往上,从上往下,等比缩放,竖直缩放,聚集".
/// </summary>
public enum GrowAniType
{
    None = 0,
    MoveUp = 1,
    MoveDown = 2,
    Zoom = 3,
    ZoomY = 4,
    Collect = 5,
}
