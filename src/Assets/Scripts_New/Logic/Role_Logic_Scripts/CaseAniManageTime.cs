/*
 * Schedules the entrance animation of a scene's stage, tables and truss lights. InitAnimatTime
 * gives every object a start time, a duration, an ease and a starting pose, and OnAniPlay later
 * plays them and raises OnPlayEnd. Each area is processed category by category, with each list
 * sorted by Layer. A running start time passed by ref carries from one category to the next, so
 * later groups begin after earlier ones. SetAnimateByType attaches FadeAnimate or TransformAnimate
 * components, moves or scales the object to where it starts, and hands the tween description to
 * AddTweener. InitAnimatTime must run before OnAniPlay, because it sets the delay that OnAniPlay
 * uses.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CaseAniManageTime : ManageAnimate
{
    /// <summary>
    /// Reset to 0 by InitAnimatTime and passed in as the stage start, so the first stage items
    /// start at time 0.
    /// </summary>
    private float totalTime = 0;
    /// <summary>
    /// Taken from Duration() right after the stage items are scheduled and before any table is
    /// added. OnAniPlay then clamps it to get the delay before OnPlayEnd.
    /// </summary>
    private float stageAnimateTime;

    /// <summary>
    /// Base tween length in seconds, scaled by every category. With the default 0.5, stage trusses
    /// get 1.0 and stage plates and small props 0.25. Main-table bases get 0.125 and other
    /// main-table items 0.25. Side-table bases get 0.25, other side-table items 0.5, and truss
    /// lights 0.5.
    /// </summary>
    public float durationTime = 0.5f;
    /// <summary>
    /// The stage eases: stageEase serves stage bases and desks, trussEase stage trusses, plateEase
    /// stage plates, smallEase stage small props and propEase stage props.
    /// </summary>
    public Ease stageEase = Ease.OutCirc;
    public Ease trussEase = Ease.OutExpo;
    public Ease plateEase = Ease.OutQuart;

    public Ease smallEase = Ease.InOutExpo;
    public Ease propEase = Ease.OutBack;

    /// <summary>
    /// tableEase covers table bases, trusses, plates and desks, and also the truss lights;
    /// tableSmEase covers table small props and tableProEase table props.
    /// </summary>
    public Ease tableEase = Ease.OutSine;
    public Ease tableSmEase = Ease.OutBack;
    public Ease tableProEase = Ease.OutBack;
    /// <summary>
    /// Passed as isFixedTime only for table bases. It chooses evenly spaced rather than random
    /// start times for the children of container items in the same layer.
    /// </summary>
    public bool isFixed = true;

    /// <summary>
    /// Raised once per OnAniPlay call, after the clamped stageAnimateTime delay, if any handler is
    /// subscribed.
    /// </summary>
    public event Action OnPlayEnd;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs the base playback, then uses MonoBehaviour.Invoke to call OnStageAnimateEnd after
    /// stageAnimateTime seconds, clamped to 2..8: 1.2 becomes 2, 12 becomes 8 and 5 stays 5.
    /// Calling again before the delay ends schedules a second call.
    /// </summary>
    public override void OnAniPlay()
    {
        base.OnAniPlay();
        stageAnimateTime = Mathf.Min(8, Mathf.Max(2, stageAnimateTime));
        Invoke(nameof(OnStageAnimateEnd), stageAnimateTime);
    }

    void OnStageAnimateEnd()
    {
        if (OnPlayEnd != null)
            OnPlayEnd();
    }

    /// <summary>
    /// Rebuilds the whole schedule in order: Clear() first, then the stage, main tables, side
    /// tables and finally the truss lights. Each step starts from times produced by the step
    /// before.
    /// </summary>
    public void InitAnimatTime()
    {
        Clear();
        totalTime = 0;
        // Asking for the SmallProp checkpoint returns the start time left after the stage small
        // props, which is also when the stage props begin. Adding 30% of durationTime (0.15 s at
        // the default 0.5) gives topTime, so the first main table starts shortly after the stage
        // props start rather than after they finish.
        float topTime = InitStageAnimate(totalTime, durationTime, GrowThingType.SmallProp) + durationTime * 0.3f;
        stageAnimateTime = Duration();
        float multiTime = 0;
        // GetTableList(true) supplies the tables chained after the stage; GetTableList(false)
        // further down supplies the side tables.
        var tables = GrowThingManager.Instance.GetTableList(true);
        if (tables != null && tables.Count > 0)
        {
            for (int i = 0; i < tables.Count; i++)
            {
                // InitTalbeAnimate is called with the default None type, so it returns the start
                // time it was given, not the end of that table's animation. Tables are therefore
                // staggered by their starts: with topTime T and durationTime 0.5, they start at T,
                // T+0.1, T+0.2 and so on, overlapping one another.
                if (i == 0)
                {
                    multiTime = topTime;
                    multiTime = InitTalbeAnimate(tables[i], multiTime, durationTime * 0.5f);
                }
                else
                {
                    multiTime += durationTime * 0.2f;
                    multiTime = InitTalbeAnimate(tables[i], multiTime, durationTime * 0.5f);
                }
            }
        }

        float sideTime = 0;
        var sideTables = GrowThingManager.Instance.GetTableList(false);
        if (sideTables != null && sideTables.Count > 0)
        {
            for (int i = 0; i < sideTables.Count; i++)
            {
                // Side tables continue the same stagger (0.1 s at the default) after the last main
                // table's start. With no main tables, multiTime is still 0 here, so the first side
                // table starts at 0.1.
                multiTime += durationTime * 0.2f;
                multiTime = InitTalbeAnimate(sideTables[i], multiTime, durationTime);
                // sideTime keeps the first side table's start time; it stays 0 when there are no
                // side tables.
                if (i == 0)
                {
                    sideTime = multiTime;
                }
            }
        }


        //二楼灯带动画
        var trussArea = GrowThingManager.Instance.GetThingArea(WeddingAreaType.TrussLight);
        // The truss lights all start together at sideTime with the full durationTime, so they
        // begin as the first side table begins.
        var lightThings = trussArea.GetGrowThingList(GrowThingType.Truss);

        // For MoveUp items, (0,-6,0) makes them rise 6 units into place. sideTime is advanced by
        // durationTime but is not read afterwards.
        SetSameTimeAnimate(lightThings, new Vector3(0, -6, 0), durationTime, ref sideTime, tableEase);
    }

    /// <summary>
    /// Schedules one table area in the order Base, Truss, Plate, Desk, Prop, SmallProp, with each
    /// SetListAnimate call continuing from the startTime the previous one left. It returns the
    /// checkpoint after the requested category, or, for None (the default), the startTime
    /// originally passed in. A null area schedules nothing and returns startTime.
    /// </summary>
    float InitTalbeAnimate(GrowThingArea mainTableArea, float startTime, float duration, GrowThingType thingType = GrowThingType.None)
    {
        if (mainTableArea == null)
            return startTime;

        float baseTime = 0, trussTime = 0, plateTime = 0, deskTime = 0;
        float smallTime = 0, propTime = 0, allTime = startTime;
        var mainBases = mainTableArea.GetGrowThingList(GrowThingType.Base);
        SortThing(mainBases);
        float mainSameTime = 0;
        // Bases run at half the table duration and take the isFixed spacing; the other categories
        // leave isFixedTime false.
        SetListAnimate(mainBases, new Vector3(0, -5, 0), duration * 0.5f, ref startTime, ref mainSameTime, tableEase, isFixed);
        baseTime = startTime;

        var mainTruss = mainTableArea.GetGrowThingList(GrowThingType.Truss);
        SortThing(mainTruss);
        SetListAnimate(mainTruss, new Vector3(0, -5, 0), duration, ref startTime, ref mainSameTime, tableEase);
        trussTime = startTime;

        var mainPlate = mainTableArea.GetGrowThingList(GrowThingType.Plate);
        SortThing(mainPlate);
        SetListAnimate(mainPlate, new Vector3(0, -5, 0), duration, ref startTime, ref mainSameTime, tableEase);
        plateTime = startTime;

        var mainDesk = mainTableArea.GetGrowThingList(GrowThingType.Desk);
        SortThing(mainDesk);
        SetListAnimate(mainDesk, new Vector3(0, -5, 0), duration, ref startTime, ref mainSameTime, tableEase);
        deskTime = startTime;

        var mainProp = mainTableArea.GetGrowThingList(GrowThingType.Prop);
        SortThing(mainProp);
        // Props rise from 4 units below and small props from 1 unit below, each with its own ease.
        SetListAnimate(mainProp, new Vector3(0, -4, 0), duration, ref startTime, ref mainSameTime, tableProEase);
        propTime = startTime;

        var mainSmallProp = mainTableArea.GetGrowThingList(GrowThingType.SmallProp);
        SortThing(mainSmallProp);
        SetListAnimate(mainSmallProp, new Vector3(0, -1, 0), duration, ref startTime, ref mainSameTime, tableSmEase);
        smallTime = startTime;

        switch (thingType)
        {
            case GrowThingType.Base:
                return baseTime;
            case GrowThingType.Truss:
                return trussTime;
            case GrowThingType.Plate:
                return plateTime;
            case GrowThingType.Desk:
                return deskTime;
            case GrowThingType.Prop:
                return propTime;
            case GrowThingType.SmallProp:
                return smallTime;
            default:
                return allTime;
        }
    }

    /// <summary>
    /// 初始化分类动画时间
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="duration"></param>
    float InitStageAnimate(float startTime, float duration, GrowThingType thingType = GrowThingType.None)
    {
        // Schedules the stage area in the order Base, Truss, Plate, Desk, SmallProp, Prop (small
        // props before props, unlike the tables) and returns a checkpoint the same way
        // InitTalbeAnimate does. A missing stage area schedules nothing and returns startTime, so
        // the tables then start at 0.3 × durationTime.
        var stageArea = GrowThingManager.Instance.GetThingArea(WeddingAreaType.Stage);
        if (stageArea == null)
            return startTime;
        float baseTime = 0, trussTime = 0, plateTime = 0, smallTime = 0;
        float deskTime = 0, propTime = 0, allTime = startTime;
        var baseThings = stageArea.GetGrowThingList(GrowThingType.Base);
        SortThing(baseThings);
        float sameTime = 0;
        // Stage bases start only 0.8 units low for MoveUp, a much shorter rise than the 5 units
        // used for trusses and desks.
        SetListAnimate(baseThings, new Vector3(0, -0.8f, 0), duration, ref startTime, ref sameTime, stageEase);
        baseTime = startTime;

        var allTruss = stageArea.GetGrowThingList(GrowThingType.Truss);
        SortThing(allTruss);
        // Trusses take twice the base duration: 1.0 s at the default.
        var trussDuration = duration * 2;
        SetListAnimate(allTruss, new Vector3(0, -5, 0), trussDuration, ref startTime, ref sameTime, trussEase);
        trussTime = startTime;

        var allPlates = stageArea.GetGrowThingList(GrowThingType.Plate);
        SortThing(allPlates);
        var allDur = duration * 0.5f;
        // Plates take half the duration and always use the evenly spaced container timing.
        SetListAnimate(allPlates, new Vector3(0, -3, 0), allDur, ref startTime, ref sameTime, plateEase, true);
        plateTime = startTime;

        var allDesk = stageArea.GetGrowThingList(GrowThingType.Desk);
        SortThing(allDesk);
        SetListAnimate(allDesk, new Vector3(0, -5, 0), duration, ref startTime, ref sameTime, stageEase);
        deskTime = startTime;

        var allSmProp = stageArea.GetGrowThingList(GrowThingType.SmallProp);
        SortThing(allSmProp);
        SetListAnimate(allSmProp, new Vector3(0, -0.6f, 0), duration * 0.5f, ref startTime, ref sameTime, smallEase);
        smallTime = startTime;

        var allProp = stageArea.GetGrowThingList(GrowThingType.Prop);
        SortThing(allProp);
        SetListAnimate(allProp, new Vector3(0, -1, 0), duration, ref startTime, ref sameTime, propEase);
        propTime = startTime;

        switch (thingType)
        {
            case GrowThingType.Base:
                return baseTime;
            case GrowThingType.Truss:
                return trussTime;
            case GrowThingType.Plate:
                return plateTime;
            case GrowThingType.Desk:
                return deskTime;
            case GrowThingType.Prop:
                return propTime;
            case GrowThingType.SmallProp:
                return smallTime;
            default:
                return allTime;
        }
    }

    /// <summary>
    /// Gives every item, and every child of a container item, the same startTime, then advances
    /// startTime once by duration. Only MoveUp receives downPos; the other types get Vector3.zero,
    /// which for Zoom means they grow from zero scale. A container whose BaseObject is missing is
    /// skipped along with its children.
    /// </summary>
    void SetSameTimeAnimate(List<GrowThing> things, Vector3 downPos, float duration, ref float startTime, Ease ease)
    {
        for (int i = 0; i < things.Count; i++)
        {
            // A single object means the item is animated through BaseObject; otherwise each entry
            // in ObjectList is animated separately.
            if (things[i].ObjectList.Count == 1)
            {
                if (things[i].AnimateType == GrowAniType.MoveDown)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.MoveUp)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, downPos, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.Zoom)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }
                else
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }
            }
            else
            {
                // BaseObject is switched on first, because children under an inactive parent stay
                // hidden in Unity.
                if (things[i].BaseObject)
                {
                    things[i].BaseObject.SetActive(true);

                    for (int k = 0; k < things[i].ObjectList.Count; k++)
                    {
                        var child = things[i].ObjectList[k].transform;
                        if (things[i].AnimateType == GrowAniType.MoveDown)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }
                        else if (things[i].AnimateType == GrowAniType.MoveUp)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, downPos, duration, startTime, ease);
                        }
                        else if (things[i].AnimateType == GrowAniType.Zoom)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }
                        else
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }
                    }
                }
            }
        }

        startTime += duration;
    }

    /// <summary>
    /// 按规则初始化动画时间
    /// </summary>
    /// <param name="things"></param>
    /// <param name="startTime"></param>
    void SetListAnimate(List<GrowThing> things, Vector3 downPos, float duration, ref float startTime,
        ref float sameOff, Ease ease, bool isFixedTime = false)
    {
        // Schedules one category. startTime is the time for the next object and moves forward as
        // objects are placed, while sameOff is the start of the current layer, so items in one
        // layer spread out from a shared base; both return to the caller by ref. sameOff is set
        // before the null check, so a null list leaves startTime unchanged and sameOff equal to
        // it. currLayer starts at -1, so the first item normally opens a new layer.
        sameOff = startTime;
        int currLayer = -1;
        if (things == null)
            return;

        for (int i = 0; i < things.Count; i++)
        {
            if (things[i].ObjectList.Count == 1) //单一物体
            {
                if (things[i].AnimateType == GrowAniType.MoveDown)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.MoveUp)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, downPos, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.Zoom)
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }
                else
                {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, Vector3.zero, duration, startTime, ease);
                }

                // Times are updated after the object is scheduled, so they apply to the next
                // object. A new layer moves the layer base half a duration past the previous base;
                // an item in the same layer starts at the base plus a random 0..duration/2.
                // Example with start S, duration 1 and layers 0,0,1: the first item runs at S, the
                // second at S+0.5, the third at S+0.5+r, and startTime ends at S+1.0.
                if (things[i].Layer != currLayer)
                {
                    startTime = sameOff;
                    currLayer = things[i].Layer;
                    startTime += duration * 0.5f;
                    sameOff = startTime;
                }
                else
                {
                    startTime = sameOff;
                    float randOff = UnityEngine.Random.Range(0f, duration * 0.5f);
                    startTime += randOff;
                }
            }
            else //容器物体
            {
                if (things[i].BaseObject)
                {
                    things[i].BaseObject.SetActive(true);

                    for (int k = 0; k < things[i].ObjectList.Count; k++)
                    {
                        var child = things[i].ObjectList[k].transform;
                        // Drawn for every child but used only when a child opens a new layer,
                        // where it replaces the fixed half-duration step used for single objects.
                        var fixedTime = UnityEngine.Random.Range(0, duration);
                        if (things[i].AnimateType == GrowAniType.MoveDown)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }
                        else if (things[i].AnimateType == GrowAniType.MoveUp)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, downPos, duration, startTime, ease);
                        }
                        else if (things[i].AnimateType == GrowAniType.Zoom)
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }
                        else
                        {
                            SetAnimateByType(things[i].AnimateType, child.gameObject, Vector3.zero, duration, startTime, ease);
                        }


                        // Only the first child of an item whose layer differs from currLayer opens
                        // a layer. Other children are placed from sameOff, either at random up to
                        // twice the duration or, with isFixedTime, at duration / count × k + 0.02.
                        // Because each offset is applied after scheduling, with duration 0.5, four
                        // children and new base B: child 0 runs at the incoming startTime,
                        // children 1 to 3 at B, B+0.145 and B+0.27, and startTime leaves at
                        // B+0.395.
                        if (things[i].Layer != currLayer)
                        {
                            startTime = sameOff;
                            currLayer = things[i].Layer;
                            startTime += fixedTime;
                            sameOff = startTime;
                        }
                        else
                        {
                            startTime = sameOff;

                            if (!isFixedTime)
                            {
                                startTime += UnityEngine.Random.Range(0, duration * 2f);
                            }
                            else
                            {
                                startTime += (duration) / things[i].ObjectList.Count * k + 0.02f;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prepares one object for its entrance. Each case reads the end state (position or scale),
    /// records it in an AnimateClass, and only then changes the transform to the start state before
    /// calling AddTweener. Reading first matters, since Vector3 is copied and building the class
    /// after moving would make the offset pose the target. A null object is ignored, and types not
    /// listed only switch the object on.
    /// </summary>
    void SetAnimateByType(GrowAniType aniType, GameObject thing, Vector3 offValue, float duration, float startTime, Ease ease)
    {
        if (thing == null)
            return;

        thing.SetActive(true);
        switch (aniType)
        {
            // None: children are hidden now. The Fade entry given to the FadeAnimate component
            // shows them again on completion, with the bool it stores; FadeAnimate leaves children
            // named with _view as they are.
            case GrowAniType.None:
                var allFade = thing.GetComponent<FadeAnimate>();
                if (allFade == null) allFade = thing.AddComponent<FadeAnimate>();
                AnimatSpace.AnimateClass animateClass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade, duration, true, startTime, ease);
                AddTweener(allFade, animateClass);
                for (int k = 0; k < thing.transform.childCount; k++)
                {
                    thing.transform.GetChild(k).gameObject.SetActive(false);
                }
                break;
            // MoveUp: the target is the current world position. The object is then shifted by
            // offValue, so (0,-5,0) puts it 5 units lower, and the Move tween brings it back up.
            case GrowAniType.MoveUp:
                TransformAnimate tranAni = thing.GetComponent<TransformAnimate>();
                if (tranAni == null) tranAni = thing.AddComponent<TransformAnimate>();
                AnimatSpace.AnimateClass tempAniClass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Move
                    , duration, tranAni.transform.position, startTime, ease);
                tranAni.transform.position += offValue;
                tranAni.gameObject.SetActive(true);
                AddTweener(tranAni, tempAniClass);
                break;
            // MoveDown ignores offValue. The object is raised 0.5 along its own up axis and its
            // children are hidden, then brought back by a Fade lasting 30% of duration. A Move
            // starting 0.01 s later returns the object to the saved position.
            case GrowAniType.MoveDown:
                var fade = thing.GetComponent<FadeAnimate>();
                if (fade == null) fade = thing.AddComponent<FadeAnimate>();
                var oriMove = fade.transform.position;
                fade.transform.position += fade.transform.up * 0.5f;
                AnimatSpace.AnimateClass animateClass1 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade
                    , duration * 0.3f, true, startTime, ease);
                AddTweener(fade, animateClass1);
                for (int k = 0; k < thing.transform.childCount; k++)
                {
                    thing.transform.GetChild(k).gameObject.SetActive(false);
                }

                var moveTrans = thing.GetComponent<TransformAnimate>();
                if (moveTrans == null) moveTrans = thing.AddComponent<TransformAnimate>();
                AnimatSpace.AnimateClass moveclass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Move
                    , duration, oriMove, startTime + 0.01f, ease);
                AddTweener(moveTrans, moveclass);
                break;
            // Zoom: the current local scale is the target and offValue is the start scale; callers
            // pass Vector3.zero, so the object grows from nothing.
            case GrowAniType.Zoom:
                TransformAnimate tranAni1 = thing.GetComponent<TransformAnimate>();
                if (tranAni1 == null) tranAni1 = thing.AddComponent<TransformAnimate>();
                AnimatSpace.AnimateClass tranAniClass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Scale
                    , duration, tranAni1.transform.localScale, startTime + 0.01f, ease);
                tranAni1.transform.localScale = offValue;
                AddTweener(tranAni1, tranAniClass);
                break;
            // ZoomY flattens only the Y scale to 0 and restores it, ignoring offValue.
            case GrowAniType.ZoomY:
                TransformAnimate tranAni2 = thing.GetComponent<TransformAnimate>();
                if (tranAni2 == null) tranAni2 = thing.AddComponent<TransformAnimate>();
                AnimatSpace.AnimateClass tranAniClass1 = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Scale
                    , duration, tranAni2.transform.localScale, startTime, ease);
                tranAni2.transform.localScale = new Vector3(tranAni2.transform.localScale.x, 0, tranAni2.transform.localScale.z);
                AddTweener(tranAni2, tranAniClass1);
                break;
            // Collect works like MoveDown but offsets 0.5 along the forward axis and shows the
            // children after 10% of duration.
            case GrowAniType.Collect:
                var collFade = thing.GetComponent<FadeAnimate>();
                if (collFade == null) collFade = thing.AddComponent<FadeAnimate>();
                var oriColl = collFade.transform.position;
                collFade.transform.position += collFade.transform.forward * 0.5f;
                AnimatSpace.AnimateClass collClass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Fade
                    , duration * 0.1f, true, startTime, ease);
                AddTweener(collFade, collClass);
                for (int k = 0; k < thing.transform.childCount; k++)
                {
                    thing.transform.GetChild(k).gameObject.SetActive(false);
                }

                var moveCollTrans = thing.GetComponent<TransformAnimate>();
                if (moveCollTrans == null) moveCollTrans = thing.AddComponent<TransformAnimate>();
                AnimatSpace.AnimateClass moveCollClass = new AnimatSpace.AnimateClass(AnimatSpace.AnimatExcuteType.Move
                    , duration, oriColl, startTime + 0.01f, ease);
                AddTweener(moveCollTrans, moveCollClass);
                break;
        }
    }

    /// <summary>
    /// Bubble sort in place by ascending Layer. It swaps only when a layer is strictly greater, so
    /// items sharing a layer keep their list order. This matters because SetListAnimate opens a new
    /// layer whenever Layer changes between neighbours.
    /// </summary>
    void SortThing(List<GrowThing> things)
    {
        if (things == null)
            return;

        for (int j = 0; j < things.Count - 1; j++)
        {
            for (int i = 0; i < things.Count - 1 - j; i++)
            {
                if (things[i].Layer > things[i + 1].Layer)
                {
                    var temp = things[i + 1];
                    things[i + 1] = things[i];
                    things[i] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Deactivates the BaseObject of every item in the six categories of the stage and of both
    /// table lists; the truss-light area is not touched.
    /// </summary>
    void AllThingHide()
    {
        var stageArea = GrowThingManager.Instance.GetThingArea(WeddingAreaType.Stage);
        if (stageArea != null)
        {
            HideAreaThing(stageArea);
        }
        var tables = GrowThingManager.Instance.GetTableList(true);
        if (tables != null && tables.Count > 0)
        {
            for (int i = 0; i < tables.Count; i++)
            {
                HideAreaThing(tables[i]);
            }
        }
        var sideTables = GrowThingManager.Instance.GetTableList(false);
        if (sideTables != null && sideTables.Count > 0)
        {
            for (int i = 0; i < sideTables.Count; i++)
            {
                HideAreaThing(sideTables[i]);
            }
        }
    }

    /// <summary>
    /// Items without a BaseObject are skipped.
    /// </summary>
    void HideAreaThing(GrowThingArea thingArea)
    {
        var allBases = thingArea.GetGrowThingList(GrowThingType.Base);
        for (int i = 0; i < allBases.Count; i++)
        {
            if (allBases[i].BaseObject)
                allBases[i].BaseObject.SetActive(false);
        }
        var allTrusses = thingArea.GetGrowThingList(GrowThingType.Truss);
        for (int i = 0; i < allTrusses.Count; i++)
        {
            if (allTrusses[i].BaseObject)
                allTrusses[i].BaseObject.SetActive(false);
        }
        var allPlates = thingArea.GetGrowThingList(GrowThingType.Plate);
        for (int i = 0; i < allPlates.Count; i++)
        {
            if (allPlates[i].BaseObject)
                allPlates[i].BaseObject.SetActive(false);
        }
        var allDesks = thingArea.GetGrowThingList(GrowThingType.Desk);
        for (int i = 0; i < allDesks.Count; i++)
        {
            if (allDesks[i].BaseObject)
                allDesks[i].BaseObject.SetActive(false);
        }
        var allSmProps = thingArea.GetGrowThingList(GrowThingType.SmallProp);
        for (int i = 0; i < allSmProps.Count; i++)
        {
            if (allSmProps[i].BaseObject)
                allSmProps[i].BaseObject.SetActive(false);
        }
        var allProps = thingArea.GetGrowThingList(GrowThingType.Prop);
        for (int i = 0; i < allProps.Count; i++)
        {
            if (allProps[i].BaseObject)
                allProps[i].BaseObject.SetActive(false);
        }
    }
}
