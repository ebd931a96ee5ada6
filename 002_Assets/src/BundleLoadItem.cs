/*
 * Adapts a bundle manager's loader to ILoadItem. Begin subscribes to the manager's complete and
 * fail messages and then runs the subclass's Load coroutine on GameManager. The first message
 * carrying this item's own path removes both listeners. It then raises OnComplete, or raises
 * OnException with errorText.
 */
using System;
using System.Collections;

/// <summary>
/// 加载一个关卡包（资源包或场景包），完成或失败由对应管理类的 Messenger&lt;string&gt; 消息通知
/// </summary>
public abstract class BundleLoadItem : ILoadItem
{
    public event EventHandler OnComplete;
    public event EventHandler<MsgEventArgs> OnException;

    private bool canSkipException;
    private string path;
    private string completeMsg;
    private string failMsg;
    private string errorText;

    protected BundleLoadItem(bool canSkipException, string path, string completeMsg, string failMsg, string errorText)
    {
        this.canSkipException = canSkipException;
        this.path = path;
        this.completeMsg = completeMsg;
        this.failMsg = failMsg;
        this.errorText = errorText;
    }

    public bool CanSkipException
    {
        get { return canSkipException; }
    }

    protected abstract IEnumerator Load(string path);

    public void Begin()
    {
        // The listeners are added before the coroutine starts because StartCoroutine runs Load up
        // to its first yield at once, and a message sent in that step would otherwise be missed.
        Messenger<string>.AddListener(completeMsg, OnLoadComplete);
        Messenger<string>.AddListener(failMsg, OnLoadFail);
        GameManager.Instance.StartCoroutine(Load(path));
    }

    private void OnLoadComplete(string loadedPath)
    {
        // Both messages carry the path of whichever bundle finished, so other loads running at the
        // same time are ignored.
        if (loadedPath != path)
        {
            return;
        }
        // The listeners are removed before the event is raised, so the item reports only once even
        // if the manager broadcasts again for this path.
        RemoveListener();
        if (OnComplete != null)
        {
            OnComplete(this, EventArgs.Empty);
        }
    }

    private void OnLoadFail(string loadedPath)
    {
        if (loadedPath != path)
        {
            return;
        }
        RemoveListener();
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs(errorText));
        }
    }

    private void RemoveListener()
    {
        Messenger<string>.RemoveListener(completeMsg, OnLoadComplete);
        Messenger<string>.RemoveListener(failMsg, OnLoadFail);
    }
}
