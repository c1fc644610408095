using System.Collections.Generic;
using System.Linq;
using AnimatSpace;
using DrawLineUtility;
using FenvoVan;
using UnityEngine;
using Xunit;

// L2, L3, E13 and the hall part of V7, on the style table and prefabs under Resources: ceilings, the decoration
// stretch, the hall's grow animation, the stage light show.
public class HallTests
{
    private class FloatNear : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 1e-4f; }
        public int GetHashCode(float f) { return 0; }
    }

    // A style's prefab, found through the style table, in the scene.
    private static GameObject Style(HallElementType type, string name, Transform parent = null)
    {
        System.Collections.IEnumerator read = UtilityStruct.Instance.LoadStyleData();
        while (read.MoveNext())
        {
        }
        StylePrefab style = UtilityStruct.Instance.GetHallTyple(type).GetStylePrefab(name, true);
        return Object.Instantiate(Resources.Load<GameObject>(UtilityStruct.Instance.ResRoot + style.template1Path), parent);
    }

    private static float[] Ys(Transform node, string prefix)
    {
        return node.Cast<Transform>().Where(t => t.name.StartsWith(prefix) && t.gameObject.activeSelf).Select(t => t.localPosition.y).OrderBy(y => y).ToArray();
    }

    // The centres of the named tiles, in the board's frame.
    private static Vector3[] Centres(MultiSkyProperty board, string name)
    {
        return board.GetComponentsInChildren<Transform>().Where(t => t.name == name).Select(t => board.transform.InverseTransformPoint(t.position)).ToArray();
    }

    private static void AssertNear(Vector3[] expected, Vector3[] found)
    {
        Assert.Equal(expected.Length, found.Length);
        for (int i = 0; i < found.Length; i++)
        {
            Assert.True(Vector3.Distance(expected[i], found[i]) < 1e-3f, expected[i] + " expected, " + found[i].x + "," + found[i].y + "," + found[i].z + " found");
        }
    }

    private static void AssertAngle(float expected, float angle)
    {
        Assert.True(Mathf.Abs(((angle - expected) % 360 + 540) % 360 - 180) < 0.5f, expected + " expected, " + angle + " found");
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
        Assert.Equal(new[] { 0f, 1.2f, 2.4f, 3.6f }, Ys(panel, "Board"), new FloatNear());
        Assert.Equal(new Vector3(0, 4.8f, 0), fill.localPosition);
        Assert.Equal(0.9f, fill.localScale.y, 4);
        Assert.Equal(0.9f, fill.GetComponentInChildren<MeshRenderer>().materials[0].GetVector("_Tiling").y, 4);

        // Stretched again, lower: the boards copied before are gone.
        layout.Height = 3;
        layout.ComputePut();
        Assert.Equal(new[] { 0f, 1.2f }, Ys(panel, "Board"), new FloatNear());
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
        AssertNear(Enumerable.Range(0, mainXZ.Length / 2).Select(i => new Vector3(mainXZ[2 * i], 0, mainXZ[2 * i + 1])).ToArray(), Centres(board, "Main(Clone)"));
        // Borders of secondary tiles and fillers, and the 0.3 m edge: all within the rectangle and its edge; the
        // templates hidden.
        Assert.Subset(new HashSet<string>(board.transform.Cast<Transform>().Select(t => t.name)), new HashSet<string> { "Left(Clone)", "Right(Clone)", "Up(Clone)", "Down(Clone)" });
        foreach (Renderer r in board.GetComponentsInChildren<Renderer>())
        {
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
        Assert.Empty(Centres(blend, "Ceil1(Clone)"));
        Vector3[] around = Centres(blend, "Ceil2(Clone)");
        Assert.NotEmpty(around);
        Assert.All(around, c => Assert.True(c.x > 0 && c.x < 10 && c.z < 0 && c.z > -6 && (Mathf.Abs(c.x - 5) > 1.2f || Mathf.Abs(c.z + 3) > 1.2f)));
    }

    [Fact]
    public void HallPartsGrowFromHiddenToInPlace()
    {
        Engine.errors.Clear();
        GrowHallManager grow = GrowHallManager.Instance;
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
            Style(HallElementType.Floor, "Floor1", floor).transform.localPosition = new Vector3(i % 3 + 0.5f, 0, -(i / 3) - 0.5f);
        }
        grow.AddHallTempList(HallAreaType.Floor, aniRoot, floor.gameObject, 3, 2, 3);
        grow.CreatePlatemBox(new Bounds(new Vector3(3, 2.5f, 2), new Vector3(6, 5, 4)), aniRoot, hall.position);
        grow.OnHide();
        GameObject[] parts = { wall, fill, door.gameObject, sky.gameObject, floor.gameObject };
        Assert.True(parts.All(p => !p.activeSelf) && aniRoot.Cast<Transform>().All(p => !p.gameObject.activeSelf));

        HallAniManageTime hallAni = new GameObject("GrowAnimate").AddComponent<HallAniManageTime>();
        Vector3 wallAt = wall.transform.position;
        // Played twice, as after a case is loaded into the same hall.
        for (int run = 0; run < 2; run++)
        {
            hallAni.InitAnimatTime();
            hallAni.OnComplate(() => grow.aniPlatform.SetActive(false));
            hallAni.OnAniPlay();
            Engine.Frame();
            // The wall's stand-in grows from the floor while the wall, its face hidden, waits to slide in.
            Transform wallProxy = aniRoot.Find("Wall");
            Assert.True(wallProxy.gameObject.activeSelf && wallProxy.localScale.y < 0.2f && grow.aniPlatform.activeSelf);
            Assert.Equal(wallAt + wall.transform.forward, wall.transform.position);
            Assert.True(Engine.RunUntil(() => !hallAni.IsPlaying(), 300));
            Assert.True(parts.All(p => p.activeSelf) && wall.transform.Cast<Transform>().All(c => c.gameObject.activeSelf));
            Assert.Equal(wallAt, wall.transform.position);
            Assert.True(aniRoot.Cast<Transform>().All(p => !p.gameObject.activeSelf));
            Assert.True(floor.GetComponentsInChildren<MeshRenderer>().All(r => r.enabled));
            Assert.True(sky.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).All(t => t.gameObject.activeSelf && t.localPosition.y == 0));
            Assert.True(door.twoDoor.gameObject.activeSelf && !door.singleDoor.gameObject.activeSelf);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LightShowPlaysEachTrailInTurnAndStopPutsTheLightsBack()
    {
        Engine.errors.Clear();
        GameObject show = Object.Instantiate(Resources.Load<GameObject>("LightTween/LightShow"));
        LightManger manager = show.GetComponent<LightManger>();
        Engine.Frames(10);
        LightAnimation[] lights = show.GetComponentsInChildren<LightAnimation>();
        Transform holder = lights[0].transform.Find("Holder"), tube = lights[0].transform.Find("Holder/Tube");
        Light light = lights[0].GetComponentInChildren<Light>();
        // Built paused: nothing moves until played.
        Assert.False(manager.OnIsPlaying());
        AssertAngle(0, holder.localEulerAngles.y);

        // Compose.xml: Curve (to 2.6 s, each light 0.2 s after the one before), Across twice (to 4.2 s),
        // DualLightAcross (to 6.2 s), FourLight (to 7.2 s); the first light at the end of each.
        manager.OnPlayClick();
        Engine.Wait(2f);
        AssertAngle(60, holder.localEulerAngles.y);
        AssertAngle(0, tube.localEulerAngles.x);
        Assert.Equal(new Color(1, 0.3f, 0.3f, 1), light.color);
        Assert.Equal(2f, light.intensity, 3);
        Engine.Wait(2.2f);
        AssertAngle(-45, holder.localEulerAngles.y);
        AssertAngle(45, lights[1].transform.Find("Holder").localEulerAngles.y);
        AssertAngle(-30, tube.localEulerAngles.x);
        Engine.Wait(1f);
        AssertAngle(30, holder.localEulerAngles.y);
        AssertAngle(-35, tube.localEulerAngles.x);
        Engine.Wait(1.95f);
        AssertAngle(40, holder.localEulerAngles.y);
        AssertAngle(-45, tube.localEulerAngles.x);

        manager.OnStopClick();
        Engine.Wait(1.1f);
        Assert.False(manager.OnIsPlaying());
        foreach (LightAnimation item in lights)
        {
            AssertAngle(0, item.transform.Find("Holder").localEulerAngles.y);
            AssertAngle(0, item.transform.Find("Holder/Tube").localEulerAngles.x);
            Assert.Equal(Color.white, item.GetComponentInChildren<Light>().color);
            Assert.Equal(1f, item.GetComponentInChildren<Light>().intensity, 3);
        }
        Assert.Empty(Engine.errors);
    }
}
