using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using LuaFramework;
using LuaInterface;
using protos.Common;
using protos.FishNet;
using UnityEngine;
using Xunit;

public class ProtocolTests : IDisposable
{
    readonly int Port = FreePort();
    readonly List<KeyValuePair<MsgID, byte[]>> got = new List<KeyValuePair<MsgID, byte[]>>();

    public ProtocolTests()
    {
        GameServerStandIn.Start(Port, 200);
        PointConfigAtPort();
    }

    void PointConfigAtPort()
    {
        EngineConfig.Instance.Init();
        object config = typeof(EngineConfig).GetField("mData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EngineConfig.Instance);
        config.GetType().GetField("SocketPort").SetValue(config, Port);
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
    public void Dispose() { GameServerStandIn.Stop(); }

    bool Got(MsgID id) => got.Exists(m => m.Key == id);
    T Body<T>(MsgID id) => PackCodec.Deserialize<T>(got.FindLast(m => m.Key == id).Value);

    void FramesUntil(Func<bool> done)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 30) { EngineLoop.Frame(); Thread.Sleep(10); }
        Assert.True(done());
    }

    [Fact]
    public void WriteMsgFrameIsReadByTheServer()
    {
        StrList login = new StrList();
        login.strs.Add("token");
        login.strs.Add("7");
        byte[] frame = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_Login_Rq, login);
        Assert.Equal(frame.Length - 2, (frame[0] << 8) | frame[1]);

