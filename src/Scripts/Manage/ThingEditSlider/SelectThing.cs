using System.Collections.Generic;
using UnityEngine;

// The things selected in the 3D scene; the first one is shown in the 3D properties panel.
public static class SelectThing
{
    private static List<Transform> m_SelectList = new List<Transform>();

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers change the selection.
    /// </summary>
    public static List<Transform> GetCurrSelectList()
    {
        return m_SelectList;
    }

    // Selects a scene thing (added to the selection when isAdd) and shows the selection in the panel.
    public static void SelectObject(Transform trans, bool isAdd = false)
    {
        if (!isAdd)
        {
            m_SelectList.Clear();
        }
        // With isAdd, a thing that is already selected is not added again.
        if (!m_SelectList.Contains(trans))
        {
            m_SelectList.Add(trans);
        }
        // The panel is refreshed even when the selection did not change.
        FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();
    }

    // Nothing selected any more: the panel hides the thing's settings.
    public static void HideAllSelectState()
    {
        m_SelectList.Clear();
        // The panel may be absent here, while SelectObject assumes it exists.
        if (FindUIObject.bottomPanelInputSlider)
        {
            FindUIObject.bottomPanelInputSlider.HideInputObjectInfoPanel();
        }
    }
}
