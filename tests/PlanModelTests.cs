/*
 * Checks the plan model held by the CloseRegionManager singleton. Load reads the sample hall's
 * WeddingHall children into that shared instance, so each test that calls it works on a freshly
 * loaded plan. The tests then query regions, lines, things, tables and the roof shape, and edit
 * the plan by removing points and deleting things. The rectangle split is checked separately on
 * outlines built in code with Outline, and Point and Boxes only pick values out for assertions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FenvoVan;
using UnityEngine;
using Xunit;

// The plan model (CloseRegionManager) under V8, V9, E6-E10: load a hall file and ask it questions.
public class PlanModelTests
{
    // data/hall/sample_hall.xml: a 20 m x 12 m hall (a joint in its top wall) and a 4 m corridor on its right.
    private static CloseRegionManager Load()
    {
        var doc = new XmlDocument();
        doc.Load(Path.Combine(Path.GetDirectoryName(typeof(PlanModelTests).Assembly.Location), "data", "hall", "sample_hall.xml"));
        CloseRegionManager.Instance.LoadFromXml(doc.SelectSingleNode("WeddingHall").ChildNodes, true);
        return CloseRegionManager.Instance;
    }

    private static CRPoint Point(CRRegion region, float x, float y)
    {
        // Coordinates are matched exactly with ==, and First throws when no point matches.
        return region.withPoints.First(p => p.x == x && p.y == y);
    }

    private static CRRegion Outline(params float[] xy)
    {
        // Only points are added here, with no lines and no area calculated, which is all
        // SplitRegionToRectangles is given in these tests.
        var region = new CRRegion();
        for (int i = 0; i < xy.Length; i += 2)
        {
            region.AddPoint(new CRPoint(xy[i], xy[i + 1]));
        }
        return region;
    }

    private static (float, float, float, float)[] Boxes(List<Rect> rects)
    {
        // Tuples let Assert.Equal compare each rectangle's four values in order.
        return rects.Select(r => (r.x, r.y, r.width, r.height)).ToArray();
    }

    [Fact]
    public void LoadingSampleGivesRegionsLinesThingsAndTables()
    {
        CloseRegionManager plan = Load();
        Assert.Equal(new[] { "hall", "corridor" }, plan.regionList.Select(r => r.name));
        CRRegion hall = plan.GetRegionWithType(true);
        // The area is 20000 x 12000 = 240e6 mm².
        Assert.Equal(new object[] { "hall", 240e6f, 6000f, 2, "Sky1" }, new object[] { hall.name, hall.area, hall.hallHeight, hall.SortNum, hall.decoStyleTop });
        Assert.Equal("corridor", plan.GetRegionWithType(false).name);
        // (20000, 6000) lies on the hall's right wall, the one beside the corridor, while (10000,
        // 6000) is mid-hall and on no line.
        Assert.Equal("w4", plan.GetLineIncludePoint(new Vector2(20000, 6000)).name);
        Assert.Null(plan.GetLineIncludePoint(new Vector2(10000, 6000)));

        Assert.Equal(7, plan.thingList.Count);
        CRThing stage = plan.thingList[3];
        // The stage's width is its rule size, left out of the file.
        Assert.Equal(new object[] { CRThingType.Stage, 8000f, 4000f, 800f, 0f }, new object[] { stage.type, stage.size, stage.width, stage.height, stage.rotateAngle });
        // A mirrored thing loads with an x scale of -1.
        Assert.Equal(new Vector2(-1, 1), plan.thingList[1].scale);
        Assert.Equal(new[] { 1, 2, 3 }, plan.tableList.Select(t => t.number));
        Assert.Equal(4, plan.tableMaxList.Count);
    }

    [Fact]
    public void SplitRegionToRectanglesCoversLShapeAndNotchedShape()
    {
        CloseRegionManager plan = CloseRegionManager.Instance;
        // An L drawn anticlockwise.
        CRRegion l = Outline(0, 0, 10000, 0, 10000, 4000, 4000, 4000, 4000, 8000, 0, 8000);
        // The top arm comes first, 4000 x 4000 above y = 4000, then the full-width 10000 x 4000
        // base. Together they make 16e6 + 40e6, the L's 56e6.
        Assert.Equal(new[] { (0f, 4000f, 4000f, 4000f), (0f, 0f, 10000f, 4000f) }, Boxes(plan.SplitRegionToRectangles(l)));
        // A notch reaches up into the top rectangle from below.
        CRRegion u = Outline(0, 0, 0, 10000, 30000, 10000, 30000, 0, 20000, 0, 20000, 5000, 10000, 5000, 10000, 0);
        // The full-width top band of 30000 x 5000 comes first, then the two legs of 10000 x 5000.
        // The total is 250e6, which is the 300e6 outline minus the 10000 x 5000 notch.
        Assert.Equal(new[] { (0f, 5000f, 30000f, 5000f), (0f, 0f, 10000f, 5000f), (20000f, 0f, 10000f, 5000f) }, Boxes(plan.SplitRegionToRectangles(u)));
    }

    [Fact]
    public void RegionOfPointAndWallStyleOfEachSide()
    {
        CloseRegionManager plan = Load();
        CRRegion hall = plan.regionList[0], corridor = plan.regionList[1];
        Assert.Same(hall, plan.GetRegionIncludePoint(new Vector2(6000, 6000)));
        Assert.Same(corridor, plan.GetRegionIncludePoint(new Vector2(22000, 1000)));
        // The corridor ends at x = 24000, so (30000, 6000) lies in no region.
        Assert.Null(plan.GetRegionIncludePoint(new Vector2(30000, 6000)));

        CRPoint c = Point(hall, 20000, 12000), d = Point(hall, 20000, 0);
        int deco;
        // The style returned depends on the order of the two points: c to d gives Wall1, and d to
        // c gives Wall3.
        Assert.Equal("Wall1", plan.GetWallDecoStyle(c, d, out deco));
        Assert.Equal(0, deco);
        Assert.Equal("Wall3", plan.GetWallDecoStyle(d, c, out deco));
        plan.GetWallDecoStyle(Point(corridor, 24000, 0), d, out deco);
        Assert.Equal(2, deco);
    }

    [Fact]
    public void RemovePointDissolvesOnlyStraightJoint()
    {
        CloseRegionManager plan = Load();
        CRRegion hall = plan.regionList[0];
        // The corner at (0, 12000) is kept. The joint at (10000, 12000) on the straight top wall
        // goes, and the area stays 240e6.
        Assert.False(plan.RemovePoint(Point(hall, 0, 12000), true));
        Assert.True(plan.RemovePoint(Point(hall, 10000, 12000), true));
        Assert.Equal(4, hall.withPoints.Count);
        Assert.Equal(240e6f, hall.area);
        CRLine top = plan.GetLineIncludePoint(new Vector2(15000, 12000));
        Assert.Equal(new[] { new Vector2(0, 12000), new Vector2(20000, 12000) }, new[] { top.p1.point, top.p2.point });
    }

    [Fact]
    public void ThingAnchorsAndDeletingAThing()
    {
        CloseRegionManager plan = Load();
        CRThing stage = plan.GetThingAnchor(CRThingType.Stage, true);
        Assert.Equal(new Vector2(10000, 10000), stage.position);
        Assert.Null(plan.GetThingAnchor(CRThingType.TrussLight, true));
        Assert.NotNull(plan.GetThingAnchor(CRThingType.MainTable, true));
        // The same type is found with the flag true and not with false.
        Assert.Null(plan.GetThingAnchor(CRThingType.MainTable, false));

        Assert.True(plan.DeleteThing(stage, true));
        // A thing already deleted is refused, and the count drops from 7 to 6 only once.
        Assert.False(plan.DeleteThing(stage, true));
        Assert.Null(plan.GetThingAnchor(CRThingType.Stage, true));
        Assert.Equal(6, plan.thingList.Count);
    }

    [Fact]
    public void RoofShapeHoldsHouseLinesAndRoofLine()
    {
        CRRegionRoof first = Load().roofShape;
        // A second load replaces the first plan in the same roof shape.
        CRRegionRoof roof = Load().roofShape;
        Assert.Same(first, roof);
        // The 8 walls, two of them cut where the roof line ends on them.
        Assert.Equal(10, roof.lineList.Count(l => !l.isRoof));
        CRLine roofLine = roof.lineList.Single(l => l.isRoof);
        // The vertical roof line at x = 8000 parts the hall into 8000 x 12000 = 96e6 and 12000 x
        // 12000 = 144e6. The corridor's 4000 x 12000 = 48e6 is the third region.
        Assert.Equal(new[] { 8000f, 8000f }, new[] { roofLine.p1.x, roofLine.p2.x });
        Assert.True(roofLine.p1.isRoof && roofLine.p2.isRoof);
        Assert.False(roof.pointList.First(p => p.x == 0 && p.y == 0).isRoof);
        // The roof line parts the hall's ceiling in two.
        Assert.Equal(new[] { 48e6f, 96e6f, 144e6f }, roof.regionList.Select(r => r.area).OrderBy(a => a));
    }
}
