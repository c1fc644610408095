using System.Collections.Generic;
using System.Xml;
using UnityEngine;

//A table area (main or guest tables): the working table holds the case's things, the other tables are its copies

public class WeddingAreaTableGroup : WeddingArea
{
    private WeddingArea m_WorkingArea; //the table of the case's things
    private List<WeddingArea> m_CloneTables = new List<WeddingArea>(); //the copies
    private bool m_GrowNeedToSort;

    public WeddingArea WorkingArea
    {
        get { return m_WorkingArea; }
    }

    //the tables grow nearest the working table first, not in the order they were placed
    public bool GrowNeedToSort
    {
        set { m_GrowNeedToSort = value; }
    }

    //the group's things are the working table's
    public override List<ThingObject> ThingList
    {
        get { return m_WorkingArea.ThingList; }
    }

    public void InitTableGroup(string name, string aliasName, WeddingAreaType type)
    {
        InitArea(name, aliasName, type);
        m_WorkingArea = CreateTable(name, aliasName + "1");
    }

    private WeddingArea CreateTable(string name, string aliasName)
    {
        WeddingArea table = new GameObject(name).AddComponent<WeddingArea>();
        table.InitArea(name, aliasName, AreaType);
        table.ParentThing = this;
        table.gameObject.transform.SetParent(gameObject.transform, false);
        return table;
    }

    //the working table, or a new cloned one
    private WeddingArea GetTable(bool isClone)
    {
        if (!isClone)
        {
            return m_WorkingArea;
        }
        WeddingArea table = CreateTable("CloneTable", AliasName + (m_CloneTables.Count + 2));
        m_CloneTables.Add(table);
        return table;
    }

    public void ClearCloneThings()
    {
        foreach (WeddingArea table in m_CloneTables)
        {
            RemoveThing(table, true);
        }
        m_CloneTables.Clear();
    }

    public override void ClearThings(bool removeNode = true)
    {
        if (removeNode)
        {
            ClearCloneThings();
        }
        else
        {
            foreach (WeddingArea table in m_CloneTables)
            {
                table.ClearThings();
                table.HasEdited = false;
            }
        }
        m_WorkingArea.ClearThings(removeNode);
    }

    public void SetAreaAnchorFromNode(Transform anchor, bool isClone)
    {
        WeddingArea table = GetTable(isClone);
        table.areaAnchor.FromObject(anchor);
        table.ApplyAnchor();
    }

    public void SetAreaAnchorFromPosition(Vector3 position, float rotateYAngle, bool isClone)
    {
        WeddingArea table = GetTable(isClone);
        table.areaAnchor.position = position;
        table.areaAnchor.rotation = new Vector3(0f, rotateYAngle, 0f);
        table.areaAnchor.scale = Vector3.one;
        table.ApplyAnchor();
    }

    //the tour circles the working table: in a scene hall it becomes the table nearest the middle of all tables
    public void ResetAnchorForMovePath(bool bHallLayout)
    {
        if (bHallLayout || m_CloneTables.Count == 0)
        {
            return;
        }
        Vector3 middle = m_WorkingArea.areaAnchor.position;
        foreach (WeddingArea table in m_CloneTables)
        {
            middle += table.areaAnchor.position;
        }
        middle /= m_CloneTables.Count + 1;
        WeddingArea nearest = m_WorkingArea;
        foreach (WeddingArea table in m_CloneTables)
        {
            if ((table.areaAnchor.position - middle).sqrMagnitude < (nearest.areaAnchor.position - middle).sqrMagnitude)
            {
                nearest = table;
            }
        }
        if (nearest != m_WorkingArea)
        {
            AnchorObject working = new AnchorObject();
            working.FromAnchor(m_WorkingArea.areaAnchor);
            m_WorkingArea.areaAnchor.FromAnchor(nearest.areaAnchor);
            nearest.areaAnchor.FromAnchor(working);
            m_WorkingArea.ApplyAnchor();
            nearest.ApplyAnchor();
        }
    }

    //each cloned table gets copies of the working table's things once; with the whole case shown, they join the grow animation
    public override void Toggle(bool isOn, bool useAnchor = false)
    {
        base.Toggle(isOn, useAnchor);
        if (!isOn || !IsAreaExist)
        {
            return;
        }
        List<WeddingArea> tables = new List<WeddingArea>(m_CloneTables);
        if (m_GrowNeedToSort)
        {
            Vector3 working = m_WorkingArea.areaAnchor.position;
            tables.Sort((a, b) => (a.areaAnchor.position - working).sqrMagnitude.CompareTo((b.areaAnchor.position - working).sqrMagnitude));
        }
        bool grow = useAnchor && GrowThingManager.Instance.HasGrowThing;
        foreach (WeddingArea table in tables)
        {
            if (table.HasEdited)
            {
                continue;
            }
            foreach (ThingObject thing in m_WorkingArea.ThingList)
            {
                ThingObject copy = thing.Clone();
                copy.ParentThing = table;
                copy.gameObject.transform.SetParent(table.gameObject.transform, false);
                table.ThingList.Add(copy);
            }
            table.HasEdited = true;
            if (grow)
            {
                AddGrowTable(table);
            }
        }
    }

    //a cloned table's grow things: its groups with grow data, as the case file gave them to the working table
    private void AddGrowTable(WeddingArea table)
    {
        GrowThingManager.Instance.SetWeddingArea(AreaType, table.gameObject);
        foreach (ThingObject thing in table.gameObject.GetComponentsInChildren<ThingObject>())
        {
            if (thing.IsGroup && thing.GTType > 0 && thing.GTType < 7)
            {
                GrowThingManager.Instance.AddGrowThing(thing.gameObject, (GrowThingType)thing.GTType, thing.GTIsGroup, thing.GTLayer, (GrowAniType)thing.GTAniType, true);
            }
        }
    }

    //<name> with the working table's anchor, then the cloned tables'
    public override XmlElement SaveAnchorToXml(XmlDocument xmlDoc)
    {
        XmlElement areaNode = xmlDoc.CreateElement(Name);
        areaNode.AppendChild(AnchorToXml(xmlDoc, m_WorkingArea.areaAnchor));
        foreach (WeddingArea table in m_CloneTables)
        {
            areaNode.AppendChild(AnchorToXml(xmlDoc, table.areaAnchor));
        }
        return areaNode;
    }

    public override void LoadAnchorFromXml(XmlElement node, bool isHallLayout, bool matchMode)
    {
        if (isHallLayout || matchMode)
        {
            return;
        }
        ClearCloneThings();
        bool isClone = false;
        foreach (XmlElement anchorNode in node)
        {
            WeddingArea table = GetTable(isClone);
            AnchorFromXml(anchorNode, table.areaAnchor);
            table.ApplyAnchor();
            isClone = true;
        }
    }
}
