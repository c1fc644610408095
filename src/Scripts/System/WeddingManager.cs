using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// The editor's hall and case: loads a hall (a bundle scene, or a 2D layout that Hall3D builds), a case into it,
/// and the case's things, from the files the web API's data gives, as LoadDiyScene does for the viewer.
/// </summary>
public class WeddingManager : MonoBehaviour
{
    private static WeddingManager m_Instance;
    /// <summary>
    /// Set in Awake, so the last WeddingManager to wake replaces any earlier one.
    /// </summary>
    public static WeddingManager Instance { get { return m_Instance; } }

    private SceneObject m_HallScene;
    private WeddingAreaCase m_CaseArea;
    private Hall3D m_Hall3D;
    private RDCaseItem m_CaseItem = new RDCaseItem(true);
    private bool m_IsHallLayout = false;
    private string m_HallSceneFile = string.Empty;
    private bool m_IsLoadingHall = false;
    private bool m_IsLoadingThings = false;
    /// <summary>
    /// 1 means no download is running. GetHallLoadProgress then reports only the scene's half.
    /// </summary>
    private float m_DownProgress = 1f;

    public static void CreateSingleton()
    {
        if (m_Instance == null)
        {
            // Awake does the rest: it registers the instance and makes its hall and case objects.
            new GameObject("WeddingManager").AddComponent<WeddingManager>();
        }
    }

    private void Awake()
    {
        m_Instance = this;
        m_HallScene = new GameObject("WsHall").AddComponent<SceneObject>();
        m_CaseArea = new GameObject("WaCase").AddComponent<WeddingAreaCase>();
        m_CaseArea.InitCase("WaCase", "方案");
        m_Hall3D = new GameObject("WsHall3D").AddComponent<Hall3D>();
        // The editor plays the grow animation after every load (LoadingProgress).
        GrowHallManager.Instance.EnableGrow = true;
        GrowThingManager.Instance.EnableGrow = true;
    }

    public RDCaseItem CaseItem { get { return m_CaseItem; } }
    public WeddingAreaCase CaseArea { get { return m_CaseArea; } }
    public WeddingArea WorkingArea { get { return m_CaseArea.WorkingArea; } }
    // Editing a single thing is not one of this editor's jobs: it always edits a case.
    public bool IsEditThingMode { get { return false; } }
    public bool IsEditThingSimple { get { return false; } }
    public bool IsHallLayout { get { return m_IsHallLayout; } }
    public bool IsLightOff { get { return ThingObject.isLightOff; } }

    public bool IsHallLoadDone()
    {
        // The flag covers the download and the steps before the scene loads. Without it, a scene
        // finished earlier would report done.
        return !m_IsLoadingHall && m_HallScene.IsLoadDone;
    }

    // The download's half, then the hall scene's.
    public float GetHallLoadProgress()
    {
        // For example, a download at 0.4 gives 0.2, and a finished download with the scene at 0.6
        // gives 0.8. Without a download the value starts at 0.5.
        return m_DownProgress < 1f ? m_DownProgress * 0.5f : 0.5f + m_HallScene.LoadProgresss() * 0.5f;
    }

    public bool IsThingsLoadDone()
    {
        return !m_IsLoadingThings && m_CaseArea.IsLoadDone;
    }

    public float GetThingsLoadProgress()
    {
        return m_CaseArea.LoadedProgress();
    }

    /// <summary>
    /// Puts the case in another hall: the areas, with their things, move to the new hall's anchors.
    /// </summary>
    public IEnumerator SwitchHall(RDHallItem item)
    {
        yield return LoadHall(item, true);
        // The editor's view returns to the hall area once the new anchors are set.
        m_CaseArea.SwitchWorkingArea(WeddingAreaType.Hall);
    }

    /// <summary>
    /// Drops the case and its things; the case edited now is a new one, in the hall loaded now.
    /// </summary>
    public IEnumerator NewCase()
    {
        // The old case's things go before the item is replaced. Only the hall choice carries over
        // to the new case.
        yield return UnloadCase();
        RDHallItem hallItem = m_CaseItem.hallItem;
        m_CaseItem = new RDCaseItem(true);
        m_CaseItem.hallItem = hallItem;
    }

