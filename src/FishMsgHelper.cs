/*
 * Frames game messages and runs one WebSocket connection to the fish server. FishMsgHelper builds
 * outgoing frames and watches heartbeats; NetWorkMgr owns the socket, whose callbacks arrive on
 * other threads, splits incoming bytes into frames and queues each frame or socket event.
 * NetWorkPump's Update drains that queue on the main thread and then runs the heartbeat check, so
 * message handling and heartbeats happen there. Events from a connection that has since been
 * replaced or closed are dropped when dequeued.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using WebSocketSharp;

/// <summary>
/// 游戏协议: 消息组包 (2字节长度 + 4字节消息ID + protobuf消息体, 大端, 长度含ID与消息体), 心跳与连接状态
/// </summary>
public class FishMsgHelper
{
    const float HEART_INTERVAL = 5f;    // 心跳发送间隔(秒)
    /// <summary>
    /// Three send intervals, measured from the last received reply.
    /// </summary>
    const float HEART_TIMEOUT = 15f;    // 超过此时间没收到心跳回应即断开

    float m_fReciveHeartTime;
    float m_fSendHeartTime;

    public bool ISCONNECT { get; set; }
    public bool FISHSOCKETBEGIN { get; set; }
    public NetWorkMgr NetWorkMgr { get; private set; }

    public FishMsgHelper()
    {
        NetWorkMgr = new NetWorkMgr(ParseMsg, CheckHeart);
    }

    // 连接游戏服务器 (EngineConfig 的 SocketAddress / SocketPort); 连上之前不计心跳超时
    public void Connect()
    {
        FISHSOCKETBEGIN = true;
        ISCONNECT = false;
        NetWorkMgr.Connect(EngineConfig.Instance.SocketAddress, EngineConfig.Instance.SocketPort);
    }

    public byte[] WriteMsg(int iMsgID, object msg)
    {
        // Example: id 1001 with a 3-byte body gives len 7 and the nine bytes 00 07 00 00 03 E9
        // followed by the body; a null message sends the id alone.
        byte[] body = msg == null ? new byte[0] : PackCodec.Serialize(msg);
        int len = body.Length + 4;
        byte[] data = new byte[len + 2];
        data[0] = (byte)(len >> 8);
        data[1] = (byte)len;
        data[2] = (byte)(iMsgID >> 24);
        data[3] = (byte)(iMsgID >> 16);
        data[4] = (byte)(iMsgID >> 8);
        data[5] = (byte)iMsgID;
        Array.Copy(body, 0, data, 6, body.Length);
        return data;
    }

    // HTTP 回应的消息体与套接字消息同格式
    public void ReadHttpMsg(byte[] data)
    {
        // Unlike socket data these frames go straight to ParseMsg without the queue, and bytes
        // after the last whole frame are ignored.
        NetWorkMgr.ReadFrames(data, data.Length, ParseMsg);
    }

    void ParseMsg(int iMsgID, byte[] data)
    {
        Singleton<FishMsgParseMgr>.Instance.ParseFishMsg(iMsgID, data);
    }

    public void UpdateReciveHeartTime()
    {
        m_fReciveHeartTime = Time.time;
    }

    public void UpdateSendHeartTime()
    {
        m_fSendHeartTime = Time.time;
    }

    // 每帧: 连接中按间隔发心跳, 回应超时则断开
    void CheckHeart()
    {
        if (!ISCONNECT)
            return;
        // Example: with the last reply at 100 s, the link is dropped on the first frame after 115
        // s.
        if (Time.time - m_fReciveHeartTime > HEART_TIMEOUT)
        {
            Debug.Log("FishMsgHelper heart timeout");
            ISCONNECT = false;
            // Drop posts a close event, which reaches the handlers on a later frame.
            NetWorkMgr.Drop();
            return;
        }
        if (Time.time - m_fSendHeartTime >= HEART_INTERVAL)
        {
            Singleton<FishMsgSendMgr>.Instance.SendGetHeartTime();
            UpdateSendHeartTime();
        }
    }

    // 连接断开或出错: 释放套接字
    public void OnCloseHandle()
    {
        ISCONNECT = false;
        NetWorkMgr.Close();
    }

    public void OnConnectServerFailed()
    {
        ISCONNECT = false;
        Singleton<NetStateHandle>.Instance.handleNet(2);
    }
}

/// <summary>
/// 游戏套接字 (WebSocket) 与 HTTP 请求. 收到的消息和套接字事件排队, 在主线程每帧交给消息处理
/// </summary>
public class NetWorkMgr
{
    const float CONNECT_TIMEOUT = 10f;
    static readonly HttpClient m_http = new HttpClient();

    /// <summary>
    /// Per-connection state; socket callbacks reach it from other threads, so buff, position and
    /// the flags are changed under lock(link).
    /// </summary>
    class Link
    {
        public WebSocket socket;
        public byte[] buff = new byte[1024];
        public int position;
        public bool opened, ended;
        public float startTime;
    }

    readonly Action<int, byte[]> m_onMsg;
    readonly Action m_onFrame;
    readonly ConcurrentQueue<Action> m_queue = new ConcurrentQueue<Action>();
    Link m_link;
    NetWorkPump m_pump;

    public NetWorkMgr(Action<int, byte[]> onMsg, Action onFrame = null)
    {
        m_onMsg = onMsg;
        m_onFrame = onFrame;
    }

    public void Connect(string host, int port)
    {
        // Any previous connection is closed and detached first, so its late events are discarded.
        Close();
        EnsurePump();
        Link link = new Link { socket = new WebSocket("ws://" + host + ":" + port + "/"), startTime = Time.time };
        link.socket.Log.Output = (d, s) => { };
        link.socket.OnOpen += (s, e) => { lock (link) link.opened = true; };
        link.socket.OnMessage += (s, e) => { if (e.IsBinary) Receive(link, e.RawData); };
        // Error and close both pass through End, so only the first of them is reported.
        link.socket.OnError += (s, e) => End(link, (int)MsgID.iMSG_Socket_Error);
        link.socket.OnClose += (s, e) => End(link, (int)MsgID.iMSG_Socket_Close);
        m_link = link;
        // 连上后 Connect 返回了才上报: websocket-sharp 在它的 OnOpen 期间收到的消息会丢 (它用 .NET 不支持的 BeginInvoke 转交),
        // 所以登录等第一条消息要等到那之后再发
        Task.Run(() =>
        {
            link.socket.Connect();
            lock (link)
                if (link.opened && !link.ended)
                    Post(link, (int)MsgID.iMSG_Socket_Start, null);
        });
    }

    public void SendMessage(byte[] data)
    {
        Link link = m_link;
        if (link == null || link.socket.ReadyState != WebSocketState.Open)
        {
            Debug.LogWarning("NetWorkMgr not connected, message dropped");
            return;
        }
        link.socket.Send(data);
    }

    // 主动关闭: 之后不再上报这个连接的任何事件
    public void Close()
    {
        Link link = m_link;
        // Detaching before closing makes Post's link check discard every event this socket still
        // raises.
        m_link = null;
        if (link != null)
            Task.Run(() => link.socket.Close());
    }

    // 断开并上报 iMSG_Socket_Close (如心跳超时)
    public void Drop()
    {
        Link link = m_link;
        if (link == null)
            return;
        // Unlike Close, m_link stays set, so this close event is delivered; the socket's own later
        // close is absorbed by the ended flag.
        End(link, (int)MsgID.iMSG_Socket_Close);
        Task.Run(() => link.socket.Close());
    }

    public void SendPostUrl(string url, byte[] data, Action<int, byte[]> callback)
    {
        EnsurePump();
        Task.Run(async () =>
        {
            int code;
            byte[] body;
            try
            {
                // The body is read whatever the status; only an exception gives code 0, with the
                // exception message as the body.
                HttpResponseMessage rsp = await m_http.PostAsync(url, new ByteArrayContent(data));
                code = (int)rsp.StatusCode;
                body = await rsp.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                code = 0;
                body = System.Text.Encoding.UTF8.GetBytes(e.Message);
            }
            // Queued, so the callback runs on the main thread during a later Update.
            m_queue.Enqueue(() => callback(code, body));
        });
    }

    // 拆出 buff 中完整的消息, 返回用掉的字节数
    public static int ReadFrames(byte[] buff, int count, Action<int, byte[]> onFrame)
    {
        int offset = 0;
        while (count - offset >= 2)
        {
            int len = (buff[offset] << 8) + buff[offset + 1];
            // A partial frame stops the loop and its bytes stay for the next call.
            if (count - offset < len + 2)
                break;
            // Example: 00 06 00 00 00 01 AA BB gives len 6, id 1, body AA BB, and moves offset on
            // by 8.
            int id = (buff[offset + 2] << 24) + (buff[offset + 3] << 16) + (buff[offset + 4] << 8) + buff[offset + 5];
            byte[] body = new byte[len - 4];
            Array.Copy(buff, offset + 6, body, 0, len - 4);
            offset += len + 2;
            onFrame(id, body);
        }
        return offset;
    }

    void Receive(Link link, byte[] data)
    {
        lock (link)
        {
            if (link.position + data.Length > link.buff.Length)
                Array.Resize(ref link.buff, Math.Max(link.buff.Length * 2, link.position + data.Length));
            Array.Copy(data, 0, link.buff, link.position, data.Length);
            link.position += data.Length;
            int used = ReadFrames(link.buff, link.position, (id, body) => Post(link, id, body));
            Array.Copy(link.buff, used, link.buff, 0, link.position - used);
            link.position -= used;
        }
    }

    // 每个连接只上报一次结束: 没连上为 ConnectFail, 连上后为 Close 或 Error
    void End(Link link, int id)
    {
        lock (link)
        {
            if (link.ended)
                return;
            link.ended = true;
            // A link that never opened reports ConnectFail whatever id was asked for.
            if (!link.opened)
                id = (int)MsgID.iMSG_Socket_ConnectFail;
        }
        Post(link, id, null);
    }

    void Post(Link link, int id, byte[] data)
    {
        // The link is compared when the action runs, not when it is queued, so a Close in between
        // suppresses it.
        m_queue.Enqueue(() => { if (link == m_link) m_onMsg(id, data); });
    }

    void EnsurePump()
    {
        if (m_pump != null)
            return;
        GameObject go = new GameObject("NetWorkMgr");
        // One hidden object per manager, kept across scene loads, gives the queue a main-thread
        // Update.
        UnityEngine.Object.DontDestroyOnLoad(go);
        m_pump = go.AddComponent<NetWorkPump>();
        m_pump.mgr = this;
    }

    internal void Update()
    {
        Action act;
        while (m_queue.TryDequeue(out act))
            act();
        Link link = m_link;
        if (link != null && !link.opened && !link.ended && Time.time - link.startTime > CONNECT_TIMEOUT)
        {
            // Timeout is queued before ConnectFail, so handlers see both, in that order, on the
            // next Update.
            Post(link, (int)MsgID.iMSG_Socket_Timeout, null);
            End(link, (int)MsgID.iMSG_Socket_ConnectFail);
            Task.Run(() => link.socket.Close());
        }
        if (m_onFrame != null)
            m_onFrame();
    }
}

public class NetWorkPump : MonoBehaviour
{
    internal NetWorkMgr mgr;

    void Update()
    {
        mgr.Update();
    }
}
