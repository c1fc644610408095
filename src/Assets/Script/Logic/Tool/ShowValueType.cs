/// <summary>
/// 二维属性面板上可编辑的值
/// </summary>
public enum ShowValueType
{
    Name,
    Length,
    Width,
    Height,
    Angle,
    XScale,
    YScale,
    DoorNum,
    /// <summary>
    /// UI2DRange sends TableId and DoorNum back as whole numbers.
    /// </summary>
    TableId,
    Style1,
    Style2,
}
