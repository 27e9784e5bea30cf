// Stand-in for the fishing game's server (not rebuilt): a plain WebSocket + HTTP server on loopback answering the game's requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using protos.Common;
using protos.FishNet;

namespace GameServer
{
    public static class GameServerStandIn
    {
        public const int DefaultPort = 8650;
        const int Seats = 4;
        const long StartGold = 100000;
        static readonly int[] Torpedoes = { 10, 11, 12, 13, 14 };   // bronze .. nuclear (Defines.BombGoldId); each tier pays 10000 more
        static readonly int[] Ratios = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 40, 50, 60, 70, 80, 100, 120, 150, 200, 250, 300 };

        internal class Player
        {
            public Conn conn;
            public long roleId, gold, point;
            public string nick;
            public int weapon, rate = 1000;
            public Desk desk, lastDesk;   // lastDesk: the desk it sat at last, which it comes back to in the same room
            public int pos;
            public readonly Dictionary<int, int> bullets = new Dictionary<int, int>();
            public readonly Dictionary<int, int> props = new Dictionary<int, int> { { 10, 1 } };   // a new player holds one bronze torpedo
            public DeskRole Role() => new DeskRole { roleId = roleId, pos = pos, gold = gold, weapon = weapon, rate = rate, nick = nick };
        }

        internal class Fish { public int ratio, hits; public DateTime born; }

        internal class Desk
        {
            public int roomId;
            public readonly Player[] seats = new Player[Seats];
            public readonly Dictionary<int, Fish> fishes = new Dictionary<int, Fish>();
            public int nextFishId = 1;
            public IEnumerable<Player> Players => seats.Where(p => p != null);
        }

        static readonly object Gate = new object();
        static readonly List<Desk> Desks = new List<Desk>();
        static readonly Dictionary<string, Player> Roles = new Dictionary<string, Player>();   // by login token
        static readonly Random Rand = new Random();
        static SocketServer server;
        static Timer fishTimer;


        public static void Start(int port = DefaultPort, int fishIntervalMs = 1500)
        {
            Stop();
            server = new SocketServer(port);
            server.OnOpen = c => c.State = new Conn { socket = c };
            server.OnMessage = (c, data) => ((Conn)c.State).OnMessage(data);
            server.OnClose = c => ((Conn)c.State).OnClose();
            server.OnPost = body => ReadFrames(body).SelectMany(f => Pay(f.Key, f.Value)).ToArray();
            server.Start();
            fishTimer = new Timer(_ => OutFish(), null, fishIntervalMs, fishIntervalMs);
        }

        public static void Stop()
        {
            fishTimer?.Dispose();
            fishTimer = null;
            server?.Stop();
            server = null;
            lock (Gate) { Desks.Clear(); Roles.Clear(); }
        }

        public static byte[] Frame(MsgID id, object msg = null)
        {
            MemoryStream body = new MemoryStream();
            if (msg != null) ProtoBuf.Serializer.NonGeneric.Serialize(body, msg);
            int len = (int)body.Length + 4, n = (int)id;
            byte[] head = { (byte)(len >> 8), (byte)len, (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
            return head.Concat(body.ToArray()).ToArray();
        }

        public static List<KeyValuePair<MsgID, byte[]>> ReadFrames(byte[] data)
        {
            var frames = new List<KeyValuePair<MsgID, byte[]>>();
            for (int at = 0; at + 6 <= data.Length;)
            {
                int len = (data[at] << 8) | data[at + 1];
                int id = (data[at + 2] << 24) | (data[at + 3] << 16) | (data[at + 4] << 8) | data[at + 5];
                frames.Add(new KeyValuePair<MsgID, byte[]>((MsgID)id, data.Skip(at + 6).Take(len - 4).ToArray()));
                at += len + 2;
            }
            return frames;
        }

        static T Read<T>(byte[] body) => ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body));

        static void ToDesk(Desk desk, byte[] data, Player except = null)
        {
            foreach (Player p in desk.Players) if (p != except) p.conn.Push(data);
        }

        internal class Conn
        {
            internal SocketServer.Conn socket;
            Player player;

            internal void Push(byte[] data)
            {
                socket.Send(data);
            }

            internal void OnMessage(byte[] data)
            {
                lock (Gate)
                    foreach (var f in ReadFrames(data)) Handle(f.Key, f.Value);
            }

            internal void OnClose()
            {
                // a role that logged in again on another connection stays at the desk it re-joined there
                lock (Gate) if (player?.conn == this) Leave();
            }

