using UnityEngine;

// A row of the scene object list: the thing it stands for.
public class ObjectListItem : MonoBehaviour
{
    private ThingObject m_ThingObject;

    public void SetThingObject(ThingObject thingObject)
    {
        m_ThingObject = thingObject;
    }

    public ThingObject GetThingObject()
    {
        return m_ThingObject;
    }
}
