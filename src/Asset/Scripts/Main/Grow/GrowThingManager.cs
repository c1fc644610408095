using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The things of the wedding case that take part in the grow animation, kept by wedding area: one area for each area type,
/// and for the main and guest tables one area for each table.
/// </summary>
public class GrowThingManager
{
    /// <summary>
    /// Made on first use; ClearAll empties it rather than making a new one.
    /// </summary>
    static GrowThingManager m_Instance;

    public static GrowThingManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GrowThingManager();
            }
            return m_Instance;
        }
    }

    private List<GrowThingArea> m_AreaList = new List<GrowThingArea>();
    private GrowThingArea m_CurrentArea;
    private List<GameObject> m_HiddenNodes = new List<GameObject>();

    //the case things grow after loading (PlayerPrefs "diyCaseGrow")
    public bool EnableGrow { get; set; }

    public bool HasGrowThing
    {
        // Areas that GetThingArea made empty do not count.
        get { return m_AreaList.Exists(area => area.GetGrowThingCount() > 0); }
    }

    public void ClearAll()
    {
        m_AreaList.Clear();
        m_CurrentArea = null;
        m_HiddenNodes.Clear();
    }

    //the table areas, one for each table: the main tables or the guest tables
    public List<GrowThingArea> GetTableList(bool isMainTable)
    {
        WeddingAreaType areaType = isMainTable ? WeddingAreaType.MainTable : WeddingAreaType.GuestTable;
        // Tables with no grow thing are left out.
        return m_AreaList.FindAll(area => area.AreaType == areaType && area.GetGrowThingCount() > 0);
    }

    //hides the things of the areas that do not grow (all of them with IsAllThings; lights only with IsShowLightFunc), until ShowAllArea
    public void HideAllArea(bool IsAllThings, bool IsShowLightFunc)
    {
        foreach (GrowThingArea area in m_AreaList)
        {
            if (!area.AreaObject)
            {
                continue;
            }
            foreach (Transform node in area.AreaObject.transform)
            {
                // Inactive children count too, so a node whose light is switched off still counts
                // as a light.
                bool isLight = node.GetComponentInChildren<Light>(true) != null;
                // Only nodes active now are hidden and listed, so ShowAllArea brings back these
                // and never a node that was hidden before.
                if (node.gameObject.activeSelf && (IsAllThings || !area.IsGrowObject(node)) && (IsShowLightFunc || !isLight))
                {
                    node.gameObject.SetActive(false);
                    m_HiddenNodes.Add(node.gameObject);
                }
            }
        }
    }

    //shows again what HideAllArea hid (the lights only with IsShowLightFunc)
    public void ShowAllArea(bool IsAllThings, bool IsShowLightFunc)
    {
        // Loops over a copy, since nodes are removed while looping. A node destroyed since, or a
        // light kept hidden, stays listed for a later call or ClearAll.
        foreach (GameObject node in m_HiddenNodes.ToArray())
        {
            if (node && (IsShowLightFunc || node.GetComponentInChildren<Light>(true) == null))
            {
                node.SetActive(true);
                m_HiddenNodes.Remove(node);
            }
        }
    }

    //the area that AddGrowThing fills from now on
    public void SetWeddingArea(WeddingAreaType areaType, GameObject areaObject)
    {
        bool isTable = areaType == WeddingAreaType.MainTable || areaType == WeddingAreaType.GuestTable;
        // Table areas match by object too, giving one area for each table. Any other type has a
        // single area, whose object becomes the latest one passed.
        m_CurrentArea = m_AreaList.Find(area => area.AreaType == areaType && (!isTable || area.AreaObject == areaObject));
        if (m_CurrentArea == null)
        {
            m_CurrentArea = new GrowThingArea(areaType, areaObject);
            m_AreaList.Add(m_CurrentArea);
        }
        m_CurrentArea.AreaObject = areaObject;
    }

    //bUnique: an object already in the area is not added again
    public void AddGrowThing(GameObject go, GrowThingType thingType, bool isGroup, int layer, GrowAniType aniType, bool bUnique)
    {
        // Until SetWeddingArea is called, things are dropped with a warning.
        if (m_CurrentArea == null)
        {
            HBLog.Warning("grow thing " + go.name + " has no wedding area");
            return;
        }
        m_CurrentArea.AddGrowThing(new GrowThing(go, thingType, isGroup, layer, aniType), bUnique);
    }

    //a group named "ani-<type>[-<layer>[-<animation>[-g]]]": type and animation by name or number, "g" when its children grow one by one
    public GrowThingType GetThingTypeByName(string name, out bool isGroup, out int layer, out GrowAniType aniType)
    {
        isGroup = false;
        layer = 1;
        aniType = GrowAniType.None;
        GrowThingType thingType = GrowThingType.None;
        if (name.IndexOf("ani-") != 0)
        {
            return thingType;
        }
        // "ani-3-12-x" gives type 3 if defined, layer 12 clamped to 9, and animation None. A
        // failed layer parse leaves 0, which clamps to 1.
        string[] parts = name.Substring(4).Split('-');
        thingType = ParseEnum(parts[0], GrowThingType.None);
        if (parts.Length > 1)
        {
            int.TryParse(parts[1], out layer);
            layer = Mathf.Clamp(layer, 1, 9);
        }
        if (parts.Length > 2)
        {
            aniType = ParseEnum(parts[2], GrowAniType.None);
        }
        isGroup = parts.Length > 3 && parts[3] == "g";
        return thingType;
    }

    private static T ParseEnum<T>(string text, T fallback) where T : struct
    {
        T value;
        // IsDefined rejects a number with no member, such as "99", which TryParse alone would
        // accept.
        if (Enum.TryParse(text, true, out value) && Enum.IsDefined(typeof(T), value))
        {
            return value;
        }
        return fallback;
    }

    //never null: an area not met yet is made empty
    public GrowThingArea GetThingArea(WeddingAreaType areaType)
    {
        // For a table type this gives the first table's area.
        GrowThingArea found = m_AreaList.Find(area => area.AreaType == areaType);
        if (found == null)
        {
            found = new GrowThingArea(areaType, null);
            m_AreaList.Add(found);
        }
        return found;
    }
}
