using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One thing of the grow animation: its object, the parts that animate (the object itself, or each child of a group
/// that grows part by part), its kind, its priority layer (1..9) and how it appears.
/// </summary>
public class GrowThing
{
    public GameObject BaseObject;
    public List<GameObject> ObjectList = new List<GameObject>();
    public GrowThingType ThingType;
    public int Layer;
    public GrowAniType AnimateType;

    public GrowThing(GameObject baseObject, GrowThingType thingType, bool isGroup, int layer, GrowAniType aniType)
    {
        BaseObject = baseObject;
        ThingType = thingType;
        Layer = layer;
        AnimateType = aniType;
        if (isGroup && baseObject.transform.childCount > 0)
        {
            foreach (Transform child in baseObject.transform)
            {
                ObjectList.Add(child.gameObject);
            }
        }
        else
        {
            ObjectList.Add(baseObject);
        }
    }
}
