using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The things of the category selected in the left panel (3DUIRoot/LeftPanel/ShowImage), one item each
/// (UIPrefabs/ImageItem), as the web API lists them: { "data": [ { "id": "2001", "name": "..." } ] }.
/// </summary>
public class ShowImageManage : MonoBehaviour
{
    [Serializable]
    private class ThingData
    {
        public string id = string.Empty;
        public string name = string.Empty;
    }

    [Serializable]
    private class ThingListData
    {
        public List<ThingData> data = new List<ThingData>();
    }

    /// <summary>
    /// Asks for the page of the category's things (named like searchName, when given) and shows them.
    /// </summary>
    public void LoadThingDataAndShowImageItem(int categoryId, int page, string searchName)
    {
        StopAllCoroutines();
        StartCoroutine(LoadThingData(categoryId, page, searchName));
    }

    private IEnumerator LoadThingData(int categoryId, int page, string searchName)
    {
        string url = (LeftPanelFuctionManage.classifyType == ClassifyType.MYDESIGN ? MyGlobal.API_ThingRawListUrl : MyGlobal.API_ThingListUrl)
            + categoryId + "&page=" + page;
        if (!string.IsNullOrEmpty(searchName))
        {
            url += "&name=" + Uri.EscapeDataString(searchName);
        }
        MyWebRequest request = new MyWebRequest(url, MySettings.IsOnlineMode, !MySettings.IsOnlineMode);
        yield return request;

        Transform content = transform.Find("Viewport/Content");
        for (int index = content.childCount - 1; index >= 0; index--)
        {
            DestroyImmediate(content.GetChild(index).gameObject);
        }
        if (!request.isSuccess)
        {
            HBLog.Warning("no things of category " + categoryId);
            yield break;
        }

        foreach (ThingData thing in JsonUtility.FromJson<ThingListData>(request.textData).data)
        {
            GameObject item = Instantiate(Resources.Load<GameObject>("UIPrefabs/ImageItem"));
            item.name = thing.id;
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            item.transform.Find("Name").GetComponent<Text>().text = thing.name;
        }
    }
}
