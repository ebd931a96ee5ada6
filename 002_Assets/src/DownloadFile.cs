/*
 * Runs resumable HTTP downloads through UnityWebRequest, at most one active request per URL, each
 * writing through a custom download handler built from the save path. _Instance attaches the
 * component to the scene object named GameManager on first use. StartDownload asks the server for
 * bytes from the handler's already-downloaded length onward. Update removes finished requests
 * every frame and polls reachability, broadcasting a reload message when the network comes back
 * after being lost. StopDownload and OnApplicationQuit release every handler and request and empty
 * the table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadFile : MonoBehaviour
{
    private static DownloadFile instance;
    public static DownloadFile _Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("GameManager").AddComponent<DownloadFile>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Keyed by URL. StartDownload returns null for a URL that is still in this table.
    /// </summary>
    private Dictionary<string, UnityWebRequest> listRequest = new Dictionary<string, UnityWebRequest>();
    private bool networkOff = false;

    private bool stopping = false;

    public _DownloadHandler StartDownload(string url, string savePath)
    {
        stopping = false;
        networkOff = false;
        if (listRequest.ContainsKey(url))
        {
            return null;
        }
        _DownloadHandler handle = new _DownloadHandler(savePath);
        if (handle == null)
        {
            return null;
        }

        UnityWebRequest request = UnityWebRequest.Get(url);
        request.chunkedTransfer = true;
        request.disposeDownloadHandlerOnDispose = true;
        // Resumes after bytes already on disk: when DownedLength is 1024, the header is
        // "bytes=1024-".
        request.SetRequestHeader("Range", "bytes=" + handle.DownedLength + "-");

        request.downloadHandler = handle;
        request.Send();
        listRequest.Add(url, request);

        return handle;
    }

    public void StopDownload()
    {
        stopping = true;
        foreach (var url in listRequest.Keys)
        {
            UnityWebRequest request = null;
            if (!listRequest.TryGetValue(url, out request))
            {
                continue;
            }

            if (request == null)
            {
                continue;
            }

            _DownloadHandler webHandler = request.downloadHandler as _DownloadHandler;
            if (webHandler != null)
            {
                webHandler.OnDispose();
            }
            request.Abort();
            request.Dispose();
        }
        listRequest.Clear();
        stopping = false;
    }


    private void Update()
    {
        if (stopping)
        {
            return;
        }
        if (listRequest.Keys.Count == 0)
        {
            return;
        }
        // Keys are gathered first and removed after the loop, because removing entries while
        // enumerating Keys would throw.
        List<string> temp = new List<string>();
        foreach (var url in listRequest.Keys)
        {
            UnityWebRequest w = listRequest[url];
            if (w == null)
            {
                temp.Add(url);
                continue;
            }

            // Only requests that finished without a network error are disposed and removed. A
            // request that failed with a network error stays in the table until StopDownload or
            // quit, so StartDownload returns null for its URL until then.
            if (w.isDone && !w.isNetworkError)
            {
                w.Dispose();
                temp.Add(url);
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            listRequest.Remove(temp[i]);
        }
        temp.Clear();

        CheckNetwork();
    }

    private void OnApplicationQuit()
    {
        foreach (var url in listRequest.Keys)
        {
            (listRequest[url].downloadHandler as _DownloadHandler).OnDispose();
            listRequest[url].Dispose();
        }
        listRequest.Clear();
    }

    private void CheckNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            networkOff = true;
        }
        else
        {
            // Broadcasts once for each change from unreachable to reachable, not on every frame
            // while online.
            if (networkOff)
            {
                networkOff = false;
                Messenger.Broadcast(MsgConst.ReloadDownload);
            }
        }
    }
}
