using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// An area of a wedding case (stage, welcome, tables ...): a ThingObject of type Area that holds the case's things of that area
/// and stands at its anchor in the hall.
/// </summary>
public class WeddingArea : ThingObject
{
    private WeddingAreaType m_AreaType;
    private string m_AliasName;
    private List<ThingObject> m_ThingList = new List<ThingObject>();
    private AnchorObject m_AreaAnchor = new AnchorObject();
    private AnchorObject m_CameraAnchor = new AnchorObject();
    private bool m_IsCameraRecorded;
    private bool m_IsAreaExist = true;
    private bool m_HasEdited;

    public void InitArea(string name, string aliasName, WeddingAreaType type)
    {
        InitThing(name, string.Empty, ThingObjectType.Area);
        m_AreaType = type;
        m_AliasName = aliasName;
    }

    public WeddingAreaType AreaType
    {
        get { return m_AreaType; }
    }

    public string AliasName
    {
        get { return m_AliasName; }
    }

    //the area's own things (not their children), filled by ThingManager.DoThingEvent(Create)
    public virtual List<ThingObject> ThingList
    {
        get { return m_ThingList; }
    }

    public AnchorObject areaAnchor
    {
        get { return m_AreaAnchor; }
    }

    //the view of the area: its anchor, or where the camera was when the area was left
    public AnchorObject cameraAnchor
    {
        get { return m_CameraAnchor; }
    }

    //false when the hall has no place for the area: it stays hidden
    public bool IsAreaExist
    {
        get { return m_IsAreaExist; }
        set { m_IsAreaExist = value; }
    }

    //a copy area (a cloned table or truss) that has its copies
    public bool HasEdited
    {
        get { return m_HasEdited; }
        set { m_HasEdited = value; }
    }

    //puts the area at its anchor; the default view follows viewAnchor when given (the decorate area is seen as the hall)
    public void ApplyAnchor(AnchorObject viewAnchor = null)
    {
        m_AreaAnchor.ToObject(gameObject.transform);
        if (!m_IsCameraRecorded)
        {
            m_CameraAnchor.FromAnchor(viewAnchor ?? m_AreaAnchor);
        }
    }

    public void RecordCameraAnchor()
    {
        Camera camera = Camera.main;
        if (camera)
        {
            m_CameraAnchor.FromObject(camera.transform);
            m_IsCameraRecorded = true;
        }
    }

    public void RestoreCameraAnchor()
    {
        Camera camera = Camera.main;
        if (camera && m_IsCameraRecorded)
        {
            m_CameraAnchor.ToObject(camera.transform);
        }
    }

    public void RemoveThing(ThingObject thing, bool destroy)
    {
        m_ThingList.Remove(thing);
        if (thing.ParentThing == this)
        {
            thing.ParentThing = null;
        }
        if (destroy)
        {
            Destroy(thing.gameObject);
        }
    }

    //removeNode: also the area's copy nodes (cloned tables, trusses)
    public virtual void ClearThings(bool removeNode = true)
    {
        foreach (ThingObject thing in m_ThingList.ToArray())
        {
            RemoveThing(thing, true);
        }
    }

    //useAnchor: the whole case is shown at its anchors (not one area for editing)
    public virtual void Toggle(bool isOn, bool useAnchor = false)
    {
        gameObject.SetActive(isOn && m_IsAreaExist);
    }

    //<name> with the area's things
    public virtual XmlElement SaveToXml(XmlDocument xmlDoc)
    {
        XmlElement areaNode = xmlDoc.CreateElement(Name);
        foreach (ThingObject thing in ThingList)
        {
            areaNode.AppendChild(thing.SaveToXml(xmlDoc, false));
        }
        return areaNode;
    }

    //<name> with one <anchor> element
    public virtual XmlElement SaveAnchorToXml(XmlDocument xmlDoc)
    {
        XmlElement areaNode = xmlDoc.CreateElement(Name);
        areaNode.AppendChild(AnchorToXml(xmlDoc, m_AreaAnchor));
        return areaNode;
    }

    //a saved anchor counts only in the hall the case was made in: a layout hall or another hall (match mode) gives its own
    public virtual void LoadAnchorFromXml(XmlElement node, bool isHallLayout, bool matchMode)
    {
        if (isHallLayout || matchMode)
        {
            return;
        }
        foreach (XmlElement anchorNode in node)
        {
            AnchorFromXml(anchorNode, m_AreaAnchor);
            ApplyAnchor();
            break;
        }
    }

    protected static XmlElement AnchorToXml(XmlDocument xmlDoc, AnchorObject anchor)
    {
        XmlElement anchorNode = xmlDoc.CreateElement("anchor");
        SetVector(anchorNode, "", anchor.position);
        SetVector(anchorNode, "r", anchor.rotation);
        SetVector(anchorNode, "s", anchor.scale);
        return anchorNode;
    }

    protected static void AnchorFromXml(XmlElement anchorNode, AnchorObject anchor)
    {
        anchor.position = GetVector(anchorNode, "");
        anchor.rotation = GetVector(anchorNode, "r");
        anchor.scale = GetVector(anchorNode, "s");
    }

    private static void SetVector(XmlElement node, string prefix, Vector3 v)
    {
        node.SetAttribute(prefix + "x", v.x.ToString("0.###"));
        node.SetAttribute(prefix + "y", v.y.ToString("0.###"));
        node.SetAttribute(prefix + "z", v.z.ToString("0.###"));
    }

    private static Vector3 GetVector(XmlElement node, string prefix)
    {
        return new Vector3(float.Parse(node.GetAttribute(prefix + "x")), float.Parse(node.GetAttribute(prefix + "y")),
            float.Parse(node.GetAttribute(prefix + "z")));
    }
}
