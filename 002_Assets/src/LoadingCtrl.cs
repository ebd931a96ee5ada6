/*
 * Keeps a queue of scene loaders. Callers enqueue with AddScene, then GoLoading switches to the
 * "Loading" scene, where LoadScene dequeues one loader, stores it as the current item and calls
 * its Begin. The shared instance gets its queue from Init on first access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

public class LoadingCtrl
{
    private static LoadingCtrl _instance = null;
    /// <summary>
    /// Level中加载场景队列（队列中可以放多个不同A的B源、预制件）
    /// </summary>
    Queue<ILoadSceneCtrl> sceneQueue;

    /// <summary>
    /// 当前正在加载的场景控制类
    /// </summary>
    ILoadSceneCtrl currentItem;

    public static LoadingCtrl getInstance()
    {
        if (_instance == null)
        {
            _instance = new LoadingCtrl();
            _instance.Init();
        }
        return _instance;
    }

    private void Init()
    {
        sceneQueue = new Queue<ILoadSceneCtrl>();
    }

    public bool HaveScene()
    {
        if (sceneQueue.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 添加场景到加载队列中
    /// </summary>
    /// <param name="scene"></param>
    public void AddScene(ILoadSceneCtrl scene)
    {
        sceneQueue.Enqueue(scene);
    }

    /// <summary>
    /// 删除队列中加载的内容，即删除加载中绑定的场景列表（并没有删除已经下载的场景bundle）
    /// </summary>
    public void RemoveScene()
    {
        // Only pending items are dropped; currentItem still points at the loader that was already
        // started.
        sceneQueue.Clear();
    }

    /// <summary>
    /// 进入加载场景
    /// </summary>
    public void GoLoading()
    {
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// 加载场景(从队列中顺序执行)
    /// </summary>
    public void LoadScene()
    {
        // Dequeue throws InvalidOperationException when the queue is empty, so an item must have
        // been added first; each call consumes exactly one loader.
        currentItem = sceneQueue.Dequeue();
        currentItem.Begin();
    }

    public ILoadSceneCtrl GetCurrent()
    {
        return currentItem;
    }
}
