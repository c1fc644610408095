/*
 * Exercises the game's request and download classes against TestServer, with most tests wrapping
 * their work in a using block so the server is disposed at the end. Run gives a coroutine to a
 * Runner component and pumps the player loop until the routine has finished. Download queues and
 * case downloads are stepped instead, by calling Update or GameUpdateCase inside Engine.RunUntil
 * until they report an end. ClearDownloads wipes the download folders so a test starts with
 * nothing on disk. The offline test depends on the files its own online pass leaves behind.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// V1-V3, E2, E4 (the data half): lists, categories and cases from the web API stand-in through the game's request
// classes, their files downloaded into the data folder, and the same case again offline from the cache.
public class DataRequestTests
{
    /// <summary>
    /// StartCoroutine needs a MonoBehaviour, so this component hosts the routine. yield return of
    /// an IEnumerator makes Unity run it to its end before done is set.
    /// </summary>
    private class Runner : MonoBehaviour
    {
        public bool done;

        public IEnumerator Run(IEnumerator routine)
        {
            yield return routine;
            done = true;
        }
    }

    // Runs a game coroutine to its end in the player loop.
    private static void Run(IEnumerator routine)
    {
        var runner = new GameObject("runner").AddComponent<Runner>();
        runner.StartCoroutine(runner.Run(routine));
        Assert.True(Engine.RunUntil(() => runner.done, 3000));
        // Object.Destroy only takes effect at the end of a frame in Unity, so one more frame runs
        // to remove the runner.
        Object.Destroy(runner.gameObject);
        Engine.Frame();
    }

    private static void ClearDownloads()
    {
        // The five download folders under GetDLCPakPath are deleted with their contents, and a
        // folder that is not there is skipped.
        foreach (string kind in new[] { "Common", "HouseThing", "WeddingHall", "WeddingCase", "Thing" })
        {
            if (Directory.Exists(Utility.GetDLCPakPath() + kind))
            {
                Directory.Delete(Utility.GetDLCPakPath() + kind, true);
            }
        }
    }

    private static RDCaseItem CheckCase(string id, int houseId = 0, bool fromApp = false)
    {
        var item = new RDCaseItem(false);
        item.id = id;
        Run(ThingDownload.CaseCheckForUpdate(item, houseId, fromApp));
        return item;
    }

    private static void Download(RDCaseItem item)
    {
        // GameDownloadCase must set Downloading at once. GameUpdateCase is then polled each frame
        // until the state changes, and the item must finish as Done with progress 1.
        ThingDownload.GameDownloadCase(item);
        Assert.Equal(RDThingState.Downloading, item.downstate);
        Assert.True(Engine.RunUntil(() =>
        {
            ThingDownload.GameUpdateCase(item);
            return item.downstate != RDThingState.Downloading;
        }, 3000));
        Assert.Equal(RDThingState.Done, item.downstate);
        Assert.Equal(1f, item.downprogress);
    }

    private static void AssertCaseOnDisk(RDCaseItem item)
    {
        RDHallItem hall = item.hallItem;
        var files = new List<string>
        {
            ThingDownload.GetThingLocalFile(item.id, item.xml_file, RDThingType.WeddingCase),
            ThingDownload.GetThingLocalFile(hall.id, hall.asset_file, RDThingType.WeddingHall),
        };
        // The lightmap file is expected only when asset_file_lm is non-empty.
        if (hall.asset_file_lm.Length > 0)
        {
            files.Add(ThingDownload.GetThingLocalFile(hall.id, hall.asset_file_lm, RDThingType.WeddingHall));
        }
        // Things of both the case and its hall must be on disk, each under its own type.
        foreach (RDThingAsset thing in item.thingList.Values.Concat(hall.thingList.Values))
        {
            files.Add(ThingDownload.GetThingLocalFile(thing.id, thing.asset_file, thing.type));
        }
        // The path is the failure message, so a failing run names the missing file.
        Assert.All(files, file => Assert.True(File.Exists(file), file));
    }

    [Fact]
    public void CommonAndHouseThingListsDownloadTheirFiles()
    {
        using (TestServer.Start())
        {
            ClearDownloads();
            Run(RequestData.RequestCommon(true));
            List<RDThingAsset> common = RequestData.GetCommonList();
            Assert.Equal(new[] { "3", "4" }, common.Select(a => a.id));
            Assert.All(common, a => Assert.Equal(RDThingType.Common, a.type));

            DownloadFileQueue queue = ThingDownload.DownloadCommon(common);
            Assert.True(Engine.RunUntil(() => { queue.Update(); return queue.IsDone; }, 3000));
            Assert.Equal(0, queue.failedCount);
            Assert.Equal(1f, queue.downloadProgresss);
            Assert.StartsWith("# Placeholder common bundle 3", File.ReadAllText(Utility.GetDLCPakPath() + "Common/Common_3_common3_v1.unity3d"));
            // A second DownloadCommon for the same list must come back already done, before any
            // Update.
            Assert.True(ThingDownload.DownloadCommon(common).IsDone);

            Run(RequestData.RequestHouseThing(true));
            RDThingAsset outside = RequestData.GetHouseThingList().Single();
            Assert.Equal(RDThingType.HouseThing, outside.type);
            queue = ThingDownload.DownloadHouseThing(RequestData.GetHouseThingList(), false);
            Assert.True(Engine.RunUntil(() => { queue.Update(); return queue.IsDone; }, 3000));
            Assert.True(File.Exists(Utility.GetDLCPakPath() + "HouseThing/HT_outside_outside_v1.unity3d"));
        }
    }

    [Fact]
    public void DownloadThatCannotBeWrittenCountsAsFailed()
    {
        using (TestServer.Start())
        {
            ClearDownloads();
            Run(RequestData.RequestCommon(true));
            // a folder where the file goes: writing it is denied
            Directory.CreateDirectory(Utility.GetDLCPakPath() + "Common/Common_3_common3_v1.unity3d");
            DownloadFileQueue queue = ThingDownload.DownloadCommon(RequestData.GetCommonList());
            Assert.True(Engine.RunUntil(() => { queue.Update(); return queue.IsDone; }, 3000));
            // Exactly one failure: only asset 3's path is blocked, and the queue still reaches
            // IsDone.
            Assert.Equal(1, queue.failedCount);
            // Removes the blocking folder again so that later tests can write that file.
            ClearDownloads();
        }
    }

    [Fact]
    public void CaseIsCheckedThenDownloaded()
    {
        using (TestServer.Start())
        {
            ClearDownloads();
            RDCaseItem item = CheckCase("22");
            Assert.Equal("case22_v1.xml", item.xml_file);
            Assert.Equal("11", item.hallItem.id);
            Assert.True(item.hallItem.is_layout);
            // The check alone fills the item (its XML name, hall 11 as a layout, three things)
            // before anything is downloaded.
            Assert.Equal(3, item.thingList.Count);
            Download(item);
            AssertCaseOnDisk(item);
            var doc = new System.Xml.XmlDocument();
            doc.Load(ThingDownload.GetThingLocalFile(item.id, item.xml_file, item.type));
            Assert.NotNull(doc.SelectSingleNode("WeddingCase/WeddingAreas"));
        }
    }

    [Fact]
    public void CaseMatchedIntoAHallLayoutAndSharedToTheApp()
    {
        using (TestServer.Start())
        {
            RDCaseItem item = CheckCase("23", 11, true);
            Assert.Equal("case23_v1.xml", item.xml_file);
            Assert.Equal("11", item.hallItem.id);
            Assert.Equal("T5001_v1.unity3d", item.hallItem.thingList["5001"].asset_file);
        }
    }

    [Fact]
    public void CaseLoadsAgainOfflineFromTheCache()
    {
        RDCaseItem online;
        using (TestServer.Start())
        {
            ClearDownloads();
            Run(RequestData.RequestCommon(true));
            online = CheckCase("22");
            Download(online);
        }
        // isOfflineMode is static, so it is reset in finally; later tests then go online even if
        // an assertion here fails.
        RequestData.isOfflineMode = true;
        try
        {
            Run(RequestData.RequestCommon(true));
            Assert.Equal(2, RequestData.GetCommonList().Count);
            RDCaseItem offline = CheckCase("22");
            Assert.Equal(online.xml_file, offline.xml_file);
            Assert.Equal(online.hallItem.asset_file, offline.hallItem.asset_file);
            // The keys are compared as sequences, so the offline item must list the same ids in
            // the same order.
            Assert.Equal(online.thingList.Keys, offline.thingList.Keys);
            AssertCaseOnDisk(offline);
        }
        finally
        {
            RequestData.isOfflineMode = false;
        }
    }

    [Fact]
    public void RequestAllCategoryFillsBothLists()
    {
        using (TestServer.Start())
        {
            Run(ThingCategoryManager.RequestAllCategory());
            Assert.Equal(new[] { "Stage", "Tables" }, ThingCategoryManager.GetCategoryList().Select(c => c.Name));
            Assert.Equal(101, ThingCategoryManager.GetRawCategoryList().Single().Id);
            Assert.Equal("Stage/Backdrop", ThingCategoryManager.GetCategoryItem(11).WholeName);
            Assert.Equal("Raw models/Furniture", ThingCategoryManager.GetRawCategoryItem(111).WholeName);
            // 111 is a raw category id, so the plain lookup gives null: each lookup searches only
            // its own list.
            Assert.Null(ThingCategoryManager.GetCategoryItem(111));
        }
    }
}
