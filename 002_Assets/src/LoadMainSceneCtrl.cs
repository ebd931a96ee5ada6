/*
 * Returns to the Main scene, optionally first saving the just-finished level's result and tearing
 * down loaded resources. With clearResources false it loads Main directly. With it true, it
 * records progress when updateProgress is set, then clears the animation factory, the app domain
 * and both bundle managers before loading Main.
 */
using System;
using UnityEngine.SceneManagement;
using System.Collections;
using Client.Platform;
using UnityEngine;
using DragonBones;

public class LoadMainSceneCtrl : ILoadSceneCtrl
{
    public bool clearResources = false;

    public bool updateProgress = false;

    private AsyncOperation mAsyncOperation;

    public void Begin()
    {
        if (clearResources)
        {
            if (updateProgress)
            {
                //更新进度
                int levelId = LevelSceneHelper.LevelId;
                int star = LevelSceneHelper.Star;
                StudyProgressInfo localProgress = ProgressService.getInstance().GetProgress(levelId);
                if (localProgress == null)
                {
                    //玩新关卡，累加新关卡玩完天数
                    Membership.Instance.SetPlayNewLevelDay();

                    LevelSceneHelper.IsNewPlay = true;
                } else
                {
                    // OldStar is read before UpdateProgressForLevel below overwrites the stored
                    // progress, so the previous star count is kept.
                    LevelSceneHelper.OldStar = localProgress.Star;
                }
                LevelSceneHelper.IsCompleteNow = true;
                ProgressService.getInstance().UpdateProgressForLevel(levelId, star);
            }

            RemoveResources();
        }
        else
        {
            GoMainScene();
        }
    }

    public void RemoveResources()
    {
        Loom.RunAsync(() =>
        {

            try
            {
                //清空龙骨动画资源
                UnityFactory.factory.Clear();
            }
            catch (Exception e)
            {
                Exception ex = new Exception("MainLoadingSceneBehaviour_RemoveResources_RunAsync异常", e);
                Loom.QueueOnMainThread(() =>
                {
                    Debug.LogException(ex);
                });
            }


            // Queued whether or not the factory clear threw, since that catch only logs.
            Loom.QueueOnMainThread(() =>
            {

                try
                {
                    AppDomainBll.DestroyInstance();
                    AssetBundleManager.getInstance().Remove();
                    SceneBundleManager.getInstance().Remove();

                    // If any teardown call above throws, this line is skipped and Main is not
                    // loaded; the exception is only logged.
                    this.GoMainScene();

                }
                catch (Exception e)
                {
                    Exception ex = new Exception("MainLoadingSceneBehaviour_RemoveResources_QueueOnMainThread异常", e);
                    Debug.LogException(ex);
                }
            });
        });

    }

    private void GoMainScene()
    {
        GameManager.Instance.HideBtnBack();
        // Not a MonoBehaviour, so the scene coroutine runs on GameManager.
        GameManager.Instance.StartCoroutine(this.LoadScene());
    }

    private IEnumerator LoadScene()
    {
        this.mAsyncOperation = SceneManager.LoadSceneAsync("Main");
        mAsyncOperation.allowSceneActivation = true;
        yield return mAsyncOperation;
    }
}
