using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The hall style table: for each kind of hall part its styles and their prefabs, read from the table that
/// ships under Resources (HallStyle/StyleTable.xml).
/// </summary>
public class UtilityStruct
{
    const string StyleTablePath = "HallStyle/StyleTable";

    private static UtilityStruct m_Instance;

    Dictionary<HallElementType, StyleHallTyple> m_HallTyples = new Dictionary<HallElementType, StyleHallTyple>();
    string m_AssetRoot = string.Empty;
    string m_ResRoot = string.Empty;

    public static UtilityStruct Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new UtilityStruct();
            }
            return m_Instance;
        }
    }

    // Where the house-thing bundles hold the style prefabs (ThingManager.LoadHouseThingFromAsset).
    public string AssetRoot
    {
        get { return m_AssetRoot; }
    }

    // The Resources folder of the style prefabs, ending with "/".
    public string ResRoot
    {
        get { return m_ResRoot; }
    }

    /// <summary>
    /// Reads the style table: the root's resRoot and assetRoot, then one Element a part type, one Style a style,
    /// its attributes named as the StylePrefab fields.
    /// </summary>
    public IEnumerator LoadStyleData()
    {
        TextAsset table = Resources.Load<TextAsset>(StyleTablePath);
        if (table == null)
        {
            Debug.LogError("hall style table missing: " + StyleTablePath);
            yield break;
        }
        m_HallTyples.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(table.text);
        XmlElement root = doc.DocumentElement;
        m_ResRoot = root.GetAttribute("resRoot");
        m_AssetRoot = root.GetAttribute("assetRoot");
        foreach (XmlElement element in root.GetElementsByTagName("Element"))
        {
            StyleHallTyple hallTyple = new StyleHallTyple();
            foreach (XmlElement item in element.GetElementsByTagName("Style"))
            {
                StylePrefab style = new StylePrefab();
                style.styleName = item.GetAttribute("name");
                style.template1Path = item.GetAttribute("template1Path");
                style.template2Path = item.GetAttribute("template2Path");
                style.pillarTemp1Path = item.GetAttribute("pillarTemp1Path");
                style.pillarTemp2Path = item.GetAttribute("pillarTemp2Path");
                style.fillTempPath = item.GetAttribute("fillTempPath");
                if (item.HasAttribute("sortTyple"))
                {
                    style.sortTyple = (SortTyple)Enum.Parse(typeof(SortTyple), item.GetAttribute("sortTyple"));
                }
                hallTyple.multiStyles.Add(style);
            }
            m_HallTyples[(HallElementType)Enum.Parse(typeof(HallElementType), element.GetAttribute("type"))] = hallTyple;
        }
        yield break;
    }

    /// <summary>
    /// The styles of a part type; null before the table is read or when it has none.
    /// </summary>
    public StyleHallTyple GetHallTyple(HallElementType type)
    {
        StyleHallTyple hallTyple;
        m_HallTyples.TryGetValue(type, out hallTyple);
        return hallTyple;
    }
}
