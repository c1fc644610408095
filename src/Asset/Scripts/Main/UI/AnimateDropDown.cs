/*
 * Binds one Dropdown child to a ThingObject field chosen by dropType: thing type, priority layer
 * or animation type. InitData fills the options and hooks the change listener. ShowDropDown
 * displays the thing's current value, and user changes are written back through OnDropDownEvent.
 * Option indices map directly to GTType and GTAniType, and to GTLayer minus one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimateDropDown : MonoBehaviour
{
    public enum AnimateDropType
    {
        ThingType,
        PriorityType,
        AnimatType,
    }
    Dropdown dropdown;
    /// <summary>
    /// List order defines the stored GTType and GTAniType values: index i is saved as i, so
    /// reordering or inserting entries changes what existing values mean.
    /// </summary>
    List<string> thingList = new List<string>() { "无", "框架", "桁架", "板材", "桌子", "大物件", "小物件" };
    List<string> animateList = new List<string>() { "直接显示", "从下往上", "从上往下", "等比缩放", "竖直缩放", "聚集" };
    ThingObject currentThing;
    
    public AnimateDropType dropType;

    bool isListen = false;

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitData()
    {
        dropdown = transform.Find("Dropdown").GetComponent<Dropdown>();
        dropdown.ClearOptions();

        switch (dropType)
        {
            case AnimateDropType.ThingType:
                for (int i = 0; i < thingList.Count; i++)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData(thingList[i]);
                    dropdown.options.Add(data);
                }
                break;
            case AnimateDropType.PriorityType:
                // Priority options are 1 to 9, at indices 0 to 8.
                for (int i = 1; i < 10; i++)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData(i.ToString());
                    dropdown.options.Add(data);
                }
                break;
            case AnimateDropType.AnimatType:
                for (int i = 0; i < animateList.Count; i++)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData(animateList[i]);
                    dropdown.options.Add(data);
                }
                break;
        }

        dropdown.value = 0;
        dropdown.captionText.text = dropdown.options[dropdown.value].text;

        // Removing listeners first keeps a single handler if InitData is called again.
        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropDownEvent);
    }

    public void ShowDropDown(ThingObject thingObject)
    {
        // isListen is off while the value is set from the thing, so any change event this raises
        // is not written back; dropdown is assigned in InitData, which must have run.
        isListen = false;
        currentThing = thingObject;
        if (currentThing != null)
        {
            switch (dropType)
            {
                case AnimateDropType.ThingType:
                    dropdown.value = thingObject.GTType;
                    break;
                case AnimateDropType.PriorityType:
                    // Layer 1 maps to index 0 and layer 9 to index 8.
                    dropdown.value = thingObject.GTLayer - 1;
                    break;
                case AnimateDropType.AnimatType:
                    dropdown.value = thingObject.GTAniType;
                    break;
            }

            dropdown.captionText.text = dropdown.options[dropdown.value].text;
        }
        isListen = true;
    }

    public void OnDropDownEvent(int value)
    {
        // Nothing is written without a current thing or while ShowDropDown is updating the value.
        if (isListen && currentThing != null)
        {
            HBLog.Info(value);
            switch (dropType)
            {
                case AnimateDropType.ThingType:
                    currentThing.GTType = value;
                    break;
                case AnimateDropType.PriorityType:
                    currentThing.GTLayer = value + 1;
                    break;
                case AnimateDropType.AnimatType:
                    currentThing.GTAniType = value;
                    break;
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
