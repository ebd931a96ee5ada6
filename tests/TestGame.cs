using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine, fresh game singletons and the shared in-process server stand-in.</summary>
public static class TestGame
{
    static ApiServer.ServerHandle server;

    public static string PackagesDir { get; } = Path.Combine(Path.GetTempPath(), "game-test-packages-" + Environment.ProcessId);

    public static ApiServer.ServerHandle Server
    {
        get
        {
            if (server == null)
            {
                Directory.CreateDirectory(PackagesDir);
                server = ApiServer.Server.Start(0, PackagesDir);
            }
            return server;
        }
    }

    /// <summary>A new data folder, engine state and game singletons; ApiHost points at the server stand-in.</summary>
    public static string Reset()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        EngineDriver.Reset(dir);
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral && !type.IsGenericTypeDefinition)
                {
                    field.SetValue(null, null);
                }
            }
        }
        AppConst.ApiHost = Server.BaseUrl;
        Scenes.Register();
        return dir;
    }

    /// <summary>Runs frames until done() holds, each frame taking real time too: work that the game hands to a
    /// worker thread (Loom.RunAsync) is not seen by the driver, so frames alone could spend the budget before it ends.</summary>
    public static bool WaitFor(Func<bool> done, float maxSeconds = 60f)
    {
        return EngineDriver.RunUntil(() =>
        {
            if (done()) return true;
            Thread.Sleep((int)(EngineDriver.FrameTime * 1000));
            return false;
        }, maxSeconds);
    }
}
