// A slider row of the beam light settings: the turn of its handler or the tilt of its tube.
public class UIBeamLightRangle : UILightRange
{
    public enum BeamLightRangType
    {
        HorizontalAngle,
        VerticalAngle,
    }

    public BeamLightRangType beamLightRangType;

    /// <summary>
    /// Only a thing with a BeamLightManage has these angles; for any other thing the base class
    /// neither moves the slider nor writes a value.
    /// </summary>
    protected override bool HasValue(ThingObject thingObject)
    {
        return thingObject.GetComponent<BeamLightManage>() != null;
    }

    protected override float GetValue(ThingObject thingObject)
    {
        BeamLightManage beamLight = thingObject.GetComponent<BeamLightManage>();
        // HorizontalAngle reads the handler's angle; VerticalAngle, the only other value, reads
        // the tube's.
        return beamLightRangType == BeamLightRangType.HorizontalAngle ? beamLight.LightHandlerAngle : beamLight.LightTuberAngle;
    }

    protected override void SetValue(ThingObject thingObject, float value)
    {
        BeamLightManage beamLight = thingObject.GetComponent<BeamLightManage>();
        // The slider value is written straight into the matching angle property.
        if (beamLightRangType == BeamLightRangType.HorizontalAngle)
        {
            beamLight.LightHandlerAngle = value;
        }
        else
        {
            beamLight.LightTuberAngle = value;
        }
    }
}
