/*
 * InitData gathers the toggles under "Layers"; toggle i stands for bit i of the thing's
 * cullingMask. ShowCullingMask sets the toggles from the mask with listening off, and any later
 * toggle change rebuilds the whole mask and hands it to SetLightCullingMask.
 */
using UnityEngine;
using UnityEngine.UI;

// The layer row of the light settings: one toggle a thing layer the selected light shines on.
public class UILightCullingMask : MonoBehaviour
{
    private Toggle[] m_LayerToggles;
    private ThingObject m_CurrentThing;
    private bool m_IsListen = false;

    public void InitData()
    {
        m_LayerToggles = transform.Find("Layers").GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < m_LayerToggles.Length; i++)
        {
            m_LayerToggles[i].onValueChanged.RemoveAllListeners();
            m_LayerToggles[i].onValueChanged.AddListener(OnToggleEvent);
        }
    }

    public void ShowCullingMask(ThingObject thingObject)
    {
        m_IsListen = false;
        m_CurrentThing = thingObject;
        if (m_CurrentThing != null)
        {
            for (int i = 0; i < m_LayerToggles.Length; i++)
            {
                // Example: a mask of 5 (binary 101) turns on toggles 0 and 2 and leaves the others
                // off.
                m_LayerToggles[i].isOn = (thingObject.cullingMask & (1 << i)) != 0;
            }
        }
        m_IsListen = true;
    }

    private void OnToggleEvent(bool value)
    {
        if (m_IsListen && m_CurrentThing != null)
        {
            // The handler gets no toggle index, so the mask is built again from every toggle; any
            // bit with no toggle ends up 0.
            int cullingMask = 0;
            for (int i = 0; i < m_LayerToggles.Length; i++)
            {
                if (m_LayerToggles[i].isOn)
                {
                    cullingMask |= 1 << i;
                }
            }
            m_CurrentThing.SetLightCullingMask(cullingMask);
        }
    }
}
