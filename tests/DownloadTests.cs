/*
 * Exercises the level download path end to end. MakePackage puts a zip in the test server's
 * packages folder, and Start signs a member in, optionally making them VIP by paying an order on
 * the server. Each test waits for the level's Game entry in the resource list, then taps a
 * LevelItem and checks the unpacked files, the saved LevelRes.txt and the scene queued in
 * LoadingCtrl. The tests share the GameManager, LevelResService, LoadingCtrl and
 * DownloadLevelService singletons. So a package must exist before the click that downloads it, and
 * each test deletes its zip afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadTests
{
    // Writes level<N>_game_v1.0.zip into the server's packages folder: the files a game package holds
    // (Levels/LevelN/resource_android/scene_1, levelresources and dll/Level.dll once unpacked).
    static string MakePackage(int level, bool withScene = true)
    {
        // A GUID-named temporary folder keeps repeated or parallel calls apart; it is removed once
        // the zip has been written from it.
        string src = Path.Combine(Path.GetTempPath(), "pkg-src-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(src, "resource_android"));
        Directory.CreateDirectory(Path.Combine(src, "dll"));
        // withScene false leaves scene_1 out, which gives the incomplete package that
        // APackageWithoutItsFirstSceneEndsTheQueueWithItsMessage needs.
        if (withScene)
        {
            File.WriteAllText(Path.Combine(src, "resource_android", "scene_1"), "scene");
        }
        File.WriteAllText(Path.Combine(src, "resource_android", "levelresources"), "assets");
        // The dll is 4096 zero bytes, so these tests can only check that it is unpacked, not load
        // it.
        File.WriteAllBytes(Path.Combine(src, "dll", "Level.dll"), new byte[4096]);
        Directory.CreateDirectory(TestGame.PackagesDir);
        // The name level<N>_game_v1.0.zip is the LevelFile that the saved list later records, as
        // the check on level14_game_v1.0.zip shows.
        string zip = Path.Combine(TestGame.PackagesDir, "level" + level + "_game_v1.0.zip");
        // ZipFile.CreateFromDirectory throws if the target file exists, and File.Delete does
        // nothing when it is missing, so this makes the call repeatable.
        File.Delete(zip);
        ZipFile.CreateFromDirectory(src, zip);
        Directory.Delete(src, true);
        return zip;
    }

    /// <summary>
    /// Turns a callback-style API coroutine into a plain call. The callback stores the answer, the
    /// coroutine runs on GameManager, and frames are pumped until the answer arrives or 300 seconds
    /// pass. Null means "not yet", hence the class constraint. An API that answers with null
    /// therefore fails the assertion after the timeout.
    /// </summary>
    static T Call<T>(Func<Action<T>, IEnumerator> api) where T : class
    {
        T result = null;
        GameManager.Instance.StartCoroutine(api(r => result = r));
        Assert.True(EngineDriver.RunUntil(() => result != null, 300));
        return result;
    }

    // The GameManager (its DownloadLevelBehaviour fetches the resource list) and a new member signed in by phone;
    // with vip its own Alipay order is marked paid on the server and it signs in again with the token, as the quick login does.
    internal static GameManager Start(bool vip, params int[] completedLevels)
    {
        UserInfo user = MainMapTests.StartSignedIn();
        if (vip)
        {
            // The order's OutTradeNo is marked paid directly on the test server; VerifyToken then
            // returns a fresh UserInfo whose IsVip reflects that payment.
            AlipayInfo order = Call<AlipayInfo>(cb => new OrderApi().Alipay((ok, msg, info) => cb(info)));
            Assert.True(TestGame.Server.MarkOrderPaid(order.OutTradeNo));
            Membership.Instance.CurLoginUser = Call<UserInfo>(cb => new UserApi().VerifyToken(user.UserId, user.UserToken, (ok, msg, info) => cb(info)));
            Assert.True(Membership.Instance.CurLoginUser.IsVip);
        }
        foreach (int level in completedLevels)
        {
            // Each listed level is saved with 3 stars. The tests pair Start(…, N) with entering
            // level N+1, and without progress a level shows the locked message.
            ProgressService.getInstance().UpdateProgressForLevel(level, 3);
        }
        return GameManager.Instance;
    }

    static void WaitForResList(int level)
    {
        // A LevelItem click needs the level's Game entry from the server list, so clicking earlier
        // would not start a download.
        Assert.True(EngineDriver.RunUntil(() => LevelResService.getInstance().GetResInfo(level, LevelResType.Game) != null, 300));
    }

    // The map's level button as the LevelItem prefab holds it, with the scene's two audio sources.
    static LevelItem MakeLevelItem(int level)
    {
        // The two audio sources are created once per scene; later items reuse them, found by name.
        if (GameObject.Find("AudioDub") == null)
        {
            Scenes.Make("AudioEffect").AddComponent<AudioSource>();
            Scenes.Make("AudioDub").AddComponent<AudioSource>();
        }
        // The object is made inactive so all serialized fields are set before SetActive runs
        // LevelItem's Awake and OnEnable; the Step then lets Start run before any click.
        GameObject go = Scenes.Make("level" + level, null, false);
        LevelItem item = go.AddComponent<LevelItem>();
        item.btnLevel = Scenes.Btn("btnLevel", go.transform, item.ClickItem).GetComponent<Button>();
        item.textLevelTitle = Scenes.Ui<Text>("textLevelTitle", go.transform);
        item.stars = Scenes.Make("stars", go.transform);
        item.imgStarLeft = Scenes.Ui<Image>("imgStarLeft", item.stars.transform);
        item.imgStarCenter = Scenes.Ui<Image>("imgStarCenter", item.stars.transform);
        item.imgStarRight = Scenes.Ui<Image>("imgStarRight", item.stars.transform);
        item.imgLevel = Scenes.Ui<Image>("imgLevel", go.transform);
        go.SetActive(true);
        EngineDriver.Step();
        return item;
    }

    static string LevelDir(int level)
    {
        // The archive for level N is kept beside this folder as LevelN.zip. A background download
        // leaves it there, and entering the level unpacks it and removes it.
        return LevelResService.getInstance().GetLevelResPath(LevelResType.Game) + "Level" + level;
    }

    static string MessageText(GameManager manager)
    {
        // Reads the message box text even while the panel is hidden; the tests pass it as the
        // assertion message so a failed load shows its error.
        return manager.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>().textMsg.text;
    }

    [Fact]
    public void EnteringALevelDownloadsUnpacksAndLoadsItOnce()
    {
        string zip = MakePackage(11);
        GameManager manager = Start(true, 10);
        WaitForResList(11);

        MakeLevelItem(11).ClickItem();
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Loading"), MessageText(manager));

        Assert.True(File.Exists(Path.Combine(LevelDir(11), "resource_android", "scene_1")));
        Assert.True(File.Exists(Path.Combine(LevelDir(11), "dll", "Level.dll")));
        Assert.False(File.Exists(LevelDir(11) + ".zip"));
        string saved = File.ReadAllText(PathHelper.GetConfigDirectory() + "LevelRes.txt");
        // These substrings of the saved JSON show that the server's entry, with its version 1.0,
        // was stored together with its local state after unpacking.
        Assert.Contains("\"ResId\":\"level11_game\",\"LevelId\":11,\"Version\":\"1.0\"", saved);
        Assert.Contains("\"LocalVersion\":\"1.0\",\"DownloadStatus\":1", saved);
        // The first LoadHotPatchCtrl in LoadingCtrl's private queue must point at the level's
        // scene_1.
        Assert.Equal(LevelPackage.ScenePath(11, "scene_1"), QueuedScenePath());

        // The package is gone from the server, so the second entry can only load what is on disk.
        File.Delete(zip);
        LoadingCtrl.getInstance().RemoveScene();
        // With the zip deleted from the server, any download attempt would fail. So the same
        // queued scene and a hidden message panel prove that the files on disk were used.
        MakeLevelItem(11).ClickItem();
        EngineDriver.Run(1);
        Assert.Equal(LevelPackage.ScenePath(11, "scene_1"), QueuedScenePath());
        Assert.False(manager.transform.Find("PanelMessage").gameObject.activeSelf);
    }

    [Fact]
    public void CancellingFromTheProgressPanelStopsTheQueue()
    {
        string zip = MakePackage(12);
        GameManager manager = Start(true, 11);
        WaitForResList(12);

        MakeLevelItem(12).ClickItem();
        GameObject panel = manager.transform.Find("PanelProgress").gameObject;
        Assert.True(EngineDriver.RunUntil(() => panel.activeSelf, 300));
        // The cancel comes while the progress panel is showing, that is, during the download
        // queue.
        panel.GetComponent<ProgressBehaviour>().ClickBtnCancel();

        // RunUntil returns false when 10 seconds pass without Loading, which is the expected
        // result here.
        Assert.False(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Loading", 10));
        Assert.False(panel.activeSelf);
        // After a cancel the entry is back to WaitDownload and no level folder is left, so the
        // next entry downloads again.
        Assert.Equal(DownloadStatus.WaitDownload, LevelResService.getInstance().GetResInfo(12, LevelResType.Game).DownloadStatus);
        Assert.False(Directory.Exists(LevelDir(12)));
        File.Delete(zip);
    }

    [Fact]
    public void APackageWithoutItsFirstSceneEndsTheQueueWithItsMessage()
    {
        string zip = MakePackage(13, false);
        GameManager manager = Start(true, 12);
        WaitForResList(13);

        MakeLevelItem(13).ClickItem();
        Assert.True(TestGame.WaitFor(() => manager.transform.Find("PanelMessage").gameObject.activeSelf));
        Assert.Equal("关卡资源文件不完整，请重新进入关卡下载", MessageText(manager));
        // The check shows the queue stops before opening Loading and resets the entry, as
        // cancelling does.
        Assert.NotEqual("Loading", EngineDriver.ActiveSceneName);
        Assert.Equal(DownloadStatus.WaitDownload, LevelResService.getInstance().GetResInfo(13, LevelResType.Game).DownloadStatus);
        File.Delete(zip);
    }

    [Fact]
    public void ALockedLevelShowsTheMessage()
    {
        // A reset with no sign-in and no progress leaves level 5 locked, so the click only shows
        // the message.
        TestGame.Reset();
        GameManager manager = Scenes.MakeGameManager();

        MakeLevelItem(5).ClickItem();
        EngineDriver.Run(1);
        Assert.Equal("需要先完成上一关，才能继续新的关卡", MessageText(manager));
        // The progress panel never opens, so no download was started for a locked level.
        Assert.False(manager.transform.Find("PanelProgress").gameObject.activeSelf);
    }

    [Fact]
    public void BackgroundDownloadFetchesTheNextTwoLevelsForAVip()
    {
        // All three packages are on the server, and levels 1 to 5 are completed; the checks below
        // show which of them a background download takes.
        string[] zips = { MakePackage(7), MakePackage(8), MakePackage(9) };
        GameManager manager = Start(true, 1, 2, 3, 4, 5);
        WaitForResList(9);

        manager.GetDownloadLevelBehaviour().BackgroundDownloadRes();
        // IsDownloading false means the background queue has finished.
        Assert.True(EngineDriver.RunUntil(() => !DownloadLevelService.getInstance().IsDownloading, 300));
        // Background downloads stay as zips and are not unpacked; 7 and 8 are fetched, while 9 is
        // left on the server.
        Assert.True(File.Exists(LevelDir(7) + ".zip"));
        Assert.True(File.Exists(LevelDir(8) + ".zip"));
        Assert.Equal(DownloadStatus.DownloadComplete, LevelResService.getInstance().GetResInfo(8, LevelResType.Game).DownloadStatus);
        Assert.False(File.Exists(LevelDir(9) + ".zip"));
        foreach (string zip in zips)
        {
            File.Delete(zip);
        }
    }

    [Fact]
    public void DeletingALevelInTheCacheListRemovesItsFilesAndMarksItForDownload()
    {
        string zip = MakePackage(14);
        GameManager manager = Start(true, 13);
        WaitForResList(14);
        MakeLevelItem(14).ClickItem();
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Loading"), MessageText(manager));
        File.Delete(zip);

        // The main prefabs and the Setting prefab are created so that the btnCache button and its
        // PanelCache list exist to click.
        Scenes.MakeMainPrefabs();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/setting/Setting"));
        EngineDriver.Step();
        Scenes.Click(GameObject.Find("btnCache"));
        EngineDriver.Step();
        CacheList cacheList = GameObject.Find("PanelCache").GetComponent<CacheList>();

        // The test takes level 14's row as child 14 − 4 = 10 of the list content.
        CacheItem item = cacheList.content.transform.GetChild(14 - 4).GetComponent<CacheItem>();
        Assert.Equal("删除", item.btnDel.transform.Find("Text").GetComponent<Text>().text);
        // OnClckDel only opens the GameManager's message box; the deletion happens on its confirm
        // button.
        item.OnClckDel();
        Scenes.Click(manager.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>().btnConfirm);

        Assert.False(Directory.Exists(LevelDir(14)));
        Assert.Equal("未下载", item.btnDel.transform.Find("Text").GetComponent<Text>().text);
        string saved = File.ReadAllText(PathHelper.GetConfigDirectory() + "LevelRes.txt");
        // The record keeps its file name and local version but goes back to the not-downloaded
        // state with IsUnZiped false, matching the button text.
        Assert.Contains("level14_game_v1.0.zip\",\"LocalVersion\":\"1.0\",\"DownloadStatus\":0,\"DownloadErrNum\":0,\"IsUnZiped\":false", saved);
    }

    [Fact]
    public void AnEmptyQueueCompletesAndAListUpdateKeepsTheSavedStates()
    {
        TestGame.Reset();
        Scenes.MakeGameManager();
        LevelQueue queue = new LevelQueue();
        bool completed = false;
        queue.OnQueueComplete += (sender, e) => completed = true;
        // With nothing queued, Start raises OnQueueComplete at once, checked without running a
        // frame, and leaves IsRunning false.
        queue.Start();
        Assert.True(completed);
        Assert.False(queue.IsRunning);

        var apiList = new[] { new LevelResInfo { ResId = "level9_game", LevelId = 9, Version = "1.0", ResType = LevelResType.Game, LevelFile = "level9_game_v1.0.zip" } };
        LevelResService.getInstance().UpdateList(apiList);
        LevelResService.getInstance().GetResInfo(9, LevelResType.Game).DownloadStatus = DownloadStatus.DownloadComplete;
        LevelResService.getInstance().SaveConfig();
        // a new service, handed the server's list before it has read the saved one
        LevelResService next = new LevelResService();
        next.UpdateList(apiList);
        Assert.Equal(DownloadStatus.DownloadComplete, next.GetResInfo(9, LevelResType.Game).DownloadStatus);
    }

    static string QueuedScenePath()
    {
        // Reads the private sceneQueue by reflection; ?. gives null when no LoadHotPatchCtrl is
        // queued, so the equality checks fail instead of throwing.
        return LevelPackage.Get<IEnumerable>(LoadingCtrl.getInstance(), "sceneQueue").OfType<LoadHotPatchCtrl>().FirstOrDefault()?.ScenePath;
    }
}
