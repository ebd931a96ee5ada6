using System;
using System.IO;

/// <summary>
/// 热更新程序域：保存当前关卡 Level.dll 所在的 ILRuntime AppDomain，关卡结束时销毁
/// </summary>
public class AppDomainBll
{
    private static AppDomainBll instance = null;

    private ILRuntime.Runtime.Enviorment.AppDomain appDomain;

    // ILRuntime reads the assembly from these streams while the domain lives, so they stay open
    // until the domain is destroyed.
    private MemoryStream dllStream;
    private MemoryStream pdbStream;

    public static AppDomainBll getInstance()
    {
        if (instance == null)
        {
            instance = new AppDomainBll();
        }
        return instance;
    }

    public static void DestroyInstance()
    {
        if (instance != null)
        {
            instance.Close();
            instance = null;
        }
    }

    /// <summary>
    /// 加载关卡程序集，pdb 可以为 null；之前加载的程序集被替换
    /// </summary>
    public void LoadAssembly(byte[] dll, byte[] pdb)
    {
        Close();
        dllStream = new MemoryStream(dll);
        if (pdb != null)
        {
            pdbStream = new MemoryStream(pdb);
        }
        appDomain = new ILRuntime.Runtime.Enviorment.AppDomain();
        appDomain.LoadAssembly(dllStream, pdbStream);
    }

    /// <summary>
    /// 关卡程序集中的类型（例如 "Level1Control"），场景对象用它挂载关卡组件；未加载时返回 null
    /// </summary>
    public Type GetType(string typeName)
    {
        if (appDomain == null)
        {
            return null;
        }
        return appDomain.GetType(typeName);
    }

    private void Close()
    {
        appDomain = null;
        if (dllStream != null)
        {
            dllStream.Dispose();
            dllStream = null;
        }
        if (pdbStream != null)
        {
            pdbStream.Dispose();
            pdbStream = null;
        }
    }
}
