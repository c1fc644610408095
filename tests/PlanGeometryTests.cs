/*
 * Exercises the plan geometry directly in millimetres, with no file loaded. Outlines are built as
 * CRPoint lists closed by CRLine edges, then the tests check areas, bounding boxes, containment,
 * point insertion, splitting and merging. They also drive a CRRegionRoof by drawing and removing
 * roof lines and points, and probe CRUtility's intersection, parallel, angle and distance helpers.
 * Region is the common builder, and Hall supplies the 10 m x 8 m rectangle that several tests
 * start from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvoVan;
using UnityEngine;
using Xunit;

// L1: the plan geometry (CRUtility, CRRegion, CRRegionRoof).
public class PlanGeometryTests
{
    /// <summary>
    /// Points are added in the order given, then each is joined to the next, with the modulo
    /// wrapping the last point back to the first so n points get n edges. The area is calculated
    /// only after every point is in.
    /// </summary>
    private static CRRegion Region(params CRPoint[] points)
    {
        var region = new CRRegion("r");
        foreach (CRPoint p in points)
        {
            region.AddPoint(p);
        }
        for (int i = 0; i < points.Length; i++)
        {
            new CRLine(points[i], points[(i + 1) % points.Length]);
        }
        region.CalculateArea();
        return region;
    }

    // A 10 m x 8 m hall in mm, clockwise with y up.
    private static CRRegion Hall()
    {
        // The names a to d are read back by the chain test, which expects them in exactly this
        // order.
        return Region(new CRPoint(0, 0, "a"), new CRPoint(0, 8000, "b"), new CRPoint(10000, 8000, "c"), new CRPoint(10000, 0, "d"));
    }

    [Fact]
    public void RoofLineSplitsHallAndRemovingItMergesBack()
    {
        var roof = new CRRegionRoof();
        var events = new List<CREventType>();
        // Every event type is collected, and the list is cleared before each step, so the Add and
        // Delete checks only see that step's events.
        roof.RegisterRegionEvent((r, t) => events.Add(t), "test");
        roof.StartWithRegion(new List<CRRegion> { Hall() });
        Assert.Single(roof.regionList);

        events.Clear();
        // The line at x = 4000 runs wall to wall, leaving 4000 x 8000 = 32e6 and 6000 x 8000 =
        // 48e6 mm². The areas are sorted because the order of regionList after the split is not
        // asserted.
        CRLine line = roof.StartLine(4000, 0, 4000, 8000);
        Assert.True(line.isRoof);
        Assert.Equal(new[] { 32e6f, 48e6f }, roof.regionList.Select(r => r.area).OrderBy(a => a).ToArray());
        Assert.Contains(CREventType.Add, events);

        events.Clear();
        Assert.True(roof.RemoveLine(line));
        Assert.Single(roof.regionList);
        Assert.Equal(80e6f, roof.regionList[0].area);
        Assert.Contains(CREventType.Delete, events);
        // The end points no longer count the removed roof line.
        Assert.Equal(0, line.p1.RoofLineCount);
        Assert.Equal(0, line.p2.RoofLineCount);
    }

    [Fact]
    public void RoofLineAcrossTwoWallsFindsBothFaces()
    {
        var roof = new CRRegionRoof();
        roof.StartWithRegion(new List<CRRegion> { Hall() });
        // Drawn beyond the walls: cut at both walls, the ends outside stay dangling.
        roof.StartLine(-2000, 3000, 12000, 3000);
        // Only the stretch from x = 0 to 10000 at y = 3000 parts the hall: 10000 x 3000 = 30e6
        // below and 10000 x 5000 = 50e6 above.
        Assert.Equal(new[] { 30e6f, 50e6f }, roof.regionList.Select(r => r.area).OrderBy(a => a).ToArray());
    }

    [Fact]
    public void RemovingPointDissolvesOnlyStraightJoint()
    {
        var roof = new CRRegionRoof();
        var mid = new CRPoint(5000, 0, "m");
        // The fifth point m at (5000, 0) sits on the straight bottom wall between d and a, giving
        // five points and five edges.
        roof.StartWithRegion(new List<CRRegion> { Region(new CRPoint(0, 0), new CRPoint(0, 8000), new CRPoint(10000, 8000), new CRPoint(10000, 0), mid) });
        CRPoint joint = roof.pointList.First(p => p.x == 5000 && p.y == 0);
        CRPoint corner = roof.pointList.First(p => p.x == 0 && p.y == 0);

        // The corner where the wall turns is refused. The joint on the straight wall is dissolved,
        // leaving four lines and four points while the area stays 80e6.
        Assert.False(roof.RemovePoint(corner));
        Assert.True(roof.RemovePoint(joint));
        Assert.Equal(4, roof.lineList.Count);
        Assert.Equal(4, roof.regionList[0].withPoints.Count);
        Assert.Equal(80e6f, roof.regionList[0].CalculateArea());
    }

    [Fact]
    public void RegionAreaAndContainsOnLShape()
    {
        // Area worked out as the 4000 x 8000 left arm plus the 6000 x 4000 lower right part: 32e6
        // + 24e6 = 56e6. The point (7000, 6000) lies inside the bounding box but in the cut-out
        // corner, so it is outside the region.
        CRRegion l = Region(new CRPoint(0, 0), new CRPoint(0, 8000), new CRPoint(4000, 8000), new CRPoint(4000, 4000), new CRPoint(10000, 4000), new CRPoint(10000, 0));
        Assert.Equal(56e6f, l.area);
        Assert.Equal(new Vector2(0, 0), l.boxMin);
        Assert.Equal(new Vector2(10000, 8000), l.boxMax);
        Assert.True(l.IsInRegion(new Vector2(2000, 6000)));
        Assert.True(l.IsInRegion(new Vector2(8000, 2000)));
        Assert.False(l.IsInRegion(new Vector2(7000, 6000)));
    }

    [Fact]
    public void MaxBoxOfARoomAwayFromTheOrigin()
    {
        // The room spans x 1000 to 4000 and y 2000 to 5000. The Rect's y comes back as 5000, the
        // upper bound, with a positive height of 3000.
        Rect box = Region(new CRPoint(1000, 2000), new CRPoint(1000, 5000), new CRPoint(4000, 5000), new CRPoint(4000, 2000)).GetMaxBox();
        Assert.Equal(new[] { 1000f, 5000f, 3000f, 3000f }, new[] { box.x, box.y, box.width, box.height });
    }

    [Fact]
    public void AddPointsWithLinePutsTheChainBetweenTheEdgesEnds()
    {
        CRRegion hall = Hall();
        CRPoint a = hall.withPoints[0], b = hall.withPoints[1];
        // Along the wall a-b: m1 joined to a, m2 to m1, m3 to b.
        CRPoint m1 = new CRPoint(0, 2000, "m1"), m2 = new CRPoint(0, 4000, "m2"), m3 = new CRPoint(0, 6000, "m3");
        new CRLine(a, m1);
        new CRLine(m1, m2);
        new CRLine(m3, b);
        // The chain is passed reversed, yet it ends up as m1, m2, m3 between a and b, matching the
        // lines that join m1 to a and m3 to b.
        Assert.True(hall.AddPointsWithLine(a, b, new List<CRPoint> { m3, m2, m1 }));
        Assert.Equal(new[] { "a", "m1", "m2", "m3", "b", "c", "d" }, hall.withPoints.Select(p => p.name).ToArray());
    }

    [Fact]
    public void InsertPointOnEdgeOnly()
    {
        CRRegion hall = Hall();
        CRPoint a = hall.withPoints[0], b = hall.withPoints[1], c = hall.withPoints[2];
        // The new point on edge a-b lands right after a. In the later calls, (5000, 5000) is off
        // the line a-c, and (0.5, 0) is half a millimetre off the line x = 0 from a to m. Both are
        // refused, so the count stays five.
        Assert.True(hall.InsertPoint(a, b, new CRPoint(0, 4000, "m")));
        Assert.Equal("m", hall.withPoints[1].name);
        Assert.False(hall.InsertPoint(a, c, new CRPoint(5000, 5000)));
        Assert.False(hall.InsertPoint(a, hall.withPoints[1], new CRPoint(0.5f, 0)));
        Assert.Equal(5, hall.withPoints.Count);
    }

    [Fact]
    public void SplitAndMergeRegionAlongChain()
    {
        CRPoint a = new CRPoint(0, 0, "a"), b = new CRPoint(0, 8000, "b"), c = new CRPoint(10000, 8000, "c"), d = new CRPoint(10000, 0, "d");
        CRPoint m1 = new CRPoint(4000, 0, "m1"), m2 = new CRPoint(4000, 8000, "m2");
        CRRegion hall = Region(a, b, m2, c, d, m1);
        var cut = new CRLine(m1, m2);

        // The chain may hold points inside the region that are not on its boundary.
        List<CRRegion> parts = hall.SplitRegion(new List<CRPoint> { m1, new CRPoint(4000, 4000, "inner"), m2 });
        // Only the new part is returned: m2-c-d-m1, of 6000 x 8000 = 48e6. The hall itself shrinks
        // in place to a-b-m2-m1, of 32e6, and the inner point appears in neither outline.
        Assert.Single(parts);
        Assert.Equal(new[] { "m2", "c", "d", "m1" }, parts[0].withPoints.Select(p => p.name).ToArray());
        Assert.Equal(new[] { "a", "b", "m2", "m1" }, hall.withPoints.Select(p => p.name).ToArray());
        Assert.Equal(48e6f, parts[0].CalculateArea());
        Assert.Equal(32e6f, hall.CalculateArea());

        // Merging across the cut restores 80e6 and all six outline points, with m1 and m2 still
        // among them.
        Assert.True(hall.MergeRegion(parts[0], cut));
        Assert.Equal(80e6f, hall.CalculateArea());
        Assert.Equal(6, hall.withPoints.Count);
    }

    [Fact]
    public void IntersectionKinds()
    {
        // A single crossing gives 1, and its point is read back afterwards through
        // GetLastIntersection.
        Assert.Equal(1, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(10000, 0), new Vector2(5000, -5000), new Vector2(5000, 5000)));
        Assert.Equal(new Vector2(5000, 0), CRUtility.GetLastIntersection());
        // Collinear overlapping segments give 2.
        Assert.Equal(2, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(10000, 0), new Vector2(5000, 0), new Vector2(15000, 0)));
        // These lines do meet, at x = -10000 where 1000 + 0.1x = 0, but that point lies outside
        // both segments, so the result is 0.
        Assert.Equal(0, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(10000, 0), new Vector2(0, 1000), new Vector2(10000, 2000)));
        Vector2 p;
        // Distinct parallel segments make LineIntersection2 return false.
        Assert.False(CRUtility.LineIntersection2(new Vector2(0, 0), new Vector2(10000, 0), new Vector2(0, 1000), new Vector2(10000, 1000), out p));
    }

    [Fact]
    public void LineParallelComparesDirections()
    {
        // The same x extent, not the same way; parallel diagonals of different lengths.
        Assert.False(CRUtility.LineParallel(new Vector2(0, 0), new Vector2(1000, 0), new Vector2(0, 0), new Vector2(1000, 1000)));
        // Both directions are (1, 1) up to length, so they count as parallel despite differing
        // lengths and start points.
        Assert.True(CRUtility.LineParallel(new Vector2(0, 0), new Vector2(1000, 1000), new Vector2(0, 500), new Vector2(2000, 2500)));
    }

    [Fact]
    public void LineAngleIsMeasuredClockwise()
    {
        Vector2 o = new Vector2(0, 0), east = new Vector2(1000, 0), north = new Vector2(0, 1000);
        // From east to north, the clockwise flag gives 270 and the other setting gives 90, the two
        // summing to 360.
        Assert.Equal(270f, CRUtility.LineAngle(o, east, north, true), 3);
        Assert.Equal(90f, CRUtility.LineAngle(o, east, north, false), 3);
        Assert.Equal(180f, CRUtility.LineAngle(o, east, new Vector2(-1000, 0), true), 3);
        Vector2 proj;
        // The foot of the perpendicular from (500, 300) onto the x axis is (500, 0), at distance
        // 300.
        Assert.Equal(300f, CRUtility.DistPoint2Line(new Vector2(500, 300), o, east, out proj), 3);
        Assert.Equal(new Vector2(500, 0), proj);
    }
}
