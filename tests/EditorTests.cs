using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// E1-E5: the editor scene as the player builds it, driven by the player's host commands and mouse.
public class EditorTests
{
    /// <summary>
    /// Every request line the server logs; both the log callback and the polling in Asked lock it,
    /// since they share it.
    /// </summary>
    private readonly List<string> m_Asked = new List<string>();

    private ApiServer StartEditor()
    {
        ApiServer server = Start();
        server.log = line => { lock (m_Asked) { m_Asked.Add(line); } };
        return server;
    }

    // The editor started against the web API stand-in, as the player starts it.
    internal static ApiServer Start()
    {
        // The server starts first so that requests made while the scene builds reach it.
        ApiServer server = TestServer.Start();
        Scenes.SetUpHost();
        Engine.ClearScene();
        // Errors are cleared here so that each test's Assert.Empty(Engine.errors) covers only its
        // own editor.
        Engine.errors.Clear();
        EditorScene.Build();
        // One frame lets the components' Start methods run before the test reads the panels.
        Engine.Frame();
        return server;
    }

    private bool Asked(string text)
    {
        // True as soon as any logged line contains the text.
        return Engine.RunUntil(() => { lock (m_Asked) { return m_Asked.Exists(l => l.Contains(text)); } }, 600);
    }

    private static GameObject ProgressBack()
    {
        // The loading panel's visibility is read from this child, spelled as it is in the prefab.
        return FindUIObject.loadingProgress.transform.Find("ProgressBackGrond").gameObject;
    }

    // The host's command; then frames until the loading panel is gone and the hall has grown.
    internal static void Load(string command)
    {
        Assert.True(new Host().Run(command));
        Assert.True(Engine.RunUntil(() => !ProgressBack().activeSelf, 3000));
        // A hall that never set up a grow platform counts as grown at once.
        Assert.True(Engine.RunUntil(Grown, 900));
    }

    private static bool Grown()
    {
        GameObject platform = GrowHallManager.Instance.aniPlatform;
        // The platform is null when no grow was set up, and hidden once the grow ends.
        return platform == null || !platform.activeSelf;
    }

    internal static string Text(Transform root, string path)
    {
        // Transform.Find returns null for a wrong path, so this throws NullReferenceException
        // rather than returning an empty text.
        return root.Find(path).GetComponent<Text>().text;
    }

