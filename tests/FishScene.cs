using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using GameServer;
using LuaFramework;
using PathologicalGames;
using protos.FishNet;
using UnityEngine;
using UnityEngine.SceneManagement;

// The "FishGame" scene (an engine scene, not shipped) placed as the scene would be: entered once per test run by the server's
// EnterDesk_Rs for seat 2 in a red-packet room (room type 2), so the table is shown flipped.
static class FishScene
{
    public const int Seat = 2;
    public static gameScene Scene => MonoSingleton<gameScene>.Instance;
    public static gameInfo Info => gameInfo.getInstance();
    public static fishManager Fish => MonoSingleton<fishManager>.Instance;
    public static bulletManager Bullets => MonoSingleton<bulletManager>.Instance;
    public static SpawnPool Pool(string name) => PoolManager.Pools[name];
    public static void Click(string path) => Click(UI, path);
    public static void Click(Component panel, string path) => UICamera.Notify(panel.transform.Find(path).gameObject, "OnClick", null);
    // A tap on the sea at UICamera.currentTouch.pos: the seat fires once.
    public static void Tap() { Bullets.pressBackCollider(); Bullets.clickBackCollider(); Bullets.releaseBackCollider(); }
    // Every fish on the table dies (as setFishDead does for a kill) and flying bullets go back to the pool, so a test starts with an empty sea.
    public static void ClearFish() { foreach (int id in Fish.fishTable.Keys.ToList()) Fish.setFishDead(id); Pool("bulletPool").DespawnAll(); }
    public static void Spawn(int id, int fishId, int line, int type = -1) =>
        Msg(MsgID.MSGID_OutFish_Rs, new OutFishRs { id = id, type = type, fishId = fishId, num = 1, ratio = 10, line = line });
    public static Transform UI;

