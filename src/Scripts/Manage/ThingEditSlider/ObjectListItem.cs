using UnityEngine;
using UnityEngine.EventSystems;

// A row of the scene object list: the thing it stands for; a click selects the thing.
public class ObjectListItem : MonoBehaviour, IPointerClickHandler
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

    public void OnPointerClick(PointerEventData eventData)
    {
        // A row with no thing set ignores clicks. A click replaces the whole selection, since
        // isAdd is left false.
        if (m_ThingObject)
        {
            SelectThing.SelectObject(m_ThingObject.gameOjbect.transform);
        }
    }
}
