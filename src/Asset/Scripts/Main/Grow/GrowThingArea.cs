using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grow things of one wedding area (one table of a table area).
/// </summary>
public class GrowThingArea
{
    private List<GrowThing> m_GrowThings = new List<GrowThing>();

    public GrowThingArea(WeddingAreaType areaType, GameObject areaObject)
    {
        AreaType = areaType;
        AreaObject = areaObject;
    }

    public WeddingAreaType AreaType { get; private set; }

    public GameObject AreaObject { get; set; }

    //never null: the things of one kind, in the order they were added
    public List<GrowThing> GetGrowThingList(GrowThingType thingType)
    {
        return m_GrowThings.FindAll(t => t.ThingType == thingType);
    }

    public bool IsGrowObject(Transform node)
    {
        return m_GrowThings.Exists(t => t.BaseObject && (t.BaseObject.transform.IsChildOf(node) || node.IsChildOf(t.BaseObject.transform)));
    }

    public int GetGrowThingCount()
    {
        return m_GrowThings.Count;
    }

    public void AddGrowThing(GrowThing growThing, bool bUnique)
    {
        if (bUnique && m_GrowThings.Exists(t => t.BaseObject == growThing.BaseObject))
        {
            return;
        }
        m_GrowThings.Add(growThing);
    }
}
