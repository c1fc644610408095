/// <summary>
/// One style of a hall part: the prefabs that build it (paths under UtilityStruct.ResRoot, or house-thing
/// asset names). A wall uses all five paths, the other parts template1Path only.
/// </summary>
public class StylePrefab
{
    public string styleName = string.Empty;
    // The wall brick (or the part's only prefab), and a second brick alternating with it.
    public string template1Path = string.Empty;
    public string template2Path = string.Empty;
    // The wall pillars standing at the brick joints.
    public string pillarTemp1Path = string.Empty;
    public string pillarTemp2Path = string.Empty;
    // The filler stretched over what the bricks leave.
    public string fillTempPath = string.Empty;
    // A ceiling's tile layout.
    public SortTyple sortTyple = SortTyple.SquareTiling;
}
