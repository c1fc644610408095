/*
 * InitData binds the slider; ShowLightValue binds a thing and moves the slider to its value with
 * listening off, so showing never writes back; a later slider move goes to SetValue. HasValue,
 * GetValue and SetValue are virtual, so a subclass can point the same slider at another value, as
 * the beam light rows do.
 */
using UnityEngine;
using UnityEngine.UI;

// A slider row of the light settings: the range, intensity or spot angle of the selected light.
public class UILightRange : MonoBehaviour
{
    public enum LightRangeType
    {
        Range,
        Intensity,
        SpotAngle,
    }

    public LightRangeType lightRangeType;

    private Slider m_Slider;
    private ThingObject m_CurrentThing;
    private bool m_IsListen = false;

    public void InitData()
    {
        m_Slider = transform.Find("Slider").GetComponent<Slider>();
        m_Slider.onValueChanged.RemoveAllListeners();
        m_Slider.onValueChanged.AddListener(OnSliderEvent);
    }

    public void ShowLightValue(ThingObject thingObject)
    {
        m_IsListen = false;
        m_CurrentThing = thingObject;
        // A thing without the value is still bound, but the slider keeps its last position and
        // OnSliderEvent filters out its moves through HasValue.
        if (m_CurrentThing != null && HasValue(m_CurrentThing))
        {
            // Slider.value is clamped to the slider's min and max, so a light value outside them
            // shows at the nearer end.
            m_Slider.value = GetValue(m_CurrentThing);
        }
        m_IsListen = true;
    }

    private void OnSliderEvent(float value)
    {
        // Before the first ShowLightValue the flag is false, so a slider move is ignored.
        if (m_IsListen && m_CurrentThing != null && HasValue(m_CurrentThing))
        {
            SetValue(m_CurrentThing, value);
        }
    }

    protected virtual bool HasValue(ThingObject thingObject)
    {
        return thingObject.IsLight;
    }

    protected virtual float GetValue(ThingObject thingObject)
    {
        switch (lightRangeType)
        {
            case LightRangeType.Intensity:
                return thingObject.thingLight.intensity;
            case LightRangeType.SpotAngle:
                return thingObject.thingLight.spotAngle;
            // Range is the fallback, so any other type reads and writes the light's range.
            default:
                return thingObject.thingLight.range;
        }
    }

    protected virtual void SetValue(ThingObject thingObject, float value)
    {
        switch (lightRangeType)
        {
            case LightRangeType.Intensity:
                thingObject.thingLight.intensity = value;
                break;
            case LightRangeType.SpotAngle:
                thingObject.thingLight.spotAngle = value;
                break;
            default:
                thingObject.thingLight.range = value;
                break;
        }
    }
}
