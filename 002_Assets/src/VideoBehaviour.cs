using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.InteropServices;

public class VideoBehaviour : MonoBehaviour
{
    private bool isPlaying = false;
    private const string VIDEO_CONFIG_NAME = "video.txt";
    private bool isLessonVideo = false;
    string videoPath;
    string videoName;
    bool isTeaching;

    [DllImport("__Internal")]
    private static extern void showVideoUi();
    [DllImport("__Internal")]
    private static extern void playVideo(string videoUrl, bool isTutorial, int levelId);
    [DllImport("__Internal")]
    private static extern void closeVideoController();

    int autoHideUITime = int.MaxValue;

    private void ShowVideoUI()
    {
#if !UNITY_EDITOR && (UNITY_IPHONE ||UNITY_IOS)
        showVideoUi();
#endif
    }

    private void PlayVideo(string videoUrl, bool isTutorial, bool inBundle)
    {
#if !UNITY_EDITOR &&(UNITY_IPHONE ||UNITY_IOS)
        int levelId = inBundle ? 1 : 0;
        Debug.Log("Application.path:" + Application.persistentDataPath);
        Debug.Log("Application.path:" + videoUrl);
        playVideo(videoUrl, isTutorial, levelId);
#elif UNITY_ANDROID
        Debug.Log ("Application.path:"+Application.persistentDataPath);
        Debug.Log ("Application.path:"+videoUrl );
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showVideoCommand", videoUrl);
#endif
    }

    public void FinishPlayCallback()
    {
        ChangeScene();
    }
    public void SkinCallback()
    {
        ChangeScene();
    }
    public void ClickBackCallback()
    {
        if (isTeaching)
        {
            SceneManager.LoadScene("Teaching");
        }
        else
        {
            LoadingCtrl.getInstance().RemoveScene();
            //加载主界面
            LoadMainSceneCtrl sceneCtrl = new LoadMainSceneCtrl();
            sceneCtrl.clearResources = true;//清理资源
            sceneCtrl.updateProgress = false;
            LoadingCtrl.getInstance().AddScene(sceneCtrl);
            LoadingCtrl.getInstance().GoLoading();
        }
    }

    // Use this for initialization
    void Start()
    {
        ILoadSceneCtrl curScene = LoadingCtrl.getInstance().GetCurrent();
        if (curScene != null)
        {
            LoadVideoSceneCtrl videoCtrl = curScene as LoadVideoSceneCtrl;
            if (videoCtrl != null)
            {
                videoPath = videoCtrl.VideoPath;
                videoName = videoCtrl.VideoName;
                isTeaching = videoCtrl.IsTeaching;
            }
        }

        if (String.IsNullOrEmpty(videoPath))
        {
            ChangeScene();
            return;
        }

        ShowVideoUI();
        PlayVideo();
        autoHideUITime = 180;
    }

    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
#if !UNITY_EDITOR &&(UNITY_IPHONE ||UNITY_IOS)
        closeVideoController();
#endif
    }
    private void PlayVideo()
    {
        string videoUrl = videoPath;

        if (videoName == "tutorial.mp4")
        {
            isLessonVideo = true;
        }
        else
        {
            isLessonVideo = false;
        }

        bool inBundle = false;
        if (LevelSceneHelper.LevelId == 1)
        {
            inBundle = LevelResService.getInstance().CheckVideoInBundle(LevelSceneHelper.LevelId, videoName);
        }

        PlayVideo(videoUrl, isLessonVideo, inBundle);
        isPlaying = true;
    }



    private void ChangeScene()
    {
        Debug.Log("ChangeScene");

        if (isTeaching)
        {
            SceneManager.LoadScene("Teaching");
        }
        else
        {
            LoadingCtrl.getInstance().GoLoading();
        }
    }
}
