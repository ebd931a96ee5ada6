/*
 * Checks the splash scene: loading Launch reaches Login within ten seconds, while animation "2"
 * played once on the qidong armature leaves the scene off Login after three seconds.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void SplashOpensLoginWhenAnimationOneCompletes()
    {
        TestGame.Reset();
        SceneManager.LoadScene("Launch");
        Assert.True(EngineDriver.RunUntil(() => EngineDriver.ActiveSceneName == "Login", 10));
    }

    [Fact]
    public void OtherAnimationsDoNotOpenLogin()
    {
        TestGame.Reset();
        GameObject qidong = new GameObject("qidong");
        UnityArmatureComponent armature = qidong.AddComponent<UnityArmatureComponent>();
        new GameObject("Launch").AddComponent<Launch>();
        armature.animation.Play("2", 1);
        EngineDriver.Run(3);
        Assert.NotEqual("Login", EngineDriver.ActiveSceneName);
    }
}
