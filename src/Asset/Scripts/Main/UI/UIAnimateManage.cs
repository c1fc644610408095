/*
 * Drives an animation-settings panel by forwarding to its direct children: InitData initialises
 * every UIToggle and AnimateDropDown child, and ShowAnimatePanle activates the panel and shows the
 * given thing in each of them.
 */
using UnityEngine;

public class UIAnimateManage : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }


    public void InitData()
    {

        for (int index = 0; index < transform.childCount; index++)
        {
            // A child carrying both components is handled only as a UIToggle, and deeper
            // descendants are not visited.
            if (transform.GetChild(index).GetComponent<UIToggle>())
            {
                UIToggle toggle = transform.GetChild(index).GetComponent<UIToggle>();
                toggle.InitData();
            }
            else if (transform.GetChild(index).GetComponent<AnimateDropDown>())
            {
                AnimateDropDown animateDropDown = transform.GetChild(index).GetComponent<AnimateDropDown>();
                animateDropDown.InitData();
            }
        }
    }

    public void ShowAnimatePanle(ThingObject thing)
    {
        gameObject.SetActive(true);
        for (int index = 0; index < transform.childCount; index++)
        {
            if (transform.GetChild(index).GetComponent<UIToggle>())
            {
                UIToggle toggle = transform.GetChild(index).GetComponent<UIToggle>();
                toggle.ShowOpenState(thing);
            }
            else if (transform.GetChild(index).GetComponent<AnimateDropDown>())
            {
                AnimateDropDown animateDropDown = transform.GetChild(index).GetComponent<AnimateDropDown>();
                animateDropDown.ShowDropDown(thing);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
