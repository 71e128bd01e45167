// Test helpers: each test starts from an empty engine world, cleared PlayerPrefs and reset game statics.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.DeleteAllPlayerPrefs();
        InfoHolder.ResetInfo();
        IMobileSdkAdsUnityPlugin.calls.Clear();
    }

    public virtual void Dispose()
    {
        Host.Reset();
    }

    /// <summary>Boots with a logo scene holding only the UI camera, and lets the managers start.</summary>
    protected static void Boot()
    {
        Host.RegisterScene((int)Const.Constants.SCENE.LOGO, () => Scenes.Tagged("UICamera", "UICamera").AddComponent<Camera>());
        Host.Boot();
        Host.Frame();
        Debug.unityLogger.logEnabled = false;
    }

    /// <summary>Boots, then loads a scene at once through its registered builder and runs its first frame.</summary>
    protected static void StartIn(Const.Constants.SCENE in_scene)
    {
        Boot();
        Host.LoadScene((int)in_scene);
        Host.Frame();
    }

    protected static void Until(Func<bool> in_condition, int in_maxFrames = 3600)
    {
        Assert.True(Host.RunUntil(in_condition, in_maxFrames), "condition not reached in " + in_maxFrames + " frames");
    }

    /// <summary>Runs frames in real time while a web request is under way.</summary>
    protected static void UntilServed(Func<bool> in_condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!in_condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "no answer in time");
            Host.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.errors);
    }
}
