/*
 * Runs a list of queue items one after another, starting each only after the previous one reports
 * completion through its event. Start resets the position and begins the first item. An item
 * failure either skips ahead or ends the queue, depending on the item. Completion and quitting
 * both clear the list, close the progress panel and raise their events, so items must be added
 * again before the next Start.
 */
using System;
using System.Timers;
using System.Collections.Generic;

/// <summary>
/// 执行队列
/// </summary>
public class LevelQueue
{
    public delegate void CompleteHandler(object sender, EventArgs e);
    public delegate void QuitHandler(object sender, MsgEventArgs e);
    public event CompleteHandler OnQueueComplete;
    public event QuitHandler OnQueueQuit;

    /// <summary>
    /// Set by Start and cleared by completion, by quit or by Stop.
    /// </summary>
    public bool IsRunning = false;

    private int runIndex = 0;

    private IList<IQueueItem> queueList;

    private bool isStop = false;
    public LevelQueue()
    {
        queueList = new List<IQueueItem>();
    }

    ~LevelQueue()
    {
        
    }

    public void AddItem(IQueueItem item)
    {
        queueList.Add(item);
    }

    public void Start()
    {
        runIndex = 0;
        IsRunning = true;
        isStop = false;
        // An empty queue completes at once, raising OnQueueComplete synchronously inside Start.
        if (queueList.Count == 0)
        {
            QueueComplete();
            return;
        }
        RunItem();
    }
    public void Stop()
    {
        isStop = true;
        IsRunning = false;
        foreach (IQueueItem item in queueList)
        {
            item.Stop();
        }
        queueList.Clear();
        // A stop is reported to listeners as a quit with an empty message.
        QueueQuit(string.Empty);
    }

    public IQueueItem GetCurQueueItem()
    {
        if (runIndex < queueList.Count)
        {
            return queueList[runIndex];
        }
        return null;
    }
    private void RunItem()
    {
        if (isStop) {
            return;
        }
        // A queue emptied by a quit or a stop ignores the late reports of its items.
        if (queueList.Count == 0)
        {
            return;
        }
        // Past the last item, for example runIndex 3 with three items, the queue completes.
        if (runIndex >= queueList.Count)
        {
            QueueComplete();
        }
        else
        {

            IQueueItem item = queueList[runIndex];
            // Handlers are attached just before Begin, so an item that finishes synchronously
            // inside Begin still advances the queue.
            item.OnComplete += new ItemCompleteHandler(OnItemComplete);
            item.OnException += new ItemCompleteHandler(OnItemException);
            item.Begin();
        }
    }
    private void OnItemComplete(object sender, EventArgs e)
    {
        runIndex++;
        RunItem();
    }
    private void OnItemException(object sender, MsgEventArgs e)
    {
        IQueueItem item = (IQueueItem)sender;
        // If skipping is allowed, a failure at index 1 of 3 moves the queue on to index 2;
        // otherwise the queue quits and passes on the item's message.
        if (item.CanSkipException)
        {
            runIndex++;
            RunItem();
        }
        else {
            QueueQuit(e.Msg);
        }
    }

    private void QueueQuit(string msg)
    {
        IsRunning = false;
        CloseProgressPanel();
        queueList.Clear();
        if (OnQueueQuit != null)
        {
            MsgEventArgs errorArg = new MsgEventArgs(msg);
            OnQueueQuit(this, errorArg);
        }
    }
    private void QueueComplete()
    {
        IsRunning = false;
        queueList.Clear();
        CloseProgressPanel();
        if (OnQueueComplete != null)
        {
            EventArgs completeArg = new EventArgs();
            OnQueueComplete(this, completeArg);
        }
    }

    private void CloseProgressPanel()
    {
        GameManager.Instance.CloseProgress();
    }
}
