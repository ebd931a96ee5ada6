/// <summary>
/// 用于加载场景
/// </summary>
using UnityEngine;

/// <summary>
/// Holds static per-level state and queues loading steps on the LoadingCtrl singleton: a level
/// video, a game scene with its level resources and level assembly, or a completion sequence.
/// Nothing loads until GoLoading is called, so steps queued with immediately set to false wait for
/// a later start. Complete queues the trailer, reports the finish, then queues and starts the main
/// scene.
/// </summary>
public class LevelSceneHelper
{
    /// <summary>
    /// Each loader reads this to resolve paths, so set it before calling them.
    /// </summary>
    public static int LevelId { get; set; }
    public static int Star;
    public static int OldStar;
    public static bool IsCompleteNow = false;
    public static bool IsNewPlay = false;
    public static int GuideNum1;
    public static int GuideNum2;
    /// <summary>
    /// 0 addition, 1 subtraction.
    /// </summary>
    public static int GuideType;
    public static bool IsKouJue = false;
    public static void LoadVideo(string videoName, bool immediately = true)
    {
        // The resolved local path is given a file protocol before it is handed to the video
        // loader.
        string videoPath = PathHelper.AddFileProtocol(LevelResService.getInstance().GetVideoPath(LevelId, videoName));

        LoadVideoSceneCtrl load_ctrl = new LoadVideoSceneCtrl();
        load_ctrl.VideoPath = videoPath;
        load_ctrl.VideoName = videoName;
        load_ctrl.IsTeaching = false;
        LoadingCtrl.getInstance().AddScene(load_ctrl);
        if (immediately)
        {
            LoadingCtrl.getInstance().GoLoading();
        }
    }
    public static void LoadScene(string sceneName, bool immediately = true)
    {
        string scenePath = LevelResService.getInstance().GetResourcePath(LevelId, LevelResType.Game, sceneName);
        string assetPath = LevelResService.getInstance().GetResourcePath(LevelId, LevelResType.Game, "levelresources");
        string assemblyPath = LevelResService.getInstance().GetLevelDllPath(LevelId);

        LoadHotPatchCtrl load_ctrl = new LoadHotPatchCtrl();
        load_ctrl.ScenePath = scenePath;
        load_ctrl.AssetPath = assetPath;
        load_ctrl.AssemblyPath = assemblyPath;
        load_ctrl.SceneName = sceneName;
        LoadingCtrl.getInstance().AddScene(load_ctrl);
        if (immediately)
        {
            LoadingCtrl.getInstance().GoLoading();
        }
    }
    /// <summary>
    /// Because the video is queued without starting, both steps are queued, video first, when
    /// loading begins.
    /// </summary>
    public static void LoadVideoAndScene(string videoName, string sceneName)
    {
        LoadVideo(videoName, false);
        LoadScene(sceneName, true);
    }
    //加载视频并通关
    public static void Complete()
    {
        // The trailer is queued ahead of the main scene, and the single GoLoading call below
        // starts both.
        LoadVideo("trailer.mp4", false);
        UmengCalculate.FinishLevel("Level" + LevelId);
        LoadMainSceneCtrl load_ctrl = new LoadMainSceneCtrl();
        load_ctrl.clearResources = true;
        load_ctrl.updateProgress = true;
        LoadingCtrl.getInstance().AddScene(load_ctrl);
        LoadingCtrl.getInstance().GoLoading();
    }
}
