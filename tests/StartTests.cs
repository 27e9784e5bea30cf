using System;
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void MainStartsTheFrameworkThroughOnResourceInited()
    {
        var log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            new GameObject("Main").AddComponent<Main>();
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
        }
        finally { Console.SetOut(old); }

        GameObject gm = GameObject.Find("GameManager");
        Assert.NotNull(gm);
        Assert.Same(gm.GetComponent<GameManager>(), AppFacade.Instance.GetManager<GameManager>(ManagerName.Game));
        Assert.Equal("127.0.0.1", EngineConfig.Instance.SocketAddress);
        Assert.Equal(EngineConfig.Instance.GameFrameRate, Application.targetFrameRate);
        Assert.Contains("OnResourceInited", log.ToString());
    }
}
