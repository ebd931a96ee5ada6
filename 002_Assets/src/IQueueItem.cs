/// <summary>
/// 队列项目完成或出错的回调；LevelQueue 的完成处理 (object, EventArgs) 也可以绑定到它
/// </summary>
public delegate void ItemCompleteHandler(object sender, MsgEventArgs e);

/// <summary>
/// 进入关卡队列（LevelQueue）中的项目
/// </summary>
public interface IQueueItem
{
    event ItemCompleteHandler OnComplete;
    event ItemCompleteHandler OnException;

    /// <summary>
    /// 出错时是否可以跳过，继续执行下一项
    /// </summary>
    bool CanSkipException { get; }

    void Begin();

    void Stop();
}
