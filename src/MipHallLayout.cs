using System.Collections.Generic;
using FenvoVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The minimap of a layout hall (on ".../MipArea/MipRoot"): the 2D plan's floor, its regions split into
/// rectangles, drawn as images fitted into the map's area; the large map adds the tables the hall has.
/// </summary>
public class MipHallLayout : MonoBehaviour
{
    // the map's area; clicking it opens the other map
    public RectTransform mipAreaRect;

    [SerializeField] private Color m_FloorColor = new Color(0.85f, 0.85f, 0.85f, 1.0f);
    [SerializeField] private Color m_TableColor = new Color(0.9f, 0.35f, 0.45f, 1.0f);

    public void ShowMipImage(bool small)
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        CloseRegionManager plan = CloseRegionManager.Instance;
        List<Rect> floor = new List<Rect>();
        foreach (CRRegion region in plan.regionList)
        {
            floor.AddRange(plan.SplitRegionToRectangles(region));
        }
        if (floor.Count == 0)
        {
            return;
        }

        // the plan's bounds (mm) fitted into the area
        Rect bounds = floor[0];
        foreach (Rect rect in floor)
        {
            float xMin = Mathf.Min(bounds.xMin, rect.xMin);
            float yMin = Mathf.Min(bounds.yMin, rect.yMin);
            bounds = new Rect(xMin, yMin, Mathf.Max(bounds.xMax, rect.xMax) - xMin, Mathf.Max(bounds.yMax, rect.yMax) - yMin);
        }
        Rect area = mipAreaRect.rect;
        float scale = Mathf.Min(area.width / bounds.width, area.height / bounds.height);
        Vector2 center = bounds.center;

        foreach (Rect rect in floor)
        {
            AddImage("Floor", rect, center, scale, m_FloorColor);
        }
        if (!small)
        {
            // the tables the hall has: as many as its table groups hold, from the list the loader placed them from
            WeddingAreaCase wc = FindObjectOfType<WeddingAreaCase>();
            int count = wc.GetTableGroup(true).ChildThings.Count + wc.GetTableGroup(false).ChildThings.Count;
            List<CRThing> tables = plan.tableList;
            if (tables.Count == 0 || (count > tables.Count && plan.tableMaxList.Count > tables.Count))
            {
                tables = plan.tableMaxList;
            }
            foreach (CRThing table in tables.GetRange(0, Mathf.Min(count, tables.Count)))
            {
                Vector2 size = new Vector2(table.size, table.size);
                AddImage("Table" + table.number, new Rect(table.position - size * 0.5f, size), center, scale, m_TableColor);
            }
        }
    }

    private void AddImage(string name, Rect rect, Vector2 center, float scale, Color color)
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image));
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.SetParent(transform, false);
        rt.sizeDelta = rect.size * scale;
        rt.anchoredPosition = (rect.center - center) * scale;
        go.GetComponent<Image>().color = color;
    }
}
