using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelpersTests
{
    [Fact]
    public void LoadingShowsStartUpProgressAndErrors()
    {
        GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Loading"));
        GameObject holder = new GameObject("idle");
        holder.SetActive(false);   // a GameManager that is not started: only its progress report is used
        GameManager gm = holder.AddComponent<GameManager>();
        Text msg = view.transform.Find("txt_msg").GetComponent<Text>();

        gm.UpdateInitProgress(eInitStat.Extract, 0.4567f);
        Assert.Equal(0.4567f, view.transform.Find("bg_bar").GetComponent<Slider>().value);
        Assert.Contains("45.67%", msg.text);
        gm.UpdateInitProgress(eInitStat.Error, 1);
        Assert.Equal("更新文件失败,请重启游戏重试！", msg.text);
        Assert.False(view.transform.Find("txt_percent").gameObject.activeSelf);
        UnityEngine.Object.Destroy(view);
        UnityEngine.Object.Destroy(holder);
    }

    [Fact]
    public void NativeMethodImplAnswersEachMethod()
    {
        var native = new NativeMethodImpl();
        Assert.Equal("1001", native.UnityCall("{\"methodName\":\"GetChannel\"}"));
        Assert.Equal("0", native.UnityCall("{\"methodName\":\"GetSubChannel\",\"strParam\":\"\"}"));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, native.UnityCall("{\"methodName\":\"GetDeviceID\"}"));
        Assert.Contains("\"code\":0", native.UnityCall("{\"methodName\":\"SpsdkStart\"}"));
        Assert.Contains("8088:8888", native.UnityCall("{\"methodName\":\"SpsdkGetPorts\"}"));
        Assert.Null(native.UnityCall("{\"methodName\":\"Nope\"}"));
    }

    [Fact]
    public void EventManagerDispatchesOnTheMainThreadInUpdate()
    {
        GameObject go = new GameObject("events");
        go.AddComponent<EventManager>();
        EventManager events = EventManager.GetIntance();
        int mainThread = Environment.CurrentManagedThreadId, calledOn = 0;
        object got = null;
        EventManager.EventHandler h = arg => { got = arg; calledOn = Environment.CurrentManagedThreadId; };
        events.RegisterEvent("hit", h);
        var t = new Thread(() => events.TriggerEvent("hit", 7));
        t.Start(); t.Join();
        Assert.Null(got);
        EngineLoop.Frame();
        Assert.Equal(7, got);
        Assert.Equal(mainThread, calledOn);
        events.UnregisterEvent("hit", h);
        events.TriggerEvent("hit", 8);
        EngineLoop.Frame();
        Assert.Equal(7, got);
        UnityEngine.Object.Destroy(go);
    }
}

// A local HTTP server on 127.0.0.1 for the download tests: Files by path, 404 otherwise; "slow/..." never answers in time.
sealed class LocalHttp : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    public readonly List<string> Requests = new List<string>();
    public readonly string Url;

    public LocalHttp()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { return; }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                lock (Requests) Requests.Add(path);
                if (path.StartsWith("slow/")) Thread.Sleep(5000);
                byte[] body;
                lock (Files) Files.TryGetValue(path, out body);
                ctx.Response.StatusCode = body == null ? 404 : 200;
                try { ctx.Response.OutputStream.Write(body ?? new byte[0], 0, body?.Length ?? 0); ctx.Response.Close(); } catch { }
            });
        }
    }

    public void Dispose() => listener.Close();
}
