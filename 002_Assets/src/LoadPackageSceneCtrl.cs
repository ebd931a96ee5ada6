/*
 * Loads the scene named by sceneName asynchronously, running the coroutine on GameManager because
 * this class is not a MonoBehaviour; sceneName must be set before Begin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Client.Platform;

public class LoadPackageSceneCtrl : ILoadSceneCtrl
{
    public string sceneName;

    private AsyncOperation mAsyncOperation;

    public void Begin()
    {
        GameManager.Instance.StartCoroutine(this.LoadScene());
    }

    private void Queue_OnQueueQuit1(object sender, MsgEventArgs e)
    {

    }

    private void Queue_OnQueueQuit(object sender, MsgEventArgs e)
    {

    }

    private IEnumerator LoadScene()
    {
        this.mAsyncOperation = SceneManager.LoadSceneAsync(sceneName);
        this.mAsyncOperation.allowSceneActivation = true;
        yield return this.mAsyncOperation;
    }
}