            void Handle(MsgID id, byte[] body)
            {
                if (id == MsgID.MSGID_Heart_Rq) { Push(Frame(MsgID.MSGID_HeartRs)); return; }
                if (id == MsgID.MSGID_Login_Rq)
                {
                    StrList login = Read<StrList>(body);
                    string token = login.strs.Count > 0 ? login.strs[0] : "";
                    // a token seen before resumes its role: coins, red-task point and props
                    if (!Roles.TryGetValue(token, out player))
                    {
                        long roleId = 10001 + Roles.Count;
                        Roles[token] = player = new Player { roleId = roleId, nick = "Player" + roleId, gold = StartGold };
                    }
                    player.conn = this;
                    Console.WriteLine("game server: " + player.nick + " logged in");
                    Push(Frame(MsgID.MSGID_Login_Rs, new RoleInfo { roleId = player.roleId, nick = player.nick, portrait = 1 }));
                    return;
                }
                if (player?.conn != this) return;
                if (id == MsgID.MSGID_ExitGame_Rq) { Leave(); Push(Frame(MsgID.MSGID_ExitGame_Rs)); return; }
                if (id == MsgID.MSGID_EnterDesk_Rq) { EnterDesk(Read<StrList>(body)); Console.WriteLine("game server: " + player.nick + " entered a desk at seat " + player.pos); return; }
                Desk desk = player.desk;
                if (desk == null) return;
                switch (id)
                {
                    case MsgID.iMSGID_QuitDesk_Rq: Leave(); break;
                    case MsgID.MSGID_ShootFish_Rq: Shoot(Read<ShootFishRq>(body)); break;
                    case MsgID.MSGID_HitFish_Rq: Hit(Read<HitFishRq>(body)); break;
                    case MsgID.MSGID_LockFish_Rq:
                        LockFish lockFish = Read<LockFish>(body);
                        lockFish.pos = player.pos;
                        ToDesk(desk, Frame(MsgID.MSGID_LockFish_Rs, lockFish), player);
                        break;
                    case MsgID.MSGID_FishReward_Rq: Claim(Read<StrList>(body)); break;
                    case MsgID.MSGID_Jipaiqi_Rq: UseProp(Read<FishUseProp>(body)); break;
                    case MsgID.MSGID_SwitchWeapon_Rq:
                        player.weapon = Read<PBInt32>(body).value;
                        ToDesk(desk, Frame(MsgID.MSGID_SwitchWeapon_Rs, new SwitchWeaponRs { pos = player.pos, weapon = player.weapon }));
                        break;
                }
            }

            void EnterDesk(StrList req)
            {
                Leave();
                int room = int.Parse(req.strs[0]);
                player.weapon = req.strs.Count > 1 ? int.Parse(req.strs[1]) : 0;
                Desk desk = new[] { player.lastDesk }.Concat(Desks).FirstOrDefault(d => d?.roomId == room && d.seats.Contains(null));
                if (desk == null) Desks.Add(desk = new Desk { roomId = room });
                player.pos = Array.IndexOf(desk.seats, null);
                desk.seats[player.pos] = player;
                player.desk = player.lastDesk = desk;
                DeskRoles roles = new DeskRoles { myDeskRole = player.Role(), roomId = room, roomType = room, point = player.point };
                roles.deskRoles.AddRange(desk.Players.Select(p => p.Role()));
                roles.redTask.AddRange(RedTasks(room));
                roles.propList.AddRange(player.props.Select(p => new FishPropInfo { id = p.Key, count = p.Value }));
                Push(Frame(MsgID.MSGID_EnterDesk_Rs, roles));
                ToDesk(desk, Frame(MsgID.iMSGID_SomeEnterDesk_Rs, player.Role()), player);
            }

            void Leave()
            {
                Desk desk = player?.desk;
                if (desk == null) return;
                StrList quit = new StrList();
                quit.strs.Add(player.pos.ToString());
                quit.strs.Add(player.roleId.ToString());
                ToDesk(desk, Frame(MsgID.MSGID_QuitDesk_Rs, quit), player);
                desk.seats[player.pos] = null;
                player.desk = null;
                player.bullets.Clear();
            }

            // A red-packet stage the player's point has reached pays a tenth of it in coins, and the point starts again.
            void Claim(StrList req)
            {
                RedTask task = RedTasks(player.desk.roomId).FirstOrDefault(t => req.strs.Count > 0 && t.id.ToString() == req.strs[0]);
                FishRewardResult result = new FishRewardResult { gold = player.gold };
                if (task != null && player.point >= task.number)
                {
                    int coins = (int)(task.number / 10);
                    player.gold += coins;
                    player.point = 0;
                    result.result = 1;
                    result.gold = player.gold;
                    result.taskReward.Add(new FishTaskReward { rewardType = 1, rewardNum = coins });
                }
                Push(Frame(MsgID.MSGID_FishRewardRs, result));
            }

            // A torpedo the player holds is used up for coins by its tier; one not held fails.
            void UseProp(FishUseProp req)
            {
                int held, tier = Array.IndexOf(Torpedoes, req.id);
                player.props.TryGetValue(req.id, out held);
                FishUsePropResult result = new FishUsePropResult { gold = player.gold, propId = req.id, residueNum = held };
                if (tier >= 0 && req.count > 0 && held >= req.count)
                {
                    int coins = (tier + 1) * 10000 * req.count;
                    player.gold += coins;
                    player.props[req.id] = result.residueNum = held - req.count;
                    result.result = 1;
                    result.gold = player.gold;
                    result.taskReward.Add(new FishTaskReward { rewardType = 1, rewardNum = coins });
                }
                Push(Frame(MsgID.MSGID_JipaiqiRs, result));
            }

