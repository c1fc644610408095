/// <summary>
/// The hand controllers' buttons as the walk-through reads them (set when pressed, cleared once read each frame),
/// and whether the player may move and look around (not while the camera tour or the grow animation plays).
/// </summary>
public static class HtcInput
{
    public static bool pressLight;
    public static bool pressReset;
    public static bool pressBack;

    public static bool DisablePlayerMove;

    public static void ClearAllPress()
    {
        pressLight = false;
        pressReset = false;
        pressBack = false;
    }
}
