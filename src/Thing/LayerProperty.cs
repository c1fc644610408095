/// <summary>
/// A thing's layer: the logical layer 0..4 the editor offers, as a Unity layer of the hall or of the corridor (MyGlobal's layers).
/// </summary>
public static class LayerProperty
{
    public const int LayerCount = 5;

    public static int layerValue(int layer, bool isInHall)
    {
        int index = layer < 0 ? 0 : (layer >= LayerCount ? LayerCount - 1 : layer);
        return (isInHall ? MyGlobal.Layer_Hall_Thing1 : MyGlobal.Layer_Corrider_Thing1) + index;
    }
}
