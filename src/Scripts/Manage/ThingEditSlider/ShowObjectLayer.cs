/*
 * Awake builds the dropdown entries through the overridable AddLayerOptions; ShowThingLayer binds
 * a thing and picks the entry from GetLayerIndex, and a user's choice goes back through
 * SetLayerIndex. A subclass changes only these three virtual methods to map entries onto layers
 * another way.
 */
using UnityEngine;
using UnityEngine.UI;

// The layer row of the thing panel: which of the five thing layers the selected thing is on.
public class ShowObjectLayer : MonoBehaviour
{
    public const int layerCount = 5;

    protected Dropdown m_Dropdown;
    protected ThingObject m_CurrentThing;
    private bool m_IsListen = false;

    void Awake()
    {
        m_Dropdown = transform.Find("Dropdown").GetComponent<Dropdown>();
        m_Dropdown.ClearOptions();
        AddLayerOptions();
        m_Dropdown.RefreshShownValue();
        m_Dropdown.onValueChanged.AddListener(OnDropDownEvent);
    }

    protected virtual void AddLayerOptions()
    {
        for (int i = 1; i <= layerCount; i++)
        {
            m_Dropdown.options.Add(new Dropdown.OptionData("层" + i));
        }
    }

    public void ShowThingLayer(ThingObject thingObject)
    {
        // Setting Dropdown.value raises onValueChanged when the value changes; with listening off,
        // that echo is dropped, so showing a thing never writes its layer back.
        m_IsListen = false;
        m_CurrentThing = thingObject;
        m_Dropdown.value = GetLayerIndex();
        m_IsListen = true;
    }

    protected virtual int GetLayerIndex()
    {
        return m_CurrentThing.layer;
    }

    protected virtual void SetLayerIndex(int index)
    {
        m_CurrentThing.SetLayer(index);
    }

    private void OnDropDownEvent(int value)
    {
        // Before the first ShowThingLayer the flag is false and no thing is bound, so a change
        // goes nowhere.
        if (m_IsListen && m_CurrentThing != null)
        {
            SetLayerIndex(value);
        }
    }
}