    internal static void Click(Transform target)
    {
        // GetWorldCorners gives the corners as bottom-left, top-left, top-right and bottom-right,
        // so corners 0 and 2 are opposite and their mean is the centre.
        Vector3[] corners = new Vector3[4];
        ((RectTransform)target).GetWorldCorners(corners);
        // The invariant culture keeps '.' as the decimal point in any locale: a 100 x 40 box with
        // its lower left at (200, 300) gives "click 250 320".
        new Host().Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}",
            (corners[0].x + corners[2].x) * 0.5f, (corners[0].y + corners[2].y) * 0.5f));
    }

    // E1: the panels found and initialised, the prefabs made under the canvas, the style table read.
    [Fact]
    public void EditorStartsWithItsPanels()
    {
        using (StartEditor())
        {
            Engine.Frames(3);
            Transform canvas = FindUIObject.topPanelManage.transform.parent;
            Assert.Same(canvas, FindUIObject.loadingProgress.transform.parent);
            Assert.False(FindUIObject.loadingProgress.gameObject.activeSelf);
            Assert.False(FindUIObject.messageTipShow.gameObject.activeSelf);
            Assert.NotNull(FindUIObject.tipLable);
            Assert.Same(FindUIObject.sceneObjParentNode, FindUIObject.axisTrans.parent);
            Assert.True(FindUIObject.uI3DRootObj.activeSelf);
            // "HallStyle/" is 10 characters long, so this checks the prefix; it throws if ResRoot
            // is shorter.
            Assert.Equal("HallStyle/", UtilityStruct.Instance.ResRoot.Substring(0, 10));
            Assert.Empty(Engine.errors);
        }
    }

    // E2: a layout hall loaded with the progress panel's texts and slider, then grown; the hall changed for a
    // scene hall (the layout scene goes); a case loaded with its hall, its things listed and shown after growing.
    [Fact]
    public void HallChangeAndCaseLoadThroughTheProgressPanel()
    {
        using (StartEditor())
        {
            Transform progress = FindUIObject.loadingProgress.transform;
            // The command does not wait, so the progress panel's first texts can be read while
            // loading is still under way.
            Assert.True(new Host().Run("hall 11"));
            Assert.Equal("加载宴会厅....", Text(progress, "ProgressBackGrond/ShowText/Name"));
            // The rate is the slider value times 100, truncated, with '%' added: 0.457 shows
            // "45%".
            Assert.Equal((int)(progress.Find("ProgressBackGrond/ShowSlider/Slider").GetComponent<Slider>().value * 100) + "%",
                Text(progress, "ProgressBackGrond/ShowText/LoadingRate"));
            Assert.True(Engine.RunUntil(() => !ProgressBack().activeSelf, 3000));
            Assert.Equal("Sample layout hall", Text(FindUIObject.topPanelManage.transform, "CaseName"));
            // The grow platform shows right after loading and hides when the hall has grown.
            Assert.True(GrowHallManager.Instance.aniPlatform.activeSelf);
            // the camera follows the virtual camera in from where the grow starts
            Vector3 cameraStart = Camera.main.transform.position;
            Assert.True(Engine.RunUntil(Grown, 900));
            Assert.True(Vector3.Distance(cameraStart, Camera.main.transform.position) > 5f);

            // "change" swaps the layout hall for a scene hall, which has no 2D/3D switch.
            Load("hall 12 change");
            Assert.Null(GameObject.Find("DiyHotel"));
            Assert.NotNull(GameObject.Find("MakeScene"));
            Assert.False(FindUIObject.topPanelManage.controllFuction.modle2DAnd3DNode.activeSelf);

            // Case 22 belongs to the layout hall, so loading it removes the scene hall again.
            Assert.True(new Host().Run("case 22"));
            Assert.True(Engine.RunUntil(() => !ProgressBack().activeSelf, 3000));
            Assert.Null(GameObject.Find("MakeScene"));
            // The name shows the case and its hall, joined by '|'.
            Assert.Equal("Sample case in the layout hall|Sample layout hall", Text(FindUIObject.topPanelManage.transform, "CaseName"));
            Transform list = FindUIObject.uI3DRootObj.transform.Find("RightPanel/ViewPort/TopPanel/ObjectList/Viewport/Content/PaltformNode");
            Assert.NotNull(list.Find("main table set"));
            GameObject backdrop = list.Find("2001").GetComponent<ObjectListItem>().GetThingObject().gameObject;
            // Each thing of the case stays hidden until the grow shows it.
            Assert.False(backdrop.activeSelf);
            Assert.True(Engine.RunUntil(() => backdrop.activeSelf && Grown(), 900));
            // a new case started in the hall loaded now stays in that hall
            WeddingManager.Instance.StartCoroutine(WeddingManager.Instance.NewCase());
            Engine.Frames(2);
            FindUIObject.topPanelManage.SetCaseOrThingName();
            // The case name is gone and only the hall's name is left.
            Assert.Equal("Sample layout hall", Text(FindUIObject.topPanelManage.transform, "CaseName"));
            Assert.Empty(Engine.errors);
        }
    }

    // E3: the waiting spinner turns, and after 60 s hides, shows the time-out message and tells the web API.
    [Fact]
    public void SpinnerTimesOutWithItsMessage()
    {
        using (StartEditor())
        {
            Transform spinner = FindUIObject.loadingWait.transform;
            new Host().Run("spinner left");
            Transform left = spinner.Find("Node/RotateImage_Left");
            // Read before waiting, so the turn over one second can be measured.
            float angle = left.localEulerAngles.z;
            new Host().Run("wait 1");
            Assert.False(spinner.Find("RotateImage").gameObject.activeSelf);
            // Adding 360 before % keeps the difference positive when the angle wraps: from 300 to
            // 40 gives (40 - 300 + 360) % 360 = 100.
            Assert.Equal(100f, (left.localEulerAngles.z - angle + 360f) % 360f, 0);
            // 61 s in all, past the 60 s time-out.
            new Host().Run("wait 60");
            Assert.False(spinner.gameObject.activeSelf);
            Assert.Equal("请求超时，加载失败", Text(FindUIObject.messageTipShow.transform, "BackGround/Message"));
            Assert.True(Asked("POST /v1/exception/notice"));
            Assert.Empty(Engine.errors);
        }
    }

    // E4: one menu item a category of the web API, the first selected and its things asked for and shown.
    [Fact]
    public void CategoryMenuShowsTheFirstCategorysThings()
    {
        using (StartEditor())
        {
            Transform menu = FindUIObject.leftPanelFuction.transform.Find("FirstMenu/Viewport/GridGroup");
            // One menu item for each of the two categories the server sends.
            Assert.True(Engine.RunUntil(() => menu.childCount == 2, 600));
            Assert.Equal("Stage", Text(menu.GetChild(0), "Text"));
            // Only the first item is highlighted; "HightLight" is spelled as it is in the prefab.
            Assert.True(menu.GetChild(0).Find("HightLight").gameObject.activeSelf);
            Assert.False(menu.GetChild(1).Find("HightLight").gameObject.activeSelf);
            // Two items of 36 plus 4, with 10 and 20 added: 110 in all.
            Assert.Equal(2 * (36f + 4f) + 10f + 20f, ((RectTransform)menu).sizeDelta.y);
            Transform things = FindUIObject.leftPanelFuction.transform.Find("ShowImage/Viewport/Content");
            Assert.True(Engine.RunUntil(() => things.childCount == 1, 600));
            Assert.Equal("backdrop", Text(things.GetChild(0), "Name"));
            Assert.Empty(Engine.errors);
        }
    }

    // E5: the 2D/3D switch of a layout hall, the anchor check with its message, the save-hall prompts.
    [Fact]
    public void LayoutHallSwitchesTo2DChecksAnchorsAndPromptsSaving()
    {
        using (StartEditor())
        {
            Load("hall 11");
            // Clicked through the mouse at the toggle's centre, so the toggle's own handler runs.
            Click(FindUIObject.topPanelManage.controllFuction.modle2DAnd3DNode.transform.Find("2DToggle"));
            Assert.False(FindUIObject.uI3DRootObj.activeSelf);
            Assert.True(FindUIObject.ui2DRootObj.activeSelf);
            // the loaded plan is drawn, centred on the screen, and takes a roof line across its hall
            Vector3 centre = Vector3.zero;
            foreach (Transform point in FindUIObject.pointAreaRect)
            {
                // The mean position of the plan's points.
                centre += point.position / FindUIObject.pointAreaRect.childCount;
            }
            Assert.Equal(7, FindUIObject.pointAreaRect.childCount);
            // The expected centre is 20 pixels left of and below the screen's centre, with half a
            // pixel of slack.
            Assert.True(Vector3.Distance(new Vector3(Screen.width * 0.5f - 20, Screen.height * 0.5f - 20), centre) < 0.5f);
            // With the roof tool chosen, the two clicks draw a line across the hall, which leaves
            // four roof regions.
            Click(FindUIObject.drawClassicManage.transform.Find("SkyDivide"));
            new Host().Run("click " + TwoDTests.At(10000, 12000));
            new Host().Run("click " + TwoDTests.At(10000, 0));
            Assert.Equal(4, FenvoVan.CloseRegionManager.Instance.roofShape.regionList.Count);
            Click(FindUIObject.topPanelManage.controllFuction.modle2DAnd3DNode.transform.Find("3DToggle"));
            Assert.True(FindUIObject.uI3DRootObj.activeSelf);

            // The layout hall already has a food anchor, so the check returns true and shows its
            // tip.
            Assert.True(FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Food, true, MyGlobal.foodAnchorExistTip));
            Assert.Equal(MyGlobal.foodAnchorExistTip, Text(FindUIObject.messageTipShow.transform, "BackGround/Message"));
            Click(FindUIObject.messageTipShow.transform.Find("BackGround/OkButton"));
            Assert.False(FindUIObject.messageTipShow.gameObject.activeSelf);

            // Saving as keeps the 2D view open, and the dialog carries the save-as title.
            FindUIObject.TipSaveAs2DDrawHall();
            Assert.True(FindUIObject.ui2DRootObj.activeSelf);
            Assert.Equal("另存户型", Text(FindUIObject.save2DHall.transform, "BackGround/Title"));
            FindUIObject.TipSave2DDrawHall();
            // Saving fills the name field with the loaded hall's name.
            Assert.Equal("Sample layout hall", FindUIObject.save2DHall.transform.Find("BackGround/NameInput").GetComponent<InputField>().text);

            Load("hall 12 change");
            // In the scene hall the stage check returns false and shows no message.
            Assert.False(FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Stage, true, MyGlobal.stageAnchorExistTip));
            Assert.False(FindUIObject.messageTipShow.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }
    }

    // E4's error path: a category the web API has no things for empties the things shown.
    [Fact]
    public void CategoryWithoutThingsShowsNone()
    {
        using (StartEditor())
        {
            Transform things = FindUIObject.leftPanelFuction.transform.Find("ShowImage/Viewport/Content");
            // Waits for the first category's one thing, so that the emptying that follows can be
            // seen.
            Assert.True(Engine.RunUntil(() => things.childCount == 1, 600));
            // Category 2, page 1 and an empty string, as the request line asserted next shows.
            LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(2, 1, string.Empty);
            Assert.True(Asked("parent_category_id=2&page=1"));
            Assert.True(Engine.RunUntil(() => things.childCount == 0, 600));
            Assert.Empty(Engine.errors);
        }
    }
}
