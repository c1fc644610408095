using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// V1-V7: the viewer as the player starts it. The diy scene is built by DiyScene.Build() with the host's prefs set
// before the first frame; LoadDiyScene loads the case from the web API stand-in and hands over to diyScene; input
// comes through the player's host commands.
public class ViewerTests : IDisposable
{
    /// <summary>
    /// Host messages from the viewer; each call to Open clears this list, so "loaded" only counts
    /// for the current load.
    /// </summary>
    private readonly List<string> m_Sdk = new List<string>();
    /// <summary>
    /// Never cleared, so scene loads stay on record across the whole test.
    /// </summary>
    private readonly List<string> m_Scenes = new List<string>();
    private readonly Host m_Host = new Host();
    private ApiServer m_Server;
    // the statics the viewer sets, put back for the other tests
    private readonly MyGlobal.GameMode m_GameMode = MyGlobal.gameMode;
    private readonly bool m_HallGrow = GrowHallManager.Instance.EnableGrow;
    private readonly bool m_CaseGrow = GrowThingManager.Instance.EnableGrow;
    private readonly bool m_LightOff = ThingObject.isLightOff;
    private readonly bool m_EnableLight = LightProperty.enableLight;

    public ViewerTests()
    {
        Scenes.SetUpHost();
        // A new server for each test. V2 stops it part way through and sets it to null, which is
        // why Dispose checks for null.
        m_Server = TestServer.Start();
    }

    public void Dispose()
    {
        Engine.ClearScene();
        Engine.onHostMessage = null;
        Engine.onLoadScene = null;
        // V2 switches the viewer offline; put it back so later tests load online.
        MySettings.IsOnlineMode = true;
        MyGlobal.gameMode = m_GameMode;
        GrowHallManager.Instance.EnableGrow = m_HallGrow;
        GrowThingManager.Instance.EnableGrow = m_CaseGrow;
        ThingObject.isLightOff = m_LightOff;
        LightProperty.enableLight = m_EnableLight;
        HtcInput.DisablePlayerMove = false;
        LoadDiyScene.IsLoadFromApp = false;
        if (m_Server != null)
        {
            m_Server.Dispose();
        }
    }

    // The diy scene, with the case the host app asks for (tips seen, no idle tour); it loads from the first frame on.
    private LoadDiyScene Open(string caseId, bool grow = false)
    {
        Engine.ClearScene();
        Engine.errors.Clear();
        m_Sdk.Clear();
        // The hooks are set before Build so messages sent on the first frame are caught.
        Engine.onHostMessage = m_Sdk.Add;
        Engine.onLoadScene = m_Scenes.Add;
        // The prefs must be in place before the first frame; V4 overrides two of them after Open
        // for that reason.
        PlayerPrefs.SetString("diycaseid", caseId);
        PlayerPrefs.SetString("diyCaseGrow", grow ? "1" : "0");
        PlayerPrefs.SetString("diyHallGrow", grow ? "1" : "0");
        PlayerPrefs.SetInt("tipsdone", 1);
        // A long idle time keeps the tour from starting on its own; V4 sets "2" to test the idle
        // start.
        PlayerPrefs.SetString("movepath_wait", "100");
        DiyScene.Build();
        return GameObject.Find("LoadDiyScene").GetComponent<LoadDiyScene>();
    }

