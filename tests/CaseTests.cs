/*
 * Drives WeddingAreaCase and its things through loading, saving, several ways of anchoring areas,
 * light switching, cloning and a tour along a move path. Every test starts with Setup, which
 * resets engine statics that other tests change and places the lamp bundle for thing 5001. Most
 * tests then build a case with NewCase and feed it the sample areas through Load. Load returns
 * only after the LoadFromXml coroutine reports IsLoadDone, so later assertions see a finished
 * case. Most tests end by checking that Engine.errors stayed empty, which holds only because Setup
 * clears it first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FenvoVan;
using UnityEngine;
using Xunit;

// The wedding case (V9, V10, L4, the things of V1 and V4): WeddingAreaCase with its areas, things from data/case.
public class CaseTests
{
    private static string Data(string dir, string file)
    {
        // The path starts at the test assembly's own folder, so the data fixtures must sit beside
        // the built assembly.
        return Path.Combine(Path.GetDirectoryName(typeof(CaseTests).Assembly.Location), "data", dir, file);
    }

    private static void Place(string file, string id, RDThingType type)
    {
        // The fixture is copied to the path GetThingLocalFile gives for this id, file and type.
        // The folder is created first because File.Copy does not create it, and overwrite true
        // lets later tests copy again.
        string path = ThingDownload.GetThingLocalFile(id, file, type);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.Copy(Data("case", file), path, true);
    }

    // A clean scene, the Halo shader table, the lamp's bundle in the data folder, and the case item that lists it.
    private static RDCaseItem Setup()
    {
        TestHost.Init();
        // Clearing the scene and Engine.errors keeps an earlier test's objects and errors out, so
        // the closing Assert.Empty judges only this test.
        Engine.ClearScene();
        Engine.errors.Clear();
        ThingManager.UnloadAssetBundles();
        ShaderPropertyTable.InitShaderProperty();
        // Other tests change these statics: the light test leaves enableLight false and the
        // loading test turns growing on. They are set back here before each test.
        ThingObject.isLightOff = false;
        LightProperty.enableLight = true;
        GrowThingManager.Instance.EnableGrow = false;
        Place("lamp.unity3d", "5001", RDThingType.Thing);
        var item = new RDCaseItem(false);
        item.thingList["5001"] = new RDThingAsset { id = "5001", asset_file = "lamp.unity3d" };
        return item;
    }

    private static WeddingAreaCase NewCase(bool matchMode = false)
    {
        var wc = new GameObject("WaCase").AddComponent<WeddingAreaCase>();
        wc.InitCase("WaCase", "方案", matchMode);
        return wc;
    }

    private static XmlElement SampleAreas()
    {
        var doc = new XmlDocument();
        doc.Load(Data("case", "sample_case.xml"));
        // If the path matched nothing, SelectSingleNode would give null and the cast would pass
        // that null on instead of throwing.
        return (XmlElement)doc.SelectSingleNode("WeddingCase/WeddingAreas");
    }

    private static void Load(WeddingAreaCase wc, XmlElement areas, RDCaseItem item)
    {
        wc.StartCoroutine(wc.LoadFromXml(areas, item));
        // The coroutine advances only as RunUntil runs frames. The test fails if IsLoadDone is not
        // set within RunUntil's limit of 100.
        Assert.True(Engine.RunUntil(() => wc.IsLoadDone, 100));
    }

    private static WeddingAreaCase SampleCase(RDCaseItem item)
    {
        WeddingAreaCase wc = NewCase();
        Load(wc, SampleAreas(), item);
        return wc;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // The whole distance, not each component, must be under 1e-3. The message prints raw
        // floats because this Vector3's ToString rounds to one decimal.
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected ({expected.x}, {expected.y}, {expected.z}), got ({actual.x}, {actual.y}, {actual.z})");
    }

    private static void Anchor(GameObject scene, string name, Vector3 position, float yAngle)
    {
        var anchor = new GameObject(name);
        // The world pose is set after parenting, so it does not depend on the scene's transform. A
        // y angle a gives forward (sin a, 0, cos a): 180 faces -z, 270 faces -x.
        anchor.transform.SetParent(scene.transform, false);
        anchor.transform.position = position;
        anchor.transform.rotation = Quaternion.Euler(0, yAngle, 0);
    }

    // A case anchored at a hall scene's "MakeScene" anchors: three guest tables in a row.
    private static WeddingAreaCase NodeCase()
    {
        var scene = new GameObject("MakeScene");
        Anchor(scene, "hallAnchor", new Vector3(1, 0, 2), 30);
        Anchor(scene, "stageareaAnchor", new Vector3(0, 0, -8), 0);
        Anchor(scene, "foodareaAnchor", new Vector3(6, 0, -2), 270);
        Anchor(scene, "maintableAnchor", new Vector3(0, 0, -3), 180);
        Anchor(scene, "guesttableAnchor", new Vector3(-4, 0, 2), 0);
        Anchor(scene, "guesttableAnchor1", new Vector3(0, 0, 2), 0);
        Anchor(scene, "guesttableAnchor2", new Vector3(4, 0, 2), 0);
        WeddingAreaCase wc = NewCase();
        wc.SetAreaAnchorFromNode(scene.transform);
        return wc;
    }

    [Fact]
    public void LoadingTheSampleCaseBuildsAreasThingsAndGrowThings()
    {
        RDCaseItem item = Setup();
        // Setup turns growing off, so it is switched on here, before the case is built, for the
        // grow counts checked below.
        GrowThingManager.Instance.EnableGrow = true;
        WeddingAreaCase wc = NewCase(true);
        // The case is made in match mode and then cleared, so the load runs with hallMatchMode
        // false.
        wc.hallMatchMode = false;
        Assert.False(wc.hallMatchMode);
        Load(wc, SampleAreas(), item);

        Assert.Equal(new[] { "hall", "stagearea", "welcomearea", "signarea", "foodarea", "maintable", "guesttable", "trusslight", "decorate" },
            wc.ChildThings.Select(t => t.Name));
        WeddingArea stage = wc.GetArea(WeddingAreaType.Stage);
        Assert.Equal("主舞台", stage.AliasName);
        ThingObject arch = stage.ThingList[0];
        Assert.Equal(new object[] { "arch", ThingObjectType.Group, 2 }, new object[] { arch.Name, arch.ObjectType, arch.ChildThings.Count });
        ThingObject lamp = arch.ChildThings[0];
        Assert.Equal(new object[] { "lamp", "5001", ThingObjectType.Thing, 1 }, new object[] { lamp.Name, lamp.ThingId, lamp.ObjectType, lamp.materialCount });
        // The lamp hangs under the arch, so its position and facing below are world values through
        // the arch, while localScale is its own. A forward of Vector3.right means it faces +x.
        Assert.Same(arch.transform, lamp.transform.parent);
        Near(new Vector3(-1, 0.5f, 1), lamp.transform.position);
        Near(Vector3.right, lamp.transform.forward);
        Near(new Vector3(1, 2, 1), lamp.transform.localScale);
        Assert.Equal(new Color(1, 0, 0, 1), lamp.GetMaterial(0).material.GetColor("_Color"));
        Assert.True(lamp.IsUseEmiss && lamp.DisableEmissLightOn);

        ThingObject spot = wc.GetArea(WeddingAreaType.Hall).ThingList[0];
        Light light = spot.GetComponent<Light>();
        // The spot must light only the one layer Layer_Corrider_Thing1.
        Assert.Equal(new object[] { LightType.Spot, 12f, 2f, 40f, true, 1 << MyGlobal.Layer_Corrider_Thing1 },
            new object[] { spot.thingLight.type, light.range, light.intensity, light.spotAngle, light.enabled, light.cullingMask });
        Assert.False(spot.transform.Find("LightIcon").gameObject.activeSelf);
        Assert.False(stage.ThingList[1].ChildThings[0].GetComponent<Light>().enabled);

        // GT data for the arch and the centrepiece, the name "ani-Prop-3-Zoom" for the other group.
        Assert.Equal(2, GrowThingManager.Instance.GetThingArea(WeddingAreaType.Stage).GetGrowThingCount());
        Assert.Equal(new[] { 5, 3, 3 }, new[] { stage.ThingList[1].GTType, stage.ThingList[1].GTLayer, stage.ThingList[1].GTAniType });
        Assert.Equal(1, GrowThingManager.Instance.GetThingArea(WeddingAreaType.GuestTable).GetGrowThingCount());

        // The case's table anchors: the guest table at the first, a copy at the second.
        Near(new Vector3(-4, 0, 0), wc.GetArea(WeddingAreaType.GuestTable).transform.position);
        // Two guest tables: the one at the first anchor and its copy.
        Assert.Equal(2, wc.GetTableGroup(false).ChildThings.Count);
        Assert.Equal(new[] { 5, 5 }, new[] { wc.GetThingNums(), wc.GetThingNums(false) });
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SavedCaseLoadsBackTheSame()
    {
        RDCaseItem item = Setup();
        WeddingAreaCase wc = SampleCase(item);
        ThingObject spot = wc.GetArea(WeddingAreaType.Hall).ThingList[0];
        // Three kinds of change are made before saving (a light value, a local position and a
        // material colour), so the round trip checks each one.
        spot.thingLight.range = 20f;
        spot.transform.localPosition = new Vector3(1, 4, 2);
        wc.GetArea(WeddingAreaType.MainTable).ThingList[0].SetMateiralProperty(0, "color", new Color(0, 1, 0, 1));
        XmlElement saved = wc.SaveToXml(new XmlDocument());
        // The first case is destroyed and bundles are unloaded, so the second load builds
        // everything again from the saved element.
        Object.DestroyImmediate(wc.gameObject);
        ThingManager.UnloadAssetBundles();

        WeddingAreaCase again = NewCase();
        Load(again, saved, item);
        // Saving the reloaded case must give identical XML text, so load followed by save neither
        // loses nor adds anything.
        Assert.Equal(saved.OuterXml, again.SaveToXml(new XmlDocument()).OuterXml);
        spot = again.GetArea(WeddingAreaType.Hall).ThingList[0];
        Assert.Equal(20f, spot.thingLight.range);
        Near(new Vector3(1, 4, 2), spot.transform.localPosition);
        Assert.Equal(new Color(0, 1, 0, 1), again.GetArea(WeddingAreaType.MainTable).ThingList[0].GetMaterial(0).material.GetColor("_Color"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AnchorsFromTheHallPlanPlaceTheAreasAndCloneGuestTables()
    {
        RDCaseItem item = Setup();
        item.hallItem.is_layout = true;
        var plan = new XmlDocument();
        plan.Load(Data("hall", "sample_hall.xml"));
        CloseRegionManager.Instance.LoadFromXml(plan.SelectSingleNode("WeddingHall").ChildNodes, true);
        CloseRegionManager cr = CloseRegionManager.Instance;
        // An extra truss light is added at plan point (10000, 5000) mm. In metres plus the root
        // (-10, 0, -6) this is (10 - 10, 0, 5 - 6) = (0, 0, -1), where CloneTruss is expected
        // below.
        var things = new List<CRThing>(cr.thingList) { new CRThing { type = CRThingType.TrussLight, position = new Vector2(10000, 5000), size = 10000, rotateAngle = 90 } };
        WeddingAreaCase wc = NewCase();
        wc.SetAreaAnchorFromHall2D(things, cr.tableMaxList, cr.GetRegionWithType(true), new Vector3(-10, 0, -6), 3);
        Load(wc, SampleAreas(), item);
        wc.SwitchWorkingArea(WeddingAreaType.Hall);

        // Plan mm to metres plus the hall root, 0.1 m along the facing; the stage 8 m long on a 6 m rule.
        WeddingArea stage = wc.GetArea(WeddingAreaType.Stage);
        Near(new Vector3(0, 0, 3.9f), stage.transform.position);
        Near(Vector3.one * (8f / 6f), stage.transform.localScale);
        Near(new Vector3(11.9f, 0, 3), wc.GetArea(WeddingAreaType.Welcome).transform.position);
        Near(new Vector3(11.9f, 0, -2), wc.GetArea(WeddingAreaType.Sign).transform.position);
        Near(new Vector3(-1, 0, 0), wc.GetArea(WeddingAreaType.Sign).transform.forward);
        Near(new Vector3(6, 0, -4.1f), wc.GetArea(WeddingAreaType.Food).transform.position);
        Near(new Vector3(0, 0, -1), wc.GetArea(WeddingAreaType.Food).transform.forward);
        // The hall 10 m in front of the stage, kept 4 m inside its region.
        Near(new Vector3(0, 0, -2), wc.GetArea(WeddingAreaType.Hall).transform.position);
        Near(new Vector3(-10, 0, -6), wc.GetArea(WeddingAreaType.Decorate).transform.position);
        Near(new Vector3(0, 0, 1), wc.GetArea(WeddingAreaType.MainTable).transform.position);

        // Three tables asked: the main table and two guest tables, the second a copy of the first with its things.
        WeddingAreaTableGroup guests = wc.GetTableGroup(false);
        Assert.Equal(2, guests.ChildThings.Count);
        // The working table and its copy sit 5 m apart on x at z = -3. The copy's centrepiece is
        // 0.8 m above the copy's origin, so copied things keep their offset from the table.
        Near(new Vector3(-6, 0, -3), guests.WorkingArea.transform.position);
        var copy = (WeddingArea)guests.ChildThings[1];
        Near(new Vector3(-1, 0, -3), copy.transform.position);
        Assert.Equal("centrepiece", copy.ThingList[0].Name);
        Near(new Vector3(-1, 0.8f, -3), copy.ThingList[0].transform.position);

        Transform truss = wc.GetTrussGroup().transform.Find("CloneTruss");
        Near(new Vector3(0, 0, -1), truss.position);
        Near(new Vector3(0.5f, 1, 1), truss.localScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AnchorsFromTheMakeSceneNodes()
    {
        Setup();
        WeddingAreaCase wc = NodeCase();
        WeddingArea hall = wc.GetArea(WeddingAreaType.Hall);
        Near(new Vector3(1, 0, 2), hall.transform.position);
        // The hall takes hallAnchor's position, but its forward is plain +z even though that
        // anchor is turned 30°.
        Near(Vector3.forward, hall.transform.forward);
        Near(new Vector3(1, 0, 2), wc.GetArea(WeddingAreaType.Decorate).transform.position);
        Near(new Vector3(0, 0, -8), wc.GetArea(WeddingAreaType.Stage).transform.position);
        Near(new Vector3(0, 0, -1), wc.GetArea(WeddingAreaType.MainTable).transform.forward);
        // Three guest tables; the tour's one is the middle table.
        WeddingAreaTableGroup guests = wc.GetTableGroup(false);
        Assert.Equal(3, guests.ChildThings.Count);
        Near(new Vector3(0, 0, 2), guests.WorkingArea.transform.position);
        Assert.Equal(new[] { -4f, 4f }, guests.ChildThings.Skip(1).Select(t => t.transform.position.x));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ForceResetWithLightSwitchesLightsAndEmission()
    {
        WeddingAreaCase wc = SampleCase(Setup());
        wc.SwitchWorkingArea(WeddingAreaType.Hall);
        Light spot = wc.GetArea(WeddingAreaType.Hall).ThingList[0].GetComponent<Light>();
        Material lamp = wc.GetArea(WeddingAreaType.Stage).ThingList[0].ChildThings[0].GetMaterial(0).material;
        var copy = (WeddingArea)wc.GetTableGroup(false).ChildThings[1];
        // The lamp in the guest table copy is checked too, so the switch must also reach things in
        // table copies.
        Material copiedLamp = copy.ThingList[0].ChildThings[0].GetMaterial(0).material;

        // The hall's lights off: the things' lights and glow on.
        ThingObject.isLightOff = true;
        LightProperty.enableLight = true;
        wc.ForceResetWithLight(true);
        Assert.Equal(new[] { true, true, true }, new[] { spot.enabled, lamp.IsKeywordEnabled("Use_Emiss"), copiedLamp.IsKeywordEnabled("Use_Emiss") });
        // Use_Emiss is checked both as a keyword and as the material's int, and the two must
        // agree: 1 here, 0 after the second reset.
        Assert.Equal(1, lamp.GetInt("Use_Emiss"));

        // Hall lights on and lights disabled: the spot, both keywords and the int all turn off.
        ThingObject.isLightOff = false;
        LightProperty.enableLight = false;
        wc.ForceResetWithLight(true);
        Assert.Equal(new[] { false, false, false }, new[] { spot.enabled, lamp.IsKeywordEnabled("Use_Emiss"), copiedLamp.IsKeywordEnabled("Use_Emiss") });
        Assert.Equal(0, lamp.GetInt("Use_Emiss"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HaloMaterialPropertyReachesItsMaterialAndLods()
    {
        Setup();
        var go = new GameObject("vase");
        go.AddComponent<LODGroup>();
        var renderers = new List<MeshRenderer>();
        foreach (string name in new[] { "vase_lod0", "vase_lod1" })
        {
            var child = new GameObject(name);
            child.transform.SetParent(go.transform, false);
            var material = new Material(Shader.Find("Halo/Standard"));
            material.SetColor("_Color", Color.white);
            // Emission starts off and black, so the green colour and the keyword checked later can
            // come only from the two SetProperty calls.
            material.SetFloat("Use_Emiss", 0);
            material.SetColor("_EmissionColor", Color.black);
            MeshRenderer renderer = child.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { material };
            renderers.Add(renderer);
        }
        ThingObject vase = go.AddComponent<ThingObject>();
        vase.InitThing("vase", "7", ThingObjectType.Thing);
        vase.InitMaterialProperty();

        HaloMaterial halo = vase.GetMaterial(0);
        halo.SetProperty("emissColor", new Color(0, 1, 0, 1));
        halo.SetProperty(HaloMaterial.Use_Emiss, 1);
        // Both LOD renderers must get the colour and the keyword, while materialCount stays 1.
        foreach (MeshRenderer renderer in renderers)
        {
            Material material = renderer.materials[0];
            Assert.Equal(new Color(0, 1, 0, 1), material.GetColor("_EmissionColor"));
            Assert.True(material.IsKeywordEnabled("Use_Emiss"));
        }
        Assert.Equal(1, vase.materialCount);
        Assert.Equal(new Color(0, 1, 0, 1), halo.GetPropertyItem("emissColor").Value);
    }

    [Fact]
    public void CloneOfARawThingKeepsItsMaterialProperties()
    {
        Setup();
        var go = new GameObject("chair");
        var material = new Material(Shader.Find("Halo/Standard"));
        material.SetColor("_Color", Color.white);
        go.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
        ThingObject chair = go.AddComponent<ThingObject>();
        chair.InitThing("chair", "8", ThingObjectType.RawThing);
        chair.InitMaterialProperty();
        // The colour is set on the raw thing before Clone, and the copy must carry it in its own
        // single material slot.
        chair.SetMateiralProperty(0, "color", new Color(0, 1, 0, 1));
        ThingObject copy = chair.Clone();
        Assert.Equal(1, copy.materialCount);
        Assert.Equal(new Color(0, 1, 0, 1), copy.GetMaterial(0).GetPropertyItem("color").Value);
    }

    [Fact]
    public void TrussLightCloneKeepsItsFixedParticleSize()
    {
        Setup();
        WeddingAreaTrussGroup truss = NewCase().GetTrussGroup();
        var light = new GameObject("truss light");
        ParticleSystem.MainModule main = light.AddComponent<ParticleSystem>().main;
        // Start size 2, anchored with scale one: the clone's particles must be 2 × 0.9 × 1 = 1.8,
        // still Constant rather than a curve.
        main.startSize = new ParticleSystem.MinMaxCurve(2f);
        truss.AddTrussLight(light);
        truss.SetAreaAnchorFromPosition(Vector3.zero, 0, Vector3.one);
        truss.Toggle(true);
        // 0.9 of the anchor's y scale, still one fixed size
        ParticleSystem.MinMaxCurve size = truss.transform.Find("CloneTruss").GetComponentInChildren<ParticleSystem>().main.startSize;
        Assert.Equal(ParticleSystemCurveMode.Constant, size.mode);
        Assert.Equal(1.8f, size.constant, 4);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TourFromTheAnchorsMovesItsObjectThroughThem()
    {
        Setup();
        WeddingAreaCase wc = NodeCase();
        var player = new GameObject("Player");
        MovePath path = player.AddComponent<MovePath>();
        int begun = 0, ended = 0;
        path.OnPlayBegin += () => begun++;
        path.OnPlayEnd += () => ended++;
        path.InitMoveObject(player.transform);
        wc.SetMovePathWithAnchor(path, false);
        path.SetPlaySpeed(10f);
        // PlayMovePath must return true and put the player at the first point before any frame
        // runs.
        Assert.True(path.PlayMovePath(true));
        // In front of the stage (0, 0, -8), facing it.
        Near(new Vector3(0, 1.2f, 1.2f), player.transform.position);
        Near(new Vector3(0, 0, -1), player.transform.forward);

        // 40 s into the tour: circling the main table at (0, 0, -3), 2 m off.
        Engine.Frames(120);
        // The offset is taken from 1 m above the main table anchor, so y 0 puts the player at
        // height 1 and the length 2 is horizontal.
        Vector3 offset = player.transform.position - new Vector3(0, 1, -3);
        Assert.Equal(new[] { 2f, 0f }, new[] { (float)System.Math.Round(offset.magnitude, 3), offset.y });

        Assert.True(Engine.RunUntil(() => ended == 1, 300));
        // Both counters at 1 show that neither play event fired twice.
        Assert.Equal(new[] { 1, 1 }, new[] { begun, ended });
        // The end: past the food area (6, 0, -2, facing -x), 6.8 m in front of it and 2 m to its side.
        Near(new Vector3(-0.8f, 1.5f, 0), player.transform.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HouseThingsComeFromTheHouseThingBundles()
    {
        Setup();
        Place("outside.unity3d", "outside", RDThingType.HouseThing);
        string root = Utility.GetDLCPakPath() + "HouseThing/";
        GameObject outside = ThingManager.LoadHouseThingFromAsset("Outside/outside", root);
        Assert.Equal("ground", outside.transform.GetChild(0).name);
        // The bare name returns the same object as the full Outside/outside path, and a name with
        // no asset gives null.
        Assert.Same(outside, ThingManager.LoadHouseThingFromAsset("outside", root));
        Assert.Null(ThingManager.LoadHouseThingFromAsset("wall", root));
        ThingManager.UnloadCommonAssetBundles();
        Assert.NotNull(ThingManager.LoadHouseThingFromAsset("outside", root));
        Assert.Empty(Engine.errors);
    }
}