        var read = GameServerStandIn.ReadFrames(frame);
        Assert.Single(read);
        Assert.Equal(MsgID.MSGID_Login_Rq, read[0].Key);
        Assert.Equal(new[] { "token", "7" }, PackCodec.Deserialize<StrList>(read[0].Value).strs);
    }

    [Fact]
    public void LoginThenEnterDeskOverLoopback()
    {
        FishMsgHelper helper = Singleton<FishMsgHelper>.Instance;
        NetWorkMgr net = null;
        net = new NetWorkMgr((id, data) =>
        {
            got.Add(new KeyValuePair<MsgID, byte[]>((MsgID)id, data));
            StrList req = new StrList();
            if (id == (int)MsgID.iMSG_Socket_Start)
            {
                req.strs.AddRange(new[] { "token-a", "7" });
                net.SendMessage(helper.WriteMsg((int)MsgID.MSGID_Login_Rq, req));
            }
            else if (id == (int)MsgID.MSGID_Login_Rs)
            {
                req.strs.AddRange(new[] { "1", "2" });
                net.SendMessage(helper.WriteMsg((int)MsgID.MSGID_EnterDesk_Rq, req));
            }
        });
        net.Connect("127.0.0.1", Port);
        FramesUntil(() => Got(MsgID.MSGID_OutFish_Rs));

        RoleInfo role = Body<RoleInfo>(MsgID.MSGID_Login_Rs);
        DeskRoles desk = Body<DeskRoles>(MsgID.MSGID_EnterDesk_Rs);
        Assert.Equal(role.roleId, desk.myDeskRole.roleId);
        Assert.Equal(1, desk.roomId);
        Assert.Contains(desk.deskRoles, r => r.roleId == role.roleId && r.pos == desk.myDeskRole.pos);
        net.Close();
    }

    [Fact]
    public void PayQueryOverHttpAnswersUnpaidOnTheMainThread()
    {
        StrList query = new StrList();
        query.strs.AddRange(new[] { "token", "7", "order-1" });
        byte[] req = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_QueryPayResult_Rq, query);
        int code = -1;
        NetWorkMgr net = new NetWorkMgr((id, data) => got.Add(new KeyValuePair<MsgID, byte[]>((MsgID)id, data)));
        net.SendPostUrl("http://127.0.0.1:" + Port + "/", req, (c, body) =>
        {
            code = c;
            NetWorkMgr.ReadFrames(body, body.Length, (id, data) => got.Add(new KeyValuePair<MsgID, byte[]>((MsgID)id, data)));
        });
        Assert.Equal(-1, code);
        FramesUntil(() => code != -1);

        Assert.Equal(200, code);
        Assert.Equal(new[] { "order-1", "0", "" }, Body<StrList>(MsgID.MSGID_QueryPayResult_Rs).strs);
    }

    [Fact]
    public void EnterGameLogsInAndEntersADeskThroughParseFishMsg()
    {
        GameServerStandIn.Start(Port, 600000);
        Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
        Defines.NewPlayerInfo info = gameInfo.getInstance().PlayerInfo;
        DeskRoles before = info.RoleInfos;
        bool table = LeaveTable();
        // the volume saved before a restart goes to the sound manager the game makes
        System.IO.File.WriteAllText(Application.persistentDataPath + "/localData.xml",
            "<Data><userSetting><gameVolum>0.3</gameVolum><buttonVolum>0.5</buttonVolum><isForbidChat>true</isForbidChat><isMute>false</isMute></userSetting></Data>");
        for (GameObject sound; (sound = GameObject.Find("soundManager")) != null;) UnityEngine.Object.DestroyImmediate(sound);
        FishEnter.EnterGame("token-b", "7", "1");
        Assert.Equal(0.3f, MonoSingleton<soundManager>.Instance.MusicVol);
        MonoSingleton<soundManager>.Instance.setBgMusicVolum(1f);
        FramesUntil(() => info.RoleInfos != null && info.RoleInfos != before);

        Assert.True(Singleton<FishMsgHelper>.Instance.ISCONNECT);
        Assert.NotEqual(0, info.RoleID);
        Assert.Equal(info.RoleID, info.RoleInfos.myDeskRole.roleId);
        Assert.Equal(100000, gameInfo.getInstance().UserSelf.CoinCount);
        Assert.Equal(1, gameInfo.getInstance().UserGameInfo.roomId);
        FishEnter.CloseCurrentGame();
        FramesUntil(() => !Singleton<FishMsgHelper>.Instance.ISCONNECT);
        if (table) { LeaveTable(); FishScene.Enter(); }
    }

    // The hall enters the game: a table the tests laid out is left first (and entered again after), as the exit button does.
    static bool LeaveTable()
    {
        if (FishScene.UI == null) return false;
        SceneMgr.Instance.QuitGameScene();
        EngineLoop.Frame();
        return true;
    }

    // The hall enters the game at a room-2 desk of the stand-in, in place of the tests' table; the touch is on the sea.
    gameInfo SitAtStandInDesk(string token)
    {
        GameServerStandIn.Start(Port, 600000);
        FishScene.Enter();
        PointConfigAtPort();
        LeaveTable();
        gameInfo info = gameInfo.getInstance();
        FishEnter.EnterGame(token, "7", "2");
        FramesUntil(() => info.GameScene != null && info.PlayerInfo.RoleInfos?.roomId == 2);
        UICamera.currentTouch.pos = new Vector2(1200, 600);
        return info;
    }

    // Leaves the stand-in's game as the exit does, and puts the tests' table back.
    void LeaveStandInDesk()
    {
        FishEnter.CloseCurrentGame();
        FramesUntil(() => !Singleton<FishMsgHelper>.Instance.ISCONNECT);
        LeaveTable();
        FishScene.Enter();
    }

    // At a room-2 desk of the stand-in: shots fill the red-packet point until a stage is claimed, and the torpedo a new player
    // holds is used; a claim not reached and a torpedo not held fail.
    [Fact]
    public void AtAStandInDeskARedPacketIsClaimedAndATorpedoUsed()
    {
        gameInfo info = SitAtStandInDesk("token-r");
        while (info.UserSelf.redTaskPoint < 2000)
        {
            long point = info.UserSelf.redTaskPoint;
            FishScene.Frames(10);
            FishScene.Tap();
            FramesUntil(() => info.UserSelf.redTaskPoint > point);
        }
        long coins = info.UserSelf.CoinCount;
        FishScene.Click("TaskRedPackge/BtnGet");
        FishScene.Click(PanelGetRedReward.Instance, "GoGet/BtnGet");
        FramesUntil(() => info.UserSelf.CoinCount == coins + 200);
        Assert.True(BombRewardUI.Instance.gameObject.activeSelf);
        Assert.Equal(0, info.UserSelf.redTaskPoint);
        TipDialogUI.Instance.CloseTipDialog();
        Singleton<FishMsgSendMgr>.Instance.SendGetRedTaskReward("1");
        FramesUntil(() => TipDialogUI.Instance.gameObject.activeSelf);
        Assert.Equal("领取失败", TipDialogUI.Instance.transform.Find("Label").GetComponent<UILabel>().text);
        TipDialogUI.Instance.CloseTipDialog();

        Assert.Equal(1, info.UserSelf.propInfoList[10].count);
        BombInfo.UseBombItem(0, false);
        FramesUntil(() => info.UserSelf.propInfoList[10].count == 0);
        Assert.Equal(coins + 200 + 10000, info.UserSelf.CoinCount);
        Singleton<FishMsgSendMgr>.Instance.SendUseProp(10, 1);
        FramesUntil(() => TipDialogUI.Instance.gameObject.activeSelf);
        Assert.Equal("使用失败", TipDialogUI.Instance.transform.Find("Label").GetComponent<UILabel>().text);
        TipDialogUI.Instance.CloseTipDialog();
        LeaveStandInDesk();
    }

    // The stand-in stalls and holds its heart replies: after Global.heartTimeout the overlay shows, the game connects again,
    // logs in and re-joins its desk with the same coins and fish, and input is back for a tap that fires a shot. The desk's
    // next fish joins the table, and shots kill a fish the table kept from before.
    [Fact]
    public void HeldHeartRepliesShowTheOverlayThenTheGameRejoinsItsDesk()
    {
        gameInfo info = SitAtStandInDesk("token-h");
        Action outFish = () => typeof(GameServerStandIn).GetMethod("OutFish", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Dictionary<int, fishObject> table = FishScene.Fish.fishTable;
        for (int i = 0; i < 3; i++) outFish();
        FramesUntil(() => table.ContainsKey(3));
        // of the fish kept, one a new desk would not start with; it stays on the sea (its mover paused) through the re-join
        fishObject kept = table[table[2].Odds < table[3].Odds ? 2 : 3];
        kept.Hm.tween.Pause();
        FishScene.Frames(10);
        FishScene.Tap();
        FramesUntil(() => info.UserSelf.CoinCount < 100000);
        long coins = info.UserSelf.CoinCount;
        DeskRoles desk = info.PlayerInfo.RoleInfos;
        float since = Time.time;
        FramesUntil(() => Time.time > since + 6);   // a heart goes out at 5 s: its reply starts the watchdog
        lock (typeof(GameServerStandIn).GetField("Gate", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            FramesUntil(() => NetStateTips.Instance.gameObject.activeSelf);
        FramesUntil(() => info.PlayerInfo.RoleInfos != desk && !NetStateTips.Instance.gameObject.activeSelf);
        Assert.Equal(coins, info.PlayerInfo.RoleInfos.myDeskRole.gold);
        Assert.Equal(coins, info.UserSelf.CoinCount);
        Assert.True(FishScene.UI.GetComponent<UICamera>().enabled);
        Assert.False(TipDialogUI.Instance.gameObject.activeSelf);   // the old link went without a close tip
        FishScene.Frames(10);
        FishScene.Tap();
        FramesUntil(() => info.UserSelf.CoinCount < coins);
        outFish();
        FramesUntil(() => table.ContainsKey(4));
        // shots over it until it dies: one may hit a fish that shares its place
        int id = kept.Id;
        while (table.ContainsKey(id) && info.UserSelf.CoinCount >= 100)
        {
            FishScene.Frames(10);
            FishScene.Tap();
            FishScene.Pool("bulletPool").Last().position = new Vector3(kept.transform.position.x, 530, kept.transform.position.z);
            FishScene.Frames(1);
        }
        Assert.False(kept.enabled);   // killed, not swum off the end of its path
        LeaveStandInDesk();
    }

    // Heart replies stop and the game's new connect is refused: the overlay (input off) gives way to the network-down tip,
    // with input on so its OK takes the click.
    [Fact]
    public void HeldHeartRepliesAndARefusedReconnectShowTheNetworkDownTip()
    {
        GameServerStandIn.Stop();
        FishScene.Enter();
        FishScene.Hearts = false;
        try
        {
            FishScene.Msg(MsgID.MSGID_HeartRs);   // the last reply: the watchdog counts from here
            FramesUntil(() => NetStateTips.Instance.gameObject.activeSelf);
            Assert.Equal("网络连接中...", NetStateTips.Instance.transform.Find("Label").GetComponent<UILabel>().text);
            Assert.False(FishScene.UI.GetComponent<UICamera>().enabled);
            FramesUntil(() => TipDialogUI.Instance.gameObject.activeSelf);
        }
        finally { FishScene.Hearts = true; }
        Assert.False(NetStateTips.Instance.gameObject.activeSelf);
        Assert.Equal(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1505), TipDialogUI.Instance.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.True(FishScene.UI.GetComponent<UICamera>().enabled);
        FishScene.Click(TipDialogUI.Instance, "ok");
        Assert.False(TipDialogUI.Instance.gameObject.activeSelf);
        FishScene.Enter();
    }

    [Fact]
    public void EnterGameWithoutAServerShowsTheNetworkDownTip()
    {
        GameServerStandIn.Stop();
        Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
        bool table = LeaveTable();
        TipDialogUI.Instance.CloseTipDialog();
        FishEnter.EnterGame("token-c", "7", "1");
        FramesUntil(() => TipDialogUI.Instance.gameObject.activeSelf);
        Assert.Equal(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1505), TipDialogUI.Instance.transform.Find("Label").GetComponent<UILabel>().text);
        TipDialogUI.Instance.CloseTipDialog();
        if (table) FishScene.Enter();
    }

    [Fact]
    public void HeartbeatsGoOutAndAMissedReplyCloses()
    {
        GameServerStandIn.Stop();
        int hearts = 0;
        SocketServer raw = new SocketServer(Port);   // takes every message and answers none
        raw.OnMessage = (c, data) => hearts += GameServerStandIn.ReadFrames(data).Count(f => f.Key == MsgID.MSGID_Heart_Rq);
        raw.Start();
        FishMsgHelper helper = Singleton<FishMsgHelper>.Instance;
        gameInfo.getInstance().CurrentState = gameConfig.GameState.OnMiddleUI;   // in the hall: no reconnect overlay
        helper.Connect();
        FramesUntil(() => helper.ISCONNECT);
        FramesUntil(() => !helper.ISCONNECT);
        raw.Stop();
        FishScene.Rewire(gameInfo.getInstance().PlayerInfo.RoleInfos);
        Assert.InRange(hearts, 2, 3);
    }

    [Fact]
    public void ServerGoingAwayReachesSocketClose()
    {
        NetWorkMgr net = new NetWorkMgr((id, data) => got.Add(new KeyValuePair<MsgID, byte[]>((MsgID)id, data)));
        net.Connect("127.0.0.1", Port);
        FramesUntil(() => Got(MsgID.iMSG_Socket_Start));
        GameServerStandIn.Stop();
        FramesUntil(() => Got(MsgID.iMSG_Socket_Close));

        net.Connect("127.0.0.1", Port);
        FramesUntil(() => Got(MsgID.iMSG_Socket_ConnectFail));
    }

    [Fact]
    public void WebSocketProxyJoinsSplitFramesAndSplitsJoinedOnes()
    {
        int rawPort = FreePort();
        // Answers any message with two frames: the first packet holds one and a half frames, the second the rest.
        SocketServer raw = new SocketServer(rawPort);
        raw.OnMessage = (c, data) =>
        {
            byte[] a = GameServerStandIn.Frame(MsgID.MSGID_SwitchWeapon_Rs, new SwitchWeaponRs { pos = 1, weapon = 2 });
            byte[] b = GameServerStandIn.Frame(MsgID.MSGID_HeartRs);
            c.Send(a.Concat(b.Take(3)).ToArray());
            c.Send(b.Skip(3).ToArray());
        };
        raw.Start();
        AppFacade.Instance.AddManager<LuaFuncManager>(ManagerName.LuaFuncManager);
        LuaState L = new LuaState();
        LuaBinder.Bind(L);
        L.DoString(@"t = { got = {}, read = {} }
            function t.OnOpen(self) self.ws:SendString('go') end
            function t.OnData(self, d) table.insert(self.got, d) table.insert(self.read, string.unpack('>i4', d.byteBuffer.buffer) .. '/' .. d.length) end
            function t.OnClose(self) self.closed = true end
            t.ws = WebSocketProxy.New(t, 'ws://127.0.0.1:" + rawPort + @"/')
            t.ws:startConnect()");
        FramesUntil(() => (double)L.DoString("return #t.got")[0] == 2);
        object[] r = L.DoString("return t.got[1], t.got[2], t.read[1], t.read[2]");
        L.DoString("t.ws:Close()");
        FramesUntil(() => true.Equals(L.DoString("return t.closed")[0]));
        L.Dispose();
        raw.Stop();

        SocketData first = (SocketData)r[0];
        Assert.Equal(new object[] { (int)MsgID.MSGID_SwitchWeapon_Rs + "/8", (int)MsgID.MSGID_HeartRs + "/4" }, r[2..]);
        Assert.Equal(2, PackCodec.Deserialize<SwitchWeaponRs>(first.byteBuffer.buffer[4..]).weapon);
    }
}
