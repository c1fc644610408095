using UnityEngine.UI;

// The layer row for a hall thing (Decorate area): a thing layer in the hall or in the corridor.
public class ShowDecorateLayer : ShowObjectLayer
{
    protected override void AddLayerOptions()
    {
        for (int i = 1; i <= layerCount; i++)
        {
            m_Dropdown.options.Add(new Dropdown.OptionData("宴会厅层" + i));
        }
        for (int i = 1; i <= layerCount; i++)
        {
            m_Dropdown.options.Add(new Dropdown.OptionData("走廊层" + i));
        }
    }

    protected override int GetLayerIndex()
    {
        // Hall layers take indices 0–4 and corridor layers 5–9, so corridor layer 2 shows as index
        // 7.
        return m_CurrentThing.isInHall ? m_CurrentThing.layer : m_CurrentThing.layer + layerCount;
    }

    protected override void SetLayerIndex(int index)
    {
        // This is the inverse of GetLayerIndex: index 7 gives layer 2, not in the hall.
        m_CurrentThing.SetHallLayer(index % layerCount, index < layerCount);
    }
}
