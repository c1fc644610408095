using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using FenvoVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// E6-E10: the 2D editors of the player's editor scene (EditorScene.Build) on the sample plan, driven by the
// player's mouse and key commands (Host). The plan is loaded as a hall load loads it and shown as after one.
public class TwoDTests
{
    private const string Canvas2D = "Canvas/2DDrawHall/UIRoot/";
    private const string Panel = Canvas2D + "UIPlaneRoot/AttributePlane/BackGround/Property/";

    /// <summary>
    /// One Host is shared by all tests, which run one at a time.
    /// </summary>
    private static readonly Host s_Host = new Host();

    // The editor scene with the sample plan in its 2D view; disposing it drops the scene (and its plan listeners).
    private sealed class Editor2D : System.IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the server is up before the
        /// scene is built.
        /// </summary>
        private readonly ApiServer m_Server = TestServer.Start();

        public Editor2D()
        {
            // Clearing first keeps a scene or errors left by an earlier test from counting here.
            Engine.ClearScene();
            Engine.errors.Clear();
            // the statics as a fresh run has them
            FindUIObject.drawLineType = DrawLineUtility.DrawLineType.HouseType;
            SkyDivideManage.brushType = SkyDivideManage.BrushType.None;
            EditorScene.Build();
            // Two frames let the new scene run its first updates before the plan is loaded.
            Engine.Frames(2);
            LoadSamplePlan();
            FindUIObject.Show2DOr3DUIPlaneNode(false);
            OperationControll.InitGridBack();
            OperationControll.Focus2DDrawCenter();
            Engine.Frame();
        }

