using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A level package unpacked where LevelResService reads it, entered through LevelSceneHelper and the Loading scene.</summary>
static class LevelPackage
{
    public static string ScenePath(int levelId, string name) => LevelResService.getInstance().GetResourcePath(levelId, LevelResType.Game, name);

    /// <summary>Writes Level.dll (built beside the tests) and the named bundle files into the level's folder.</summary>
    public static void Unpack(int levelId, bool withDll, params string[] bundles)
    {
        string dll = LevelResService.getInstance().GetLevelDllPath(levelId);
        Directory.CreateDirectory(Path.GetDirectoryName(dll));
        if (withDll)
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Level.dll"), dll, true);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Level.pdb"), Path.ChangeExtension(dll, ".pdb"), true);
        }
        foreach (string bundle in bundles)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ScenePath(levelId, bundle)));
            File.WriteAllText(ScenePath(levelId, bundle), "bundle");
        }
    }

    /// <summary>Starts the level as LevelItem does; makeScene builds scene_1's objects when the scene loads.</summary>
    public static void Enter(int levelId, Action makeScene)
    {
        if (GameManager.Instance == null)
        {
            Scenes.MakeGameManager();
        }
        EngineDriver.SceneSetup["Loading"] = () =>
        {
            GameObject go = Scenes.Make("Loading", null, false);
            go.AddComponent<Loading>().btnBack = Scenes.Make("btnBack", go.transform, false);
            go.SetActive(true);
        };
        EngineDriver.SceneSetup["scene_1"] = makeScene;
        LevelSceneHelper.LevelId = levelId;
        LevelSceneHelper.LoadScene("scene_1");
    }

    /// <summary>Unpacks a full package, enters it and runs until scene_1 is up.</summary>
    public static void Play(int levelId, Action makeScene)
    {
        Unpack(levelId, true, "levelresources", "scene_1");
        Enter(levelId, makeScene);
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "scene_1", 60));
    }

    /// <summary>Adds the level component of that name from the Level.dll that AppDomainBll loaded.</summary>
    public static Component Add(GameObject go, string typeName) => go.AddComponent(AppDomainBll.getInstance().GetType(typeName));

    public static T Get<T>(object target, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, flags);
            if (field != null) return (T)field.GetValue(target);
            PropertyInfo property = t.GetProperty(name, flags);
            if (property != null) return (T)property.GetValue(target);
        }
        throw new MissingMemberException(target.GetType().Name, name);
    }

    /// <summary>A tap where a child's finger would land on the object.</summary>
    public static void Tap(GameObject go)
    {
        Vector3 screen = EngineDriver.WorldToScreen(go.transform.position);
        EngineDriver.MouseDown(screen);
        EngineDriver.Step();
        EngineDriver.MouseUp(screen);
        EngineDriver.Step();
    }

    /// <summary>Runs until the level calls LevelSceneHelper.Complete(), which queues the trailer and the main scene and opens Loading.</summary>
    public static void AssertCompleted(int stars, float maxSeconds)
    {
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Loading", maxSeconds));
        Assert.Equal(stars, LevelSceneHelper.Star);
        IEnumerable queue = Get<IEnumerable>(LoadingCtrl.getInstance(), "sceneQueue");
        Assert.IsType<LoadMainSceneCtrl>(queue.Cast<object>().Last());
    }
}

public class HotPatchTests
{
    [Fact]
    public void DownloadedLevelLoadsItsDllBundlesAndScene()
    {
        DownloadTests.Start(true);
        Type control = null;
        LevelPackage.Play(4, () => control = AppDomainBll.getInstance().GetType("Level1Control"));

        Assert.NotNull(control);
        Assert.True(AssetBundleManager.getInstance().CheckResourcesBundleLoaded(LevelPackage.ScenePath(4, "levelresources")));
        Assert.True(SceneBundleManager.getInstance().CheckComplete(LevelPackage.ScenePath(4, "scene_1")));
        Assert.True(EngineDriver.RunUntil(() => GameObject.Find("btnGameBack") != null, 1));
    }

    [Theory]
    [InlineData(false, "levelresources", "关卡程序不存在，请重新进入关卡")]
    [InlineData(true, "scene_1", "加载关卡资源失败，请重新进入关卡")]
    public void MissingFileEndsTheLoadWithItsMessage(bool withDll, string bundle, string message)
    {
        DownloadTests.Start(true);
        LevelPackage.Unpack(5, withDll, bundle);
        LevelPackage.Enter(5, () => { });

        Assert.True(EngineDriver.RunUntil(() => GameObject.Find("PanelMessage") != null, 60));

        Assert.Equal("Loading", EngineDriver.ActiveSceneName);
        GameObject box = GameObject.Find("PanelMessage");
        Assert.Equal(message, box.GetComponent<MessageBoxBehaviour>().textMsg.text);
    }
}
