/*
 * Loads a wedding case into the scene and can later swap in a different case. Start reads settings
 * from PlayerPrefs, creates the hall, case-area and 3D-hall objects, and starts LoadScene.
 * LoadScene copies bundled assets, fetches or reads common data and the case, loads the hall and
 * then the case things, and finally hides the loader and re-enables player controls. Progress is
 * tracked as an overall percentage split into stages (SetLoadingStageValue) plus a 0–1 fraction
 * within the current stage (SetUpdateProgress); Update animates the slider and polls load
 * progress. GotoSwitch parses a key=value message and can start SwitchCase, which reloads only the
 * case and keeps the hall.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using UnityStandardAssets.Characters.FirstPerson;

public class LoadDiyScene : MonoBehaviour
{
	/// <summary>
	/// When true, Start reads extra PlayerPrefs (table count, loading-UI flag, house info). The
	/// flag is also passed to CaseCheckForUpdate, and it decides whether the app-supplied house
	/// name is kept.
	/// </summary>
	public static bool IsLoadFromApp = false;
	public static int SelectVR = 0;

	/// <summary>
	/// Default id, replaced in Start by the "diycaseid" pref when that pref is non-empty, and later
	/// by StartSwitchCase.
	/// </summary>
	public string caseId = "22";
	public int houseId = 0;
	/// <summary>
	/// Requested table count; SetAreaAnchorFromHall2D clamps it to the tables the hall layout
	/// actually offers.
	/// </summary>
	public int tableNum = 0;
    public bool enableCaseGrow = false;
    public bool enableHallGrow = false;
    public bool showLoadingUI = true;

    public GameObject loader;
    public GameObject gameplay;
    private Transform playerController;
	public GameObject loadingGroup;
    public UnityEngine.UI.Text loadingTitle;
    public UnityEngine.UI.Text loadingText;
	public UnityEngine.UI.Text errorText;
    public UnityEngine.UI.Slider loadingProgress;
	public GameObject alertDialog;

	/// <summary>
	/// Set to true by any failing stage; each later stage checks it and is skipped, which leads to
	/// the "loaderror" path.
	/// </summary>
	private bool isLoadFailed = false;
	/// <summary>
	/// Overall percentage reached at the end of the current stage.
	/// </summary>
	private float totalLoadingValue;
	/// <summary>
	/// Width of the current stage in percent, so the overall value is totalLoadingValue -
	/// curLoadingValue + curLoadingValue * fraction.
	/// </summary>
	private float curLoadingValue;
	/// <summary>
	/// While true, Update moves the slider toward progressTargetValue at progressStepSpeed per
	/// second instead of jumping to it.
	/// </summary>
	private bool isProgressStep = false;
	private float progressTargetValue;
    private float progressStepSpeed = 1f;
    /// <summary>
    /// Starts at DateTime's default value, so the first SetUpdateProgress call always sends a
    /// report.
    /// </summary>
    private System.DateTime lastSendLoadingTime;

    /// <summary>
    /// True only while LoadCase or SwitchLoadCase runs; Update polls hall and case progress only
    /// during that window.
    /// </summary>
    private bool m_IsLoadingCase = false;
    private SceneObject m_HallScene;
    private WeddingAreaCase m_CaseArea;
    private RDCaseItem m_EditCaseItem;
    private Hall3D m_Hall3D;
	/// <summary>
	/// Set when the hall item is a layout hall; it selects how anchors are placed and is passed to
	/// SetMovePathName.
	/// </summary>
	private bool m_IsHallLayoutMode = false;
	/// <summary>
	/// True when a "diyhouseid" pref is present; it is passed to diyScene and InitCase.
	/// </summary>
	private bool m_IsHallMatchMode = false;
    private diyScene m_diyScene;
    // Use this for initialization
    void Awake()
	{
		MyGlobal.gameMode = MyGlobal.GameMode.Game;
		ShaderPropertyTable.InitShaderProperty();
        // Shows the loading screen before the first frame; LoadScene hides it on success.
        loader.SetActive(true);
        
        // Expects the player rig at Player/FPSController under the gameplay object; if that path
        // is missing, control toggling is skipped throughout.
        Transform ctrl = gameplay.transform.Find("Player");
        if (null != ctrl)
            playerController = ctrl.Find("FPSController");
        
        if (playerController)
        {
            // Movement and camera rotation stay off until loading finishes, so the player cannot
            // act in a half-built scene.
            Behaviour behaviour = playerController.GetComponent<FirstPersonController>();
            behaviour.enabled = false;
			camerarotate ca = playerController.GetComponent<camerarotate>();
			if (ca)
			{
				ca.enabled = false;
			}
        }
    }

	// Use this for initialization
	void Start ()
	{
        string diycaseid = PlayerPrefs.GetString("diycaseid", string.Empty);
        string diyhouseid = PlayerPrefs.GetString("diyhouseid", string.Empty);
		if (diycaseid.Length > 0)
        {
            caseId = diycaseid;
        }
        if (diyhouseid.Length > 0 )
        {
            // If the value is not a number, TryParse sets houseId to 0, but match mode is still
            // switched on.
            int.TryParse(diyhouseid, out houseId);
            m_IsHallMatchMode = true;
        }
        if (gameplay)
        {
			m_diyScene = gameplay.GetComponent<diyScene>();
            m_diyScene.diyCaseId = diycaseid;
            m_diyScene.isHallMatchMode = m_IsHallMatchMode;
        }
        int val = 0;
        // A missing or non-numeric value parses as 0, which disables growth.
        int.TryParse(PlayerPrefs.GetString("diyCaseGrow", "0"), out val);
        enableCaseGrow = (val > 0);
        GrowThingManager.Instance.EnableGrow = enableCaseGrow;
        int.TryParse(PlayerPrefs.GetString("diyHallGrow", "0"), out val);
        enableHallGrow = (val > 0);
        GrowHallManager.Instance.EnableGrow = enableHallGrow;
        if (IsLoadFromApp)
        {
			int.TryParse(PlayerPrefs.GetString("diytables", "0"), out tableNum);
			// TryParse overwrites val, so a present but non-numeric "diyShowLoading" gives 0 and
			// hides the loading UI; the "1" default applies only when the key is absent.
			val = 1;
            int.TryParse(PlayerPrefs.GetString("diyShowLoading", "1"), out val);
            showLoadingUI = (val > 0);
			m_diyScene.houseInfoName = PlayerPrefs.GetString("houseName", string.Empty);
			m_diyScene.houseInfoArea = PlayerPrefs.GetString("houseArea", string.Empty);
			m_diyScene.houseInfoHeight = PlayerPrefs.GetString("houseHeight", string.Empty);
			m_diyScene.houseInfoTables = PlayerPrefs.GetString("houseTables", string.Empty);
			m_diyScene.houseInfoPillars = PlayerPrefs.GetString("housePillars", string.Empty);
			if (loadingGroup && !showLoadingUI)
            {
                loadingGroup.SetActive(false);
            }
        }
		
		// These objects must exist before LoadScene starts, because both the coroutine and Update
		// read them.
		m_HallScene = (new GameObject("WsHall")).AddComponent<SceneObject>();
        m_CaseArea = (new GameObject("WaCase")).AddComponent<WeddingAreaCase>();
		m_CaseArea.InitCase("WaCase", "方案", m_IsHallMatchMode);
		m_Hall3D = (new GameObject("WsHall3D")).AddComponent<Hall3D>();
		// One holder object carries the case, hall and camera animation timers.
		GameObject go = new GameObject("GrowAnimate");
        go.AddComponent<CaseAniManageTime>();
        go.AddComponent<HallAniManageTime>();
        go.AddComponent<CameraMoveAni>();

		StartCoroutine(LoadScene());
	}

	// Update is called once per frame
	void Update ()
	{
		if (isProgressStep)
		{
			// Example: at speed 1 and 60 fps the slider gains about 0.017 per frame; it is clamped
			// to the target, and stepping stops there.
			float curValue = loadingProgress.value + Time.deltaTime * progressStepSpeed;
			if (curValue >= progressTargetValue)
			{
				curValue = progressTargetValue;
				isProgressStep = false;
			}
			SetProgressValue(curValue);
		}
        // Hall progress is reported until the hall is done, then case-area progress; both feed the
        // current stage's fraction.
        if (m_EditCaseItem!=null && m_IsLoadingCase)
        {
            if (!m_HallScene.IsLoadDone)
            {
                SetUpdateProgress(m_HallScene.LoadProgresss());
            }
            else if (!m_CaseArea.IsLoadDone)
            {
                SetUpdateProgress(m_CaseArea.LoadedProgress());
            }
        }
	}

    private void OnGUI()
    {
    }

    /// <summary>
    /// Unloads asset bundles and cancels pending downloads when this scene is destroyed, for
    /// example after the error path loads "first".
    /// </summary>
    void OnDestroy()
    {
		ThingManager.UnloadAssetBundles();
        ThingManager.UnloadCommonAssetBundles();
        ThingDownload.CancelAllDownload();
    }

    /// <summary>
    /// Copies a fixed list of eight asset bundles from the platform folder in StreamingAssets into
    /// the DLC pak path. Files that are already present are skipped, so the copy runs once per
    /// file.
    /// </summary>
    public static IEnumerator CopyStreamingAssets()
    {
        string dstPath = Utility.GetDLCPakPath();
        string[] fileList = new string[8];
        string srcPath = Application.streamingAssetsPath + "/" + Utility.GetPlatformName() + "/";
        fileList[0] = "Common/Common_3_lm-UNfdCHQO4WbcGo_UzWYFBBUor.unity3d";
        fileList[1] = "Common/Common_4_FilqOGGwZxtjNpxu56GrcpPEtC9j.unity3d";
        fileList[2] = "Common/Common_5_FkBiCbVM-u0GG8f4pQ46c5qLA4cG.unity3d";
        fileList[3] = "Common/Common_6_Fv3Lg4ICsNOxLcLx_rk7Qa0uJ4ig.unity3d";
        fileList[4] = "WeddingHall/WH_11_Fg8pIJlqDw_qK-knOoDhW4z7uhXt.unity3d";
        fileList[5] = "WeddingHall/WH_11_FjNXgf2LoZuuTOQSAQCAs_cZ-NZz.unity3d";
        fileList[6] = "WeddingHall/diyhotel.unity3d";
        fileList[7] = "HouseThing/HT_outside_FiHEAZElRtT92KTwR6Emfm0-_w_2.unity3d";
        // The three subfolders must exist before File.Create can write into them.
        if (!Directory.Exists(dstPath + "Common"))
        {
            Directory.CreateDirectory(dstPath + "Common");
        }
        if (!Directory.Exists(dstPath + "WeddingHall"))
        {
            Directory.CreateDirectory(dstPath + "WeddingHall");
        }
        if (!Directory.Exists(dstPath + "HouseThing"))
        {
            Directory.CreateDirectory(dstPath + "HouseThing");
        }

        foreach (string file in fileList)
        {
            if (!File.Exists(dstPath + file))
            {
                // Waits for each copy to finish before starting the next.
                yield return www_copy(srcPath + file, dstPath + file);
            }
        }

        yield return null;
    }
    /// <summary>
    /// Reads the source through WWW and writes its bytes to the destination. On error it only logs,
    /// so the destination stays absent and CopyStreamingAssets retries it on a later run.
    /// </summary>
    private static IEnumerator www_copy(string srcfile, string dstfile)
    {
        using (WWW www = new WWW(srcfile))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("error: " + www.error + " | " + srcfile);
            }
            else
            {
                using (FileStream fs = File.Create(dstfile))
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Flush();
                    fs.Close();
                }
                HBLog.Debug("copy file >> " + File.Exists(dstfile));
            }
        }
    }

    /// <summary>
    /// Logs the message as well as showing it, so failures also appear in the log.
    /// </summary>
    void SetErrorInfo(string text)
	{
        HBLog.Warning(text);
		errorText.text = text;
	}
    void SetLoadingTitle(string text)
    {
        HBLog.Info(text);
		loadingTitle.text = text;
    }
    
	/// <summary>
	/// Moves the stage boundary. Example: from 5, calling with 45 gives curLoadingValue 40 and
	/// totalLoadingValue 45, so the next fractions map onto 5–45%.
	/// </summary>
	void SetLoadingStageValue(float value)
	{
		curLoadingValue = value - totalLoadingValue;
		totalLoadingValue = value;
	}
	/// <summary>
	/// Sets the fraction within the current stage. A stepSpeed above 0.1 animates toward it through
	/// Update; otherwise the slider jumps straight to the value.
	/// </summary>
	void SetUpdateProgress(float value, float stepSpeed = 0f)
	{
		if (stepSpeed > 0.1f)
		{
			isProgressStep = true;
			progressStepSpeed = stepSpeed;
		}
		else
		{
			isProgressStep = false;
		}
		progressTargetValue = value;
		if (!isProgressStep)
		{
			SetProgressValue(progressTargetValue);
		}
        
        // Sends the overall percentage at most once every two seconds. Example: with total 60, cur
        // 15 and target 0.5, it sends 60 - 15 + 7.5 = 52.5, cast to 52.
        if ((System.DateTime.Now - lastSendLoadingTime).TotalMilliseconds > 2000)
        {
            lastSendLoadingTime = System.DateTime.Now;
            int loadingState = (int)(totalLoadingValue - curLoadingValue + curLoadingValue * progressTargetValue);
            SDK.ActivateButton0("loading:" + loadingState + "%");
        }
    }
	void SetProgressValue(float value)
	{
		// The slider and text show only the stage-local fraction; 0.456 displays as "loading...
		// 45%" because the cast truncates.
		float val = value * 100f;
		loadingProgress.value = val / 100f;
		loadingText.text = "loading... " + (int)val + "%";
	}

	IEnumerator LoadScene()
	{
		// 先处理场景
        HBLog.Info("-- to load case: "+ caseId);
		
		// Only the id is set here; CaseCheckForUpdate fills in the hall item, the XML file name
		// and the type.
		m_EditCaseItem = new RDCaseItem(false); 
        m_EditCaseItem.id = caseId;

        // First stage, 0–2%, is marked complete right away.
        SetLoadingStageValue(2f);
        SetUpdateProgress(1f);
        
		// The bundled-asset copy is skipped when IsHaloHotel is set.
		if (!MySettings.IsHaloHotel)
		{
			yield return CopyStreamingAssets();
			SetLoadingStageValue(4f);
		}

        RequestData.isOfflineMode = !MySettings.IsOnlineMode;
		// Online path: common data fills stages up to 45%, and the case download covers 45–60%.
		if (MySettings.IsOnlineMode)
        {
            SetLoadingStageValue(5f);
            SetUpdateProgress(0f);
            if (!isLoadFailed)
            {
                SetLoadingTitle("正在更新公共数据...");
                yield return ThingCategoryManager.RequestCategory(ThingCategoryType.Thing,false);
                SetUpdateProgress(1f);

                yield return UpdateCommon();
                yield return ThingManager.LoadHaloCommon();
                yield return UtilityStruct.Instance.LoadStyleData();
            }
            SetLoadingStageValue(45f);
            SetUpdateProgress(0f);
            if (!isLoadFailed)
            {
                yield return DownloadCase();
            }
        }
        else
        {
			SetLoadingTitle("正在加载公共数据...");
			yield return ThingCategoryManager.RequestCategory(ThingCategoryType.Thing, false);
			SetLoadingStageValue(5f);
			yield return null;
			yield return ThingManager.LoadHaloCommon();
			SetLoadingStageValue(10f);
            if (RequestData.GetCommonList().Count < 1)
            {
                isLoadFailed = true;
                SetErrorInfo("错误：加载公共数据失败");
            }
			yield return null;
			yield return UtilityStruct.Instance.LoadStyleData();
			SetLoadingStageValue(12f);
			yield return null;

			if (!isLoadFailed)
            {
				SetLoadingTitle("正在加载方案数据..");
                yield return ThingDownload.CaseCheckForUpdate(m_EditCaseItem, houseId, IsLoadFromApp);
                SetLoadingStageValue(20f);
                if (string.IsNullOrEmpty(m_EditCaseItem.xml_file))
                {
                    isLoadFailed = true;
                    SetErrorInfo("错误：加载方案数据失败");
                }
				yield return null;
			}
		}

		// Stage 60–98% covers the hall load; LoadCase then opens the final stage for the case
		// things.
		SetLoadingStageValue(60f);
        SetUpdateProgress(0f);
		if (!isLoadFailed)
		{
			yield return LoadCase();
		}

		if (!isLoadFailed)
        {
            SetLoadingTitle("正在启动...");
            SetLoadingStageValue(100f);
            SetUpdateProgress(1f);
			yield return null;

            if (loader)
            {
                loader.gameObject.SetActive(false);
            }

            if (m_diyScene)
            {
                // An app-supplied house name is kept only when loading came from the app;
                // otherwise the hall item's name is used.
                if(string.IsNullOrEmpty(m_diyScene.houseInfoName) || !IsLoadFromApp)
					m_diyScene.houseInfoName = m_EditCaseItem.hallItem.name;
				string movePathName = "diy_" + m_HallScene.SceneName;
                m_diyScene.SetMovePathName(movePathName, m_IsHallLayoutMode);
                // Falls back to the "good" track when the hall scene names no light-off music.
                string musicName = "good";
                if (!string.IsNullOrEmpty(m_HallScene.lightOffMusicName))
                {
                    musicName = m_HallScene.lightOffMusicName;
                }
                m_diyScene.SetMusicName(musicName, true);
                m_diyScene.enabled = true;
            }

            if (playerController)
            {
                Behaviour behaviour = playerController.GetComponent<FirstPersonController>();
			behaviour.enabled = true;
			camerarotate ca = playerController.GetComponent<camerarotate>();
			   if (ca)
			   {
				   ca.enabled = true;
			   }
            }
        }
        else
        {
            // On failure it reports "loaderror", waits two seconds and returns to the "first"
            // scene.
            SDK.ActivateButton0("loaderror");
            yield return new WaitForSeconds(2f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("first");
        }
    }

    /// <summary>
    /// Fetches the common list and downloads it, then fetches house things and downloads them. Each
    /// download loop polls the queue every 0.8 s and maps its progress onto 0.2–1.0; for example,
    /// queue progress 0.5 shows as 0.6.
    /// </summary>
    IEnumerator UpdateCommon()
    {
        yield return RequestData.RequestCommon(false);
        SetLoadingStageValue(10f);
        SetUpdateProgress(0.2f);

        if (RequestData.GetCommonList().Count < 1)
        {
            isLoadFailed = true;
            SetErrorInfo("错误：更新公共数据失败");
        } else
	    {
            DownloadFileQueue downloadQueue = ThingDownload.DownloadCommon(RequestData.GetCommonList());
            while (!downloadQueue.IsDone)
            {
                downloadQueue.Update();
                SetUpdateProgress(0.2f + downloadQueue.downloadProgresss * 0.8f);
				// Waits 0.8 s only while the queue is still busy, so the loop exits one frame
				// after completion.
				if (!downloadQueue.IsDone)
				{
					yield return new WaitForSeconds(0.8f);
				}
				else
				{
					yield return null;
                }
            }
        }
        
        yield return RequestData.RequestHouseThing(false);
		SetLoadingStageValue(15f);
		SetUpdateProgress(0.2f);
		
		// House-thing downloads run only when the list is non-empty; an empty list does not set
		// isLoadFailed.
		if(RequestData.GetHouseThingList().Count > 0)
        {
			DownloadFileQueue downloadQueue = ThingDownload.DownloadHouseThing(RequestData.GetHouseThingList(), false);
			while (!downloadQueue.IsDone)
			{
				downloadQueue.Update();
				SetUpdateProgress(0.2f + downloadQueue.downloadProgresss * 0.8f);
				if (!downloadQueue.IsDone)
				{
					yield return new WaitForSeconds(0.8f);
				}
				else
				{
					yield return null;
				}
			}
		}
	}

    /// <summary>
    /// Refreshes the case metadata, starts the download, then polls GameUpdateCase every 0.8 s
    /// while the state is Downloading. Progress maps onto 0.1–1.0.
    /// </summary>
    IEnumerator DownloadCase()
    {
        SetLoadingTitle("正在更新婚礼方案...");
        yield return ThingDownload.CaseCheckForUpdate(m_EditCaseItem, houseId, IsLoadFromApp);
        SetUpdateProgress(0.1f);

        ThingDownload.GameDownloadCase(m_EditCaseItem);
        if (string.IsNullOrEmpty(m_EditCaseItem.xml_file))
        {
            isLoadFailed = true;
            SetErrorInfo("错误：更新婚礼方案失败");
        }
        else
        {
            while (m_EditCaseItem.downstate == RDThingState.Downloading)
            {
				ThingDownload.GameUpdateCase(m_EditCaseItem);
                SetUpdateProgress(0.1f + m_EditCaseItem.downprogress * 0.9f);

                if (m_EditCaseItem.downstate == RDThingState.Downloading)
                    yield return new WaitForSeconds(0.8f);
				else
					yield return null;
            }
        }
    }

	/// <summary>
	/// m_IsLoadingCase lets Update report hall and case progress while both loads run; the hall
	/// must load first because the case things are anchored to it.
	/// </summary>
	IEnumerator LoadCase()
    {
		HBProfileManager.Instance.StartProfile();
        m_IsLoadingCase = true;
        yield return LoadHall(m_EditCaseItem.hallItem);
		SetLoadingStageValue(98f);
        SetUpdateProgress(0f);
        yield return null;

        yield return LoadCaseThings(m_EditCaseItem);
        m_IsLoadingCase = false;
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
    }


    /// <summary>
    /// A layout hall loads the shared layout bundle, parses the layout XML and builds the 3D hall.
    /// Any other hall loads its scene file together with its lightmap file. With an empty id
    /// nothing is loaded, but UpdateHallScene still runs.
    /// </summary>
    IEnumerator LoadHall(RDHallItem item)
    {
        System.DateTime starttime = System.DateTime.Now;
        SetLoadingTitle("正在加载宴会厅...");
        yield return null;
		// Reset on every hall load; only the layout path turns it back on.
		GrowHallManager.Instance.HasGrowHall = false;

        if (!string.IsNullOrEmpty(item.id))
        {
			if (item.is_layout)
			{
				m_IsHallLayoutMode = true;
				GrowHallManager.Instance.HasGrowHall = true;
				yield return LoadHallLayoutScene();
                string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
                yield return LoadHallFromXml(filePath, item);
                m_Hall3D.MakeHall3D();
            }
            else
            {
		       string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
		       string lmd_filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file_lm, item.type);
                yield return m_HallScene.LoadFromFile(filePath, lmd_filePath);
            }
        }
		
		UpdateHallScene();

		System.DateTime endtime = System.DateTime.Now;
		int usedtime = (int)(endtime - starttime).TotalMilliseconds;
        HBLog.Debug("*** load hall used time: " + usedtime / 1000f);
    }

	/// <summary>
	/// Loads the shared layout scene from the pak path that CopyStreamingAssets fills; that copy
	/// step is skipped when IsHaloHotel is set.
	/// </summary>
	IEnumerator LoadHallLayoutScene()
	{
		string filePath = Utility.GetDLCPakPath() + "WeddingHall/diyhotel.unity3d";
		yield return m_HallScene.LoadFromFile(filePath, string.Empty);
	}
	/// <summary>
	/// Layout halls take anchors from the 2D region data. Other halls use a "MakeScene" node from
	/// the loaded scene, and if no such node exists no anchors are set.
	/// </summary>
	void UpdateHallScene()
	{
		if (m_IsHallLayoutMode)
		{
			SetAreaAnchorFromHall2D(tableNum, false);
		}
		else
		{
			GameObject go = GameObject.Find("MakeScene");
			if (go)
			{
				m_CaseArea.SetAreaAnchorFromNode(go.transform);
			}
		}
	}
    /// <summary>
    /// Uses tableList unless it is empty, or unless more tables are requested than it holds and
    /// tableMaxList is larger. The request is then clamped to that list, and 0 or less means all of
    /// it. Example: with 10 and 20 tables, a request of 15 uses the max list and gives 15; a
    /// request of 25 gives 20; a request of 0 uses tableList and gives 10.
    /// </summary>
    private void SetAreaAnchorFromHall2D(int usedTableNum, bool bOnlyTables = false)
	{
		if (m_IsHallLayoutMode)
		{
			FenvoVan.CRRegion regionDefault = FenvoVan.CloseRegionManager.Instance.GetRegionWithType(true);
			var tablelist = FenvoVan.CloseRegionManager.Instance.tableList;
			if (tablelist.Count == 0 || (usedTableNum > tablelist.Count && FenvoVan.CloseRegionManager.Instance.tableMaxList.Count > tablelist.Count))
			{
				tablelist = FenvoVan.CloseRegionManager.Instance.tableMaxList;
			}
			this.tableNum = usedTableNum > tablelist.Count ? tablelist.Count : usedTableNum;
			this.tableNum = this.tableNum <= 0 ? tablelist.Count : this.tableNum;
			m_CaseArea.SetAreaAnchorFromHall2D(FenvoVan.CloseRegionManager.Instance.thingList, tablelist, regionDefault, m_Hall3D.hallRootPosition, this.tableNum, bOnlyTables);

            // The second argument is the larger of the two list sizes, so diyScene learns the most
            // tables this hall can hold.
            m_diyScene.SetTableInfo(this.tableNum, Mathf.Max(FenvoVan.CloseRegionManager.Instance.tableList.Count, FenvoVan.CloseRegionManager.Instance.tableMaxList.Count));
		}
    }
	
	/// <summary>
	/// Case XML is parsed only for items of type WeddingCase; the working area is switched to Hall
	/// in every case.
	/// </summary>
	IEnumerator LoadCaseThings(RDCaseItem item)
    {
		System.DateTime starttime = System.DateTime.Now;
		SetLoadingTitle("正在加载婚礼素材...");
        if (item.type == RDThingType.WeddingCase)
        {
		    string filePath = ThingDownload.GetThingLocalFile(item.id, item.xml_file, item.type);
            yield return LoadCaseFromXml(filePath, item);
        }

		yield return null;
		m_CaseArea.SwitchWorkingArea(WeddingAreaType.Hall);

		System.DateTime endtime = System.DateTime.Now;
		int usedtime = (int)(endtime - starttime).TotalMilliseconds;
        HBLog.Debug("*** load things used time: " + usedtime / 1000f);
    }
    
    /// <summary>
    /// Reads the WeddingCase root element: Scene elements under WeddingHall go to the hall scene,
    /// and WeddingAreas go to the case area. It yields a frame after each child, and returns
    /// without setting isLoadFailed when the file is missing.
    /// </summary>
    IEnumerator LoadCaseFromXml(string filePath, RDCaseItem item)
    {
        if (!File.Exists(filePath))
        {
            yield break;
        }
        
        XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(filePath);
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingCase").ChildNodes;

		foreach (XmlElement node in nodeList)
        {
			if (node.Name == "WeddingHall")
            {
                foreach (XmlElement xe in node)
                {
					if (xe.Name == "Scene")
                    {
						m_HallScene.LoadFromXml(xe);
                    }
                }
			}
            else if (node.Name == "WeddingAreas")
            {
                yield return m_CaseArea.LoadFromXml(node, item);
            }

            yield return null;
		}
    }

	/// <summary>
	/// The region manager loads all children before the decorations are read, because
	/// UpdateHallScene later reads its table and thing lists.
	/// </summary>
	IEnumerator LoadHallFromXml(string filePath, RDHallItem item)
	{
		if (!File.Exists(filePath))
		{
			yield break;
		}

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(filePath);
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingHall").ChildNodes;
		FenvoVan.CloseRegionManager.Instance.LoadFromXml(nodeList, true);
		foreach (XmlElement node in nodeList)
		{
			if (node.Name == "WeddingAreas")
			{
				yield return m_CaseArea.LoadDecorateFromXml(node, item);
			}

			yield return null;
		}
	}

    /// <summary>
    /// 启动加载方案
    /// </summary>
    /// <param name="CaseId"></param>
    public void StartSwitchCase(string CaseId)
    {
        // Resets the stage counters so the stage deltas in SwitchCase start from 0; for example,
        // its first SetLoadingStageValue(5) gives a 5% stage.
        this.caseId = CaseId;
        totalLoadingValue = 0;
        curLoadingValue = 0;
        StartCoroutine(SwitchCase());
    }
    /// <summary>
    /// Same sequence as LoadScene's online case path, but the hall is kept. The game is paused
    /// while the old case is unloaded and the new one loaded, and "loaded" is reported on success.
    /// </summary>
    IEnumerator SwitchCase()
    {
        HBLog.Info("-- to switch case: " + caseId);
        m_EditCaseItem = new RDCaseItem(false);
        m_EditCaseItem.id = caseId;
        if (loader)
        {
            loader.gameObject.SetActive(true);
            if (loadingGroup)
			{
				// Respects the loading-UI flag, which GotoSwitch may have changed since Start.
				loadingGroup.SetActive(showLoadingUI);
			}
        }
        m_diyScene.PauseGame();
        m_diyScene.enabled = false;

        // Stage 0–5% is marked complete immediately, since common data is not refetched.
        SetLoadingStageValue(5f);
        SetUpdateProgress(1f);

        SetLoadingStageValue(45f);
        SetUpdateProgress(0f);
        if (!isLoadFailed)
        {
            yield return DownloadCase();
        }

        SetLoadingStageValue(60f);
        SetUpdateProgress(0f);
        if (!isLoadFailed)
        {
            yield return SwitchLoadCase();
        }

        if (!isLoadFailed)
        {
            SetLoadingTitle("正在启动...");
            SetLoadingStageValue(100f);
            SetUpdateProgress(1f);
            yield return null;

            if (loader)
            {
                loader.gameObject.SetActive(false);
            }

            if (m_diyScene)
            {
                string movePathName = "diy_" + m_HallScene.SceneName;
                m_diyScene.SetMovePathName(movePathName, m_IsHallLayoutMode);
                string musicName = "good";
                if (!string.IsNullOrEmpty(m_HallScene.lightOffMusicName))
                {
                    musicName = m_HallScene.lightOffMusicName;
                }
                m_diyScene.SetMusicName(musicName, true);
                m_diyScene.enabled = true;
                m_diyScene.ResumeGame();
            }

            if (playerController)
            {
                Behaviour behaviour = playerController.GetComponent<FirstPersonController>();
                behaviour.enabled = true;
				camerarotate ca = playerController.GetComponent<camerarotate>();
				if (ca)
				{
					ca.enabled = true;
				}
            }
			yield return null;
			SDK.ActivateButton0("loaded");
        } else {
            SDK.ActivateButton0("loaderror");
			yield return new WaitForSeconds(2f);
			UnityEngine.SceneManagement.SceneManager.LoadScene("first");
        }
    }
    /// <summary>
    /// The old case's things and bundles are released before the new case loads into the same hall.
    /// </summary>
    IEnumerator SwitchLoadCase()
    {
        yield return UnloadCase();
		// Switched cases always load with hall-match mode on, whatever Start chose.
		m_CaseArea.hallMatchMode = true;
        
		HBProfileManager.Instance.StartProfile();
        m_IsLoadingCase = true;
        SetLoadingStageValue(98f);
        SetUpdateProgress(0f);
        yield return null;

        yield return LoadCaseThings(m_EditCaseItem);
        m_IsLoadingCase = false;
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
    }
    IEnumerator UnloadCase()
    {
        HBLog.Debug("--> to unload case");
		// Clears things first and waits one frame before unloading asset bundles.
		m_CaseArea.ClearThings(false);
		yield return null;
		ThingManager.UnloadAssetBundles();
	}

    /// <summary>
    /// Parses messages of the form "key=value|key=value"; pairs that do not have exactly one '=' or
    /// that have an empty value are ignored. Example: "tables=8|case=31" re-anchors 8 tables, when
    /// in layout mode, and then switches to case 31.
    /// </summary>
    void GotoSwitch(string msg)
    {
        string caseid = string.Empty;
        char[] itemSeparators = { '|' };
        char[] valueSeparators = { '=' };
        string[] sArray = msg.Split(itemSeparators);
        for (int i = 0; i < sArray.Length; i++)
        {
            string[] t = sArray[i].Split(valueSeparators);
            if (t.Length == 2)
            {
                if (!string.IsNullOrEmpty(t[1]))
                {
                    UnityEngine.Debug.Log(t[0] + "=" + t[1]);
                    if (t[0] == "case")
                    {
                        caseid = t[1];
                    }
                    else if (t[0] == "sloading")
                    {
                        int usedval = showLoadingUI ? 1 : 0;
                        // A non-numeric value makes TryParse return 0, which turns the flag off;
                        // the current-state initialiser does not survive a failed parse.
                        int.TryParse(t[1], out usedval);
                        showLoadingUI = (usedval > 0);
                    }
                    else if (t[0] == "casegrow")
                    {
                        int usedval = enableCaseGrow ? 1 : 0;
                        int.TryParse(t[1], out usedval);
                        enableCaseGrow = (usedval > 0);
                    }
                    else if (t[0] == "tables")
                    {
                        // A table change applies immediately and, in layout mode, re-anchors only
                        // the tables, before any case switch in the same message.
                        int.TryParse(t[1], out tableNum);
						if (m_IsHallLayoutMode)
						{
							SetAreaAnchorFromHall2D(tableNum, true);
							m_CaseArea.SwitchWorkingArea(WeddingAreaType.Hall);
						}
                    }
                }
            }
        }
        // casegrow takes effect here for the next load; sloading is applied when SwitchCase shows
        // the loader.
        GrowThingManager.Instance.EnableGrow = enableCaseGrow;
        // A switch starts only when a case id was given and parses to a positive number.
        if (!string.IsNullOrEmpty(caseid) && int.Parse(caseid) > 0)
        {
            StartSwitchCase(caseid);
        }
    }
}
