/*
 * Loads the CSV tables once when the assembly starts and turns off parallel runs, because the
 * tests share singletons such as AppFacade and the table manager. The tests check that Main boots
 * the framework and that a socket message reaches Lua.
 */
using System;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestStart
{
    // The tables the program loads before Lua starts (GameManager); tests that start Lua by themselves read them too.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void LoadTables() => Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
}

public class StartTests
{
    [Fact]
    public void MainStartsTheFrameworkThroughOnResourceInited()
    {
        string log = FishScene.Log(() =>
        {
            new GameObject("Main").AddComponent<Main>();
            // Three frames are enough for Main to create and register the GameManager.
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
        }, true);

        GameObject gm = GameObject.Find("GameManager");
        Assert.NotNull(gm);
        Assert.Same(gm.GetComponent<GameManager>(), AppFacade.Instance.GetManager<GameManager>(ManagerName.Game));
        Assert.Equal("127.0.0.1", EngineConfig.Instance.SocketAddress);
        Assert.Equal(EngineConfig.Instance.GameFrameRate, Application.targetFrameRate);
        Assert.Contains("OnResourceInited", log);
    }

    [Fact]
    public void DispatchMessageReachesLuaNetworkOnSocketThroughSocketCommand()
    {
        string log = FishScene.Log(() =>
        {
            EngineConfig.Instance.Init();
            AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua).InitStart();
            var data = new SocketData(new ConvertByteBuffer(new byte[] { 0, 0, 0, 1 }), 4);
            // Message 101 carries the bytes 0,0,0,1, which the Lua side logs as msg 1 with length
            // 4.
            AppFacade.Instance.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, new KeyValuePair<int, SocketData>(101, data));
        }, true);
        Assert.Contains("Network.OnSocket 101 msg 1 length 4", log);
    }
}
