using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using AnimatSpace;
using DrawLineUtility;
using FenvoVan;
using UnityEngine;
using Xunit;

// V8, L2, L3 and the hall part of V7, on the style table and prefabs under Resources: the hall built from its
// plan, ceilings, the decoration stretch, the hall's grow animation.
public class HallTests
{
    /// <summary>
    /// Floats within 1e-4 count as equal; GetHashCode returns 0 for every value so that near values
    /// also hash alike, as the IEqualityComparer contract requires.
    /// </summary>
    private class FloatNear : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 1e-4f; }
        public int GetHashCode(float f) { return 0; }
    }

    private static void ReadStyles()
    {
        // Steps LoadStyleData to its end at once, outside the player loop; the values it yields
        // are ignored.
        System.Collections.IEnumerator read = UtilityStruct.Instance.LoadStyleData();
        while (read.MoveNext())
        {
        }
    }

    // A style's prefab, found through the style table, in the scene.
    private static GameObject Style(HallElementType type, string name, Transform parent = null)
    {
        ReadStyles();
        StylePrefab style = UtilityStruct.Instance.GetHallTyple(type).GetStylePrefab(name, true);
        // The prefab's Resources path is the style root followed by the style's template path.
        return Object.Instantiate(Resources.Load<GameObject>(UtilityStruct.Instance.ResRoot + style.template1Path), parent);
    }

    private static string Data(string dir, string file)
    {
        return Path.Combine(Path.GetDirectoryName(typeof(HallTests).Assembly.Location), "data", dir, file);
    }

    // A clean scene and the sample plan read from its hall file as LoadDiyScene reads it.
    private static void SamplePlan()
    {
        TestHost.Init();
        // The scene and errors are cleared before the plan is loaded, so nothing from earlier
        // tests is counted.
        Engine.ClearScene();
        Engine.errors.Clear();
        var plan = new XmlDocument();
        plan.Load(Data("hall", "sample_hall.xml"));
        CloseRegionManager.Instance.LoadFromXml(plan.SelectSingleNode("WeddingHall").ChildNodes, true);
        ReadStyles();
    }

    // The hall that Hall3D (on "WsHall3D", started) builds from the plan.
    private static Hall3D BuildHall(bool grow)
    {
        // HasGrowHall decides whether the hall's parts are registered to grow.
        GrowHallManager.Instance.EnableGrow = true;
        GrowHallManager.Instance.HasGrowHall = grow;
        Hall3D hall3D = new GameObject("WsHall3D").AddComponent<Hall3D>();
        // This frame runs Hall3D's Start before MakeHall3D is called.
        Engine.Frame();
        hall3D.MakeHall3D();
        Engine.Frame();
        return hall3D;
    }

    private static Bounds RendererBounds(Transform node)
    {
        Renderer[] renderers = node.GetComponentsInChildren<Renderer>();
        // Starts from the first renderer, so a node without renderers throws
        // IndexOutOfRangeException.
        Bounds bounds = renderers[0].bounds;
        foreach (Renderer r in renderers)
        {
            bounds.Encapsulate(r.bounds);
        }
        return bounds;
    }

    // Whether the stretches [x, y] cover [from, to] with no gap over 1 cm.
    private static bool Covers(IEnumerable<Vector2> spans, float from, float to)
    {
        // reach is how far the stretches sorted by start have covered [from, to] without a gap.
        float reach = from;
        foreach (Vector2 span in spans.OrderBy(s => s.x))
        {
            // A stretch starting more than 1 cm past reach leaves a gap: [0, 2] then [2.005, 5]
            // covers [0, 5], but [0, 2] then [2.5, 5] stops at 2.
            if (span.x > reach + 0.01f)
            {
                break;
            }
            reach = Mathf.Max(reach, span.y);
        }
        // With no stretches, only a range shorter than 1 cm counts as covered.
        return reach >= to - 0.01f;
    }

    private static float[] Ys(Transform node, string prefix)
    {
        // The local y of active children whose names start with the prefix, in ascending order.
        return node.Cast<Transform>().Where(t => t.name.StartsWith(prefix) && t.gameObject.activeSelf).Select(t => t.localPosition.y).OrderBy(y => y).ToArray();
    }

    // The centres of the named tiles, in the board's frame.
    private static Vector3[] Centres(MultiSkyProperty board, string name)
    {
        // Taken in the board's frame so the results do not depend on where the board is placed.
        return board.GetComponentsInChildren<Transform>().Where(t => t.name == name).Select(t => board.transform.InverseTransformPoint(t.position)).ToArray();
    }

    private static void AssertNear(Vector3[] expected, Vector3[] found)
    {
        Assert.Equal(expected.Length, found.Length);
        for (int i = 0; i < found.Length; i++)
        {
            // Compared in order, each within 1 mm.
            Assert.True(Vector3.Distance(expected[i], found[i]) < 1e-3f, expected[i] + " expected, " + found[i].x + "," + found[i].y + "," + found[i].z + " found");
        }
    }

    private static bool Near(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b) < 1e-3f;
    }

    internal static void AssertAngle(float expected, float angle)
    {
        // Maps the difference into [-180, 180): 359 against 1 gives ((358 % 360) + 540) % 360 -
        // 180 = -2. The 540 keeps it positive even where C#'s % returns a negative value.
        Assert.True(Mathf.Abs(((angle - expected) % 360 + 540) % 360 - 180) < 0.5f, expected + " expected, " + angle + " found");
    }

    [Fact]
    public void MakeHall3DBuildsTheSamplePlanCentred()
    {
        SamplePlan();
        Hall3D hall3D = BuildHall(false);
        Transform hall = hall3D.transform.Find("hall");
        // The offset that puts the plan's corner where the hall ends up centred.
        Vector3 root = hall3D.hallRootPosition;
        CloseRegionManager plan = CloseRegionManager.Instance;
        List<CRThing> doors = plan.thingList.Where(t => t.type == CRThingType.DoubleDoor || t.type == CRThingType.SingleDoor).ToList();

        // Along each wall of each region, the pieces facing into it (pilasters and corner fillers aside) cover the wall
        // from corner to corner but for the openings of its doors, and none reaches past a corner or into an opening.
        foreach (CRRegion region in plan.regionList)
        {
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                // The last point wraps around to the first, closing the region.
                CRPoint a = region.withPoints[i], b = region.withPoints[(i + 1) % region.withPoints.Count];
                int deco;
                plan.GetWallDecoStyle(a, b, out deco);
                // Walls with a decoration style are not checked here.
                if (deco != 0)
                {
                    continue;
                }
                // Plan millimetres become metres, and the plan's y becomes world z.
                Vector3 start = new Vector3(a.x, 0, a.y) * 0.001f + root;
                float length = Vector2.Distance(a.point, b.point) * 0.001f;
                Vector3 along = new Vector3(b.x - a.x, 0, b.y - a.y).normalized;
                // along turned about y: (x, z) becomes (z, -x), so along +x gives inward -z, the
                // side taken as inside the region.
                Vector3 inward = new Vector3(along.z, 0, -along.x);
                var spans = new List<Vector2>();
                foreach (Transform piece in hall.Find("wall"))
                {
                    Bounds bounds = RendererBounds(piece);
                    float off = Vector3.Dot(bounds.center - start, inward);
                    float s0 = Vector3.Dot(bounds.min - start, along), s1 = Vector3.Dot(bounds.max - start, along);
                    // A piece counts for this wall when its centre lies 0 to 0.45 m inside the
                    // wall line and its midpoint lies between the corners with 1 mm of slack.
                    if (!piece.name.StartsWith("WallPillar") && off > 0 && off < 0.45f && s0 + s1 > -2e-3f && s0 + s1 < 2 * length + 2e-3f)
                    {
                        spans.Add(new Vector2(Mathf.Min(s0, s1), Mathf.Max(s0, s1)));
                    }
                }
                // Each door on this wall opens from its centre less half its size to its centre
                // plus half, in metres, sorted by start.
                var openings = doors.Where(d => CRUtility.IsInRectangle(d.position, a.point, b.point)).Select(d => new Vector2(Vector2.Distance(a.point, d.position) - d.size * 0.5f, Vector2.Distance(a.point, d.position) + d.size * 0.5f) * 0.001f).OrderBy(o => o.x).ToList();
                var walls = new List<Vector2>();
                float from = 0;
                foreach (Vector2 opening in openings)
                {
                    // The wall stretches between the openings: a 10 m wall with a door from 4 m to
                    // 6 m gives [0, 4] and [6, 10].
                    walls.Add(new Vector2(from, opening.x));
                    from = opening.y;
                }
                walls.Add(new Vector2(from, length));
                string edge = region.name + " " + a.point + "-" + b.point;
                Assert.True(walls.All(w => Covers(spans, w.x, w.y)), edge + " not covered");
                // No piece may reach more than 1 cm past a corner or into an opening.
                Assert.True(spans.All(s => s.x > -0.01f && s.y < length + 0.01f && openings.All(o => s.y < o.x + 0.01f || s.x > o.y - 0.01f)), edge + " overrun");
            }
        }

        // The double door, in the wall between the hall and the corridor, built from each side facing into its region, its
        // two leaves opened on the side it opens to (rotateAngle 90: +y, the corridor); the single door in the outside
        // wall built once, closed.
        MultiDoorProperty[] built = hall.Find("door").GetComponentsInChildren<MultiDoorProperty>();
        Assert.Equal(3, built.Length);
        // Sorted by forward.x, so the side facing -x comes first.
        MultiDoorProperty[] dual = built.Where(d => Vector3.Distance(d.transform.position, new Vector3(20, 0, 6) + root) < 1e-3f).OrderBy(d => d.transform.forward.x).ToArray();
        Assert.Equal(2, dual.Length);
        AssertNear(new[] { new Vector3(-1, 0, 0), Vector3.right }, dual.Select(d => d.transform.forward).ToArray());
        Assert.All(dual, d => Assert.Equal(new object[] { MultiDoorProperty.DoorType.DualDoor, true, false, DoorProperty.OpenDoorType.Door_Minus90, DoorProperty.OpenDoorType.Door_Plus90 },
            new object[] { d.doorType, d.twoDoor.gameObject.activeSelf, d.singleDoor.gameObject.activeSelf, d.twoDoor.openDoorType, d.twoDoor.openDoorType_1 }));
        // Only the side facing +x, into the corridor, shows both opened leaves.
        Assert.Equal(new[] { false, true }, dual.Select(d => d.twoDoor.openDoorObj.activeSelf && d.twoDoor.openDoorObj_1.activeSelf));
        MultiDoorProperty single = built.Single(d => Vector3.Distance(d.transform.position, new Vector3(24, 0, 3) + root) < 1e-3f);
        Assert.Equal(new object[] { MultiDoorProperty.DoorType.SingleDoor, true, false, DoorProperty.OpenDoorType.Close },
            new object[] { single.doorType, single.singleDoor.gameObject.activeSelf, single.twoDoor.gameObject.activeSelf, single.singleDoor.openDoorType });
        AssertNear(new[] { new Vector3(-1, 0, 0) }, new[] { single.transform.forward });

        // The pillar, of the plan's size, the hall's height.
        Transform pillar = hall.Find("pillar").GetChild(0);
        AssertNear(new[] { new Vector3(6, 0, 6) + root, new Vector3(0.6f, 1, 0.6f) }, new[] { pillar.position, pillar.localScale });
        Assert.Equal(6f, RendererBounds(pillar).max.y, 3);

        // Each rectangle of each region: a ceiling at the region's height 0.3 m inside the walls, tiled within it, and
        // floor tiles covering it.
        MultiSkyProperty[] ceilings = hall.Find("skyFloor").GetComponentsInChildren<MultiSkyProperty>();
        Transform[] floors = hall.Find("floor").Cast<Transform>().ToArray();
        int rects = 0;
        foreach (CRRegion region in plan.regionList)
        {
            foreach (Rect rect in plan.SplitRegionToRectangles(region))
            {
                rects++;
                // The ceiling's corner is 0.3 m in from the rectangle's xMin and yMax, at the
                // region's height.
                Vector3 corner = new Vector3(rect.xMin * 0.001f + 0.3f, region.hallHeight * 0.001f, rect.yMax * 0.001f - 0.3f) + root;
                MultiSkyProperty ceiling = ceilings.Single(c => Vector3.Distance(c.transform.position, corner) < 1e-3f);
                // A 10000 x 6000 mm rectangle gives a 9.4 m by 5.4 m ceiling.
                Assert.Equal(new[] { rect.width * 0.001f - 0.6f, rect.height * 0.001f - 0.6f }, new[] { ceiling.Length, ceiling.Width }, new FloatNear());
                Vector3[] tiles = Centres(ceiling, "Main(Clone)");
                Assert.NotEmpty(tiles);
                // The board's z runs negative from its corner, so every tile stays more than 1.2 m
                // from each edge.
                Assert.All(tiles, t => Assert.True(t.x > 1.2f && t.x < ceiling.Length - 1.2f && t.z < -1.2f && t.z > 1.2f - ceiling.Width));
                Transform floor = floors.Single(f => Vector3.Distance(f.position, new Vector3(rect.xMin * 0.001f, 0, rect.yMax * 0.001f) + root) < 1e-3f);
                Bounds[] floorTiles = floor.GetComponentsInChildren<Renderer>().Select(r => r.bounds).ToArray();
                // mm² times 1e-6 is m², so the tiles' areas add up to the rectangle's area, to two
                // places; with every tile inside it, this leaves no gap.
                Assert.Equal(rect.width * rect.height * 1e-6f, floorTiles.Sum(t => t.size.x * t.size.z), 2);
                Assert.All(floorTiles, t => Assert.True(t.min.x > rect.xMin * 0.001f + root.x - 1e-3f && t.max.x < rect.xMax * 0.001f + root.x + 1e-3f && t.min.z > rect.yMin * 0.001f + root.z - 1e-3f && t.max.z < rect.yMax * 0.001f + root.z + 1e-3f));
            }
        }
        // Exactly one ceiling and one floor for each rectangle.
        Assert.Equal(new[] { rects, rects }, new[] { ceilings.Length, floors.Length });

        // Lights on a 10 m grid at half height, none within 5 m of another.
        Vector3[] lights = hall.Find("light").Cast<Transform>().Select(t => t.position - root).ToArray();
        AssertNear(new[] { new Vector3(5, 3, 6), new Vector3(15, 3, 6), new Vector3(22, 2, 6) }, lights);
        Assert.True(lights.All(l => lights.All(m => m == l || Vector3.Distance(l, m) >= 5)));

        // Centred: the hall's middle at the origin, its bounds its own (the plan's origin is its corner).
        Bounds all = RendererBounds(hall);
        Assert.Equal(root, hall.localPosition);
        Assert.True(Mathf.Abs(all.center.x) < 1e-3f && Mathf.Abs(all.center.z) < 1e-3f, all.center.ToString());
        // Hall3D.bounds_3D is static, and is compared here with the hall's own bounds.
        Assert.Equal(all.size.x, Hall3D.bounds_3D.size.x, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ComputePutStretchesAWallToItsHeight()
    {
        GameObject brick = Style(HallElementType.Wall, "Wall1");
        LayoutDecProperty layout = brick.GetComponent<LayoutDecProperty>();
        layout.Height = 6;
        layout.ComputePut();
        // Over the 0.1 m skirting, 1.2 m boards up to 0.2 m under the top; the 0.9 m left is filled, its texture
        // tiled to its new length.
        Transform panel = brick.transform.Find("Middle/Panel");
        Transform fill = panel.Find("Fill");
        Assert.Equal(6f, brick.transform.Find("Top").localPosition.y);
        // Height 6: 6 - 0.1 - 0.2 leaves 5.7, which holds four boards of 1.2 m (4.8 m) and a 0.9 m
        // fill.
        Assert.Equal(new[] { 0f, 1.2f, 2.4f, 3.6f }, Ys(panel, "Board"), new FloatNear());
        // The fill sits above the four boards, at 4 x 1.2 = 4.8 m.
        Assert.Equal(new Vector3(0, 4.8f, 0), fill.localPosition);
        Assert.Equal(0.9f, fill.localScale.y, 4);
        Assert.Equal(0.9f, fill.GetComponentInChildren<MeshRenderer>().materials[0].GetVector("_Tiling").y, 4);

        // Stretched again, lower: the boards copied before are gone.
        layout.Height = 3;
        layout.ComputePut();
        Assert.Equal(new[] { 0f, 1.2f }, Ys(panel, "Board"), new FloatNear());
        // Height 3: 2.7 leaves two boards and 2.7 - 2.4 = 0.3 m of fill.
        Assert.Equal(0.3f, fill.localScale.y, 4);
    }

    [Theory]
    [InlineData(MultiSkyProperty.CeilingSortTyle.SquareTiling, new[] { 2.404f, -1.702f, 5f, -1.702f, 7.596f, -1.702f, 2.404f, -4.298f, 5f, -4.298f, 7.596f, -4.298f })]
    [InlineData(MultiSkyProperty.CeilingSortTyle.TwoTiling, new[] { 2.404f, -3f, 5f, -3f, 7.596f, -3f })]
    [InlineData(MultiSkyProperty.CeilingSortTyle.Only, new[] { 5f, -3f })]
    public void CreateSkyTemplateTilesTheRectangle(MultiSkyProperty.CeilingSortTyle sort, float[] mainXZ)
    {
        MultiSkyProperty board = Style(HallElementType.SkyBoard, "Sky1").GetComponent<MultiSkyProperty>();
        board.SortTyle = sort;
        board.Length = 10;
        board.Width = 6;
        board.CreateSkyTemplate(0.3f);
        // The centres are symmetric about the board's middle (5, -3): 5 ± 2.596 across, and -3 ±
        // 1.298 down for two rows.
        AssertNear(Enumerable.Range(0, mainXZ.Length / 2).Select(i => new Vector3(mainXZ[2 * i], 0, mainXZ[2 * i + 1])).ToArray(), Centres(board, "Main(Clone)"));
        // Borders of secondary tiles and fillers, and the 0.3 m edge: all within the rectangle and its edge; the
        // templates hidden.
        Assert.Subset(new HashSet<string>(board.transform.Cast<Transform>().Select(t => t.name)), new HashSet<string> { "Left(Clone)", "Right(Clone)", "Up(Clone)", "Down(Clone)" });
        foreach (Renderer r in board.GetComponentsInChildren<Renderer>())
        {
            // Every renderer stays within the board, its 0.3 m edge and 1 cm of slack.
            Assert.InRange(r.bounds.min.x, -0.31f, 10.31f);
            Assert.InRange(r.bounds.max.x, -0.31f, 10.31f);
            Assert.InRange(r.bounds.min.z, -6.31f, 0.31f);
            Assert.InRange(r.bounds.max.z, -6.31f, 0.31f);
        }
        Assert.False(board.MainCeilingObj.activeSelf || board.FillObj.activeSelf || board.CeilList.Any(c => c.CeilingObj.activeSelf));
    }

    [Fact]
    public void SortMethodLaysSingleAndBlendCeilings()
    {
        new GameObject("Root");
        // The boards sit in a ceiling root away from the world origin, as in a centred hall.
        Transform ceiling = new GameObject("skyFloor").transform;
        ceiling.position = new Vector3(3, 6, 2);

        // Single, layout 2: a grid of main tiles centred in the 10 m x 6 m board, style strips between them.
        MultiSkyProperty single = Style(HallElementType.SkyBoard, "Sky1", ceiling).GetComponent<MultiSkyProperty>();
        single.Length = 10;
        single.Width = 6;
        AlgorithmUtility.Instance.SortMethod(single, 0, 0, SortType.SORT_2, FillThingType.OnlyThing, true);
        AssertNear(new[] { new Vector3(2.404f, 0, -1.702f), new Vector3(5f, 0, -1.702f), new Vector3(7.596f, 0, -1.702f), new Vector3(2.404f, 0, -4.298f), new Vector3(5f, 0, -4.298f), new Vector3(7.596f, 0, -4.298f) }, Centres(single, "Main(Clone)"));

        // Blend, layout 1: the main tile (A) in the middle, grids of the chosen secondary tile (B = 1) around it.
        MultiSkyProperty blend = Style(HallElementType.SkyBoard, "Sky1", ceiling).GetComponent<MultiSkyProperty>();
        blend.Length = 10;
        blend.Width = 6;
        AlgorithmUtility.Instance.SortMethod(blend, 0, 1, SortType.SORT_1, FillThingType.BlendThing);
        Assert.Equal(new[] { new Vector3(5, 0, -3) }, Centres(blend, "Main(Clone)"));
        // Secondary index 1 lays copies named Ceil2(Clone) and none of Ceil1.
        Assert.Empty(Centres(blend, "Ceil1(Clone)"));
        Vector3[] around = Centres(blend, "Ceil2(Clone)");
        Assert.NotEmpty(around);
        // Every secondary tile lies inside the board and more than 1.2 m from the main tile's
        // centre in x or z.
        Assert.All(around, c => Assert.True(c.x > 0 && c.x < 10 && c.z < 0 && c.z > -6 && (Mathf.Abs(c.x - 5) > 1.2f || Mathf.Abs(c.z + 3) > 1.2f)));

        // Single, layout 6 with style strips, one tile wide: as many tiles as fit with their strips, within the board.
        MultiSkyProperty column = Style(HallElementType.SkyBoard, "Sky1", ceiling).GetComponent<MultiSkyProperty>();
        column.Length = 4;
        column.Width = 7.3f;
        AlgorithmUtility.Instance.SortMethod(column, 0, 0, SortType.SORT_6, FillThingType.OnlyThing, true);
        Vector3[] tiles = Centres(column, "Main(Clone)");
        // 7.3 m takes two tiles, each centred at least 1.2 m from either end.
        Assert.Equal(2, tiles.Length);
        Assert.All(tiles, c => Assert.InRange(c.z, -7.3f + 1.2f, -1.2f));

        // Blend, layout 9: rows of each tile, the filler beside them textured to its size.
        MultiSkyProperty rows = Style(HallElementType.SkyBoard, "Sky1", ceiling).GetComponent<MultiSkyProperty>();
        rows.Length = 10;
        rows.Width = 6;
        AlgorithmUtility.Instance.SortMethod(rows, 0, 1, SortType.SORT_9, FillThingType.BlendThing);
        Transform[] fills = rows.GetComponentsInChildren<Transform>().Where(t => t.name == "Fill(Clone)").ToArray();
        Assert.NotEmpty(fills);
        // Each fill's _Tiling holds its local x and z scale, so its texture is not stretched.
        Assert.All(fills, f => Assert.Equal(new Vector4(f.localScale.x, f.localScale.z, 0, 0), f.GetComponentInChildren<MeshRenderer>().materials[0].GetVector("_Tiling")));
    }

    [Fact]
    public void SortFallbackFillsOnlyAroundTheCentredTile()
    {
        new GameObject("Root");
        // Boards where a 2.4 m tile fits but not with its 0.2 m style strips (single layouts 2 and 3, blend layouts 3
        // and 4): the tile in the middle, the fills on its four sides not over it.
        foreach (var (sort, type, length, width) in new[] { (SortType.SORT_2, FillThingType.OnlyThing, 3f, 2.5f), (SortType.SORT_3, FillThingType.OnlyThing, 3f, 2.5f), (SortType.SORT_3, FillThingType.BlendThing, 3f, 2.5f), (SortType.SORT_4, FillThingType.BlendThing, 2.5f, 3f) })
        {
            MultiSkyProperty board = Style(HallElementType.SkyBoard, "Sky1").GetComponent<MultiSkyProperty>();
            board.Length = length;
            board.Width = width;
            AlgorithmUtility.Instance.SortMethod(board, 0, 1, sort, type, true);
            AssertNear(new[] { new Vector3(length / 2, 0, -width / 2) }, Centres(board, "Main(Clone)"));
            Bounds tile = RendererBounds(board.transform.Find("Main(Clone)"));
            foreach (string side in new[] { "Left(Clone)", "Right(Clone)", "Up(Clone)", "Down(Clone)" })
            {
                Bounds fill = RendererBounds(board.transform.Find(side));
                // A fill overlapping the tile by more than 1 cm in x, in z and in height counts as
                // lying over it.
                Assert.False(fill.min.x < tile.max.x - 0.01f && fill.max.x > tile.min.x + 0.01f && fill.min.z < tile.max.z - 0.01f && fill.max.z > tile.min.z + 0.01f, sort + " " + type + " " + side + " " + fill);
            }
        }
    }

    [Fact]
    public void BlendRowsTooNarrowForTheirStyledTilesAreFilled()
    {
        new GameObject("Root");
        // Blend layouts 9 (rows) and 10 (columns), 1.4 m style strips, 2.5 m across the rows: neither tile fits with its
        // strips, so the board is one fill.
        foreach (var (sort, length, width) in new[] { (SortType.SORT_9, 10f, 2.5f), (SortType.SORT_10, 2.5f, 6f) })
        {
            MultiSkyProperty board = Style(HallElementType.SkyBoard, "Sky1").GetComponent<MultiSkyProperty>();
            board.Length = length;
            board.Width = width;
            board.StyleFillWidth = 1.4f;
            AlgorithmUtility.Instance.SortMethod(board, 0, 0, sort, FillThingType.BlendThing, true);
            Assert.Empty(Centres(board, "Main(Clone)"));
            Bounds filled = RendererBounds(board.transform.Find("Left(Clone)"));
            // The single Left(Clone) fill spans the whole board, within 1 cm.
            Assert.True(Mathf.Abs(filled.size.x - length) < 0.01f && Mathf.Abs(filled.size.z - width) < 0.01f, filled.ToString());
        }
    }

    // Where each piece of a board's layout lies, in the board's frame.
    private static Vector3[] Laid(MultiSkyProperty board)
    {
        // Renderers come back in hierarchy order, so two layouts can be compared point by point.
        return board.GetComponentsInChildren<Renderer>().Select(r => board.transform.InverseTransformPoint(r.transform.position)).ToArray();
    }

    [Fact]
    public void CreateSkyTemplateLaysOutAMovedOrTurnedBoardAlike()
    {
        foreach (MultiSkyProperty.CeilingSortTyle sort in new[] { MultiSkyProperty.CeilingSortTyle.SquareTiling, MultiSkyProperty.CeilingSortTyle.TwoTiling })
        {
            MultiSkyProperty board = Style(HallElementType.SkyBoard, "Sky1").GetComponent<MultiSkyProperty>();
            board.SortTyle = sort;
            board.Length = 10;
            board.Width = 6;
            board.CreateSkyTemplate(0.3f);
            Vector3[] laid = Laid(board);
            // Moved in its parent: tiles, strips and edges alike shifted by its local position.
            board.transform.localPosition = new Vector3(2, 0, 0);
            board.CreateSkyTemplate(0.3f);
            AssertNear(laid.Select(p => p + new Vector3(2, 0, 0)).ToArray(), Laid(board));
            // Turned: the same layout on the board.
            board.transform.localPosition = Vector3.zero;
            board.transform.localRotation = Quaternion.Euler(0, 90, 0);
            board.CreateSkyTemplate(0.3f);
            // The same positions as before, in the board's frame.
            AssertNear(laid, Laid(board));
        }
    }

    // A decoration of one run along the axis: a 2 m piece (scaled by its count) and a filler (scaled to its length).
    private static MiddleProperty Run(MiddleProperty.DirectionType axis, MiddleProperty.LayoutType layout)
    {
        // Built as Deco / Middle / Run, with a 2 m piece and 0.5 m of spacing.
        LayoutDecProperty deco = new GameObject("Deco").AddComponent<LayoutDecProperty>();
        Transform middle = new GameObject("Middle").transform;
        middle.SetParent(deco.transform);
        MiddleProperty run = new GameObject("Run").AddComponent<MiddleProperty>();
        run.transform.SetParent(middle);
        run.direction = axis;
        run.layoutType = layout;
        run.layoutStruct.ChangeObj = new GameObject("Piece");
        run.layoutStruct.ChangeObj.transform.SetParent(run.transform);
        run.layoutStruct.fillObj = new GameObject("Fill");
        run.layoutStruct.fillObj.transform.SetParent(run.transform);
        run.layoutStruct.changSize = 2;
        run.layoutStruct.changSpace = 0.5f;
        return run;
    }

    [Fact]
    public void ARunShorterThanAPieceShowsItsRest()
    {
        foreach (MiddleProperty.DirectionType axis in new[] { MiddleProperty.DirectionType.XAxis, MiddleProperty.DirectionType.YAxis })
        {
            // The unit vector along the run's axis.
            Vector3 one = axis == MiddleProperty.DirectionType.XAxis ? Vector3.right : Vector3.up;
            // Change layout, 1.5 m: no whole piece, the piece stretched to the rest shows.
            MiddleProperty change = Run(axis, MiddleProperty.LayoutType.Change);
            LayoutDecProperty deco = change.GetComponentInParent<LayoutDecProperty>();
            deco.Height = 1.5f;
            deco.ComputePut();
            Transform rest = change.transform.Find("Piece(Clone)");
            Assert.True(rest.gameObject.activeSelf && !change.layoutStruct.ChangeObj.activeSelf, axis.ToString());
            // 1.5 m of a 2 m piece is a scale of 0.75 along the axis, that is 1 - 0.25.
            AssertNear(new[] { Vector3.one - 0.25f * one }, new[] { rest.localScale });

            // OnlyChange within 2-4 m, 1.5 m: under the least, the filler over the 1.5 m.
            MiddleProperty only = Run(axis, MiddleProperty.LayoutType.OnlyChange);
            only.layoutStruct.isLimiteMax = true;
            only.layoutStruct.min = 2;
            only.layoutStruct.max = 4;
            deco = only.GetComponentInParent<LayoutDecProperty>();
            deco.Height = 1.5f;
            deco.ComputePut();
            Assert.True(only.layoutStruct.fillObj.activeSelf && !only.layoutStruct.ChangeObj.activeSelf, axis.ToString());
            // Below the 2 m least, the filler is scaled to 1.5 along the axis, that is 1 + 0.5.
            AssertNear(new[] { Vector3.one + 0.5f * one }, new[] { only.layoutStruct.fillObj.transform.localScale });
        }
    }

    [Fact]
    public void EachDoorLayoutShowsItsDoorAfterAnother()
    {
        MultiDoorProperty door = Style(HallElementType.Door, "Door1").GetComponent<MultiDoorProperty>();
        // A multi door of one leaf hides the two-leaf door; a dual door then shows it.
        door.doorType = MultiDoorProperty.DoorType.MultiDoor;
        door.doorNum = 1;
        // Each layout runs after another so that it must undo what the one before it hid.
        door.CreateMultiDoorData();
        door.doorType = MultiDoorProperty.DoorType.DualDoor;
        door.CreateMultiDoorData();
        Assert.Equal(new[] { true, false }, new[] { door.twoDoor.gameObject.activeSelf, door.singleDoor.gameObject.activeSelf });
        // Two leaves hide the single door; a single door then shows it.
        door.doorType = MultiDoorProperty.DoorType.MultiDoor;
        door.doorNum = 2;
        door.CreateMultiDoorData();
        door.doorType = MultiDoorProperty.DoorType.SingleDoor;
        door.CreateMultiDoorData();
        Assert.Equal(new[] { false, true }, new[] { door.twoDoor.gameObject.activeSelf, door.singleDoor.gameObject.activeSelf });
    }

    [Fact]
    public void HallPartsGrowFromHiddenToInPlace()
    {
        Engine.errors.Clear();
        GrowHallManager grow = GrowHallManager.Instance;
        // Clears the registrations of earlier tests so they do not join this grow.
        grow.OnClear();
        grow.HasGrowHall = true;
        // Parts of one region as Hall3D registers them: a wall brick and a filler, a door, a ceiling, a floor.
        Transform hall = new GameObject("hall").transform;
        Transform aniRoot = new GameObject("AniRoot").transform;
        grow.CreateHallAreaAni(new CRRegion("hall"));
        GameObject wall = Style(HallElementType.Wall, "Wall1", hall);
        wall.GetComponent<LayoutDecProperty>().Height = 5;
        wall.GetComponent<LayoutDecProperty>().ComputePut();
        grow.AddHallTempList(HallAreaType.Wall, aniRoot, wall);
        GameObject fill = Object.Instantiate(Resources.Load<GameObject>("HallStyle/WallFill"), hall);
        fill.GetComponent<LayoutDecProperty>().Height = 5;
        fill.GetComponent<LayoutDecProperty>().ComputePut();
        fill.transform.localPosition = new Vector3(1, 0, 0);
        fill.transform.localScale = new Vector3(0.5f, 1, 1);
        grow.AddHallTempList(HallAreaType.WallFill, aniRoot, fill);
        MultiDoorProperty door = Style(HallElementType.Door, "Door1", hall).GetComponent<MultiDoorProperty>();
        door.Height = 5;
        door.doorType = MultiDoorProperty.DoorType.DualDoor;
        door.CreateMultiDoorData();
        door.transform.localPosition = new Vector3(4, 0, 0);
        grow.AddHallTempList(HallAreaType.Door, aniRoot, door.gameObject);
        MultiSkyProperty sky = Style(HallElementType.SkyBoard, "Sky1", hall).GetComponent<MultiSkyProperty>();
        sky.Length = 6;
        sky.Width = 4;
        sky.CreateSkyTemplate(0.3f);
        sky.transform.localPosition = new Vector3(0, 5, 4);
        grow.AddHallTempList(HallAreaType.SkyBoard, aniRoot, sky.gameObject);
        Transform floor = new GameObject("floorNode").transform;
        floor.SetParent(hall);
        for (int i = 0; i < 6; i++)
        {
            // Six tiles placed on a 3 x 2 grid at 1 m spacing, centred from (0.5, -0.5) to (2.5,
            // -1.5).
            Style(HallElementType.Floor, "Floor1", floor).transform.localPosition = new Vector3(i % 3 + 0.5f, 0, -(i / 3) - 0.5f);
        }
        grow.AddHallTempList(HallAreaType.Floor, aniRoot, floor.gameObject, 3, 2, 3);
        // The box spans the 6 m x 4 m ceiling at 5 m height, like the parts registered above.
        grow.CreatePlatemBox(new Bounds(new Vector3(3, 2.5f, 2), new Vector3(6, 5, 4)), aniRoot, hall.position);
        // Every part and every object under AniRoot is hidden before playing.
        grow.OnHide();
        GameObject[] parts = { wall, fill, door.gameObject, sky.gameObject, floor.gameObject };
        Assert.True(parts.All(p => !p.activeSelf) && aniRoot.Cast<Transform>().All(p => !p.gameObject.activeSelf));

        HallAniManageTime hallAni = new GameObject("GrowAnimate").AddComponent<HallAniManageTime>();
        Vector3 wallAt = wall.transform.position;
        // Played twice, as after a case is loaded into the same hall.
        for (int run = 0; run < 2; run++)
        {
            // Reset before each play, so the second run starts from the same state as the first.
            hallAni.InitAnimatTime();
            hallAni.OnComplate(() => grow.aniPlatform.SetActive(false));
            hallAni.OnAniPlay();
            Engine.Frame();
            // The wall's stand-in grows from the floor while the wall, its face hidden, waits to slide in.
            Transform wallProxy = aniRoot.Find("Wall");
            Assert.True(wallProxy.gameObject.activeSelf && wallProxy.localScale.y < 0.2f && grow.aniPlatform.activeSelf);
            // While waiting, the wall sits one unit along its forward vector from where it stands.
            Assert.Equal(wallAt + wall.transform.forward, wall.transform.position);
            Assert.True(Engine.RunUntil(() => !hallAni.IsPlaying(), 300));
            Assert.True(parts.All(p => p.activeSelf) && wall.transform.Cast<Transform>().All(c => c.gameObject.activeSelf));
            Assert.Equal(wallAt, wall.transform.position);
            Assert.True(aniRoot.Cast<Transform>().All(p => !p.gameObject.activeSelf));
            Assert.True(floor.GetComponentsInChildren<MeshRenderer>().All(r => r.enabled));
            // The ceiling's copies end back at local y 0.
            Assert.True(sky.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).All(t => t.gameObject.activeSelf && t.localPosition.y == 0));
            Assert.True(door.twoDoor.gameObject.activeSelf && !door.singleDoor.gameObject.activeSelf);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CopiedAreasKeepTheirOwnPartLists()
    {
        Transform aniRoot = new GameObject("AniRoot").transform;
        var areas = new[] { new HallAreaAni(), new HallAreaAni() };
        foreach (HallAreaAni area in areas)
        {
            area.AddHallTempList(HallAreaType.Wall, aniRoot, Style(HallElementType.Wall, "Wall1"));
        }
        var all = new HallAreaAni();
        // Copying appends the lists to the area it is copied into.
        all.CopyListData(areas[0]);
        all.CopyListData(areas[1]);
        Assert.Equal(2, all.GetHallTemplateList(HallAreaType.Wall).Count);
        // The source area's lists keep their one part under both getters.
        Assert.Equal(new[] { 1, 1 }, new[] { areas[0].GetHallTemplateList(HallAreaType.Wall).Count, areas[0].GetHallTemplateList(HallAreaType.Wall, false).Count });
    }

    // The viewer's objects for the grow as its scene and LoadDiyScene hold them: the player, its camera with the brain
    // (off), the virtual camera following its target and aiming at its centre, and "GrowAnimate".
    private static Transform GrowObjects()
    {
        Transform camera = new GameObject("FirstPersonCharacter").transform;
        camera.SetParent(new GameObject("Player").transform);
        camera.localPosition = new Vector3(0, 1.8f, 0);
        camera.gameObject.AddComponent<Camera>();
        camera.gameObject.AddComponent<Cinemachine.CinemachineBrain>().enabled = false;
        var virtualCamera = new GameObject("VirtualCamera").AddComponent<Cinemachine.CinemachineVirtualCamera>();
        virtualCamera.m_Follow = new GameObject("CameraTarget").transform;
        virtualCamera.m_LookAt = new GameObject("CameraCenter").transform;
        virtualCamera.m_Follow.SetParent(virtualCamera.transform);
        virtualCamera.m_LookAt.SetParent(virtualCamera.transform);
        GameObject grow = new GameObject("GrowAnimate");
        grow.AddComponent<CaseAniManageTime>();
        grow.AddComponent<HallAniManageTime>();
        grow.AddComponent<CameraMoveAni>();
        return camera;
    }

    // diyScene's start of the grow; counts the ends it is told of.
    private static int[] PlayGrow()
    {
        GameObject grow = GameObject.Find("GrowAnimate");
        HallCaseAniManage.Instance.PlayCaseHallAni(grow.GetComponent<CaseAniManageTime>(), grow.GetComponent<HallAniManageTime>());
        // An array, so the counter the handler bumps can still be read after the method returns.
        int[] ends = { 0 };
        HallCaseAniManage.Instance.OnPlayEnd += () => ends[0]++;
        return ends;
    }

    // The viewer's grow as LoadDiyScene and diyScene set it up: the grow objects, the case "WaCase", the sample hall
    // built, anchored, the sample case (its stage growing: the arch from below at layer 2, the prop zoomed at layer 3)
    // loaded into it, the player at the hall's camera anchor.
    private static WeddingAreaCase GrowScene(bool hallGrows, out Hall3D hall3D, out Transform camera)
    {
        SamplePlan();
        camera = GrowObjects();
        WeddingAreaCase wc = new GameObject("WaCase").AddComponent<WeddingAreaCase>();
        wc.InitCase("WaCase", "方案", false);
        hall3D = BuildHall(hallGrows);

        CloseRegionManager plan = CloseRegionManager.Instance;
        wc.SetAreaAnchorFromHall2D(plan.thingList, plan.tableList, plan.GetRegionWithType(true), hall3D.hallRootPosition, plan.tableList.Count);
        // The lamp bundle is copied to the local path the case loader looks up.
        string lamp = ThingDownload.GetThingLocalFile("5001", "lamp.unity3d", RDThingType.Thing);
        Directory.CreateDirectory(Path.GetDirectoryName(lamp));
        File.Copy(Data("case", "lamp.unity3d"), lamp, true);
        // Unity refuses to load one asset bundle twice, so any bundle left from an earlier test is
        // unloaded first.
        ThingManager.UnloadAssetBundles();
        ShaderPropertyTable.InitShaderProperty();
        var item = new RDCaseItem(false);
        item.thingList["5001"] = new RDThingAsset { id = "5001", asset_file = "lamp.unity3d" };
        var doc = new XmlDocument();
        doc.Load(Data("case", "sample_case.xml"));
        GrowThingManager.Instance.EnableGrow = true;
        wc.StartCoroutine(wc.LoadFromXml((XmlElement)doc.SelectSingleNode("WeddingCase/WeddingAreas"), item));
        Assert.True(Engine.RunUntil(() => wc.IsLoadDone, 100));
        wc.SwitchWorkingArea(WeddingAreaType.Hall);
        AnchorObject anchor = wc.GetArea(WeddingAreaType.Hall).cameraAnchor;
        // The player stands at the camera anchor's x and z, on the floor.
        camera.parent.position = new Vector3(anchor.position.x, 0, anchor.position.z);
        return wc;
    }

    // The parts Hall3D builds and the grow shows: walls, doors, pillars, ceilings, floors.
    private static GameObject[] HallParts(Hall3D hall3D)
    {
        return new[] { "wall", "door", "pillar", "skyFloor", "floor" }.SelectMany(n => hall3D.transform.Find("hall/" + n).Cast<Transform>()).Select(t => t.gameObject).ToArray();
    }

    [Fact]
    public void TheHallGrowsThenTheCameraMovesInThenTheStageRises()
    {
        Hall3D hall3D;
        Transform camera;
        WeddingAreaCase wc = GrowScene(true, out hall3D, out camera);
        GameObject[] parts = HallParts(hall3D);
        // Every hall part is hidden before the grow starts.
        Assert.True(parts.Length > 100 && parts.All(p => !p.activeSelf));
        WeddingArea stage = wc.GetArea(WeddingAreaType.Stage);
        Transform arch = stage.ThingList[0].transform, prop = stage.ThingList[1].transform;
        Vector3 archAt = arch.position;
        Transform wall = hall3D.transform.Find("hall/wall").GetChild(0);
        Vector3 wallAt = wall.position;

        int[] ends = PlayGrow();
        Engine.Frame();
        // The wall, its stand-in growing first, waits a metre out to slide in; the stage waits below, the prop unseen;
        // the camera looks on from high above the hall.
        Assert.True(Near(wallAt + wall.forward, wall.position) && Near(archAt + new Vector3(0, -0.8f, 0), arch.position));
        Assert.Equal(Vector3.zero, prop.localScale);
        Assert.True(camera.position.y > 10);
        // The wall slides back to where it stands.
        Assert.True(Engine.RunUntil(() => Near(wall.position, wallAt), 300));

        // The camera comes down to where the player stands; then the stage rises, the arch (layer 2) first, the prop
        // (layer 3) after it.
        Vector3 eye = new Vector3(camera.parent.position.x, 1.5f, camera.parent.position.z);
        Assert.True(Engine.RunUntil(() => !Near(arch.position, archAt + new Vector3(0, -0.8f, 0)), 300));
        Assert.True(Near(camera.position, eye), camera.position.ToString());
        Assert.False(camera.GetComponent<Cinemachine.CinemachineBrain>().enabled);
        Assert.Equal(Vector3.zero, prop.localScale);
        Assert.True(Engine.RunUntil(() => prop.localScale != Vector3.zero, 30));
        Assert.True(arch.position.y < archAt.y);

        Assert.True(Engine.RunUntil(() => ends[0] > 0, 300));
        // Waiting on past the first end shows that the end is raised only once.
        new Host().Run("wait 5");
        Assert.Equal(1, ends[0]);
        Assert.True(Near(archAt, arch.position) && Near(Vector3.one, prop.localScale));
        // The hall in place, every part shown, the stand-ins and the platform gone.
        Assert.False(GameObject.Find("GrowAnimate").GetComponent<HallAniManageTime>().IsPlaying());
        Assert.True(parts.All(p => p.activeSelf));
        Assert.True(GameObject.Find("AniRoot").transform.Cast<Transform>().All(t => !t.gameObject.activeSelf));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithoutAGrowHallOnlyTheCaseGrows()
    {
        Hall3D hall3D;
        Transform camera;
        WeddingAreaCase wc = GrowScene(false, out hall3D, out camera);
        Transform arch = wc.GetArea(WeddingAreaType.Stage).ThingList[0].transform;
        Vector3 archAt = arch.position, cameraAt = camera.position;
        GameObject lamp = wc.GetArea(WeddingAreaType.MainTable).ThingList[0].gameObject;

        int[] ends = PlayGrow();
        Engine.Frame();
        // The stage rises at once; what does not grow waits hidden; the hall stands, the camera stays with the player.
        Assert.True(arch.position.y < archAt.y && !lamp.activeInHierarchy);
        Assert.True(Engine.RunUntil(() => ends[0] > 0, 300));
        new Host().Run("wait 3");
        Assert.Equal(1, ends[0]);
        Assert.True(Near(archAt, arch.position) && lamp.activeInHierarchy);
        // Without a grow hall nothing is placed under AniRoot.
        Assert.True(HallParts(hall3D).All(p => p.activeSelf) && GameObject.Find("AniRoot").transform.childCount == 0);
        Assert.True(Near(cameraAt, camera.position) && !camera.GetComponent<Cinemachine.CinemachineBrain>().enabled);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AGrowWithNothingToGrowStillEnds()
    {
        // A layout hall whose plan holds nothing, and no grow things.
        TestHost.Init();
        Engine.ClearScene();
        Engine.errors.Clear();
        var plan = new XmlDocument();
        plan.LoadXml("<WeddingHall/>");
        CloseRegionManager.Instance.LoadFromXml(plan.DocumentElement.ChildNodes, true);
        ReadStyles();
        GrowObjects();
        GrowThingManager.Instance.ClearAll();
        BuildHall(true);
        // Nothing is registered to grow, yet the end must still be raised once.
        Assert.Empty(GrowHallManager.Instance.GetList());

        int[] ends = PlayGrow();
        new Host().Run("wait 3");
        Assert.Equal(1, ends[0]);
        Assert.Empty(Engine.errors);
    }
}
