using System.Collections.Generic;
using AnimatSpace;
using FenvoVan;
using UnityEngine;

/// <summary>
/// The hall's grow animation data: Hall3D registers each part it builds with the area of its region
/// (HallAreaAni, one a region), and HallAniManageTime plays them area after area.
/// </summary>
public class GrowHallManager
{
    const float PlatformThick = 0.1f;

    private static GrowHallManager m_Instance;

    List<HallAreaAni> m_AreaList = new List<HallAreaAni>();
    HallAreaAni m_CurrArea;
    bool m_EnableGrow = true;
    bool m_HasGrowHall;
    GameObject m_AniPlatform;

    public static GrowHallManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GrowHallManager();
            }
            return m_Instance;
        }
    }

    // Whether halls grow at all (the viewer's diyHallGrow); while off, no hall grows.
    public bool EnableGrow
    {
        get { return m_EnableGrow; }
        set { m_EnableGrow = value; }
    }

    // The hall being built (a layout hall) grows.
    public bool HasGrowHall
    {
        get { return m_HasGrowHall && m_EnableGrow; }
        set { m_HasGrowHall = value; }
    }

    // The floor the hall grows on, shown while it grows.
    public GameObject aniPlatform
    {
        get { return m_AniPlatform; }
    }

    public List<HallAreaAni> GetList()
    {
        return m_AreaList;
    }

    /// <summary>
    /// Makes the region's area (made at its first call) the one the parts built next go to.
    /// </summary>
    public void CreateHallAreaAni(CRRegion region)
    {
        m_CurrArea = m_AreaList.Find(area => area.cRRegion == region);
        if (m_CurrArea == null)
        {
            m_CurrArea = new HallAreaAni();
            m_CurrArea.cRRegion = region;
            m_AreaList.Add(m_CurrArea);
        }
    }

    /// <summary>
    /// Registers a hall part with the current area when the hall grows; its stand-ins go under aniRoot.
    /// </summary>
    public void AddHallTempList(HallAreaType type, Transform aniRoot, GameObject obj, float length = 0, float width = 0, int colNum = 0)
    {
        if (HasGrowHall && m_CurrArea != null)
        {
            m_CurrArea.AddHallTempList(type, aniRoot, obj, length, width, colNum);
        }
    }

    /// <summary>
    /// Builds the platform under the hall's bounds. The stand-ins under aniRoot sit in the hall's own frame,
    /// so aniRoot goes where the centred hall is (hallRootPos).
    /// </summary>
    public void CreatePlatemBox(Bounds bounds, Transform aniRoot, Vector3 hallRootPos)
    {
        aniRoot.position = hallRootPos;
        m_AniPlatform = GameObject.CreatePrimitive(PrimitiveType.Cube);
        m_AniPlatform.name = "aniPlatform";
        m_AniPlatform.transform.SetParent(aniRoot);
        m_AniPlatform.transform.localPosition = new Vector3(bounds.center.x, -PlatformThick * 0.5f, bounds.center.z);
        m_AniPlatform.transform.localScale = new Vector3(bounds.size.x, PlatformThick, bounds.size.z);
    }

    /// <summary>
    /// Hides every registered part, stand-in and the platform: the hall before it grows.
    /// </summary>
    public void OnHide()
    {
        foreach (HallAreaAni area in m_AreaList)
        {
            area.HideAllThing();
        }
        if (m_AniPlatform)
        {
            m_AniPlatform.SetActive(false);
        }
    }

    /// <summary>
    /// Forgets the hall's areas and platform (Hall3D destroys their objects).
    /// </summary>
    public void OnClear()
    {
        foreach (HallAreaAni area in m_AreaList)
        {
            area.Clear();
        }
        m_AreaList.Clear();
        m_CurrArea = null;
        m_AniPlatform = null;
    }
}
