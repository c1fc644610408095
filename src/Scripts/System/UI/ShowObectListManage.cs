using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of the scene's objects (3DUIRoot/RightPanel/ViewPort/TopPanel): the environment (the hall), then under
/// the platform node one item a thing of the case, each after its parent thing's item and indented under it.
/// </summary>
public class ShowObectListManage : MonoBehaviour
{
    private class ListItem
    {
        public ThingObject thing;
        public GameObject item;
        public int depth;
    }

    private const float m_IndentWidth = 20f;
    private static Transform m_EnvironNode;
    private static Transform m_PaltformNode;
    private static List<ListItem> m_ItemList = new List<ListItem>();
    private static GameObject m_SelectItem;

    public void InitData()
    {
        m_EnvironNode = transform.Find("ObjectList/Viewport/Content/EnvironNode");
        m_PaltformNode = transform.Find("ObjectList/Viewport/Content/PaltformNode");
    }

    /// <summary>
    /// Adds the thing's item, linked to the thing (its SceneObjectRecordUIItem). isUnderParent: placed under its
    /// parent thing's item when that has one; isSelectItem: the item becomes the list's highlighted one.
    /// </summary>
    public static void CreateUIItemDependentThingObject(ThingObject thingObject, bool isUnderParent, bool isSelectItem)
    {
        int index = m_ItemList.Count;
        int depth = 0;
        int parentIndex = isUnderParent ? m_ItemList.FindIndex(i => i.thing == thingObject.ParentThing) : -1;
        if (parentIndex >= 0)
        {
            depth = m_ItemList[parentIndex].depth + 1;
            index = parentIndex + 1;
            while (index < m_ItemList.Count && m_ItemList[index].depth >= depth)
            {
                index++;
            }
        }

        GameObject itemObj = Instantiate(Resources.Load<GameObject>("UIPrefabs/ObjectListItem"));
        itemObj.name = thingObject.Name;
        itemObj.transform.SetParent(m_PaltformNode);
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.SetSiblingIndex(index);
        RectTransform nameRect = itemObj.transform.Find("Name").GetComponent<RectTransform>();
        nameRect.anchoredPosition = new Vector2(depth * m_IndentWidth, nameRect.anchoredPosition.y);
        nameRect.GetComponent<Text>().text = thingObject.Name;
        m_ItemList.Insert(index, new ListItem { thing = thingObject, item = itemObj, depth = depth });

        ObjectListItem listItem = itemObj.GetComponent<ObjectListItem>();
        listItem.SetThingObject(thingObject);
        SceneObjectRecordUIItem record = thingObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (record == null)
        {
            record = thingObject.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
        }
        record.objectListItem = listItem;

        if (isSelectItem)
        {
            if (m_SelectItem)
            {
                m_SelectItem.transform.Find("HighLight").gameObject.SetActive(false);
            }
            m_SelectItem = itemObj;
            m_SelectItem.transform.Find("HighLight").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The environment's row: the hall's name, and whether its ceiling is shown.
    /// </summary>
    public static void SetEnvironProperty()
    {
        m_EnvironNode.Find("HallName").GetComponent<Text>().text = WeddingManager.Instance.CaseItem.hallItem.name;
        m_EnvironNode.Find("RoofToggle").GetComponent<Toggle>().isOn = GameObject.FindGameObjectsWithTag(MyGlobal.hallTopTag).Length > 0;
    }

    public static void DestroyALLThingUIOfPaltformNode()
    {
        foreach (ListItem listItem in m_ItemList)
        {
            DestroyImmediate(listItem.item);
        }
        m_ItemList.Clear();
        m_SelectItem = null;
    }

    /// <summary>
    /// Adds the items of the main and the guest tables (the table areas, the first and its clones), so that the
    /// tables' things come under them.
    /// </summary>
    public static void CreateMainAndGusetTableCloneNode()
    {
        WeddingAreaCase caseArea = WeddingManager.Instance.CaseArea;
        foreach (WeddingAreaTableGroup tableGroup in new[] { caseArea.GetTableGroup(true), caseArea.GetTableGroup(false) })
        {
            foreach (ThingObject table in tableGroup.ChildThings)
            {
                if (table.IsArea)
                {
                    CreateUIItemDependentThingObject(table, false, false);
                }
            }
        }
    }
}
