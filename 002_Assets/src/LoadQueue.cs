/*
 * Runs ILoadItem objects one at a time: each item's OnComplete advances runIndex and starts the
 * next, and passing the last item raises OnQueueComplete. A failing item is skipped if its
 * CanSkipException allows it; otherwise the queue raises OnQueueQuit with the item's message.
 * Completion, quit and Stop all clear the list, so the queue must be refilled before Start is
 * called again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LoadQueue
{
    public delegate void CompleteHandler(object sender,EventArgs e);
    public delegate void QuitHandler(object sender,MsgEventArgs e);

    public event CompleteHandler OnQueueComplete;
    public event QuitHandler OnQueueQuit;

    public bool IsRunning=false;
    int runIndex = 0;

    IList<ILoadItem> queueList = new List<ILoadItem>();

    bool isStop = false;

    ~LoadQueue()
    {
        
    }

    /// <summary>
    /// 加载项目队列
    /// </summary>
    public LoadQueue()
    {

    }

    /// <summary>
    /// 添加项目
    /// </summary>
    /// <param name="item"></param>
    public void AddItem(ILoadItem item)
    {
        queueList.Add(item);
    }

    /// <summary>
    /// 开始执行加载项目队列
    /// </summary>
    public void Start()
    {
        this.runIndex = 0;
        this.IsRunning = true;
        this.isStop = false;
        RunItem();
    }

    /// <summary>
    /// 停止加载
    /// </summary>
    public void Stop()
    {
        this.isStop = true;
        this.IsRunning = false;
        this.queueList.Clear();
        // Stop reports an empty message, which LoadHotPatchCtrl treats as a quit with nothing to
        // show.
        QueueQuit(string.Empty);
    }

    public ILoadItem GetCurQueueItem()
    {
        if (this.runIndex < this.queueList.Count)
        {
            return this.queueList[this.runIndex];
        }
        else
        {
            return null;
        }
    }

    void RunItem()
    {

        if (this.isStop){
            return;
        }
        // An empty queue returns here without raising either event, and IsRunning stays true.
        if (queueList.Count==0)
        {
            return;
        }
        // E.g. with three items, the third item's completion makes runIndex 3, which reaches this
        // branch.
        if (runIndex >= queueList.Count)
        {
            ///所有列表项目运行完成
            QueueComplete();
        }
        else
        {
            var item = queueList[runIndex];

            // Handlers are attached only when an item starts, so items not yet reached raise
            // nothing to this queue.
            item.OnComplete += OnItemComplete;
            item.OnException += OnItemException;

            item.Begin();
        }


    }


    void OnItemComplete(object sender, EventArgs e)
    {
        runIndex++;
        RunItem();
    }

    void OnItemException(object sender, MsgEventArgs e)
    {
        ILoadItem item = (ILoadItem)sender;
        if (item.CanSkipException)
        {
            runIndex++;
            RunItem();
        }
        else
        {
            this.QueueQuit(e.Msg);
        }

    }

    void QueueQuit(string msg)
    {
        this.IsRunning = false;
        this.queueList.Clear();

        if (OnQueueQuit != null)
        {
            MsgEventArgs args = new MsgEventArgs(msg);
            OnQueueQuit(this, args);
        }
    }

    void QueueComplete()
    {
        this.IsRunning = false;
        this.queueList.Clear();
        if (OnQueueComplete != null)
        {
            var args = new EventArgs();
            OnQueueComplete(this, args);
        }
    }
}
