// Stand-in for the UniWebView plug-in: no page is shown or fetched; the address asked for is recorded.
using UnityEngine;

public partial class UniWebView : MonoBehaviour
{
    /// <summary>The address of the last Load call.</summary>
    public string url { get; private set; }

    public void Load(string url)
    {
        this.url = url;
    }

    /// <summary>Nothing is cached here, so there is nothing to clean.</summary>
    public void CleanCache()
    {
    }
}
