/*
 * Tests the main map: level buttons and star images, the return from a finished level with its win
 * and walk, keeping the best star per level, the update box for a newer server version, and
 * merging cloud progress. StartSignedIn clears LevelSceneHelper's static fields and signs in a new
 * phone member through UserApi, so each fact starts with no local progress and a member of its own
 * on the server. SetProgress then writes local stars for levels 1 upward. Checks read sprite names
 * under the levels object and the test server's member records, which background requests update
 * and RunUntil polls.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMapTests
{
    /// <summary>A fresh game with the GameManager and a new member signed in by phone (a member of its own on the server).</summary>
    internal static UserInfo StartSignedIn()
    {
        TestGame.Reset();
        Scenes.MakeGameManager();
        // LevelSceneHelper keeps static fields across scenes and facts, so a LevelId left by an
        // earlier fact would make the map treat a level as just finished.
        LevelSceneHelper.LevelId = 0;
        LevelSceneHelper.Star = 0;
        LevelSceneHelper.IsCompleteNow = false;
        LevelSceneHelper.IsNewPlay = false;
        // An eight-digit random suffix gives each call a new number, so the server creates a fresh
        // member; Random.Range excludes its int upper bound.
        string mobile = "139" + Random.Range(10000000, 99999999);
        UserApi api = new UserApi();
        bool sent = false;
        UserInfo user = null;
        // The code must be issued before MobileLogin reads it back from the test server.
        GameManager.Instance.StartCoroutine(api.GetCaptcha(mobile, (ok, msg, done) => sent = ok));
        Assert.True(EngineDriver.RunUntil(() => sent));
        GameManager.Instance.StartCoroutine(api.MobileLogin(mobile, TestGame.Server.LastSmsCode(mobile), (ok, msg, info) => user = info));
        Assert.True(EngineDriver.RunUntil(() => user != null));
        // The logged-in user is set by hand, as no Login scene runs here.
        Membership.Instance.CurLoginUser = user;
        return user;
    }

    /// <summary>
    /// Stars are given in level order: SetProgress(3, 2, 1) stores level 1 with 3 stars, level 2
    /// with 2 and level 3 with 1.
    /// </summary>
    static void SetProgress(params int[] stars)
    {
        List<StudyProgressInfo> list = new List<StudyProgressInfo>();
        for (int i = 0; i < stars.Length; i++)
        {
            list.Add(new StudyProgressInfo { LevelId = i + 1, Star = stars[i] });
        }
        ProgressService.getInstance().SetList(list);
    }

    static string Sprite(string level, string image)
    {
        // Returns null when the image has no sprite, which is how a star that is not shown is
        // checked.
        return GameObject.Find("levels").transform.Find(level + "/" + image).GetComponent<Image>().sprite?.name;
    }

    [Fact]
    public void MapMarksTheStudyingLevelAndShowsStars()
    {
        StartSignedIn();
        SetProgress(3, 2, 1);
        SceneManager.LoadScene("Main");
        EngineDriver.Run(1);

        Transform levels = GameObject.Find("levels").transform;
        // Twenty-one level nodes, named level1 to level21 in child order.
        Assert.Equal(21, levels.childCount);
        for (int i = 0; i < 21; i++)
        {
            Assert.Equal("level" + (i + 1), levels.GetChild(i).name);
        }
        // With levels 1 to 3 played, level 4 is the one being studied and gets the on sprite,
        // while level 5 does not.
        Assert.Equal("main_level_item_on", Sprite("level4", "btnLevel"));
        Assert.NotEqual("main_level_item_on", Sprite("level5", "btnLevel"));
        Assert.Equal("main_star_center_on", Sprite("level2", "stars/imgStarCenter"));
        Assert.Null(Sprite("level2", "stars/imgStarRight"));
        // The studying level has no stars yet, so its stars group is hidden.
        Assert.False(levels.Find("level4/stars").gameObject.activeSelf);
        Assert.Equal("进度：第四关", GameObject.Find("CanvasMain/textUserLesson").GetComponent<Text>().text);
    }

    [Fact]
    public void CompletingALevelSavesItsStarsShowsTheWinAndWalksOn()
    {
        UserInfo user = StartSignedIn();
        SetProgress(3, 3);
        LevelSceneHelper.LevelId = 3;
        LevelSceneHelper.Star = 2;
        // Calls is cleared so the video search below sees only calls made by this completion.
        AndroidJavaObject.Calls.Clear();
        LevelSceneHelper.Complete();

        Assert.True(EngineDriver.RunUntil(() => AndroidJavaObject.Calls.Exists(c => c.Contains("showVideoCommand("))));
        Assert.EndsWith("/Level3/trailer.mp4)", AndroidJavaObject.Calls.FindLast(c => c.Contains("showVideoCommand(")));
        // Ending the video through its callback, as the phone would, lets the game go back to
        // Main.
        GameObject.Find("Video").GetComponent<VideoBehaviour>().FinishPlayCallback();
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Main"));

        // A fresh ProgressService instance is read, so the check does not rest on the singleton's
        // in-memory list.
        Assert.Equal(2, new ProgressService().GetProgress(3).Star);
        // The server record is written by a background request, so it is polled rather than read
        // once.
        Assert.True(EngineDriver.RunUntil(() => TestGame.Server.GetMember(user.UserId).Learn.GetValueOrDefault(3) == 2));

        // The win plays, the new stars light, level 4 opens and the mascot walks to it.
        Assert.True(EngineDriver.RunUntil(() => LevelSceneHelper.LevelId == 0, 30));
        Assert.Equal("main_star_center_on", Sprite("level3", "stars/imgStarCenter"));
        Assert.Equal("main_star_right_off", Sprite("level3", "stars/imgStarRight"));
        Assert.Equal("main_level_item_on", Sprite("level4", "btnLevel"));
        GameObject lele = GameObject.Find("lele");
        // The mascot's height is compared to three decimal places.
        Assert.Equal(-1f, lele.transform.position.y, 3);
        Assert.Equal("2", lele.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.Null(GameObject.Find("CompleteLevel(Clone)"));
    }

    [Fact]
    public void AReplayWithFewerStarsKeepsTheBest()
    {
        StartSignedIn();
        // Level 2 already holds 3 stars; the replay below brings only 1.
        ProgressService.getInstance().UpdateProgressForLevel(2, 3);
        LevelSceneHelper.LevelId = 2;
        LevelSceneHelper.Star = 1;
        // With updateProgress set, the stored 3 stars are kept as OldStar, IsNewPlay stays false
        // as the level was played before, and the saved star stays 3.
        new LoadMainSceneCtrl { clearResources = true, updateProgress = true }.Begin();
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Main"));

        Assert.Equal(3, LevelSceneHelper.OldStar);
        Assert.False(LevelSceneHelper.IsNewPlay);
        Assert.Equal(3, new ProgressService().GetProgress(2).Star);
    }

    [Fact]
    public void AFinishWithoutStarsEndsTheWinAndFreesTheMap()
    {
        StartSignedIn();
        SetProgress(3, 3);
        LevelSceneHelper.LevelId = 3;
        // Zero stars still counts as a finish: the wait for LevelId 0 ends, no win panel is left
        // and the map's scroll view is enabled again.
        LevelSceneHelper.Star = 0;
        new LoadMainSceneCtrl { clearResources = true, updateProgress = true }.Begin();
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Main"));

        Assert.True(EngineDriver.RunUntil(() => LevelSceneHelper.LevelId == 0, 30));
        Assert.Null(GameObject.Find("CompleteLevel(Clone)"));
        Assert.True(GameObject.Find("ScrollView").GetComponent<ScrollRect>().enabled);
    }

    [Fact]
    public void ANewerServerVersionShowsTheUpdateBox()
    {
        StartSignedIn();
        // The server version is reset in finally, so later facts that load Main do not get the
        // update box.
        TestGame.Server.SetAppVersion(9.5, "新版本：更多关卡", "http://example.invalid/app.apk", false);
        try
        {
            SceneManager.LoadScene("Main");
            MessageBoxBehaviour box = GameManager.Instance.transform.Find("PanelMessage").GetComponent<MessageBoxBehaviour>();
            Assert.True(EngineDriver.RunUntil(() => box.IsShowMsgBox));
            Assert.Equal("新版本：更多关卡", box.textMsg.text);
            OverlayTests.Click("btnConfirm");
            // Confirming opens the download address, recorded as the last native call.
            Assert.Equal("OpenURL(http://example.invalid/app.apk)", AndroidJavaObject.Calls.Last());
        }
        finally
        {
            TestGame.Server.ClearAppVersion();
        }
    }

    [Fact]
    public void CloudMergeKeepsTheBestStarPerLevel()
    {
        UserInfo user = StartSignedIn();
        // Local stars are 3 and 1; the cloud sends 1, 3 and 2 for levels 1 to 3.
        SetProgress(3, 1);
        ProgressService.getInstance().CompareCloudProgress(new List<StudyProgressInfo>
        {
            new StudyProgressInfo { LevelId = 1, Star = 1 },
            new StudyProgressInfo { LevelId = 2, Star = 3 },
            new StudyProgressInfo { LevelId = 3, Star = 2 },
        });

        ProgressService saved = new ProgressService();
        // The per-level best gives 3, 3 and 2, so level 4 becomes the studying level.
        Assert.Equal(3, saved.GetProgress(1).Star);
        Assert.Equal(3, saved.GetProgress(2).Star);
        Assert.Equal(2, saved.GetProgress(3).Star);
        Assert.Equal(4, saved.StudyingLevel());
        // The server lacks the local best of level 1, so it is sent.
        Assert.True(EngineDriver.RunUntil(() => TestGame.Server.GetMember(user.UserId).Learn.GetValueOrDefault(1) == 3));
    }
}
