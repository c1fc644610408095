// The on/off row of the light settings.
public class UILightEnable : UIToggle
{
    /// <summary>
    /// Shows the thing's on/off state, as ShowOpenState does.
    /// </summary>
    public void ShowOpenLight(ThingObject thingObject)
    {
        ShowOpenState(thingObject);
    }
}
