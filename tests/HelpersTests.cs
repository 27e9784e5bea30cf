/*
 * Tests the framework's helper components on their own, outside a game scene. The network tests
 * run against LocalHttp, a loopback server whose Files map decides between 200 and 404 and whose
 * Requests list records every path. A test can therefore check both what arrived on disk and which
 * files were fetched. Components that work across frames are driven with EngineLoop.Frame.
 * FramesUntil repeats that until a condition holds or ten seconds of wall time pass, and the
 * test's own assertions then report any shortfall.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using LuaInterface;
using UnityEngine.EventSystems;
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
        // The Loading prefab is instantiated so that UpdateInitProgress has a view to write into.
        GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Loading"));
        GameObject holder = new GameObject("idle");
        holder.SetActive(false);   // a GameManager that is not started: only its progress report is used
        GameManager gm = holder.AddComponent<GameManager>();
        Text msg = view.transform.Find("txt_msg").GetComponent<Text>();

        // 0.4567 goes straight to the slider and appears as 45.67% in the message.
        gm.UpdateInitProgress(eInitStat.Extract, 0.4567f);
        Assert.Equal(0.4567f, view.transform.Find("bg_bar").GetComponent<Slider>().value);
        Assert.Contains("45.67%", msg.text);
        // The Error state replaces the message with a fixed failure text and hides the percent
        // label.
        gm.UpdateInitProgress(eInitStat.Error, 1);
        Assert.Equal("更新文件失败,请重启游戏重试！", msg.text);
        Assert.False(view.transform.Find("txt_percent").gameObject.activeSelf);
        UnityEngine.Object.Destroy(view);
        UnityEngine.Object.Destroy(holder);
    }

    [Fact]
    public void NativeMethodImplAnswersEachMethod()
    {
        // UnityCall takes a JSON object whose methodName picks the answer. The expected answers
        // are fixed values, except the device id, which comes from SystemInfo. An unknown name
        // returns null.
        var native = new NativeMethodImpl();
        Assert.Equal("1001", native.UnityCall("{\"methodName\":\"GetChannel\"}"));
        Assert.Equal("0", native.UnityCall("{\"methodName\":\"GetSubChannel\",\"strParam\":\"\"}"));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, native.UnityCall("{\"methodName\":\"GetDeviceID\"}"));
        Assert.Contains("\"code\":0", native.UnityCall("{\"methodName\":\"SpsdkStart\"}"));
        string ports = native.UnityCall("{\"methodName\":\"SpsdkGetPorts\"}");
        Assert.Contains("8088:8888", ports);
        Assert.Contains("\"code\":0", ports);
        Assert.Null(native.UnityCall("{\"methodName\":\"Nope\"}"));
    }

    [Fact]
    public void EventManagerDispatchesOnTheMainThreadInUpdate()
    {
        // The EventManager found through GetIntance is the one just added to this GameObject.
        GameObject go = new GameObject("events");
        go.AddComponent<EventManager>();
        EventManager events = EventManager.GetIntance();
        int mainThread = Environment.CurrentManagedThreadId, calledOn = 0;
        object got = null;
        EventManager.EventHandler h = arg => { got = arg; calledOn = Environment.CurrentManagedThreadId; }, once = null;
        once = arg => events.UnregisterEvent("hit", once);     // leaves while it runs: the handler after it still runs
        events.RegisterEvent("hit", once);
        events.RegisterEvent("hit", h);
        // Triggering from another thread only queues the event. Nothing runs until
        // EngineLoop.Frame, and then the handler runs on the test's thread with the argument 7.
        var t = new Thread(() => events.TriggerEvent("hit", 7));
        t.Start(); t.Join();
        Assert.Null(got);
        EngineLoop.Frame();
        Assert.Equal(7, got);
        Assert.Equal(mainThread, calledOn);
        // Once h is unregistered, a trigger of 8 reaches no handler, so got keeps 7.
        events.UnregisterEvent("hit", h);
        events.TriggerEvent("hit", 8);
        EngineLoop.Frame();
        Assert.Equal(7, got);
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// Pumps frames with a 2 ms sleep until done returns true or ten seconds pass. It never fails
    /// by itself.
    /// </summary>
    static void FramesUntil(Func<bool> done)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && sw.ElapsedMilliseconds < 10000) { EngineLoop.Frame(); Thread.Sleep(2); }
    }

    /// <summary>
    /// Lower-case hex MD5, the form each entry in the files.txt lists below uses.
    /// </summary>
    static string Md5(byte[] b) => Convert.ToHexString(MD5.HashData(b)).ToLowerInvariant();

    // Answers every request on the connection with 200 "ok", keeping it open.
    static void KeepAliveOk(TcpClient client)
    {
        NetworkStream s = client.GetStream();
        var r = new StreamReader(s);
        try
        {
            while (true)
            {
                string l;
                // A request ends at an empty line. ReadLine returning null means the client closed
                // the connection, which ends the loop.
                while ((l = r.ReadLine()) != null && l != "") { }
                if (l == null) return;
                // Content-Length 2 matches the body "ok". The client can read the whole reply and
                // send its next request on the same connection.
                s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\nok"));
            }
        }
        catch (IOException) { }
    }

    [Fact]
    public void DownloadManagerFetchesOnlyTheChangedFilesOfASubGame()
    {
        // The sub-game is updated into Util.DataPath + "sub/", where the lib folder is created
        // ahead of time.
        EngineConfig.Instance.Init();
        byte[] a = Encoding.UTF8.GetBytes("print('a')"), b = Encoding.UTF8.GetBytes("print('b')");
        string dir = Util.DataPath + "sub/";
        Directory.CreateDirectory(dir + "lib");
        File.WriteAllText(dir + "a.lua", "stale");                  // bad md5: fetched again
        File.WriteAllBytes(dir + "lib/b.lua", b);                    // up to date: kept
        // A ThreadManager is registered before DownloadManager runs. The Lua functions p and done
        // record every progress value and the final code.
        AppFacade.Instance.AddManager<ThreadManager>(ManagerName.Thread);
        var L = new LuaState();
        L.DoString("progress = {} function p(n) progress[#progress + 1] = n end function done(c) result = c end");
        DownloadManager dm = new GameObject("download").AddComponent<DownloadManager>();
        using (var http = new LocalHttp())
        {
            // files.txt lists one path and its MD5 per line, separated by "|".
            http.Files["sub/files.txt"] = Encoding.UTF8.GetBytes("a.lua|" + Md5(a) + "\nlib/b.lua|" + Md5(b) + "\n");
            http.Files["sub/a.lua"] = a;
            http.Files["sub/lib/b.lua"] = b;
            dm.DownloadToPath(http.Url, "sub", L.GetFunction("p"), L.GetFunction("done"));
            // Success calls done with 0, and the recorded progress values must be exactly 3, 0, 3.
            // Only files.txt and a.lua are requested, because lib/b.lua already matched its MD5.
            FramesUntil(() => L.DoString("return result")[0] != null);
            Assert.Equal(new object[] { 0.0, "3,0,3" }, L.DoString("return result, table.concat(progress, ',')"));
            Assert.Equal(a, File.ReadAllBytes(dir + "a.lua"));
            Assert.Equal(new[] { "sub/files.txt", "sub/a.lua" }, http.Requests);

            byte[] c = Encoding.UTF8.GetBytes("print('c')");             // a second update waits for the changed file again
            http.Files["sub/files.txt"] = Encoding.UTF8.GetBytes("a.lua|" + Md5(c) + "\nlib/b.lua|" + Md5(b) + "\n");
            http.Files["sub/a.lua"] = c;
            // result is reset so that FramesUntil waits for this run's own done call.
            L.DoString("result = nil");
            dm.DownloadToPath(http.Url, "sub", L.GetFunction("p"), L.GetFunction("done"));
            FramesUntil(() => L.DoString("return result")[0] != null);
            Assert.Equal(0.0, L.DoString("return result")[0]);
            Assert.Equal(c, File.ReadAllBytes(dir + "a.lua"));

            L.DoString("result = nil");
            // A sub-game with no files.txt on the server calls done with 404.
            dm.DownloadToPath(http.Url, "nosuch", L.GetFunction("p"), L.GetFunction("done"));
            FramesUntil(() => L.DoString("return result")[0] != null);
            Assert.Equal(404.0, L.DoString("return result")[0]);
        }
        // Nothing listens on port 1, so the check returns false.
        Assert.True(dm.CheckUrlVisit("http://127.0.0.1:1/") == false);
        var tcp = new TcpListener(IPAddress.Loopback, 0);                // each answered check hands its connection back
        tcp.Start();
        int accepted = 0;
        // The listener thread counts accepted connections and serves each one on the thread pool.
        // Stopping the listener makes AcceptTcpClient throw SocketException, which ends the
        // thread.
        new Thread(() => { try { while (true) { TcpClient client = tcp.AcceptTcpClient(); Interlocked.Increment(ref accepted); ThreadPool.QueueUserWorkItem(_ => KeepAliveOk(client)); } } catch (SocketException) { } }) { IsBackground = true }.Start();
        for (int i = 0; i < 3; i++) Assert.True(dm.CheckUrlVisit("http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/"));
        // Three successful checks with only one accepted connection means all three went over the
        // same connection.
        Assert.Equal(1, accepted);
        tcp.Stop();
        L.Dispose();
        UnityEngine.Object.Destroy(dm.gameObject);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void NetWorkOperationCallsBackOnceWithTheBodyOrAnErrorCode()
    {
        var L = new LuaState();
        // cb appends every value it receives to got, so #got counts its calls.
        L.DoString("got = {} function cb(v) got[#got + 1] = v end");
        NetWorkOperation op = new GameObject("net").AddComponent<NetWorkOperation>();
        using (var http = new LocalHttp())
        {
            http.Files["notice.json"] = Encoding.UTF8.GetBytes("{\"open\":1}");
            // The URLs are fetched one after another, and each waits for one more callback before
            // the next starts.
            foreach (string path in new[] { "notice.json", "missing.json", "slow/notice.json" })
            {
                int n = (int)(double)L.DoString("return #got")[0];
                op.StartLoadDataFromUrl(http.Url + path, L.GetFunction("cb"));
                FramesUntil(() => (double)L.DoString("return #got")[0] > n);
            }
            // Five extra frames give any second callback time to arrive. got must still hold
            // exactly three values: the body, 0 for the missing file, and -1 for the slow path
            // that LocalHttp holds for five seconds.
            for (int i = 0; i < 5; i++) EngineLoop.Frame();
            Assert.Equal(new object[] { "{\"open\":1}", 0.0, -1.0, 3.0 }, L.DoString("return got[1], got[2], got[3], #got"));
        }
        L.Dispose();
        UnityEngine.Object.Destroy(op.gameObject);
    }

    [Fact]
    public void LoadSpriteForUrlPutsTheDownloadedImageIntoTheImage()
    {
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
        Image image = new GameObject("avatar").AddComponent<Image>();
        LoadSpriteForUrl loader = image.gameObject.AddComponent<LoadSpriteForUrl>();
        using (var http = new LocalHttp())
        {
            http.Files["head.png"] = png;
            // The missing image is requested first. The test waits for both requests and a sprite,
            // then runs three more frames, and the final sprite must still be the 64 × 32 one from
            // head.png.
            loader.LoadSprite(http.Url + "missing.png", image);
            loader.LoadSprite(http.Url + "head.png", image);
            FramesUntil(() => image.sprite != null && http.Requests.Count == 2);
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
        }
        Assert.Equal(new[] { 64f, 32f }, new[] { image.sprite.rect.width, image.sprite.rect.height });
        Assert.Equal(64, image.sprite.texture.width);
        UnityEngine.Object.Destroy(image.gameObject);
    }

    [Fact]
    public void WebViewsLoadTheUrlAndReportThePageOnce()
    {
        GameObject root = new GameObject("web");
        // Both web views are children of root, where WebViewOperation and WebViewOpenTwo are
        // added. One frame runs before the page handlers are attached.
        UniWebView one = new GameObject("webview").AddComponent<UniWebView>(), two = new GameObject("webview2").AddComponent<UniWebView>();
        one.transform.SetParent(root.transform);
        two.transform.SetParent(root.transform);
        WebViewOperation op = root.AddComponent<WebViewOperation>();
        WebViewOpenTwo opTwo = root.AddComponent<WebViewOpenTwo>();
        EngineLoop.Frame();
        int status = 0, first = 0;
        one.OnPageFinished += (v, code, url) => first = code;
        two.OnPageFinished += (v, code, url) => status = code;
        string log;
        using (var http = new LocalHttp())
        {
            http.Files["notice.html"] = Encoding.UTF8.GetBytes("<html></html>");
            log = FishScene.Log(() =>
            {
                // op loads the existing page and opTwo the missing one. The extra frame after both
                // have reported gives a repeated report the chance to appear.
                op.OnLoadedByUrl(http.Url + "notice.html");
                opTwo.OnLoadedByUrl(http.Url + "missing.html");
                FramesUntil(() => first != 0 && status != 0);
                EngineLoop.Frame();
            });
            Assert.Equal(http.Url + "notice.html", one.Url);
        }
        Assert.Equal(404, status);
        // Exactly one statusCode:200 and one statusCode:404 in the log returned by FishScene.Log
        // means each page was reported once.
        Assert.Single(Regex.Matches(log, "statusCode:200"));
        Assert.Single(Regex.Matches(log, "statusCode:404"));
        UnityEngine.Object.Destroy(root);
    }

    [Fact]
    public void LuaTableBehaviourRunsTheMaskedLifecycleFunctionsAndItsTriggerSwallowsEvents()
    {
        var L = new LuaState();
        // Each lifecycle function in t appends its name to t.calls, and co stores the sum of its
        // two arguments in t.co.
        L.DoString(@"t = {calls = {}}
            for _, name in ipairs({'Start', 'Update', 'LateUpate', 'OnGUI', 'InitParam', 'OnDestroy'}) do
                t[name] = function(self) self.calls[#self.calls + 1] = name end
            end
            function co(a, b) t.co = a + b end");
        GameObject go = new GameObject("lua-table");
        // The component is added while inactive, so luaTable and funcMask are set before it
        // starts.
        go.SetActive(false);
        LuaTableBehaviour b = go.AddComponent<LuaTableBehaviour>();
        b.luaTable = (LuaTable)L.DoString("return t")[0];
        b.funcMask = LuaTableBehaviour.MaskStart | LuaTableBehaviour.MaskUpdate | LuaTableBehaviour.MaskLateUpate | LuaTableBehaviour.MaskOnDestroy;
        go.SetActive(true);
        EngineLoop.Frame();
        b.StartCoroutine(L.GetFunction("co"), new object[] { 2, 3 });
        // The expected calls are Start, InitParam, Update, LateUpate. InitParam runs although it
        // is not in funcMask, while OnGUI, also left out, never runs. inited is true, and the
        // coroutine stored 2 + 3 = 5.
        Assert.Equal(new object[] { "Start,InitParam,Update,LateUpate", true, 5.0 }, L.DoString("return table.concat(t.calls, ','), t.inited, t.co"));
        UnityEngine.Object.Destroy(go);
        // After Destroy the last call recorded is OnDestroy, and inited is false.
        Assert.Equal(new object[] { "OnDestroy", false }, L.DoString("return t.calls[#t.calls], t.inited"));

        GameObject parent = new GameObject("button"), child = new GameObject("label");
        child.transform.SetParent(parent.transform);
        int clicks = 0;
        parent.AddComponent<Button>().onClick.AddListener(() => clicks++);
        // Without the trigger, the click passes from the label up to the parent Button. Once the
        // label has a LuaTableBehaviourEventTrigger with one empty entry, the click stops there,
        // so clicks stays at 1.
        ExecuteEvents.ExecuteHierarchy(child, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        child.AddComponent<LuaTableBehaviourEventTrigger>().triggers.Add(new EventTrigger.Entry());
        ExecuteEvents.ExecuteHierarchy(child, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Assert.Equal(1, clicks);
        UnityEngine.Object.Destroy(parent);
        L.Dispose();
    }

    [Fact]
    public void DdzCardsAreSelectedByClickAndByDrag()
    {
        // The point_3 seat holds the audio1 click sound. The expected selection list below is
        // built from the trailing numbers of the card names.
        GameObject seat = new GameObject("point_3");
        AudioSource sound = new GameObject("audio1").AddComponent<AudioSource>();
        sound.transform.SetParent(seat.transform);
        sound.clip = AudioClip.Create("click", 4410, 1, 44100, false);
        var cards = new List<DDZ_Card>();
        foreach (string name in new[] { "card_0_3", "card_1_5" })
        {
            GameObject go = new GameObject(name), mask = new GameObject("mask");
            go.transform.SetParent(seat.transform);
            mask.transform.SetParent(go.transform);
            mask.SetActive(false);
            DDZ_Card card = go.AddComponent<DDZ_Card>();
            card.poker = go.transform;
            card.mask = mask.transform;
            cards.Add(card);
        }
        EngineLoop.Frame();
        // A click raises the card to local y 20 and plays the seat's sound.
        ExecuteEvents.Execute(cards[0].gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Assert.Equal(20f, cards[0].transform.localPosition.y);
        Assert.True(sound.isPlaying);
        cards[0].State = DDZ_Card.DDZ_CardState.click;                 // already up: it stays up
        Assert.Equal(20f, cards[0].transform.localPosition.y);
        EngineLoop.Frame();
        // Clicking a card that is already raised lowers it to 0.
        ExecuteEvents.Execute(cards[0].gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Assert.Equal(0f, cards[0].transform.localPosition.y);

        Input.SetMouseButton(0, true);                           // drag across both cards
        foreach (DDZ_Card card in cards)
        {
            ExecuteEvents.Execute(card.gameObject, new PointerEventData(), ExecuteEvents.pointerEnterHandler);
            EngineLoop.Frame();
            ExecuteEvents.Execute(card.gameObject, new PointerEventData(), ExecuteEvents.pointerExitHandler);
        }
        // While the button is held, entering each card marks it. The list reads 5_3_, and the
        // second card's mask is shown.
        Assert.Equal("5_3_", DDZ_Manager.Instance.GetPokerList());
        Assert.True(cards[1].mask.gameObject.activeSelf);
        // Releasing the button raises both marked cards to 20 and empties the list to null.
        Input.SetMouseButton(0, false);
        EngineLoop.Frame();
        Assert.Equal(new[] { 20f, 20f }, new[] { cards[0].transform.localPosition.y, cards[1].transform.localPosition.y });
        Assert.Null(DDZ_Manager.Instance.GetPokerList());

        GameObject otherSeat = new GameObject("point_1");                // a seat without the click sound
        DDZ_Card other = new GameObject("card_0_9").AddComponent<DDZ_Card>();
        other.transform.SetParent(otherSeat.transform);
        other.poker = other.transform;
        EngineLoop.Frame();
        // The click still raises the card, though this seat has no sound to play.
        ExecuteEvents.Execute(other.gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Assert.Equal(20f, other.transform.localPosition.y);
        UnityEngine.Object.Destroy(otherSeat);
        UnityEngine.Object.Destroy(seat);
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
        // Port 0 makes the system pick a free port. The probe is then stopped so HttpListener can
        // use that port in its prefix.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        // Serve runs on a background thread, so it does not keep the process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContext throws once Dispose has closed the listener, and that ends the loop.
            try { ctx = listener.GetContext(); } catch { return; }
            // Each request is handled on the thread pool, so a slow/ request does not hold up the
            // others.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                // Requests and Files are locked because the tests read and change them from their
                // own thread.
                lock (Requests) Requests.Add(path);
                // The NetWorkOperation test expects the code -1 for a path under slow/.
                if (path.StartsWith("slow/")) Thread.Sleep(5000);
                byte[] body;
                lock (Files) Files.TryGetValue(path, out body);
                // A path missing from Files gets 404 with an empty body. Any exception while
                // writing or closing the response is ignored.
                try { ctx.Response.StatusCode = body == null ? 404 : 200; ctx.Response.OutputStream.Write(body ?? new byte[0], 0, body?.Length ?? 0); ctx.Response.Close(); } catch { }
            });
        }
    }

    /// <summary>
    /// Closing the listener ends the Serve loop.
    /// </summary>
    public void Dispose() => listener.Close();
}
