/*
 * Plays the hall's appearance animation as a time-staggered sequence. InitAnimatTime walks the
 * areas from GrowHallManager and gives each a base start time of durationTime times its index.
 * InitAniThingTime then schedules that area's objects in a fixed order: wall pillars, pillars,
 * floor, walls, wall fill, sky boards, doors. Each area type is split into two lists that run on
 * two timelines, passed by ref and overlapping. SetFloorAnimate and SetAnimateGroup advance those
 * timelines per item, and SetAnimateByType picks a component and tween for each object and
 * registers it through the base AddTweener. HallCaseAniManage calls InitAnimatTime and then
 * OnAniPlay to run the result.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

//大厅的动画播放，根据时间
public class HallAniManageTime : ManageAnimate
{
    /// <summary>
    /// Holds the base start time of the area being laid out; it is reset to durationTime times the
    /// area index for every area, so the time one area's groups advance to is not carried into the
    /// next area.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Seconds each object's tween lasts; it also sets the spacing between areas, the per-item
    /// delay (20% of it) and the span of a group, so changing it rescales the whole sequence.
    /// </summary>
    public float durationTime = 0.4f;

    /// <summary>
    /// Ease for every group except the sky boards; items whose names mark an edge direction or
    /// tiling are switched to InOutQuad regardless of this value.
    /// </summary>
    public Ease ease = Ease.InExpo;
    /// <summary>
    /// Used only for the sky-board group, which also gets doubled duration and delay.
    /// </summary>
    public Ease skyEase = Ease.OutBack;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// After the base-class Clear, schedules each area in list order; with durationTime 0.4, area 0
    /// starts at 0, area 1 at 0.4 and area 2 at 0.8, and each passes a per-item delay of 0.08.
    /// </summary>
    public void InitAnimatTime()
    {
        Clear();
        totalTime = 0;
        for (int i = 0; i < GrowHallManager.Instance.GetList().Count; i++)
        {
            totalTime = durationTime * i;
            AnimatSpace.HallAreaAni areaThing = GrowHallManager.Instance.GetList()[i];
            //单一区域的布局方式
            InitAniThingTime(areaThing, durationTime, durationTime * 0.2f, ref totalTime, ease);
        }

    }
    /// <summary>
    /// 场景中各类物件的动画时间和内容设置
    /// </summary>
    /// <param name="hallArea"></param>
    /// <param name="duration"></param>
    /// <param name="delay"></param>
    /// <param name="startTime"></param>
    /// <param name="ease"></param>
    private void InitAniThingTime(AnimatSpace.HallAreaAni hallArea, float duration, float delay, ref float startTime, Ease ease)
    {
        // delayStart carries the second, overlapping timeline: it restarts at 0.7 of the main
        // timeline's current time, so the second list of each pair begins before the first has
        // finished; a main time of 1.0 starts the second list at 0.7.
        float delayStart = 0;

        float aniScale = 0.7f;
        // Shows the platform object, if assigned, before the area appears; HallCaseAniManage
        // deactivates it again when the hall animation completes.
        if (GrowHallManager.Instance.aniPlatform)
        {
            GrowHallManager.Instance.aniPlatform.SetActive(true);
        }

        // The bool passed to GetHallTemplateList splits each area type into two lists; the true
        // list runs on the main timeline and the false list on the overlapped one. Group lengths
        // come from the durationTime field rather than the duration argument.
        List<AnimatSpace.HallAniThing> thingList1 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.WallPillar, true);
        SetAnimateGroup(thingList1, durationTime, delay, ref startTime, ease);
        delayStart = startTime * aniScale;

        List<AnimatSpace.HallAniThing> thingList2 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.WallPillar, false);
        SetAnimateGroup(thingList2, durationTime, delay, ref delayStart, ease);

        List<AnimatSpace.HallAniThing> thingList3 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Pillar, true);
        SetAnimateGroup(thingList3, durationTime, delay, ref startTime, ease);

        delayStart = startTime * aniScale;
        List<AnimatSpace.HallAniThing> thingList4 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Pillar, false);
        SetAnimateGroup(thingList4, durationTime, delay, ref delayStart, ease);

        // The floor grid follows the overlapped timeline with doubled duration; afterwards the
        // main timeline jumps to where the floor left off, so walls start from the floor's last
        // tile start rather than from the end of the pillars.
        List<AnimatSpace.HallAniThing> thingList5 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Floor , false);
        SetFloorAnimate(thingList5, durationTime * 2, delay, ref delayStart, ease);
        startTime = delayStart;

        List<AnimatSpace.HallAniThing> thingList6 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Wall, true);
        SetAnimateGroup(thingList6, durationTime, delay, ref startTime, ease);
        delayStart = startTime * aniScale;

        List<AnimatSpace.HallAniThing> thingList7 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Wall, false);
        SetAnimateGroup(thingList7, durationTime, delay, ref delayStart, ease);
        startTime = delayStart;

        List<AnimatSpace.HallAniThing> thingList8 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.WallFill, true);
        SetAnimateGroup(thingList8, durationTime, delay, ref startTime, ease);
        delayStart = startTime * aniScale;

        List<AnimatSpace.HallAniThing> thingList9 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.WallFill, false);
        SetAnimateGroup(thingList9, durationTime, delay, ref delayStart, ease);
        startTime = delayStart;

        // Sky boards start at 0.7 of the time reached after the wall fill, with doubled duration
        // and delay and skyEase; doors then start at 0.7 of the time the sky boards reached.
        delayStart = startTime * aniScale;

        List<AnimatSpace.HallAniThing> thingList10 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.SkyBoard, false);
        SetAnimateGroup(thingList10, durationTime * 2, delay * 2, ref delayStart, skyEase);
        startTime = delayStart;
        delayStart = startTime * aniScale;
        List<AnimatSpace.HallAniThing> thingList11 = hallArea.GetHallTemplateList(AnimatSpace.HallAreaType.Door, false);
        SetAnimateGroup(thingList11, durationTime, delay, ref delayStart, ease);

    }

    /// <summary>
    /// 地板效果设置
    /// </summary>
    /// <param name="aniThings"></param>
    /// <param name="duration"></param>
    /// <param name="delay"></param>
    /// <param name="startTime"></param>
    /// <param name="ease"></param>
    /// <param name="isSameTime"></param>
    void SetFloorAnimate(List<AnimatSpace.HallAniThing> aniThings, float duration, float delay, ref float startTime, Ease ease, bool isSameTime = false)
    {
        // Lays out each floor item's objects as rows of colNum tiles and times them in a
        // serpentine pattern. Odd rows (first, third, and so on) sweep from the last column back
        // to the first, and even rows sweep forward from the first column. All rows share the same
        // window that opens at the entry time. With colNum 4 and duration 0.8, row 1 starts at
        // +0.8, +0.6, +0.4, +0.2 and row 2 at +0, +0.2, +0.4, +0.6.
        for (int index1 = 0; index1 < aniThings.Count; index1++)
        {
            // colNum must be positive; the modulo below throws DivideByZeroException when it is
            // zero.
            int columns = aniThings[index1].colNum;
            // Every row is measured from this same entry time, so rows overlap instead of
            // following one another; startTime is left at the last tile's start and goes back to
            // the caller through ref.
            float tempStart = startTime;
            int count = 0;

            for (int index2 = 0; index2 < aniThings[index1].objlist.Count; index2++)
            {
                int temp = index2 % columns;
                if (temp == 0)
                {
                    // count is the 1-based row number, incremented on each row's first column.
                    count++;
                    startTime = tempStart;
                    if (count % 2 == 0)
                    {
                        startTime = tempStart + (duration / columns) * (temp);
                    }
                    else
                    {
                        startTime = tempStart + (duration);
                    }

                    SetAnimateByType(aniThings[index1], aniThings[index1].objlist[index2], duration, startTime, ease);
                }
                else
                {
                    if (count % 2 == 0)
                    {
                        startTime = tempStart + (duration / columns) * (temp);
                    }
                    else
                    {
                        startTime = tempStart + (duration - (duration / columns) * (temp));
                    }
                    SetAnimateByType(aniThings[index1], aniThings[index1].objlist[index2], duration, startTime, ease);
                }
            }

            if (aniThings[index1].baseObj != null)
            {
                aniThings[index1].baseObj.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 显示集合物件，分缩放、显示、放大
    /// </summary>
    /// <param name="aniThings"></param>
    /// <param name="duration"></param>
    /// <param name="delay"></param>
    /// <param name="startTime"></param>
    /// <param name="ease"></param>
    /// <param name="isSameTime"></param>
    void SetAnimateGroup(List<AnimatSpace.HallAniThing> aniThings, float duration, float delay, ref float startTime, Ease ease, bool isSameTime = false)
    {
        // Schedules each item on a running timeline. An item with no child objects animates its
        // baseObj and advances the timeline by delay. An item with children animates each non-null
        // child and advances by duration*2 divided by the child count, so a full child list spans
        // about twice the duration whatever its size. With duration 0.4 and five children, the
        // starts are +0, +0.16, +0.32, +0.48 and +0.64. When isSameTime is true, nothing advances
        // per item and delay is added once at the end.
        for (int index1 = 0; index1 < aniThings.Count; index1++)
        {
            if (aniThings[index1].objlist.Count == 0)
            {
                SetAnimateByType(aniThings[index1], aniThings[index1].baseObj, duration, startTime, ease);
                if (!isSameTime)
                {
                    startTime += delay;
                }
            }
            else
            {
                for (int index2 = 0; index2 < aniThings[index1].objlist.Count; index2++)
                {
                    // Null entries are skipped and do not advance the timeline.
                    if (aniThings[index1].objlist[index2])
                    {
                        Ease itemEase = ease;
                        // Children named as edge pieces (Left, Right, Up, Down prefixes) or as
                        // instantiated tiling pieces ease with InOutQuad instead of the group
                        // ease.
                        if (aniThings[index1].objlist[index2].name.StartsWith("Left") || aniThings[index1].objlist[index2].name.StartsWith("Right")
                            || aniThings[index1].objlist[index2].name.StartsWith("Up") || aniThings[index1].objlist[index2].name.StartsWith("Down")
                            || aniThings[index1].objlist[index2].name.EndsWith("_tiling(Clone)"))
                        {
                            itemEase = Ease.InOutQuad;
                        }

                        // Tiling pieces play in 15% of the duration, 0.06 s for 0.4 s, but still
                        // take a full timeline step.
                        if (aniThings[index1].objlist[index2].name.EndsWith("_tiling(Clone)"))
                        {
                            SetAnimateByType(aniThings[index1], aniThings[index1].objlist[index2], duration * 0.15f, startTime, itemEase);
                        }
                        else
                        {
                            SetAnimateByType(aniThings[index1], aniThings[index1].objlist[index2], duration, startTime, itemEase);
                        }

                        if (!isSameTime)
                        {
                            startTime += (duration * 2) / aniThings[index1].objlist.Count;
                        }
                    }

                }

                if (aniThings[index1].baseObj != null)
                {
                    aniThings[index1].baseObj.SetActive(true);
                }
            }
        }

        if (isSameTime)
        {
            startTime += delay;
        }
    }



    /// <summary>
    /// 不同类型物件，播放不同的动画效果，DOTween
    /// </summary>
    /// <param name="aniThing"></param>
    /// <param name="thing"></param>
    /// <param name="duration"></param>
    /// <param name="startTime"></param>
    /// <param name="ease"></param>
    void SetAnimateByType(AnimatSpace.HallAniThing aniThing, GameObject thing, float duration, float startTime, Ease ease)
    {
        // Both the item data and the object are required; if either is null, nothing is scheduled.
        // Otherwise the object is activated at once, and the branch is chosen by hallAni and, for
        // None, by areaType.
        if (aniThing == null || thing == null)
        {
            return;
        }

        thing.SetActive(true);
        switch (aniThing.hallAni)
        {
            case AnimatSpace.HallAniType.Fade:
                // Fade reuses or adds FadeAnimate, registers a fade of the given duration with
                // paramType true, and deactivates every direct child.
                FadeAnimate animate = thing.GetComponent<FadeAnimate>();
                if (animate == null)
                {
                    animate = thing.AddComponent<FadeAnimate>();
                }

                AnimatSpace.AnimateClass excuteType = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade, duration, true, startTime, ease);
                AddTweener(animate, excuteType);

                for (int index = 0; index < thing.transform.childCount; index++)
                {
                    thing.transform.GetChild(index).gameObject.SetActive(false);
                }
                break;
            case AnimatSpace.HallAniType.Scale_DU:
                TransformAnimate animate1 = thing.GetComponent<TransformAnimate>();
                if (animate1 == null)
                {
                    animate1 = thing.AddComponent<TransformAnimate>();
                }

                // The current scale is captured as the tween target before y is flattened to 0.1,
                // so the object grows back to its own height; swapping these steps would make the
                // target the flattened scale.
                Vector3 tempScale = animate1.transform.localScale;
                AnimatSpace.AnimateClass excuteType1 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Scale, duration, tempScale, startTime, ease);
                animate1.transform.localScale = new Vector3(tempScale.x, 0.1f, tempScale.z);
                AddTweener(animate1, excuteType1);
                break;
            case AnimatSpace.HallAniType.Scale_LR:
            case AnimatSpace.HallAniType.Scale_RL:
                // Both directions behave alike: the object is zeroed, then a zero-length tween at
                // startTime snaps it to width 0.01 with its original y and z. After that, it
                // scales to its original scale over duration, starting 0.01 s later.
                TransformAnimate animate2 = thing.AddComponent<TransformAnimate>();
                Vector3 tempScale1 = animate2.transform.localScale;
                AnimatSpace.AnimateClass excuteType2 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Scale, 0, new Vector3(0.01f, tempScale1.y, tempScale1.z), startTime, ease);
                animate2.transform.localScale = new Vector3(0, 0, 0);
                AddTweener(animate2, excuteType2);

                AnimatSpace.AnimateClass excuteType22 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Scale, duration, tempScale1, startTime + 0.01f, ease);
                AddTweener(animate2, excuteType22);
                break;
            case AnimatSpace.HallAniType.None:

                // For area types other than floor and sky board, the position is recorded, the
                // object is pushed one unit along its forward axis, and a 0.01 s fade is
                // registered. Direct children are hidden, then a move back to the recorded
                // position runs over duration. When that move completes, relatObj, if set, is
                // deactivated.
                if (aniThing.areaType != AnimatSpace.HallAreaType.Floor && aniThing.areaType != AnimatSpace.HallAreaType.SkyBoard)
                {
                    FadeHallThingAnimate animate4 = thing.GetComponent<FadeHallThingAnimate>();
                    if (animate4 == null)
                    {
                        animate4 = thing.AddComponent<FadeHallThingAnimate>();
                    }
                    Vector3 movePosi = animate4.transform.position;
                    AnimatSpace.AnimateClass excuteType41 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade, 0.01f, true, startTime, ease);
                    animate4.transform.position += animate4.transform.forward;
                    AddTweener(animate4, excuteType41);

                    for (int index = 0; index < thing.transform.childCount; index++)
                    {
                        thing.transform.GetChild(index).gameObject.SetActive(false);
                    }


                    TransformAnimate animate5 = thing.GetComponent<TransformAnimate>();
                    if (animate5 == null)
                    {
                        animate5 = thing.AddComponent<TransformAnimate>();
                    }

                    AnimatSpace.AnimateClass excuteType42 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Move, duration, movePosi, startTime, ease, () =>
                    {
                        if (aniThing.relatObj)
                        {
                            aniThing.relatObj.SetActive(false);
                        }
                    });
                    AddTweener(animate5, excuteType42);
                }
                else if (aniThing.areaType == AnimatSpace.HallAreaType.SkyBoard)
                {
                    // Sky boards get the same offset-and-return move, but along the up axis and
                    // without the relatObj callback.
                    FadeHallThingAnimate animate4 = thing.GetComponent<FadeHallThingAnimate>();
                    if (animate4 == null)
                    {
                        animate4 = thing.AddComponent<FadeHallThingAnimate>();
                    }
                    Vector3 movePosi = animate4.transform.position;
                    AnimatSpace.AnimateClass excuteType41 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade, 0.01f, true, startTime, ease);
                    animate4.transform.position += animate4.transform.up;
                    AddTweener(animate4, excuteType41);

                    for (int index = 0; index < thing.transform.childCount; index++)
                    {
                        thing.transform.GetChild(index).gameObject.SetActive(false);
                    }


                    TransformAnimate animate5 = thing.GetComponent<TransformAnimate>();
                    if (animate5 == null)
                    {
                        animate5 = thing.AddComponent<TransformAnimate>();
                    }

                    AnimatSpace.AnimateClass excuteType42 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Move, duration, movePosi, startTime, ease);
                    AddTweener(animate5, excuteType42);
                }
                else if (aniThing.areaType == AnimatSpace.HallAreaType.Floor)
                {
                    // Floor tiles have their MeshRenderer disabled now, and RenderAnimate turns it
                    // back on when its timer tween of the given duration completes, so the object
                    // must carry a MeshRenderer.
                    RenderAnimate animate6 = thing.GetComponent<RenderAnimate>();
                    if (animate6 == null)
                    {
                        animate6 = thing.AddComponent<RenderAnimate>();
                    }

                    Vector3 movePosi = animate6.transform.position;
                    AnimatSpace.AnimateClass excuteType61 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade, duration, true, startTime, ease);
                    thing.GetComponent<MeshRenderer>().enabled = false;
                    AddTweener(animate6, excuteType61);
                }

                break;
        }
    }

    /// <summary>
    /// Passes hiding of the hall objects to GrowHallManager.OnHide.
    /// </summary>
    void AllThingHide()
    {
        GrowHallManager.Instance.OnHide();
    }
}