            void Shoot(ShootFishRq req)
            {
                long cost = (long)req.paoVal * Math.Max(1, req.paodan.Count);
                if (req.paodan.Count == 0 || cost > player.gold) return;
                player.gold -= cost;
                player.point += cost;
                player.rate = req.paoVal;
                foreach (PBPaoDan p in req.paodan)
                {
                    player.bullets[p.paodanId] = req.paoVal;
                    Push(Frame(MsgID.MSGID_ShootFish_Rs, new ShootFishRs { paodanId = p.paodanId, gold = player.gold, point = player.point }));
                }
                SynShootFishRs syn = new SynShootFishRs { posNo = player.pos, gold = player.gold, paoVal = req.paoVal, lockfishId = req.lockfishId };
                syn.paodan.AddRange(req.paodan);
                ToDesk(player.desk, Frame(MsgID.MSGID_SynShootFish_Rs, syn), player);
            }

            // A fish dies once it has taken as many hits as its ratio; the catch pays ratio x the bullet's value.
            void Hit(HitFishRq req)
            {
                int paoVal;
                Fish fish;
                Desk desk = player.desk;
                if (!player.bullets.TryGetValue(req.paodanId, out paoVal)) return;
                player.bullets.Remove(req.paodanId);
                if (!desk.fishes.TryGetValue(req.fishId, out fish) || ++fish.hits < fish.ratio) return;
                DeadFishRs dead = new DeadFishRs { posNo = player.pos };
                foreach (int id in new[] { req.fishId }.Concat(req.boomFishIds).Distinct())
                    if (desk.fishes.TryGetValue(id, out fish))
                    {
                        desk.fishes.Remove(id);
                        dead.deadFishIds.Add(id);
                        dead.gainGold += (long)fish.ratio * paoVal;
                    }
                player.gold += dead.gainGold;
                dead.gold = player.gold;
                ToDesk(desk, Frame(MsgID.MSGID_DeadFish_Rs, dead));
            }
        }

        // The red-packet stages of a room-2 desk: 2000, 4000 and 6000 points.
        static IEnumerable<RedTask> RedTasks(int room) =>
            Enumerable.Range(1, room == 2 ? 3 : 0).Select(i => new RedTask { id = i, name = "RedTask" + i, number = i * 2000 });

        static void OutFish()
        {
            lock (Gate)
                foreach (Desk desk in Desks)
                {
                    foreach (int old in desk.fishes.Where(f => (DateTime.Now - f.Value.born).TotalSeconds > 90).Select(f => f.Key).ToList())
                        desk.fishes.Remove(old);
                    int kind = Rand.Next(Ratios.Length);
                    OutFishRs fish = new OutFishRs { id = desk.nextFishId, type = -1, fishId = kind, num = 1, ratio = Ratios[kind], line = 4 + Rand.Next(56) };
                    desk.nextFishId = desk.nextFishId % 9999 + 1;
                    desk.fishes[fish.id] = new Fish { ratio = fish.ratio, born = DateTime.Now };
                    ToDesk(desk, Frame(MsgID.MSGID_OutFish_Rs, fish));
                }
        }

        // The pay service: offers are listed, but no order is ever paid.
        static byte[] Pay(MsgID id, byte[] body)
        {
            switch (id)
            {
                case MsgID.MSGID_QueryRechargeList_Rq:
                    ChargeInfo offer = new ChargeInfo { v1 = 2, v2 = 10 };
                    offer.v3.AddRange(new[] { "10", "50", "100", "500", "1000", "5000" });
                    ChargeList list = new ChargeList();
                    list.chargeInfo.Add(offer);
                    return Frame(MsgID.MSGID_QueryRechargeList_Rs, list);
                case MsgID.MSGID_QueryVipRechargeList_Rq:
                    return Frame(MsgID.MSGID_QueryVipRechargeList_Rs, new RepStrReaptStr());
                case MsgID.MSGID_Pay_Rq:
                    StrList order = new StrList();
                    order.strs.AddRange(new[] { "order" + DateTime.Now.Ticks, "", "<html><body>Payment is not available.</body></html>", "html" });
                    return Frame(MsgID.MSGID_Pay_Rs, order);
                case MsgID.MSGID_QueryPayResult_Rq:
                    StrList query = Read<StrList>(body), result = new StrList();
                    result.strs.AddRange(new[] { query.strs.Count > 2 ? query.strs[2] : "", "0", "" });
                    return Frame(MsgID.MSGID_QueryPayResult_Rs, result);
            }
            return new byte[0];
        }
    }
}
