using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One category of the category menu (UIPrefabs/OneMenuItem).
/// </summary>
public class OneMenuItem : MonoBehaviour
{
    public ThingCategoryItem thingCategoryItem;

    public void SetText(string text)
    {
        transform.Find("Text").GetComponent<Text>().text = text;
    }

    public void ShowHightLight()
    {
        transform.Find("HightLight").gameObject.SetActive(true);
    }
}
