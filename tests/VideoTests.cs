/*
 * Drives the Video scene through each way out of it, using the recorded AndroidJavaObject calls as
 * the sign that a video reached the phone's player. Each test starts from StartGame and queues a
 * video by a different route: the level helpers with the loading controller, a level video with
 * its scene, the Teaching button, or an empty LoadVideoSceneCtrl. It then calls the VideoBehaviour
 * callbacks the phone would call and waits for the scene that should follow.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VideoTests
{
    /// <summary>
    /// Reset nulls the singletons, so GameManager has to be made again after it, and a blank
    /// UserInfo serves as the logged-in user. Reset only clears fields typed as their own class, so
    /// the static call log survives it and is cleared here to drop calls from earlier tests.
    /// </summary>
    static void StartGame()
    {
        TestGame.Reset();
        Scenes.MakeGameManager();
        Membership.Instance.CurLoginUser = new UserInfo();
        AndroidJavaObject.Calls.Clear();
    }

    /// <summary>The call that handed a video to the phone's player, once the Video scene has made it.</summary>
    static string VideoHandedToPhone()
    {
        // Fails the test if no such call shows up within the budget of 10. FindLast returns the
        // newest call when there are several.
        Assert.True(EngineDriver.RunUntil(() => AndroidJavaObject.Calls.Exists(c => c.Contains("showVideoCommand(")), 10));
        return AndroidJavaObject.Calls.FindLast(c => c.Contains("showVideoCommand("));
    }

    /// <summary>
    /// Looked up by name on each use, so it always finds the VideoBehaviour of the scene that is
    /// loaded now.
    /// </summary>
    static VideoBehaviour Video
    {
        get { return GameObject.Find("Video").GetComponent<VideoBehaviour>(); }
    }

    [Fact]
    public void TheQueuedVideoGoesToThePhoneThenTheNextSceneLoads()
    {
        StartGame();
        // Level 3 selects the Level3 folder in the expected path. Write is queued before
        // GoLoading, so it becomes the scene that follows the video.
        LevelSceneHelper.LevelId = 3;
        LevelSceneHelper.LoadVideo("scene_1.mp4", false);
        PackageSceneHelper.LoadScene("Write");
        LoadingCtrl.getInstance().GoLoading();

        string call = VideoHandedToPhone();
        // The closing parenthesis shows the file path is the last argument of the recorded call.
        Assert.EndsWith("/StreamingAssets/res/Video/Level3/scene_1.mp4)", call);
        Video.SkinCallback();
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Write", 10));
    }

    [Fact]
    public void BackFromALevelVideoGoesToMainAndClearsResources()
    {
        StartGame();
        // The armature data is loaded first so the last assertion can show that going back cleared
        // it: building "lele" then gives null.
        UnityFactory.factory.LoadDragonBonesData("level_armature");
        LevelSceneHelper.LevelId = 3;
        LevelSceneHelper.LoadVideoAndScene("scene_1.mp4", "scene_1");
        VideoHandedToPhone();
        Video.ClickBackCallback();

        // WaitFor is used here because the way back also needs real time for worker-thread work.
        Assert.True(TestGame.WaitFor(() => EngineDriver.ActiveSceneName == "Main"));
        Assert.False(LoadingCtrl.getInstance().HaveScene());
        Assert.Null(UnityFactory.factory.BuildArmatureComponent("lele"));
    }

    [Fact]
    public void BackFromATutorialReturnsToTeaching()
    {
        StartGame();
        SceneManager.LoadScene("Teaching");
        // One frame lets the Teaching scene's objects exist before Find looks for the button.
        EngineDriver.Step();
        Scenes.Click(GameObject.Find("btnTeaching2"));

        Assert.EndsWith("/StreamingAssets/res/Video/Level2/tutorial.mp4)", VideoHandedToPhone());
        Video.ClickBackCallback();
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Teaching", 10));
    }

    [Fact]
    public void WithoutAVideoPathItGoesStraightOn()
    {
        StartGame();
        // This controller has no video path, so the scene should move on without calling the phone
        // at all.
        LoadingCtrl.getInstance().AddScene(new LoadVideoSceneCtrl());
        PackageSceneHelper.LoadScene("Write");
        LoadingCtrl.getInstance().GoLoading();

        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Write", 10));
        Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Contains("showVideoCommand("));
    }
}
