/*
 * Performs the same timed Fade as FadeAnimate, but Hide chooses which children to switch by the
 * component found on the object. The first matching check wins, in the order LayoutDecProperty,
 * MultiDoorProperty, MultiSkyProperty.
 */
using AnimatSpace;
using DG.Tweening;
using System;
using UnityEngine;

public class FadeHallThingAnimate : BaseAnimate
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void AddTweener(AnimateClass excuteType)
    {
        switch (excuteType.AnimType)
        {
            case AnimatExcuteType.Fade:

                GameObject fadeObject = gameObject;
                // Acts as a delay of Duration, since the move targets the position the object
                // already has when this runs; on completion Hide receives paramType as a bool.
                var fadeTween = transform.DOMove(transform.position, excuteType.Duration).SetEase(excuteType.Ease)
                    .OnComplete(() => { Hide(fadeObject, (bool)excuteType.paramType); });
                m_animatList.Add(excuteType, fadeTween);
                break;
        }
    }

    public void Hide(GameObject go, bool isShow)
    {
        if (go.GetComponent<LayoutDecProperty>())
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var childObj = go.transform.GetChild(i).gameObject;
                childObj.SetActive(isShow);
            }
        }
        else if (go.GetComponent<MultiDoorProperty>())
        {
            var mulDoor = go.GetComponent<MultiDoorProperty>();
            // For door objects only the part for the chosen door type is switched; any other door
            // type falls back to all children.
            if (mulDoor.doorType == MultiDoorProperty.DoorType.SingleDoor)
            {
                mulDoor.singleDoor.gameObject.SetActive(isShow);
            }
            else if (mulDoor.doorType == MultiDoorProperty.DoorType.DualDoor)
            {
                mulDoor.twoDoor.gameObject.SetActive(isShow);
            }
            else
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    var childObj = go.transform.GetChild(i).gameObject;
                    childObj.SetActive(isShow);
                }
            }
        }
        else if (go.GetComponent<MultiSkyProperty>())
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var childObj = go.transform.GetChild(i).gameObject;
                // Sky objects switch only children whose name ends with (Clone), the suffix Unity
                // gives instantiated copies, so other children keep their state.
                if (childObj.name.EndsWith("(Clone)"))
                {
                    childObj.SetActive(isShow);
                }
            }
        }
        else
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var childObj = go.transform.GetChild(i).gameObject;
                childObj.SetActive(isShow);
            }
        }
    }
}
