/*
 * Keeps one UI Toggle and one boolean setting of the selected ThingObject in step, the setting
 * chosen by toggleType. InitData finds the Toggle and hooks OnToggleEvent, and must run before
 * ShowOpenState. ShowOpenState binds a thing and copies its setting into the toggle; after that,
 * each change the user makes is written to the same setting of that thing.
 */
using UnityEngine;
using UnityEngine.UI;

// A toggle row of the thing panel: shows and sets one on/off setting of the selected thing.
public class UIToggle : MonoBehaviour
{
    public enum ToggleType
    {
        HideLightOn,            // hidden while the lights are on
        DisableEmissLightOn,    // no glow while the lights are on
        GrowIsGroup,            // grows child by child
        LightEnable,            // the light is on
    }

    public ToggleType toggleType;

    private Toggle m_Toggle;
    private ThingObject m_CurrentThing;
    private bool m_IsListen = false;

    public void InitData()
    {
        m_Toggle = transform.Find("Toggle").GetComponent<Toggle>();
        // Clearing first keeps a second InitData call from adding a second listener.
        m_Toggle.onValueChanged.RemoveAllListeners();
        m_Toggle.onValueChanged.AddListener(OnToggleEvent);
    }

    public void ShowOpenState(ThingObject thingObject)
    {
        // Setting isOn raises onValueChanged when the value differs; with listening off, that copy
        // is not written back to the thing.
        m_IsListen = false;
        m_CurrentThing = thingObject;
        // With no thing, the toggle keeps its last state and later changes are dropped, as
        // m_CurrentThing stays null.
        if (m_CurrentThing != null)
        {
            switch (toggleType)
            {
                case ToggleType.HideLightOn:
                    m_Toggle.isOn = thingObject.HideLightOn;
                    break;
                case ToggleType.DisableEmissLightOn:
                    m_Toggle.isOn = thingObject.DisableEmissLightOn;
                    break;
                case ToggleType.GrowIsGroup:
                    m_Toggle.isOn = thingObject.GTIsGroup;
                    break;
                case ToggleType.LightEnable:
                    m_Toggle.isOn = thingObject.LightEnable;
                    break;
            }
        }
        m_IsListen = true;
    }

    private void OnToggleEvent(bool value)
    {
        if (m_IsListen && m_CurrentThing != null)
        {
            switch (toggleType)
            {
                case ToggleType.HideLightOn:
                    m_CurrentThing.HideLightOn = value;
                    break;
                case ToggleType.DisableEmissLightOn:
                    m_CurrentThing.DisableEmissLightOn = value;
                    break;
                case ToggleType.GrowIsGroup:
                    m_CurrentThing.GTIsGroup = value;
                    break;
                case ToggleType.LightEnable:
                    m_CurrentThing.LightEnable = value;
                    break;
            }
        }
    }
}