    private void RunUntilLoaded()
    {
        // Fails the test if "loaded" is not sent within the limit.
        Assert.True(Engine.RunUntil(() => m_Sdk.Contains("loaded"), 3000));
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    private static Behaviour PlayerControl()
    {
        return Find("gameplay/Player/FPSController").GetComponent<FirstPersonController>();
    }

    [Fact]
    public void V1_LayoutCaseLoadsOnlineAndHandsOverToTheWalkThrough()
    {
        // nothing downloaded yet
        if (System.IO.Directory.Exists(Utility.GetDLCPakPath()))
        {
            System.IO.Directory.Delete(Utility.GetDLCPakPath(), true);
        }
        LoadDiyScene loader = Open("22");
        var titles = new List<string>();
        var progress = new List<string>();
        Assert.True(Engine.RunUntil(() =>
        {
            // Titles are recorded only while the loader shows and only when they change, giving
            // the stage order without repeats.
            if (loader.loader.activeSelf && titles.LastOrDefault() != loader.loadingTitle.text)
            {
                titles.Add(loader.loadingTitle.text);
            }
            if (progress.LastOrDefault() != loader.loadingText.text)
            {
                progress.Add(loader.loadingText.text);
            }
            return m_Sdk.Contains("loaded");
        }, 3000));

        // Empty titles between stages are left out.
        Assert.Equal(new[] { "正在更新公共数据...", "正在更新婚礼方案...", "正在加载宴会厅...", "正在加载婚礼素材...", "正在启动..." }, titles.Where(t => t.Length > 0));
        // the bar fills and starts again stage after stage (categories, common data and house things from 20 %, the
        // case, the hall, the things); how many fills show depends on when the downloads end
        Assert.True(progress.Count(p => p == "loading... 100%") >= 3);
        Assert.Contains("loading... 20%", progress);
        Assert.Equal(1f, loader.loadingProgress.value);
        Assert.StartsWith("loading:", m_Sdk[0]);
        Assert.False(loader.loader.activeSelf);
        Assert.True(Find("gameplay").GetComponent<diyScene>().enabled);
        Assert.True(PlayerControl().enabled);
        // the hall built from its plan, the case's things in their areas, the player at the hall's camera anchor
        Assert.True(Find("WsHall3D/hall/wall").transform.childCount > 0);
        Assert.NotNull(Find("WaCase/stagearea/2001"));
        Assert.NotNull(Find("WaCase/maintable/maintable/main table set"));
        Vector3 anchor = Find("WaCase").GetComponent<WeddingAreaCase>().GetArea(WeddingAreaType.Hall).cameraAnchor.position;
        // The player stands on the floor at the anchor's x and z, so y is 0.
        Assert.Equal(new Vector3(anchor.x, 0, anchor.z), Find("gameplay/Player").transform.position);
        Assert.Equal("Sample layout hall", Find("gameplay/Canvas/SmallMap/BackNode/HallName").GetComponent<Text>().text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V1_UnknownCaseShowsItsErrorAndGoesBackToTheFirstScene()
    {
        LoadDiyScene loader = Open("99");
        // A failed case loads the "first" scene instead of sending "loaded".
        Assert.True(Engine.RunUntil(() => m_Scenes.Contains("first"), 3000));
        Assert.Equal("错误：更新婚礼方案失败", loader.errorText.text);
        Assert.Contains("loaderror", m_Sdk);
        Assert.True(loader.loader.activeSelf);
        Assert.False(Find("gameplay").GetComponent<diyScene>().enabled);
    }

    [Fact]
    public void V2_TheSameCaseLoadsOfflineFromWhatTheOnlineRunCached()
    {
        Open("23");
        RunUntilLoaded();
        // Nothing is served from here on, so the offline load can only use what the first run
        // cached.
        m_Server.Dispose();
        m_Server = null;

        MySettings.IsOnlineMode = false;
        LoadDiyScene loader = Open("23");
        RunUntilLoaded();
        Assert.False(loader.loader.activeSelf);
        Assert.NotNull(Find("hall12/Floor"));
        Assert.NotNull(Find("WaCase/stagearea/2001"));
        Assert.NotNull(Find("WaCase/hall/hall light"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V3_GotoSwitchLoadsTheOtherCaseIntoTheHall()
    {
        Open("22");
        RunUntilLoaded();
        Behaviour control = PlayerControl();
        m_Sdk.Clear();
        m_Host.Run("send LoadDiyScene GotoSwitch case=23|tables=2|sloading=1|casegrow=1");
        // The loader shows and control stops as soon as the switch is sent, before any frame runs.
        Assert.True(Find("LoadDiyScene/Loader").activeSelf);
        Assert.False(control.isActiveAndEnabled);
        RunUntilLoaded();

        // GameObject.Find also returns null for inactive objects, so this holds whether the loader
        // is hidden or destroyed.
        Assert.Null(Find("LoadDiyScene/Loader"));
        Assert.True(control.isActiveAndEnabled);
        Assert.NotNull(Find("WaCase/hall/hall light"));
        // Case 23 has no main table set.
        Assert.Null(Find("WaCase/maintable/maintable/main table set"));
        // two tables: the main table and one guest table
        Assert.Null(Find("WaCase/guesttable/CloneTable"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V4_LightsTipsResetBackAndTheTour()
    {
        Open("23");
        // This runs after Open but before the first frame, so these values override the ones Open
        // set.
        PlayerPrefs.SetInt("tipsdone", 0);
        PlayerPrefs.SetString("movepath_wait", "2");
        RunUntilLoaded();
        MovePath tour = Find("gameplay/Player").GetComponent<MovePath>();

        // first-run tips, one step a Space; no tour while they show
        Assert.True(Find("gameplay/Canvas/TipGroup").activeSelf);
        // Each tip step needs its own Space press, and the wait lets it finish.
        for (int i = 0; i < 3; i++)
        {
            m_Host.Run("key Space");
            m_Host.Run("wait 1.5");
        }
        Assert.Null(Find("gameplay/Canvas/TipGroup"));
        Assert.Equal(1, PlayerPrefs.GetInt("tipsdone", 0));
        Assert.False(tour.IsPlaying);

        // lights off: the things' lights come on
        Light caseLight = Find("WaCase/hall/hall light").GetComponent<Light>();
        Assert.False(caseLight.enabled);
        m_Host.Run("button Fire2");
        // Fire2 sets the static isLightOff, which Dispose restores.
        Assert.True(caseLight.enabled && ThingObject.isLightOff);
        m_Host.Run("button Fire2");
        Assert.False(caseLight.enabled);

        // the tour by P, stopped by P, then again after the idle time, stopped by walking
        m_Host.Run("key P");
        Assert.True(tour.IsPlaying);
        m_Host.Run("key P");
        Assert.False(tour.IsPlaying);
        // With movepath_wait at "2", the tour starts again after the idle time.
        Assert.True(Engine.RunUntil(() => tour.IsPlaying, 90));
        // Walking input is held for three frames and then released; any walking stops the tour.
        m_Host.Run("axis Horizontal 1");
        m_Host.Run("frames 3");
        m_Host.Run("axis Horizontal 0");
        Assert.False(tour.IsPlaying);

        // reset puts the walked player back on its root; Cancel asks the host to go back
        Transform walker = PlayerControl().transform;
        // The tour and the walk have moved the player off its root at (0, 1, 0).
        Assert.NotEqual(new Vector3(0, 1, 0), walker.localPosition);
        m_Host.Run("key R");
        Assert.Equal(new Vector3(0, 1, 0), walker.localPosition);
        m_Host.Run("button Cancel");
        Assert.Contains("back", m_Sdk);
        Assert.Empty(Engine.errors);
    }

    // V1 as the host app starts it: the case as shared to the app, the app's prefs for the tables, the loading view
    // and the large map's texts.
    [Fact]
    public void V1_StartedFromTheAppReadsTheAppsPrefsAndTheSharedCase()
    {
        var asked = new List<string>();
        // The list is only touched under its lock, since the server adds to it while frames run.
        m_Server.log = line => { lock (asked) { asked.Add(line); } };
        LoadDiyScene.IsLoadFromApp = true;
        PlayerPrefs.SetString("diytables", "2");
        // With "0", the loading group is hidden after a single frame.
        PlayerPrefs.SetString("diyShowLoading", "0");
        PlayerPrefs.SetString("houseName", "Rose hall");
        PlayerPrefs.SetString("houseArea", "240");
        PlayerPrefs.SetString("houseHeight", "6");
        PlayerPrefs.SetString("houseTables", "12");
        PlayerPrefs.SetString("housePillars", "1");
        LoadDiyScene loader = Open("22");
        Engine.Frame();
        Assert.False(loader.loadingGroup.activeSelf);
        RunUntilLoaded();
        lock (asked)
        {
            // The trailing space matches case 22 exactly. A load started from the app only asks
            // v1.
            Assert.Contains(asked, l => l.StartsWith("GET /v1/program/22 "));
            Assert.DoesNotContain(asked, l => l.StartsWith("GET /v2/program/"));
        }

        // This click lands on the small map and opens the large one.
        m_Host.Run("click 170 175");
        Transform map = Find("gameplay/Canvas/Largemap").transform;
        Assert.Equal(new[] { "Rose hall", "面积：240㎡", "桌数：12桌", "层高：6m", "立柱：1" },
            new[] { "HallName", "HallInfo/InfoArea", "HallInfo/InfoTables", "HallInfo/InfoHeight", "HallInfo/InfoPillars" }.Select(p => map.Find(p).GetComponent<Text>().text));
        // two tables: the main table and one guest table, in the hall and on the map
        Assert.Single(Find("WaCase/guesttable").GetComponent<WeddingAreaTableGroup>().ChildThings);
        // Two tables means Table2 is the last one on the map.
        Assert.NotNull(map.Find("MipArea/MipRoot/Table2"));
        Assert.Null(map.Find("MipArea/MipRoot/Table3"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V5_MinimapOfTheLayoutHallWithItsButtons()
    {
        Open("22");
        RunUntilLoaded();
        Assert.Null(Find("gameplay/Canvas/Largemap"));
        // The small map's root holds two children for case 22.
        Assert.Equal(2, Find("gameplay/Canvas/SmallMap/BackNode/MipArea/MipRoot").transform.childCount);

        // the small map opens the large one, with the tables; a click on it goes back
        m_Host.Run("click 170 175");
        Assert.Null(Find("gameplay/Canvas/SmallMap"));
        // Case 22's own layout reaches Table3.
        Assert.NotNull(Find("gameplay/Canvas/Largemap/MipArea/MipRoot/Table3"));
        m_Host.Run("click 100 600");
        Assert.NotNull(Find("gameplay/Canvas/SmallMap"));

        // the host's table count: the hall and the large map hold 4 tables
        m_Sdk.Clear();
        m_Host.Run("send LoadDiyScene GotoSwitch case=22|tables=4");
        RunUntilLoaded();
        m_Host.Run("click 170 175");
        Assert.NotNull(Find("gameplay/Canvas/Largemap/MipArea/MipRoot/Table4"));
        m_Host.Run("click 100 600");

        // These clicks are the table option button, then the case option button; the click at 270
        // starts the tour.
        m_Host.Run("click 70 45");
        m_Host.Run("click 170 45");
        // Only the messages after the switch's "loaded" count. m_Sdk was cleared before the
        // switch, so IndexOf finds that load.
        Assert.Equal(new[] { "tableoption:now=4|max=4", "caseoption" }, m_Sdk.Skip(m_Sdk.IndexOf("loaded") + 1));
        m_Host.Run("click 270 45");
        Assert.True(Find("gameplay/Player").GetComponent<MovePath>().IsPlaying);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V6_MusicOfTheCaseFromTheServerFollowsTheLights()
    {
        Open("22");
        RunUntilLoaded();
        AudioSource on = Find("gameplay/LightOnMusic").GetComponent<AudioSource>();
        AudioSource off = Find("gameplay/LightOffMusic").GetComponent<AudioSource>();
        // The music clip arrives from the server after loading ends.
        Assert.True(Engine.RunUntil(() => off.clip != null, 300));
        Assert.Equal("lightoff22_v1", off.clip.name);
        Assert.True(on.isPlaying && !off.isPlaying);

        // Lights off swaps the playing track.
        m_Host.Run("button Fire2");
        Assert.True(off.isPlaying && !on.isPlaying);

        // a switched case brings its own music
        m_Sdk.Clear();
        m_Host.Run("send LoadDiyScene GotoSwitch case=23");
        RunUntilLoaded();
        Assert.True(Engine.RunUntil(() => off.clip != null && off.clip.name == "lightoff23_v1", 300));
        Assert.True(off.isPlaying);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V7_GrowAnimationPlaysThenControlReturns()
    {
        // The grow flag sets both the case grow pref and the hall grow pref.
        Open("22", true);
        RunUntilLoaded();
        Assert.False(PlayerControl().enabled);
        Assert.True(HtcInput.DisablePlayerMove);
        Assert.Null(Find("gameplay/Canvas/SmallMap"));

        Assert.True(Engine.RunUntil(() => PlayerControl().enabled, 1500));
        Assert.False(HtcInput.DisablePlayerMove);
        Assert.NotNull(Find("gameplay/Canvas/SmallMap"));
        Assert.True(Find("gameplay/Canvas/MobileSingleStickControl").GetComponent<Canvas>().enabled);
        // the hall's own grow ends too, its platform hidden
        Assert.True(Engine.RunUntil(() => !GrowHallManager.Instance.aniPlatform.activeSelf, 900));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void V7_GrowWithoutACameraFadeStillReturnsControl()
    {
        Open("22", true);
        // This is cleared before the first frame, so the grow runs with no fade at all.
        Find("gameplay").GetComponent<diyScene>().m_CameraFade = null;
        RunUntilLoaded();
        Assert.False(PlayerControl().enabled);
        Assert.True(Engine.RunUntil(() => PlayerControl().enabled, 1500));
        Assert.False(HtcInput.DisablePlayerMove);
        Assert.True(Find("gameplay/LightOnMusic").GetComponent<AudioSource>().isPlaying);
        Assert.True(Engine.RunUntil(() => !GrowHallManager.Instance.aniPlatform.activeSelf, 900));
        Assert.Empty(Engine.errors);
    }

    // E13: the stage light show of hall 12 (its bundle scene), built when case 23's hall loads, played and stopped
    // through its handlers.
    [Fact]
    public void E13_LightShowOfTheHallPlaysEachTrailInTurnAndStopPutsTheLightsBack()
    {
        Open("23");
        RunUntilLoaded();
        GameObject show = Find("hall12/LightShow");
        LightManger manager = show.GetComponent<LightManger>();
        LightAnimation[] lights = show.GetComponentsInChildren<LightAnimation>();
        // These are the first light's holder and tube, which are checked at the end of each trail.
        Transform holder = lights[0].transform.Find("Holder"), tube = lights[0].transform.Find("Holder/Tube");
        Light light = lights[0].GetComponentInChildren<Light>();
        // Built paused: nothing moves until played.
        Assert.False(manager.OnIsPlaying());
        HallTests.AssertAngle(0, holder.localEulerAngles.y);

        // Compose.xml: Curve (to 2.6 s, each light 0.2 s after the one before), Across twice (to 4.2 s),
        // DualLightAcross (to 6.2 s), FourLight (to 7.2 s); the first light at the end of each.
        m_Host.Run("send hall12/LightShow OnPlayClick");
        // At t = 2 s the show is still inside Curve, which ends at 2.6 s.
        m_Host.Run("wait 2");
        HallTests.AssertAngle(60, holder.localEulerAngles.y);
        HallTests.AssertAngle(0, tube.localEulerAngles.x);
        Assert.Equal(new Color(1, 0.3f, 0.3f, 1), light.color);
        Assert.Equal(2f, light.intensity, 3);
        // 2 + 2.2 = 4.2 s, the end of the second Across.
        m_Host.Run("wait 2.2");
        HallTests.AssertAngle(-45, holder.localEulerAngles.y);
        HallTests.AssertAngle(45, lights[1].transform.Find("Holder").localEulerAngles.y);
        HallTests.AssertAngle(-30, tube.localEulerAngles.x);
        // 4.2 + 1 = 5.2 s, part way through DualLightAcross.
        m_Host.Run("wait 1");
        HallTests.AssertAngle(30, holder.localEulerAngles.y);
        HallTests.AssertAngle(-35, tube.localEulerAngles.x);
        // 5.2 + 1.95 = 7.15 s, just before FourLight ends at 7.2 s.
        m_Host.Run("wait 1.95");
        HallTests.AssertAngle(40, holder.localEulerAngles.y);
        HallTests.AssertAngle(-45, tube.localEulerAngles.x);

        m_Host.Run("send hall12/LightShow OnStopClick");
        // Stop needs time to bring every light back to rest, white and at intensity 1.
        m_Host.Run("wait 1.1");
        Assert.False(manager.OnIsPlaying());
        foreach (LightAnimation item in lights)
        {
            HallTests.AssertAngle(0, item.transform.Find("Holder").localEulerAngles.y);
            HallTests.AssertAngle(0, item.transform.Find("Holder/Tube").localEulerAngles.x);
            Assert.Equal(Color.white, item.GetComponentInChildren<Light>().color);
            Assert.Equal(1f, item.GetComponentInChildren<Light>().intensity, 3);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void E13_ComposeFileWithCommentsBuildsItsShow()
    {
        Engine.ClearScene();
        Engine.errors.Clear();
        LightManger manager = new GameObject("LightShow").AddComponent<LightManger>();
        // Comment nodes sit both in the root and inside TweenInfo, and reading the file must pass
        // over them.
        manager.composeFileTxt = new TextAsset("<LightTween><!-- the trails --><TweenInfo><!-- one --><name>Across</name>" +
            "<Trail>Across</Trail><LoopNum>1</LoopNum></TweenInfo></LightTween>");
        // One frame lets the manager read the file before play is clicked.
        Engine.Frame();
        manager.OnPlayClick();
        Assert.True(manager.OnIsPlaying());
        Assert.Empty(Engine.errors);
    }
}
