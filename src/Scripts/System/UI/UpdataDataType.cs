/// <summary>
/// What the 2D hall's save panel does: save the layout, or save it as a new one.
/// </summary>
public enum UpdataDataType
{
    Save2DHall,
    SaveAs2DHall,
}
