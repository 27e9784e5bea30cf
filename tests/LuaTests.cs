/*
 * Runs Lua against the game's bound C# types and checks the results on both sides. Bound gives
 * each test a fresh LuaState with LuaBinder's wraps, plus a GameManager on a new GameObject. Lua
 * calls into that GameManager, and the tests then read Lua's return values, the game's log, or
 * what reaches a Probe. AppFacade.Instance, EngineConfig.Instance and the files under
 * Util.DataPath outlive a single test, so the update test restores the config and deletes what it
 * copied.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

public class LuaTests
{
    /// <summary>
    /// Receives GameManager's progress and error reports by method name; a value of -1 in got or
    /// error means nothing arrived.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public float got = -1;
        public int error = -1;
        void UpdateProgess(float p) { got = p; }
        void ShowError(int code) { error = code; }
    }

    /// <summary>
    /// Unity does not call Awake on a component added to an inactive object, so active false yields
    /// a GameManager that has not started; the main-Lua test passes true so that it does start.
    /// </summary>
    static GameManager Bound(out LuaState L, bool active)
    {
        L = new LuaState();
        LuaBinder.Bind(L);
        GameObject go = new GameObject("lua-test");
        go.SetActive(active);
        return go.AddComponent<GameManager>();
    }

    [Fact]
    public void LuaDrivesGameManagerAndReadsEngineConfigThroughTheirWraps()
    {
        GameManager gm = Bound(out LuaState L, false);
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        L.DoString(@"function f(gm)
            gm:UpdateInitProgress(LuaFramework.eInitStat.Extract, 0.5)
            local c = LuaFramework.EngineConfig.New()
            c:Init()
            return c.SocketAddress, c.GameFrameRate, c.WithResIn
        end");
        object[] r = L.GetFunction("f").Call(new object[] { gm });
        L.Dispose();
        Assert.Equal(0.5f, probe.got);
        // Lua numbers come back to C# as double, which is why the frame rate is compared as 30.0.
        Assert.Equal(new object[] { "127.0.0.1", 30.0, false }, r);
    }

    [Fact]
    public void AWrongArgumentFromLuaIsALuaError()
    {
        GameManager gm = Bound(out LuaState L, false);
        L.DoString("function f(gm) gm:UpdateInitProgress(1) end");
        // A number passed where the enum is expected fails the wrap's type check and surfaces as a
        // LuaException, whereas pcall keeps a bad constructor call inside Lua and returns false
        // plus the message.
        LuaException e = Assert.Throws<LuaException>(() => L.GetFunction("f").Call(new object[] { gm }));
        Assert.Contains("bad argument #2 (LuaFramework.eInitStat expected, got number)", e.Message);
        Assert.Equal(new object[] { false, "invalid arguments to ctor method: LuaFramework.EngineConfig.New" },
            L.DoString("return pcall(LuaFramework.EngineConfig.New, 1)"));
        L.Dispose();
    }

    [Fact]
    public void OnResourceInitedRunsMainLuaWhichUtilCallMethodReachesAndRestartRunsItAgain()
    {
        string log = FishScene.Log(() =>
        {
            AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua);
            GameManager gm = Bound(out LuaState L, true);
            // Util.CallMethod runs the Lua function named by module and method and returns its
            // results in an array; the pay attempt it makes is what the log later shows as unpaid.
            Assert.Equal(new object[] { false }, Util.CallMethod("GameCenterUtil", "StartPayFishMonth", false));
            L.DoString("function f(gm) gm:Restart() end");
            L.GetFunction("f").Call(new object[] { gm });
            L.Dispose();
            // Two frames let Restart run Main again, so the log holds the line twice: once from
            // the active start and once from the restart.
            for (int i = 0; i < 2; i++) EngineLoop.Frame();
        }, true);
        Assert.Contains("Billing.Pay fishMonth: unpaid", log);
        Assert.Equal(2, Regex.Matches(log, "Lua Main: FishGame").Count);
    }

    // The update step (UpdateMode, MsgUrl) copies the listed files into the data folder; Lua loads the copies first, and a
    // failed update stops the start at its error.
    [Fact]
    public void UpdatedLuaFilesRunAndAFailedUpdateStopsTheStart()
    {
        string served = Path.Combine(Path.GetTempPath(), "served-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(served, "lua"));
        File.WriteAllText(Path.Combine(served, "lua", "Network.lua"), "Network = {}\nprint('served Network.lua')\n");
        // The list names the one Lua file the update should fetch from the served folder.
        File.WriteAllText(Path.Combine(served, "files.txt"), "lua/Network.lua|0\n");
        AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua);
        GameManager gm = Bound(out LuaState L, false);
        L.Dispose();
        EngineConfig.Instance.Init();
        // UpdateMode and MsgUrl are fields of EngineConfig's private mData, so each start sets
        // them through reflection.
        object config = typeof(EngineConfig).GetField("mData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EngineConfig.Instance);
        Probe runner = new GameObject("runner").AddComponent<Probe>();
        Directory.CreateDirectory(Util.DataPath);
        // With no list in the data folder, the first start's wait can only end once the update has
        // copied one there.
        File.Delete(Util.DataPath + "files.txt");
        string Start(string url, Func<bool> done)
        {
            config.GetType().GetField("UpdateMode").SetValue(config, true);
            config.GetType().GetField("MsgUrl").SetValue(config, url);
            return FishScene.Log(() =>
            {
                runner.StartCoroutine(gm.CheckExtractResource());
                // Up to 2000 frames, each followed by a 5 ms sleep, wait for done; 5 more frames
                // then let the start finish.
                for (int i = 0; i < 2000 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(5); }
                for (int i = 0; i < 5; i++) EngineLoop.Frame();
            }, true);
        }
        try
        {
            string log = Start(served, () => File.Exists(Util.DataPath + "files.txt"));
            Assert.Contains("served Network.lua", log);
            Assert.Contains("Lua Main: FishGame", log);
            // A folder that does not exist makes the update fail; the wait ends when ShowError(1)
            // reaches the runner Probe.
            log = Start(Path.Combine(served, "nosuch"), () => runner.error == 1);
            Assert.Contains("UpdateInitProgress Error", log);
            Assert.DoesNotContain("OnResourceInited", log);
        }
        finally
        {
            // Init reloads the config, which undoes the settings made through reflection before
            // later tests run.
            EngineConfig.Instance.Init();
            if (Directory.Exists(Util.DataPath + "lua")) Directory.Delete(Util.DataPath + "lua", true);
            File.Delete(Util.DataPath + "files.txt");
            Directory.Delete(served, true);
        }
    }

    [Fact]
    public void LuaFuncManagerRunsCallsQueuedFromOtherThreadsOnTheNextFrame()
    {
        LuaState L = new LuaState();
        LuaTable t = (LuaTable)L.DoString("local t = {} function t.OnOpen(self, n) self.opened = n end return t")[0];
        LuaFuncManager mgr = AppFacade.Instance.AddManager<LuaFuncManager>(ManagerName.LuaFuncManager);
        // The push runs on a pool thread, and the call stays queued until the next frame runs it.
        Task.Run(() => mgr.PushLuaFunc(new LuaFunInfo(t, "OnOpen", new object[] { t, 7 }))).Wait();
        Assert.Null(t["opened"]);
        EngineLoop.Frame();
        Assert.Equal(7.0, t["opened"]);
        L.Dispose();
    }
}