    /// <summary>
    /// Loads the hall of the case edited now, its files downloaded first when bDownload, and anchors the case's
    /// areas in it.
    /// </summary>
    public IEnumerator LoadHall(RDHallItem item, bool bDownload)
    {
        // Kept true until the anchors are set at the end, so IsHallLoadDone stays false through
        // the download.
        m_IsLoadingHall = true;
        // Set first, so the case names the new hall even while it downloads.
        m_CaseItem.hallItem = item;
        if (bDownload)
        {
            yield return DownloadHall(item);
        }
        // The hall's own things go with it.
        m_CaseArea.GetArea(WeddingAreaType.Decorate).ClearThings(false);
        // With no id, the scene stays as it is, and the areas are still re-anchored below.
        if (string.IsNullOrEmpty(item.id))
        {
            HBLog.Warning("no hall to load");
        }
        else
        {
            // Needed to know whether Hall3D's build and the layout's plan must be taken down when
            // a scene hall follows a layout one.
            bool wasLayout = m_IsHallLayout;
            m_IsHallLayout = item.is_layout;
            GrowHallManager.Instance.HasGrowHall = item.is_layout;
            // A layout hall stands in the layout base scene, which Hall3D builds the hall in.
            string sceneFile = item.is_layout ? Utility.GetDLCPakPath() + "WeddingHall/diyhotel.unity3d"
                : ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
            // Every layout hall shares one base scene, copied in when missing, except when
            // IsHaloHotel is set.
            if (item.is_layout && !File.Exists(sceneFile) && !MySettings.IsHaloHotel)
            {
                yield return LoadDiyScene.CopyStreamingAssets();
            }
            // The scene loaded already stays.
            if (sceneFile != m_HallSceneFile)
            {
                // A layout hall is loaded with an empty second file; a scene hall gets its
                // asset_file_lm.
                yield return m_HallScene.LoadFromFile(sceneFile, item.is_layout ? string.Empty
                    : ThingDownload.GetThingLocalFile(item.id, item.asset_file_lm, item.type));
                m_HallSceneFile = sceneFile;
            }
            if (item.is_layout)
            {
                yield return LoadHallFromXml(ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type), item);
                m_Hall3D.MakeHall3D();
            }
            else if (wasLayout)
            {
                m_Hall3D.ClearHall3D();
                // A scene hall has no plan: the layout's goes.
                FenvoVan.CloseRegionManager.Instance.LoadFromXml(new XmlDocument().ChildNodes, true);
            }
        }
        // Runs after the scene and plan are in place, because the anchors come from them.
        SetAreaAnchorFromHall();
        m_IsLoadingHall = false;
    }

    /// <summary>
    /// Downloads the case and loads its hall; its things are loaded by LoadCaseThings.
    /// </summary>
    public IEnumerator LoadCaseHall(RDCaseItem item)
    {
        // Set before the download so the hall does not report done meanwhile. LoadHall clears it.
        m_IsLoadingHall = true;
        yield return DownloadCase(item);
        // The old case stays until the new one is downloaded. The hall is loaded with false, so no
        // hall download happens here.
        yield return UnloadCase();
        m_CaseItem = item;
        yield return LoadHall(item.hallItem, false);
    }

    /// <summary>
    /// Downloads another case for the hall loaded now; isHallMatch: the case was made for another hall and is
    /// matched into this one. Its things are loaded by LoadCaseThings.
    /// </summary>
    public IEnumerator SwitchCase(RDCaseItem item, bool isHallMatch)
    {
        m_IsLoadingHall = true;
        yield return DownloadCase(item);
        yield return UnloadCase();
        if (isHallMatch)
        {
            // Only ever set to true here; this method never clears it.
            m_CaseArea.hallMatchMode = true;
        }
        // The new case keeps the hall loaded now, whatever hall its own data named.
        item.hallItem = m_CaseItem.hallItem;
        m_CaseItem = item;
        m_IsLoadingHall = false;
    }

    public IEnumerator LoadCaseThings(RDCaseItem item)
    {
        m_IsLoadingThings = true;
        // Any other type loads no things and only switches to the hall area.
        if (item.type == RDThingType.WeddingCase)
        {
            XmlNodeList nodeList = ReadXmlFile(ThingDownload.GetThingLocalFile(item.id, item.xml_file, item.type), "WeddingCase");
            foreach (XmlElement node in nodeList)
            {
                // A WeddingHall node without a Scene child is skipped.
                if (node.Name == "WeddingHall" && node["Scene"] != null)
                {
                    m_HallScene.LoadFromXml(node["Scene"]);
                }
                else if (node.Name == "WeddingAreas")
                {
                    yield return m_CaseArea.LoadFromXml(node, item);
                }
            }
        }
        // One frame passes before the working area is switched.
        yield return null;
        m_CaseArea.SwitchWorkingArea(WeddingAreaType.Hall);
        m_IsLoadingThings = false;
    }

    /// <summary>
    /// Tells the web API (API_SubmitDebugUrl) what the editor was loading when a request timed out.
    /// </summary>
    public void SubmitException()
    {
        StartCoroutine(PostException());
    }

    private IEnumerator PostException()
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        form["version"] = MyGlobal.APP_Version;
        form["data_version"] = MyGlobal.DATA_Version;
        form["user"] = MySettings.UserName;
        form["case"] = m_CaseItem.id;
        form["hall"] = m_CaseItem.hallItem.id;
        form["message"] = MyGlobal.timeOutErrorLoading;
        // Post sends the dictionary as a form. The request is disposed when the block ends, even
        // if the coroutine is stopped.
        using (UnityWebRequest request = UnityWebRequest.Post(MyGlobal.API_SubmitDebugUrl, form))
        {
            request.SetRequestHeader("Halo-App", "client");
            request.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
            yield return request.SendWebRequest();
            // A failure is only logged; nothing is retried.
            if (!string.IsNullOrEmpty(request.error))
            {
                HBLog.Warning("submit exception: " + request.error);
            }
        }
    }

    private IEnumerator UnloadCase()
    {
        // The things are cleared, one frame passes, and then the asset bundles are unloaded.
        m_CaseArea.ClearThings(false);
        yield return null;
        ThingManager.UnloadAssetBundles();
    }

    private IEnumerator DownloadHall(RDHallItem item)
    {
        DownloadFileQueue queue = ThingDownload.DownloadHall(item);
        while (!queue.IsDone)
        {
            // The queue is stepped once per frame from here.
            queue.Update();
            m_DownProgress = queue.downloadProgresss;
            yield return null;
        }
        // Moves GetHallLoadProgress on to the scene's half.
        m_DownProgress = 1f;
    }

    private IEnumerator DownloadCase(RDCaseItem item)
    {
        // Starts at 0 so hall progress does not read a leftover 1 during the update check.
        m_DownProgress = 0f;
        yield return ThingDownload.CaseCheckForUpdate(item, 0, false);
        ThingDownload.GameDownloadCase(item);
        while (item.downstate == RDThingState.Downloading)
        {
            yield return null;
            // The update comes after the wait, so the state is checked again each frame.
            ThingDownload.GameUpdateCase(item);
            m_DownProgress = item.downprogress;
        }
        // A failed download is only logged. Loading goes on with whatever local files there are.
        if (item.downstate != RDThingState.Done)
        {
            HBLog.Warning("错误：更新婚礼方案失败 " + item.id);
        }
        m_DownProgress = 1f;
    }

    // The hall file: its plan, then the things of its decorate area.
    private IEnumerator LoadHallFromXml(string filePath, RDHallItem item)
    {
        XmlNodeList nodeList = ReadXmlFile(filePath, "WeddingHall");
        // The plan is loaded from all of the file's children before the decorate things.
        FenvoVan.CloseRegionManager.Instance.LoadFromXml(nodeList, true);
        foreach (XmlElement node in nodeList)
        {
            if (node.Name == "WeddingAreas")
            {
                yield return m_CaseArea.LoadDecorateFromXml(node, item);
            }
        }
    }

    // The children of the file's root element; none when the file is missing.
    private static XmlNodeList ReadXmlFile(string filePath, string rootName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A missing file gives an empty root, so callers loop over nothing.
        if (File.Exists(filePath))
        {
            xmlDoc.Load(filePath);
        }
        else
        {
            HBLog.Warning("no file " + filePath);
            xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
        }
        // The file's root must be named rootName; otherwise SelectSingleNode gives null here.
        return xmlDoc.SelectSingleNode(rootName).ChildNodes;
    }

    // The case's areas at the hall's anchors: from the layout's plan (every table), or the scene's "MakeScene".
    private void SetAreaAnchorFromHall()
    {
        if (m_IsHallLayout)
        {
            FenvoVan.CloseRegionManager plan = FenvoVan.CloseRegionManager.Instance;
            // Uses tableMaxList when the plan lists no tables.
            List<FenvoVan.CRThing> tableList = plan.tableList.Count > 0 ? plan.tableList : plan.tableMaxList;
            m_CaseArea.SetAreaAnchorFromHall2D(plan.thingList, tableList, plan.GetRegionWithType(true), m_Hall3D.hallRootPosition, tableList.Count);
        }
        else
        {
            // A scene hall without a MakeScene object leaves the areas where they were.
            GameObject anchorRoot = GameObject.Find("MakeScene");
            if (anchorRoot)
            {
                m_CaseArea.SetAreaAnchorFromNode(anchorRoot.transform);
            }
        }
    }
}
