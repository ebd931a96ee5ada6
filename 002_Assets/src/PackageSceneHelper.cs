/// <summary>
/// 用于加载场景
/// </summary>
using UnityEngine;

/// <summary>
/// Queues a video or package scene on the LoadingCtrl singleton without starting it. Complete then
/// starts whatever is queued. If nothing is queued, it queues the main scene without clearing
/// resources or updating progress, and starts that.
/// </summary>
public class PackageSceneHelper
{
    /// <summary>
    /// This takes a full path directly and does not resolve one from a level id.
    /// </summary>
    public static void LoadVideo(string videoPath, string videoName)
    {
        string videoUrl = PathHelper.AddFileProtocol(videoPath);

        LoadVideoSceneCtrl load_ctrl = new LoadVideoSceneCtrl();
        load_ctrl.VideoPath = videoUrl;
        load_ctrl.VideoName = videoName;
        load_ctrl.IsTeaching = false;
        LoadingCtrl.getInstance().AddScene(load_ctrl);

    }
    public static void LoadScene(string sceneName)
    {
        LoadPackageSceneCtrl load_ctrl = new LoadPackageSceneCtrl();
        load_ctrl.sceneName = sceneName;
        LoadingCtrl.getInstance().AddScene(load_ctrl);
    }
    /// <summary>
    /// 完成关卡
    /// </summary>
    public static void Complete()
    {
        if (LoadingCtrl.getInstance().HaveScene())
        {
            LoadingCtrl.getInstance().GoLoading();
        }
        else
        {
            LoadMainSceneCtrl load_ctrl = new LoadMainSceneCtrl();
            load_ctrl.clearResources = false;
            load_ctrl.updateProgress = false;
            LoadingCtrl.getInstance().AddScene(load_ctrl);
            LoadingCtrl.getInstance().GoLoading();
        }
    }
}
