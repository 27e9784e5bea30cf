// Part of the game-server stand-in (not rebuilt): the WebSocket and HTTP listener on loopback that it answers through, on
// .NET's own HttpListener and WebSockets. websocket-sharp's server is not used: on .NET it loses a message that comes in while
// it opens a session (it hands that one on with BeginInvoke, which .NET does not support), and the game sends its login then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class SocketServer
    {
        public class Conn
        {
            internal WebSocket socket;
            public object State;   // what the server's handlers keep for this connection

            public void Send(byte[] data)
            {
                lock (this)
                    try { socket.SendAsync(data, WebSocketMessageType.Binary, true, CancellationToken.None).Wait(); }
                    catch (Exception) { }   // the far end has gone: its close is reported by the receive loop
            }
        }

        // Each connection's messages are handed on one after another, in the order they came.
        public Action<Conn> OnOpen, OnClose;
        public Action<Conn, byte[]> OnMessage;
        public Func<byte[], byte[]> OnPost;

        readonly HttpListener listener = new HttpListener();
        readonly List<Conn> conns = new List<Conn>();

        public SocketServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Accept);
        }

        // Closes each connection as a server going away does, then stops listening.
        public void Stop()
        {
            List<Conn> open;
            lock (conns) open = new List<Conn>(conns);
            foreach (Conn c in open)
                try { c.socket.CloseOutputAsync(WebSocketCloseStatus.EndpointUnavailable, "", CancellationToken.None).Wait(1000); }
                catch (Exception) { }
            listener.Close();
        }

        async Task Accept()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }   // stopped
                if (ctx.Request.IsWebSocketRequest) _ = Serve(ctx);
                else _ = Task.Run(() => Post(ctx));
            }
        }

        void Post(HttpListenerContext ctx)
        {
            MemoryStream input = new MemoryStream();
            ctx.Request.InputStream.CopyTo(input);
            byte[] reply = OnPost == null ? new byte[0] : OnPost(input.ToArray());
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentLength64 = reply.Length;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        async Task Serve(HttpListenerContext ctx)
        {
            Conn c = new Conn();
            try { c.socket = (await ctx.AcceptWebSocketAsync(null)).WebSocket; }
            catch (Exception) { return; }
            lock (conns) conns.Add(c);
            OnOpen?.Invoke(c);
            byte[] buff = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult r = await c.socket.ReceiveAsync(new ArraySegment<byte>(buff), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    message.Write(buff, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    OnMessage?.Invoke(c, message.ToArray());   // a text message as its UTF-8 bytes
                    message.SetLength(0);
                }
                await c.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception) { }   // the far end dropped the connection
            lock (conns) conns.Remove(c);
            OnClose?.Invoke(c);
        }
    }
}
