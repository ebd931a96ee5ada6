/*
 * Tutorial menu: three buttons each queue the tutorial video for level 1, 2 or 3, and a return
 * button queues the main scene, both through LoadingCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class Teaching : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void ClickTeaching1()
    {
        PlayVideo(1);
    }

    public void ClickTeaching2()
    {
        PlayVideo(2);
    }

    public void ClickTeaching3()
    {
        PlayVideo(3);
    }

    public void ClickReturn()
    {
        LoadMainSceneCtrl sceneCtrl = new LoadMainSceneCtrl();
        // Return keeps loaded resources and clears queued scenes before adding the main one.
        sceneCtrl.clearResources = false;
        LoadingCtrl.getInstance().RemoveScene();
        LoadingCtrl.getInstance().AddScene(sceneCtrl);
        LoadingCtrl.getInstance().GoLoading();
    }

    private void PlayVideo(int levelId)
    {
        string videoName = "tutorial.mp4";
        string videoPath = LevelResService.getInstance().GetVideoPath(levelId, videoName); 

        LoadVideoSceneCtrl videoCtrl = new LoadVideoSceneCtrl();
        videoCtrl.VideoPath = videoPath;
        videoCtrl.VideoName = videoName;
        // Makes the video scene return to the Teaching scene when finished.
        videoCtrl.IsTeaching = true;
        LoadingCtrl.getInstance().AddScene(videoCtrl);
        LoadingCtrl.getInstance().GoLoading();
    }
}
