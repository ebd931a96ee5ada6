/*
 * Reads the level assembly and its pdb as bytes in a coroutine on GameManager. Files under
 * streamingAssets are read with WWW and other files with File. A missing or failed pdb stays null
 * and the dll loads without it. A missing or empty dll, or an exception from
 * AppDomainBll.LoadAssembly, raises OnException with a message asking the user to enter the level
 * again. Otherwise OnComplete is raised.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 加载关卡程序集 Level.dll（以及同目录的 Level.pdb）到 AppDomainBll
/// </summary>
public class LoadAssemblyItem : ILoadItem
{
    public event EventHandler OnComplete;
    public event EventHandler<MsgEventArgs> OnException;

    private bool canSkipException;
    private string assemblyPath;

    public LoadAssemblyItem(bool canSkipException, string assemblyPath)
    {
        this.canSkipException = canSkipException;
        this.assemblyPath = assemblyPath;
    }

    public bool CanSkipException
    {
        get { return canSkipException; }
    }

    public void Begin()
    {
        GameManager.Instance.StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        // For example, ".../Level.dll" becomes ".../Level.pdb".
        string pdbPath = Path.ChangeExtension(assemblyPath, ".pdb");
        byte[] dll = null;
        byte[] pdb = null;
        // Files packaged under streamingAssets can only be read through WWW on the phone; the
        // downloaded levels are plain files in the save directory.
        if (assemblyPath.StartsWith(Application.streamingAssetsPath))
        {
            WWW wwwDll = new WWW(assemblyPath);
            yield return wwwDll;
            // A read error leaves the array null, which the dll check below turns into an error.
            if (string.IsNullOrEmpty(wwwDll.error))
            {
                dll = wwwDll.bytes;
            }
            wwwDll.Dispose();

            WWW wwwPdb = new WWW(pdbPath);
            yield return wwwPdb;
            if (string.IsNullOrEmpty(wwwPdb.error))
            {
                pdb = wwwPdb.bytes;
            }
            wwwPdb.Dispose();
        }
        else
        {
            if (File.Exists(assemblyPath))
            {
                dll = File.ReadAllBytes(assemblyPath);
            }
            if (File.Exists(pdbPath))
            {
                pdb = File.ReadAllBytes(pdbPath);
            }
        }

        if (dll == null || dll.Length == 0)
        {
            RaiseException("关卡程序不存在，请重新进入关卡");
            // The yield break keeps OnComplete from being raised after an error.
            yield break;
        }
        try
        {
            // AppDomainBll closes the previously loaded level's domain and streams before it loads
            // these bytes.
            AppDomainBll.getInstance().LoadAssembly(dll, pdb);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            RaiseException("加载关卡程序失败，请重新进入关卡");
            yield break;
        }
        if (OnComplete != null)
        {
            OnComplete(this, EventArgs.Empty);
        }
    }

    private void RaiseException(string msg)
    {
        if (OnException != null)
        {
            OnException(this, new MsgEventArgs(msg));
        }
    }
}
