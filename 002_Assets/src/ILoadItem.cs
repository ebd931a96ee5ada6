using System;

/// <summary>
/// 加载队列（LoadQueue）中的项目
/// </summary>
public interface ILoadItem
{
    event EventHandler OnComplete;
    event EventHandler<MsgEventArgs> OnException;

    /// <summary>
    /// 出错时是否可以跳过，继续执行下一项
    /// </summary>
    bool CanSkipException { get; }

    void Begin();
}
