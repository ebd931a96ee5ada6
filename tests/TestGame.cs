using System;
using System.IO;
using System.Reflection;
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
}
