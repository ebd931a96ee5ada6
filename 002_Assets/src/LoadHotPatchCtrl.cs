/*
 * Loads an assembly, an asset bundle and a scene bundle in that order through a LoadQueue, then
 * opens SceneName asynchronously and shows the back button. If the queue quits, the scene load
 * never starts, and a non-empty quit message is shown to the user.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadHotPatchCtrl : ILoadSceneCtrl
{
    /// <summary>
    /// 程序集路径
    /// </summary>
    public string AssemblyPath;
    /// <summary>
    /// 资源路径
    /// </summary>
    public string AssetPath;
    /// <summary>
    /// 场景路径
    /// </summary>
    public string ScenePath;

    /// <summary>
    /// 场景名称
    /// </summary>
    public string SceneName;

    private bool _isLoadScene;

    private AsyncOperation mAsyncOperation;

    public void Begin()
    {
         // The queue runs items one after another in the order added, so the AssemblyPath item
         // finishes before the AssetPath and ScenePath items begin.
         LoadQueue mQueue = new LoadQueue();
         mQueue.OnQueueComplete += this.OnQueueComplete;
         mQueue.OnQueueQuit += this.OnQueueQuit;
     
        Debug.Log("ScenePath=" + ScenePath);
        
        LoadAssemblyItem assemblyItem = new LoadAssemblyItem(false, AssemblyPath);
        mQueue.AddItem(assemblyItem);
      
        LoadAssetBundleItem assetsItem = new LoadAssetBundleItem(false, AssetPath);
        mQueue.AddItem(assetsItem);
 
        LoadSceneBundleItem lsbItem = new LoadSceneBundleItem(false, ScenePath);
        mQueue.AddItem(lsbItem);

        mQueue.Start();
    }

    private void OnQueueComplete(object sender, System.EventArgs e)
    {
        // This class is not a MonoBehaviour, so the coroutine runs on GameManager.
        GameManager.Instance.StartCoroutine(this.LoadScene());
    }

    private void OnQueueQuit(object sender, MsgEventArgs e)
    {
        if (!string.IsNullOrEmpty(e.Msg))
        {
            GameManager.Instance.ShowMsg(e.Msg,null, TextAnchor.MiddleLeft, null, null);
        }
    }

    private IEnumerator LoadScene()
    {
        this.mAsyncOperation = SceneManager.LoadSceneAsync(this.SceneName);
        yield return this.mAsyncOperation;
        this.mAsyncOperation.allowSceneActivation = true;
        GameManager.Instance.ShowBtnBack();
    }
}