        public void Dispose()
        {
            // The scene is dropped before the server it talks to.
            Engine.ClearScene();
            m_Server.Dispose();
        }
    }

    private static void LoadSamplePlan()
    {
        var doc = new XmlDocument();
        doc.Load(Path.Combine(Path.GetDirectoryName(typeof(TwoDTests).Assembly.Location), "data", "hall", "sample_hall.xml"));
        CloseRegionManager.Instance.LoadFromXml(doc.SelectSingleNode("WeddingHall").ChildNodes, true);
    }

    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            s_Host.Run(command);
        }
    }

    private static string XY(Vector2 p)
    {
        // InvariantCulture keeps the decimal point a dot for the host's parser.
        return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
    }

    // The screen position of a plan point (mm) as the canvas shows it now.
    private static Vector2 ScreenOf(float x, float y)
    {
        RectTransform area = FindUIObject.pointAreaRect;
        // This is worked out on every call, so it follows the current zoom and pan. Only
        // lossyScale.x is used, so the canvas is taken to scale the same on both axes.
        return (Vector2)area.position + new Vector2(x, y) * PointLineManage.narrowConversion * area.lossyScale.x;
    }

    internal static string At(float x, float y)
    {
        return XY(ScreenOf(x, y));
    }

    // The screen centre of an object of the scene.
    private static string On(string path)
    {
        var corners = new Vector3[4];
        ((RectTransform)GameObject.Find(path).transform).GetWorldCorners(corners);
        // GetWorldCorners gives bottom-left first and top-right third, so their midpoint is the
        // centre.
        return XY((corners[0] + corners[2]) * 0.5f);
    }

    private static CRRegionRoof Roof
    {
        get { return CloseRegionManager.Instance.roofShape; }
    }

    private static CRRegion RoofRegionAt(float x, float y)
    {
        // Single throws unless exactly one roof region holds the point.
        return Roof.regionList.Single(r => r.IsInRegion(new Vector2(x, y)));
    }

    // E6: two clicks draw a roof line that splits the sky regions, shown at once; a right-click puts the brush
    // down; a roof point left between two roof lines shows its tip and a double-click deletes it.
    [Fact]
    public void SkyDivideDrawsARoofLineAndDeletesAStraightRoofPoint()
    {
        using (new Editor2D())
        {
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/SkyDivide"));
            // The sample's roof line at x 8000 and the corridor make 3 sky regions.
            Assert.Equal(3, FindUIObject.skyDivPlaneRect.childCount);
            // The line runs from the left wall to the roof line at x 8000, and the mouse move
            // between the clicks drives the preview. It splits the left part of the hall, giving 4
            // regions.
            Run("click " + At(0, 6000), "mouse " + At(5000, 6300), "click " + At(8000, 6000));
            Assert.Equal(4, Roof.regionList.Count);
            Assert.Equal(4, FindUIObject.skyDivPlaneRect.childCount);
            CRPoint joint = Roof.pointList.Single(p => Vector2.Distance(p.point, new Vector2(8000, 6000)) < 1);
            // The joint meets both halves of the old roof line and the new line.
            Assert.Equal(3, joint.withLines.Count(l => l.isRoof));

            // The trailing 1 is the right button.
            Run("click " + At(2000, 9000) + " 1");
            Assert.Equal(SkyDivideManage.BrushType.None, SkyDivideManage.brushType);
            Assert.False(FindUIObject.drawClassicManage.tipControllNode.activeSelf);
            // Clicking the new line and pressing Delete removes it, leaving 3 regions. The joint
            // now sits between two roof lines in line, so it can be deleted.
            Run("click " + At(4000, 6000), "key Delete");
            Assert.Equal(3, Roof.regionList.Count);
            Assert.True(joint.isRoof && joint.CanDelete());

            Run("mouse " + At(8000, 6000));
            Assert.True(FindUIObject.tipLable.gameObject.activeSelf);
            // Two clicks on the same spot make the double-click. The two halves join back into the
            // one roof line.
            Run("click " + At(8000, 6000), "click " + At(8000, 6000));
            Assert.DoesNotContain(joint, Roof.pointList);
            Assert.Single(Roof.lineList, l => l.isRoof);
            Assert.False(FindUIObject.tipLable.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }
    }

    // E7: the wheel zooms about the mouse from 30 % to 300 %, a middle drag pans, and the fit puts it back.
    [Fact]
    public void SkyCanvasZoomsAboutTheMousePansAndResets()
    {
        using (new Editor2D())
        {
            // The right-click at 640 500 puts the brush down, so later clicks do not draw.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/SkyDivide"), "click 640 500 1");
            Vector2 mouse = ScreenOf(14000, 6000);
            // Scroll 0.5 takes the zoom from 1 to 1.5. The plan point under the mouse stays within
            // 0.01 of where it was.
            Run("mouse " + XY(mouse), "scroll 0.5");
            Assert.Equal(1.5f, FindUIObject.screenNodeParent.localScale.x, 3);
            Assert.True(Vector2.Distance(mouse, ScreenOf(14000, 6000)) < 0.01f);
            Assert.Equal("150%", FindUIObject.drawClassicManage.transform.Find("ScaleLable").GetComponent<Text>().text);

            Vector3 before = FindUIObject.screenNode.position;
            // The trailing 2 is the middle button, which pans.
            Run("drag " + XY(mouse) + " 700 400 2");
            Assert.NotEqual(before, FindUIObject.screenNode.position);

            // Scroll 5 would pass 300 % and stops at 3. Scroll -9 stops at 0.3.
            Run("scroll 5");
            Assert.Equal(3f, FindUIObject.screenNodeParent.localScale.x);
            Run("scroll -9");
            Assert.Equal(0.3f, FindUIObject.screenNodeParent.localScale.x, 3);
            OperationControll.InitGridBack();
            Assert.Equal(1f, FindUIObject.screenNodeParent.localScale.x);
            Assert.Equal("100%", FindUIObject.drawClassicManage.transform.Find("ScaleLable").GetComponent<Text>().text);
            // the wheel goes on from the reset grid's 100 %
            Run("scroll 1");
            SkyDivideControll.InitGridBack();
            // 1.5 rather than 2.5 shows that the earlier scroll 1 was undone by the reset.
            Run("scroll 0.5");
            Assert.Equal(1.5f, FindUIObject.screenNodeParent.localScale.x, 3);
            Assert.Empty(Engine.errors);
        }
    }

    // E8: a sky region's layout set in its panel is written to its CRRegion, and kept when the sky is shown again.
    [Fact]
    public void SkyRegionPanelWritesTheLayoutToTheRegion()
    {
        using (new Editor2D())
        {
            const string area = Panel + "SkyDivNode/AreaNode/";
            // The right-click puts the brush down, so the click at (14000, 6000) picks the region
            // instead of drawing.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/SkyDivide"), "click 640 500 1", "click " + At(14000, 6000));
            Run("click " + On(area + "ThingType/BlendThing"), "click " + On(area + "SortParam/StyleFill"), "click " + On(area + "SortParam/ChangeAB"));
            Run("click " + On(area + "ShowSortNode/Viewport/Content/2"));
            // The two size drop-downs are set directly, not through the host.
            GameObject.Find(area + "SizeNode/MainSize/Dropdown").GetComponent<Dropdown>().value = 1;
            GameObject.Find(area + "SizeNode/CeilSize/Dropdown").GetComponent<Dropdown>().value = 2;
            CRRegion region = RoofRegionAt(14000, 6000);
            Assert.Equal(new[] { 1, 1, 1, 2, 1, 2 }, new[] { region.BlendNum, region.IsStyle, region.IsChangePos, region.SortNum, region.MainSize, region.SecondSize });

            // Leaving the sky view and coming back rebuilds the sky. The region is fetched again,
            // and the panel's toggles show the kept values.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/HouseType"), "click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/SkyDivide"));
            Run("click 640 500 1", "click " + At(14000, 6000));
            region = RoofRegionAt(14000, 6000);
            Assert.Equal(new[] { 1, 1, 1, 2, 1, 2 }, new[] { region.BlendNum, region.IsStyle, region.IsChangePos, region.SortNum, region.MainSize, region.SecondSize });
            Assert.True(GameObject.Find(area + "ThingType/BlendThing").GetComponent<Toggle>().isOn);
            Assert.Empty(Engine.errors);
        }
    }

    // E9: the attribute panel shows the selected area, wall or table, and what is typed reaches the plan with the
    // change event; a number that does not parse is left out.
    [Fact]
    public void AttributePanelWritesToThePlanAndSendsTheChange()
    {
        using (new Editor2D())
        {
            var changed = new List<string>();
            FindUIObject.show2DProperty.onPropertyChange.AddListener(t => changed.Add(t.name));
            // In the house view, (17000, 8000) picks the hall.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/HouseType"), "click " + At(17000, 8000));
            InputField height = GameObject.Find(Panel + "BackNode/AreaNode/Height/InputField").GetComponent<InputField>();
            // The field shows hallHeight / 50: 6000 shows 120, and typing 100 gives 5000.
            Assert.Equal("120", height.text);
            GameObject.Find(Panel + "BackNode/AreaNode/AreaName/InputField").GetComponent<InputField>().text = "迎宾区";
            height.text = "100";
            // "1o0" does not parse, so the 5000 stays.
            height.text = "1o0";
            CRRegion hall = CloseRegionManager.Instance.regionList[0];
            Assert.Equal(2, hall.hallClass);
            Assert.Equal(5000f, hall.hallHeight);

            // (24000, 9000) lies on w7, the corridor's right wall.
            Run("click " + At(24000, 9000));
            GameObject.Find(Panel + "BackNode/LineNode/WallType/InputField").GetComponent<InputField>().text = "虚拟墙";
            UILine w7 = FindUIObject.lineAreaRect.Find("w7").GetComponent<UILine>();
            Assert.Equal(1, w7.Crline.wallType);
            // the wall's segment takes its colour, not the root that covers the canvas
            Assert.Equal(w7.hideWallColor, w7.transform.Find("Line").GetComponent<Image>().color);
            Run("click " + At(5000, 3000));
            GameObject.Find(Panel + "BackNode/ElementNode/TableId/InputField").GetComponent<InputField>().text = "7";
            Assert.Equal(7, CloseRegionManager.Instance.tableList.Single(t => t.position == new Vector2(5000, 3000)).number);
            Assert.Contains("w7", changed);
            // The hall and table edits arrive named Plane(Clone), at least three of them, beside
            // w7's.
            Assert.True(changed.Count(n => n == "Plane(Clone)") >= 3);
            Assert.Empty(Engine.errors);
        }
    }

    // E10: dragging a wall moves it with its points, the door on it, the region it closes and the ceiling.
    [Fact]
    public void DraggingAWallMovesItInThePlan()
    {
        using (new Editor2D())
        {
            // w7 is dragged from x 24000 toward 26000. One more frame lets the move take effect.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/HouseType"), "drag " + At(24000, 9000) + " " + At(26000, 9000), "frames 1");
            CRLine wall = FindUIObject.lineAreaRect.Find("w7").GetComponent<UILine>().Crline;
            // Only x > 24000 is asserted, not the exact end x, and the wall stays vertical.
            Assert.True(wall.p1.x > 24000 && wall.p1.x == wall.p2.x);
            // The door on the wall keeps the wall's x.
            Assert.Equal(wall.p1.x, CloseRegionManager.Instance.thingList.Single(t => t.type == CRThingType.SingleDoor).position.x);
            UIPoint corner = FindUIObject.pointAreaRect.Cast<Transform>().Select(t => t.GetComponent<UIPoint>()).Single(p => p.crpoint == wall.p1);
            Assert.True(Vector2.Distance(ScreenOf(wall.p1.x, wall.p1.y), corner.transform.position) < 0.01f);
            Assert.Contains(Roof.pointList, p => p.x == wall.p1.x);
            Assert.True(Roof.isEdited);
            // The hall stays; the corridor widens with the wall.
            float[] areas = CloseRegionManager.Instance.regionList.Select(r => r.area).ToArray();
            Assert.Equal(240e6f, areas[0]);
            // The corridor area is (x - 20000) x 12000; an x of 26000 gives 72e6.
            Assert.Equal((wall.p1.x - 20000) * 12000, areas[1], 0);
            // No drag going on: nothing moves.
            float x = wall.p1.x;
            CloseRegionManager.Instance.MovingLine(500);
            Assert.Equal(x, wall.p1.x);
            Assert.Empty(Engine.errors);
        }
    }

    // An element in a small region inside a larger one stands in the small one: a pillar whose length is typed
    // takes that region's height.
    [Fact]
    public void APillarInANestedRegionTakesThatRegionsHeight()
    {
        using (new Editor2D())
        {
            var doc = new XmlDocument();
            // The square e-h, 4000 on a side, lies inside the hall. The pillar at (6000, 6000) is
            // inside both, and their heights are 6000 and 4500.
            doc.LoadXml("<WeddingHall><point name='a' x='0' y='0'/><point name='b' x='0' y='12000'/><point name='c' x='20000' y='12000'/>"
                + "<point name='d' x='20000' y='0'/><point name='e' x='4000' y='4000'/><point name='f' x='4000' y='8000'/><point name='g' x='8000' y='8000'/>"
                + "<point name='h' x='8000' y='4000'/><region name='hall' withPoints='a b c d' hallHeight='6000'/>"
                + "<region name='inner' withPoints='e f g h' hallHeight='4500'/><thing type='Pillar' position='6000,6000'/></WeddingHall>");
            CloseRegionManager.Instance.LoadFromXml(doc.DocumentElement.ChildNodes, true);
            // The new plan needs the view centred again before clicks can land on it.
            OperationControll.Focus2DDrawCenter();
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/HouseType"), "click " + At(6000, 6000));
            GameObject.Find(Panel + "BackNode/ElementNode/Length/InputField").GetComponent<InputField>().text = "20";
            // 90 = 4500 / 50, the inner region's height, whereas the hall's 6000 would show 120.
            Assert.Equal("90", GameObject.Find(Panel + "BackNode/ElementNode/Height/InputField").GetComponent<InputField>().text);
            Assert.Empty(Engine.errors);
        }
    }

    // The drawing rules E6 rests on: a first click off every line and point starts nothing, a second click closer
    // than the least spacing draws nothing, and a right-click drops the started line and its preview.
    [Fact]
    public void ClicksOffTheLinesOrTooCloseDrawNothing()
    {
        using (new Editor2D())
        {
            // (14000, 6000) is inside a region but on no line or point, so no line starts.
            Run("click " + On(Canvas2D + "UIPlaneRoot/ShowUIThing/SkyDivide"), "click " + At(14000, 6000));
            Assert.Equal(0, SkyDivideManage.ClickCount);
            // The first click on the bottom wall starts a line. The second is only 300 mm along,
            // under the least spacing, so only the sample's roof line exists.
            Run("click " + At(14000, 0), "click " + At(14300, 0));
            Assert.Equal(1, SkyDivideManage.ClickCount);
            Assert.Single(Roof.lineList, l => l.isRoof);
            // The right-click drops the started line and hides its scaleLine preview.
            Run("click " + At(14000, 6000) + " 1");
            Assert.Equal(0, SkyDivideManage.ClickCount);
            Assert.False(SkyDivideManage.scaleLine.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }
    }

    // The roof-point rule the tip and the double-click rest on: a point is a roof point while a roof line meets
    // it; and a rebuilt roof (on entering the sky view) keeps the values of each region that holds an old one.
    [Fact]
    public void RoofPointsFollowRoofLinesAndRebuiltRegionsKeepTheirValues()
    {
        // This test uses the plan model alone, with no editor scene.
        LoadSamplePlan();
        // The line runs from (0, 6000) on the left wall to the roof line at x 8000.
        CRLine drawn = Roof.StartLine(0, 6000, 8000, 6000);
        Assert.True(drawn.p1.isRoof && drawn.p2.isRoof);
        CRPoint wallPoint = drawn.p1;
        Roof.RemoveLine(drawn);
        Assert.False(wallPoint.isRoof);

        RoofRegionAt(14000, 6000).SortNum = 4;
        RoofRegionAt(2000, 6000).MainSize = 2;
        // Rebuilding from the house regions keeps the values of the regions that held old ones.
        // The corridor's region at (22000, 6000) was never set, so it keeps 0.
        Roof.StartWithRegion(CloseRegionManager.Instance.regionList);
        Assert.Equal(4, RoofRegionAt(14000, 6000).SortNum);
        Assert.Equal(2, RoofRegionAt(2000, 6000).MainSize);
        Assert.Equal(0, RoofRegionAt(22000, 6000).SortNum);
    }
}