    public static void Msg(MsgID id, object body = null) =>
        Singleton<FishMsgParseMgr>.Instance.ParseFishMsg((int)id, body == null ? new byte[0] : PackCodec.Serialize(body));
    // Runs frames, pausing a moment now and then so the socket's answers keep up with game time; game time runs far ahead of
    // the wire's, so a heart reply is handed in meanwhile.
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Frame();
            if (i % 50 == 49) { Thread.Sleep(10); Msg(MsgID.MSGID_HeartRs); }
        }
    }

    public static DeskRole Role(int pos, long id, long gold = 100000) => new DeskRole { roleId = id, pos = pos, gold = gold, rate = 1000, nick = "P" + id };

    // The game socket's far end for the tests: records what the game sends and answers heartbeats while Hearts is on.
    static void Wire(SocketServer.Conn c, byte[] data)
    {
        foreach (var f in GameServerStandIn.ReadFrames(data))
            if (f.Key != MsgID.MSGID_Heart_Rq) Got.Enqueue(f); else if (Hearts) c.Send(GameServerStandIn.Frame(MsgID.MSGID_HeartRs));
    }
    public static volatile bool Hearts = true;
    static SocketServer wire;
    static readonly ConcurrentQueue<KeyValuePair<MsgID, byte[]>> Got = new ConcurrentQueue<KeyValuePair<MsgID, byte[]>>();
    public static readonly int WirePort = FreePort(), PayPort = FreePort();
    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Waits for the next message of that id the game sent, skipping others.
    public static T Sent<T>(MsgID id)
    {
        for (int i = 0; i < 300; i++)
        {
            while (Got.TryDequeue(out var f)) if (f.Key == id) return id == 0 ? default : PackCodec.Deserialize<T>(f.Value);
            Thread.Sleep(5);
        }
        throw new Xunit.Sdk.XunitException("not sent: " + id);
    }
    // Drops what was sent so far: a marker is sent, and everything up to it has arrived once it has.
    public static void ClearSent()
    {
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(Singleton<FishMsgHelper>.Instance.WriteMsg(0, null));
        Sent<object>(0);
    }

    // What act writes to the console; a test whose act starts Lua's Main (which enters the game by itself) has the table put back.
    public static string Log(Action act, bool rewire = false)
    {
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter old = Console.Out;
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(old); if (rewire) Rewire(); }
        return log.ToString();
    }

    // Tests that start Lua's Main (which enters the game on its own) or connect elsewhere put the table's connection and desk back.
    public static void Rewire(DeskRoles desk = null)
    {
        if (UI == null) return;
        Info.CurrentState = gameConfig.GameState.OnGame;   // FishEnter.EnterGame put the game in the hall's state
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.Connect("127.0.0.1", WirePort);
        for (int i = 0; i < 300 && !Singleton<FishMsgHelper>.Instance.ISCONNECT; i++) { Frames(1); Thread.Sleep(5); }
        if (desk != null) { Msg(MsgID.MSGID_EnterDesk_Rs, desk); Frames(3); }
    }

    static bool started;
    // Enters the desk (building the scene as FishGame's load would); again after the table was left.
    public static void Enter()
    {
        if (UI != null)
        {
            // A test before may have run game time past the heartbeat watchdog (its overlay turns input off) or the drop: the
            // table starts connected, with its input on.
            if (!Singleton<FishMsgHelper>.Instance.ISCONNECT) Rewire();
            Info.CurrentState = gameConfig.GameState.OnGame;
            Singleton<NetStateHandle>.Instance.handleNet(0);
            Msg(MsgID.MSGID_HeartRs);
            return;
        }
        if (!started)
        {
            started = true;
            // The socket, its far end and the HTTP stand-in block pool threads; enough of them keeps answers from queuing up.
            ThreadPool.SetMinThreads(16, 16);
            AppFacade.Instance.AddManager<MyResourceManager>(ManagerName.MyResource);
            EngineConfig.Instance.Init();
            if (AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua) == null) AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua).InitStart();
            wire = new SocketServer(WirePort) { OnMessage = Wire };
            wire.Start();
            Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
            Singleton<AtlasMaster>.Instance.Init();
            PlayerPrefs.SetInt("auto_fish_redtask_tip", 1);
            GameObject sound = new GameObject("soundManager", typeof(AudioSource));
            UnityEngine.Object.DontDestroyOnLoad(sound);
            sound.AddComponent<soundManager>();
            SceneManager.sceneLoaded += (s, m) => { if (s.name == "FishGame") Build(); };
        }
        Info.PlayerInfo.RoomID = "2";
        Info.PlayerInfo.HttpUrl = "http://127.0.0.1:" + PayPort + "/";
        if (!Singleton<FishMsgHelper>.Instance.ISCONNECT) Singleton<FishMsgHelper>.Instance.NetWorkMgr.Connect("127.0.0.1", WirePort);
        for (int i = 0; i < 300 && !Singleton<FishMsgHelper>.Instance.ISCONNECT; i++) { Frames(1); Thread.Sleep(5); }
        DeskRoles roles = new DeskRoles { myDeskRole = Role(Seat, 10001), roomId = 2, roomType = 2, point = 0 };
        roles.deskRoles.Add(Role(Seat, 10001));
        for (int i = 1; i <= 3; i++) roles.redTask.Add(new RedTask { id = i, name = "RedTask" + i, number = i * 1000 });
        Msg(MsgID.MSGID_EnterDesk_Rs, roles);
        Frames(3);
    }

    static Transform N(Transform parent, string path, params Type[] comps)
    {
        foreach (string part in path.Split('/'))
        {
            Transform t = parent == null ? GameObject.Find(part)?.transform : parent.Find(part);
            parent = t ?? new GameObject(part) { transform = { parent = parent } }.transform;
        }
        foreach (Type c in comps) parent.gameObject.AddComponent(c);
        return parent;
    }
    static T Load<T>(string path) where T : UnityEngine.Object => Resources.Load<T>("Res/Game/" + path);
    static PathManager[] Paths(Transform root, string prefix, int count, float z0, float z1)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            Transform p = N(root, prefix + i, typeof(PathManager));
            float z = z0 + (z1 - z0) * i / Math.Max(1, count - 1);
            N(p, "a").position = new Vector3(-70, 0, z);
            N(p, "b").position = new Vector3(0, 0, -z / 2);
            N(p, "c").position = new Vector3(70, 0, z);
            return p.GetComponent<PathManager>();
        }).ToArray();
    }

    static void Build()
    {
        Transform cam = N(null, "Main Camera", typeof(Camera), typeof(CameraShake));
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 30;
        cam.position = new Vector3(0, 550, 0);
        cam.eulerAngles = new Vector3(90, 0, 0);
        N(null, "Plane"); N(null, "bubble");
        N(N(null, "littleThingParent/changeBatteryParticle"), "p", typeof(ParticleSystem));
        Transform paths = N(null, "fishPath");
        Paths(N(paths, "middle"), "path", 37, -25, 25);
        Paths(N(paths, "large"), "path", 23, -20, 20);
        for (int k = 0; k < 4; k++) Paths(N(paths, "little/little" + k), "path", 6, -25, 25);
        foreach (string pool in new[] { "fishPool", "bulletPool", "particlePool", "animationPool" }) N(null, pool, typeof(SpawnPool));

        Transform particle = Load<GameObject>("Particle").transform;
        fishManager fm = N(null, "fishManager", typeof(fishManager)).GetComponent<fishManager>();
        fm.fishDeadParti = new[] { particle, particle };
        bulletManager bm = N(null, "bulletManager", typeof(bulletManager)).GetComponent<bulletManager>();
        bm.batteryPrefab = Enumerable.Repeat(Load<GameObject>("Battery"), 8).ToArray();
        bm.bulletPrefab = Enumerable.Repeat(Load<GameObject>("Bullet").transform, 8).ToArray();
        bm.fishNetPrefab = Enumerable.Repeat(particle, 8).ToArray();
        bm.specialBombParticlePrefab = new[] { particle, particle, particle };
        Transform tide = N(null, "tideFishManager");
        N(tide, "modelTitle"); N(tide, "modelTip", typeof(UILabel));
        tideFishManager tm = tide.gameObject.AddComponent<tideFishManager>();
        tm.largeFishPath = Paths(tide, "large", 1, 0, 0);
        tm.cruiseTidePaths = tm.crossTidePaths = tm.similarFishPath = tm.similarTidePaths = Paths(tide, "row", 3, -15, 15);
        tm.chainTidePaths = tm.largeFishPath[0];
        animationManager am = N(null, "animationManager", typeof(animationManager)).GetComponent<animationManager>();
        am.coinPrefab = Load<GameObject>("Coin").transform;
        am.coinScorePrefab = Load<GameObject>("CoinScore").transform;
        am.propPrefab = Load<GameObject>("Prop").transform;

        // The game UI: NGUI root and camera holding the seat panels, props, buttons and the red-packet task.
        GameObject root = new GameObject("UIGame1");
        root.SetActive(false);
        root.transform.position = new Vector3(0, -5000, 0);
        root.AddComponent<UIRoot>();
        UI = N(root.transform, "Camera", typeof(Camera), typeof(UICamera));
        UI.GetComponent<Camera>().orthographic = true;
        UI.GetComponent<Camera>().orthographicSize = 1;
        foreach (string b in new[] { "rechargeButton", "ShopButton", "XiaFenButton", "Sprite_backBt/Obj_QHBBt/Sprite_QHBBt", "Sprite_Help/Sprite_Pay", "backCollider" })
            N(UI, b, typeof(BoxCollider));
        N(UI, "Sprite_backBt/Obj_QHBBt/Sprite_QHBBt", typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
        N(UI, "noticeBg/Panel/Label", typeof(UILabel), typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
        string[] areas = { "areaSelfLeft", "areaSelfRight", "areaOtherLeft", "areaOtherRight", "area2", "area3" };
        Vector3[] at = { new Vector3(-480, -480), new Vector3(480, -480), new Vector3(-480, -480), new Vector3(480, -480), new Vector3(480, 480), new Vector3(-480, 480) };
        for (int i = 0; i < areas.Length; i++)
        {
            Transform a = N(UI, areas[i]);
            a.localPosition = at[i];
            if (i > 3) a.localEulerAngles = new Vector3(0, 0, 180);
            foreach (string l in new[] { "coinCount", "diamondCount", "level", "nickName" }) N(a, "userInfo/" + l, typeof(UILabel));
            N(a, "userInfo/experienceBar", typeof(UIProgressBar), typeof(UILabel));
            N(a, "muzzle/gunValue", typeof(UILabel));
            N(a, "muzzle", typeof(BoxCollider));
            N(a, "muzzle/lockBar", typeof(UISprite), typeof(lockBarObject)).gameObject.SetActive(false);
            N(a, "bubbleBg/Panel/bubbleLabel", typeof(UILabel), typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
            if (i > 1) continue;
            N(a, "Sprite_Weapon", typeof(BoxCollider));
            N(a, "addGun", typeof(UIButton)); N(a, "subGun", typeof(UIButton));
            N(a, "batteryTip"); N(a, "Sprite_MaxTip/Label", typeof(UILabel));
        }
        Transform bomb = N(UI, "prop/NodeBomb", typeof(UISprite), typeof(UIButton));
        for (int i = 0; i < 5; i++) { N(bomb, "GoContent/Grid/item" + i + "/TxtCount", typeof(UILabel)); N(bomb, "GoContent/Grid/item" + i + "/icon", typeof(UISprite)); }
        for (int i = 1; i < 4; i++)
        {
            N(UI, "prop/attribute" + i, typeof(UISprite), typeof(BoxCollider));
            N(UI, "prop/progress" + i, typeof(UISprite));
            N(UI, "prop/attributeAmount" + i, typeof(UILabel));
            N(UI, "prop/cost" + i);
        }
        for (int i = 0; i < 4; i++) N(UI, "waitJoin/waitJoin" + i);
        N(UI, "TaskRedPackge/BtnRule", typeof(BoxCollider));
        N(UI, "TaskRedPackge/BtnGet", typeof(UISprite), typeof(UIButton));
        N(UI, "TaskRedPackge/SpiAnimRed", typeof(Spine.Unity.SkeletonAnimation));
        N(UI, "TaskRedPackge/TxtDetail", typeof(UILabel));
        for (int i = 0; i < 3; i++) N(UI, "TaskRedPackge/FillProgress" + i, typeof(UISprite));
        N(UI, "bingo/Label", typeof(UILabel));
        N(UI, "bingo", typeof(UIBingoControl)).gameObject.SetActive(false);
        UI.gameObject.AddComponent<gameScene>().bingoControl = UI.Find("bingo").GetComponent<UIBingoControl>();
        root.SetActive(true);
    }
}
